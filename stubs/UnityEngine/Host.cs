// Stands in for the host side of the Unity engine (the player and the editor's scenes): used only by the
// example and the tests to register scenes, prefabs and resources, run frames, feed input, and read back
// what the player would show, play and open.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;

namespace UnityEngine
{
	public static class Host
	{
		public class GuiElement
		{
			public string Kind; // "button", "label", "box", "field", "texture"
			public string Text;
			public string Style;
			public string Name;
			public bool Enabled;
			public Rect Rect; // screen rectangle
		}

		internal static readonly List<string> sounds = new List<string>();
		internal static readonly List<string> urls = new List<string>();
		internal static bool quit;

		public static List<GuiElement> Gui { get { return GUI.last; } }
		public static List<string> Sounds { get { return sounds; } }
		public static List<string> Urls { get { return urls; } }
		public static List<string> Log { get { return Engine.log; } }
		public static bool Quit { get { return quit; } }

		public static void Reset(bool clearPrefs = false)
		{
			Engine.Reset();
			Input.Reset();
			GUI.Reset();
			sounds.Clear();
			urls.Clear();
			quit = false;
			PlayerPrefs.Reset(clearPrefs);
		}

		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		public static void RegisterResource(string path, Object asset)
		{
			if (!(asset is GameObject) && !(asset is Component)) asset.isAsset = true;
			Engine.resources[path] = asset;
		}

		// Everything made inside build is an asset: never in the scene, no messages; Instantiate clones it.
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			Engine.assetMode++;
			try
			{
				var go = new GameObject(name);
				build(go);
				return go;
			}
			finally { Engine.assetMode--; }
		}

		public static void LoadScene(string name) { Engine.LoadLevel(name); }

		public static void Frame() { Engine.Frame(); }

		public static void Run(float seconds)
		{
			int frames = (int)Math.Round(seconds * 60);
			for (int i = 0; i < frames && !quit; i++) Engine.Frame();
		}

		public static void SetAxis(string name, float value) { Input.axes[name] = value; }

		public static void SetKey(string name, bool down)
		{
			if (down) Input.down.Add(Input.KeyName(name));
			else Input.down.Remove(Input.KeyName(name));
		}

		public static void PressKey(string name)
		{
			SetKey(name, true);
			Engine.Frame();
			SetKey(name, false);
		}

		public static void SetMouse(float x, float y) { Input.mouse = new Vector3(x, y, 0); }

		public static bool Click(string text)
		{
			GUI.click = text;
			GUI.clicked = false;
			try { Engine.Frame(); }
			finally { GUI.click = null; }
			return GUI.clicked;
		}

		public static bool Type(string name, string text)
		{
			GUI.typeName = name;
			GUI.typeText = text ?? "";
			GUI.typed = false;
			try { Engine.Frame(); }
			finally { GUI.typeName = null; }
			return GUI.typed;
		}

		static string Line(string s) { return (s ?? "").Replace("\r", "").Replace("\n", "\\n"); }

		public static string Show()
		{
			var b = new StringBuilder();
			b.Append("scene: ").Append(Engine.loadedLevelName).Append('\n');
			foreach (GuiElement e in GUI.last)
			{
				if (e.Kind == "button") b.Append(e.Enabled ? "button: " : "button (disabled): ");
				else if (e.Kind == "field") b.Append("field ").Append(string.IsNullOrEmpty(e.Name) ? e.Style : e.Name).Append(": ");
				else b.Append(e.Kind).Append(": ");
				b.Append(Line(e.Text)).Append('\n');
			}
			foreach (GUIText t in Engine.SceneObjects().Select(g => g.guiText).Where(t => t is not null && t.enabled))
				b.Append("text: ").Append(Line(t.text)).Append('\n');
			foreach (GUITexture t in GUI.Textures())
			{
				Rect r = GUI.ScreenRect(t);
				b.Append(string.Format(CultureInfo.InvariantCulture, "guitexture: {0} at {1} {2}\n", t.texture ? t.texture.name : "", r.x + r.width / 2, r.y + r.height / 2));
			}
			foreach (string s in sounds) b.Append("sound: ").Append(s).Append('\n');
			foreach (string u in urls) b.Append("url: ").Append(u).Append('\n');
			sounds.Clear();
			urls.Clear();
			return b.ToString();
		}

		static string V(Vector3 v) { return string.Format(CultureInfo.InvariantCulture, "({0:F2}, {1:F2}, {2:F2})", v.x, v.y, v.z); }

		public static string Objects(string filter = null)
		{
			var b = new StringBuilder();
			foreach (GameObject g in Engine.SceneObjects().Where(g => filter == null || g.name.Contains(filter)))
				b.Append(g.name).Append(" tag=").Append(g.tag).Append(" pos=").Append(V(g.transform.position))
					.Append(" rot=").Append(V(g.transform.eulerAngles)).Append(" scale=").Append(V(g.transform.localScale)).Append('\n');
			return b.ToString();
		}
	}
}
