/*
 * Draws the in-game HUD, the pause panel or the end-of-game image on each GUI pass, then lays a
 * fading black overlay over all of it. It reads state from static GameManager fields and the
 * GameLogic instance. The pause branch also writes that state back to resume play or to leave for
 * the _Title scene. Start runs as a coroutine that lowers fadeToBlack, and OnGUI uses that value
 * as the overlay's alpha.
 */
using UnityEngine;
using System.Collections;

public class GameGUI : MonoBehaviour
{
	
	public Texture2D backUI;
	public Texture2D[] ammoIcons;
	public Texture2D[] rocketIcons;
	public Texture2D[] healthIcons;
	public Texture2D[] flagIcons;
	public Texture2D[] tankIcons;
	/// <summary>
	/// Alpha of the black overlay. The constructor sets it to 1, and Start lowers it to 0.
	/// </summary>
	float fadeToBlack;
	public Texture2D black_box;
	public Texture2D eog_image;
	public Texture2D pause_image;
	
	public GameGUI()
	{
		fadeToBlack = 1.0f;
	}
	
	public IEnumerator Start()
	{
		// Each frame subtracts the frame time, so starting from 1.0 the fade lasts about one
		// second; afterwards the value is set to exactly zero.
		while (fadeToBlack > 0.0f)
		{
			fadeToBlack -= Time.deltaTime;
			yield return null;
		}
		fadeToBlack = 0.0f;
	}
	
	public void OnGUI()
	{
		Color color;
		if (GameManager.paused)
		{
			GUI.skin = GameManager.instance.guiSkin;
			color = GUI.color;
			color.a = 0.5f;
			GUI.color = color;
			// Dims the game behind the panel at half alpha, then restores full alpha so the panel
			// draws opaque.
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_box);
			color = GUI.color;
			color.a = 1.0f;
			GUI.color = color;
			// Centres the 415 by 133 panel using integer division; for example, on a 1280 by 720
			// screen it starts at 640-207=433 and 360-66=294.
			GUI.BeginGroup(new Rect((Screen.width / 2) - (415 / 2), (Screen.height / 2) - (133 / 2), 415, 133));
			GUI.DrawTexture(new Rect(0, 0, 415, 133), pause_image);
			// When opt_input is 1, the gamepad PAUSE button also resumes play.
			if (GUI.Button(new Rect(40, 75, 140, 32), "Continue") || ((GameManager.opt_input == 1) && GamepadController.StateButtonDown("PAUSE")))
			{
				GameManager.paused = false;
				GameLogic.instance.mapBack.SetActiveRecursively(true);
				Screen.lockCursor = true;
				Time.timeScale = 1.0f;
			}
			
			if (GameManager.opt_input == 1)
			{
				if (GUI.Button(new Rect(195, 75, 190, 32), "Fire to Exit Game", "button_score") || GamepadController.StateButton("FB"))
				{
					// Unparents AudioListT and moves it to the origin, restores normal time scale
					// and frees the cursor before loading _Title.
					GameManager.instance.AudioListT.parent = null;
					GameManager.instance.AudioListT.position = Vector3.zero;
					Time.timeScale = 1.0f;
					Screen.lockCursor = false;
					Application.LoadLevel("_Title");
				}
			}
			else
			{
				if (GUI.Button(new Rect(225, 75, 140, 32), "Exit Game"))
				{
					GameManager.instance.AudioListT.parent = null;
					GameManager.instance.AudioListT.position = Vector3.zero;
					Time.timeScale = 1.0f;
					Screen.lockCursor = false;
					Application.LoadLevel("_Title");
				}
			}
			
			GUI.EndGroup();
		}
		else
		{
			if (!GameManager.gameOver)
			{
				GUI.skin = GameManager.instance.guiSkin;
				if (GameManager.opt_fps)
					GUI.Label(new Rect(Screen.width - 60, Screen.height - 25, 60, 25), GameLogic.instance.fps);
				// The HUD group is anchored to the bottom-left corner, so all rects inside it are
				// relative to that corner.
				GUI.BeginGroup(new Rect(0, Screen.height - 260, 585, 260));
				GUI.DrawTexture(new Rect(0, 0, 585, 260), backUI);
				GUI.Label(new Rect(37, 40, 60, 30), string.Format("{0,2:00}",(GameLogic.instance.startPackages - GameManager.numPackages)), "uiSmall");
				color = GUI.color;
				color.a = 0.5f;
				GUI.color = color;
				GUI.Label(new Rect(37, 53, 60, 30), "of", "uiSmaller");
				color = GUI.color;
				color.a = 1.0f;
				GUI.color = color;
				GUI.Label(new Rect(37, 62, 60, 30), string.Format("{0,2:00}",(GameLogic.instance.startPackages)), "uiSmall");
				// Each icon array is indexed directly by a GameLogic counter, so it needs an entry
				// for every value that counter can take.
				GUI.DrawTexture(new Rect(19, 19, 36, 48), flagIcons[GameLogic.instance.flagNum]);
				GUI.Label(new Rect(359, 236, 60, 30), string.Format("{0,3:000}",GameManager.playerAmmo), "uiMedium");
				GUI.DrawTexture(new Rect(328, 224, 37, 27), ammoIcons[GameLogic.instance.ammoNum]);
				GUI.Label(new Rect(465, 236, 60, 30), string.Format("{0,3:000}",GameManager.playerRockets), "uiMedium");
				GUI.DrawTexture(new Rect(436, 224, 37, 31), rocketIcons[GameLogic.instance.rocketNum]);
				GUI.DrawTexture(new Rect(212, 182, 133, 24), healthIcons[GameLogic.instance.healthNum]);
				GUI.DrawTexture(new Rect(361, 180, 141, 33), tankIcons[GameLogic.instance.tankNum]);
				// Mode 0 shows hours:minutes:seconds, each padded to two digits; other modes show
				// the score padded to eight digits, so 1234 becomes 00001234.
				if (GameManager.opt_gameMode == 0)
					GUI.Label(new Rect(180, 230, 100, 30), string.Format("{0,2:00}:{1,2:00}:{2,2:00}",GameLogic.instance.gameHours,GameLogic.instance.gameMins,GameLogic.instance.gameSecs), "uiMedium");
				else
					GUI.Label(new Rect(180, 230, 100, 30), string.Format("{0,8:00000000}",GameManager.playerScore), "uiMedium");
				GUI.EndGroup();
			}
			else
			{
				GUI.DrawTexture(new Rect((Screen.width / 2) - (415 / 2), (Screen.height / 2) - (133 / 2), 415, 133), eog_image);
			}
		}
		// The overlay is drawn last so it covers whichever branch ran above.
		if (fadeToBlack > 0.0f)
		{
			color = GUI.color;
			color.a = fadeToBlack;
			GUI.color = color;
			GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), black_box);
		}
	}
	
	public void Main()
	{
	}
}
