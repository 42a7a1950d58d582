using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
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
		statics = new[] { typeof(GameManager), typeof(GamepadController) }
			.SelectMany(t => t.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
			.Where(f => !f.IsLiteral && !f.IsInitOnly).Select(f => (f, Copy(f.GetValue(null)))).ToArray();
	}

	// The game's statics as the program starts them, put back at each Start: a start is a new run of the program.
	static (FieldInfo field, object value)[] statics;
	static object Copy(object v) => v is Array a ? a.Clone() : v is Dictionary<string, int> d ? new Dictionary<string, int>(d) : v is HashSet<string> h ? new HashSet<string>(h) : v;

	public static void NoServer() => Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:9");

	// Starts the game from its first scene; fresh: with no stored settings.
	public static void Start(bool fresh = true)
	{
		foreach (var (f, v) in statics) f.SetValue(null, Copy(v));
		if (fresh) Host.Reset(clearPrefs: true);
		Scenes.Start();
		Host.Run(1);
	}

	// Presses the button, then lets the game run.
	public static void Click(string text, float seconds = 1)
	{
		if (!Host.Click(text)) Assert.Fail("no button: " + text + "\n" + Host.Show());
		Host.Run(seconds);
	}

	public static string Screen() => Host.Show();
}
