using System;
using System.Linq;
using UnityEngine;
using Xunit;

// Arena play, pause, the HUD, the campaign, results, re-sent scores, Twitter and the gamepad, played from the first
// scene as a player would, on the example's levels (the road along x = 0 from the pads at z -200/-180: ammo, rockets,
// five packages, a mine, the campaign exit).
public class PlayTests
{
	// A new run of the program with the given stored settings, a seed; full: the state behind a valid licence.
	static void Begin(Action prefs = null, bool full = false)
	{
		// Prefs are cleared first and the seed is set before Play.Start with fresh: false, so
		// settings written by the prefs action survive into the run.
		Host.Reset(clearPrefs: true);
		prefs?.Invoke();
		UnityEngine.Random.seed = 8;
		lastHeading = 0;
		Play.Start(fresh: false);
		// Set after Start because Start puts the game's statics back to their initial values,
		// which would undo an earlier assignment.
		if (full) GameManager.demo = false;
	}

	static string Screen => Host.Show();
	static void Shows(params string[] parts) { string screen = Screen; foreach (string p in parts) Assert.Contains(p, screen); }
	static void Hold(string key, float seconds) { Host.SetKey(key, true); Host.Run(seconds); Host.SetKey(key, false); }
	static void Hold(string axis, float value, float seconds) { Host.SetAxis(axis, value); Host.Run(seconds); Host.SetAxis(axis, 0); }
	static Transform Tank => GameLogic.instance.myMainTank;

	static void Setup(bool score = false, params string[] pages)
	{
		// The game may open on the _Demo screen, which has to be passed before START exists.
		if (Application.loadedLevelName == "_Demo") Play.Click("Play the Demo");
		Play.Click("START");
		if (score) Play.Click("Mode", 0.2f);
		Play.Click("NEXT");
		// Each extra page is clicked with a 0.2 s run, so a name repeated in pages is pressed that
		// many times.
		foreach (string p in pages) Play.Click(p, 0.2f);
		Play.Click("NEXT");
	}

	// Menu to the level and through its countdown; returns the screen at the countdown.
	static string ToLevel(string thumb = "valley_thumb_1", bool score = false, params string[] pages)
	{
		Setup(score, pages);
		// A null thumb skips the thumbnail click, for menu paths such as ToBunker that reach a
		// level without one.
		if (thumb != null) Play.Click(thumb);
		string countdown = Countdown();
		// The countdown screen is taken first; play only starts once runGameLogic turns on.
		Until(() => GameLogic.instance.runGameLogic, 5);
		return countdown;
	}

	static string Countdown()
	{
		// GameLogic.instance is tested first because the level's logic object may not exist yet
		// while the scene is loading.
		Until(() => GameLogic.instance && GameLogic.instance.messageBox.active, 8);
		return Screen;
	}

	static void Until(Func<bool> done, float seconds)
	{
		// The budget is seconds × 60 frames, so Until(done, 5) runs at most 300 frames. done is
		// checked before each frame and once more after the loop.
		for (int n = 0; n < seconds * 60 && !done(); n++) Host.Frame();
		if (!done()) Assert.Fail("not within " + seconds + " s\n" + Screen);
	}

	/// <summary>
	/// Maps b − a into [−180, 180). For a = 350, b = 10: −340 % 360 = −340 in C#, plus 540 gives
	/// 200, % 360 gives 200, minus 180 gives 20.
	/// </summary>
	static float Delta(float a, float b) => ((b - a) % 360 + 540) % 360 - 180;
	/// <summary>
	/// Atan2(dx, dz) is the yaw toward p measured like eulerAngles.y. The result is the turn still
	/// needed: positive to the right, negative to the left.
	/// </summary>
	static float Bearing(Vector3 p) => Delta(Tank.eulerAngles.y, Mathf.Atan2(p.x - Tank.position.x, p.z - Tank.position.z) * Mathf.Rad2Deg);

	// Sets the mouse to turn toward p (damped as it nears) and drives when facing it; the caller runs the frame.
	static float lastHeading;
	static float Steer(Vector3 p, bool drive)
	{
		// rate is the heading change since the last call, times 60 to get degrees per second at
		// one call per frame.
		float rate = Delta(lastHeading, Tank.eulerAngles.y) * 60, e = Bearing(p);
		lastHeading = Tank.eulerAngles.y;
		// Subtracting rate damps the turn. With e = 30 and rate = 0 the input is 3, clamped to 1.
		// With e = 5 and rate = 40 it is −3.5, clamped to −1, which counter-steers before the tank
		// overshoots.
		Host.SetAxis("Mouse X", Mathf.Clamp((e - rate) / 10, -1, 1));
		// Throttle is on only when within 10° of the target and while the speed is still below the
		// remaining distance, so the tank coasts as it closes in.
		Host.SetAxis("Vertical", drive && Mathf.Abs(e) < 10 && Tank.rigidbody.velocity.magnitude < Vector3.Distance(p, Tank.position) ? 1 : 0);
		return Mathf.Abs(e);
	}

	static void SteerUntil(Func<bool> done, Func<Vector3> to, float seconds)
	{
		// Steer returns an absolute value, so the < 0 test is never true. It only makes Steer run
		// on every frame, leaving done as the only exit.
		Until(() => done() || Steer(to(), true) < 0, seconds);
		Release();
	}

	static void Release()
	{
		// Host input stays set between frames, so anything a helper pressed would otherwise carry
		// into the next step.
		foreach (string key in new[] { "Mouse0", "Mouse1" }) Host.SetKey(key, false);
		foreach (string axis in new[] { "Vertical", "Mouse X" }) Host.SetAxis(axis, 0);
	}

	// Drives ahead along the road until done, firing at an enemy tank that comes within 60 ahead.
	static void DriveAhead(Func<bool> done, float seconds, bool fire = false)
	{
		// The throttle is held and no steering is set, so the tank keeps the heading it had.
		Host.SetAxis("Vertical", 1);
		Until(() =>
		{
			Transform e = GameObject.FindGameObjectsWithTag("enemyTank").Select(g => g.transform).OrderBy(t => Vector3.Distance(t.position, Tank.position)).FirstOrDefault();
			// 99 stands for no target: it is above both firing limits, so neither button is held
			// when no enemy tank is within 60.
			float b = e && Vector3.Distance(e.position, Tank.position) < 60 ? Mathf.Abs(Bearing(e.position)) : 99;
			Host.SetKey("Mouse1", fire && b < 40);
			// Mouse1 is held within 40° of the nearest enemy and Mouse0 only within 15°.
			Host.SetKey("Mouse0", fire && b < 15);
			return done();
		}, seconds);
		Release();
	}

	// Ahead, then back to a package missed on the way (one touched in the same step as another trigger,
	// such as an enemy's range, is not taken).
	static void TakeEveryPackage()
	{
		DriveAhead(() => GameManager.numPackages == 0 || Tank.position.z > 130, 20, true);
		// Runs only when a package is left: FindWithTag picks any remaining Package, and the ||
		// stops it being called once the count reaches 0.
		SteerUntil(() => GameManager.numPackages == 0, () => GameObject.FindWithTag("Package").transform.position, 30);
	}

	static void WinArena()
	{
		// Waits for the game to end and load _Title, which the tests expect once every package is
		// taken.
		DriveAhead(() => Application.loadedLevelName == "_Title", 30);
		Host.Run(0.5f);
	}

	[Fact]
	public void ArenaPlay_PickupsShotsAnEnemyTankAndEveryPackageEndTheGameWithItsResults()
	{
		Begin(() => PlayerPrefs.SetFloat("bt_0_1", 42.5f));
		Assert.Contains("text: Your Best Time To Beat\\n42.5 sec\\nStart in 3...", ToLevel());
		Assert.Contains(Mathf.Round(Tank.position.z), new[] { -200f, -180f }); // on a pad
		Hold("Mouse0", 0.5f);
		// The player starts with 30 shells, so shot counts the shells fired by the 0.5 s hold.
		int shot = 30 - GameManager.playerAmmo, ammo = 0, rockets = 0, packages = 5;
		Assert.InRange(shot, 2, 3);
		Assert.Contains($"label: {GameManager.playerAmmo:000}\n", Screen);
		DriveAhead(() =>
		{
			// Maxima are kept because the counts rise at pickups and then fall as the tank fires
			// on the enemy.
			ammo = Math.Max(ammo, GameManager.playerAmmo);
			rockets = Math.Max(rockets, GameManager.playerRockets);
			// At most one package is taken between checks: a jump of two would fail here.
			Assert.InRange(GameManager.numPackages, packages - 1, packages);
			packages = GameManager.numPackages;
			return GameManager.gameOver;
		}, 30, true);
		// The ammo pickup adds 8 shells to what was left: 30 − shot + 8.
		Assert.Equal(38 - shot, ammo);
		Assert.Equal(6, rockets);
		// Rockets peaked at 6 and end at 5, so exactly one was fired during the drive.
		Assert.Equal(5, GameManager.playerRockets);
		Assert.Equal(1, GameManager.killsTanks);
		Assert.Equal(5, GameManager.killsFlags);
		Assert.True(GameManager.playerHealth < 100 && !GameObject.Find("mine"), "the mine on the road hurts");
		Shows("texture: eog_normal_win");
		Host.Run(3.1f);
		Shows("scene: _Title", "label: CONGRATULATIONS! Arena Complete!", $"label: FINAL TIME.... {GameManager.gameTime:000.#}s",
			"ENEMY TANKS DESTROYED...01", "FLAGS COLLECTED.........05");
	}

	[Fact]
	public void LosingEveryLife_RespawnsDropsTheFlagsAndEndsWithTheNoLivesResult()
	{
		Begin();
		ToLevel(score: true);
		// Collects the z of each respawn to check that both pads are used.
		var pads = new System.Collections.Generic.HashSet<float>();
		for (int life = 3; life > 0; life--)
		{
			// Stands between the tower and the laser until the enemies take the life.
			DriveAhead(() => Tank.position.z > 45, 30);
			Until(() => !GameLogic.instance.myMainTankLogic.amVisible, 60);
			// Packages carried at death, counted before the respawn puts them back into play.
			int taken = GameLogic.instance.startPackages - GameManager.numPackages;
			Host.Run(2.1f);
			Assert.Equal(life - 1, GameManager.playerLives);
			if (life == 1) break;
			Assert.Contains("text: ReSpawn in 3...", Screen);
			Assert.Equal(5, GameManager.numPackages); // the taken ones are dropped where the tank died
			// Only the first death is checked for clones, because later deaths can pick up
			// packages that were already dropped.
			if (life == 3) Assert.Equal(taken, GameObject.FindGameObjectsWithTag("Package").Count(p => p.name == "Package(Clone)"));
			Until(() => GameLogic.instance.myMainTankLogic.canDrive, 4);
			Assert.True(Tank.position.z < -170, "back on a pad");
			pads.Add(Tank.position.z);
			Assert.Equal(100, GameManager.playerHealth);
			Shows(life == 3 ? "texture: tanks2" : "texture: tanks0", $"label: {GameManager.playerScore:00000000}\n");
		}
		Assert.Equal(2, pads.Count); // both pads are picked
		Assert.True(GameManager.gameOver);
		Shows("texture: eog_normal_nolives");
		Host.Run(3.1f);
		Shows("label: You Died, Game Over!", $"label: FINAL SCORE... {GameManager.playerScore:000000}");
	}

	[Fact]
	public void Escape_PausesTheGame_ContinueResumes_ExitGameReturnsToTheTitle()
	{
		Begin();
		ToLevel();
		DriveAhead(() => GameManager.gameTime > 1, 2);
		Host.PressKey("Escape");
		Assert.True(GameManager.paused && Time.timeScale == 0);
		float time = GameManager.gameTime, z = Tank.position.z;
		Host.Run(1);
		// While paused, neither the game clock nor the tank moves during a full second of frames.
		Assert.Equal((time, z), (GameManager.gameTime, Tank.position.z));
		string pause = Screen;
		Assert.Contains("texture: pause\nbutton: Continue\nbutton: Exit Game\n", pause);
		// The HUD's "of" label is absent, so the pause screen hides the HUD.
		Assert.DoesNotContain("label: of", pause);
		Play.Click("Continue");
		Assert.True(!GameManager.paused && Time.timeScale == 1 && GameManager.gameTime > time);
		Host.PressKey("Escape");
		Play.Click("Exit Game");
		Assert.Equal("_Title", Application.loadedLevelName);
		Assert.Equal(1f, Time.timeScale);
		Assert.Contains("button: START", Screen);
	}

	[Fact]
	public void Hud_ShowsPackagesAmmoRocketsHealthLivesTimeAndTheFps()
	{
		Begin(() => PlayerPrefs.SetInt("opt_fps", 1));
		ToLevel();
		Host.Run(0.6f);
		// The starting HUD shows 0 of 5 packages, 30 shells, 2 rockets, full health, 4 lives, a
		// zero clock and 60 fps.
		Shows("label: 00\nlabel: of\nlabel: 05\n", "label: 030\n", "label: 002\n", "texture: health10\ntexture: tanks4\nlabel: 00:00:00\n", "label: 60\n");
		DriveAhead(() => GameManager.numPackages == 4, 10);
		Host.Run(2);
		Shows("label: 01\nlabel: of\nlabel: 05\n", "label: 038\n", "label: 006\n", $"label: 00:00:{GameManager.gameTime:00}\n");
		// Turning the option off mid-game removes the fps label on the next frame.
		GameManager.opt_fps = false;
		Host.Frame();
		Assert.DoesNotContain("label: 60\n", Screen);
	}

	/// <summary>
	/// No thumbnail is clicked and "Level" is pressed three times; the campaign tests show this
	/// lands in _Level_Camp_01.
	/// </summary>
	static void ToBunker() => ToLevel(null, false, "Level", "Level", "Level");

	static void PlayCampaignLevel(string next)
	{
		int flags = GameManager.killsFlags;
		GameObject exit = GameObject.FindWithTag("exit");
		// The exit is solid until every package is taken, then it becomes a trigger the tank can
		// pass through.
		Assert.False(exit.collider.isTrigger);
		TakeEveryPackage();
		Assert.True(exit.collider.isTrigger);
		Assert.True(GameLogic.instance.exitSignOn.active && !GameLogic.instance.exitSignOff.active);
		Assert.Equal(flags + 5, GameManager.killsFlags);
		SteerUntil(() => GameLogic.instance.exited, () => exit.transform.position, 20);
		// A null next means no further scene is expected, as for the demo's last level and the
		// final level.
		if (next == null) return;
		Assert.Contains("Area Complete!", GameLogic.instance.messageText.text);
		Until(() => Application.loadedLevelName == next, 6);
	}

	[Fact]
	public void Campaign_TheExitOpensAndLeadsOnWithTheStats_TheDemoStopsAtTheThird()
	{
		Begin();
		ToBunker();
		Assert.Equal("_Level_Camp_01", Application.loadedLevelName);
		PlayCampaignLevel("_Level_Camp_02");
		float time = GameManager.gameTime;
		int ammo = GameManager.playerAmmo;
		Assert.Contains("text: Start in 3...", Countdown());
		// The next level keeps the stats: flags stay at 5, ammo is unchanged and the clock is not
		// reset.
		Assert.Equal(5, GameManager.killsFlags);
		Assert.Equal(ammo, GameManager.playerAmmo);
		Assert.True(GameManager.gameTime >= time);
		Until(() => GameLogic.instance.runGameLogic, 4);
		PlayCampaignLevel(null);
		Assert.Equal("Area Complete!\nPlease purchase the\nfull version to play\nthe final 3 areas.", GameLogic.instance.messageText.text);
		// The return to the title falls between 4.5 s and 5.1 s after the message.
		Host.Run(4.5f);
		Assert.Equal("_Level_Camp_02", Application.loadedLevelName);
		Host.Run(0.6f);
		Assert.Equal("_Title", Application.loadedLevelName);
	}

	[Fact]
	public void Campaign_InTheFullVersionTheLastExitWinsTheGame()
	{
		Begin(full: true);
		ToBunker();
		for (int level = 2; level <= 5; level++)
		{
			PlayCampaignLevel("_Level_Camp_0" + level);
			Until(() => GameLogic.instance.runGameLogic, 4);
		}
		PlayCampaignLevel(null);
		Host.Frame();
		Assert.True(GameManager.gameOver);
		Shows("texture: eog_campaign_win");
		Host.Run(3.1f);
		// 25 flags come from five campaign levels with 5 packages each.
		Shows("label: CONGRATULATIONS! Challenge Complete!", "ARENA.......All 5", "FLAGS COLLECTED.........25");
	}

	[Fact]
	public void ResultsInTheDemo_TheNameAndMenuRecordTheLocalTable_ThenTheDemoScreen()
	{
		Begin(() => PlayerPrefs.SetFloat("bt_0_1", 99f));
		ToLevel();
		WinArena();
		float time = GameManager.gameTime;
		Shows($"label: FINAL TIME.... {time:000.#}s", "label: You beat Your Best Time, Well done!", "FLAGS COLLECTED.........05",
			"button (disabled): Save Global Score");
		Assert.Equal(time, GameManager.instance.getResult("bt", 0, 1));
		Assert.True(Host.Type("boxLeftName", "Ann"));
		Play.Click("menu");
		// The new time goes into the first slot of the local table and the second slot stays
		// empty.
		Assert.Equal(new[] { time, 0f }, GameManager.instance.local_valley_time[..2]);
		Assert.Equal("Ann", GameManager.instance.local_valley_time_n[0]);
		Assert.Equal("Ann", PlayerPrefs.GetString("uname"));
		Assert.Equal("_Demo", Application.loadedLevelName);
	}

	[Fact]
	public void AfterTheDemosResults_PlayTheDemoOpensTheMenuAgain()
	{
		Begin();
		ToLevel();
		WinArena();
		Play.Click("menu");
		Play.Click("Play the Demo");
		Assert.Contains("button: START", Screen);
	}

	[Fact]
	public void ResultsInTheFullVersion_AFirstWinUnlocksTheNextArena_SaveGlobalScoreWithoutServerSavesLocally()
	{
		Begin(full: true);
		ToLevel();
		WinArena();
		Assert.Contains("label: You have unlocked ARENA 2!", Screen);
		Assert.Equal(1, PlayerPrefs.GetInt("valley_unlocked_2"));
		Host.Type("boxLeftName", "Bob");
		Play.Click("Save Global Score");
		Assert.Contains("label: Internet Problem, Saving Locally", Screen);
		string[] line = GameManager.savedScores.Split('\n')[0].Split('|');
		// A saved score is one line of 20 '|'-separated fields; the name is at index 6, as in
		// Saved.
		Assert.Equal(20, line.Length);
		Assert.Equal("Bob", line[6]);
		Assert.Equal(GameManager.savedScores, PlayerPrefs.GetString("savedScores"));
		Assert.Equal("Bob", PlayerPrefs.GetString("local_valley_time_n_0"));
		Host.Run(3);
		// Back in the menu: the new arena is open, and a second game's time starts from 0.
		Setup();
		Assert.Contains("button: valley_thumb_2\n", Screen);
		// The 7 s run after the thumbnail click lets the countdown appear before gameTime is read.
		Play.Click("valley_thumb_1", 7);
		Assert.InRange(GameManager.gameTime, 0f, 0.1f);
		Assert.Contains("label: 00:00:00\n", Countdown());
	}

	/// <summary>
	/// The same 20-field layout as a game's local save, with the name Ann at index 6 and a trailing
	/// newline.
	/// </summary>
	const string Saved = "1-2-3|0|1|0|12.5|5|Ann|0|3|WindowsPlayer|Windows|1|900|50|1|0|0|0|6|3\n";

	[Fact]
	public void SavedScores_AreKeptWhenNoServerAnswersOnTheNextMenuVisit()
	{
		Begin(() => PlayerPrefs.SetString("savedScores", Saved));
		Assert.True(GameManager.savedScoresAvailable);
		Play.Click("Play the Demo");
		Host.Run(2);
		// Without a server the flag goes off, but the stored line is kept for a later start.
		Assert.False(GameManager.savedScoresAvailable); // given up until the next start
		Assert.Equal(Saved, PlayerPrefs.GetString("savedScores"));
		// Play.Start restores the statics and the game reads savedScores from prefs again.
		Play.Start(fresh: false);
		Assert.Equal(Saved, GameManager.savedScores);
		Assert.True(GameManager.savedScoresAvailable);
	}

	[Fact]
	public void ALocalSaveAfterAMenuVisitWithoutServer_KeepsTheEarlierSavedScores()
	{
		Begin(() => PlayerPrefs.SetString("savedScores", Saved), full: true);
		ToLevel();
		WinArena();
		Play.Click("Save Global Score");
		Assert.StartsWith(Saved, PlayerPrefs.GetString("savedScores"));
		// Three parts: the earlier line, the new line and the empty string after the final
		// newline.
		Assert.Equal(3, PlayerPrefs.GetString("savedScores").Split('\n').Length);
	}

	[Fact]
	public void AStartTweetWithoutServer_DoesNotStopTheGameStarting()
	{
		Begin(() => { PlayerPrefs.SetInt("twitter_enabled", 1); PlayerPrefs.SetInt("twitter_message_start", 1); });
		ToLevel();
		DriveAhead(() => GameManager.numPackages == 4, 10);
		Assert.DoesNotContain(Host.Log, l => l.Contains("Exception"));
	}

	static void ToLevelWithGamepad()
	{
		Begin();
		Play.Click("Play the Demo");
		Play.Click("SET-UP");
		Play.Click("Input", 0.2f);
		Assert.Contains("label: Gamepad\n", Screen);
		Play.Click("back");
		// One click on Input switches to Gamepad, and opt_input is 1 after leaving the set-up
		// page.
		Assert.Equal(1, PlayerPrefs.GetInt("opt_input"));
		ToLevel();
	}

	[Fact]
	public void Gamepad_SticksDriveAndTurn_ButtonsFireShellsAndRocketsAndSwitchTheCamera()
	{
		ToLevelWithGamepad();
		float z = Tank.position.z;
		Hold("Joy Left Y", 1, 1);
		Assert.True(Tank.position.z > z + 5);
		Hold("Joy Right X", 1, 0.3f);
		Assert.InRange(Tank.eulerAngles.y, 20, 180);
		Hold("JoystickButton0", 0.3f);
		// 0.3 s of button 0 fires one to three of the 30 shells.
		Assert.InRange(GameManager.playerAmmo, 27, 29);
		Host.PressKey("JoystickButton1");
		// The level starts with 2 rockets, so one press of button 1 fires one.
		Assert.Equal(1, GameManager.playerRockets);
		Host.PressKey("JoystickButton3");
		Assert.True(GameLogic.instance.myMainTankLogic.amFP);
	}

	[Fact]
	public void Gamepad_PausePausesAndContinues()
	{
		ToLevelWithGamepad();
		Host.PressKey("JoystickButton7");
		Assert.True(GameManager.paused);
		Assert.Contains("button: Fire to Exit Game", Screen);
		Host.Frame();
		Host.PressKey("JoystickButton7");
		Assert.False(GameManager.paused);
	}

	[Fact]
	public void TheTestDiagnostic_PrintsThePadsSticksAndButtons()
	{
		// Runs GamepadController's static initializer again so its statics start from their
		// initial values for this bare scene.
		typeof(GamepadController).TypeInitializer.Invoke(null, null);
		Host.Reset(clearPrefs: true);
		Host.RegisterScene("pad", () => new GameObject("pad").AddComponent<test>());
		Host.LoadScene("pad");
		Host.SetAxis("Joy Left X", 0.5f);
		Host.SetAxis("Joy Right Y", -1);
		Host.PressKey("JoystickButton4");
		// The log holds exactly these two lines, with the stick values formatted to one decimal
		// place.
		Assert.Equal(new[] { "Accelerating - 1", "(0.5, 0.0) :: (0.0, -1.0)" }, Host.Log);
	}

	[Fact]
	public void RunningOutOfAmmo_ShowsTheEmptyStateAndStopsFiring()
	{
		Begin();
		ToLevel();
		Host.SetKey("Mouse0", true);
		Until(() => GameManager.playerAmmo == 0, 10);
		// The ammo_low sound plays once, not on every frame spent near empty.
		Assert.Equal(1, Host.Sounds.Count(s => s == "ammo_low"));
		for (int n = 0; n < 60; n++)
		{
			Host.Frame();
			Assert.Contains("label: 000\ntexture: ammo1\n", Screen);
		}
		// 30 shots in total: holding fire after reaching 0 fires nothing more.
		Assert.Equal(30f, GameManager.playerShots);
	}

	[Fact]
	public void AShotBarrelHurtsTheTankNearIt_AndAHealingPadHealsIt()
	{
		Begin();
		ToLevel();
		DriveAhead(() => Tank.position.z > -115, 10);
		Host.Run(1);
		Transform barrel = GameObject.FindGameObjectsWithTag("obstacle").First(g => g.GetComponent<barrelExplode>()).transform;
		// The tank only turns, without driving, and fires when the barrel is within 2° ahead.
		Until(() => { Host.SetKey("Mouse0", Steer(barrel.position, false) < 2); return GameManager.killsBarrels == 1; }, 5);
		Release();
		int hurt = GameManager.playerHealth;
		Assert.InRange(hurt, 50, 65);
		// The HUD picks the health texture by tens, so 57 health shows health5.
		Assert.Contains($"texture: health{hurt / 10}\n", Screen);
		Vector3 pad = new Vector3(0, 1, -180);
		SteerUntil(() => Vector3.Distance(Tank.position, pad) < 3, () => pad, 20);
		int arrived = GameManager.playerHealth;
		Host.Sounds.Clear();
		// Two seconds at +1 per 0.3 s is about 6.7 steps, so 5 to 7 allows for where the timer
		// stood on arrival.
		Host.Run(2);
		Assert.InRange(GameManager.playerHealth, arrived + 5, arrived + 7); // +1 each 0.3 s
		Assert.Contains("health", Host.Sounds);
	}
}
