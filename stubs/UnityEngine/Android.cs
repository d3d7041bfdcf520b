// Stand-in for the engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy), written
// for this project from its callers. There is no device and no Java side: a static field of Java object type
// reads as a new plain object, and every call or field read returns its type's default value, except the
// activity's getFreeSpaceAtMB(path), which answers the free megabytes of the disk holding that folder.
using System;
using System.IO;
namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) {}
		public ReturnType Call<ReturnType>(string methodName, params object[] args)
		{
			if (methodName == "getFreeSpaceAtMB" && typeof(ReturnType) == typeof(int)) return (ReturnType)(object)FreeMegabytes((string)args[0]);
			return default(ReturnType);
		}

		// The free space of the mounted disk that holds path (the longest mount point it starts with).
		static int FreeMegabytes(string path)
		{
			string full = Path.GetFullPath(path);
			DriveInfo best = null;
			foreach (DriveInfo d in DriveInfo.GetDrives())
				if (d.IsReady && full.StartsWith(d.RootDirectory.FullName, StringComparison.Ordinal) && (best == null || d.RootDirectory.FullName.Length > best.RootDirectory.FullName.Length))
					best = d;
			return best == null ? 0 : (int)Math.Min(best.AvailableFreeSpace / (1024 * 1024), int.MaxValue);
		}
		public void Dispose() {}
	}

	public class AndroidJavaClass : AndroidJavaObject
	{
		public AndroidJavaClass(string className) {}

		public FieldType GetStatic<FieldType>(string fieldName)
		{
			if (typeof(FieldType) == typeof(AndroidJavaObject)) return (FieldType)(object)new AndroidJavaObject();
			return default(FieldType);
		}
	}

	/// A C# object that stands for a Java interface; Java would call its methods by name.
	public class AndroidJavaProxy
	{
		public AndroidJavaProxy(string javaInterface) {}
	}
}
