/*
 * Drives the title menu scene. Awake frees the cursor, resets an out-of-range level choice, shows
 * the selected tank model, parks the roaming tank at a waypoint and starts a version check. Update
 * spins the tank display, pulses menuGUI.messageFlasher and steers selectedTank toward nextWP
 * while driving is on. selectMiniTank, startDriving and stopDriving share driveTankz, nextWP,
 * firstLeft and lastMiniTankNum. Together they move the roaming tank between left and right
 * waypoints and change which mini tank is shown. loadLevelNow turns the GameManager selections
 * into a scene name.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class MenuLogic : MonoBehaviour {

	

	public GameObject[]		tanksMenu ;
	public Transform		tanksPivot ;
	public MenuGUI			menuGUI;
	public	GameObject		backplane;
	
	public	Transform[]		wpLeft ;
	public	Transform[]		wpRight ;
	public	Transform[]		miniTankz ;
	private	bool			driveTankz = true ;
	/// <summary>
	/// 99 means no mini tank has been picked yet; every use checks for it before indexing
	/// miniTankz.
	/// </summary>
	private	int				lastMiniTankNum = 99 ;
	
	public	Transform		selectedTank;
	/// <summary>
	/// Chooses which waypoint side is targeted next and flips after each selection, so the tank
	/// alternates between sides.
	/// </summary>
	private	bool			firstLeft = false ;
	private	Transform		nextWP ;
	
	/// <summary>
	/// Set by versioncheck when the server reports a newer version; ver then holds the server's
	/// version string.
	/// </summary>
	public	bool			download = false;
	public	string			ver = "" ;
	
	
	public void Awake () {
		Screen.lockCursor = false ;
		StartCoroutine(versioncheck());
		
		// Only levels 0 to 3 have scenes in loadLevelNow, so any higher value is reset to 0.
		if (GameManager.opt_levelSelection > 3) GameManager.opt_levelSelection  = 0 ;
		
		foreach (GameObject tank in tanksMenu) tank.SetActiveRecursively(false) ;
		showTanks() ;
		
		foreach (Transform m in miniTankz) m.gameObject.SetActiveRecursively(false) ;
		
		if (!GameManager.savedScoresAvailable) tanksMenu[GameManager.opt_tankSelection].SetActiveRecursively(true) ;
		
		bool rnd = (Random.Range (0,2) == 0) ;
		// firstLeft is still false here, so the roaming tank starts at a random left waypoint.
		if (firstLeft) selectedTank.position = wpRight[Random.Range(0,wpRight.Length)].position ;
		else  selectedTank.position = wpLeft[Random.Range(0,wpLeft.Length)].position ;
		
		
		
		
		
	}
	public IEnumerator versioncheck() {
		
    download = false ;
    
    ver = "" ;
    
    WWW ww = null ;
    
	ww = new WWW("http://games.publisher.example/checkversion.asp?game=6");
	yield return ww;
	
	
	// On a request error or an N/A reply, download stays false and ver stays empty.
	if (ww.error == null && ww.data != "N/A"){
		
		// "."[0] is the char '.', so a reply of 1.0.3 splits into 1, 0 and 3.
		string[] serverParts = ww.data.Split("."[0]); 
		string[] localParts =  GameManager.version.Split("."[0]) ;
		
	
		
		// The number of parts in the local version picks the branch. With local 1.0.3 and server
		// 1.1.0, the majors are equal and minor 1 is greater than 0, so download is set.
		if (localParts.Length == 3 ){	
			//search web data (ie. 1.0.3)
			if (int.Parse(serverParts[0])  > int.Parse(localParts[0]) ) {
				download = true ;
				ver = ww.data.ToString() ;
			} else if (int.Parse(serverParts[0]) ==int.Parse(localParts[0]) && int.Parse(serverParts[1]) >  int.Parse(localParts[1]) ) {
				download = true ;
					ver = ww.data.ToString() ;
			} else if (int.Parse(serverParts[0]) ==int.Parse(localParts[0]) && int.Parse(serverParts[1]) ==  int.Parse(localParts[1]) && int.Parse(serverParts[2]) > int.Parse(localParts[2]) ) {
				download = true ;
					ver = ww.data.ToString() ;
			}
			
			} else if (localParts.Length == 2 ) {
				// Two-part local versions compare only major, then minor.
				if (int.Parse(serverParts[0])  > int.Parse(localParts[0]) ) {
				download = true ;
				ver = ww.data.ToString() ;
				} else if (int.Parse(serverParts[0]) ==int.Parse(localParts[0]) && int.Parse(serverParts[1]) >  int.Parse(localParts[1]) ) {
				download = true ;
					ver = ww.data.ToString() ;
				}
			
			}
	}
	ww = null ;

	}
	public void hideTanks() {
		foreach (GameObject tank in tanksMenu) tank.SetActiveRecursively(false) ;
	}
	public void showTanks () {
		tanksMenu[GameManager.opt_tankSelection].SetActiveRecursively(true) ;
	
	}
	
	
	public void Update() {
		tanksPivot.Rotate (new Vector3 (0,1,0),Time.deltaTime*40);
		
		
		
		// PingPong over 0.5 plus 0.5 makes messageFlasher swing between 0.5 and 1.0 once per
		// second.
		menuGUI.messageFlasher = Mathf.PingPong(Time.time, 0.5f) + 0.5f;
		
		// While driving, the tank faces its waypoint and moves forward 10 units per second.
		if (driveTankz && nextWP && selectedTank) { 
			selectedTank.LookAt(nextWP)  ;
			selectedTank.Translate(0,0,10*Time.deltaTime)  ;
			Debug.DrawLine(selectedTank.position, nextWP.position, Color.red);
		}
	
	}
	
	/// <summary>
	/// Hides the previous mini tank and picks a waypoint on the current side. It flips sides, picks
	/// a different mini tank and waits before showing it, but only while menuGUI.page is below 3.
	/// </summary>
	public IEnumerator selectMiniTank () {
		driveTankz = false ;
	
		if (lastMiniTankNum < 99)  miniTankz[lastMiniTankNum].gameObject.SetActiveRecursively(false);
		
		
		if (firstLeft) {
			nextWP = wpLeft[Random.Range(0,wpLeft.Length)] ;
			// Draws a new waypoint once per frame until it is at least 6 units from the tank along
			// Z.
			while(Mathf.Abs(nextWP.position.z -selectedTank.position.z) < 6) {
				nextWP = wpLeft[Random.Range(0,wpLeft.Length)] ;
				yield return null;	
			}
		} else {
		 	nextWP = wpRight[Random.Range(0,wpRight.Length)] ;
			while( Mathf.Abs(nextWP.position.z -selectedTank.position.z) < 6)  {
				nextWP = wpRight[Random.Range(0,wpRight.Length)] ;
				yield return null;	
			}
		}
		
		firstLeft = !firstLeft ;
		
		int pick = lastMiniTankNum ;
		// Draws again once per frame until the pick differs from the previous one; on the first
		// call, 99 always forces a fresh pick.
		while(pick == lastMiniTankNum) {
			 pick = Random.Range(0,miniTankz.Length) ;
			 yield return null;
		}
		
		lastMiniTankNum = pick ;
		
		// The int overload of Random.Range excludes its maximum, so the wait is 1 or 2 seconds.
		yield return new WaitForSeconds(Random.Range(1,3)) ;
		
		if (menuGUI.page < 3) miniTankz[lastMiniTankNum].gameObject.SetActiveRecursively(true);;
		driveTankz = true ;
		
	}
	
	/// <summary>
	/// Reshows the current mini tank if one was picked; otherwise it starts the first selection.
	/// </summary>
	public void	startDriving() {
		driveTankz = true;
		if (lastMiniTankNum < 99) miniTankz[lastMiniTankNum].gameObject.SetActiveRecursively(true);
		else StartCoroutine(selectMiniTank());
	}
	public	void stopDriving() {

		if (lastMiniTankNum < 99) miniTankz[lastMiniTankNum].gameObject.SetActiveRecursively(false);
		driveTankz = false ;
	}
	
	
	
	
	/// <summary>
	/// Hides the menu tanks, waits 0.3 s, then loads a scene built from the level and area
	/// selections. For example, level 1 with area 2 loads _Level_Ice_02, and level 3 ignores the
	/// area.
	/// </summary>
	public IEnumerator loadLevelNow() {
		hideTanks() ;
		yield return new WaitForSeconds(0.3f) ;
		int level = GameManager.opt_levelSelection ;
		
		if (level == 0) Application.LoadLevel("_Level_Grass_0"+GameManager.opt_areaSelection) ;
		else if (level == 1) Application.LoadLevel("_Level_Ice_0"+GameManager.opt_areaSelection) ;
		else if (level == 2) Application.LoadLevel("_Level_Desert_0"+GameManager.opt_areaSelection) ;
		else if (level == 3) Application.LoadLevel("_Level_Camp_01") ;
		
	}
	
	/// <summary>
	/// True when value lies in s..e, with both ends included.
	/// </summary>
	public bool	betweenS(int value, int s, int e) {
		if (value >= s && value <= e) return true ;
		return false ;
	}
	/// <summary>
	/// x is tested against x..w and y against y-h..y, so w is used as a right edge and y as the top
	/// of a downward span.
	/// </summary>
	public bool	betweenRect(Vector2 value, int x, int y, int w, int h) {
		if (value.x >= x && value.x <= w  && value.y <= y && value.y >= y-h) return true ;
		return false ;
	}
	
	/// <summary>
	/// Same x test as betweenRect, but y must be at least y and less than h.
	/// </summary>
	public bool	betweenRectR(Vector2 value, int x, int y, int w, int h) {
		if (value.x >= x && value.x <= w  && value.y >= y && value.y <h) return true ;
		return false ;
	}
}
