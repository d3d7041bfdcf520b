// Stands in for the engine (UnityEngine): Application, as an Android player whose folders and scenes the host
// sets. Written for this project from its callers.
using System;
using System.IO;

namespace UnityEngine
{
	public enum RuntimePlatform { OSXEditor, OSXPlayer, WindowsPlayer, WindowsEditor, IPhonePlayer, Android, LinuxPlayer, WP8Player }
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		static string _persistentDataPath = Path.GetFullPath("gamedata");

		// Settable by host/ and tests/; created when read, as the device's folder exists.
		public static string persistentDataPath
		{
			get { Directory.CreateDirectory(_persistentDataPath); return _persistentDataPath; }
			set { _persistentDataPath = value; PlayerPrefs.Clear(); }
		}
		public static string temporaryCachePath
		{
			get { string p = Path.Combine(persistentDataPath, "cache"); Directory.CreateDirectory(p); return p; }
		}
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
		public static bool isPlaying { get { return true; } }
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;

		public static string loadedLevelName { get; internal set; } = "";

		// The scene changes at the end of the frame (EngineLoop.RunFrame), built by the host's registered builder.
		public static void LoadLevel(string name) { EngineLoop.pendingScene = name; EngineLoop.pendingSceneOp = null; }
		public static AsyncOperation LoadLevelAsync(string name)
		{
			EngineLoop.pendingScene = name;
			return EngineLoop.pendingSceneOp = new AsyncOperation();
		}

		public static void OpenURL(string url) { Console.WriteLine("OpenURL: " + url); }
		public static void Quit() { PlayerPrefs.Save(); EngineLoop.QuitRequested = true; }
	}
}
