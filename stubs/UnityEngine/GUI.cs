// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle), written for this project
// from its callers. Nothing is drawn and no button is ever pressed; the colour and styles keep their values.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; }
	}

	public class GUISkin
	{
		public GUIStyle label { get; set; } = new GUIStyle();
	}

	public static class GUI
	{
		public static Color color { get; set; } = Color.white;
		public static GUISkin skin { get; set; } = new GUISkin();

		public static bool Button(Rect position, string text) { return false; }
		public static void Label(Rect position, string text) {}
		public static void DrawTexture(Rect position, Texture image) {}
		public static void BeginGroup(Rect position) {}
		public static void EndGroup() {}
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return false; }
	}
}
