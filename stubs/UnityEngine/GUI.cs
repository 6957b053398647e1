// Stand-in of Unity's engine (UnityEngine) for building and running the game without Unity: the immediate-mode GUI, recorded control by control.
using System;
using System.Collections.Generic;
using System.Globalization;

namespace UnityEngine
{
	// Host hook: one control drawn this frame.
	public class GUIControl
	{
		public string kind;
		public string text;
		public string style;
	}

	public static class GUI
	{
		public static GUISkin skin;
		public static Matrix4x4 matrix = Matrix4x4.identity;

		// Host hooks: the controls drawn this frame, the input given to one control of the next frame.
		public static List<GUIControl> controls = new List<GUIControl>();
		static int inputIndex = -1, keptIndex = -1;
		static object inputValue, keptValue;
		public static void SetInput(int index, object value) { keptIndex = index; keptValue = value; }
		public static void NewFrame()
		{
			controls.Clear();
			GUILayout.depth = 0;
			inputIndex = keptIndex;
			inputValue = keptValue;
			keptIndex = -1;
			keptValue = null;
		}

		internal static string Name(Texture t) => t == null ? "" : t.name;
		// Records the control; true when it is the one given this frame's input.
		internal static bool Draw(string kind, string text, GUIStyle style, out object input)
		{
			// Input reaches a control by its place in this frame's draw order, not by mouse or
			// keys as in Unity, and the position Rect of every control is ignored.
			bool hit = controls.Count == inputIndex;
			controls.Add(new GUIControl { kind = kind, text = text ?? "", style = style?.name ?? "" });
			input = hit ? inputValue : null;
			return hit;
		}
		internal static void Show(string kind, string text, GUIStyle style) => Draw(kind, text, style, out _);
		internal static bool Press(string text, GUIStyle style) => Draw("button", text, style, out _);
		internal static string Edit(string kind, string text, int maxLength, GUIStyle style)
		{
			if (!Draw(kind, text, style, out object v)) return text;
			string typed = Convert.ToString(v, CultureInfo.InvariantCulture) ?? "";
			return maxLength > 0 && typed.Length > maxLength ? typed.Substring(0, maxLength) : typed;
		}
		internal static float Slide(float value, float start, float end)
		{
			if (!Draw("slider", value.ToString("0.###", CultureInfo.InvariantCulture), null, out object v)) return value;
			return Mathf.Clamp(Convert.ToSingle(v, CultureInfo.InvariantCulture), Math.Min(start, end), Math.Max(start, end));
		}

		public static void Label(Rect position, string text) => Show("label", text, null);
		public static void Label(Rect position, Texture image) => Show("label", Name(image), null);
		public static void Label(Rect position, string text, GUIStyle style) => Show("label", text, style);
		public static void Box(Rect position, string text, GUIStyle style) => Show("box", text, style);
		public static bool Button(Rect position, string text) => Press(text, null);
		public static bool Button(Rect position, Texture image, GUIStyle style) => Press(Name(image), style);
		public static string TextField(Rect position, string text, int maxLength) => Edit("textfield", text, maxLength, null);
		public static string TextArea(Rect position, string text) => Edit("textarea", text, -1, null);
	}

	public sealed class GUILayoutOption { }

	public static class GUILayout
	{
		// Host hook: the layout groups open; Begin* raises it, End* lowers it.
		public static int depth;
		static void Open() => depth++;
		static void Close(string what)
		{
			if (--depth >= 0) return;
			depth = 0;
			Debug.LogError("GUILayout: " + what + " called without a matching Begin");
		}

		public static void Label(string text, params GUILayoutOption[] options) => GUI.Show("label", text, null);
		public static void Label(Texture image, params GUILayoutOption[] options) => GUI.Show("label", GUI.Name(image), null);
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Show("label", text, style);
		public static void Label(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUI.Show("label", GUI.Name(image), style);
		public static void Box(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Show("box", text, style);
		public static bool Button(string text, params GUILayoutOption[] options) => GUI.Press(text, null);
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) => GUI.Press(text, style);
		public static bool Button(Texture image, GUIStyle style, params GUILayoutOption[] options) => GUI.Press(GUI.Name(image), style);
		public static string TextField(string text, int maxLength, params GUILayoutOption[] options) => GUI.Edit("textfield", text, maxLength, null);
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options) => GUI.Slide(value, leftValue, rightValue);
		public static float VerticalSlider(float value, float topValue, float bottomValue, params GUILayoutOption[] options) => GUI.Slide(value, topValue, bottomValue);

		/// <summary>
		/// Adds no space, and the Width and Height options below carry nothing, as no layout is
		/// computed.
		/// </summary>
		public static void Space(float pixels) { }
		public static void BeginHorizontal(params GUILayoutOption[] options) => Open();
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) => Open();
		public static void EndHorizontal() => Close("EndHorizontal");
		public static void BeginVertical(params GUILayoutOption[] options) => Open();
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) => Open();
		public static void EndVertical() => Close("EndVertical");
		/// <summary>
		/// The scroll position comes back unchanged, where Unity returns it as the user scrolled.
		/// </summary>
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { Open(); return scrollPosition; }
		public static void EndScrollView() => Close("EndScrollView");
		public static GUILayoutOption Width(float width) { return new GUILayoutOption(); }
		public static GUILayoutOption Height(float height) { return new GUILayoutOption(); }
	}

	public static class GUIUtility
	{
		public static void ScaleAroundPivot(Vector2 scale, Vector2 pivotPoint)
		{
			// Replaces GUI.matrix, where Unity multiplies the scaling onto the current matrix.
			GUI.matrix = Matrix4x4.TRS(new Vector3(pivotPoint.x * (1 - scale.x), pivotPoint.y * (1 - scale.y), 0), Quaternion.identity, new Vector3(scale.x, scale.y, 1));
		}
	}

	public class GUISkin : Object { }

	public class GUIStyle
	{
		public string name = "";
		public GUIStyle() { }
		/// <summary>
		/// A string becomes a new style that holds only that name, where Unity looks the name up in
		/// the current skin.
		/// </summary>
		public static implicit operator GUIStyle(string str) { return str == null ? null : new GUIStyle { name = str }; }
	}

	public class GUIText : Behaviour
	{
		public string text = "";
	}

	public class GUITexture : Behaviour
	{
		public Texture texture;
	}
}
