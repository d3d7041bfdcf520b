// Stand-in for the engine's Android bridge (AndroidJavaObject, AndroidJavaClass, AndroidJavaProxy), written
// for this project from its callers. There is no device and no Java side: a static field of Java object type
// reads as a new plain object, and every call or field read returns its type's default value.
using System;
namespace UnityEngine
{
	public class AndroidJavaObject : IDisposable
	{
		public void Call(string methodName, params object[] args) {}
		public ReturnType Call<ReturnType>(string methodName, params object[] args) { return default(ReturnType); }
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
