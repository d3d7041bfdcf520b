// Stand-in for the engine's device and system helpers (Handheld, Profiler, Caching), written
// for this project from its callers. There is no device: vibration does nothing, the heap size is this
// process's managed heap, and the asset cache is always ready.
using System;
namespace UnityEngine
{

	public static class Handheld
	{
		public static void Vibrate() {}
	}

	public static class Profiler
	{
		public static uint usedHeapSize { get { return (uint)Math.Min(GC.GetTotalMemory(false), uint.MaxValue); } }
	}

	public static class Caching
	{
		public static bool ready { get { return true; } }
	}
}
