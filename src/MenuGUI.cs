using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

[Serializable]
public class MenuGUI : MonoBehaviour {
	/// <summary>
	/// Companion component for the 3D menu scene; the coroutines here drive its tanks, tank pivot,
	/// backplane and level loading.
	/// </summary>
	public MenuLogic mLogic;
	public Texture2D tankz_logo_640;
	public Texture2D tankz_logo_320;
	/// <summary>
	/// Indexed by current_help_page; the &lt; and &gt; buttons keep that index between 0 and Length
	/// - 1.
	/// </summary>
	public Texture2D[] helpScreens;
	/// <summary>
	/// Thumbnails for arenas 1 to 5 sit at indices 0 to 4; the settings page's NEXT copies one
	/// level's pair into thumbs and thumbs_locked.
	/// </summary>
	public Texture2D[] ice_thumbs;
	public Texture2D[] ice_thumbs_locked;
	public Texture2D[] desert_thumbs;
	public Texture2D[] desert_thumbs_locked;
	public Texture2D[] valley_thumbs;
	public Texture2D[] valley_thumbs_locked;
	/// <summary>
	/// Indexed by opt_levelSelection and put on levelCard in Awake and whenever Level is cycled, so
	/// it needs one material per entry in levels.
	/// </summary>
	public Material[] levelImages;
	public Renderer levelCard;
	public Animation levelAnim;
	public Animation tankAnim;
	public Light shadowLight;
	public Transform myCamera;
	/// <summary>
	/// The mini mask is used on pages 1 and 2 (set in Start and when sliding back to page 2); the
	/// normal mask is set when sliding onto page 3.
	/// </summary>
	public LayerMask cullingMaskMini = -1;
	public LayerMask cullingMaskNormal = -1;
	
	private bool levelLoading = false;
	
	private bool twitter = false;
	private bool gamepad = false;
	
	/// <summary>
	/// Array fields assigned by reference on NEXT, so unlocked reads GameManager.instance's unlock
	/// array directly and sees any unlock that checkArenaUnlocking has written there. Indices 1 to
	/// 5 are read, so the arrays need at least six entries.
	/// </summary>
	private Texture2D[] thumbs;
	private Texture2D[] thumbs_locked;
	private bool[] unlocked;
	
	/// <summary>
	/// One stats image per tank, indexed by opt_tankSelection.
	/// </summary>
	public Texture2D[] tank_stats;
	public Texture2D levelIndicator;
	public Texture2D modeIndicator;
	
	//iMode help screens
	
	private int current_help_page = 0;
	
	//iMode choose arena
	
	private bool chooseSubLevel = false;
	
	//stats
	private string[] diff = {"Practice", "Easy", "Medium", "Hard"};
	/// <summary>
	/// These tables are indexed directly by option values, e.g. diff[opt_gameDifficulty] with 0 =
	/// Practice up to 3 = Hard, so an option value outside an array's range throws when its label
	/// is drawn.
	/// </summary>
	private string[] hand = {"Left", "Right"};
	private string[] tanks = {"Striker", "Scorpion", "Leopard", "X10 Assault"};
	/// <summary>
	/// Index 3 is the bunker, which has no arena choice and runs in campaign mode; Awake checks the
	/// stored level selection against this length.
	/// </summary>
	private string[] levels = {"Valley", "Ice", "Desert", "The Bunker"};
	private string[] levelsS = {"Valley", "Ice", "Desert", "Bunker"};
	private	string[] modes = {"Best Time", "Best Score"};
	/// <summary>
	/// Indexed by opt_filterGT: 0 lists times, 1 lists scores.
	/// </summary>
	private string[] modesS = {"Time", "Score"};
	private string[] audios = {"No Sound", "Just SFX", "Just Music", "SFX & Music"};
	private string[] shadows = {"Shadows Off", "Shadows On"};
	private string[] orient = {"Left", "Right"};
	private string[] fps = {"FPS Off", "SHOW FPS"};
	private string[] quality = {"Low Quality", "Good Quality", "Awesome"};
	private string[] turn = {"slower", "standard", "faster"};
	private string[] filtertext = {"All", "Mine"};
	private string[] filterDiff = {"Practice", "Easy", "Medium", "Hard"};
	private string[] yesno = {"No", "Yes"};
	private string[] input = {"Mouse & KB", "Gamepad"};
	private string[] resolution = {"800x600", "1024x768", "1280x800", "1280x1024", "1440x852", "1680x1050", "2560x1600"};
	
	//scores
	private int cur = 0;
	/// <summary>
	/// cur and recs are parsed from the global scores reply; the &gt; button stays enabled only
	/// while cur &lt; recs.
	/// </summary>
	private int recs = 0;
	/// <summary>
	/// Shared by the global scores and ranks panels: false while a fetch runs, which disables their
	/// paging, filter and clear buttons.
	/// </summary>
	private bool readyPage = false;
	/// <summary>
	/// Row offset sent as num= to the scores server; the arrows step it by 15, and any filter
	/// change resets it to 0.
	/// </summary>
	private int filterNumber = 0;
	/// <summary>
	/// Arena filter for global scores, cycled from 1 to 5 and forced to 1 for the bunker.
	/// </summary>
	private int filterArena = 0;
	/// <summary>
	/// Level filter shared by the local and global score panels, cycled from 0 to 3.
	/// </summary>
	private int filterLevel = 0;
	private string myScore = "Loading Scores....";
	private string myScoreTotal = "Scores";
	private int myBestScore = 0;
	/// <summary>
	/// Parsed from the scores reply; 0 selects the "no score in this ladder" message.
	/// </summary>
	private int myBestRank = 0;
	
	/// <summary>
	/// Built once in Awake from the finished game and shown on the results panel.
	/// </summary>
	private string lastStatsLeft = "Building Stats...";
	private string lastStatsRight = String.Empty;
	
	//ranks page
	
	private bool GotRANKS = false;
	/// <summary>
	/// Filled by GetRanks from GameManager.rankStr; the leading spaces shift each line to fit the
	/// ranks frame artwork.
	/// </summary>
	private string rankTextL1 = String.Empty;
	private string rankTextL2 = String.Empty;
	private string rankTextL3 = String.Empty;
	private string rankTextL4 = String.Empty;
	private string rankTextL5 = String.Empty;
	private string rankTextR = String.Empty;
	private string rankOverallText = String.Empty;
	/// <summary>
	/// When true, the ranks panel shows the clear confirmation instead of the rank lines.
	/// </summary>
	private bool clearScores = false;
	/// <summary>
	/// Replaced by a retry prompt when clearScoresRanks fails, so the confirmation view stays up.
	/// </summary>
	private string clearText = "Clearing your ranks\nwill remove all of\nyour global scores.\n\nAre you sure\nyou wish to do this?";
	
	private bool isiPhone = false;
	
	//results page
	private string scoreSaveStatus = String.Empty;
	private bool allowSave = false;
	private bool allowMenu = false;
	/// <summary>
	/// Set by checkArenaUnlocking; adds the "unlocked ARENA" line to the results panel.
	/// </summary>
	private bool showUnlocked = false;
	/// <summary>
	/// Hold the values returned by GameManager.setResult in Awake, which choose the congratulation
	/// lines on the results panel.
	/// </summary>
	private bool bestTime = false;
	private bool bestScore = false;
	
	//level loading
	private bool amLoadingLevel = false;
	
	/// <summary>
	/// Strip offset: page n is drawn at (n - 1) * Screen.width + xo, so at rest xo = -(page - 1) *
	/// Screen.width; on an 800-wide screen, page 3 sits at 1600 - 1600 = 0.
	/// </summary>
	private float xo;
	/// <summary>
	/// Vertical offset: 0 shows the strip, and -Screen.height brings the overlay, drawn at
	/// Screen.height + yo, to the top of the screen.
	/// </summary>
	private float yo;
	/// <summary>
	/// Current strip page, 1 to 4; the slide coroutines change it before they move xo, and its new
	/// value picks which tweens run.
	/// </summary>
	public int page = 1;
	
	/// <summary>
	/// False while a horizontal or vertical slide runs.
	/// </summary>
	private bool canClick = true;
	
	/// <summary>
	/// Alpha for the flashing prompt lines and for the new-version button.
	/// </summary>
	public float messageFlasher = 0.0f;
	
	/// <summary>
	/// Alpha of the full-screen black overlay, raised from 0 to 1 by cameraRoll.
	/// </summary>
	private float fadeToBlack = 0f;
	public Texture2D black_box;
	
	public Texture2D[] setup_frames;
	public Texture2D ranks_frame;
	public Texture2D[] gscores_frame;
	public Texture2D[] lscores_frame;
	public Texture2D[] gamemode_frame;
	public Texture2D results_frame;
	
	/// <summary>
	/// Receives the return value of updateLocalScores when the results panel is left.
	/// </summary>
	private int localScorePosition = 99;
	
	/// <summary>
	/// Vertical shift for the results panel, reset to 0 on each pass and raised by 28 for each
	/// extra message line.
	/// </summary>
	private int yoffs = 0;
	
	/// <summary>
	/// Runs before Start. It checks the stored level, restores the score filters and then takes one
	/// of two paths. After a finished game it builds the results text, records a best time or score
	/// and checks for unlocks. Otherwise it clears the arena choice and may replay queued scores.
	/// </summary>
	public void Awake(){
		GameManager.paused = false;
		
		// With four levels, a stored selection of 4 is reset to 0, which keeps the levelImages and
		// levels lookups in range.
		if(GameManager.opt_levelSelection > levels.Length - 1){
			GameManager.opt_levelSelection = 0;
		}	
		
		levelCard.material = levelImages[GameManager.opt_levelSelection];
		
		// 99 means no arena is chosen, and in that case the global scores filter falls back to
		// arena 1.
		if(GameManager.opt_areaSelection != 99){
			filterArena = GameManager.opt_areaSelection;
		}else{
			filterArena = 1;
		}
		filterLevel = GameManager.opt_levelSelection;
		
		if(GameManager.gameOver == true){
			mLogic.hideTanks();
			
			// buildGameStatsRight also writes GameManager.playerShootAccuracy, which saveScore and
			// saveScoreLocally send later, so it must run before any save.
			lastStatsLeft = buildGameStatsLeft();
			lastStatsRight = buildGameStatsRight();
			
			//is it a best time or best score ?
			if(GameManager.opt_gameMode == 0 && GameManager.numPackages == 0){
				// Only time mode (0) with numPackages 0 records a time ("bt" with gameTime); every
				// other case records a score ("bs" with playerScore).
				bestTime = GameManager.instance.setResult("bt",GameManager.opt_levelSelection,GameManager.opt_areaSelection,GameManager.gameTime);
			}else{
				bestScore = GameManager.instance.setResult("bs",GameManager.opt_levelSelection,GameManager.opt_areaSelection,GameManager.playerScore);
			}
			
			allowSave = true;
			allowMenu = true;
			
			// Arena unlocks are checked only when numPackages is 0.
			if(GameManager.numPackages == 0){
				checkArenaUnlocking();
			}
			
		}else{
			// Resetting to the sentinel makes the arena page wait for a click instead of loading
			// at once.
			GameManager.opt_areaSelection = 99;
			
			if(GameManager.savedScoresAvailable == true){
				StartCoroutine(reSaveScores());
			}	
		}
		
		// With the trophy flag set, yo starts at -Screen.height, so the results overlay is already
		// in view without a slide.
		if(GameManager.showTrophy)
			yo = -Screen.height;
	}
	
	public void Start(){
		// WrapMode.Once lets BounceUp, BounceDown and the level-image clips play a single time and
		// stop, instead of looping.
		tankAnim.wrapMode = WrapMode.Once;
		levelAnim.wrapMode = WrapMode.Once;
		shadowLight.shadowStrength = 0.7f;
		shadowLight.cullingMask = cullingMaskMini;
		
		mLogic.startDriving();
	}
	
	/// <summary>
	/// Unlock rules for levels 0 to 2: finishing arena a on Easy or harder opens arena a + 1 for a
	/// below 3, and on Medium or Hard it does so for a below 5. For example, arena 2 on Easy opens
	/// 3, arena 3 needs Medium to open 4, and arena 4 on Medium opens 5. The bunker and Practice
	/// open nothing.
	/// </summary>
	public void checkArenaUnlocking(){
		// The demo never unlocks arenas.
		if(GameManager.demo == true){
			return;
		}
		
		bool unlockedNewArena = false;
		
		//Valley
		if(GameManager.opt_levelSelection == 0){
			
			//easy = medium && hard
			if(GameManager.opt_areaSelection < 3 && GameManager.opt_gameDifficulty > 0){
				// The check keeps an already open arena from being announced again. The "_N" key
				// set to 1 keeps the unlock after a restart.
				if(!GameManager.instance.valley_unlocked[GameManager.opt_areaSelection + 1]){
					GameManager.instance.valley_unlocked[GameManager.opt_areaSelection + 1] = true;
					PlayerPrefs.SetInt("valley_unlocked_"+(GameManager.opt_areaSelection + 1),1);
					unlockedNewArena = true;
				}
			}
			
			//medium = hard
			if(GameManager.opt_areaSelection < 5 && GameManager.opt_gameDifficulty > 1){
				// Both rules target the same index, so this block only adds something for arenas 3
				// and 4, where the first rule does not apply.
				if(!GameManager.instance.valley_unlocked[GameManager.opt_areaSelection + 1]){
					GameManager.instance.valley_unlocked[GameManager.opt_areaSelection + 1] = true;
					PlayerPrefs.SetInt("valley_unlocked_"+(GameManager.opt_areaSelection + 1),1);
					unlockedNewArena = true;
				}
			}
			
		}else if(GameManager.opt_levelSelection == 1){
			//Ice
			
			//easy = medium && hard
			if(GameManager.opt_areaSelection < 3 && GameManager.opt_gameDifficulty > 0){
				if(!GameManager.instance.ice_unlocked[GameManager.opt_areaSelection + 1]){
					GameManager.instance.ice_unlocked[GameManager.opt_areaSelection + 1] = true;
					PlayerPrefs.SetInt("ice_unlocked_"+(GameManager.opt_areaSelection + 1),1);
					unlockedNewArena = true;
				}
			}
			
			//medium = hard
			if(GameManager.opt_areaSelection < 5 && GameManager.opt_gameDifficulty > 1){
				if(!GameManager.instance.ice_unlocked[GameManager.opt_areaSelection + 1]){
					GameManager.instance.ice_unlocked[GameManager.opt_areaSelection + 1] = true;
					PlayerPrefs.SetInt("ice_unlocked_"+(GameManager.opt_areaSelection + 1),1);
					unlockedNewArena = true;
				}
			}
		}else if(GameManager.opt_levelSelection == 2){
			//Desert
			
			//easy = medium && hard
			if(GameManager.opt_areaSelection < 3 && GameManager.opt_gameDifficulty > 0){
				if(!GameManager.instance.desert_unlocked[GameManager.opt_areaSelection + 1]){
					GameManager.instance.desert_unlocked[GameManager.opt_areaSelection + 1] = true;
					PlayerPrefs.SetInt("desert_unlocked_"+(GameManager.opt_areaSelection + 1),1);
					unlockedNewArena = true;
				}
			}
			
			//medium = hard
			if(GameManager.opt_areaSelection < 5 && GameManager.opt_gameDifficulty > 1){
				if(!GameManager.instance.desert_unlocked[GameManager.opt_areaSelection + 1]){
					GameManager.instance.desert_unlocked[GameManager.opt_areaSelection + 1] = true;
					PlayerPrefs.SetInt("desert_unlocked_"+(GameManager.opt_areaSelection + 1),1);
					unlockedNewArena = true;
				}
			}
		}
		
		// Announces the unlock through tweetArenaUnlock and sets showUnlocked, which adds "You
		// have unlocked ARENA n" (area + 1) to the results panel.
		if(unlockedNewArena == true){
			//send twitter message
			GameManager.instance.tweetArenaUnlock(GameManager.opt_levelSelection,GameManager.opt_areaSelection);
			
			unlockedNewArena = false;
			showUnlocked = true;
		}
	}
	
	/// <summary>
	/// Lowers the camera 5 units per second until it reaches 4.5, then snaps to 4.5 to remove the
	/// last frame's overshoot; position is a struct, so it is copied, changed and assigned back.
	/// </summary>
	public IEnumerator cameraDown(){
		while(myCamera.position.y > 4.5f){
			var cPos = myCamera.position;
			cPos.y = myCamera.position.y - Time.deltaTime*5;
			myCamera.position = cPos;
			
			yield return null;
		}
		
		var fPos = myCamera.position;
		fPos.y = 4.5f;
		myCamera.position = fPos;
	}
	
	/// <summary>
	/// Mirror of cameraDown: raises the camera 5 units per second back to 5.82 and snaps there.
	/// </summary>
	public IEnumerator cameraUp(){
		while(myCamera.position.y < 5.82f){
			var cPos = myCamera.position;
			cPos.y = myCamera.position.y + Time.deltaTime*5;
			myCamera.position = cPos;
			
			yield return null;
		}
		
		var fPos = myCamera.position;
		fPos.y = 5.82f;
		myCamera.position = fPos;
	}
	
	/// <summary>
	/// Pitches the camera down 10 degrees per second up to 80 while fadeToBlack rises 1 per second,
	/// clamped, so the screen is black about one second in. Starting from a pitch of 30, the roll
	/// takes five seconds.
	/// </summary>
	public IEnumerator cameraRoll(){
		while(myCamera.eulerAngles.x < 80.0f){
			var cRot = myCamera.eulerAngles;
			cRot.x = myCamera.eulerAngles.x + Time.deltaTime*10;
			myCamera.eulerAngles = cRot;
			
			fadeToBlack = Mathf.Clamp(fadeToBlack + Time.deltaTime,0f,1f);
			
			yield return null;
		}
		
		var fRot = myCamera.eulerAngles;
		fRot.x = 80.0f;
		myCamera.eulerAngles = fRot;
		
		// Once the roll ends, the backplane from mLogic is switched off.
		mLogic.backplane.active = false;
	}
	
	/// <summary>
	/// Turns the level card 250 degrees per second in yaw up to 180, lowering its pitch toward 323
	/// while it is above that, then snaps both. Starting at levelSpinOut's 143.36 yaw, this takes
	/// about (180 - 143.36) / 250 ≈ 0.15 s.
	/// </summary>
	public IEnumerator levelSpinIn(){
		while(levelAnim.transform.eulerAngles.y < 180){
			var lRot = levelAnim.transform.eulerAngles;
			lRot.y = levelAnim.transform.eulerAngles.y + Time.deltaTime*250;
			levelAnim.transform.eulerAngles = lRot;
			
			if(levelAnim.transform.eulerAngles.x > 323){
				var fRot = levelAnim.transform.eulerAngles;
				fRot.x = levelAnim.transform.eulerAngles.x - Time.deltaTime*250;
				levelAnim.transform.eulerAngles = fRot;
			}
		
			yield return null;
		}
		
		var tRot = levelAnim.transform.eulerAngles;
		tRot.y = 180;
		levelAnim.transform.eulerAngles = tRot;
		
		var uRot = levelAnim.transform.eulerAngles;
		uRot.x = 323;
		levelAnim.transform.eulerAngles = uRot;
	}
	
	/// <summary>
	/// Reverse of levelSpinIn: yaw drops back to 143.36 while pitch rises toward 350, and both are
	/// snapped at the end.
	/// </summary>
	public IEnumerator levelSpinOut(){
		while(levelAnim.transform.eulerAngles.y > 143.36f){
			var lRot = levelAnim.transform.eulerAngles;
			lRot.y = levelAnim.transform.eulerAngles.y - Time.deltaTime*250;
			levelAnim.transform.eulerAngles = lRot;
			
			if(levelAnim.transform.eulerAngles.x < 350){
				var fRot = levelAnim.transform.eulerAngles;
				fRot.x = levelAnim.transform.eulerAngles.x + Time.deltaTime*250;
				levelAnim.transform.eulerAngles = fRot;
			}
		
			yield return null;
		}
		
		var tRot = levelAnim.transform.eulerAngles;
		tRot.y = 143.36f;
		levelAnim.transform.eulerAngles = tRot;
		
		var uRot = levelAnim.transform.eulerAngles;
		uRot.x = 350;
		levelAnim.transform.eulerAngles = uRot;
	}
	
	/// <summary>
	/// Grows the tank pivot by 3 per second on each axis until x reaches 0.8 (0.1 s from 0.5) and
	/// eases its x position toward 2.839, then snaps both. localScale returns a copy, so each axis
	/// is read, changed and written back.
	/// </summary>
	public IEnumerator tankZoomUp(){
		while(mLogic.tanksPivot.localScale.x < 0.8f){
			var scale = mLogic.tanksPivot.localScale;
			scale.x = mLogic.tanksPivot.localScale.x + Time.deltaTime*3;
			mLogic.tanksPivot.localScale = scale;
			
			scale = mLogic.tanksPivot.localScale;
			scale.y = mLogic.tanksPivot.localScale.y + Time.deltaTime*3;
			mLogic.tanksPivot.localScale = scale;
			
			scale = mLogic.tanksPivot.localScale;
			scale.z = mLogic.tanksPivot.localScale.z + Time.deltaTime*3;
			mLogic.tanksPivot.localScale = scale;
			
			var ssPos = mLogic.tanksPivot.position;
			ssPos.x = Mathf.Lerp(mLogic.tanksPivot.position.x,2.839f,Time.deltaTime*25);
			mLogic.tanksPivot.position = ssPos;
			
			yield return null;
		}
		
		mLogic.tanksPivot.localScale = new Vector3(0.8f,0.8f,0.8f);
		
		var ssPos2 = mLogic.tanksPivot.position;
		ssPos2.x = 2.839f;
		mLogic.tanksPivot.position = ssPos2;
	}
	
	/// <summary>
	/// Reverse of tankZoomUp: shrinks the pivot to 0.5 and eases it back toward x 3.839.
	/// </summary>
	public IEnumerator tankZoomDown(){
		while(mLogic.tanksPivot.localScale.x > 0.5f){
			var scale = mLogic.tanksPivot.localScale;
			scale.x = mLogic.tanksPivot.localScale.x - Time.deltaTime*3;
			mLogic.tanksPivot.localScale = scale;
			
			scale = mLogic.tanksPivot.localScale;
			scale.y = mLogic.tanksPivot.localScale.y - Time.deltaTime*3;
			mLogic.tanksPivot.localScale = scale;
			
			scale = mLogic.tanksPivot.localScale;
			scale.z = mLogic.tanksPivot.localScale.z - Time.deltaTime*3;
			mLogic.tanksPivot.localScale = scale;
			
			var ssPos = mLogic.tanksPivot.position;
			ssPos.x = Mathf.Lerp(mLogic.tanksPivot.position.x,3.839f,Time.deltaTime*25);
			mLogic.tanksPivot.position = ssPos;
			
			yield return null;
		}
		
		mLogic.tanksPivot.localScale = new Vector3(0.5f,0.5f,0.5f);
		
		var ssPos2 = mLogic.tanksPivot.position;
		ssPos2.x = 3.839f;
		mLogic.tanksPivot.position = ssPos2;
	}
	
	/// <summary>
	/// Goes back one page. page is decremented first so the tweens match the destination: arriving
	/// on page 2 reverses the bounce and card clip, and arriving on page 3 undoes the zoom, spin
	/// and camera drop started when page 4 was entered.
	/// </summary>
	public IEnumerator slideRight(){
		canClick = false;
		GameManager.instance.AudioList.PlayClip("menu_swoosh");
		page--;
		
		if(page == 2){
			tankAnim.Play("BounceUp");
			levelAnim.Play("level_image_out");
		}else if(page == 3){
			StartCoroutine(tankZoomUp());
			StartCoroutine(levelSpinOut());
			StartCoroutine(cameraUp());
		}
	
		// xo eases toward 5 pixels past the target, so it crosses nXo in a finite number of
		// frames. At 60 fps (t = 0.25) the 805-pixel gap shrinks by a quarter each frame and falls
		// under 5 after about 18 frames.
		var nXo = xo + Screen.width;
		
		while(xo < nXo){
			xo = Mathf.Lerp(xo,(nXo + 5),Time.deltaTime*15);
			
			// The culling mask is set inside the loop, once per frame, while sliding back to page
			// 2.
			if(page == 2)
				shadowLight.cullingMask = cullingMaskMini;
			
			yield return null;
		}
		
		// Snaps to the exact multiple of Screen.width so later slides start from a clean offset.
		xo = nXo;
		canClick = true;
		
		// Leaving the arena page clears chooseSubLevel, which hides its buttons until NEXT on the
		// settings page sets it again.
		if(chooseSubLevel){
			chooseSubLevel = false;			
		}
	}
	
	/// <summary>
	/// Goes forward one page. Arriving on page 3 plays the bounce and card clips, and arriving on
	/// page 4 starts the zoom, spin and camera drop in parallel with the slide.
	/// </summary>
	public IEnumerator slideLeft(){
		canClick = false;
		GameManager.instance.AudioList.PlayClip("menu_swoosh");
		page++;
		
		if(page == 3){
			tankAnim.Play("BounceDown");
			levelAnim.Play("level_image_in");
		}else if(page == 4){
			StartCoroutine(tankZoomDown());
			StartCoroutine(levelSpinIn());
			StartCoroutine(cameraDown());
		}
	
		var nXo = xo - Screen.width;
		
		while(xo > nXo){
			xo = Mathf.Lerp(xo,(nXo-5),Time.deltaTime*15);
			
			// The normal mask replaces the mini one once the settings page is being entered.
			if(page == 3)
				shadowLight.cullingMask = cullingMaskNormal;
			
			yield return null;
		}
		
		xo = nXo;
		canClick = true;
	}
	
	/// <summary>
	/// Brings the overlay in: moving yo up by one screen height puts the overlay group, drawn at
	/// Screen.height + yo, at y 0 while the strip leaves the top of the screen.
	/// </summary>
	public IEnumerator slideUp(){
		canClick = false;
		GameManager.instance.AudioList.PlayClip("menu_swoosh");
	
		var nYo = yo - Screen.height;
		
		while(yo > nYo){
			yo = Mathf.Lerp(yo,(nYo - 5),Time.deltaTime*15);
			yield return null;
		}
		
		yo = nYo;
		canClick = true;
	}
	
	/// <summary>
	/// Moves the overlay out and puts the strip back in view.
	/// </summary>
	public IEnumerator slideDown(){
		canClick = false;
		GameManager.instance.AudioList.PlayClip("menu_swoosh");
	
		var nYo = yo + Screen.height;
		
		while(yo < nYo){
			yo = Mathf.Lerp(yo,(nYo + 5),Time.deltaTime*15);
			yield return null;
		}
		
		yo = nYo;
		// The overlay flags are cleared only after the slide, so the panel stays drawn while it
		// moves out; once they are cleared, the overlay chain in OnGUI draws no panel.
		GameManager.globalscores = false;
		GameManager.localscores = false;
		GameManager.help = false;
		GameManager.settings = false;
		GameManager.ranks = false;
		GameManager.showTrophy = false;
		canClick = true;
	}
	
	/// <summary>
	/// Unity calls this for every GUI event. It draws three layers in order: the overlay panel, the
	/// four strip pages, then the black fade, so each later layer paints over the earlier ones.
	/// Every panel is laid out inside a 640x480 group centred on the screen.
	/// </summary>
	public void OnGUI(){
		Color color;
		GUI.skin = GameManager.instance.guiSkin;
		
		GUI.BeginGroup(new Rect (0,Screen.height+yo,Screen.width,Screen.height));
		
		// Centring example: on a 1024x768 screen the group origin is (192, 144).
		GUI.BeginGroup(new Rect (Screen.width/2 - 320, Screen.height/2 - 240,640,480));
		
		// The else-if chain draws exactly one overlay panel, by priority. twitter and gamepad come
		// before settings, so they replace the setup panel while GameManager.settings stays true,
		// and their back buttons return to it.
		if(GameManager.showTrophy){
			
			GUI.DrawTexture(new Rect (57,71,526,338),results_frame);
			
			GUI.BeginGroup(new Rect (57,71,526,338));

			// Reset on each pass so the extra message lines do not push the stats further down
			// every frame.
			yoffs = 0;
			
			// While saveScore runs, only errorMessage is shown, which saveScore fills with
			// progress and result text.
			if(!GameManager.savingScore){
			
			if(showUnlocked){
			
				GUI.color = new Color(1.0f,0.68f,0.0f);			
				GUI.Label(new Rect(0,92 + yoffs,526,32),"You have unlocked ARENA "+(GameManager.opt_areaSelection + 1)+"!","scoresfontbigc");
				yoffs += 28;
			}
			
			if(bestTime){
				GUI.color = new Color(1.0f,0.68f,0.0f);			
				GUI.Label(new Rect(0,92 + yoffs,526,32),"You beat Your Best Time, Well done!","scoresfontbigc");
				yoffs += 28;
			}	
				
			if(bestScore){
				GUI.color = new Color(1.0f,0.68f,0.0f);			
				GUI.Label(new Rect(0,92 + yoffs,526,32),"You beat Your Best Score, Well done!","scoresfontbigc");
				yoffs += 28;
			}	
			
			GUI.color = new Color(1.0f,0.68f,0.0f);			
			// A header is drawn only while scoreError is false. Lives above 0 with shouldSaveScore
			// counts as a completed run; anything else is reported as a death.
			if(GameManager.scoreError != true){
				if(GameManager.shouldSaveScore && GameManager.playerLives > 0){
					if(GameManager.campaignMode){
						GUI.Label(new Rect(0,32,526,32),"CONGRATULATIONS! Challenge Complete!","scoresfontbigc");
					}else{
						GUI.Label(new Rect(0,32,526,32),"CONGRATULATIONS! Arena Complete!","scoresfontbigc");
					}	

				}else{
					GUI.Label(new Rect(0,32,526,32),"You Died, Game Over!","scoresfontbigc");				
				}
			}
			
			GUI.color = new Color(1.0f,1.0f,1.0f);		
			if(GameManager.opt_gameMode == 0){
				// Format examples: a time of 45.67 prints as "045.7", and a score of 1234 prints
				// as "001234".
				GUI.Label(new Rect(0,60,526,32),String.Format("FINAL TIME.... {0:000.#}s",(GameManager.gameTime)),"scoresfontbigc2");
			}else{
				GUI.Label(new Rect(0,60,526,32),String.Format("FINAL SCORE... {0,6:000000}",GameManager.playerScore),"scoresfontbigc2");
			}		
						
			GUI.color = new Color(1.0f,1.0f,1.0f);
			GUI.Label(new Rect(285,98 + yoffs,300,50),lastStatsLeft,"scoresfont");
			GUI.Label(new Rect(34,98 + yoffs,300,50),lastStatsRight,"scoresfont");
			
			GUI.Label(new Rect(19,292,65,32),"Name","button_score");
			// The name is edited straight into GameManager.uname, up to 16 characters.
			GameManager.uname = GUI.TextField(new Rect(75,292,140,32),GameManager.uname,16,"boxLeftName");
				
			GUI.enabled = !GameManager.demo;				
			if(GUI.Button(new Rect(225,292,190,32),"Save Global Score", "button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// Both exit buttons call updateLocalScores before leaving the results panel.
				localScorePosition = GameManager.instance.updateLocalScores();
				StartCoroutine(saveScore());
				
			}
			GUI.enabled = true;	
			
			if(GUI.Button(new Rect(425,292,70,32),"menu", "button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				localScorePosition = GameManager.instance.updateLocalScores();
				
				PlayerPrefs.SetString("uname",GameManager.uname);
				
				// Clearing these makes the next scene entry run the non-results path of Awake.
				GameManager.gameOver = false;
				GameManager.shouldSaveScore = false;
				GameManager.opt_areaSelection = 99;
				
				mLogic.showTanks();
				
				// The demo reloads the "_Demo" scene instead of sliding back to the main page.
				if(GameManager.demo){
					GameManager.showTrophy = false;
					Application.LoadLevel("_Demo");
				}else{
					StartCoroutine(slideDown());
				}				
			}
			
			}else{
			
				GUI.Label(new Rect(0,153,526,32),GameManager.errorMessage,"scoresfontbigc");
			
			}
			
			GUI.EndGroup();
			
		} else if(GameManager.savedScoresAvailable){
			// Shown while reSaveScores runs; it hides once that coroutine clears
			// savedScoresAvailable.
			GUI.Box(new Rect (40,100,400,120), String.Empty, "button");
			GUI.Label(new Rect (50,110,200,20), "Local Scores have been found");
			GUI.Label(new Rect (50,140,200,20), scoreSaveStatus);
		} else if(GameManager.help){
			GUI.DrawTexture(new Rect (81,69,477,342),helpScreens[current_help_page]);
			
			// > is disabled on the last help image and < on the first, which keeps
			// current_help_page inside helpScreens.
			GUI.enabled = current_help_page < helpScreens.Length - 1;
			if(GUI.Button(new Rect (137,360,32,32), ">")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				current_help_page++;
			}
			
			GUI.enabled = current_help_page > 0;
			if(GUI.Button(new Rect (97,360,32,32), "<")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				current_help_page--;
			}
			
			GUI.enabled = true;
			if(GUI.Button(new Rect (425,360,100,32), "BACK")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				StartCoroutine(slideDown());
			}
		} else if(GameManager.ranks){
			
			GUI.DrawTexture(new Rect(81,80,478,321),ranks_frame);
			
			if(!clearScores){
				GUI.BeginGroup(new Rect(90,32,478,371));
				GUI.Label(new Rect(0,82,480,32),rankOverallText,"scoresfontbigc");
				
				GUI.Label(new Rect(28,135,300,50),rankTextL1,"scoresfont");
				GUI.Label(new Rect(28,174,300,50),rankTextL2,"scoresfont");
				GUI.Label(new Rect(34,213,300,50),rankTextL3,"scoresfont");
				GUI.Label(new Rect(42,249,300,50),rankTextL4,"scoresfont");
				GUI.Label(new Rect(53,285,300,50),rankTextL5,"scoresfont");
				GUI.Label(new Rect(270,135,300,50),rankTextR,"scoresfont");
				
				if(!readyPage)
					GUI.enabled = false;
				
				// Clearing needs the ranks to have loaded and is blocked in the demo.
				GUI.enabled = readyPage && !GameManager.demo;	
				if(GUI.Button(new Rect(150,310,190,35),"CLEAR RANKS")){
					GameManager.instance.AudioList.PlayClip("menu_click");
					clearScores = true;
				}
				GUI.enabled = true;
				
				if(GUI.Button(new Rect(350,310,90,32), "back")){
					GameManager.instance.AudioList.PlayClip("menu_click");
					StartCoroutine(slideDown());
				}
				GUI.EndGroup();
			
				if(GameManager.demo){
					color = GUI.color;
					color.a = 0.5f;
					GUI.color = color;
					GUI.Label(new Rect(57,405,526,32),"ranks not available in demo","demo");
				}
			}else{
				GUI.Label(new Rect(161,170,418,32),clearText,"scoresfontbigc");
				
				if(GUI.Button(new Rect(270,295,90,35),"NO")){
					GameManager.instance.AudioList.PlayClip("menu_click");
					clearScores = false;
				}
				if(GUI.Button(new Rect(370,295,90,35),"YES")){
					GameManager.instance.AudioList.PlayClip("menu_click");
					StartCoroutine(clearScoresRanks());
				}
			}
		} else if(GameManager.localscores){
			// Picks the frame art for the time or score list.
			GUI.DrawTexture(new Rect(57,71,526,338),lscores_frame[GameManager.opt_filterGT == 0 ? 0:1]);
		
			GUI.BeginGroup (new Rect(59,96,620,370));
			GUI.color = new Color(1.0f,1.0f,1.0f,0.8f);
			
			// Draws ten rows from the filterLevel arrays on GameManager.instance, score lists when
			// opt_filterGT is not 0 and time lists otherwise. A row whose value is 0 or less
			// prints dashes; the stored tank and difficulty indices go through the tanks and diff
			// tables.
			for (var i = 0; i < 10; i++){
				if(GameManager.opt_filterGT != 0){
				
					switch(filterLevel){
						
						case 0:
							if((GameManager.instance.local_valley_score[i]) > 0){
								// Column widths: {1,-16} left-aligns the name in 16 characters,
								// and {5,8} right-aligns the value in 8.
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} {2,-15}  {3,8} {4,6}   {5,8}",(i+1),GameManager.instance.local_valley_score_n[i],levels[filterLevel] + " Arena "+GameManager.instance.local_valley_score_a[i],tanks[GameManager.instance.local_valley_score_t[i]],diff[GameManager.instance.local_valley_score_d[i]],GameManager.instance.local_valley_score[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;
						case 1:	
							if((GameManager.instance.local_ice_score[i]) > 0){
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} {2,-15}  {3,8} {4,6}   {5,8}",(i+1),GameManager.instance.local_ice_score_n[i],levels[filterLevel] + " Arena "+GameManager.instance.local_ice_score_a[i],tanks[GameManager.instance.local_ice_score_t[i]],diff[GameManager.instance.local_ice_score_d[i]],GameManager.instance.local_ice_score[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;
						case 2:
							if((GameManager.instance.local_desert_score[i]) > 0){
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} {2,-15}  {3,8} {4,6}   {5,8}",(i+1),GameManager.instance.local_desert_score_n[i],levels[filterLevel] + " Arena "+GameManager.instance.local_desert_score_a[i],tanks[GameManager.instance.local_desert_score_t[i]],diff[GameManager.instance.local_desert_score_d[i]],GameManager.instance.local_desert_score[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;
						case 3:
							if((GameManager.instance.local_bunker_score[i]) > 0){
								// Bunker rows print a fixed "The Bunker" in place of the level and
								// arena column, so the placeholders only run from 0 to 4.
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} The Bunker       {2,8} {3,6}   {4,8}",(i+1),GameManager.instance.local_bunker_score_n[i],tanks[GameManager.instance.local_bunker_score_t[i]],diff[GameManager.instance.local_bunker_score_d[i]],GameManager.instance.local_bunker_score[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;			
					}
				}else{
				
					switch(filterLevel){		
					
						case 0:
							if((GameManager.instance.local_valley_time[i]) > 0){
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} {2,-15}  {3,8} {4,6}   {5,8}",(i+1),GameManager.instance.local_valley_time_n[i],levels[filterLevel] + " Arena "+GameManager.instance.local_valley_time_a[i],tanks[GameManager.instance.local_valley_time_t[i]],diff[GameManager.instance.local_valley_time_d[i]],GameManager.instance.local_valley_time[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;
						case 1:
							if((GameManager.instance.local_ice_time[i]) > 0){
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} {2,-15}  {3,8} {4,6}   {5,8}",(i+1),GameManager.instance.local_ice_time_n[i],levels[filterLevel] + " Arena "+GameManager.instance.local_ice_time_a[i],tanks[GameManager.instance.local_ice_time_t[i]],diff[GameManager.instance.local_ice_time_d[i]],GameManager.instance.local_ice_time[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;
						case 2:
							if((GameManager.instance.local_desert_time[i]) > 0){
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} {2,-15}  {3,8} {4,6}   {5,8}",(i+1),GameManager.instance.local_desert_time_n[i],levels[filterLevel] + " Arena "+GameManager.instance.local_desert_time_a[i],tanks[GameManager.instance.local_desert_time_t[i]],diff[GameManager.instance.local_desert_time_d[i]],GameManager.instance.local_desert_time[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;
						case 3:
							if((GameManager.instance.local_bunker_time[i]) > 0){
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} {1,-16} The Bunker       {2,8} {3,6}   {4,8}",(i+1),GameManager.instance.local_bunker_time_n[i],tanks[GameManager.instance.local_bunker_time_t[i]],diff[GameManager.instance.local_bunker_time_d[i]],GameManager.instance.local_bunker_time[i]),"scoresfont"); 
							}else{
								GUI.Label(new Rect(0,30 + i*22,460,20), String.Format(" {0,2} -                -                -         -             -",(i+1)),"scoresfont"); 
							}
							break;										
					}				
				}
			}
			
			GUI.EndGroup();
			
			GUI.color = new Color(1.0f,1.0f,1.0f);
			if(GUI.Button(new Rect(230,352,100,32), modesS[GameManager.opt_filterGT],"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// opt_filterGT only toggles between 0 and 1, which keeps modesS and the frame
				// lookup in range.
				GameManager.opt_filterGT++;
				if(GameManager.opt_filterGT > 1){GameManager.opt_filterGT = 0;}
			}
			if(GUI.Button(new Rect(340,352,120,32), levelsS[filterLevel],"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// Cycles 0 to 3 through the four levels.
				filterLevel++;
				if(filterLevel > 3){filterLevel = 0;}
			}
			if(GUI.Button(new Rect(470,352,90,32), "back","button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				StartCoroutine(slideDown());
			}
			
			if(GameManager.demo){
				color = GUI.color;
				color.a = 0.5f;
				GUI.color = color;
				GUI.Label(new Rect(57,410,526,32),"scores not saved between sessions in demo","demo");
			}
		} else if(GameManager.globalscores){
			GUI.DrawTexture(new Rect(55,25,530,430),gscores_frame[GameManager.opt_filterGT == 0 ? 0:1]);

			// A rank of 0 (set at the start of each fetch) shows the "no score" line.
			if(myBestRank > 0)
				GUI.Label(new Rect(72,405,600,25),"You are ranked #"+myBestRank+" with a score of "+myBestScore,"scoresfontbig");
			else
				GUI.Label(new Rect(72,405,600,25),"You dont have a score in this ladder","scoresfontbig");

			GUI.BeginGroup (new Rect(0,60,620,370));
			
			// Until the fetch finishes, myScore holds the status text and the total line is
			// hidden.
			if(readyPage){
				GUI.Label(new Rect(68,15,460,210),myScore,"scoresfont"); 
				GUI.Label(new Rect(130,245,335,25),myScoreTotal,"scoresfontcenter"); 
			}else{
				GUI.Label(new Rect(68,20,460,210),myScore,"scoresfont"); 
			}		
			
			GUI.EndGroup();
			
			GUI.color = new Color(1.0f,1.0f,1.0f);			
			// < is disabled at offset 0, and > only while the server reports more rows than cur.
			// Every button is greyed out until readyPage is true.
			if(filterNumber > 0 && readyPage == true){
				GUI.enabled = true;
			}else{
				GUI.enabled = false;
			}
			if(GUI.Button(new Rect(72,297,32,32), "<")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				filterNumber -= 15;
				StartCoroutine(GetScores());
			}	
			
			if(cur < recs && readyPage == true){
				GUI.enabled = true;
			}else{
				GUI.enabled = false;
			}
			if(GUI.Button(new Rect(112,297,32,32), ">")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				filterNumber += 15;
				StartCoroutine(GetScores());
			}	
			if(readyPage == true){
				GUI.enabled = true;
			}else{
				GUI.enabled = false;
			}
			
			// Toggles between all players and the player's own scores; WhichScores adds the userid
			// for "Mine". Each filter change resets filterNumber and starts a new fetch.
			if(GUI.Button(new Rect(72,352,70,32), filtertext[!GameManager.opt_filterHS ? 0:1],"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.opt_filterHS = !GameManager.opt_filterHS;
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
			if(GUI.Button(new Rect(152,352,80,32), filterDiff[GameManager.opt_gameDifficulty],"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.opt_gameDifficulty++;
				// Cycles 1, 2, 3, 1, leaving Practice out of the global ladder. It changes the
				// shared opt_gameDifficulty, which the settings page also shows.
				if(GameManager.opt_gameDifficulty > 3){GameManager.opt_gameDifficulty = 1;}
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
			if(GUI.Button(new Rect(242,352,80,32), modesS[GameManager.opt_filterGT],"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.opt_filterGT++;
				if(GameManager.opt_filterGT > 1){GameManager.opt_filterGT = 0;}
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
			if(GUI.Button(new Rect(332,352,100,32), levelsS[filterLevel],"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				filterLevel++;
				// Moving onto the bunker forces arena 1, and the Arena button is then disabled.
				if(filterLevel > 3){filterLevel = 0;}else if(filterLevel == 3){filterArena = 1;}
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
			
			if(filterLevel == 3){GUI.enabled = false;}
			if(GUI.Button(new Rect(442,352,100,32), "Arena "+filterArena,"button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				filterArena++;
				// Arena filter wraps from 5 back to 1.
				if(filterArena > 5){filterArena = 1;}
				if(filterLevel == 3){filterArena = 1;}
				filterNumber = 0;
				StartCoroutine(GetScores());
			}
			GUI.enabled = true;
			
			if(GUI.Button(new Rect(465,297,90,32), "back","button_score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				StartCoroutine(slideDown());
			}
		} else if(twitter){
			GUI.DrawTexture(new Rect(111,98,417,283),setup_frames[1]);
			
			GUI.Label(new Rect(429,285,70,32),yesno[!GameManager.instance.twitter_enabled ? 0:1],"boxLeft");
			
			if(GUI.Button(new Rect(358,285,80,32), "ON")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.instance.twitter_enabled = !GameManager.instance.twitter_enabled;
			}
			
			// The message toggles and the name and pass fields are disabled while the feature is
			// off.
			GUI.enabled = GameManager.instance.twitter_enabled;
			
			
			GUI.Label(new Rect(336,133,70,32),yesno[!GameManager.instance.twitter_message_bt ? 0:1],"boxLeft");
			GUI.Label(new Rect(336,171,70,32),yesno[!GameManager.instance.twitter_message_bs ? 0:1],"boxLeft");
			GUI.Label(new Rect(336,209,70,32),yesno[!GameManager.instance.twitter_message_unlock ? 0:1],"boxLeft");
			GUI.Label(new Rect(336,247,70,32),yesno[!GameManager.instance.twitter_message_start ? 0:1],"boxLeft");
		
			// Naming the fields lets the "name" and "pass" buttons move keyboard focus to them.
			GUI.SetNextControlName ("name");
			GameManager.instance.twitter_name = GUI.TextField(new Rect(210,285,135,32),GameManager.instance.twitter_name,25,"boxLeftSmall");
			GUI.SetNextControlName ("pass");
			// "*"[0] is the mask character; input is capped at 25 characters.
			GameManager.instance.twitter_password = GUI.PasswordField(new Rect(210,323,135,32),GameManager.instance.twitter_password,"*"[0],25,"boxLeftSmall");
			
			if(GUI.Button(new Rect(135,133,210,32), "best time")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.instance.twitter_message_bt = !GameManager.instance.twitter_message_bt;
			}
			
			if(GUI.Button(new Rect(135,171,210,32), "best score")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.instance.twitter_message_bs = !GameManager.instance.twitter_message_bs;
			}
			
			if(GUI.Button(new Rect(135,209,210,32), "arena unlock")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.instance.twitter_message_unlock = !GameManager.instance.twitter_message_unlock;
			}
			
			if(GUI.Button(new Rect(135,247,210,32), "game start")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.instance.twitter_message_start = !GameManager.instance.twitter_message_start;
			}
			
			if(GUI.Button(new Rect(135,285,84,32), "name")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GUI.FocusControl ("name");
			}
			
			if(GUI.Button(new Rect(135,323,84,32), "pass")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GUI.FocusControl ("pass");
			}
			
			GUI.enabled = true;
			
			if(GUI.Button(new Rect(395,325,105,32), "back")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// Booleans are stored as 0 or 1. Setting twitter to false returns to the setup
				// panel.
				PlayerPrefs.SetInt("twitter_enabled",GameManager.instance.twitter_enabled == false ? 0 : 1);
				PlayerPrefs.SetInt("twitter_message_start",GameManager.instance.twitter_message_start == false ? 0 : 1);
				PlayerPrefs.SetInt("twitter_message_unlock",GameManager.instance.twitter_message_unlock == false ? 0 : 1);
				PlayerPrefs.SetInt("twitter_message_bt",GameManager.instance.twitter_message_bt == false ? 0 : 1);
				PlayerPrefs.SetInt("twitter_message_bs",GameManager.instance.twitter_message_bs == false ? 0 : 1);
				PlayerPrefs.SetString("twitter_name",GameManager.instance.twitter_name);
				PlayerPrefs.SetString("twitter_password",GameManager.instance.twitter_password);
				twitter = false;
			}
		} else if(gamepad) {
			GUI.DrawTexture(new Rect(111,98,417,283),setup_frames[2]);

			if(GUI.Button(new Rect(395,325,105,32), "back")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				gamepad = false;
				// Configure(true) on entry and Configure(false) on back bracket the gamepad panel.
				GamepadController.Configure(false);
			}
		} else if(GameManager.quiting) {
			GUI.Label(new Rect(0,170,640,32),"Are you sure you wish to quit HyperTankz?","scoresfontbigc");
			
			if(GUI.Button(new Rect(230,225,90,35), "NO")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// NO clears the quit flag and slides the strip back in; YES calls
				// Application.Quit.
				GameManager.quiting = false;
				StartCoroutine(slideDown());
			}
			if(GUI.Button(new Rect(330,225,90,35), "YES")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				Application.Quit();
			}
		} else if(GameManager.settings) {
			GUI.DrawTexture(new Rect (111,98,417,283),setup_frames[0]);
			
			GUI.Label(new Rect(275,133,225,32),audios[GameManager.opt_sound],"boxLeft");
			GUI.Label(new Rect(275,171,225,32),quality[GameManager.opt_quality],"boxLeft");
			// Shadows only apply above Low Quality, so index 0 shows N/A.
			if(GameManager.opt_quality < 1)
				GUI.Label(new Rect(275,209,225,32),"N/A","boxLeft");
			else
				GUI.Label(new Rect(275,209,225,32),shadows[!GameManager.opt_canShadow ? 0:1],"boxLeft");
			GUI.Label(new Rect(275,247,225,32),turn[GameManager.opt_turnSensitivity],"boxLeft");
			GUI.Label(new Rect(275,285,225,32),input[GameManager.opt_input],"boxLeft");

			if(GUI.Button(new Rect (135,133,149,32), "Sound")){
				// Sound cycles from 0 to 3. It is saved and applied through setSound at once,
				// while the other options here are saved by back.
				if(GameManager.opt_sound < 3){
					GameManager.opt_sound++;
				}else{
					GameManager.opt_sound = 0;
				}
				PlayerPrefs.SetInt("opt_sound",GameManager.opt_sound);
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.instance.setSound();
			}
	
			if(GUI.Button(new Rect (135,171,149,32), "Visuals")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// Quality cycles 0, 1, 2 and is applied to QualitySettings straight away.
				GameManager.opt_quality++;
				if(GameManager.opt_quality > 2){GameManager.opt_quality = 0;}
				switch (GameManager.opt_quality){
					case 0:
						QualitySettings.currentLevel = QualityLevel.Simple;
						break;
					case 1:
						QualitySettings.currentLevel = QualityLevel.Good;
						break;
					case 2:
						QualitySettings.currentLevel = QualityLevel.Fantastic;
						break;
				}
			}		
		
			// The Shadows button is disabled at quality 0, matching the N/A label.
			if(GameManager.opt_quality < 1)
				GUI.enabled = false;
			else
				GUI.enabled = true;
			
			if(GUI.Button(new Rect (135,209,149,32), "Shadows")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.opt_canShadow = !GameManager.opt_canShadow;
			}
			GUI.enabled = true;
			
			if(GUI.Button(new Rect (135,247,149,32), "turning")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.opt_turnSensitivity++;
				if(GameManager.opt_turnSensitivity > 2){
					GameManager.opt_turnSensitivity = 0;
				}
			}			
			if(GUI.Button(new Rect (135,285,149,32), "Input")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				GameManager.opt_input++;
				if(GameManager.opt_input > 1){GameManager.opt_input = 0;}
				
				// Gamepad input enables both joysticks; mouse and keyboard disables them.
				if(GameManager.opt_input == 1){
					GamepadController.enableJoyRight();
					GamepadController.enableJoyLeft();
				}else{
					GamepadController.disableJoyLeft();
					GamepadController.disableJoyRight();
				}
			}
			
			if(GUI.Button(new Rect (135,325,120,32), "twitter")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				twitter = true;
			}

			if(GUI.Button(new Rect(265,325,120,32), "Gampad")) {
				GameManager.instance.AudioList.PlayClip("menu_click");
				gamepad = true;
				GamepadController.Configure(true);
			}
			
			// Saves the options not saved earlier, including opt_rightHanded and opt_fps, which
			// this panel does not change.
			if(GUI.Button(new Rect (395,325,105,32), "back")){
				GameManager.instance.AudioList.PlayClip("menu_click");
				PlayerPrefs.SetInt("opt_rightHanded",GameManager.opt_rightHanded == false ? 0 : 1);
				PlayerPrefs.SetInt("opt_canShadow",GameManager.opt_canShadow == false ? 0 : 1);
				PlayerPrefs.SetInt("opt_fps",GameManager.opt_fps == false ? 0 : 1);
				PlayerPrefs.SetInt("opt_turnSensitivity",GameManager.opt_turnSensitivity);
				PlayerPrefs.SetInt("opt_input",GameManager.opt_input);
				PlayerPrefs.SetInt("opt_quality",GameManager.opt_quality);
				StartCoroutine(slideDown());
			}
		
		}
		GUI.EndGroup();
		GUI.EndGroup();
		
		//####################################################################################
		
		GUI.BeginGroup(new Rect (0+xo,0+yo,Screen.width,Screen.height));
		
		// Page 1, the main menu, drawn at the strip's x offset plus 0.
		GUI.BeginGroup(new Rect (Screen.width/2 - 320, Screen.height/2 - 240,640,480));
		
		// The new-version button flashes with messageFlasher and is hidden when the steam flag is
		// set; the version label takes its place otherwise.
		if(mLogic.download && !GameManager.steam){
			color = GUI.color;
			color.a = messageFlasher;
			GUI.color = color;
			
			if(GUI.Button(new Rect(120,440,400,32), "New Version "+mLogic.ver+" Available!"))
				Application.OpenURL("http://games.example/hypertankz.aspx");
				
			color = GUI.color;
			color.a = 1.0f;
			GUI.color = color;
		}else{
			if(GameManager.steam){
				GUI.Label(new Rect(120,440,400,25),"HyperTankz (Steam Edition Beta) v"+GameManager.version+" © 2010 Quamelin Pty Ltd.","uiTiny");
			}else if(GameManager.demo){
				GUI.Label(new Rect(120,440,400,25),"HyperTankz Demo v"+GameManager.version+" © 2010 Quamelin Pty Ltd.","uiTiny");
			}else{
				GUI.Label(new Rect(120,440,400,25),"HyperTankz v"+GameManager.version+" © 2010 Quamelin Pty Ltd.","uiTiny");
			}
		}
		
		GUI.DrawTexture(new Rect(47,50,616,120),tankz_logo_640);
		
		// Each overlay button sets its GameManager flag before sliding up, so the matching panel
		// is already drawn while it comes into view.
		if(GUI.Button(new Rect(70,320,240,38), "Local SCORES")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			GameManager.localscores = true;
			StartCoroutine(slideUp());
		}
		if(GUI.Button(new Rect(330,320,240,38), "Global SCORES")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			// The fetch starts with the slide, so the panel shows "Accessing" text until the reply
			// arrives.
			StartCoroutine(GetScores());
			GameManager.globalscores = true;
			StartCoroutine(slideUp());
		}
		if(GUI.Button(new Rect(50,380,115,38), "ranks")){
			current_help_page = 0;
			GameManager.instance.AudioList.PlayClip("menu_click");
			// GetRanks only goes to the network the first time, or after a clear; later visits
			// just reformat the cached data.
			StartCoroutine(GetRanks());
			GameManager.ranks = true;
			StartCoroutine(slideUp());
		}
		if(GUI.Button(new Rect(190,380,115,38), "help")){
			current_help_page = 0;
			GameManager.instance.AudioList.PlayClip("menu_click");
			GameManager.help = true;
			StartCoroutine(slideUp());
		}
		if(GUI.Button(new Rect(330,380,115,38), "SET-UP")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			GameManager.settings = true;
			StartCoroutine(slideUp());
		}		
		if(GUI.Button(new Rect(470,380,115,38), "QUIT")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			GameManager.quiting = true;
			StartCoroutine(slideUp());
		}
				
		// START moves from page 1 to the game mode page.
		if(GUI.Button(new Rect(230,230,180,64), "START","button_big")){
			if(canClick){
				GameManager.instance.AudioList.PlayClip("menu_click");
				StartCoroutine(slideLeft());
			}
		}
		
		GUI.EndGroup();
		GUI.EndGroup();
		//####################################################################################
		
		GUI.BeginGroup(new Rect (Screen.width+xo,0+yo,Screen.width,Screen.height));
		
		// Page 2, game mode, one screen width to the right of the main page.
		GUI.DrawTexture(new Rect(Screen.width/2 - 273,Screen.height/2 - 34,62,206),modeIndicator);
		
		GUI.BeginGroup(new Rect (Screen.width/2 - 280, Screen.height/2 - 260,540,480));
		
		color = GUI.color;
		color.a = messageFlasher;
		GUI.color = color;
		GUI.Label(new Rect(0,460,540,25),"SELECT GAME MODE AND CLICK NEXT","uiMedium");
		
		//ui
		
		color = GUI.color;
		color.a = 1.0f;
		GUI.color = color;
		
		GUI.Label(new Rect(100,412,170,38),modes[GameManager.opt_gameMode],"boxLeft");
		GUI.DrawTexture(new Rect(67,130,415,189),gamemode_frame[GameManager.opt_gameMode]);
		
		if(GUI.Button(new Rect(20,412,90,38), "Mode")){
			if(canClick){
				GameManager.instance.AudioList.PlayClip("menu_click");
				// Mode toggles between 0 (best time) and 1 (best score).
				if(GameManager.opt_gameMode == 0){
					GameManager.opt_gameMode++;
				}else{
					GameManager.opt_gameMode = 0;
				}
			}
		}
		
		//col 2 buttons
		
		if(GUI.Button(new Rect(285,412,100,38), "BACK")){
			if(canClick){
				GameManager.instance.AudioList.PlayClip("menu_click");
				StartCoroutine(slideRight());
			}
		}
		
		if(GUI.Button(new Rect(400,386,125,64), "NEXT","button_big")){
			if(canClick){
				GameManager.instance.AudioList.PlayClip("menu_click");
				StartCoroutine(slideLeft());
				
				// Mode and difficulty are saved here. stopDriving pairs with startDriving in Start
				// and on the settings page's BACK.
				PlayerPrefs.SetInt("opt_gameMode",GameManager.opt_gameMode);
				PlayerPrefs.SetInt("opt_gameDifficulty",GameManager.opt_gameDifficulty);
				
				mLogic.stopDriving();
			}
		}
		
		GUI.EndGroup();
		
		GUI.EndGroup();
		//####################################################################################
		GUI.BeginGroup(new Rect (Screen.width*2+xo,0+yo,Screen.width,Screen.height));
		
		// Page 3, game settings, two screen widths from the main page.
		GUI.DrawTexture(new Rect (Screen.width/2 - 325, Screen.height/2 - 70,65,200),levelIndicator);
		
		GUI.BeginGroup(new Rect (Screen.width/2 - 280, Screen.height/2 - 260,540,480));
		
		color = GUI.color;
		color.a = messageFlasher;
		GUI.color = color;
		GUI.Label(new Rect(0,460,540,25),"SELECT GAME SETTINGS AND CLICK NEXT","uiMedium");
		
		//ui
		color = GUI.color;
		color.a = 1.0f;
		GUI.color = color;
	
		// In the demo, the labels for disallowed choices (any tank but the first, any difficulty
		// but Easy) are greyed out.
		GUI.enabled = !(GameManager.demo && GameManager.opt_tankSelection > 0);
		GUI.Label(new Rect(100,322,170,38),tanks[GameManager.opt_tankSelection],"boxLeft");
		GUI.enabled = true;		
		GUI.Label(new Rect(100,367,170,38),levels[GameManager.opt_levelSelection],"boxLeft");
		GUI.enabled = (!GameManager.demo || GameManager.opt_gameDifficulty == 1);
		GUI.Label(new Rect(100,412,170,38),diff[GameManager.opt_gameDifficulty],"boxLeft");
		GUI.enabled = true;
		
		GUI.DrawTexture(new Rect (270,265,256,76), tank_stats[GameManager.opt_tankSelection]);
		
		// The current tank model is switched off before the index changes and the new one switched
		// on after, so only the selected model stays active; the index wraps from the last tank to
		// 0.
		if(GUI.Button(new Rect(20,322,90,38), "Tank")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			//tank off
			mLogic.tanksMenu[GameManager.opt_tankSelection].SetActiveRecursively(false);
			
			//calc
			if(GameManager.opt_tankSelection < tanks.Length - 1){
				GameManager.opt_tankSelection++;
			}else{
				GameManager.opt_tankSelection = 0;
			}
			
			//tank on
			mLogic.tanksMenu[GameManager.opt_tankSelection].SetActiveRecursively(true);
		}
		if(GUI.Button(new Rect(20,367,90,38), "Level")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			// Level wraps from the bunker back to 0, and the card material follows it.
			if(GameManager.opt_levelSelection < levels.Length - 1){
				GameManager.opt_levelSelection++;
			}else{
				GameManager.opt_levelSelection = 0;
			}
			
			levelCard.material = levelImages[GameManager.opt_levelSelection];
		}
		
		if(GUI.Button(new Rect(20,412,90,38), "Diff")){
			GameManager.instance.AudioList.PlayClip("menu_click");
			// Difficulty cycles 0 to 3 here, including Practice, unlike the global scores filter.
			GameManager.opt_gameDifficulty++;
			if(GameManager.opt_gameDifficulty > 3){
				GameManager.opt_gameDifficulty = 0;
			}
		}
		
		//col 2 buttons
		//col 2 buttons
		
		if(GUI.Button(new Rect(285,412,100,38), "BACK")){
			if(canClick){
				GameManager.instance.AudioList.PlayClip("menu_click");
				mLogic.startDriving();
				StartCoroutine(slideRight());
			}
		}
		
		// Practice on the bunker has no NEXT button.
		if(GameManager.opt_gameDifficulty == 0 && GameManager.opt_levelSelection == 3){
			GUI.enabled = false;
			if(GUI.Button(new Rect(400,386,125,64), "N/A","button_big")){
				//do nothing
			}
		}else{
		
			if(GameManager.demo){
				// The demo only allows the first tank on Easy.
				if(GameManager.opt_tankSelection > 0 || GameManager.opt_gameDifficulty != 1){
					GUI.enabled = false;
					if(GUI.Button(new Rect(400,386,125,64), "NOT IN\nDEMO","button_big_demo")){
						//do nothing
					}
				}else{
					GUI.enabled = true;
					if(GUI.Button(new Rect(400,386,125,64), "NEXT","button_big")){
						if(canClick){
							GameManager.instance.AudioList.PlayClip("menu_click");
							StartCoroutine(slideLeft());
							
							PlayerPrefs.SetInt("opt_tankSelection",GameManager.opt_tankSelection);
							PlayerPrefs.SetInt("opt_levelSelection",GameManager.opt_levelSelection);
							PlayerPrefs.SetInt("opt_gameMode",GameManager.opt_gameMode);
							PlayerPrefs.SetInt("opt_gameDifficulty",GameManager.opt_gameDifficulty);
							
							// Levels 0 to 2 load their thumbnail and unlock arrays for the arena
							// page. The bunker sets campaign mode and area 0, which is below the
							// 99 sentinel, so the arena page starts loading immediately.
							switch(GameManager.opt_levelSelection){
								case 0:	
									GameManager.campaignMode = false;
										
									thumbs = valley_thumbs;
									thumbs_locked = valley_thumbs_locked;
									unlocked = GameManager.instance.valley_unlocked;
									chooseSubLevel = true;
									break;
								case 1:
									GameManager.campaignMode = false;
										
									thumbs = ice_thumbs;
									thumbs_locked = ice_thumbs_locked;
									unlocked = GameManager.instance.ice_unlocked;
									chooseSubLevel = true;
									break;
								case 2:
									GameManager.campaignMode = false;
										
									thumbs = desert_thumbs;
									thumbs_locked = desert_thumbs_locked;
									unlocked = GameManager.instance.desert_unlocked;
									chooseSubLevel = true;
									break;
								case 3:
									GameManager.campaignMode = true;
									levelLoading = true;
									GameManager.opt_areaSelection = 0;
									chooseSubLevel = true;
									break;																			
							}
						}
					}
				}
			}else{
				GUI.enabled = true;
				if(GUI.Button(new Rect(400,386,125,64), "NEXT","button_big")){
					if(canClick){
						GameManager.instance.AudioList.PlayClip("menu_click");
						StartCoroutine(slideLeft());
						
						PlayerPrefs.SetInt("opt_tankSelection",GameManager.opt_tankSelection);
						PlayerPrefs.SetInt("opt_levelSelection",GameManager.opt_levelSelection);
						PlayerPrefs.SetInt("opt_gameMode",GameManager.opt_gameMode);
						PlayerPrefs.SetInt("opt_gameDifficulty",GameManager.opt_gameDifficulty);
						
						// Same level routing as the demo branch above.
						switch(GameManager.opt_levelSelection){
							case 0:
								GameManager.campaignMode = false;
									
								thumbs = valley_thumbs;
								thumbs_locked = valley_thumbs_locked;
								unlocked = GameManager.instance.valley_unlocked;
								chooseSubLevel = true;
								break;
							case 1:
								GameManager.campaignMode = false;
									
								thumbs = ice_thumbs;
								thumbs_locked = ice_thumbs_locked;
								unlocked = GameManager.instance.ice_unlocked;
								chooseSubLevel = true;
								break;
							case 2:
								GameManager.campaignMode = false;
									
								thumbs = desert_thumbs;
								thumbs_locked = desert_thumbs_locked;
								unlocked = GameManager.instance.desert_unlocked;
								chooseSubLevel = true;
								break;
							case 3:
								GameManager.campaignMode = true;
								levelLoading = true;
								GameManager.opt_areaSelection = 0;
								chooseSubLevel = true;
								break;
						}
					}
				}
			}
		}
		
		GUI.EndGroup();
		
		GUI.EndGroup();
		//####################################################################################
		
		GUI.BeginGroup(new Rect (Screen.width*3+xo,0+yo,Screen.width,Screen.height));
		
		// Page 4, the arena picker, three screen widths from the main page.
		GUI.BeginGroup(new Rect (Screen.width/2 - 330, Screen.height/2 - 260,640,480));
		
		color = GUI.color;
		color.a = messageFlasher;
		GUI.color = color;
		GUI.Label(new Rect(0,460,640,25),"CLICK LEVEL ARENA TO BEGIN","uiMedium");
		
		//ui
		color = GUI.color;
		color.a = 1.0f;
		GUI.color = color;
		
		// The page stays empty unless the settings page's NEXT set chooseSubLevel.
		if(chooseSubLevel){
			if(GameManager.opt_areaSelection < 99){
				// Started again on every GUI pass while an arena is chosen; amLoadingLevel turns
				// all calls after the first into immediate no-ops.
				StartCoroutine(loadLevelNow());
			}else{
		
				//col 1

				if(unlocked[1]){
					// Arena 1 has no locked variant: it is drawn only when unlocked[1] is set. A
					// click stores the arena number, and the next pass starts loading.
					if(GUI.Button(new Rect(26,230,116,116),thumbs[0],"arena")){
						GameManager.instance.AudioList.PlayClip("menu_click");
						GameManager.opt_areaSelection = 1;
					}	
					GUI.Label(new Rect(26,350,116,50),"ARENA 1","thumb");
				}
				
				//col 2
				
				if(unlocked[2]){
					if(GUI.Button(new Rect(148,230,116,116),thumbs[1],"arena")){
						GameManager.instance.AudioList.PlayClip("menu_click");
						GameManager.opt_areaSelection = 2;
					}	
					GUI.Label(new Rect(148,350,116,50),"ARENA 2","thumb");
				}else{
					// A locked arena is drawn as an inert "empty"-styled button with a half-alpha
					// requirement note.
					if(GUI.Button(new Rect(148,230,116,116),thumbs_locked[1],"empty")){
						//do nothing
					}
					color = GUI.color;
					color.a = 0.5f;
					GUI.color = color;
					
					if(GameManager.demo){
						GUI.Label(new Rect(148,350,116,80),"NOT IN\nDEMO","demo");
					}else{
						GUI.Label(new Rect(148,350,116,80),"REQUIRES\n"+levels[GameManager.opt_levelSelection]+"\nARENA 1\nEASY","thumbsmall");
					}
				}
				
				
				//col 3

				color = GUI.color;
				// Alpha is restored before each column because a locked column leaves it at 0.5.
				color.a = 1.0f;
				GUI.color = color;
				
				if(unlocked[3]){
					if(GUI.Button(new Rect(270,230,116,116),thumbs[2],"arena")){
						GameManager.instance.AudioList.PlayClip("menu_click");
						GameManager.opt_areaSelection = 3;
					}	
					GUI.Label(new Rect(270,350,116,50),"ARENA 3","thumb");
				}else{
					if(GUI.Button(new Rect(270,230,116,116),thumbs_locked[2],"empty")){
						//do nothing
					}
					
					color = GUI.color;
					color.a = 0.5f;
					GUI.color = color;
					if(GameManager.demo){
						GUI.Label(new Rect(270,350,116,80),"NOT IN\nDEMO","demo");
					}else{
						GUI.Label(new Rect(270,350,116,80),"REQUIRES\n"+levels[GameManager.opt_levelSelection]+"\nARENA 2\nEASY","thumbsmall");
					}
				}
				
				//col 4
				
				color = GUI.color;
				color.a = 1.0f;
				GUI.color = color;
				
				if(unlocked[4]){
					if(GUI.Button(new Rect(392,230,116,116),thumbs[3],"arena")){
						GameManager.instance.AudioList.PlayClip("menu_click");
						GameManager.opt_areaSelection = 4;
					}	
					GUI.Label(new Rect(392,350,116,50),"ARENA 4","thumb");
				}else{
					if(GUI.Button(new Rect(392,230,116,116),thumbs_locked[3],"empty")){
						//do nothing
					}
					
					color = GUI.color;
					color.a = 0.5f;
					GUI.color = color;
					if(GameManager.demo){
						GUI.Label(new Rect(392,350,116,80),"NOT IN\nDEMO","demo");
					}else{
						GUI.Label(new Rect(392,350,116,80),"REQUIRES\n"+levels[GameManager.opt_levelSelection]+"\nARENA 3\nHARD","thumbsmall");
					}
				}					
				
				//col 5
				
				color = GUI.color;
				color.a = 1.0f;
				GUI.color = color;
				
				if(unlocked[5]){
					if(GUI.Button(new Rect(514,230,116,116),thumbs[4],"arena")){
						GameManager.instance.AudioList.PlayClip("menu_click");
						GameManager.opt_areaSelection = 5;
					}	
					GUI.Label(new Rect(514,350,116,50),"ARENA 5","thumb");
				}else{
					if(GUI.Button(new Rect(514,230,116,116),thumbs_locked[4],"empty")){
						//do nothing
					}
					
					color = GUI.color;
					color.a = 0.5f;
					GUI.color = color;
					if(GameManager.demo){
						GUI.Label(new Rect(514,350,116,80),"NOT IN\nDEMO","demo");
					}else{
						GUI.Label(new Rect(514,350,116,80),"REQUIRES\n"+levels[GameManager.opt_levelSelection]+"\nARENA 4\nHARD","thumbsmall");
					}
				}
				
				color = GUI.color;
				color.a = 1.0f;
				GUI.color = color;
				
				//back
				
				if(GUI.Button(new Rect(265,412,110,38), "BACK")){
					GameManager.instance.AudioList.PlayClip("menu_click");
					StartCoroutine(slideRight());
					// Returns to the sentinel so the arena page waits for a click next time.
					GameManager.opt_areaSelection = 99;
				}
			}
		}
		GUI.EndGroup();
		
		GUI.EndGroup();
		
		//####################################################################################
		if(fadeToBlack > 0){
			// Drawn last, so it covers every page while cameraRoll raises the alpha.
			color = GUI.color;
			color.a = fadeToBlack;
			GUI.color = color;
			GUI.DrawTexture(new Rect(0,0,Screen.width,Screen.height),black_box);
		}
		//####################################################################################
	}
	
	/// <summary>
	/// amLoadingLevel makes this run once. The camera roll finishes first, then loading is started
	/// on mLogic, and this component is disabled, which stops its OnGUI drawing.
	/// </summary>
	public IEnumerator loadLevelNow(){
		if(!amLoadingLevel){
			amLoadingLevel = true;
			yield return StartCoroutine(cameraRoll());
		
			mLogic.StartCoroutine(mLogic.loadLevelNow());
			this.enabled = false;
		}
	}
	
	/// <summary>
	/// Appends one line to GameManager.savedScores and saves the whole queue under "savedScores".
	/// The line has 20 "|"-separated fields in the order that reSaveScores reads them back, and it
	/// ends with a newline.
	/// </summary>
	public bool saveScoreLocally(){
		var saveStr = String.Empty;
		
		PlayerPrefs.SetString("uname",GameManager.uname);
		
		saveStr += GameManager.userid + "|";
		
		saveStr += GameManager.opt_levelSelection + "|";
		saveStr += GameManager.opt_areaSelection + "|";
		saveStr += GameManager.opt_tankSelection + "|";
		saveStr += GameManager.gameTime + "|";
		saveStr += GameManager.killsFlags + "|";
		saveStr += GameManager.uname + "|";
		saveStr += GameManager.opt_gameMode + "|";
		saveStr += GameManager.playerLives + "|";
		// Field 9 is the platform enum name; field 10 is "Windows" only for WindowsPlayer and
		// "Mac" for any other platform.
		saveStr += Application.platform + "|";
		saveStr += (Application.platform == RuntimePlatform.WindowsPlayer ? "Windows" : "Mac") + "|";
		saveStr += GameManager.opt_gameDifficulty + "|";

		saveStr += GameManager.playerScore + "|";
		saveStr += GameManager.playerShootAccuracy + "|";
		saveStr += GameManager.killsTanks + "|";
		saveStr += GameManager.killsTowers + "|";
		saveStr += GameManager.killsMines + "|";
		saveStr += GameManager.killsLasers + "|";
		saveStr += GameManager.playerShots + "|";
		saveStr += GameManager.playerHits + "\n";
		
		GameManager.savedScores += saveStr;
		
		PlayerPrefs.SetString("savedScores",GameManager.savedScores);
		
		saveStr = String.Empty;
		
		return true;
	}
	
	/// <summary>
	/// Posts the finished game to the scores server, waiting at most 10 s. On a network error, a
	/// reply other than "ok", or a timeout, it queues the game through saveScoreLocally and shows a
	/// message for 3 s. Every path ends by resetting the game-over state and sliding the overlay
	/// down.
	/// </summary>
	public IEnumerator saveScore(){
		// With global saving switched off, the method skips straight to the reset and slide at the
		// end.
		if(GameManager.opt_saveGlobalScore){
			PlayerPrefs.SetString("uname",GameManager.uname);

			GameManager.savingScore = true;
			allowSave = false;
			allowMenu = false;
			// scoreError together with savingScore makes the results panel show errorMessage as a
			// progress line.
			GameManager.scoreError = true;
			GameManager.errorMessage = "Trying to save Scores & Stats";
			
			var nTimer = 0.0f;
			
			var url = "http://games.example/tankz/post_score_desktop_10.asp";
			var post = new WWWForm();
			post.AddField("userid",GameManager.userid);
			post.AddField("levelid",GameManager.opt_levelSelection);
			post.AddField("arena",GameManager.opt_areaSelection);
			post.AddField("tankid",GameManager.opt_tankSelection);
			// The int casts drop fractions, so a gametime of 83.7 s is sent as 83.
			post.AddField("gametime",(int)GameManager.gameTime);
			post.AddField("flags",GameManager.killsFlags);
			post.AddField("name",GameManager.uname);
			post.AddField("modeid",GameManager.opt_gameMode);
			post.AddField("lives",GameManager.playerLives);
			post.AddField("difficulty",GameManager.opt_gameDifficulty);

			post.AddField("score",GameManager.playerScore);
			post.AddField("shootAcc",(int)GameManager.playerShootAccuracy);
			post.AddField("kTanks",GameManager.killsTanks);
			post.AddField("kTowers",GameManager.killsTowers);
			post.AddField("kMines",GameManager.killsMines);
			post.AddField("kLasers",GameManager.killsLasers);
			post.AddField("shots",(int)GameManager.playerShots);
			post.AddField("hits",(int)GameManager.playerHits);

			if(Application.platform == RuntimePlatform.WindowsPlayer){
				post.AddField("os","Windows");
			}else{
				post.AddField("os","Mac");
			}

			var www = new WWW(url,post);
			
			// Waits frame by frame until the request finishes or 10 s of frame time pass.
			while(!www.isDone && nTimer < 10.00){
				nTimer += Time.deltaTime;
				yield return null;
			}
				
			if(www.isDone){

				if(www.error != null) {
					yield return saveScoreLocally();
					GameManager.errorMessage = "Internet Problem, Saving Locally";
					GameManager.scoreError = true;
					yield return new WaitForSeconds(3);
					GameManager.scoreError = false;
					allowMenu = true;
				}else{
				
					var status = www.data.ToString();

					// Only the exact reply "ok" counts as saved.
					if(status == "ok"){
						GameManager.scoreError = false;
						
						// A zero score or zero time changes the message to say that stats were
						// saved.
						if(GameManager.playerScore == 0 || GameManager.gameTime == 0f){
							GameManager.errorMessage = "Stats saved succesfully";
						}else{
							GameManager.errorMessage = "Score saved succesfully";
						}
						GameManager.scoreError = true;
						yield return new WaitForSeconds(2);
						GameManager.scoreError = false;
						GameManager.shouldSaveScore = false;
						GameManager.gameOver = false;
						// Points the global score filters at this run (own scores, same mode,
						// level and arena), so the next scores view opens on it.
						GameManager.opt_filterHS = true;
						GameManager.opt_filterGT = GameManager.opt_gameMode;
						filterArena = GameManager.opt_areaSelection;
						filterLevel = GameManager.opt_levelSelection;
						StartCoroutine(GetScores());
						GameManager.opt_areaSelection = 99;
						
					}else{
						yield return saveScoreLocally();
						GameManager.errorMessage = "Internet Problem, Saving Locally";
						GameManager.scoreError = true;
						yield return new WaitForSeconds(3);
						GameManager.scoreError = false;
					}
				}
				
			}else{
				yield return saveScoreLocally();
				GameManager.errorMessage = "Internet Problem, Saving Locally";
				GameManager.scoreError = true;
				yield return new WaitForSeconds(3);
				GameManager.scoreError = false;
			}
			
			www = null;
			post = null;
		}	
		
		// Reached on every path, including when global saving is off.
		GameManager.gameOver = false;
		GameManager.shouldSaveScore = false;
		GameManager.opt_areaSelection = 99;
		
		GameManager.savingScore = false;
		mLogic.showTanks();
		StartCoroutine(slideDown());
	}
	
	/// <summary>
	/// Replays the queued lines once a probe request returns "yes". The queue is emptied first and
	/// only lines that fail are appended back, so lines that save are removed. Each post gets 6 s
	/// after a half-second pause.
	/// </summary>
	public IEnumerator reSaveScores(){
		// Splitting the newline-terminated queue leaves an empty last piece; it has 1 field, not
		// 20, so it is passed over.
		var savesS = GameManager.savedScores.Split("\n"[0]);
		
		if(savesS.Length > 0){
		
			scoreSaveStatus = "checking for internet connection, please wait...";
			
			var nTimer = 0.0f;
			var checkInternet = new WWW("http://games.example/tankz/isinternet.htm");
			
			while(!checkInternet.isDone && nTimer < 10.00){
				nTimer += Time.deltaTime;
				yield return null;
			}
			
			if(checkInternet.isDone){

				if(checkInternet.data == "yes"){
					// Lines that do not split into exactly 20 fields are not posted and not
					// written back.
					GameManager.savedScores = String.Empty;
				
					var url = "http://games.example/tankz/post_score_desktop_10.asp";
									
					for(var i=0;i<=savesS.Length-1;i++){
						var sD = savesS[i].Split("|"[0]);
						
						if(sD.Length == 20){
							nTimer = 0.0f;
							var post = new WWWForm();
							post.AddField("userid",sD[0]);
							post.AddField("levelid",sD[1]);
							post.AddField("arena",sD[2]);
							post.AddField("tankid",sD[3]);
							post.AddField("gametime",sD[4]);
							post.AddField("flags",sD[5]);
							post.AddField("name",sD[6]);
							post.AddField("modeid",sD[7]);
							post.AddField("lives",sD[8]);
							post.AddField("platform",sD[9]);
							post.AddField("os",sD[10]);
							post.AddField("difficulty",sD[11]);

							post.AddField("score",sD[12]);
							post.AddField("shootAcc",sD[13]);
							post.AddField("kTanks",sD[14]);
							post.AddField("kTowers",sD[15]);
							post.AddField("kMines",sD[16]);
							post.AddField("kLasers",sD[17]);
							post.AddField("shots",sD[18]);
							post.AddField("hits",sD[19]);

							var www = new WWW(url,post);
							
							scoreSaveStatus = "saving local score #" + (i + 1);
							
							// Pauses half a second before polling, which also leaves the "saving"
							// status visible.
							yield return new WaitForSeconds(0.5f);
							
							while(!www.isDone && nTimer < 6.0){
								nTimer += Time.deltaTime;
								yield return null;
							}

							if(www.isDone){
								if(www.data.ToString() == "ok"){
									scoreSaveStatus = "local score #" + (i + 1) + " saved!";
									yield return new WaitForSeconds(0.5f);
								}else{
									GameManager.savedScores += savesS[i] + "\n";
								}
							}else{
								GameManager.savedScores += savesS[i] + "\n";
								scoreSaveStatus = "issue saving score #" + (i + 1) + "!";
								yield return new WaitForSeconds(1);
							}
							

							
							www = null;
							post = null;
							
						}
						
					}
					// An empty queue deletes the key instead of storing an empty string.
					if(GameManager.savedScores == String.Empty)
						PlayerPrefs.DeleteKey("savedScores");
					else
						PlayerPrefs.SetString("savedScores",GameManager.savedScores);
					
				}else{
					scoreSaveStatus = "no internet connection available";
				}
				
			}else{
				scoreSaveStatus = "no internet connection available";
			}
			
			checkInternet = null;
			
			yield return new WaitForSeconds(2);
		
			// Clearing the flag hides the "Local Scores" overlay panel.
			GameManager.savedScoresAvailable = false;
		}
	}
	
	/// <summary>
	/// Fetches one page of global scores. The unescaped reply has the form
	/// listing|total|best|rank@cur@recs; for example, "...|...|1200|7@15@40" gives best 1200, rank
	/// 7, cur 15 and recs 40, which enables &gt; because 15 &lt; 40.
	/// </summary>
	public IEnumerator GetScores(){
		readyPage = false;
		
		myScore = "   Accessing Quamelin Game Server";
		
		WWW www = null;
		var nTimer = 0.0f;
		
		var bString = String.Empty;
		
		www = new WWW(WhichScores());
		
		myBestRank = 0;
		
		while(!www.isDone && nTimer < 10.00){
			nTimer += Time.deltaTime;
			yield return null;
		}
		
		// A timeout, a transport error or "ERROR" anywhere in the body shows the connection
		// message and leaves readyPage false.
		if(!www.isDone || www.error != null || www.data.IndexOf("ERROR") > -1) {
			myScore = "   Unable to connect to the scores server";
		}else{			
			bString = WWW.UnEscapeURL(www.data);
			var split1 = bString.ToString().Split("@"[0]); 
			
			myScore = split1[0];
			
			// Requires at least three "@" parts with integer counts; int.Parse throws otherwise,
			// which ends the coroutine with readyPage still false.
			cur = int.Parse(split1[1]);
			recs = int.Parse(split1[2]);
			
						
			split1 = myScore.Split("|"[0]);

			// The total, best score and rank parts are optional; without them the total line is
			// blank and myBestRank stays at 0.
			if(split1.Length > 1){
				myScoreTotal = split1[1];
				myBestScore = int.Parse(split1[2]);
				myBestRank = int.Parse(split1[3]);
			}else{
				myScoreTotal = String.Empty;
			}
			myScore = split1[0];
			
			readyPage = true;
			
			www = null;

		}
	}
	
	/// <summary>
	/// Builds the query from the filters; for example, offset 15, score mode, Medium, Valley, arena
	/// 3 gives "num=15&amp;modeid=1&amp;diff=2&amp;level=0&amp;arena=3&amp;showmine=". "Mine"
	/// appends &amp;userid=.
	/// </summary>
	public string WhichScores(){
		var filter = String.Format("num={0}&modeid={1}&diff={2}&level={3}&arena={4}&showmine=",filterNumber,GameManager.opt_filterGT,GameManager.opt_gameDifficulty,filterLevel,filterArena,GameManager.userid);
		
		if(GameManager.opt_filterHS){
			filter += String.Format("&userid={0}",GameManager.userid);
		}
			
		return "http://games.example/tankz/get_score_desktop_10.asp?"+filter;
	}
	
	public string buildGameStatsLeft(){
		var stats = String.Empty;
		
		stats += String.Format("TANK........{0}\n",tanks[GameManager.opt_tankSelection]);
		stats += String.Format("LEVEL.......{0}\n",levels[GameManager.opt_levelSelection]);
		// Campaign runs cover every arena, so "All 5" replaces the arena number.
		if(GameManager.campaignMode){
			stats += String.Format("ARENA.......All 5\n");
		}else{
			stats += String.Format("ARENA.......{0}\n",GameManager.opt_areaSelection);
		}
		stats += String.Format("MODE........{0}\n",modes[GameManager.opt_gameMode]);
		stats += String.Format("DIFFICULTY..{0}\n",diff[GameManager.opt_gameDifficulty]); 
		
		return stats;
	}
	
	public string buildGameStatsRight(){
		if(GameManager.playerShots > 0){
			// Accuracy as a percentage: 12 hits from 40 shots gives 30. Zero shots gives 0, which
			// avoids dividing by zero.
			GameManager.playerShootAccuracy = (float)GameManager.playerHits / (float)GameManager.playerShots * 100;
		}else{
			GameManager.playerShootAccuracy = 0;
		}
		
		var stats = String.Empty;
		
		// {0,2:00} pads to two digits, so 7 kills prints "07".
		stats += String.Format("ENEMY TANKS DESTROYED...{0,2:00}\n",GameManager.killsTanks);
		stats += String.Format("ENEMY TOWERS DESTROYED..{0,2:00}\n",GameManager.killsTowers);
		stats += String.Format("ENEMY LASERS DESTROYED..{0,2:00}\n",GameManager.killsLasers);
		stats += String.Format("ENEMY MINES DESTROYED...{0,2:00}\n",GameManager.killsMines);
		stats += String.Format("FLAGS COLLECTED.........{0,2:00}\n\n",GameManager.killsFlags);
		
		stats += String.Format("NUMBER OF SHOTS.........{0,2:00}\n",GameManager.playerShots);
		stats += String.Format("NUMBER OF HITS..........{0,2:00}\n",GameManager.playerHits);
		// "###.#" drops trailing zeros, so 30 prints "30", and an accuracy of 0 prints nothing
		// before the % sign.
		stats += String.Format("SHOOTING ACCURACY.......{0}%\n",GameManager.playerShootAccuracy.ToString("###.#"));
		
		return stats;
	}	
	
	/// <summary>
	/// Runs GettingRanks only when GotRANKS is false, then formats GameManager.rankStr, which must
	/// hold 19 entries (indices 0 to 18) for the rank lines.
	/// </summary>
	public IEnumerator GetRanks(){
		if(GotRANKS == false){
			readyPage = false;
			rankOverallText = "Loading Ranks, Please wait...";
			
			yield return GameManager.instance.StartCoroutine(GameManager.instance.GettingRanks());
				
			GotRANKS = true;
			readyPage = true;
		}
		
		// A single "Unable to connect to the server" entry marks a failed fetch.
		bool noConnection = GameManager.rankStr.Length == 1 && GameManager.rankStr[0] == "Unable to connect to the server";
		
		if(GameManager.rankStr.Length > 0 && !noConnection){
			// Pairs of entries are a count and its rank: 0/1 tanks, 2/3 towers, 4/5 lasers, 6/7
			// mines, 8/9 flags. Indices 10 to 16 are totals, and 17/18 are the overall rank and
			// player count.
			rankTextL1 = String.Format("                TANKS: {0}\n                RANKED #{1}",GameManager.rankStr[0],GameManager.rankStr[1]);
			rankTextL2 = String.Format("            TOWERS: {0}\n            RANKED  #{1}",GameManager.rankStr[2],GameManager.rankStr[3]);
			rankTextL3 = String.Format("        LASERS: {0}\n        RANKED  #{1}",GameManager.rankStr[4],GameManager.rankStr[5]);
			rankTextL4 = String.Format("    MINES: {0}\n    RANKED #{1}",GameManager.rankStr[6],GameManager.rankStr[7]);
			rankTextL5 = String.Format("FLAGS: {0}\nRANKED #{1}",GameManager.rankStr[8],GameManager.rankStr[9]);
			rankTextR = String.Format("SHOTS FIRED:   {0}\nTOTAL HITS:    {1}\nACCURACY:      {2:##.#}%\n\nGAMES PLAYED:  {3}\nTOTAL SCORE:   {4}\nHIGHEST SCORE: {5}\nAVERAGE SCORE: {6}",
				GameManager.rankStr[10],
				GameManager.rankStr[11],
				GameManager.rankStr[12],
				GameManager.rankStr[13],
				GameManager.rankStr[14],
				GameManager.rankStr[15],
				GameManager.rankStr[16]);
			rankOverallText = String.Format("You are ranked #{0} out of {1} !",GameManager.rankStr[17],GameManager.rankStr[18]);
		}else if(noConnection){
			rankOverallText = "Unable to connect to the server!";
		}
	}
	
	/// <summary>
	/// Posts the player's userid to the clear endpoint with a 10 s limit. On "ok" it closes the
	/// confirmation and forces a fresh rank fetch; any other outcome puts the retry prompt into
	/// clearText.
	/// </summary>
	public IEnumerator clearScoresRanks(){

		var nTimer = 0.0f;
		var url = "http://games.example/tankz/clear_desktop_scores_10.asp";
		var post = new WWWForm();
		post.AddField("userid",GameManager.userid);
		var www = new WWW(url,post);
		
		while(!www.isDone && nTimer < 10.00){
			nTimer += Time.deltaTime;
			yield return null;
		}
		
		if(www.isDone){
			if(www.error != null) {
				clearText = "Internet Connection Problem\nTry again?";
			}else{
				if(www.data.ToString() == "ok"){
					clearScores = false;
					// Resetting GotRANKS makes GetRanks go back to the server instead of showing
					// the cached ranks.
					GotRANKS = false;
					StartCoroutine(GetRanks());
				}else{
					clearText = "Internet Connection Problem\nTry again?";
				}
			}
		}else{
			clearText = "Internet Connection Problem\nTry again?";
		}
		
		www = null;
		post = null;
	}
}
