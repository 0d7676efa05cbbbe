// Stand-in for the Unity engine: the immediate-mode GUI (OnGUI). What is drawn in a frame is kept
// as text, for the host's screen.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { LowerRight }

	public class GUIStyleState
	{
		public Color textColor;
		public Texture2D background;
	}

	public class GUIStyle
	{
		public TextAnchor alignment;
		public int fontSize;
		public GUIStyleState normal = new GUIStyleState();
	}

	public class GUISkin { public GUIStyle button = new GUIStyle(); }

	public static class GUI
	{
		/// <summary>The texts drawn by OnGUI in the last frame; buttons in brackets.</summary>
		public static readonly List<string> drawn = new List<string>();
		public static GUISkin skin { get; } = new GUISkin();
		public static void Label(Rect rect, string text, GUIStyle style) { drawn.Add(text); }
		/// <summary>No pointer reaches the immediate-mode GUI here: a button is drawn, never pressed.</summary>
		public static bool Button(Rect rect, string text) { drawn.Add("[" + text + "]"); return false; }
	}

	public static class GUILayout
	{
		public static Vector2 BeginScrollView(Vector2 scroll) => scroll;
		public static void EndScrollView() { }
		public static void Label(string text) { GUI.drawn.Add(text); }
	}

	public static class Handheld
	{
		/// <summary>A device: nothing vibrates here.</summary>
		public static void Vibrate() { }
	}

	public struct LayerMask
	{
		static readonly string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };
		public static int NameToLayer(string name) => System.Array.IndexOf(names, name);
	}

	public static class ColorUtility
	{
		public static bool TryParseHtmlString(string html, out Color color)
		{
			color = Color.white;
			var h = html.TrimStart('#');
			if ((h.Length != 6 && h.Length != 8) || !uint.TryParse(h, System.Globalization.NumberStyles.HexNumber, null, out var v)) return false;
			if (h.Length == 6) v = v << 8 | 0xFF;
			color = new Color((v >> 24) / 255f, (v >> 16 & 0xFF) / 255f, (v >> 8 & 0xFF) / 255f, (v & 0xFF) / 255f);
			return true;
		}
	}

	public partial class Material
	{
		public void SetFloat(string name, float value) { }
		public void SetVector(string name, Vector4 value) { }
	}
}
