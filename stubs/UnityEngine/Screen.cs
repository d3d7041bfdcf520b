// Stand-in for the engine's Screen and its enums, written for this project from its callers.
// A fixed portrait screen of 640 x 1136 pixels (the size the game's layout comments refer to).
namespace UnityEngine
{
	public enum ScreenOrientation { Portrait = 1, LandscapeLeft = 3, LandscapeRight = 4, Landscape = LandscapeLeft }

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
	}

	public static class Screen
	{
		public static int width { get { return 640; } }
		public static int height { get { return 1136; } }
		public static ScreenOrientation orientation { get { return ScreenOrientation.Portrait; } }
		public static int sleepTimeout { get; set; } = -2;
	}
}
