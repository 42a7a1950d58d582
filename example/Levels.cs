/*
 * Registers with Host the shared prefabs (explosions, shells, rocket, pickups, bomb), the tank
 * resources, the end-of-game textures and one builder per level scene, and lays out every level
 * scene with the same Build. Register must run before a level is built, because Build and the tank
 * builders read the static prefab fields that Register fills. Build adds the HUD objects, a
 * _GameLogic object wired to them, and the shared layout. PlayerTank, EnemyTank, Tower and Laser
 * assemble the actors. The helpers Obj, Body, Box, Sphere, Tex and Clip create each object,
 * collider and named blank asset.
 */
using UnityEngine;

// The arena levels (_Level_Grass/Ice/Desert_01..05), the campaign levels (_Level_Camp_01..05) and the
// Resources they load (tankz/..., textures/eog_...): plain placeholder objects with just the components,
// tags, layers and field values the level scripts use. One layout serves every level: the player starts on
// a healing pad at z -200 or -180 facing +z and finds the pickups and the five packages straight ahead
// along x = 0 (a mine lies on the way at z 30); enemy tanks start at (-60, 40) and (60, 100) and patrol the
// waypoints beside the road, a tower stands at (-30, -20), a laser at (30, 80), a barrel at (8, -90);
// beside the pads are an elevator (-25, -200) and a barrier (25, -200). The campaign's exit is at z 170.
public static class Levels {
	// Layers: 0 Default (obstacles), 2 Ignore Raycast (triggers), then the level's own.
	const int Triggers = 2, Ground = 8, Waypoints = 9, Player = 10, Enemies = 11, Shots = 12;
	// What blocks or receives an enemy's line of fire.
	static readonly LayerMask Sight = 1 | 1 << Ground | 1 << Player;

	/// <summary>
	/// The 13 Detonator prefabs that Build hands to each level's explosionManager as
	/// detonatorPrefabs.
	/// </summary>
	static GameObject[] explosions;
	/// <summary>
	/// Player shell and rocket go to every player tank. The enemy shell goes to COG, Hammer and the
	/// tower, and plasma goes to the General.
	/// </summary>
	static Rigidbody playerShell, playerRocket, enemyShell, plasma;
	/// <summary>
	/// Build gives package, ammo and rockets to GameLogic; bomb goes to every enemy tank.
	/// </summary>
	static Transform package, ammo, rockets, bomb;

	/// <summary>
	/// Fills the prefab fields first and only then registers the tanks and scenes, whose callbacks
	/// read those fields.
	/// </summary>
	public static void Register() {
		explosions = new GameObject[13];
		// Makes Explosion0 to Explosion12, each with its own sound and a 3-second
		// TimedObjectDestructor timeout.
		for (int i = 0; i < explosions.Length; i++)
			explosions[i] = Host.Prefab("Explosion" + i, g => {
				g.AddComponent<Detonator>();
				g.AddComponent<AudioSource>().clip = Clip("explosion");
				g.AddComponent<TimedObjectDestructor>().timeOut = 3f;
				g.AddComponent<soundController>();
			});
		// Both shells have mass 1 and radius 0.5. The player's collider is solid and the enemy's
		// is a trigger.
		playerShell = Host.Prefab("PlayerShell", g => Shell(g, "playerShard", 1f, 0.5f, false)).rigidbody;
		enemyShell = Host.Prefab("EnemyShell", g => Shell(g, "enemyShot", 1f, 0.5f, true)).rigidbody;
		// Plasma is the General's heavier shot: mass 10 and radius 0.7 instead of 1 and 0.5.
		plasma = Host.Prefab("Plasma", g => {
			Shell(g, "enemyShot", 10f, 0.7f, true);
			g.AddComponent<ParticleEmitter>();
			g.AddComponent<plasmaCollider>();
		}).rigidbody;
		// The rocket's two masks are the Enemies layer alone (2048) and Default plus Ground (257).
		// Its trail sits 1 unit behind it.
		playerRocket = Host.Prefab("PlayerRocket", g => {
			g.layer = Shots;
			rocketAI r = g.AddComponent<rocketAI>();
			r.myRB = Body(g, 1f, false);
			Sphere(g, 0.5f, false);
			r.myT = g.transform;
			r.myLayerMask = 1 << Enemies;
			r.lineCastMask = 1 | 1 << Ground;
			r.myTrail = Emitter(Obj("trail", g, 0, 0, -1));
		}).rigidbody;
		package = Host.Prefab("Package", Package).transform;
		// Package is both the prefab setup and the scene placement, so the prefab matches the five
		// packages placed by Build.
		ammo = Host.Prefab("AmmoPickup", g => Pickup(g, "pickupAmmo")).transform;
		rockets = Host.Prefab("RocketPickup", g => Pickup(g, "pickupRockets")).transform;
		bomb = Host.Prefab("Bomb", g => Mine(g, true)).transform;

		string[] tanks = { "Striker", "Scorpion", "Leopard", "X10" };
		for (int i = 0; i < tanks.Length; i++) {
			// A for loop has one variable shared by every iteration. A lambda capturing i would
			// therefore run with i = 4, giving every tank fire rate 0.4 and armour 0.6, with no
			// fans.
			int n = i;
			// Tank n gets fire rate 0.2 + 0.05n and armour 1 - 0.1n: Striker 0.2/1.0, Scorpion
			// 0.25/0.9, Leopard 0.3/0.8, X10 0.35/0.7. Only X10 gets fans.
			Host.RegisterResource("tankz/" + tanks[i] + "-Tank", Host.Prefab(tanks[i] + "-Tank", g => PlayerTank(g, 0.2f + 0.05f * n, 1f - 0.1f * n, n == 3)).transform);
		}
		// COG: speed 20, health 50, no bombs.
		Host.RegisterResource("tankz/COG", Host.Prefab("COG", g => EnemyTank(g, "COG", 20f, 50, false, enemyShell)).transform);
		// Hammer: faster (25) but weaker (40), and the only enemy that drops bombs.
		Host.RegisterResource("tankz/Hammer", Host.Prefab("Hammer", g => EnemyTank(g, "Hammer", 25f, 40, true, enemyShell)).transform);
		// General: slowest (15), toughest (80), and fires plasma instead of enemy shells.
		Host.RegisterResource("tankz/General", Host.Prefab("General", g => EnemyTank(g, "General", 15f, 80, false, plasma)).transform);
		// The five end-of-game screens, registered under textures/.
		foreach (string t in new[] { "eog_normal_win", "eog_normal_nolives", "eog_normal_gameover", "eog_campaign_gameover", "eog_campaign_win" })
			Host.RegisterResource("textures/" + t, Tex(t));

		string[] kinds = { "Grass", "Ice", "Desert" };
		for (int k = 0; k < kinds.Length; k++)
			for (int a = 1; a <= 5; a++) {
				// Copied for the same reason as n above. Capturing k would build all fifteen
				// arenas as kind 3, the campaign.
				int kind = k;
				// Makes _Level_Grass_01 through _Level_Desert_05, one kind per outer pass.
				Host.RegisterScene("_Level_" + kinds[k] + "_0" + a, () => Build(kind, null));
			}
		for (int a = 1; a <= 5; a++) {
			// Each campaign exit is named after the next level, for example level 2 gets 03. Level
			// 5's exit is named Finished. The exit variable is declared inside the body, so each
			// lambda keeps its own.
			string exit = a < 5 ? "0" + (a + 1) : "Finished";
			Host.RegisterScene("_Level_Camp_0" + a, () => Build(3, exit));
		}
	}

	// kind: 0 grass, 1 ice (snow), 2 desert, 3 campaign (exit named for the next level: "02".."05", "Finished").
	static void Build(int kind, string exitName) {
		// Created before _GameLogic, whose Awake hides it.
		GameObject messageBox = Obj("messageBox", null, 0.5f, 0.5f, 0);
		// These GUI objects sit in viewport space, where 0.5, 0.5 is the screen centre.
		messageBox.AddComponent<GUITexture>().texture = Tex("message_back");
		// A child at local z 1, so the text shares the box's spot and is layered over it.
		GameObject messageText = Obj("messageText", messageBox, 0, 0, 1);
		messageText.AddComponent<GUIText>();
		messageText.AddComponent<TextColor>().col = Color.white;
		Obj("crosshair", null, 0.5f, 0.5f, 2).AddComponent<GUITexture>().texture = Tex("crosshair");
		GameObject guiCamera = Obj("guiCamera", null, 0, 10, 0);
		guiCamera.AddComponent<Camera>();
		// Upper right of the screen. The map camera is its child, so the two move together.
		GameObject mapBack = Obj("mapBack", null, 0.85f, 0.8f, 0);
		mapBack.AddComponent<GUITexture>().texture = Tex("map_back");
		GameObject mapCam = Obj("mapCam", mapBack, 0, 0, 0);
		mapCam.AddComponent<Camera>();
		// Only the campaign map gets an alpha mask. Both map cameras render into a 256 by 256
		// texture with a 16-bit depth buffer.
		if (kind == 3) {
			mapCameraCampaign m = mapCam.AddComponent<mapCameraCampaign>();
			m.mapRT = new RenderTexture(256, 256, 16);
			m.alpha = Tex("map_alpha");
		} else {
			mapCam.AddComponent<mapCamera>().mapRT = new RenderTexture(256, 256, 16);
		}
		mapCam.AddComponent<FogOff>();

		// Every reference that GameLogic and GameGUI use is wired here from the objects built
		// above.
		GameObject gl = Obj("_GameLogic", null, 0, 0, 0);
		gl.AddComponent<AudioSource>().clip = Clip("camera_switch");
		gl.AddComponent<LinkedSpriteManager>();
		explosionManager em = gl.AddComponent<explosionManager>();
		em.detonatorPrefabs = explosions;
		GameGUI gui = gl.AddComponent<GameGUI>();
		gui.backUI = Tex("hud_back");
		gui.black_box = Tex("black_box");
		gui.pause_image = Tex("pause");
		// Texs names are zero-based, so this makes ammo0 to ammo2, and health gets 11 icons,
		// health0 to health10.
		gui.ammoIcons = Texs("ammo", 3);
		gui.rocketIcons = Texs("rockets", 3);
		gui.healthIcons = Texs("health", 11);
		gui.flagIcons = Texs("flag", 2);
		gui.tankIcons = Texs("tanks", 5);
		GameLogic l = gl.AddComponent<GameLogic>();
		l.guiCamera = guiCamera;
		l.GUI = gui;
		l.EM = em;
		l.messageBox = messageBox;
		l.messageText = messageText.guiText;
		l.mapBack = mapBack;
		l.packageFlag = package;
		l.pickupAmmo = ammo;
		l.pickupRockets = rockets;
		// Waypoints alone (512) for waypoint lookups, and Sight (1281) for the line of fire.
		l.wpLayerMask = 1 << Waypoints;
		l.myLayerMask = Sight;
		l.mainLight = Obj("sun", null, 0, 100, 0).AddComponent<Light>();
		// Only ice levels get a snow emitter, 60 above the origin.
		if (kind == 1) l.snow = Emitter(Obj("snow", null, 0, 60, 0));

		// A 10-high box centred at y -5.01 puts the top at -0.01, just under the objects placed at
		// y 0. It covers x and z from -300 to 300.
		GameObject ground = Obj("ground", null, 0, -5.01f, 0, "level", Ground);
		Box(ground, Vector3.zero, new Vector3(600, 10, 600), false);
		// The two healing pads, tagged Respawn, at the start of the road.
		Pad(Obj("pad", null, 0, 0, -200));
		Pad(Obj("pad", null, 0, 0, -180));
		Pickup(Obj("ammo", null, 0, 1.5f, -160), "pickupAmmo");
		Pickup(Obj("rockets", null, 0, 1.5f, -140), "pickupRockets");
		// Packages at z -120, -60, 0, 60 and 120. The mine at z 30 lies between the third and
		// fourth.
		for (int z = -120; z <= 120; z += 60) Package(Obj("package", null, 0, 1.5f, z));
		Mine(Obj("mine", null, 0, 1, 30), false);
		// The collider is raised 1.5 with height 3, so it spans y 0 to 3.
		GameObject barrel = Obj("barrel", null, 8, 0, -90, "obstacle");
		barrelExplode b = barrel.AddComponent<barrelExplode>();
		b.myT = barrel.transform;
		b.myCollider = Box(barrel, new Vector3(0, 1.5f, 0), new Vector3(2, 3, 2), false);
		// A trigger on layer 2. The 8 by 8 box rises from y 0 to 2.
		GameObject elevator = Obj("elevator", null, -25, 0, -200, null, Triggers);
		Box(elevator, new Vector3(0, 1, 0), new Vector3(8, 2, 8), true);
		elevator.AddComponent<ElevatorLogic>();
		// A unit box centred at y 0.5, scaled by (10, 4, 1), becomes a wall 10 wide, 4 high and 1
		// deep standing on y 0.
		GameObject barrier = Obj("barrier", null, 25, 0, -200, "obstacle");
		Box(barrier, new Vector3(0, 0.5f, 0), Vector3.one, false);
		barrier.transform.localScale = new Vector3(10, 4, 1);
		barrier.AddComponent<Barrier>().myT = barrier.transform;
		Tower(Obj("tower", null, -30, 4.5f, -20, "enemy", Enemies));
		Laser(Obj("laser", null, 30, 0, 80, "enemy", Enemies));
		// Eight waypoints on layer 9. They are found through the 512 masks held by GameLogic and
		// the enemy tanks.
		foreach (Vector3 p in new[] { new Vector3(-80, 0, -40), new Vector3(-80, 0, 80), new Vector3(-30, 0, 140), new Vector3(40, 0, -20),
				new Vector3(80, 0, 60), new Vector3(40, 0, 140), new Vector3(-40, 0, 40), new Vector3(60, 0, 0) })
			Sphere(Obj("waypoint", null, p.x, p.y, p.z, null, Waypoints), 1f, false);
		Obj("wpEnemyTanks", null, -60, 0, 40, "wpEnemyTanks");
		// The second tank start is turned 180 degrees to face -z, back down the road.
		Obj("wpEnemyTanks", null, 60, 0, 100, "wpEnemyTanks").transform.eulerAngles = new Vector3(0, 180, 0);

		// Only the campaign has an exit: a solid 12 by 4 by 4 box from y 0 to 4 at z 170, with
		// both signs at y 6 above it.
		if (kind == 3) {
			GameObject exit = Obj(exitName, null, 0, 0, 170, "exit");
			Box(exit, new Vector3(0, 2, 0), new Vector3(12, 4, 4), false);
			l.exitSignOff = Obj("exitSignOff", null, 0, 6, 170);
			l.exitSignOn = Obj("exitSignOn", null, 0, 6, 170);
		}
	}

	/// <summary>
	/// The tank falls under gravity with mass 8. Frozen rotation keeps collisions from spinning it.
	/// </summary>
	static void PlayerTank(GameObject g, float fireRate, float armour, bool fans) {
		g.tag = "player";
		g.layer = Player;
		Rigidbody rb = Body(g, 8f, true);
		rb.freezeRotation = true;
		// The box spans z -2.5 to 2.5. Shots and the muzzle start at z 3.5, 1 past the front face;
		// rockets start at z 3, 1 higher.
		BoxCollider c = Box(g, Vector3.zero, new Vector3(4, 2, 5), false);
		g.AddComponent<AudioSource>().clip = Clip("engine");
		TankControls t = g.AddComponent<TankControls>();
		t.myRB = rb;
		t.myT = g.transform;
		t.myCollider = c;
		t.myFireRate = fireRate;
		t.myArmourStrength = armour;
		t.turnSpeed = 50f;
		// myCampos matches the camera's local position below, (0, 4, -10).
		t.myCampos = new Vector3(0, 4, -10);
		t.myFPcampos = new Vector3(0, 1, 1);
		t.cameraPivotFull = Obj("cameraPivotFull", g, 0, 0, 0).transform;
		// The camera hangs under cameraPivotFull, so turning the pivot swings the camera around
		// the tank.
		GameObject cam = Obj("tankCamera", t.cameraPivotFull.gameObject, 0, 4, -10, "MainCamera");
		cam.AddComponent<Camera>();
		t.tankCamera = cam.transform;
		GameObject body = Obj("tankFull", g, 0, 0, 0);
		t.myTankFull = body.transform;
		t.myTankFP = Obj("tankFP", g, 0, 0, 0).transform;
		// The barrel is a child of tankFull, not of the root, so it follows the full body. Its
		// Animation is the tank's.
		t.myBarrel = Obj("barrel", body, 0, 0.5f, 1.5f);
		t.myAnimation = t.myBarrel.AddComponent<Animation>();
		t.myShadow = Obj("shadow", g, 0, -1, 0);
		t.mySight = Obj("sight", g, 0, 0.5f, 20);
		t.myShootFrom = Obj("shootFrom", g, 0, 0.5f, 3.5f).transform;
		t.myRocketShootFrom = Obj("rocketShootFrom", g, 0, 1.5f, 3f).transform;
		GameObject muzzle = Obj("muzzle", g, 0, 0.5f, 3.5f);
		t.myMuzzle = muzzle.transform;
		t.myMuzzleLight = muzzle.AddComponent<Light>();
		t.myProjectile = playerShell;
		t.myRocket = playerRocket;
		t.AudioHit = Obj("hitSound", g, 0, 0, 0).AddComponent<AudioSource>();
		t.AudioHitlist = new[] { Clip("hit1"), Clip("hit2"), Clip("hit3"), Clip("hit4"), Clip("hit5") };
		t.myDust = Emitter(Obj("dust", g, 0, -1, -2.5f));
		// Fans are only on X10, at x -2 and 2 on the body.
		if (fans) {
			t.myFanLeft = Obj("fanLeft", body, -2, 0.5f, -1).transform;
			t.myFanRight = Obj("fanRight", body, 2, 0.5f, -1).transform;
		}
	}

	// The enemy's root stays at y 0 (GameLogic pins it there), so its body rises from the root and is tall
	// enough for the rockets, which aim 4 above a target's root.
	static void EnemyTank(GameObject g, string name, float speed, int health, bool bombs, Rigidbody shot) {
		g.tag = "enemyTank";
		g.layer = Enemies;
		EnemyTankLogic e = g.AddComponent<EnemyTankLogic>();
		// No gravity, because the root's height is held at 0.
		e.myR = Body(g, 10f, false);
		e.myR.freezeRotation = true;
		// One box, from y 0 to 6, serves as both myC and myCollider.
		e.myC = e.myCollider = Box(g, new Vector3(0, 3, 0), new Vector3(4, 6, 5), false);
		e.myT = g.transform;
		e.myName = name;
		e.mySpeed = speed;
		e.myHealth = health;
		e.canDropBombs = bombs;
		e.myBomb = bomb;
		e.myProjectile = shot;
		e.wpLayerMask = 1 << Waypoints;
		e.levelLayerMask = 1 << Ground;
		e.targetLayerMask = Sight;
		// The hunt trigger sits on layer 2 and takes myHuntRadius as the freshly added component
		// holds it.
		e.myTrigger = Sphere(Obj("hunt", g, 0, 0, 0, null, Triggers), e.myHuntRadius, true);
		e.myShootFrom = Obj("shootFrom", g, 0, 1.5f, 3.5f).transform;
		e.myMuzzle = Obj("muzzle", g, 0, 1.5f, 3.5f).transform;
		// The smoke sits at y 6, the top of the body box.
		e.mySmoke = Emitter(Obj("smoke", g, 0, 6, 0));
	}

	// Towers and lasers: a kinematic body, so their range trigger (a child on the Ignore Raycast layer)
	// reports to the script on the root. A tower's root is 4.5 above the ground: its ammo drops 3.2 below it.
	static void Tower(GameObject g) {
		Body(g, 100f, false).isKinematic = true;
		g.AddComponent<Renderer>();
		EnemyTowerLogic t = g.AddComponent<EnemyTowerLogic>();
		// The box spans -4.5 to 3.5 around the root at 4.5, so in the world it stands from 0 to 8.
		t.myCollider = Box(g, new Vector3(0, -0.5f, 0), new Vector3(4, 8, 4), false);
		Sphere(Obj("range", g, 0, 0, 0, null, Triggers), 80f, true);
		t.myProjectile = enemyShell;
		t.myTurret = Obj("turret", g, 0, 2.5f, 0).transform;
		// The shoot point is a child of the turret, 2.5 ahead, so it turns with the turret.
		t.myShoot = Obj("shoot", t.myTurret.gameObject, 0, 0, 2.5f).transform;
		t.mySmoke = Emitter(Obj("smoke", g, 0, 4, 0));
	}

	static void Laser(GameObject g) {
		Body(g, 100f, false).isKinematic = true;
		// The box stands from y 0 to 4. The head and its beam sit above it at y 5, and the laser
		// sound plays from there.
		Box(g, new Vector3(0, 2, 0), new Vector3(3, 4, 3), false);
		Sphere(Obj("range", g, 0, 0, 0, null, Triggers), 80f, true);
		EnemyLaserLogic l = g.AddComponent<EnemyLaserLogic>();
		l.myShootFrom = Obj("head", g, 0, 5, 0).transform;
		l.myLaser = Obj("beam", l.myShootFrom.gameObject, 0, 0, 0).transform;
		l.myAudio = l.myShootFrom.gameObject.AddComponent<AudioSource>();
		l.myAudio.clip = Clip("laser");
	}

	static void Shell(GameObject g, string tag, float mass, float radius, bool enemy) {
		g.tag = tag;
		g.layer = Shots;
		// No gravity: shells fly straight.
		Body(g, mass, false);
		g.AddComponent<AudioSource>().clip = Clip("shell_hit");
		projectileAI p = g.AddComponent<projectileAI>();
		p.myT = g.transform;
		p.myCollider = Sphere(g, radius, enemy); // enemy shells start as triggers (projectileAI.Start)
	}

	static void Pad(GameObject g) {
		g.tag = "Respawn";
		g.layer = Triggers;
		// The trigger box spans y 0 to 4. The icon floats at y 6 above it.
		Box(g, new Vector3(0, 2, 0), new Vector3(10, 4, 10), true);
		HealthPadLogic h = g.AddComponent<HealthPadLogic>();
		h.myIcon = Obj("icon", g, 0, 6, 0);
		h.myParticles = Emitter(Obj("particles", g, 0, 0, 0));
		Obj("ring", g, 0, 0, 0).AddComponent<baseRings>();
	}

	static void Package(GameObject g) {
		g.tag = "Package";
		g.layer = Triggers;
		// A trigger sphere of radius 2 on layer 2.
		Sphere(g, 2f, true);
		g.AddComponent<spriteMaker>().uvLocation = new Vector4(0, 0, 64, 64);
	}

	static void Pickup(GameObject g, string tag) {
		g.tag = tag;
		g.layer = Triggers;
		// A 3-unit trigger cube centred on the pickup.
		Box(g, Vector3.zero, new Vector3(3, 3, 3), true);
		g.AddComponent<powerup_spin>();
	}

	// A bomb starts as a trigger and is made solid by ignoreMe when an enemy drops it; a mine in the
	// scene is solid, so it can be shot as well as driven into.
	static void Mine(GameObject g, bool trigger) {
		g.tag = "enemyMine";
		g.layer = Enemies;
		proximityMine m = g.AddComponent<proximityMine>();
		m.myT = g.transform;
		// The same 2 by 3 by 2 box serves the scene mine and the dropped bomb; only the trigger
		// flag differs.
		m.myCollider = Box(g, Vector3.zero, new Vector3(2, 3, 2), trigger);
	}

	/// <summary>
	/// Sets the local position, which is the world position when there is no parent. The layer is
	/// the explicit one when 0 or more, otherwise the parent's, otherwise 0. For example, hunt
	/// under an enemy tank gets 2, and shootFrom gets 11.
	/// </summary>
	static GameObject Obj(string name, GameObject parent, float x, float y, float z, string tag = null, int layer = -1) {
		GameObject g = new GameObject(name);
		if (parent != null) g.transform.parent = parent.transform;
		g.transform.localPosition = new Vector3(x, y, z);
		if (tag != null) g.tag = tag;
		g.layer = layer >= 0 ? layer : parent != null ? parent.layer : 0;
		return g;
	}

	static Rigidbody Body(GameObject g, float mass, bool gravity) {
		Rigidbody rb = g.AddComponent<Rigidbody>();
		rb.mass = mass;
		rb.useGravity = gravity;
		return rb;
	}

	static BoxCollider Box(GameObject g, Vector3 center, Vector3 size, bool trigger) {
		BoxCollider c = g.AddComponent<BoxCollider>();
		c.center = center;
		c.size = size;
		c.isTrigger = trigger;
		return c;
	}

	static SphereCollider Sphere(GameObject g, float radius, bool trigger) {
		SphereCollider c = g.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = trigger;
		return c;
	}

	static ParticleEmitter Emitter(GameObject g) { return g.AddComponent<ParticleEmitter>(); }

	static Texture2D Tex(string name) {
		// A blank 4 by 4 texture whose name identifies it.
		Texture2D t = new Texture2D(4, 4);
		t.name = name;
		return t;
	}

	/// <summary>
	/// Zero-based names: Texs("flag", 2) gives flag0 and flag1.
	/// </summary>
	static Texture2D[] Texs(string name, int n) {
		Texture2D[] a = new Texture2D[n];
		for (int i = 0; i < n; i++) a[i] = Tex(name + i);
		return a;
	}

	static AudioClip Clip(string name) {
		AudioClip c = new AudioClip();
		c.name = name;
		return c;
	}
}
