// Stands in for the engine (UnityEngine): Time, advanced by EngineLoop with a fixed step of 1/30 s.
// Written for this project from its callers.
namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return EngineLoop.FrameTime * timeScale; } }
		public static float unscaledDeltaTime { get { return EngineLoop.FrameTime; } }
		public static float time { get; private set; }
		public static float realtimeSinceStartup { get; private set; }
		public static int frameCount { get; private set; }
		public static float timeScale = 1f;

		internal static void Advance()
		{
			frameCount++;
			time += deltaTime;
			realtimeSinceStartup += EngineLoop.FrameTime;
		}
		internal static void Reset()
		{
			time = realtimeSinceStartup = 0f;
			frameCount = 0;
			timeScale = 1f;
		}
	}
}
