// Placeholder declarations of the engine's types (object model, assets, WWW), to be replaced by the engine stand-in's real files.
using System;
namespace UnityEngine
{
	public class Object {}
	public class Component : Object {}
	public class Behaviour : Component {}
	public class MonoBehaviour : Behaviour {}
	public class ScriptableObject : Object {}
	public class GameObject : Object {}
	public class Transform : Component {}
	public class AssetBundle : Object {}
	public class YieldInstruction {}
	public class AsyncOperation : YieldInstruction {}
	public class AssetBundleCreateRequest : AsyncOperation {}
	public class WWW {}
}
