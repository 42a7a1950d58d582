using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The gamepad: two sticks read from the Input axes "Joy Left X"/"Joy Left Y" and
/// "Joy Right X"/"Joy Right Y" (zero while that stick is disabled), and named buttons mapped to
/// joystick buttons (KeyCode JoystickButtonN).
/// </summary>
public static class GamepadController {
	
	static bool leftOn = false;
	static bool rightOn = false;
	
	static HashSet<string> held = new HashSet<string>();
	
	static Dictionary<string, int> buttons = new Dictionary<string, int> {
		{"FB", 0},
		{"FR", 1},
		{"SWITCH", 3},
		{"PAUSE", 7},
		{"Accel", 4},
		{"Nitro", 5}
	};
	
	public static Vector2 joyLeft {
		get { return leftOn ? new Vector2(Input.GetAxis("Joy Left X"), Input.GetAxis("Joy Left Y")) : Vector2.zero; }
	}
	
	public static Vector2 joyRight {
		get { return rightOn ? new Vector2(Input.GetAxis("Joy Right X"), Input.GetAxis("Joy Right Y")) : Vector2.zero; }
	}
	
	public static void enableJoyLeft () { leftOn = true; }
	public static void enableJoyRight () { rightOn = true; }
	public static void disableJoyLeft () { leftOn = false; }
	public static void disableJoyRight () { rightOn = false; }
	
	/// <summary>
	/// true: load the button map (stored under "pad_" + name, else the defaults); false: store it.
	/// </summary>
	public static void Configure (bool load) {
		foreach (string name in new List<string>(buttons.Keys)) {
			if (load) buttons[name] = PlayerPrefs.GetInt("pad_" + name, buttons[name]);
			else PlayerPrefs.SetInt("pad_" + name, buttons[name]);
		}
	}
	
	public static bool StateButton (string name) {
		return Input.GetKey(Key(name));
	}
	
	// A press is reported once, to the first caller that asks after it (the pause page must not read
	// the same press that opened it as Continue).
	public static bool StateButtonDown (string name) {
		bool down = Input.GetKey(Key(name));
		bool was = held.Contains(name);
		if (down) held.Add(name); else held.Remove(name);
		return down && !was;
	}
	
	static KeyCode Key (string name) {
		return (KeyCode)Enum.Parse(typeof(KeyCode), "JoystickButton" + buttons[name]);
	}
}
