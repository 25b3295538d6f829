// Stand-in for the Unity engine's immediate GUI: windows, buttons, toggles, sliders and scroll views that answer the host's click.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public class GUIStyle
	{
		public string name = "";
	}

	public class GUISkin : Object
	{
		public GUIStyle window = new GUIStyle(), button = new GUIStyle(), label = new GUIStyle(), box = new GUIStyle();
	}

	public static class GUI
	{
		static GUISkin skinField = new GUISkin();
		static Vector2? click;
		static readonly Stack<Vector2> offsets = new Stack<Vector2>();
		public static Color color = Color.white;
		public static GUISkin skin { get { return skinField; } set { skinField = value ?? new GUISkin(); } }

		internal static void Begin(Vector2? at) { click = at; offsets.Clear(); offsets.Push(new Vector2(0, 0)); }
		internal static void End() { click = null; }

		static bool Hit(Rect r)
		{
			if (click == null) return false;
			var o = offsets.Peek();
			if (!new Rect(r.x + o.x, r.y + o.y, r.width, r.height).Contains(click.Value)) return false;
			click = null;
			return true;
		}

		public delegate void WindowFunction(int id);

		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text)
		{
			var o = offsets.Peek();
			offsets.Push(new Vector2(o.x + clientRect.x, o.y + clientRect.y));
			try { func(id); }
			finally { offsets.Pop(); }
			return clientRect;
		}
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text, GUIStyle style) { return Window(id, clientRect, func, text); }
		public static void BringWindowToFront(int id) { }

		/// <summary>
		/// Buttons, toggles and sliders here react to the frame's mouse press, unlike Unity, where
		/// a button reports its click on release over it.
		/// </summary>
		public static bool Button(Rect r, string text) { return Hit(r); }
		public static bool Button(Rect r, Texture image) { return Hit(r); }
		public static bool Button(Rect r, string text, GUIStyle style) { return Hit(r); }
		public static bool Button(Rect r, Texture image, GUIStyle style) { return Hit(r); }
		public static bool Toggle(Rect r, bool value, string text) { return Hit(r) ? !value : value; }
		public static float HorizontalSlider(Rect r, float value, float left, float right)
		{
			var at = click;
			if (!Hit(r)) return value;
			float x = at.Value.x - offsets.Peek().x - r.x;
			return Mathf.Clamp(left + x / r.width * (right - left), Mathf.Min(left, right), Mathf.Max(left, right));
		}
		/// <summary>
		/// Labels and textures draw nothing in this stub, unlike Unity.
		/// </summary>
		public static void Label(Rect r, string text) { }
		public static void Label(Rect r, string text, GUIStyle style) { }
		public static void Label(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image) { }
		public static void DrawTexture(Rect r, Texture image, ScaleMode mode, bool alphaBlend, float aspect) { }

		public static Vector2 BeginScrollView(Rect position, Vector2 scroll, Rect view)
		{
			var o = offsets.Peek();
			offsets.Push(new Vector2(o.x + position.x - scroll.x, o.y + position.y - scroll.y));
			return scroll;
		}
		public static void EndScrollView() { offsets.Pop(); }
	}
}
