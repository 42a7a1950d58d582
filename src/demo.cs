/*
 * Runs the demo title screen. Awake starts a background fetch of the price shown on the buy
 * button, and Start fades the screen in from black. OnGUI draws Play, Register and Buy buttons in
 * one of two layouts chosen by screen width, then draws the black overlay at the current fader
 * alpha. Play and Register fade the screen back to black before loading their scene, while Buy
 * opens a web page.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class demo : MonoBehaviour {
	
	public	GUISkin		mySkin;
	public	Texture2D	black_box ;
	
	/// <summary>
	/// Alpha of the full-screen black overlay: 1 is fully black, and at 0 or below nothing is
	/// drawn.
	/// </summary>
	private	float		fader = 1.0f ;
	/// <summary>
	/// Cleared by the first Play or Register click, so only one fade-out and scene load can start.
	/// </summary>
	private	bool		okToClick = true ;
	
	/// <summary>
	/// Default price shown on the buy button until getPrice replaces it.
	/// </summary>
	private	float		price = 9.97f ;
	
	
	public void Awake() {
		StartCoroutine(getPrice());
	}
	
	public void Start() {
		StartCoroutine(doFader("IN"));
		
	}
   public IEnumerator getPrice () {
        //contact web server and ask for a price!
        
        string url = "http://games.publisher.example/getprice.asp";
        WWWForm form = new WWWForm();
        
        //need gameid
        form.AddField("gameid",6) ;
        
        float timer = 0 ;
        
        WWW www = new WWW(url, form);
		
		// Waits one frame at a time until the download completes or about 5 seconds of frame time
		// have passed.
		while (www.progress < 1 && timer < 5) {
			timer += Time.deltaTime ;
			yield return null;
		} 

		if (www.progress < 1 || www.error != null) {
		//do nothing
		} else {
			// The price changes only if the request finished without error and the reply contains
			// a decimal point; otherwise 9.97 stays.
			if (www.data != null && www.data.IndexOf(".") > -1 ) {
			price = float.Parse(www.data) ;
			}
		}
	
	}
	
	public IEnumerator doFader(string dir) {
		if (dir == "IN") {
			fader = 1.0f;
			while (fader > 0) {
				// Falls at 2 per second, so the fade from 1 to 0 takes about half a second.
				fader = fader - Time.deltaTime*2;
				yield return null;
			}
		} else if (dir == "OUT") {
			fader = 0.0f;
			while (fader < 1) {
				fader = fader + Time.deltaTime*2;
				yield return null;
			}
			
			// The scene loads only after the overlay has reached full black.
			Application.LoadLevel("_Title") ;
		} else if (dir == "REGISTER") {
			fader = 0.0f;
			while (fader < 1) {
				fader = fader + Time.deltaTime*2;
				yield return null;
			}
			
			Application.LoadLevel("_Register") ;
		}

	}
	
	public void OnGUI() {
		GUI.skin = mySkin;
		
		
		// Narrow screens get smaller buttons drawn in the button_demo style; wider screens use the
		// skin's default button style.
		if (Screen.width < 900) { //half screen stuff..
		
			// GUI.Button is evaluated before okToClick, so the button is still drawn after a click
			// but no longer acts.
			if ( GUI.Button (new Rect(Screen.width-150,Screen.height-46,140,36), "Play Demo", "button_demo") && okToClick ) {
				okToClick = false;
				if (GameManager.instance.can_sfx()) audio.Play();
				StartCoroutine(doFader("OUT"));
			}
			
			if ( GUI.Button (new Rect(300,Screen.height-46,180,36), "Register Game" ,"button_demo") && okToClick ) {
				okToClick = false;
				StartCoroutine(doFader("REGISTER"));
			}
			
			// Not gated by okToClick, so Buy still works while a fade is running.
			if ( GUI.Button (new Rect(10,Screen.height-46,280,36), "Buy this game for $"+price,"button_demo")) {
			    if (GameManager.instance.can_sfx()) audio.Play();
				Application.OpenURL("http://games.publisher.example/hypertankz.aspx");
			}
			
		} else {
		
			if ( GUI.Button (new Rect(Screen.width-230,Screen.height-52,220,42), "Play the Demo") && okToClick ) {
				okToClick = false;
				if (GameManager.instance.can_sfx()) audio.Play();
				StartCoroutine(doFader("OUT"));
			}
			
			if ( GUI.Button (new Rect(350,Screen.height-52,270,42), "Register this Game") && okToClick ) {
				okToClick = false;
				StartCoroutine(doFader("REGISTER"));
			}
			
			if ( GUI.Button (new Rect(10,Screen.height-52,330,42), "Buy this game for $"+price)) {
				if (GameManager.instance.can_sfx()) audio.Play();
				Application.OpenURL("http://games.publisher.example/hypertankz.aspx");
			}
			
		}
		

		
		if (fader > 0) {
			Color temp = GUI.color;
			// Only the alpha of GUI.color is changed, which makes the black texture translucent.
			temp.a = fader;
			GUI.color = temp;
			
			GUI.DrawTexture (new Rect(0,0,Screen.width,Screen.height), black_box) ;
						
		}
		
		
	}
}
