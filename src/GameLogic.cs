/*
 * Runs one match: Awake reads the GameManager options into difficulty, throttle and stat settings,
 * and the Start coroutine spawns enemy tanks and the player tank and then plays a countdown before
 * setting runGameLogic. After that, FixedUpdate applies player driving forces and steers every
 * registered enemy tank and rocket, while Update reads input, runs the clock, drives the camera
 * and engine sound, runs lasers every frame and towers on a throttled step, and detects the end of
 * the game. The enemy and rocket lists are filled from outside through the public ArrayLists, and
 * stale entries are dropped when found. showScore ends the match and loads the title scene.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public class GameLogic : MonoBehaviour
{
	/// <summary>
	/// Last instance to run Awake; GameManager.GameLogic is pointed at the same object.
	/// </summary>
	public static GameLogic instance;

	public GameObject guiCamera;

	public GameGUI GUI;

	public explosionManager EM;

	public ParticleEmitter snow;

	public Light mainLight;

	public GameObject exitSignOff;

	public GameObject exitSignOn;

	public GameObject messageBox;

	public GUIText messageText;

	public GameObject mapBack;

	/// <summary>
	/// Set to true at the start of each countdown.
	/// </summary>
	public bool showMap = true;

	public float yOffset = 0f;

	public Transform packageFlag;

	public Transform pickupAmmo;

	public Transform pickupRockets;

	public Transform enemyTower;

	public Transform enemyLaser;

	public Transform enemyMortarPrefab;

	public Transform smoke;

	public GameObject exitArea;

	/// <summary>
	/// Holds the exit object's name in campaign mode; a value of "Finished", together with exited,
	/// ends the campaign as a win in Update.
	/// </summary>
	public string exitName = string.Empty;

	public bool exited = false;

	public bool gamePause = false;

	/// <summary>
	/// Player tank instance created in Start; stays null if the scene has no "Respawn" object, and
	/// Update and FixedUpdate expect it once runGameLogic is true.
	/// </summary>
	public Transform myMainTank;

	public TankControls myMainTankLogic;

	private RaycastHit hit;

	private float angle;

	private Quaternion rot;

	private Vector2 ePos;

	private float Dist;

	/// <summary>
	/// Half-width of the random offset added to the rotation's y component of tank and tower
	/// bullets; stays 0 (no spread) on difficulty 0.
	/// </summary>
	private float randTilt = 0f;

	public string fps;

	/// <summary>
	/// Layer mask used in Awake to collect waypoint colliders; the default -1 selects every layer.
	/// </summary>
	public LayerMask wpLayerMask = -1;

	/// <summary>
	/// Waypoint colliders found once in Awake. Start makes every spawned tank ignore them and then
	/// deactivates them.
	/// </summary>
	public Collider[] allWayPoints;

	/// <summary>
	/// Only y is used: the smoothed turn input, which Update subtracts from euler.y and also uses
	/// for tilt, camera sway and angular drag.
	/// </summary>
	public Vector3 accelerator = Vector3.zero;

	/// <summary>
	/// Target orientation of the player tank; Update changes only its yaw and FixedUpdate lerps the
	/// tank toward it.
	/// </summary>
	public Vector3 euler = Vector3.zero;

	private float rpmPitch = 0f;

	/// <summary>
	/// Player rigidbody speed, sampled in FixedUpdate and read in Update to set engine pitch.
	/// </summary>
	public float myRBVM = 0f;

	/// <summary>
	/// Gate for both update loops; false until the countdown ends and false again once showScore
	/// starts.
	/// </summary>
	public bool runGameLogic = false;

	/// <summary>
	/// Frame counter for the tower update. When it exceeds step_cntr_max, towers are processed and
	/// it resets, so towers run every (step_cntr_max + 2)th frame.
	/// </summary>
	private int step_cntr = 0;

	/// <summary>
	/// Set from quality in Awake: quality 0 gives 3 (towers every 5th frame), 1 gives 2, and 2
	/// gives 1 (every 3rd frame).
	/// </summary>
	private int step_cntr_max = 1;

	private int fstep_cntr = 0;

	private int fstep_max = 3;

	private Rect fpsRect = new Rect(200, 0, 80, 150);

	private Rect menuRect = new Rect(440, 280, 40, 40);

	/// <summary>
	/// Seconds over which frame rates are averaged before fps is refreshed.
	/// </summary>
	private float updateInterval = 0.5f;

	private float accum = 0f;

	private int frames = 0;

	/// <summary>
	/// Starts at 0, so the first frame with fps display on publishes a value at once.
	/// </summary>
	private float timeleft;

	/// <summary>
	/// Rockets steered by FixedUpdate; entries are added from outside this class.
	/// </summary>
	public ArrayList rocketList = new ArrayList();

	/// <summary>
	/// Towers, steered on the throttled step in Update.
	/// </summary>
	public ArrayList enemyList = new ArrayList();

	public ArrayList enemyLaserList = new ArrayList();

	public ArrayList enemyMortarList = new ArrayList();

	/// <summary>
	/// Filled by Start with the EnemyTankLogic of each spawned tank and walked in FixedUpdate.
	/// </summary>
	public ArrayList enemyTankList = new ArrayList();

	/// <summary>
	/// Mask for every raycast and linecast that checks line of sight to the player.
	/// </summary>
	public LayerMask myLayerMask = -1;

	public int laserCount = 0;

	public int rocketCount = 0;

	public int tankCount = 0;

	public int towerCount = 0;

	public int mortarCount = 0;

	private Vector3 relativePos;

	private Vector2 oldMouse = Vector2.zero;

	private Vector2 deltaMouse = Vector2.zero;

	/// <summary>
	/// The four label arrays are indexed directly by the matching GameManager option to build the
	/// start message in Start.
	/// </summary>
	private string[] diff = new string[] {
		"Practice",
		"Easy",
		"Medium",
		"Crazy"
	};

	private string[] tanks = new string[] {
		"Striker",
		"Scorpion",
		"Leopard",
		"X10 Assault"
	};

	private string[] levels = new string[] {
		"Valley Arena",
		"Ice Arena",
		"Desert Arena",
		"The Bunker"
	};

	private string[] modes = new string[] {
		"Best Time",
		"Best Score"
	};

	public Texture2D backUI;

	public int gameHours;

	public int gameMins;

	public int gameSecs;

	/// <summary>
	/// 0 normal, 1 low (blinking), 2 just picked up, 3 empty; set by swapAmmoSP and turned into
	/// ammoNum by alphaFlasher.
	/// </summary>
	private int ammoState = 0;

	/// <summary>
	/// Icon index chosen by alphaFlasher: 0 normal, 1 dim or off, 2 pickup highlight.
	/// </summary>
	public int ammoNum = 0;

	private float ammoAlpha = 1f;

	private int rocketState = 0;

	public int rocketNum = 0;

	private float rocketAlpha = 1f;

	public int healthNum = 10;

	public int tankNum = 4;

	public int flagNum = 0;

	/// <summary>
	/// Package count found when Start ran, kept while GameManager.numPackages counts down.
	/// </summary>
	public int startPackages = 0;

	private EnemyLaserLogic ll;

	private EnemyTankLogic etl;

	private Rigidbody tbullet;

	private Transform btt;

	private float tdist;

	private Rigidbody plasma;

	private Transform plasmat;

	private rocketAI rl;

	private Quaternion rotationTM;

	private Vector3 relativePosTM;

	private Quaternion rotationTM2;

	private Vector3 relativePosTM2;

	/// <summary>
	/// Turret and laser turn rate multiplier; 2 on difficulty 0, rising to 4, 8 and 16 on the
	/// higher settings.
	/// </summary>
	private float rotSpeed = 2f;

	private float power = 0f;

	private EnemyTowerLogic el;

	private Rigidbody bullet;

	private Transform bt;

	private int numToPlace = 0;

	private int newNumToPlace = 0;

	private int r = 0;

	/// <summary>
	/// Resets the HUD counters, registers this instance, locks the cursor and hides the end-of-game
	/// camera before any Start runs.
	/// </summary>
	public void Awake()
	{
		healthNum = 10;
		tankNum = 4;
		flagNum = 0;
		GameManager.GameLogic = this;
		Screen.lockCursor = true;
		guiCamera.active = false;
		instance = this;
		// Difficulty 0 or any other value leaves randTilt at 0 and rotSpeed at 2.
		switch (GameManager.opt_gameDifficulty)
		{
			case 1: 
				randTilt = 0.08f;
				rotSpeed = 4f;
				break;
			case 2: 
				randTilt = 0.06f;
				rotSpeed = 8f;
				break;
			case 3: 
				randTilt = 0.03f;
				rotSpeed = 16f;
				break;
		}
		// A quality outside 0..2 leaves step_cntr_max at its default of 1.
		switch (GameManager.opt_quality)
		{
			case 0: 
				step_cntr_max = 3;
				break;
			case 1: 
				step_cntr_max = 2;
				break;
			case 2: 
				step_cntr_max = 1;
				break;
		}
		// && binds tighter than ||, so stats reset outside campaign mode, on "Camp_01", or, in
		// beta, on any level whose name contains "Camp_0"; other campaign levels keep stats
		// carried over from the previous level.
		if (!GameManager.campaignMode || Application.loadedLevelName.IndexOf("Camp_01") > -1 || GameManager.beta && Application.loadedLevelName.IndexOf("Camp_0") > -1)
		{
			GameManager.playerRockets = 2;
			GameManager.playerAmmo = 30;
			GameManager.playerLives = 3;
			GameManager.playerShootAccuracy = 0f;
			GameManager.playerShots = 0f;
			GameManager.playerHits = 0f;
			GameManager.playerHealth = 100;
			GameManager.playerScore = 0;
			GameManager.gameTime = 0f;
			GameManager.killsTanks = 0;
			GameManager.killsTowers = 0;
			GameManager.killsMines = 0;
			GameManager.killsBarrels = 0;
			GameManager.killsLasers = 0;
			GameManager.killsFlags = 0;
		}
		// The message box stays hidden until doCountDown shows it.
		messageBox.SetActiveRecursively(false);
		if (GameManager.campaignMode)
		{
			// Campaign scenes are expected to contain an object tagged "exit"; without one the
			// next line throws.
			exitArea = GameObject.FindWithTag("exit");
			exitName = exitArea.transform.name;
			exitSignOff.active = true;
			exitSignOn.active = false;
		}
		// Collects all waypoint colliders within 5000 units of the origin once. Start relies on
		// this list to set collision ignores before it deactivates the waypoints.
		allWayPoints = Physics.OverlapSphere(Vector3.zero, 5000f, wpLayerMask.value);
		// Shadows are turned off when the option forbids them or when quality is 0.
		if (!GameManager.opt_canShadow || GameManager.opt_quality < 1)
		{
			if (mainLight)
			{
				mainLight.light.shadows = LightShadows.None;
			}
		}
	}

	/// <summary>
	/// Runs as a coroutine and yields one frame after each marker it destroys, so a scene with many
	/// markers spreads setup over several frames. The game loops stay idle until the final
	/// countdown finishes.
	/// </summary>
	public IEnumerator Start()
	{
		// Package count is taken before play; Update treats numPackages reaching 0 as collection
		// complete.
		GameManager.numPackages = GameObject.FindGameObjectsWithTag("Package").Length;
		startPackages = GameManager.numPackages;
		if (GameManager.opt_input == 1)
		{
			GamepadController.enableJoyRight();
			GamepadController.enableJoyLeft();
		}
		else
		{
			GamepadController.disableJoyLeft();
			GamepadController.disableJoyRight();
		}
		// Ten 1-second simulation steps pre-fill the snow so it is already falling on the first
		// frame.
		if (snow)
		{
			int i = 0;
			while (i < 10)
			{
				snow.Simulate(1f);
				i++;
			}
		}
		fstep_max = ((GameManager.opt_quality >= 1) ? 2 : 3);
		// Mortar markers are only removed here; no mortar is spawned from them.
		GameObject[] wpEnemyMortar = GameObject.FindGameObjectsWithTag("wpEnemyMortar");
		if (wpEnemyMortar.Length > 0)
		{
			int j2 = 0;
			while (j2 < wpEnemyMortar.Length)
			{
				Destroy(wpEnemyMortar[j2]);
				yield return null;
				j2++;
			}
		}
		enemyTankList.Clear();
		GameObject[] wpEnemyTanks = GameObject.FindGameObjectsWithTag("wpEnemyTanks");
		if (wpEnemyTanks.Length > 0)
		{
			Transform eTank = null;
			EnemyTankLogic eTL = null;
			int j = 0;
			while (j < wpEnemyTanks.Length)
			{
				// Inactive markers spawn nothing but are still destroyed below.
				if (wpEnemyTanks[j].active)
				{
					// Random.Range with ints excludes the upper bound, so enemyType is 0, 1 or 2.
					int enemyType = UnityEngine.Random.Range(0, 3);
					if (enemyType == 0)
					{
						eTank = (Transform)Instantiate(Resources.Load("tankz/COG", typeof(Transform)), wpEnemyTanks[j].transform.position, wpEnemyTanks[j].transform.rotation);
					}
					else if (enemyType == 1)
					{
						eTank = (Transform)Instantiate(Resources.Load("tankz/Hammer", typeof(Transform)), wpEnemyTanks[j].transform.position, wpEnemyTanks[j].transform.rotation);
					}
					else if (enemyType == 2)
					{
						eTank = (Transform)Instantiate(Resources.Load("tankz/General", typeof(Transform)), wpEnemyTanks[j].transform.position, wpEnemyTanks[j].transform.rotation);
					}
					else
					{
						eTank = (Transform)Instantiate(Resources.Load("tankz/Hammer", typeof(Transform)), wpEnemyTanks[j].transform.position, wpEnemyTanks[j].transform.rotation);
					}
					// Spawned tanks must pass through waypoint triggers, so each tank ignores
					// every waypoint collider; this runs while the waypoints are still active.
					int i2 = 0;
					while (i2 < allWayPoints.Length)
					{
						Physics.IgnoreCollision(eTank.collider, allWayPoints[i2]);
						i2++;
					}
					eTL = (EnemyTankLogic)eTank.GetComponent("EnemyTankLogic");
					// Tanks get a back reference to this controller and are added to the list
					// FixedUpdate drives.
					eTL.GameLogic = this;
					enemyTankList.Add(eTL);
				}
				Destroy(wpEnemyTanks[j]);
				yield return null;
				j++;
			}
		}
		GameObject[] playerSpawn = GameObject.FindGameObjectsWithTag("Respawn");
		if (playerSpawn.Length > 0)
		{
			// Picks one "Respawn" point at random and spawns 3 units above it so the tank drops
			// onto the ground.
			int spawnIndex = UnityEngine.Random.Range(0, playerSpawn.Length);
			Vector3 p = playerSpawn[spawnIndex].transform.position;
			Quaternion rotation = playerSpawn[spawnIndex].transform.rotation;
			p.y = p.y + 3;
			Transform tankType = null;
			// Selections 0 to 3 map to the four tank prefabs; any other value falls back to the
			// Striker prefab.
			int tankSelection = GameManager.opt_tankSelection;
			if (tankSelection == 0)
			{
				tankType = (Transform)Resources.Load("tankz/Striker-Tank", typeof(Transform));
			}
			else if (tankSelection == 2)
			{
				tankType = (Transform)Resources.Load("tankz/Leopard-Tank", typeof(Transform));
			}
			else if (tankSelection == 3)
			{
				tankType = (Transform)Resources.Load("tankz/X10-Tank", typeof(Transform));
			}
			else if (tankSelection == 1)
			{
				tankType = (Transform)Resources.Load("tankz/Scorpion-Tank", typeof(Transform));
			}
			else
			{
				tankType = (Transform)Resources.Load("tankz/Striker-Tank", typeof(Transform));
			}
			myMainTank = Instantiate(tankType, p, rotation);
			myMainTankLogic = (TankControls)myMainTank.gameObject.GetComponent("TankControls");
			myMainTankLogic.GameLogic = this;
			// The audio listener is reparented to the tank so sound follows the player; showScore
			// detaches it again.
			GameManager.instance.AudioListT.parent = myMainTank;
			GameManager.instance.AudioListT.localPosition = new Vector3(0, 0, 0);
			myMainTank.audio.volume = 0.05f;
			int k = 0;
			// The player tank ignores every waypoint collider, and then the waypoint objects are
			// deactivated, so no later code can hit them.
			while (k < allWayPoints.Length)
			{
				Physics.IgnoreCollision(myMainTankLogic.myCollider, allWayPoints[k]);
				allWayPoints[k].gameObject.SetActiveRecursively(false);
				k++;
			}
			Camera.main.backgroundColor = RenderSettings.fogColor;
			// Seeds the target yaw from the spawn rotation so FixedUpdate does not swing the tank
			// back to yaw 0.
			euler.y = myMainTank.eulerAngles.y;
			if (mapBack)
			{
				mapBack.SetActiveRecursively(true);
				// The map camera is moved under the tank, looks straight down (x = 90) and sits
				// 200 units above it, so the map follows the player.
				Transform mapCam = mapBack.transform.Find("mapCam").transform;
				mapCam.parent = myMainTank;
				mapCam.localPosition = Vector3.zero;
				mapCam.localEulerAngles = new Vector3(90, 0, 0);
				Vector3 position = mapCam.localPosition;
				position.y = 200;
				mapCam.localPosition = position;
			}
			if (GameManager.instance.canTwitter("start"))
			{
				string format = "Playing HyperTankz! Tank: {0}, {1} {2}, Mode: {3}, {4} ... Wish me luck! http://games.example/ht.aspx";
				// Fills the message from the option-indexed label arrays and hands it to
				// GameManager's coroutine to send.
				string url = string.Format(format, tanks[GameManager.opt_tankSelection], levels[GameManager.opt_levelSelection], GameManager.opt_areaSelection, modes[GameManager.opt_gameMode], diff[GameManager.opt_gameDifficulty]);
				GameManager.instance.StartCoroutine_Auto(GameManager.instance.sendStartTweet(url));
			}
			// Called once so the HUD icon indices are set before Update starts calling it every
			// frame.
			alphaFlasher();
			// Waits for the full three-second countdown; only then are driving, input and engine
			// sound enabled.
			yield return StartCoroutine(doCountDown());
			runGameLogic = true;
			oldMouse = Input.mousePosition;
			myMainTankLogic.canDrive = true;
			myMainTank.audio.loop = true;
			if (GameManager.instance.can_sfx())
			{
				myMainTank.audio.Play();
			}
		}
	}

	/// <summary>
	/// Lowers tankNum twice, 0.2 seconds apart, when it is above 1.
	/// </summary>
	public IEnumerator swapLivesSP()
	{
		if (tankNum > 1)
		{
			tankNum--;
			yield return new WaitForSeconds(0.2f);
			tankNum--;
		}
	}

	public void swapHealthSP()
	{
		// Maps playerHealth to a 0..10 HUD index by dividing by 10 and rounding; 100 gives 10.
		healthNum = ((int)Mathf.Round(GameManager.playerHealth / 10));
	}

	/// <summary>
	/// Sets the ammo HUD state for alphaFlasher. "pickup" shows the highlight for 0.2 seconds and
	/// then returns to normal; unknown actions change nothing.
	/// </summary>
	public IEnumerator swapAmmoSP(string action)
	{
		switch (action)
		{
			case "good": 
				ammoState = 0;
				break;
			case "pickup": 
				ammoState = 2;
				yield return new WaitForSeconds(0.2f);
				ammoState = 0;
				break;
			case "low": 
				ammoState = 1;
				break;
			case "off": 
				ammoState = 3;
				break;
		}
	}

	/// <summary>
	/// Same state machine as swapAmmoSP, for the rocket icon.
	/// </summary>
	public IEnumerator swapRocketSP(string action)
	{
		switch (action)
		{
			case "good": 
				rocketState = 0;
				break;
			case "pickup": 
				rocketState = 2;
				yield return new WaitForSeconds(0.2f);
				rocketState = 0;
				break;
			case "low": 
				rocketState = 1;
				break;
			case "off": 
				rocketState = 3;
				break;
		}
	}

	/// <summary>
	/// Blinks the flag icon on, off, on, off at 0.2-second steps, ending at 0.
	/// </summary>
	public IEnumerator swapFlagSP()
	{
		flagNum = 1;
		yield return new WaitForSeconds(0.2f);
		flagNum = 0;
		yield return new WaitForSeconds(0.2f);
		flagNum = 1;
		yield return new WaitForSeconds(0.2f);
		flagNum = 0;
	}

	/// <summary>
	/// Campaign levels after "Camp_01" get a plain 3-2-1 countdown. Other games show the stored
	/// best result for this level and area above the countdown.
	/// </summary>
	public IEnumerator doCountDown()
	{
		showMap = true;
		if (GameManager.campaignMode && !(Application.loadedLevelName.IndexOf("Camp_01") > -1))
		{
			messageText.text = "Start in 3...";
			messageBox.SetActiveRecursively(true);
			yield return new WaitForSeconds(1);
			messageText.text = "Start in 2...";
			yield return new WaitForSeconds(1);
			messageText.text = "Start in 1...";
			yield return new WaitForSeconds(1);
			messageBox.SetActiveRecursively(false);
		}
		else
		{
			string bestText = string.Empty;
			float scoreResult = 0f;
			if (GameManager.opt_gameMode == 0)
			{
				scoreResult = GameManager.instance.getResult("bt", GameManager.opt_levelSelection, GameManager.opt_areaSelection);
				// 9999.9 is the stored value that means no best time exists; e.g. a stored 42.37
				// is shown as "42.4 sec" by the #.# format.
				if (scoreResult != 9999.9f)
				{
					bestText = string.Format("Your Best Time To Beat\n{0:#.#} sec", scoreResult);
				}
				else
				{
					bestText = "No best time set!";
				}
			}
			else
			{
				scoreResult = GameManager.instance.getResult("bs", GameManager.opt_levelSelection, GameManager.opt_areaSelection);
				// A best score of 0 is treated as no score set.
				if (scoreResult != 0f)
				{
					bestText = string.Format("Your Best Score To Beat\n {0}", Mathf.Round(scoreResult));
				}
				else
				{
					bestText = "No best score set!";
				}
			}
			System.GC.Collect();
			messageText.text = string.Format("{0}\n{1}", bestText, "Start in 3...");
			messageBox.SetActiveRecursively(true);
			yield return new WaitForSeconds(1);
			messageText.text = string.Format("{0}\n{1}", bestText, "Start in 2...");
			yield return new WaitForSeconds(1);
			messageText.text = string.Format("{0}\n{1}", bestText, "Start in 1...");
			yield return new WaitForSeconds(1);
			messageBox.SetActiveRecursively(false);
		}
	}

	/// <summary>
	/// Converts ammoState and rocketState into icon indices. In the low state, PingPong over 0.3
	/// seconds makes the icon index flip between 1 and 0 about every 0.15 seconds.
	/// </summary>
	public void alphaFlasher()
	{
		if (ammoState == 1)
		{
			ammoAlpha = Mathf.PingPong(Time.time, 0.3f);
			if (ammoAlpha < 0.15f)
			{
				ammoNum = 1;
			}
			else
			{
				ammoNum = 0;
			}
		}
		else if (ammoState == 2)
		{
			ammoAlpha = 1f;
			ammoNum = 2;
		}
		else if (ammoState == 3)
		{
			ammoAlpha = 1f;
			ammoNum = 1;
		}
		else
		{
			ammoAlpha = 1f;
			ammoNum = 0;
		}
		if (rocketState == 1)
		{
			rocketAlpha = Mathf.PingPong(Time.time, 0.3f);
			if (rocketAlpha < 0.15f)
			{
				rocketNum = 1;
			}
			else
			{
				rocketNum = 0;
			}
		}
		else if (rocketState == 2)
		{
			rocketAlpha = 1f;
			rocketNum = 2;
		}
		else if (rocketState == 3)
		{
			rocketAlpha = 1f;
			rocketNum = 1;
		}
		else
		{
			rocketAlpha = 1f;
			rocketNum = 0;
		}
	}

	/// <summary>
	/// Physics work for the player tank, enemy tanks and rockets, skipped before the countdown
	/// ends, after game over and while paused.
	/// </summary>
	public void FixedUpdate()
	{
		if (runGameLogic && !GameManager.gameOver && !GameManager.paused)
		{
			if (myMainTankLogic.canDrive)
			{
				myRBVM = myMainTankLogic.myRB.velocity.magnitude;
				if (!myMainTankLogic.airborne)
				{
					// Drive force is applied only on the ground and below speed 50, which caps how
					// fast input alone can push the tank.
					if (myRBVM < 50)
					{
						myMainTankLogic.myRB.AddRelativeForce(new Vector3(myMainTankLogic.normalizedSpeedX, 0, myMainTankLogic.normalizedSpeedY) * myMainTankLogic.speedBooster);
					}
				}
				else
				{
					// Counts fixed steps spent airborne; after more than 5, drag is removed and 50
					// units/s² of extra gravity pulls the tank down.
					myMainTankLogic.airTimer = checked(myMainTankLogic.airTimer + 1);
					if (myMainTankLogic.airTimer > 5)
					{
						myMainTankLogic.myRB.drag = 0f;
						myMainTankLogic.myRB.AddForce(Vector3.up * -50, ForceMode.Acceleration);
					}
				}
				rot = Quaternion.Euler(euler);
				// Eases the tank toward the yaw Update built in euler; sensitivity * 0.5 is the
				// lerp fraction per step.
				myMainTank.rotation = Quaternion.Lerp(myMainTank.rotation, rot, myMainTankLogic.sensitivity * 0.5f);
			}
			if (enemyTankList.Count > 0)
			{
				int t = 0;
				while (t < enemyTankList.Count)
				{
					etl = (EnemyTankLogic)enemyTankList[t];
					// A destroyed tank compares equal to null in Unity, so its entry is removed
					// from the list.
					if (!etl)
					{
						enemyTankList.RemoveAt(t);
					}
					else if (!myMainTankLogic.amVisible || !myMainTankLogic.canDrive)
					{
						etl.myTarget = null;
						if (!etl.myNextWP)
						{
							etl.setNextWP();
						}
					}
					else
					{
						// A "General" stops patrolling while it targets the player and takes a new
						// waypoint once it no longer does.
						if (etl.myName == "General" && etl.myTarget == myMainTank)
						{
							etl.myNextWP = null;
						}
						else if (etl.myName == "General" && etl.myTarget != myMainTank && etl.myNextWP == null)
						{
							etl.setNextWP();
						}
						// With no waypoint the tank holds position and fights: it brakes, turns on
						// the flat plane toward the target and keeps y at 0.
						if (!etl.myNextWP)
						{
							if (etl.myTarget && GameManager.opt_gameDifficulty > 0)
							{
								etl.myR.velocity = Vector3.Lerp(etl.myR.velocity, Vector3.zero, Time.deltaTime * 5);
								relativePos = etl.myTarget.position - etl.myT.position;
								relativePos.y = 0f;
								rot = Quaternion.LookRotation(relativePos);
								etl.myT.rotation = Quaternion.Lerp(etl.myT.rotation, rot, Time.deltaTime * etl.myTurnSpeed * 3);
								Vector3 position = etl.myT.position;
								position.y = 0f;
								etl.myT.position = position;
								if (Time.fixedTime > etl.nextFire)
								{
									// Fires only when facing within 10 degrees of the target.
									angle = Quaternion.Angle(etl.myT.rotation, rot);
									if (angle < 10)
									{
										// Launch impulse grows with range: distance 30 gives 300,
										// clamped to 500; distance 120 gives 1200; anything beyond
										// 200 gives 2000.
										tdist = Mathf.Clamp(Vector3.Distance(etl.myT.position, etl.myTarget.position) * 10, 500, 2000);
										plasma = Instantiate(etl.myProjectile, etl.myShootFrom.position, etl.myShootFrom.rotation);
										plasmat = plasma.transform;
										Physics.IgnoreCollision(plasmat.collider, etl.myC);
										// If something other than the player blocks the line, the
										// shot is weakened to 80% and its x Euler angle is lowered
										// by 25 degrees, which in Unity pitches it upward.
										if (Physics.Linecast(etl.myShootFrom.position, etl.myTarget.position, out hit, myLayerMask.value) && !hit.transform.CompareTag("player"))
										{
											tdist *= 0.8f;
											Vector3 eulerAngles = plasmat.eulerAngles;
											eulerAngles.x = plasmat.eulerAngles.x - 25;
											plasmat.eulerAngles = eulerAngles;
										}
										// Higher difficulty adds a smaller random offset to the
										// rotation's y component, so shots spread less.
										if (GameManager.opt_gameDifficulty == 1)
										{
											Quaternion rotation = plasmat.rotation;
											rotation.y = plasmat.rotation.y + UnityEngine.Random.Range(-0.08f, 0.08f);
											plasmat.rotation = rotation;
										}
										else if (GameManager.opt_gameDifficulty == 2)
										{
											Quaternion rotation2 = plasmat.rotation;
											rotation2.y = plasmat.rotation.y + UnityEngine.Random.Range(-0.05f, 0.05f);
											plasmat.rotation = rotation2;
										}
										else if (GameManager.opt_gameDifficulty == 3)
										{
											Quaternion rotation3 = plasmat.rotation;
											rotation3.y = plasmat.rotation.y + UnityEngine.Random.Range(-0.03f, 0.03f);
											plasmat.rotation = rotation3;
										}
										plasma.AddForce(plasmat.forward * tdist, ForceMode.Impulse);
										etl.nextFire = Time.fixedTime + etl.nextFireUpdate;
									}
								}
							}
						}
						else
						{
							// Patrol mode: turn toward the waypoint on the flat plane and set
							// speed directly, not by force.
							relativePos = etl.myNextWP.position - etl.myT.position;
							relativePos.y = 0f;
							rot = Quaternion.LookRotation(relativePos);
							etl.myT.rotation = Quaternion.Lerp(etl.myT.rotation, rot, Time.deltaTime * etl.myTurnSpeed * 3);
							etl.myR.velocity = etl.myT.forward * etl.mySpeed * 23 * Time.deltaTime;
							Vector3 position2 = etl.myT.position;
							position2.y = 0f;
							etl.myT.position = position2;
							// Within 5 units of a waypoint the tank advances to the next one,
							// unless the waypoint is the target itself.
							if (etl.myNextWP != etl.myTarget && Vector3.Distance(etl.myT.position, etl.myNextWP.position) < 5f)
							{
								etl.setNextWP();
							}
							if (etl.myTarget && GameManager.opt_gameDifficulty > 0)
							{
								if (Time.fixedTime > etl.nextFire)
								{
									angle = Quaternion.Angle(etl.myT.rotation, rot);
									// While patrolling, the tank shoots only when facing within 6
									// degrees and the first thing the linecast hits is the player;
									// if something else is in the way it picks a new waypoint
									// instead.
									if (angle < 6)
									{
										if (Physics.Linecast(etl.myShootFrom.position, etl.myTarget.position, out hit, myLayerMask.value))
										{
											if (hit.transform.CompareTag("player"))
											{
												tbullet = Instantiate(etl.myProjectile, etl.myShootFrom.position, Quaternion.identity);
												btt = tbullet.transform;
												Physics.IgnoreCollision(btt.collider, etl.myC);
												btt.LookAt(etl.myTarget);
												etl.StartCoroutine_Auto(etl.muzzleFlash());
												Quaternion rotation4 = btt.rotation;
												rotation4.y = btt.rotation.y + UnityEngine.Random.Range(-randTilt, randTilt);
												btt.rotation = rotation4;
												tbullet.velocity = btt.forward * 100 + -Vector3.up;
												etl.nextFire = Time.fixedTime + etl.nextFireUpdate;
											}
											else
											{
												etl.setNextWP();
											}
										}
										else
										{
											// If the linecast hits nothing, the next shot is only
											// pushed back.
											etl.nextFire = Time.fixedTime + etl.nextFireUpdate;
										}
									}
								}
								// Bombing runs alongside patrol whenever the tank has a target on
								// a difficulty above 0.
								if (etl.canDropBombs && etl.numBombs > 0 && Time.fixedTime > etl.nextBomb)
								{
									etl.dropBomb();
								}
							}
						}
					}
					t++;
				}
			}
			if (rocketList.Count > 0)
			{
				int i = 0;
				while (i < rocketList.Count)
				{
					rl = (rocketAI)rocketList[i];
					// Entries for destroyed rockets are removed from the list.
					if (!rl)
					{
						rocketList.RemoveAt(i);
					}
					else
					{
						// Lifespan counts down in seconds; below zero the rocket is killed and not
						// steered.
						rl.myLifeSpan = rl.myLifeSpan - Time.deltaTime;
						if (rl.myLifeSpan < 0f)
						{
							rl.killMe();
						}
						else
						{
							if (rl.myTarget)
							{
								// Homing lasts while rotTimer is positive. rotAmount grows by 4
								// per second, so the turn tightens over time, and the aim point is
								// 4 units above the target.
								if (rl.rotTimer > 0f)
								{
									rl.rotTimer = rl.rotTimer - Time.deltaTime;
									rl.rotAmount = rl.rotAmount + Time.deltaTime * 4;
									relativePosTM = rl.myTarget.position - rl.myT.position;
									relativePosTM.y = relativePosTM.y + 4f;
									rotationTM = Quaternion.LookRotation(relativePosTM);
									rl.myT.rotation = Quaternion.Lerp(rl.myT.rotation, rotationTM, Time.deltaTime * rl.rotAmount);
								}
							}
							else if (rl.reTargetCount > 40)
							{
								rl.reTargetCount = 0;
								rl.obtainNewTarget();
							}
							else
							{
								rl.reTargetCount = checked(rl.reTargetCount + 1);
							}
							// Speed grows by 100 per step up to 4500, and it is scaled by
							// deltaTime, so with a 0.02 step the top speed is 90 units per second.
							rl.mySpeed = Mathf.Clamp(rl.mySpeed + 100, 0, 4500);
							rl.myRB.velocity = rl.transform.forward * Time.deltaTime * rl.mySpeed;
						}
					}
					i++;
				}
			}
		}
	}

	/// <summary>
	/// Per-frame logic: pause, input, camera toggle, clock, drag, camera and tilt, engine sound,
	/// end of game, lasers and throttled towers, and then the fps counter, which runs even before
	/// play starts.
	/// </summary>
	public void Update()
	{
		// val stays 0 unless the engine-sound branch runs, so on reset or snap frames the fans
		// turn only by their constant 10 degrees.
		float val = 0f;
		if (runGameLogic)
		{
			if (Input.GetKeyDown(KeyCode.Escape) || GameManager.opt_input == 1 && GamepadController.StateButtonDown("PAUSE"))
			{
				// Pausing sets timeScale to 0, hides the map and frees the cursor; the following
				// check returns early on every frame while paused.
				GameManager.paused = !GameManager.paused;
				if (GameManager.paused)
				{
					System.GC.Collect();
					Time.timeScale = 0f;
					mapBack.SetActiveRecursively(false);
					Screen.lockCursor = false;
				}
				else
				{
					Time.timeScale = 1f;
					Screen.lockCursor = true;
					mapBack.SetActiveRecursively(true);
				}
			}
			if (GameManager.paused)
			{
				return;
			}
			alphaFlasher();
			// Firing and reading move input happen only while grounded, so in the air the last
			// input keeps its effect.
			if (!myMainTankLogic.airborne)
			{
				if (GameManager.opt_input == 1 && GamepadController.StateButtonDown("FR") || Input.GetMouseButtonDown(1))
				{
					if (Time.fixedTime > myMainTankLogic.nextFireRocket && GameManager.playerRockets > 0)
					{
						myMainTankLogic.fireRocket();
					}
				}
				if (GameManager.opt_input == 1 && GamepadController.StateButton("FB") || Input.GetMouseButton(0))
				{
					if (Time.fixedTime > myMainTankLogic.nextFireAmmo && GameManager.playerAmmo > 0)
					{
						myMainTankLogic.StartCoroutine_Auto(myMainTankLogic.fireProjectile());
					}
				}
				if (GameManager.opt_input == 0)
				{
					myMainTankLogic.normalizedSpeedX = Input.GetAxis("Horizontal") * 0.33f;
					myMainTankLogic.normalizedSpeedY = Input.GetAxis("Vertical") * 0.33f;
					// Mouse turn input is the raw mouse X scaled by sensitivity, clamped to ±3 and
					// eased into accelerator.y, which gives a smoothed turn rate.
					accelerator.y = Mathf.Lerp(accelerator.y, -Mathf.Clamp(Input.GetAxisRaw("Mouse X") * Time.deltaTime * ((GameManager.opt_turnSensitivity + 1) * 50), -3f, 3f), Time.deltaTime);
				}
				else
				{
					myMainTankLogic.normalizedSpeedX = GamepadController.joyLeft.x * 0.33f;
					myMainTankLogic.normalizedSpeedY = GamepadController.joyLeft.y * 0.33f;
					accelerator.y = -GamepadController.joyRight.x * (GameManager.opt_turnSensitivity + 1);
				}
			}
			// Tab or the gamepad switch toggles first and third person and returns, so the rest of
			// that frame's update is skipped.
			if (GameManager.opt_input == 1 && GamepadController.StateButtonDown("SWITCH") || Input.GetKeyDown(KeyCode.Tab))
			{
				if (GameManager.instance.can_sfx())
				{
					audio.Play();
				}
				myMainTankLogic.amFP = !myMainTankLogic.amFP;
				myMainTankLogic.setTankVisibility();
				myMainTankLogic.nextCamChange = Time.fixedTime + 1f;
				if (!myMainTankLogic.amFP)
				{
					myMainTankLogic.crosshair.active = false;
					if (GameManager.opt_canShadow && !myMainTankLogic.myShadow.active)
					{
						myMainTankLogic.myShadow.active = true;
					}
				}
				else
				{
					myMainTankLogic.crosshair.active = true;
					if (GameManager.opt_canShadow)
					{
						myMainTankLogic.myShadow.active = false;
					}
					// Entering first person clears the y component of the camera pivot's rotation,
					// removing the third-person sway.
					Quaternion localRotation = myMainTankLogic.cameraPivotFull.localRotation;
					localRotation.y = 0f;
					myMainTankLogic.cameraPivotFull.localRotation = localRotation;
				}
				return;
			}
			if (!GameManager.paused)
			{
				GameManager.gameTime += Time.deltaTime;
				// Splits the elapsed seconds into a clock: 3725.4 s gives 1 hour, 62 - 60 = 2
				// minutes and 3725.4 - 3720 = 5 seconds.
				gameHours = Mathf.FloorToInt(GameManager.gameTime / 3600);
				gameMins = Mathf.FloorToInt(GameManager.gameTime / 60) - gameHours * 60;
				gameSecs = (int)(GameManager.gameTime - (gameHours * 60 + gameMins) * 60);
				if (!myMainTankLogic.airborne)
				{
					if (GameManager.opt_input == 0)
					{
						// Gamepad turning is scaled 5 times more than mouse turning; in the air,
						// turning is scaled to 0.1.
						euler.y = euler.y - accelerator.y * (myMainTankLogic.turnSpeed * 0.5f * Time.deltaTime);
					}
					else
					{
						euler.y = euler.y - accelerator.y * (myMainTankLogic.turnSpeed * Time.deltaTime * 2.5f);
					}
					// Drive input picks fast or slow drag by a speed threshold; with no drive
					// input superDrag is used to stop the tank.
					if (Mathf.Abs(myMainTankLogic.normalizedSpeedY) > 0.01f)
					{
						if (myMainTankLogic.myRB.velocity.sqrMagnitude > myMainTankLogic.sqrdSpeedThresholdForDrag)
						{
							myMainTankLogic.myRB.drag = myMainTankLogic.fastDrag;
						}
						else
						{
							myMainTankLogic.myRB.drag = myMainTankLogic.slowDrag;
						}
					}
					else
					{
						myMainTankLogic.myRB.drag = myMainTankLogic.superDrag;
					}
				}
				else
				{
					euler.y = euler.y - accelerator.y * (myMainTankLogic.turnSpeed * 0.1f * Time.deltaTime);
				}
				// Pitch and roll of the target orientation are kept at 0, so only yaw is steered.
				euler.x = (euler.z = 0f);
				// Turn drag depends on turn input: with none it uses superADrag to brake the turn,
				// otherwise it picks fast or slow angular drag by a turn-rate threshold.
				if (Mathf.Abs(accelerator.y) > 0.01f)
				{
					if (myMainTankLogic.myRB.angularVelocity.sqrMagnitude > myMainTankLogic.sqrdAngularSpeedThresholdForDrag)
					{
						myMainTankLogic.myRB.angularDrag = myMainTankLogic.fastADrag;
					}
					else
					{
						myMainTankLogic.myRB.angularDrag = myMainTankLogic.slowADrag;
					}
				}
				else
				{
					myMainTankLogic.myRB.angularDrag = myMainTankLogic.superADrag;
				}
				if (!myMainTankLogic.amFP)
				{
					// In third person the camera pivot drifts sideways with strafe input (up to 6
					// units per unit of input) and eases back to the center when there is none.
					if (Mathf.Abs(myMainTankLogic.normalizedSpeedX) > 0f)
					{
						Vector3 localPosition = myMainTankLogic.cameraPivotFull.localPosition;
						localPosition.x = Mathf.Lerp(myMainTankLogic.cameraPivotFull.localPosition.x, myMainTankLogic.normalizedSpeedX * 6f, Time.deltaTime);
						myMainTankLogic.cameraPivotFull.localPosition = localPosition;
					}
					else
					{
						Vector3 localPosition2 = myMainTankLogic.cameraPivotFull.localPosition;
						localPosition2.x = Mathf.Lerp(myMainTankLogic.cameraPivotFull.localPosition.x, 0f, Time.deltaTime);
						myMainTankLogic.cameraPivotFull.localPosition = localPosition2;
					}
					if (Mathf.Abs(myMainTankLogic.normalizedSpeedY) > 0f)
					{
						Vector3 localPosition3 = myMainTankLogic.cameraPivotFull.localPosition;
						localPosition3.z = Mathf.Lerp(myMainTankLogic.cameraPivotFull.localPosition.z, -myMainTankLogic.normalizedSpeedY * 1.5f, myMainTankLogic.sensitivity);
						myMainTankLogic.cameraPivotFull.localPosition = localPosition3;
					}
					else
					{
						Vector3 localPosition4 = myMainTankLogic.cameraPivotFull.localPosition;
						localPosition4.z = Mathf.Lerp(myMainTankLogic.cameraPivotFull.localPosition.z, 0f, myMainTankLogic.sensitivity * 0.25f);
						myMainTankLogic.cameraPivotFull.localPosition = localPosition4;
					}
					Quaternion localRotation3 = myMainTankLogic.cameraPivotFull.localRotation;
					localRotation3.y = Mathf.Lerp(myMainTankLogic.cameraPivotFull.localRotation.y, -accelerator.y * -0.1f, myMainTankLogic.sensitivity);
					myMainTankLogic.cameraPivotFull.localRotation = localRotation3;
				}
				else
				{
					Vector3 localPosition5 = myMainTankLogic.cameraPivotFull.localPosition;
					localPosition5.z = 0f;
					myMainTankLogic.cameraPivotFull.localPosition = localPosition5;
					Vector3 localPosition6 = myMainTankLogic.cameraPivotFull.localPosition;
					localPosition6.x = 0f;
					myMainTankLogic.cameraPivotFull.localPosition = localPosition6;
				}
				if (GameManager.opt_input == 0)
				{
					Quaternion localRotation4 = myMainTankLogic.myTankFull.localRotation;
					// Body roll follows turn and strafe input scaled by tiltAmount; the gamepad
					// weights turning 6 times more (-0.6 against -0.1).
					localRotation4.z = Mathf.Lerp(myMainTankLogic.myTankFull.localRotation.z, (-accelerator.y * -0.1f + myMainTankLogic.normalizedSpeedX * -0.1f) * myMainTankLogic.tiltAmount, Time.deltaTime);
					myMainTankLogic.myTankFull.localRotation = localRotation4;
				}
				else
				{
					Quaternion localRotation6 = myMainTankLogic.myTankFull.localRotation;
					localRotation6.z = Mathf.Lerp(myMainTankLogic.myTankFull.localRotation.z, (-accelerator.y * -0.6f + myMainTankLogic.normalizedSpeedX * -0.1f) * myMainTankLogic.tiltAmount, Time.deltaTime);
					myMainTankLogic.myTankFull.localRotation = localRotation6;
				}
				// Below -5 while airborne the tank is reset; below 0 while grounded it is snapped
				// back to y 0.
				if (myMainTankLogic.myRB.position.y < -5 && myMainTankLogic.airborne)
				{
					myMainTankLogic.resetTank();
				}
				else if (myMainTankLogic.myRB.position.y < 0 && !myMainTankLogic.airborne)
				{
					Vector3 position = myMainTankLogic.myRB.position;
					position.y = 0f;
					myMainTankLogic.myRB.position = position;
				}
				else
				{
					// Engine volume is fixed at 0.6. Pitch follows speed: at speed 15, val = 0.15
					// + 0.5 = 0.65, and pitch eases toward 0.2 + 0.5 * 0.65 = 0.525.
					power = 0.3f;
					myMainTank.audio.volume = 0.3f + power;
					val = power * 0.5f + myRBVM / 30;
					rpmPitch = Mathf.Lerp(rpmPitch, val, Time.deltaTime * 0.4f);
					myMainTank.audio.pitch = 0.2f + 0.5f * rpmPitch;
				}
				if (!GameManager.campaignMode)
				{
					// Outside campaign mode the game ends when all packages are taken or lives run
					// out. Best Time saves a score only if all packages were taken, while Best
					// Score always saves.
					if (GameManager.numPackages == 0 || GameManager.playerLives == 0)
					{
						if (!GameManager.gameOver)
						{
							if (GameManager.opt_gameMode == 0 && GameManager.numPackages == 0 || GameManager.opt_gameMode == 1)
							{
								GameManager.shouldSaveScore = true;
								if (GameManager.playerLives == 0)
								{
									GUI.eog_image = (Texture2D)Resources.Load("textures/eog_normal_nolives", typeof(Texture2D));
								}
								else
								{
									GUI.eog_image = (Texture2D)Resources.Load("textures/eog_normal_win", typeof(Texture2D));
								}
							}
							else if (GameManager.playerLives == 0)
							{
								GameManager.shouldSaveScore = false;
								GUI.eog_image = (Texture2D)Resources.Load("textures/eog_normal_gameover", typeof(Texture2D));
							}
							// The gameOver check above makes sure showScore starts only once.
							GameManager.gameOver = true;
							StartCoroutine_Auto(showScore());
						}
					}
				}
				else if (GameManager.playerLives == 0)
				{
					if (!GameManager.gameOver)
					{
						GameManager.gameOver = true;
						if (GameManager.opt_gameMode == 1)
						{
							GameManager.shouldSaveScore = true;
							GUI.eog_image = (Texture2D)Resources.Load("textures/eog_normal_nolives", typeof(Texture2D));
						}
						else
						{
							GameManager.shouldSaveScore = false;
							GUI.eog_image = (Texture2D)Resources.Load("textures/eog_campaign_gameover", typeof(Texture2D));
						}
						StartCoroutine_Auto(showScore());
					}
				}
				else if (exitName == "Finished" && exited && !GameManager.gameOver)
				{
					GameManager.shouldSaveScore = true;
					GameManager.gameOver = true;
					GUI.eog_image = (Texture2D)Resources.Load("textures/eog_campaign_win", typeof(Texture2D));
					StartCoroutine_Auto(showScore());
				}
				// Lasers are updated every frame; destroyed entries are removed from the list.
				if (enemyLaserList.Count > 0)
				{
					int c = 0;
					while (c < enemyLaserList.Count)
					{
						ll = (EnemyLaserLogic)enemyLaserList[c];
						if (!ll)
						{
							enemyLaserList.RemoveAt(c);
						}
						else if (myMainTankLogic.amVisible && myMainTankLogic.canDrive)
						{
							if (ll.myTarget && ll.myShootFrom && GameManager.opt_gameDifficulty > 0)
							{
								// The emitter turns only around the vertical axis, while the beam
								// aims at the target and keeps only its local pitch.
								relativePosTM2 = ll.myTarget.position - ll.myShootFrom.position;
								relativePosTM2.y = 0f;
								rotationTM2 = Quaternion.LookRotation(relativePosTM2);
								ll.myShootFrom.rotation = Quaternion.Lerp(ll.myShootFrom.rotation, rotationTM2, Time.deltaTime * rotSpeed);
								ll.myLaser.LookAt(ll.myTarget);
								Vector3 localEulerAngles = ll.myLaser.localEulerAngles;
								localEulerAngles.z = 0f;
								ll.myLaser.localEulerAngles = localEulerAngles;
								Vector3 localEulerAngles2 = ll.myLaser.localEulerAngles;
								localEulerAngles2.y = 0f;
								ll.myLaser.localEulerAngles = localEulerAngles2;
								Vector3 eulerAngles = ll.myShootFrom.eulerAngles;
								eulerAngles.z = 0f;
								ll.myShootFrom.eulerAngles = eulerAngles;
								Vector3 eulerAngles2 = ll.myShootFrom.eulerAngles;
								eulerAngles2.x = 0f;
								ll.myShootFrom.eulerAngles = eulerAngles2;
								if (Time.fixedTime > ll.nextFire)
								{
									Dist = Vector3.Distance(ll.myShootFrom.position, myMainTank.position);
									// The ray stops at the distance to the player, so a hit on the
									// player means no cover is in the way.
									if (Physics.Raycast(ll.myShootFrom.position, ll.myLaser.forward, out hit, Dist, myLayerMask.value))
									{
										// While the beam has life left it drains it by frame time,
										// stretches the beam along local z to the player's
										// distance and sends damage on every frame.
										if (hit.transform.tag == "player" && ll.myLaserLife > 0)
										{
											ll.myLaserLife = ll.myLaserLife - Time.deltaTime;
											Vector3 localScale = ll.myLaser.localScale;
											localScale.z = -Dist;
											ll.myLaser.localScale = localScale;
											ll.myTarget.gameObject.SendMessage("ApplyDamageLaser", ll.myDamageAmount);
											if (!ll.myAudio.isPlaying)
											{
												ll.myAudio.Play();
											}
										}
										else
										{
											Vector3 localScale2 = ll.myLaser.localScale;
											localScale2.z = 0f;
											ll.myLaser.localScale = localScale2;
											ll.nextFire = Time.fixedTime + ll.nextFireUpdate;
											ll.myLaserLife = ll.myDuration;
											ll.myAudio.Stop();
										}
									}
									else
									{
										Vector3 localScale3 = ll.myLaser.localScale;
										localScale3.z = 0f;
										ll.myLaser.localScale = localScale3;
										ll.nextFire = Time.fixedTime + ll.nextFireUpdate;
										ll.myLaserLife = ll.myDuration;
										ll.myAudio.Stop();
									}
								}
							}
						}
						else
						{
							Vector3 localScale4 = ll.myLaser.localScale;
							localScale4.z = 0f;
							ll.myLaser.localScale = localScale4;
							ll.myAudio.Stop();
						}
						c++;
					}
				}
				if (myMainTankLogic.canDrive && myMainTankLogic.myFanLeft)
				{
					// Fans turn faster with engine load and spin in opposite directions.
					myMainTankLogic.myFanLeft.Rotate(0, 2160 * val * Time.deltaTime + 10, 0);
					myMainTankLogic.myFanRight.Rotate(0, -(2160 * val * Time.deltaTime + 10), 0);
				}
				// Tower aiming and firing run only on the throttled frames; on other frames the
				// counter is just increased.
				if (step_cntr > step_cntr_max)
				{
					step_cntr = 0;
					if (enemyList.Count > 0 && myMainTankLogic.amVisible && myMainTankLogic.canDrive)
					{
						int n = 0;
						while (n < enemyList.Count)
						{
							el = (EnemyTowerLogic)enemyList[n];
							if (!el)
							{
								enemyList.RemoveAt(n);
							}
							else if (el.myTarget && GameManager.opt_gameDifficulty > 0)
							{
								if (el.myTurret)
								{
									relativePosTM2 = el.myTarget.position - el.myTurret.position;
									relativePosTM2.y = 0f;
									rotationTM2 = Quaternion.LookRotation(relativePosTM2);
									el.myTurret.rotation = Quaternion.Lerp(el.myTurret.rotation, rotationTM2, Time.deltaTime * rotSpeed);
									el.myShoot.LookAt(el.myTarget);
									Vector3 localEulerAngles3 = el.myShoot.localEulerAngles;
									localEulerAngles3.z = 0f;
									el.myShoot.localEulerAngles = localEulerAngles3;
									Vector3 localEulerAngles4 = el.myShoot.localEulerAngles;
									localEulerAngles4.y = 0f;
									el.myShoot.localEulerAngles = localEulerAngles4;
									Vector3 localEulerAngles5 = el.myShoot.localEulerAngles;
									// After the shooter aims at the target, its local pitch is
									// lowered by 1 degree more.
									localEulerAngles5.x = el.myShoot.localEulerAngles.x - 1f;
									el.myShoot.localEulerAngles = localEulerAngles5;
									Vector3 eulerAngles3 = el.myTurret.eulerAngles;
									eulerAngles3.z = 0f;
									el.myTurret.eulerAngles = eulerAngles3;
									Vector3 eulerAngles4 = el.myTurret.eulerAngles;
									eulerAngles4.x = 0f;
									el.myTurret.eulerAngles = eulerAngles4;
								}
								if (Time.fixedTime > el.nextFire)
								{
									if (Physics.Linecast(el.myShoot.position, el.myTarget.position, out hit, myLayerMask.value))
									{
										// Towers fire only when the linecast's first hit is the
										// player, and the shot gets the same randTilt spread as
										// tank bullets. If the linecast hits nothing, the next
										// shot is only pushed back.
										if (hit.transform.CompareTag("player"))
										{
											bullet = Instantiate(el.myProjectile, el.myShoot.position, el.myShoot.rotation);
											Physics.IgnoreCollision(bullet.transform.collider, el.myCollider);
											bt = bullet.transform;
											Quaternion rotation5 = bt.rotation;
											rotation5.y = bt.rotation.y + UnityEngine.Random.Range(-randTilt, randTilt);
											bt.rotation = rotation5;
											bullet.velocity = bt.forward * 100 + -Vector3.up;
											el.nextFire = Time.fixedTime + el.nextFireUpdate;
										}
									}
									else
									{
										el.nextFire = Time.fixedTime + el.nextFireUpdate;
									}
								}
							}
							n++;
						}
					}
				}
				else
				{
					step_cntr = checked(step_cntr + 1);
				}
			}
		}
		if (GameManager.opt_fps)
		{
			timeleft -= Time.deltaTime;
			accum += Time.timeScale / Time.deltaTime;
			frames = checked(frames + 1);
			if (!(timeleft > 0f))
			{
				fps = Mathf.Clamp(accum / frames, 0, 200).ToString("f0");
				timeleft = updateInterval;
				accum = 0f;
				frames = 0;
			}
		}
	}

	/// <summary>
	/// Ends the match: stops the game loops, shuts down the tank, moves the end-of-game camera to
	/// the tank camera's pose with the audio listener, and after 3 seconds destroys the tank and
	/// loads "_Title".
	/// </summary>
	public IEnumerator showScore()
	{
		runGameLogic = false;
		myMainTankLogic.StartCoroutine_Auto(myMainTankLogic.shutDown());
		messageBox.SetActiveRecursively(false);
		if (mapBack)
		{
			mapBack.SetActiveRecursively(false);
		}
		GameManager.instance.AudioListT.parent = null;
		guiCamera.transform.position = myMainTankLogic.tankCamera.position;
		guiCamera.transform.rotation = myMainTankLogic.tankCamera.rotation;
		GameManager.instance.AudioListT.position = guiCamera.transform.position;
		guiCamera.active = true;
		// Collecting all packages, or playing Best Score, marks the score for saving here as well
		// and plays the congratulation line.
		if (GameManager.numPackages == 0 || GameManager.opt_gameMode == 1)
		{
			GameManager.shouldSaveScore = true;
			GameManager.instance.AudioList.PlayVO("congrats");
		}
		GameManager.showTrophy = true;
		yield return new WaitForSeconds(3);
		Destroy(myMainTank.gameObject);
		Application.LoadLevel("_Title");
	}
}
