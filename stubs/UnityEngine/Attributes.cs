// Stand-in for the engine's script attributes, written for this project from its callers.
// They only mark fields and classes; the stand-in's prefab building reads SerializeField.
using System;
namespace UnityEngine
{
	public sealed class SerializeField : Attribute {}

	public sealed class HideInInspector : Attribute {}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class Header : Attribute
	{
		public readonly string header;
		public Header(string header) { this.header = header; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class ExecuteInEditMode : Attribute {}

	[AttributeUsage(AttributeTargets.Class)]
	public sealed class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) {}
	}

	/// The component type that the marked component needs on its GameObject.
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public sealed class RequireComponent : Attribute
	{
		public Type m_Type0;
		public RequireComponent(Type requiredComponent) { m_Type0 = requiredComponent; }
	}
}
