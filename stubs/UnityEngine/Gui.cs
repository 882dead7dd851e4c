// Stand-in for the Unity engine (UnityEngine): the immediate-mode GUI as a record of the screen.
// Each frame it records every texture, label and control laid out, with its rectangle in screen
// pixels through GUI.matrix and scroll views; a click that the start makes goes to the first
// control under it, and typed text to the text field that has focus.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIContent
	{
		public string text, tooltip;
		public GUIContent(string text, string tooltip) { this.text = text; this.tooltip = tooltip; }
	}

	public static class GUI
	{
		/// <summary>One thing on screen: kind is texture, label, button, toggle or textfield.</summary>
		public class Drawn
		{
			public string kind, name;
			public Rect rect;
			public override string ToString() { return kind + " " + name + " " + rect; }
		}

		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;
		public static int depth;
		public static Color color = Color.white;
		public static string tooltip = "";
		/// <summary>What the last whole frame showed, in drawing order.</summary>
		public static List<Drawn> screen = new List<Drawn>();
		static List<Drawn> drawing = new List<Drawn>();
		internal static Vector2? click;
		internal static string typed = "";
		internal static string focus;
		static List<Vector2> offsets = new List<Vector2>();
		static List<Rect> clips = new List<Rect>();

		internal static void beginFrame()
		{
			drawing = new List<Drawn>();
			matrix = Matrix4x4.identity;
			tooltip = "";
		}

		internal static void endFrame()
		{
			screen = drawing;
			click = null;
			typed = "";
		}

		internal static void reset()
		{
			screen = new List<Drawn>();
			click = null;
			typed = "";
			focus = null;
		}

		/// <summary>The rectangle in screen pixels, or null when a scroll view hides it all.</summary>
		static Rect? toScreen(Rect r)
		{
			Vector2 o = offsets.Count > 0 ? offsets[offsets.Count - 1] : new Vector2(0, 0);
			float x0 = float.MaxValue, y0 = float.MaxValue, x1 = float.MinValue, y1 = float.MinValue;
			foreach (Vector2 c in new Vector2[] { new Vector2(r.x, r.y), new Vector2(r.xMax, r.y), new Vector2(r.x, r.yMax), new Vector2(r.xMax, r.yMax) })
			{
				Vector3 p = matrix.MultiplyPoint3x4(new Vector3(c.x + o.x, c.y + o.y, 0));
				x0 = Mathf.Min(x0, p.x); y0 = Mathf.Min(y0, p.y); x1 = Mathf.Max(x1, p.x); y1 = Mathf.Max(y1, p.y);
			}
			if (clips.Count > 0)
			{
				Rect k = clips[clips.Count - 1];
				x0 = Mathf.Max(x0, k.x); y0 = Mathf.Max(y0, k.y); x1 = Mathf.Min(x1, k.xMax); y1 = Mathf.Min(y1, k.yMax);
				if (x1 <= x0 || y1 <= y0) return null;
			}
			return new Rect(x0, y0, x1 - x0, y1 - y0);
		}

		static Rect? record(string kind, string name, Rect r)
		{
			Rect? s = toScreen(r);
			if (s != null) drawing.Add(new Drawn { kind = kind, name = name, rect = s.Value });
			return s;
		}

		/// <summary>True once, for the first control under the click.</summary>
		static bool clicked(Rect? s)
		{
			if (s == null || click == null || !s.Value.Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public static void DrawTexture(Rect position, Texture image) { record("texture", image == null ? "(none)" : image.name, position); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void Label(Rect position, string text) { record("label", text, position); }

		public static bool Button(Rect position, GUIContent content)
		{
			if (!clicked(record("button", content.tooltip, position))) return false;
			tooltip = content.tooltip;
			return true;
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			return clicked(record("toggle", value ? "on" : "off", position)) ? !value : value;
		}

		/// <summary>A click gives the field focus; the focused field takes the typed text, up to maxLength.</summary>
		public static string TextField(Rect position, string text, int maxLength)
		{
			Rect? s = toScreen(position);
			if (s == null) return text;
			string key = s.Value.ToString();
			if (clicked(s)) focus = key;
			if (focus == key && typed != "")
			{
				text += typed;
				typed = "";
				if (text.Length > maxLength) text = text.Substring(0, maxLength);
			}
			drawing.Add(new Drawn { kind = "textfield", name = text, rect = s.Value });
			return text;
		}

		/// <summary>Content is shifted by the scroll position and clipped to position; the scroll position
		/// stays within the content.</summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect, bool alwaysShowHorizontal, bool alwaysShowVertical)
		{
			scrollPosition.x = Mathf.Max(0, Mathf.Min(scrollPosition.x, viewRect.width - position.width));
			scrollPosition.y = Mathf.Max(0, Mathf.Min(scrollPosition.y, viewRect.height - position.height));
			Rect? clip = toScreen(position);
			Vector2 o = offsets.Count > 0 ? offsets[offsets.Count - 1] : new Vector2(0, 0);
			offsets.Add(new Vector2(o.x + position.x - scrollPosition.x, o.y + position.y - scrollPosition.y));
			clips.Add(clip ?? new Rect(0, 0, 0, 0));
			return scrollPosition;
		}

		public static void EndScrollView()
		{
			offsets.RemoveAt(offsets.Count - 1);
			clips.RemoveAt(clips.Count - 1);
		}
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.identity, new Vector3(scale.x, scale.y, 1)) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}

		public static void RotateAroundPivot(float angle, Vector2 pivot)
		{
			GUI.matrix = Matrix4x4.TRS(pivot, Quaternion.Euler(0, 0, angle), Vector3.one) * Matrix4x4.TRS(-pivot, Quaternion.identity, Vector3.one) * GUI.matrix;
		}
	}
}
