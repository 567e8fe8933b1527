// Stand-in for Unity's immediate-mode GUI (UnityEngine.GUI): nothing is drawn; each frame records the
// controls the scripts draw, for the host to print, and returns what the host clicked, slid or typed. Not Unity.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight }

	public class GUIStyle
	{
		public TextAnchor alignment;
	}

	public class GUISkin : Object
	{
		public GUIStyle label = new GUIStyle();
	}

	public static class GUI
	{
		// Set by the host for the next frame: the text of the control to click, the values of the N-th slider and text field (from 1).
		public static string click;
		public static readonly Dictionary<int, float> slide = new Dictionary<int, float>();
		public static readonly Dictionary<int, string> type = new Dictionary<int, string>();
		// The controls drawn in the last whole frame.
		public static List<string> drawn = new List<string>();

		private static List<string> drawing = new List<string>();
		private static string clicking;
		private static Dictionary<int, float> sliding = new Dictionary<int, float>();
		private static Dictionary<int, string> typing = new Dictionary<int, string>();
		private static int sliders, fields;
		private static GUISkin current = new GUISkin();

		/// <summary>
		/// Stored but never applied to the controls, unlike Unity.
		/// </summary>
		public static Matrix4x4 matrix;
		public static GUISkin skin { get => current; set => current = value ?? new GUISkin(); }

		internal static void BeginFrame()
		{
			drawing = new List<string>();
			clicking = click;
			click = null;
			sliding = new Dictionary<int, float>(slide);
			typing = new Dictionary<int, string>(type);
			slide.Clear();
			type.Clear();
			sliders = fields = 0;
		}

		internal static void EndFrame() => drawn = drawing;

		private static bool Clicked(string text)
		{
			if (clicking == null || clicking != text) return false;
			clicking = null;
			return true;
		}

		private static string Picture(Texture image) => "picture " + (image == null ? "none" : image.name);

		public static void Label(Rect position, string text)
		{
			if (text != "") drawing.Add("label: " + text.Replace("\n", " | "));
		}
		public static void Label(Rect position, Texture image) => drawing.Add("label: " + Picture(image));
		public static void Box(Rect position, Texture image) => drawing.Add("box: " + Picture(image));

		/// <summary>
		/// Nothing is hit-tested, and position is ignored. Unlike Unity, which answers a click
		/// inside the rectangle, this returns true when the host's click text equals the button's
		/// text, and only for the first such control in the frame.
		/// </summary>
		public static bool Button(Rect position, string text)
		{
			drawing.Add("button: " + text);
			return Clicked(text);
		}

		public static bool Toggle(Rect position, bool value, string text)
		{
			if (Clicked(text)) value = !value;
			drawing.Add("toggle: " + text + (value ? " [on]" : " [off]"));
			return value;
		}

		public static int SelectionGrid(Rect position, int selected, string[] texts, int xCount)
		{
			for (int i = 0; i < texts.Length; i++)
				if (Clicked(texts[i])) selected = i;
			for (int i = 0; i < texts.Length; i++)
				drawing.Add("grid: " + texts[i] + (i == selected ? " [selected]" : ""));
			return selected;
		}

		public static float HorizontalSlider(Rect position, float value, float leftValue, float rightValue)
		{
			sliders++;
			if (sliding.TryGetValue(sliders, out float v)) value = Mathf.Lerp(leftValue, rightValue, (v - leftValue) / (rightValue - leftValue));
			drawing.Add("slider " + sliders + ": " + value.ToString("0.00", System.Globalization.CultureInfo.InvariantCulture));
			return value;
		}

		public static string TextField(Rect position, string text)
		{
			fields++;
			if (typing.TryGetValue(fields, out string t)) text = t;
			drawing.Add("field " + fields + ": " + text);
			return text;
		}

		/// <summary>
		/// Returns scrollPosition unchanged, so nothing scrolls, unlike Unity.
		/// </summary>
		public static Vector2 BeginScrollView(Rect position, Vector2 scrollPosition, Rect viewRect) => scrollPosition;
		public static void EndScrollView() { }
	}
}
