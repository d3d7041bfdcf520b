// Stand-in for the engine's immediate-mode GUI (GUI, GUILayout, GUISkin, GUIStyle), written for this project
// from its callers. Nothing is drawn; a button answers true once when a touch is pending on its text (Press, as a
// touch on it would be); the colour and styles keep their values.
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

		// the text of the button that the next OnGUI pass answers true for (once); the pass drops it if none is drawn
		internal static string pressed;

		/// A touch on the button drawn with that text, answered in the next OnGUI pass.
		public static void Press(string text) { pressed = text; Taken = false; }
		/// Whether a button took the last touch.
		public static bool Taken { get; private set; }

		public static bool Button(Rect position, string text) { return Take(text); }
		public static void Label(Rect position, string text) {}
		public static void DrawTexture(Rect position, Texture image) {}
		public static void BeginGroup(Rect position) {}
		public static void EndGroup() {}

		internal static bool Take(string text)
		{
			if (pressed == null || text != pressed) return false;
			pressed = null;
			Taken = true;
			return true;
		}
	}

	public static class GUILayout
	{
		public static bool Button(string text) { return GUI.Take(text); }
	}
}
