// Stands in for the Unity engine's input (fed by the host), the screen, the application services
// (platform, level loading, quitting, opening a URL) and PlayerPrefs, kept in a file.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Tab = 9, Return = 13, Pause = 19, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Delete = 127,
		UpArrow = 273, DownArrow, RightArrow, LeftArrow, Insert, Home, End, PageUp, PageDown,
		F1 = 282, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
		RightShift = 303, LeftShift, RightControl, LeftControl, RightAlt, LeftAlt,
		Mouse0 = 323, Mouse1, Mouse2,
		JoystickButton0 = 330, JoystickButton1, JoystickButton2, JoystickButton3, JoystickButton4, JoystickButton5,
		JoystickButton6, JoystickButton7, JoystickButton8, JoystickButton9, JoystickButton10, JoystickButton11,
		JoystickButton12, JoystickButton13, JoystickButton14, JoystickButton15, JoystickButton16, JoystickButton17,
		JoystickButton18, JoystickButton19
	}

	public static class Input
	{
		internal static readonly HashSet<string> down = new HashSet<string>();
		static HashSet<string> before = new HashSet<string>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		internal static Vector3 mouse;

		// A KeyCode name in any case or spacing ("joystick button 7", "escape"), else the name as given.
		internal static string KeyName(string name)
		{
			string n = name.Replace(" ", "");
			if (n.Length == 1 && char.IsDigit(n[0])) n = "Alpha" + n;
			return Enum.GetNames(typeof(KeyCode)).FirstOrDefault(k => string.Equals(k, n, StringComparison.OrdinalIgnoreCase)) ?? name;
		}

		public static bool GetKey(KeyCode key) { return down.Contains(key.ToString()); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key.ToString()) && !before.Contains(key.ToString()); }
		/// <summary>
		/// This stub returns the value the host set, with no smoothing, and 0 for an axis never
		/// set, unlike Unity, which smooths keyboard axes over time (GetAxisRaw does not) and
		/// throws an ArgumentException for an axis that is not set up.
		/// </summary>
		public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float v) ? v : 0f; }
		public static float GetAxisRaw(string axisName) { return GetAxis(axisName); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static Vector3 mousePosition { get { return mouse; } }

		internal static void EndFrame() { before = new HashSet<string>(down); }
		internal static void Reset() { down.Clear(); before.Clear(); axes.Clear(); mouse = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Both sizes are fixed at 1024 by 768 in this stub, unlike Unity, where they report the
		/// current window or screen size.
		/// </summary>
		public static int width { get { return 1024; } }
		public static int height { get { return 768; } }
		/// <summary>
		/// This stub only stores the flag, unlike Unity, which also locks and hides the cursor.
		/// </summary>
		public static bool lockCursor { get; set; }
	}

	public enum RuntimePlatform { OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, OSXWebPlayer = 3, OSXDashboardPlayer = 4, WindowsWebPlayer = 5, WindowsEditor = 7 }

	public static class Application
	{
		/// <summary>
		/// This stub always reports WindowsPlayer, unlike Unity, which reports the platform it runs
		/// on.
		/// </summary>
		public static RuntimePlatform platform { get { return RuntimePlatform.WindowsPlayer; } }
		public static string loadedLevelName { get { return Engine.loadedLevelName; } }

		// The level loads at the end of the frame.
		public static void LoadLevel(string name)
		{
			if (Engine.scenes.ContainsKey(name)) Engine.pendingLevel = name;
			else Engine.LoadLevel(name);
		}

		/// <summary>
		/// Quit and OpenURL only record the request for the host to read, unlike Unity, which quits
		/// the player and opens the URL in a browser.
		/// </summary>
		public static void Quit() { Host.quit = true; }
		public static void OpenURL(string url) { Host.urls.Add(url); }
	}

	// Kept in a file (PLAYERPREFS_FILE, default ~/.local/share/tankgame/playerprefs.txt), read on first use
	// and written at each change: one "type<TAB>key<TAB>value" line per key, with \\, \t, \n, \r escaped.
	public static class PlayerPrefs
	{
		static Dictionary<string, object> data;
		static string path;

		static Dictionary<string, object> Data
		{
			get
			{
				if (data != null) return data;
				data = new Dictionary<string, object>();
				path = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE");
				if (string.IsNullOrEmpty(path))
					path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "tankgame", "playerprefs.txt");
				if (File.Exists(path))
					foreach (string line in File.ReadAllLines(path))
					{
						string[] p = line.Split('\t');
						if (p.Length != 3) continue;
						string key = Unescape(p[1]), v = Unescape(p[2]);
						if (p[0] == "i") data[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else if (p[0] == "f") data[key] = float.Parse(v, CultureInfo.InvariantCulture);
						else data[key] = v;
					}
				return data;
			}
		}

		static void Store()
		{
			Directory.CreateDirectory(System.IO.Path.GetDirectoryName(System.IO.Path.GetFullPath(path)));
			File.WriteAllLines(path, data.Select(kv => (kv.Value is int ? "i" : kv.Value is float ? "f" : "s") + "\t" + Escape(kv.Key) + "\t" +
				Escape(Convert.ToString(kv.Value, CultureInfo.InvariantCulture))));
		}

		static string Escape(string s) { return s.Replace("\\", "\\\\").Replace("\t", "\\t").Replace("\n", "\\n").Replace("\r", "\\r"); }
		static string Unescape(string s)
		{
			var b = new StringBuilder();
			for (int i = 0; i < s.Length; i++)
			{
				if (s[i] != '\\' || i + 1 == s.Length) { b.Append(s[i]); continue; }
				char c = s[++i];
				b.Append(c == 't' ? '\t' : c == 'n' ? '\n' : c == 'r' ? '\r' : c);
			}
			return b.ToString();
		}

		public static int GetInt(string key, int defaultValue = 0) { return Data.TryGetValue(key, out object v) && v is int i ? i : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Data.TryGetValue(key, out object v) && v is float f ? f : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Data.TryGetValue(key, out object v) && v is string s ? s : defaultValue; }
		public static void SetInt(string key, int value) { Data[key] = value; Store(); }
		public static void SetFloat(string key, float value) { Data[key] = value; Store(); }
		public static void SetString(string key, string value) { Data[key] = value ?? ""; Store(); }
		public static void DeleteKey(string key) { if (Data.Remove(key)) Store(); }

		// Forgets what was read (the file is read again on next use); clear also deletes the file.
		internal static void Reset(bool clear)
		{
			if (clear && Data != null && File.Exists(path)) File.Delete(path);
			data = null;
		}
	}
}
