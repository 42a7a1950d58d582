using System;
using System.IO;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

// Plays the game as its player would: the example's scenes, loaded and run through the engine stand-in's host driver.
static class Play
{
	// Settings go to a file of this test run; the game's URLs go to a closed loopback port unless a test starts a server.
	[ModuleInitializer]
	internal static void Init()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "tank-tests-" + Environment.ProcessId + ".prefs"));
		NoServer();
	}

	public static void NoServer() => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");

	// Starts the game from its first scene; fresh: with no stored settings.
	public static void Start(bool fresh = true)
	{
		if (fresh) Host.Reset(clearPrefs: true);
		Scenes.Start();
		Host.Run(1);
	}

	// Presses the button, then lets the game run.
	public static void Click(string text, float seconds = 1)
	{
		Assert.True(Host.Click(text), "no button: " + text + "\n" + Host.Show());
		Host.Run(seconds);
	}

	public static string Screen() => Host.Show();
}
