/*
 * Drives the game from standard input. After Scenes.Start loads the first scene, each line is
 * split at its first space into a command and an argument, and Run passes them to Host. The loop
 * stops at end of input, on quit, or once Host.Quit is set.
 */
using System;
using System.Globalization;
using UnityEngine;

// Runs the game: loads the first scene, then reads commands from standard input, one a line.
public static class Program {
	public static void Main() {
		Scenes.Start();
		string line;
		while (!Host.Quit && (line = Console.ReadLine()) != null) {
			string[] a = line.Trim().Split(' ', 2);
			string arg = a.Length > 1 ? a[1].Trim() : "";
			if (a[0] == "quit") break;
			// A malformed number or a missing argument, such as "mouse 5", prints the usage line
			// and the loop carries on.
			try { Run(a[0], arg); } catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException) { Usage(); }
		}
	}

	static void Run(string cmd, string arg) {
		switch (cmd) {
			case "": break;
			case "wait": Host.Run(Num(arg)); break;
			// A literal \n in the argument becomes a newline, to match multi-line button text.
			case "click": if (!Host.Click(arg.Replace("\\n", "\n"))) Console.WriteLine("no button: " + arg); break;
			case "type": {
				string[] t = arg.Split(' ', 2);
				Host.Type(t[0], t.Length > 1 ? t[1] : "");
				break;
			}
			case "key": Host.PressKey(arg); break;
			case "hold": {
				// The value is taken after the last space. "hold Space 1" presses a key, and "hold
				// Horizontal -0.5" sets an axis.
				int i = arg.LastIndexOf(' ');
				string name = arg.Substring(0, Math.Max(i, 0));
				float v = Num(arg.Substring(i + 1));
				if (name.StartsWith("Mouse") && !name.Contains(' ') || Enum.TryParse<KeyCode>(name, out _)) Host.SetKey(name, v != 0);
				else Host.SetAxis(name, v);
				break;
			}
			case "mouse": {
				string[] m = arg.Split(' ');
				Host.SetMouse(Num(m[0]), Num(m[1]));
				break;
			}
			case "show": Console.Write(Host.Show()); break;
			case "objects": Console.Write(Host.Objects(arg == "" ? null : arg)); break;
			default: Usage(); break;
		}
	}

	static void Usage() {
		Console.WriteLine("commands: wait S | click TEXT | type NAME TEXT | key NAME | hold NAME VALUE | mouse X Y | show | objects [NAME] | quit");
	}

	static float Num(string s) {
		return float.Parse(s, CultureInfo.InvariantCulture);
	}
}
