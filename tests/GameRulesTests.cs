/*
 * Checks GameManager's best-result and local-table rules, its start-up reading of stored settings,
 * the serial check and MenuGUI's saved-score line, each against a freshly reset host. Boot clears
 * the host and its prefs and lets a test store prefs before anything reads them. It then builds a
 * first scene holding one GameManager with a music source and returns that manager; the empty
 * _Demo and _Title scenes give the game's later scene changes a target. Finish sets the static
 * results of a run and asks for its local place. Parallel test runs are switched off for the
 * assembly because the tests share the static Host and GameManager state.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// The game's own rules (GameManager, the licence check, MenuGUI's local save line), run through
// the engine stand-in with a first scene that holds only a GameManager.
public class GameRulesTests
{
	// Empties everything, lets the test store prefs, then loads a first scene with a GameManager.
	static GameManager Boot(Action prefs = null)
	{
		Host.Reset(clearPrefs: true);
		// Prefs stored here are in place before the scene load below, so GameManager reads them at
		// start, which StoredSettingsAreReadBackAtStart relies on.
		prefs?.Invoke();
		GameManager gm = null;
		// The builder runs during LoadScene, and gm is only set from inside it.
		Host.RegisterScene("First", () =>
		{
			GameObject go = new GameObject("GameManager");
			gm = go.AddComponent<GameManager>();
			// The sound test reads music.isPlaying, so the manager gets a source with a clip to
			// play.
			gm.music = go.AddComponent<AudioSource>();
			gm.music.clip = new AudioClip { name = "music" };
		});
		Host.RegisterScene("_Demo", () => { });
		Host.RegisterScene("_Title", () => { });
		Host.LoadScene("First");
		return gm;
	}

	[Fact]
	public void BestTimeAndScoreAreBeatenOnlyByABetterValue()
	{
		GameManager gm = Boot();
		// Unset entries read as 9999.9 for a best time and 0 for a best score, so any real time or
		// score beats them.
		Assert.Equal(9999.9f, gm.getResult("bt", 0, 1));
		Assert.Equal(0f, gm.getResult("bs", 0, 1));
		// Only a strictly better time counts: 50 is taken, an equal 50 and a slower 60 are
		// refused, and 40 is taken.
		Assert.True(gm.setResult("bt", 0, 1, 50f));
		Assert.False(gm.setResult("bt", 0, 1, 50f));
		Assert.False(gm.setResult("bt", 0, 1, 60f));
		Assert.True(gm.setResult("bt", 0, 1, 40f));
		Assert.Equal(40f, gm.getResult("bt", 0, 1));
		// A different last argument reads a separate entry, which is still at its default.
		Assert.Equal(9999.9f, gm.getResult("bt", 0, 2));
		Assert.True(gm.setResult("bs", 0, 1, 100f));
		// For scores, higher is better: 90 is refused after 100, and 120 is taken.
		Assert.False(gm.setResult("bs", 0, 1, 90f));
		Assert.True(gm.setResult("bs", 0, 1, 120f));
		Assert.Equal(120f, gm.getResult("bs", 0, 1));
	}

	/// <summary>
	/// Sets the statics that updateLocalScores reads and returns its result: the 1-based place the
	/// run took, or 99 when it was not entered.
	/// </summary>
	static int Finish(GameManager gm, int mode, float time, int score)
	{
		GameManager.opt_gameMode = mode;
		GameManager.gameTime = time;
		GameManager.playerScore = score;
		GameManager.shouldSaveScore = true;
		return gm.updateLocalScores();
	}

	[Fact]
	public void LocalTablesKeepTheBestTenInOrder()
	{
		GameManager gm = Boot();
		GameManager.demo = false;
		// Level 1 selects the ice tables, and area 2 is stored with each entry in
		// local_ice_score_a.
		GameManager.opt_levelSelection = 1;
		GameManager.opt_areaSelection = 2;
		GameManager.uname = "Ann";
		// 100 takes first place, 300 then takes first and pushes 100 down, and 200 lands second,
		// leaving 300, 200, 100 and then empty zeros.
		Assert.Equal(1, Finish(gm, 1, 0f, 100));
		Assert.Equal(1, Finish(gm, 1, 0f, 300));
		Assert.Equal(2, Finish(gm, 1, 0f, 200));
		Assert.Equal(new[] { 300, 200, 100, 0 }, gm.local_ice_score[..4]);
		Assert.Equal("Ann", gm.local_ice_score_n[0]);
		Assert.Equal(2, gm.local_ice_score_a[0]);
		for (int i = 0; i < 8; i++)
		{
			Finish(gm, 1, 0f, 1000 + i);
		}
		// The eight scores 1000 to 1007 fill the table to its ten places with 1007 on top; 100
		// drops off, and 300 and 200 end the table.
		Assert.Equal(10, gm.local_ice_score.Length);
		Assert.Equal(1007, gm.local_ice_score[0]);
		Assert.Equal(200, gm.local_ice_score[9]);
		// 150 is below the lowest kept score of 200, so it gets 99, and the stored tenth entry
		// stays 200.
		Assert.Equal(99, Finish(gm, 1, 0f, 150));
		Assert.Equal(200, PlayerPrefs.GetInt("local_ice_score_9"));

		// Mode 0 ranks times lowest first: 50 is first, 30 goes above it, and 70 is third; the
		// empty zeros after them are not taken as better times.
		Assert.Equal(1, Finish(gm, 0, 50f, 0));
		Assert.Equal(1, Finish(gm, 0, 30f, 0));
		Assert.Equal(3, Finish(gm, 0, 70f, 0));
		Assert.Equal(new[] { 30f, 50f, 70f, 0f }, gm.local_ice_time[..4]);

		// Without shouldSaveScore nothing is entered, whatever the results.
		GameManager.shouldSaveScore = false;
		Assert.Equal(99, gm.updateLocalScores());
	}

	[Fact]
	public void TheDemoDoesNotStoreLocalScores()
	{
		GameManager gm = Boot();
		// With no serial stored, Boot leaves the game in the demo.
		Assert.True(GameManager.demo);
		GameManager.opt_levelSelection = 0;
		// The demo still places the score first in the in-memory valley table but writes nothing
		// to PlayerPrefs.
		Assert.Equal(1, Finish(gm, 1, 0f, 500));
		Assert.Equal(500, gm.local_valley_score[0]);
		Assert.Equal(-1, PlayerPrefs.GetInt("local_valley_score_0", -1));
	}

	[Fact]
	public void StoredSettingsAreReadBackAtStart()
	{
		GameManager gm = Boot(() =>
		{
			PlayerPrefs.SetInt("opt_sound", 1);
			PlayerPrefs.SetInt("opt_input", 1);
			PlayerPrefs.SetInt("opt_canShadow", 0);
			PlayerPrefs.SetInt("twitter_message_bt", 1);
			PlayerPrefs.SetInt("ice_unlocked_3", 1);
			PlayerPrefs.SetString("uname", "Ann");
			PlayerPrefs.SetString("savedScores", "1|2|3\n");
		});
		Assert.Equal(1, GameManager.opt_sound);
		Assert.Equal(1, GameManager.opt_input);
		Assert.False(GameManager.opt_canShadow);
		Assert.True(gm.twitter_message_bt);
		Assert.Equal("Ann", GameManager.uname);
		Assert.True(GameManager.savedScoresAvailable);
		Assert.True(gm.ice_unlocked[3]);
		Assert.False(gm.ice_unlocked[2]);
		// Arena 1 of each region is unlocked without any pref, while ice arena 2 stays locked
		// because only ice_unlocked_3 was stored.
		Assert.True(gm.valley_unlocked[1] && gm.ice_unlocked[1] && gm.desert_unlocked[1]);
		// One frame on, the demo moves to the _Demo scene.
		Host.Frame();
		Assert.Equal("_Demo", Application.loadedLevelName);
	}

	[Fact]
	public void SoundOptionSwitchesEffectsAndMusic()
	{
		GameManager gm = Boot();
		// Bit 0 of opt_sound enables effects and bit 1 enables music: 0 is silent, 1 gives
		// effects, 2 gives music and 3 gives both.
		bool[] sfx = { false, true, false, true };
		bool[] music = { false, false, true, true };
		for (int opt = 0; opt < 4; opt++)
		{
			GameManager.opt_sound = opt;
			gm.setSound();
			Assert.Equal(sfx[opt], gm.can_sfx());
			Assert.Equal(music[opt], gm.music.isPlaying);
		}
	}

	/// <summary>
	/// Empty, non-digit, overlong and dash-grouped serials are all refused, and the stored text is
	/// still copied unchanged into userid.
	/// </summary>
	[Theory]
	[InlineData("")]
	[InlineData("abc")]
	[InlineData("xxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxxx")]
	[InlineData("12-12-12-12-12-12-12-12-12-12-12-12-12-12-12-12")]
	public void AnInvalidSerialKeepsTheDemo(string serial)
	{
		Boot(() => PlayerPrefs.SetString("userid", serial));
		Assert.False(CheckHS.DoCheckHS());
		Assert.True(GameManager.demo);
		Assert.Equal(serial, GameManager.userid);
	}

	[Fact]
	public void ALocallySavedScoreHasTheFieldsItIsResentWith()
	{
		Boot();
		MenuGUI menu = null;
		// The prefab callback adds the MenuGUI, which the test keeps so it can call it directly.
		Host.Prefab("menu", go => menu = go.AddComponent<MenuGUI>());
		// Starting from empty text makes the new line the first one, which is split out below.
		GameManager.savedScores = string.Empty;
		GameManager.playerLives = 2;
		GameManager.opt_gameDifficulty = 3;
		menu.saveScoreLocally();
		string[] line = GameManager.savedScores.Split('\n')[0].Split('|');
		// The line has 20 fields split by '|': index 8 holds the lives, 10 the platform name and
		// 11 the difficulty set above, and the whole text is also stored under savedScores.
		Assert.Equal(20, line.Length);
		Assert.Equal("2", line[8]);
		Assert.Equal("Windows", line[10]);
		Assert.Equal("3", line[11]);
		Assert.Equal(GameManager.savedScores, PlayerPrefs.GetString("savedScores"));
	}
}
