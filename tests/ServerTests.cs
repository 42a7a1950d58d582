using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using UnityEngine;
using Xunit;

// What goes through the game server stand-in, run in this process on a loopback port and reached as the
// game reaches it: through http_proxy. The game is played from its first scene, clicking as a player would.
public class ServerTests : IDisposable
{
	static readonly HttpClient http = new HttpClient(new HttpClientHandler { UseProxy = false });
	WebApplication server;
	string url;
	readonly TextWriter stdout = Console.Out;
	readonly StringWriter output = new StringWriter();

	// The server prints each status it gets: its output is read here. Numbers as the game writes them with a decimal point.
	public ServerTests()
	{
		Console.SetOut(TextWriter.Synchronized(output));
		CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
	}

	public void Dispose()
	{
		Console.SetOut(stdout);
		Play.NoServer();
		server?.StopAsync().GetAwaiter().GetResult();
		server?.DisposeAsync().AsTask().GetAwaiter().GetResult();
	}

	// Starts the server (refuse: it answers every score post with an error text) and sends the game's URLs to it.
	void Serve(bool refuse = false, params string[] args)
	{
		server = GameServer.Build(0, args);
		if (refuse) server.Use(async (c, next) =>
		{
			if (c.Request.Path == "/tankz/post_score_desktop_10.asp") await c.Response.WriteAsync("ERROR: database busy");
			else await next();
		});
		server.StartAsync().GetAwaiter().GetResult();
		url = server.Urls.First();
		Environment.SetEnvironmentVariable("http_proxy", url);
	}

	// A score posted straight to the server (Best Score mode when a score is given), as another player's game does.
	void Post(string user, string name, int diff, int time, int score = 0, int tanks = 0)
	{
		var f = new Dictionary<string, string> { ["userid"] = user, ["levelid"] = "0", ["arena"] = "1", ["tankid"] = "1",
			["gametime"] = "" + time, ["flags"] = "5", ["name"] = name, ["modeid"] = score > 0 ? "1" : "0", ["lives"] = "1",
			["difficulty"] = "" + diff, ["score"] = "" + score, ["shootAcc"] = "50", ["kTanks"] = "" + tanks, ["kTowers"] = "1",
			["kMines"] = "0", ["kLasers"] = "0", ["shots"] = "10", ["hits"] = "5", ["os"] = "Windows" };
		Assert.Equal("ok", http.PostAsync(url + "/tankz/post_score_desktop_10.asp", new FormUrlEncodedContent(f)).Result.Content.ReadAsStringAsync().Result);
	}

	// The Best Time ladder of Valley Arena 1, Easy, as the server gives it.
	string Ladder() =>
		Uri.UnescapeDataString(http.GetStringAsync(url + "/tankz/get_score_desktop_10.asp?num=0&modeid=0&diff=1&level=0&arena=1").Result);

	// From the first scene to the title, through the demo screen; full: the full version (demo off after start).
	static void Title(bool full = false, bool fresh = true)
	{
		Play.Start(fresh);
		if (full) GameManager.demo = false;
		Play.Click("Play the Demo", 2);
	}

	// The state a finished game of Valley Arena 1 (Easy, every package taken) leaves when GameLogic loads _Title.
	static void Finish(int mode, float time, int score)
	{
		GameManager.opt_gameMode = mode;
		GameManager.opt_levelSelection = 0;
		GameManager.opt_areaSelection = 1;
		GameManager.opt_gameDifficulty = 1;
		GameManager.gameTime = time;
		GameManager.playerScore = score;
		GameManager.numPackages = 0;
		GameManager.playerLives = 2;
		GameManager.gameOver = GameManager.shouldSaveScore = GameManager.showTrophy = true;
		Application.LoadLevel("_Title");
		Host.Run(1);
	}

	[Fact]
	public void DemoPriceFromTheServer()
	{
		Serve(false, "--price", "6=19.99");
		Play.Start();
		Assert.Contains("button: Buy this game for $19.99\n", Play.Screen());
	}

	[Fact]
	public void NewerServerVersionOffersTheDownload()
	{
		Serve(false, "--version", "6=1.0.1");
		Title();
		Play.Click("New Version 1.0.1 Available!");
		Assert.StartsWith("http://games.example/", Assert.Single(Host.Urls));
	}

	[Fact]
	public void OlderServerVersionWithHigherMinorOffersNothing()
	{
		Serve(false, "--version", "6=0.9.9");
		Title();
		string s = Play.Screen();
		Assert.DoesNotContain("New Version", s);
		Assert.Contains("Demo v1.0.0", s);
	}

	[Fact]
	public void SaveGlobalScorePostsTheScore()
	{
		Serve();
		Title(full: true);
		Finish(0, 83.4f, 1500);
		Assert.Contains("FINAL TIME.... 083.4s", Play.Screen());
		Assert.True(Host.Type("boxLeftName", "Ann"));
		Play.Click("Save Global Score");
		Assert.Contains("Score saved succesfully", Play.Screen());
		Host.Run(3);
		Assert.Equal("", GameManager.savedScores);
		Play.Click("Global SCORES");
		string s = Play.Screen();
		Assert.Contains("Ann", s);
		Assert.Contains("83s", s);
		Assert.Contains("You are ranked #1 with a score of 83", s);
	}

	[Fact]
	public void ScoreRefusedByTheServerIsSavedLocally()
	{
		Serve(refuse: true);
		Title(full: true);
		Finish(1, 95f, 2500);
		Play.Click("Save Global Score");
		Assert.Contains("Internet Problem, Saving Locally", Play.Screen());
		Assert.StartsWith("|0|1|0|95|", GameManager.savedScores);
		Assert.Equal(GameManager.savedScores, PlayerPrefs.GetString("savedScores"));
	}

	[Fact]
	public void GlobalScoresFilterAndNextPage()
	{
		Serve();
		for (int i = 1; i <= 17; i++) Post("u" + i, "P" + i.ToString("00"), 1, 100 + i);
		Post("u99", "Medium1", 2, 50);
		Title();
		Play.Click("Global SCORES");
		string s = Play.Screen();
		Assert.Contains("Scores 1-15 of 17", s);
		Assert.Contains("P15", s);
		Assert.DoesNotContain("P16", s);
		Assert.DoesNotContain("Medium1", s);
		Play.Click(">");
		s = Play.Screen();
		Assert.Contains("Scores 16-17 of 17", s);
		Assert.Contains(" 17 P17 ", s);
		Assert.DoesNotContain("P15", s);
		Play.Click("Easy");
		s = Play.Screen();
		Assert.Contains("button: Medium", s);
		Assert.Contains("Scores 1-1 of 1", s);
		Assert.Contains("Medium1", s);
	}

	[Fact]
	public void RanksFromTheServerAndClearRanks()
	{
		Serve();
		Post("", "Ann", 1, 0, 300, 4);
		Post("", "Ann", 1, 0, 500, 2);
		Post("u2", "Bob", 1, 0, 2000, 9);
		Title(full: true);
		Play.Click("ranks");
		string s = Play.Screen();
		Assert.Contains("TANKS: 6", s);
		Assert.Contains("GAMES PLAYED:  2", s);
		Assert.Contains("You are ranked #2 out of 2 !", s);
		Play.Click("CLEAR RANKS");
		Play.Click("YES");
		s = Play.Screen();
		Assert.Contains("TANKS: 0", s);
		Assert.Contains("GAMES PLAYED:  0", s);
		Play.Click("back");
		Play.Click("Global SCORES");
		Play.Click("Time");
		s = Play.Screen();
		Assert.Contains("You dont have a score in this ladder", s);
		Assert.Contains("  1 Bob ", s);
	}

	[Fact]
	public void ScoreSavedLocallyWhenTheServerIsDownIsResentOnTheNextVisit()
	{
		Title(full: true);
		Finish(0, 83.4f, 1500);
		Host.Type("boxLeftName", "Ann");
		Play.Click("Save Global Score");
		Assert.Contains("Internet Problem, Saving Locally", Play.Screen());
		Assert.StartsWith("|0|1|0|83.4|0|Ann|0|2|", GameManager.savedScores);
		Host.Run(3);
		Serve();
		Title(fresh: false);
		Host.Run(3);
		Assert.Equal("", GameManager.savedScores);
		Assert.Equal("none", PlayerPrefs.GetString("savedScores", "none"));
		Assert.Contains(" Ann ", Ladder());
	}

	[Fact]
	public void ResendingKeepsTheLineTheServerRefuses()
	{
		Serve();
		Host.Reset(clearPrefs: true);
		string good = "|0|1|0|90|0|Bob|0|1|WindowsPlayer|Windows|1|0|0|0|0|0|0|0|0";
		// a time written with a decimal comma, as saveScoreLocally writes it where the culture uses one
		string refused = "|0|1|0|83,4|0|Ann|0|1|WindowsPlayer|Windows|1|0|0|0|0|0|0|0|0";
		PlayerPrefs.SetString("savedScores", good + "\n" + refused + "\n");
		Title(fresh: false);
		Host.Run(4);
		Assert.Equal(refused + "\n", GameManager.savedScores);
		Assert.Equal(refused + "\n", PlayerPrefs.GetString("savedScores"));
		string ladder = Ladder();
		Assert.Contains(" Bob ", ladder);
		Assert.DoesNotContain("Ann", ladder);
	}

	// The Twitter set-up page: ON, every message kind, name and password; off: ON pressed again at the end.
	static void Twitter(bool on)
	{
		Play.Click("SET-UP");
		Play.Click("twitter");
		Play.Click("ON", 0.1f);
		foreach (string kind in new[] { "game start", "arena unlock", "best time", "best score" }) Play.Click(kind, 0.1f);
		Host.Type("name", "ann");
		Host.Type("pass", "secret");
		if (!on) Play.Click("ON", 0.1f);
		Play.Click("back", 0.5f);
		Play.Click("back");
	}

	[Fact]
	public void TweetsOnGameStartArenaUnlockBestTimeAndBestScore()
	{
		Serve();
		Title(full: true);
		Twitter(on: true);
		Play.Click("START");
		Play.Click("NEXT");
		Play.Click("NEXT");
		Play.Click("valley_thumb_1", 8);
		Assert.Contains("status by ann: Playing ", output.ToString());
		// every package taken: the game ends itself and shows the results
		Host.Run(4);
		GameManager.numPackages = 0;
		Host.Run(5);
		Assert.Contains("CONGRATULATIONS! Arena Complete!", Play.Screen());
		Play.Click("menu", 2);
		Finish(1, 95f, 1500);
		string[] tweets = output.ToString().Split('\n').Where(l => l.StartsWith("status by ann: ")).ToArray();
		Assert.Equal(4, tweets.Length);
		Assert.StartsWith("status by ann: New best time in Valley Arena 1: ", tweets[1]);
		Assert.Equal("status by ann: Just unlocked Valley Arena 2!", tweets[2]);
		Assert.Equal("status by ann: New best score in Valley Arena 1: 1500!", tweets[3]);
	}

	[Fact]
	public void TwitterSwitchedOffPostsNothing()
	{
		Serve();
		Title(full: true);
		Twitter(on: false);
		Finish(0, 83.4f, 0);
		string s = Play.Screen();
		Assert.Contains("You have unlocked ARENA 2!", s);
		Assert.Contains("You beat Your Best Time, Well done!", s);
		Assert.DoesNotContain("status by", output.ToString());
	}
}
