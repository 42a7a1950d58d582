/*
 * Drives the menus through Play and Host the way a player would. Each test restarts the program,
 * clicks buttons by their text and checks the drawn screen, the loaded scene, logged lines,
 * sounds, opened links and stored prefs. With no scores server reachable, the global score, rank
 * and clear-rank pages are checked for their offline messages. All the helpers work on the one
 * static Host, so each test depends on the restart at its top. The last test builds its own scene
 * of small scripts with Add and checks what each has done after set run times.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Start-up, the demo screen, the title, a new game, local and global scores, ranks, help, set-up and quit, played from
// the first scene as a player would, without a server; then the small scene scripts in a scene of their own.
public class MenuTests
{
	// A new run of the program (Play.Start puts the game's statics back) with a fixed random sequence.
	static void Start(bool fresh = true)
	{
		// Set before Play.Start, so that start-up draws from the same sequence as well.
		UnityEngine.Random.seed = 1;
		Play.Start(fresh);
	}

	static void Title(bool full = false)
	{
		Start();
		// Cleared after start-up has set it from the missing serial and before the title opens, so
		// the title and its menus act as the full version.
		if (full) GameManager.demo = false;
		Play.Click("Play the Demo");
	}

	static void Clicks(params string[] texts)
	{
		foreach (string t in texts) Play.Click(t);
	}

	// Presses a button, then draws a frame showing what the press did.
	static void Press(string text, int times = 1)
	{
		for (int i = 0; i < times; i++)
		{
			// Host.Click gives false when there is no button with that text to press, as for a
			// disabled one; the failure message then shows the whole screen.
			if (!Host.Click(text)) Assert.Fail("no button: " + text + "\n" + Host.Show());
			Host.Frame();
		}
	}

	static void Sees(params string[] lines)
	{
		string s = Play.Screen();
		// Each wanted line is wrapped in line breaks, so it must match a whole screen line; for
		// example, "label: Easy" does not match inside a longer label.
		foreach (string l in lines) Assert.True(s.Contains("\n" + l + "\n"), "missing: " + l + "\n" + s);
	}

	/// <summary>
	/// The score table rows, in drawing order, are the GUI entries drawn in the scoresfont style.
	/// </summary>
	static string[] Rows() => Host.Gui.Where(e => e.Style == "scoresfont").Select(e => e.Text).ToArray();

	[Fact]
	public void NoSerialStartsTheDemoScreen()
	{
		Start();
		Assert.True(GameManager.demo);
		Assert.Equal("_Demo", Application.loadedLevelName);
		// GameManager.instance converts to false when it is unset or destroyed, so this also
		// checks that a live manager came through to _Demo.
		Assert.True(GameManager.instance && GameManager.instance.music.isPlaying);
	}

	[Fact]
	public void DemoScreenWithoutServer()
	{
		Start();
		Sees("button: Play the Demo", "button: Register this Game", "button: Buy this game for $9.97");
		Play.Click("Buy this game for $9.97");
		// Buying opens exactly one link, plays the click sound and stays on the demo screen.
		Assert.StartsWith("http://games.publisher.example/", Assert.Single(Host.Urls));
		Assert.Contains("menu_click", Host.Sounds);
		Assert.Equal("_Demo", Application.loadedLevelName);
		Play.Click("Play the Demo");
		Assert.Equal("_Title", Application.loadedLevelName);

		// The register scene isn't registered with the host, so its load logs a failure and the
		// demo screen stays.
		Start();
		Play.Click("Register this Game");
		Assert.Contains(Host.Log, l => l.Contains("'_Register'") && l.Contains("couldn't be loaded"));
		Assert.Equal("_Demo", Application.loadedLevelName);
	}

	[Fact]
	public void TitleTurnsTheTankAndDrivesAMiniTankAcross()
	{
		Title();
		Assert.NotNull(GameObject.Find("menu_Striker"));
		Assert.Null(GameObject.Find("menu_Scorpion"));
		Transform pivot = GameObject.Find("TankPivot").transform, mini = GameObject.Find("MiniTank").transform;
		float y = pivot.eulerAngles.y;
		Host.Run(1);
		// The pivot turns about 40 degrees in one second; the difference is wrapped into 0 to 360,
		// so that a turn from 350 to 30 still gives (30 - 350 + 360) % 360 = 40.
		Assert.InRange((pivot.eulerAngles.y - y + 360) % 360, 39f, 41f);
		bool right = false, back = false, shown = false;
		// In at most 1200 frames the mini tank must pass x 12 going right and then x -12 coming
		// back, and some object with mini_ in its name must appear on the way.
		for (int i = 0; i < 20 * 60 && !back; i++)
		{
			Host.Frame();
			right |= mini.position.x > 12;
			back = right && mini.position.x < -12;
			shown |= Host.Objects("mini_") != "";
		}
		Assert.True(back && shown, Host.Objects("ini"));
		string s = Play.Screen();
		// With no server the new-version notice stays hidden, while the demo version line shows.
		Assert.DoesNotContain("New Version", s);
		Assert.Contains("Demo v" + GameManager.version, s);
	}

	[Fact]
	public void NewGameInTheDemo()
	{
		Title();
		Play.Click("START");
		Sees("label: SELECT GAME MODE AND CLICK NEXT", "label: Best Time");
		// One press of Mode switches from the Best Time mode 0 to mode 1, the score mode.
		Press("Mode");
		Assert.Equal(1, GameManager.opt_gameMode);
		Play.Click("BACK");
		Sees("button: START");
		Clicks("START", "NEXT");
		// These are the defaults of the settings page: Striker, Valley and Easy.
		Sees("label: Striker", "label: Valley", "label: Easy", "button: NEXT");
		Press("Tank");
		// The screen shows the button's line break as \n, while Host.Click below takes the real
		// text; a disabled button can't be pressed.
		Sees("button (disabled): NOT IN\\nDEMO");
		Assert.Contains(Host.Gui, e => e.Text == "Scorpion" && !e.Enabled);
		Assert.False(Host.Click("NOT IN\nDEMO"));
		// Three more presses carry the tank cycle on, and then Medium difficulty is not in the
		// demo either.
		Press("Tank", 3);
		Press("Diff");
		Sees("label: Medium", "button (disabled): NOT IN\\nDEMO");
		Press("Diff", 3);
		Play.Click("BACK");
		Sees("label: SELECT GAME MODE AND CLICK NEXT");
		Clicks("NEXT", "NEXT");
		Sees("button: valley_thumb_1", "button: valley_thumb_locked_5", "label: NOT IN\\nDEMO");
		Play.Click("BACK");
		Sees("label: SELECT GAME SETTINGS AND CLICK NEXT");
		// Still 99: opening the arena page and going back chose no arena.
		Assert.Equal(99, GameManager.opt_areaSelection);
		Play.Click("NEXT");
		Transform cam = GameObject.Find("Main Camera").transform;
		Press("valley_thumb_1");
		Host.Run(1);
		// one roll at its own rate, and one load after it
		Assert.InRange(cam.eulerAngles.x, 29f, 31f);
		// Another 5.2 s still leaves the title, and 0.2 s after that the level has loaded, so the
		// load falls between 6.2 and 6.4 s after the press.
		Host.Run(5.2f);
		Assert.Equal("_Title", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("_Level_Grass_01", Application.loadedLevelName);
		Assert.False(GameManager.campaignMode);
	}

	[Fact]
	public void FullVersionArenasShowWhatUnlocksThemAndTheBunkerStartsTheCampaign()
	{
		Title(full: true);
		// Unlocking ice arena 2 directly shows its thumbnail next to arena 1's, while the three
		// locked arenas show what unlocks each.
		GameManager.instance.ice_unlocked[2] = true;
		Clicks("START", "NEXT");
		Press("Level");
		Play.Click("NEXT");
		Sees("button: ice_thumb_1", "button: ice_thumb_2", "label: REQUIRES\\nIce\\nARENA 2\\nEASY",
			"label: REQUIRES\\nIce\\nARENA 3\\nHARD", "label: REQUIRES\\nIce\\nARENA 4\\nHARD");
		Play.Click("BACK");
		// Two more Level presses after Ice reach The Bunker, and clicking NEXT seven times starts
		// it as the campaign.
		Press("Level", 2);
		Sees("label: The Bunker");
		Play.Click("NEXT", 7);
		Assert.True(GameManager.campaignMode);
		Assert.Equal("_Level_Camp_01", Application.loadedLevelName);
	}

	[Fact]
	public void LocalScoresListTheTableInOrder()
	{
		Title(full: true);
		// Results stored under area 2, tank 1 and difficulty 3 show in the rows as Arena 2,
		// Scorpion and Hard; Cy's run is mode 0, so its time 42 + 0.5 is listed.
		GameManager.opt_areaSelection = 2;
		GameManager.opt_tankSelection = 1;
		GameManager.opt_gameDifficulty = 3;
		foreach (var (name, mode, score) in new[] { ("Ann", 1, 300), ("Bob", 1, 500), ("Cy", 0, 42) })
		{
			GameManager.uname = name;
			GameManager.opt_gameMode = mode;
			GameManager.playerScore = score;
			GameManager.gameTime = score + 0.5f;
			GameManager.shouldSaveScore = true;
			GameManager.instance.updateLocalScores();
		}
		GameManager.opt_areaSelection = 99;
		Play.Click("Local SCORES");
		string[] rows = Rows();
		// The page opens on the time table, where Cy's 42.5 is followed by empty places shown as
		// -; Time switches to the score table, with Bob's 500 above Ann's 300.
		Assert.Matches(@"^  1 Cy +Valley Arena 2 +Scorpion +Hard +42\.5$", rows[0]);
		Assert.StartsWith("  2 -", rows[1]);
		Press("Time");
		rows = Rows();
		Assert.Matches("^  1 Bob .* 500$", rows[0]);
		Assert.Matches("^  2 Ann .* 300$", rows[1]);
		Assert.StartsWith("  3 -", rows[2]);
		Assert.DoesNotContain("not saved between sessions", Play.Screen());
		Play.Click("back");
		Sees("button: START");
	}

	[Fact]
	public void GlobalScoresWithoutServer()
	{
		Title();
		Play.Click("Global SCORES");
		// Without a server the page says it can't connect, and both the > and All buttons are
		// disabled.
		Sees("label:    Unable to connect to the scores server", "button (disabled): >", "button (disabled): All");
		Play.Click("back");
		Sees("button: START");
	}

	[Fact]
	public void RanksWithoutServer()
	{
		Title();
		Play.Click("ranks");
		// The demo also says ranks aren't available, and CLEAR RANKS is disabled.
		Sees("label: Unable to connect to the server!", "button (disabled): CLEAR RANKS", "label: ranks not available in demo");
		Play.Click("back");
		Sees("button: START");
	}

	[Fact]
	public void HelpPagesGoForthAndBack()
	{
		Title();
		Play.Click("help");
		// There are four pages, with < disabled on the first and > on the last; leaving and
		// reopening help starts again at page 1.
		Sees("texture: help_1", "button (disabled): <", "button: >");
		for (int p = 2; p <= 4; p++)
		{
			Press(">");
			Sees("texture: help_" + p);
		}
		Sees("button (disabled): >", "button: <");
		Press("<");
		Sees("texture: help_3");
		Clicks("BACK", "help");
		Sees("texture: help_1");
	}

	[Fact]
	public void SetUpIsStoredAndHoldsAfterARestart()
	{
		Title();
		Play.Click("SET-UP");
		// One Sound press reaches No Sound, which stops the music checked below.
		Press("Sound");
		// Two Visuals presses reach Low Quality, where shadows are N/A and their button is
		// disabled; two more reach Awesome.
		Press("Visuals", 2);
		Sees("label: Low Quality", "label: N/A", "button (disabled): Shadows");
		Press("Visuals", 2);
		Press("Shadows");
		Press("turning");
		Press("Input");
		Sees("label: No Sound", "label: Awesome", "label: Shadows Off", "label: faster", "label: Gamepad");
		Assert.False(GameManager.instance.music.isPlaying);
		// The twitter settings are switched ON and set to best time, and a name and password are
		// typed into their fields; Host.Type gives true when it finds the field.
		Press("twitter");
		Press("ON");
		Press("best time");
		Assert.True(Host.Type("name", "bob") && Host.Type("pass", "secret"));
		Press("back");
		Press("Gampad");
		Sees("texture: gamepad_frame");
		Press("back");
		Play.Click("back");
		// Leaving the set-up has stored pad_FB, since the -1 default would show otherwise.
		Assert.Equal(0, PlayerPrefs.GetInt("pad_FB", -1));

		// fresh: false restarts without clearing prefs, so every choice above must come back from
		// storage.
		Start(fresh: false);
		// The Awesome setting is held as QualityLevel.Fantastic.
		Assert.Equal(QualityLevel.Fantastic, QualitySettings.currentLevel);
		Assert.False(GameManager.instance.music.isPlaying);
		Clicks("Play the Demo", "SET-UP");
		Sees("label: No Sound", "label: Awesome", "label: Shadows Off", "label: faster", "label: Gamepad");
		Press("twitter");
		// The name comes back as typed and the password masked, six stars for the six letters of
		// secret.
		Sees("field name: bob", "field pass: ******");
		Assert.Equal(new[] { "Yes", "Yes", "No", "No", "No" }, Host.Gui.Where(e => e.Style == "boxLeft").Select(e => e.Text));
	}

	[Fact]
	public void QuitAsksFirst()
	{
		Title();
		Play.Click("QUIT");
		// NO returns to the title without quitting, and SET-UP still opens after it; QUIT and then
		// YES ends the program.
		Assert.Contains("Are you sure you wish to quit", Play.Screen());
		Play.Click("NO");
		Sees("button: START");
		Assert.False(Host.Quit);
		Play.Click("SET-UP");
		Sees("texture: setup_frame");
		Clicks("back", "QUIT");
		Assert.True(Host.Click("YES"));
		Assert.True(Host.Quit);
	}

	// Branches the menus rest on, taken another way than the tests above take them.

	[Fact]
	public void ALockedArenaCannotBeStarted()
	{
		Title();
		Clicks("START", "NEXT", "NEXT");
		// Host.Click still finds the locked thumbnail, but pressing it starts nothing: three
		// seconds later no arena is chosen, the scene is unchanged and the arena page still shows.
		Assert.True(Host.Click("valley_thumb_locked_2"));
		Host.Run(3);
		Assert.Equal(99, GameManager.opt_areaSelection);
		Assert.Equal("_Title", Application.loadedLevelName);
		Sees("button: valley_thumb_1");
	}

	[Fact]
	public void TheDemoScreenStartsOnlyOneFade()
	{
		Start();
		// Both buttons are pressed before any frame runs; only the first takes effect, so the
		// title loads and no _Register load is ever tried.
		Assert.True(Host.Click("Play the Demo") && Host.Click("Register this Game"));
		Host.Run(1);
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.DoesNotContain(Host.Log, l => l.Contains("_Register"));
	}

	[Fact]
	public void PracticeHasNoCampaignAndTheFullVersionTakesAnyTank()
	{
		Title(full: true);
		Clicks("START", "NEXT");
		// In the full version Scorpion is a plain choice.
		Press("Tank");
		Press("Diff", 3);
		// With Practice reached by three Diff presses, three Level presses show a disabled N/A
		// button in place of the campaign; one more Level press and NEXT lead to the valley
		// arenas.
		Press("Level", 3);
		Sees("label: Scorpion", "label: Practice", "button (disabled): N/A");
		Press("Level");
		Play.Click("NEXT");
		Sees("button: valley_thumb_1");
	}

	[Fact]
	public void ClearRanksWithoutServerReportsTheProblemAndNoGoesBack()
	{
		Title(full: true);
		// In the full version CLEAR RANKS is enabled even without a server: NO returns to the
		// ranks page, and YES shows a retry prompt.
		Clicks("ranks", "CLEAR RANKS");
		Play.Click("NO");
		Sees("label: Unable to connect to the server!", "button: CLEAR RANKS");
		Clicks("CLEAR RANKS", "YES");
		Sees("label: Internet Connection Problem\\nTry again?");
	}

	// The small scene scripts in a scene of their own (the first scene's GameManager stays loaded).
	class FogProbe : MonoBehaviour { public bool fog = true; void OnPreRender() => fog = RenderSettings.fog; }

	/// <summary>
	/// Creates a GameObject at (x, y, 0) holding one component; the shard and the barrier share x
	/// -50 so that the shard's path along z meets the barrier, while the other objects stand apart.
	/// </summary>
	static T Add<T>(string name, float x = 0, float y = 0) where T : Component
	{
		var g = new GameObject(name);
		g.transform.position = new Vector3(x, y, 0);
		return g.AddComponent<T>();
	}

	[Fact]
	public void SceneScriptsDoWhatTheirCodeSays()
	{
		Start();
		Transform spin = null, ring = null, barrier = null, kept = null;
		cubemanager cube = null;
		Rigidbody vel = null, shard = null;
		TimedObjectDestructor timed = null;
		LinkedSpriteManager sm = null;
		spriteMaker sprite = null;
		GUITexture button = null;
		Camera cam = null;
		// Registered before the scene loads, for the example script to place as Item(Clone).
		GameObject item = Host.Prefab("Item", g => { });
		// The builder only runs at LoadScene, and it fills the locals that the checks below use.
		Host.RegisterScene("Scripts", () =>
		{
			spin = Add<powerup_spin>("Spin").transform;
			ring = Add<baseRings>("Ring", 0, 1).transform;
			cube = Add<cubemanager>("Cube");
			Add<testme>("TestMe").cm = cube;
			vel = Add<Rigidbody>("Vel", 50);
			vel.useGravity = false;
			vel.gameObject.AddComponent<__TestVel>();
			barrier = Add<BoxCollider>("Barrier", -50).transform;
			barrier.localScale = new Vector3(4, 0.25f, 1);
			barrier.gameObject.AddComponent<Barrier>().myT = barrier;
			shard = Add<Rigidbody>("Shard", -50);
			shard.useGravity = false;
			shard.gameObject.AddComponent<SphereCollider>().radius = 0.1f;
			// Destroyed 0.5 s in, after its boom has played; detachChildren lets Kept outlive it
			// with no parent.
			timed = Add<AudioSource>("Timed", 100).gameObject.AddComponent<TimedObjectDestructor>();
			timed.audio.clip = new AudioClip { name = "boom" };
			timed.timeOut = 0.5f;
			timed.detachChildren = true;
			kept = new GameObject("Kept").transform;
			kept.parent = timed.transform;
			Add<soundController>("Zap").gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "zap" };
			sm = Add<LinkedSpriteManager>("_GameLogic");
			sprite = Add<spriteMaker>("Sprite");
			// The 1.7 of uvLocation comes out as 1 in the sprite's pixelRect, and the other values
			// come through as given.
			sprite.uvLocation = new Vector4(1.7f, 2, 3, 4);
			// Positioned at 0.5, 0.5 with a 20 by 20 inset centred on it, which is where the mouse
			// at 512, 384 lands later.
			button = Add<GUITexture>("QuitButton", 0.5f, 0.5f);
			button.pixelInset = new Rect(-10, -10, 20, 20);
			var states = button.gameObject.AddComponent<ButtonStates>();
			states.normal = button.texture = new Texture2D(4, 4) { name = "quit" };
			states.over = new Texture2D(4, 4) { name = "quit_over" };
			button.gameObject.AddComponent<QuitButtonTwo>();
			Add<GUIText>("Text").gameObject.AddComponent<TextColor>().col = Color.red;
			cam = Add<Camera>("MapCam");
			cam.gameObject.AddComponent<FogOff>();
			cam.gameObject.AddComponent<FogProbe>();
			cam.gameObject.AddComponent<mapCamera>().mapRT = new RenderTexture(8, 8, 16);
			cam.gameObject.AddComponent<mapCameraCampaign>().alpha = new Texture2D(4, 4);
			Add<example>("Example").item = item.transform;
			Add<lookAtCamera>("Look", 7);
		});
		Host.LoadScene("Scripts");
		// Switched off after the scene has loaded; the checks expect the probe to have seen fog
		// off while the map camera rendered, and fog to be on again afterwards.
		RenderSettings.fog = false;
		// After one second of frames the checks read per-second rates: the spin has turned 80
		// degrees, the ring has risen to about 3 with its scale near 4.4, the cube's rate is near
		// 1, and Vel has moved about 10 along z.
		Host.Run(1);

		Assert.InRange(spin.eulerAngles.y, 79f, 81f);
		Assert.InRange(ring.position.y, 2.9f, 3.1f);
		Assert.InRange(ring.localScale.y, 4.3f, 4.5f);
		Assert.InRange(cube.rate, 0.95f, 1.05f);
		Assert.InRange(cube.transform.eulerAngles.y, 0.3f, 0.7f);
		float still = GameObject.Find("TestMe").transform.eulerAngles.y;
		// TestMe's own rotation stays at 0, which can read near either end of the 0 to 360 range.
		Assert.True(still < 0.01f || still > 359.99f);
		Assert.InRange(vel.position.z, 9.5f, 10.5f);
		// A destroyed object converts to false, as Unity objects do.
		Assert.False(timed.gameObject);
		Assert.True(kept && kept.parent == null);
		Assert.Contains("boom", Host.Sounds);
		Assert.Contains("zap", Host.Sounds);
		// The sprite is 6 by 6, billboarded and owned by the sprite's object.
		Sprite sp = Assert.Single(sm.sprites);
		Assert.True(sp.client == sprite.gameObject && sp.width == 6 && sp.height == 6 && sp.billboarded);
		Assert.Equal(new Rect(1, 2, 3, 4), sp.pixelRect);
		// kill removes the sprite from the manager at once and its object after a frame.
		sprite.SendMessage("kill");
		Host.Frame();
		Assert.Empty(sm.sprites);
		Assert.False(sprite.gameObject);
		Assert.Equal(Color.red, GameObject.Find("Text").guiText.material.color);
		Assert.False(cam.GetComponent<FogProbe>().fog);
		Assert.True(RenderSettings.fog);
		Assert.Equal(Vector3.zero, GameObject.Find("Item(Clone)").transform.position);
		Assert.Equal(new Vector3(7, 0, 0), GameObject.Find("Look").transform.position);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception")); // the map cameras drew with the materials their Awake made

		Host.Run(3); // the ring started again from its start once 7 above it
		Assert.True(ring.position.y < 2.5f && ring.localScale.y > 5f, ring.position + " " + ring.localScale);

		for (int hit = 0; hit < 3; hit++) // an untagged hit leaves the barrier, a shard shrinks it, the next destroys it
		{
			if (hit == 1) shard.tag = "playerShard";
			// Each pass restarts the shard 3 units before the barrier at 5 units a second, so one
			// second of frames carries it through.
			shard.position = new Vector3(-50, 0, -3);
			shard.velocity = new Vector3(0, 0, 5);
			Host.Run(1);
			// Untagged, the barrier keeps its 0.25; the tagged shard takes 0.1 off, leaving 0.15.
			if (hit < 2) Assert.InRange(barrier.localScale.y, 0.249f - 0.1f * hit, 0.251f - 0.1f * hit);
		}
		Assert.False(barrier);

		// Hovering shows the over texture, moving away restores the normal one, and pressing
		// Mouse0 while over the button quits.
		Host.SetMouse(512, 384);
		Host.Frame();
		Assert.Equal("quit_over", button.texture.name);
		Host.SetMouse(0, 0);
		Host.Frame();
		Assert.Equal("quit", button.texture.name);
		Host.SetMouse(512, 384);
		Host.PressKey("Mouse0");
		Assert.True(Host.Quit);
	}
}
