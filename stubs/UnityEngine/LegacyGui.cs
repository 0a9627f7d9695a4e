// Stand-in for the Unity engine's legacy GUI (GUITexture, TextMesh, GUILayout, GUILayoutOption, TextAlignment, TextAnchor): they keep what is set on them; immediate-mode GUI draws nothing and no button is ever pressed.
namespace UnityEngine
{
	public enum TextAlignment
	{
		Left,
		Center,
		Right
	}

	public enum TextAnchor
	{
		UpperLeft,
		UpperCenter,
		UpperRight,
		MiddleLeft,
		MiddleCenter,
		MiddleRight,
		LowerLeft,
		LowerCenter,
		LowerRight
	}

	public class GUITexture : Behaviour
	{
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Texture texture;
		public Rect pixelInset;
	}

	public class TextMesh : Component
	{
		public string text = "";
	}

	public sealed class GUILayoutOption
	{
	}

	public static class GUILayout
	{
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void Box(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }

		// Nothing moves the slider, so it keeps its value.
		public static float HorizontalSlider(float value, float leftValue, float rightValue, params GUILayoutOption[] options)
		{
			return value;
		}
	}
}
