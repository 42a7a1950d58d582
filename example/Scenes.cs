/*
 * Registers and builds the scenes that are not levels. Start resets Host, registers _Start, _Demo,
 * _Title and, through Levels.Register, every level, then loads _Start. BuildStart makes the
 * GameManager and its sound object, BuildDemo the demo screen, and BuildTitle the title menu. Each
 * one sets its components' fields directly and fills the art and sound slots with named blanks
 * from Tex, Texs and Clip.
 */
using UnityEngine;

// The scenes the editor would have made: plain objects holding just the components, tags and field values
// the scripts look up or bind. Art is blank placeholders.
public static class Scenes {
	public const string First = "_Start";

	public static void Start() {
		Host.Reset();
		RegisterAll();
		Host.LoadScene(First);
	}

	public static void RegisterAll() {
		Host.RegisterScene("_Start", BuildStart);
		Host.RegisterScene("_Demo", BuildDemo);
		Host.RegisterScene("_Title", BuildTitle);
		Levels.Register();
	}

	/// <summary>
	/// Unlike the Obj in Levels, this sets the world position after parenting, so a child given its
	/// parent's position lands on it. The parent test uses Unity's null check.
	/// </summary>
	static GameObject Obj(string name, Vector3 position, Transform parent = null) {
		var go = new GameObject(name);
		if (parent) go.transform.parent = parent;
		go.transform.position = position;
		return go;
	}

	static Texture2D Tex(string name) {
		return new Texture2D(4, 4) { name = name };
	}

	/// <summary>
	/// One-based names with an underscore: Texs("help", 4) gives help_1 to help_4.
	/// </summary>
	static Texture2D[] Texs(string name, int count) {
		var t = new Texture2D[count];
		for (int i = 0; i < count; i++) t[i] = Tex(name + "_" + (i + 1));
		return t;
	}

	static AudioClip Clip(string name) {
		return new AudioClip { name = name };
	}

	static AudioClip[] Clips(params string[] names) {
		return System.Array.ConvertAll(names, Clip);
	}

	static GUISkin Skin() {
		return new GUISkin { name = "tankz_skin" };
	}

	// GameManager with its skin and music, and the sound object it plays effects and voices through.
	static void BuildStart() {
		// GameManager and the separate AudioList object it plays through. The music loops.
		var go = new GameObject("GameManager");
		var gm = go.AddComponent<GameManager>();
		gm.guiSkin = Skin();
		gm.music = go.AddComponent<AudioSource>();
		gm.music.clip = Clip("music");
		gm.music.loop = true;

		var sound = new GameObject("AudioList");
		sound.AddComponent<AudioSource>();
		gm.AudioList = sound.AddComponent<AudioList>();
		// AudioList.PlayClip and PlayVO look clips up by these names.
		gm.AudioList.clips = Clips("menu_click", "menu_swoosh", "fire", "fireMissile", "ammo", "health", "flag", "exitOpen", "respwn");
		gm.AudioList.voiceClips = Clips("ammo_low", "rockets_low", "warning", "area_complete", "congrats");
		gm.AudioListT = sound.transform;
	}

	// The demo screen, and a quit button in the top right corner that lights up under the pointer.
	static void BuildDemo() {
		var go = new GameObject("Demo");
		var d = go.AddComponent<demo>();
		d.mySkin = Skin();
		d.black_box = Tex("black_box");
		go.AddComponent<AudioSource>().clip = Clip("menu_click");

		// At viewport (1, 1), the inset (-74, -74, 64, 64) draws a 64-pixel square 10 pixels in
		// from the top right corner.
		var quit = Obj("QuitButton", new Vector3(1, 1, 0));
		var gt = quit.AddComponent<GUITexture>();
		gt.pixelInset = new Rect(-74, -74, 64, 64);
		// The normal texture is also the one shown first; over is the second state.
		var states = quit.AddComponent<ButtonStates>();
		states.normal = gt.texture = Tex("quit");
		states.over = Tex("quit_over");
		quit.AddComponent<QuitButtonTwo>();
	}

	// The title: the menu, the turning showcase tank, a mini tank driving between the waypoints of both
	// sides (a trigger on each waypoint sends it back across), the level card, camera and light.
	static void BuildTitle() {
		var cam = Obj("Main Camera", new Vector3(0, 5.82f, -12));
		cam.tag = "MainCamera";
		cam.transform.eulerAngles = new Vector3(20, 0, 0);
		cam.AddComponent<Camera>();
		var light = Obj("Directional light", new Vector3(0, 10, 0));
		light.transform.eulerAngles = new Vector3(50, 30, 0);
		light.AddComponent<Light>();

		var menu = new GameObject("Menu");
		// MenuLogic and MenuGUI hold references to each other.
		var logic = menu.AddComponent<MenuLogic>();
		var gui = menu.AddComponent<MenuGUI>();
		logic.menuGUI = gui;
		gui.mLogic = logic;
		logic.backplane = Obj("Backplane", new Vector3(0, 0, 10));

		var pivot = Obj("TankPivot", new Vector3(2.839f, 0, 0));
		logic.tanksPivot = pivot.transform;
		gui.tankAnim = pivot.AddComponent<Animation>();
		string[] tanks = { "Striker", "Scorpion", "Leopard", "X10" };
		logic.tanksMenu = new GameObject[tanks.Length];
		// The showcase tanks are made children at the pivot before it is scaled to 0.8, so they
		// shrink with it.
		for (int i = 0; i < tanks.Length; i++) logic.tanksMenu[i] = Obj("menu_" + tanks[i], pivot.transform.position, pivot.transform);
		pivot.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);

		// Two waypoints a side, 16 apart on z, so one is always at least 6 away from the tank.
		logic.wpLeft = new Transform[2];
		logic.wpRight = new Transform[2];
		for (int i = 0; i < 2; i++) {
			// The left waypoints are at (-15, 0, -8) and (-15, 0, 8), and the right ones at x 15.
			logic.wpLeft[i] = Waypoint("wpLeft" + (i + 1), new Vector3(-15, 0, -8 + 16 * i), logic);
			logic.wpRight[i] = Waypoint("wpRight" + (i + 1), new Vector3(15, 0, -8 + 16 * i), logic);
		}
		// The mini tank starts on wpLeft1. Its kinematic body and box let the waypoint triggers
		// see it without physics moving it.
		var driver = Obj("MiniTank", logic.wpLeft[0].position);
		var body = driver.AddComponent<Rigidbody>();
		body.isKinematic = true;
		body.useGravity = false;
		driver.AddComponent<BoxCollider>();
		logic.selectedTank = driver.transform;
		logic.miniTankz = new Transform[tanks.Length];
		// The mini models are children of the driver, so they move with it.
		for (int i = 0; i < tanks.Length; i++) logic.miniTankz[i] = Obj("mini_" + tanks[i], driver.transform.position, driver.transform).transform;

		var card = Obj("LevelCard", new Vector3(-3, 2, 0));
		card.transform.eulerAngles = new Vector3(350, 143.36f, 0);
		gui.levelCard = card.AddComponent<Renderer>();
		gui.levelAnim = card.AddComponent<Animation>();
		// The card images by index: 0 valley, 1 ice, 2 desert, 3 bunker.
		gui.levelImages = new Material[4];
		string[] levels = { "valley", "ice", "desert", "bunker" };
		for (int i = 0; i < 4; i++) gui.levelImages[i] = new Material("") { name = "level_" + levels[i] };

		gui.shadowLight = light.light;
		gui.myCamera = cam.transform;
		gui.tankz_logo_640 = Tex("tankz_logo_640");
		gui.black_box = Tex("black_box");
		gui.levelIndicator = Tex("level_indicator");
		gui.modeIndicator = Tex("mode_indicator");
		gui.ranks_frame = Tex("ranks_frame");
		gui.results_frame = Tex("results_frame");
		gui.helpScreens = Texs("help", 4);
		gui.valley_thumbs = Texs("valley_thumb", 5);
		gui.valley_thumbs_locked = Texs("valley_thumb_locked", 5);
		gui.ice_thumbs = Texs("ice_thumb", 5);
		gui.ice_thumbs_locked = Texs("ice_thumb_locked", 5);
		gui.desert_thumbs = Texs("desert_thumb", 5);
		gui.desert_thumbs_locked = Texs("desert_thumb_locked", 5);
		gui.tank_stats = Texs("tank_stats", 4);
		gui.setup_frames = new[] { Tex("setup_frame"), Tex("twitter_frame"), Tex("gamepad_frame") };
		gui.gscores_frame = new[] { Tex("gscores_time_frame"), Tex("gscores_score_frame") };
		gui.lscores_frame = new[] { Tex("lscores_time_frame"), Tex("lscores_score_frame") };
		gui.gamemode_frame = new[] { Tex("gamemode_time"), Tex("gamemode_score") };
	}

	static Transform Waypoint(string name, Vector3 position, MenuLogic logic) {
		var wp = Obj(name, position);
		var area = wp.AddComponent<BoxCollider>();
		area.isTrigger = true;
		area.size = new Vector3(3, 2, 3);
		// Each waypoint is a 3 by 2 by 3 trigger whose miniTankController gets the MenuLogic.
		wp.AddComponent<miniTankController>().logic = logic;
		return wp.transform;
	}
}
