// Stands in for the Unity engine's immediate-mode GUI and its screen elements (GUIText, GUITexture).
// Nothing is drawn: each frame's controls are recorded with their screen rectangles (after group offsets,
// clipped to the groups and the screen); a click or typed text the host asks for reaches the matching control.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class GUISkin : Object
	{
	}

	public class GUIText : Behaviour
	{
		public string text = "";
		Material mat;

		public Material material
		{
			get { return mat ??= new Material("") { name = "Font Material" }; }
			set { mat = value; }
		}
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
		public Rect pixelInset;
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Color color = Color.white;
		public static bool enabled = true;

		static readonly Rect screen = new Rect(0, 0, Screen.width, Screen.height);
		static readonly Stack<(Vector2 offset, Rect clip)> groups = new Stack<(Vector2, Rect)>();
		static Vector2 offset;
		static Rect clip = screen;
		static string nextName, focused;
		static List<Host.GuiElement> drawn = new List<Host.GuiElement>();
		internal static List<Host.GuiElement> last = new List<Host.GuiElement>();
		internal static string click, typeName, typeText;
		internal static bool clicked, typed;
		static GUITexture hovered;

		static Rect Intersect(Rect a, Rect b)
		{
			float x = Mathf.Max(a.x, b.x), y = Mathf.Max(a.y, b.y);
			return new Rect(x, y, Mathf.Max(0, Mathf.Min(a.xMax, b.xMax) - x), Mathf.Max(0, Mathf.Min(a.yMax, b.yMax) - y));
		}

		public static void BeginGroup(Rect position)
		{
			groups.Push((offset, clip));
			offset = new Vector2(offset.x + position.x, offset.y + position.y);
			clip = Intersect(clip, new Rect(offset.x, offset.y, position.width, position.height));
		}

		public static void EndGroup()
		{
			if (groups.Count > 0) (offset, clip) = groups.Pop();
		}

		// Records the control when any of it lies inside the current clip; returns it then, else null.
		static Host.GuiElement Record(string kind, Rect position, string text, string style)
		{
			var r = new Rect(position.x + offset.x, position.y + offset.y, position.width, position.height);
			string name = nextName;
			nextName = null;
			Rect seen = Intersect(r, clip);
			if (seen.width <= 0 || seen.height <= 0) return null;
			var e = new Host.GuiElement { Kind = kind, Text = text ?? "", Style = style, Name = name, Enabled = enabled, Rect = r };
			drawn.Add(e);
			return e;
		}

		static bool Press(Host.GuiElement e)
		{
			if (e == null || !e.Enabled || click == null || clicked || e.Text != click) return false;
			clicked = true;
			return true;
		}

		public static void Label(Rect position, string text, string style = "label") { Record("label", position, text, style); }
		public static void Box(Rect position, string text, string style = "box") { Record("box", position, text, style); }
		public static bool Button(Rect position, string text, string style = "button") { return Press(Record("button", position, text, style)); }
		public static bool Button(Rect position, Texture image, string style = "button")
		{
			return Press(Record("button", position, image is null ? "" : image.name, style));
		}

		public static void DrawTexture(Rect position, Texture image)
		{
			if (image is null) { Debug.LogWarning("null texture passed to GUI.DrawTexture"); return; }
			Record("texture", position, image.name, "");
		}

		public static string TextField(Rect position, string text, int maxLength, string style) { return Field(position, text, maxLength, style, null); }
		public static string PasswordField(Rect position, string password, char maskChar, int maxLength, string style)
		{
			return Field(position, password, maxLength, style, maskChar);
		}

		static string Field(Rect position, string text, int maxLength, string style, char? mask)
		{
			text ??= "";
			Host.GuiElement e = Record("field", position, text, style);
			if (e == null) return text;
			// Typed text goes to a field matched by its control name or its style and replaces the
			// whole content at once, unlike Unity, where only the field holding keyboard focus is
			// edited, one keystroke at a time.
			if (e.Enabled && typeName != null && !typed && (e.Name == typeName || e.Style == typeName))
			{
				typed = true;
				text = typeText.Length > maxLength ? typeText.Substring(0, maxLength) : typeText;
			}
			e.Text = mask.HasValue ? new string(mask.Value, text.Length) : text;
			return text;
		}

		public static void SetNextControlName(string name) { nextName = name; }
		/// <summary>
		/// This stub only stores the name, and no control here reads it, unlike Unity, where
		/// FocusControl moves keyboard focus to the named control.
		/// </summary>
		public static void FocusControl(string name) { focused = name; }

		// Every running script's OnGUI, each starting from a fresh GUI state.
		internal static void RunOnGUI()
		{
			drawn = new List<Host.GuiElement>();
			foreach (MonoBehaviour mb in Engine.behaviours.ToArray())
				if (mb.started && !mb.destroyed && mb.enabled && mb.go.act && Engine.Methods(mb.GetType(), "OnGUI").Length > 0)
				{
					skin = null;
					color = Color.white;
					enabled = true;
					groups.Clear();
					offset = Vector2.zero;
					clip = screen;
					nextName = null;
					Engine.Send(mb, "OnGUI", null);
				}
			last = drawn;
		}

		internal static IEnumerable<GUITexture> Textures() => Engine.SceneObjects().Select(g => g.guiTexture).Where(t => t is not null && t.enabled);

		// A GUITexture's screen rectangle: position as viewport coordinates plus pixelInset.
		internal static Rect ScreenRect(GUITexture gt)
		{
			Vector3 p = gt.transform.position;
			return new Rect(p.x * Screen.width + gt.pixelInset.x, p.y * Screen.height + gt.pixelInset.y, gt.pixelInset.width, gt.pixelInset.height);
		}

		// The GUITexture under the pointer (the nearest, by z) gets OnMouseEnter/OnMouseExit, and OnMouseDown
		// when Mouse0 goes down over it.
		internal static void MouseEvents()
		{
			// This stub sends only OnMouseEnter, OnMouseExit and OnMouseDown, and only to
			// GUITextures, unlike Unity, which also sends OnMouseOver, OnMouseUp, OnMouseDrag and
			// OnMouseUpAsButton, to colliders as well.
			GUITexture over = null;
			foreach (GUITexture gt in Textures())
				if (ScreenRect(gt).Contains(Input.mouse) && (over is null || gt.transform.position.z >= over.transform.position.z)) over = gt;
			if (!ReferenceEquals(hovered, over))
			{
				if (hovered) hovered.gameObject.SendMessage("OnMouseExit", null, SendMessageOptions.DontRequireReceiver);
				if (over is not null) over.gameObject.SendMessage("OnMouseEnter", null, SendMessageOptions.DontRequireReceiver);
				hovered = over;
			}
			if (over is not null && Input.GetMouseButtonDown(0))
				over.gameObject.SendMessage("OnMouseDown", null, SendMessageOptions.DontRequireReceiver);
		}

		internal static void Reset()
		{
			drawn = new List<Host.GuiElement>();
			last = new List<Host.GuiElement>();
			click = typeName = typeText = focused = null;
			hovered = null;
		}
	}
}
