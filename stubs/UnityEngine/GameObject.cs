// Stands in for the engine (UnityEngine): GameObject, its components, activation, finding and messages.
// Written for this project from its callers.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool selfActive = true;
		internal bool keepOnLoad;
		internal readonly bool asset;     // part of a prefab held by Resources: no lifecycle, not found by Find
		readonly Transform _transform;

		public GameObject() : this("New Game Object") {}
		public GameObject(string name) : this(name, Resources.inSetup) {}
		public GameObject(string name, params Type[] components) : this(name, Resources.inSetup)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset)
		{
			this.name = name;
			this.asset = asset;
			_transform = new Transform();
			_transform.go = this;
			components.Add(_transform);
			if (!asset) EngineLoop.Register(this);
		}

		public Transform transform { get { return _transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted here, whereas in Unity assigning a tag that is not defined in the
		/// tag manager throws a UnityException.
		/// </summary>
		public string tag = "Untagged";
		public int layer;
		public bool activeSelf { get { return selfActive; } }
		public bool activeInHierarchy
		{
			get { return selfActive && (_transform.parent == null || _transform.parent.gameObject.activeInHierarchy); }
		}
		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			EngineLoop.Changed(this);
		}

		// --- components ---
		public Component AddComponent(Type componentType)
		{
			Component c = AttachComponent(componentType);
			EngineLoop.Changed(this);
			return c;
		}
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(string className) { return AddComponent(EngineLoop.FindType(className)); }

		internal Component AttachComponent(Type t) { return AttachComponent(t, true); }
		internal Component AttachComponent(Type t, bool required)
		{
			if (t == typeof(Transform)) return _transform;
			for (Type b = t; required && b != null; b = b.BaseType)
				foreach (System.Reflection.CustomAttributeData a in b.GetCustomAttributesData())
					if (a.AttributeType == typeof(RequireComponent))
						foreach (System.Reflection.CustomAttributeTypedArgument arg in a.ConstructorArguments)
						{
							var req = arg.Value as Type;
							if (req != null && !req.IsAbstract && GetComponent(req) == null) AttachComponent(req);
						}
			// a class with no parameterless constructor is made as the engine makes it: none of its own constructors
			// runs (the engine's base classes are set up)
			const System.Reflection.BindingFlags ctors = System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic;
			Type made = t;
			while (made.GetConstructor(ctors, null, Type.EmptyTypes, null) == null) made = made.BaseType;
			var c = (Component)(made == t ? Activator.CreateInstance(t, true) : System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t));
			if (made != t) made.GetConstructor(ctors, null, Type.EmptyTypes, null).Invoke(c, null);
			c.go = this;
			components.Add(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(string type)
		{
			foreach (Component c in components) if (c.GetType().Name == type) return c;
			return null;
		}
		public Component[] GetComponents(Type type) { return Collect(type, false, false, false).ToArray(); }
		public T[] GetComponents<T>() { return Cast<T>(Collect(typeof(T), false, false, false)); }

		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = Collect(type, true, false, true);
			return l.Count > 0 ? l[0] : null;
		}
		public T GetComponentInChildren<T>() { return (T)(object)GetComponentInChildren(typeof(T)); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive, false).ToArray(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Cast<T>(Collect(typeof(T), true, includeInactive, false)); }

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = _transform; t != null; t = t.parent)
				if (t.gameObject.activeInHierarchy)
				{
					Component c = t.gameObject.GetComponent(type);
					if (c != null) return c;
				}
			return null;
		}
		public T GetComponentInParent<T>() { return (T)(object)GetComponentInParent(typeof(T)); }

		List<Component> Collect(Type type, bool children, bool includeInactive, bool firstOnly)
		{
			var found = new List<Component>();
			CollectInto(found, type, children, includeInactive, firstOnly);
			return found;
		}
		void CollectInto(List<Component> found, Type type, bool children, bool includeInactive, bool firstOnly)
		{
			if (children && !includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (type.IsInstanceOfType(c)) { found.Add(c); if (firstOnly) return; }
			if (!children) return;
			foreach (Transform t in _transform)
			{
				t.gameObject.CollectInto(found, type, true, includeInactive, firstOnly);
				if (firstOnly && found.Count > 0) return;
			}
		}
		static T[] Cast<T>(List<Component> l)
		{
			var a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
		}

		// Unity 4 shortcut properties.
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }
		public Camera camera { get { return GetComponent<Camera>(); } }
		public Light light { get { return GetComponent<Light>(); } }
		public Renderer renderer { get { return GetComponent<Renderer>(); } }
		public GUITexture guiTexture { get { return GetComponent<GUITexture>(); } }

		// --- messages: every MonoBehaviour on the object that has the method receives it ---
		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { SendMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!Deliver(methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void BroadcastMessage(string methodName) { BroadcastMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, object value) { BroadcastMessage(methodName, value, SendMessageOptions.RequireReceiver); }
		public void BroadcastMessage(string methodName, SendMessageOptions options) { BroadcastMessage(methodName, null, options); }
		public void BroadcastMessage(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			foreach (Component c in Collect(typeof(Transform), true, false, false)) any |= c.gameObject.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
		public void SendMessageUpwards(string methodName) { SendMessageUpwards(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, object value) { SendMessageUpwards(methodName, value, SendMessageOptions.RequireReceiver); }
		public void SendMessageUpwards(string methodName, SendMessageOptions options) { SendMessageUpwards(methodName, null, options); }
		public void SendMessageUpwards(string methodName, object value, SendMessageOptions options)
		{
			bool any = false;
			for (Transform t = _transform; t != null; t = t.parent) any |= t.gameObject.Deliver(methodName, value);
			if (!any && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessageUpwards " + methodName + " has no receiver!");
		}
		bool Deliver(string methodName, object value)
		{
			bool any = false;
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) any |= EngineLoop.CallMessage((MonoBehaviour)c, methodName, value);
			return any;
		}

		// --- finding live, active objects ---
		public static GameObject Find(string name)
		{
			string[] path = name.Split('/');
			bool rooted = name.StartsWith("/");
			foreach (GameObject go in EngineLoop.ActiveObjects())
				if (Matches(go.transform, path, path.Length - 1, rooted)) return go;
			return null;
		}
		static bool Matches(Transform t, string[] path, int i, bool rooted)
		{
			for (; i >= 0 && path[i].Length > 0; i--, t = t.parent)
				if (t == null || t.name != path[i]) return false;
			return !rooted || t == null;
		}
		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		/// <summary>
		/// A tag that no live active object carries gives null in this stub; Unity throws a
		/// UnityException when the tag is not defined at all, and returns null only for a defined
		/// tag that no active object has.
		/// </summary>
		public static GameObject FindGameObjectWithTag(string tag)
		{
			foreach (GameObject go in EngineLoop.ActiveObjects()) if (go.tag == tag) return go;
			return null;
		}
		/// <summary>
		/// An undefined tag gives an empty array here, unlike Unity, which throws a UnityException
		/// for a tag that is not defined.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			return EngineLoop.ActiveObjects().FindAll(go => go.tag == tag).ToArray();
		}
	}
}
