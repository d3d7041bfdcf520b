// Placeholder declarations of the engine's types (values, components, attributes), to be replaced by the engine stand-in's real files.
using System;
namespace UnityEngine
{
	public class RectTransform : Transform {}
	public class Camera : Behaviour {}
	public class Light : Behaviour {}
	public class AudioSource : Behaviour {}
	public class AudioListener : Behaviour {}
	public class Animation : Behaviour {}
	public class Renderer : Component {}
	public class Collider : Component {}
	public class BoxCollider : Collider {}
	public class MeshFilter : Component {}
	public class ParticleSystem : Component {}
	public class ParticleEmitter : Component {}
	public class Texture : Object {}
	public class Texture2D : Texture {}
	public class RenderTexture : Texture {}
	public class Material : Object {}
	public class Shader : Object {}
	public class AudioClip : Object {}
	public class Font : Object {}
	public class AndroidJavaObject {}
	public class AndroidJavaProxy {}
	public struct Vector2 {}
	public struct Vector3 {}
	public struct Vector4 {}
	public struct Quaternion {}
	public struct Color {}
	public struct Color32 {}
	public struct Rect {}
	public enum TextureFormat { ARGB32 }
	public class SerializeField : Attribute {}
	public class HideInInspector : Attribute {}
	public class ExecuteInEditMode : Attribute {}
	public class RequireComponent : Attribute { public RequireComponent(Type t) {} }
	public class AddComponentMenu : Attribute { public AddComponentMenu(string s) {} }
	public class Header : Attribute { public Header(string s) {} }
	public class AndroidJavaClass : AndroidJavaObject {}
}
