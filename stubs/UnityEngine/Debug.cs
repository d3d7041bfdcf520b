// Stands in for the engine (UnityEngine): Debug, printing one line per call to standard output (also kept in
// EngineLoop.Log). Written for this project from its callers.
using System;

namespace UnityEngine
{
	public static class Debug
	{
		public static void Log(object message) { Write("", message); }
		public static void Log(object message, Object context) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogWarning(object message, Object context) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void LogError(object message, Object context) { Write("Error: ", message); }
		public static void LogException(Exception exception) { Write("Exception: ", OneLine(exception)); }
		public static void LogException(Exception exception, Object context) { Write("Exception: ", OneLine(exception)); }

		// The exception's type and message, and where it was thrown, on one line.
		static string OneLine(Exception e)
		{
			string at = e.StackTrace == null ? "" : e.StackTrace.Split('\n')[0].Trim();
			return e.GetType().FullName + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : "");
		}

		static void Write(string kind, object message)
		{
			string line = kind + (message == null ? "Null" : message.ToString());
			EngineLoop.Log.Add(line);
			Console.WriteLine(line);
		}
	}
}
