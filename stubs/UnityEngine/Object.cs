// Stands in for the engine (UnityEngine): the base of every engine object, with destruction, the engine's
// null rule and Instantiate. Written for this project from its callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string _name = "";

		public virtual string name { get { return _name; } set { _name = value; } }

		// The engine's rule: a destroyed object compares equal to null and reads as false.
		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null, bn = (object)b == null;
			if (an && bn) return true;
			if (bn) return a.destroyed;
			if (an) return b.destroyed;
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return o != null; }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && destroyed; }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// --- destruction ---
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { if ((object)obj != null) EngineLoop.ScheduleDestroy(obj, t); }
		public static void DestroyObject(Object obj) { Destroy(obj, 0f); }
		public static void DestroyObject(Object obj, float t) { Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { if ((object)obj != null) EngineLoop.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target is Component ? ((Component)target).gameObject : null);
			if (go != null) go.transform.root.gameObject.keepOnLoad = true;
		}

		// --- finding ---
		public static Object FindObjectOfType(Type type)
		{
			foreach (Object o in EngineLoop.LiveObjects(type, false)) return o;
			return null;
		}
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = EngineLoop.LiveObjects(type, false);
			Array a = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) a.SetValue(found[i], i);
			return (Object[])a;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return (T[])FindObjectsOfType(typeof(T)); }

		// --- Instantiate: clones the object tree and the components' serialized fields; references that
		// point inside the cloned tree are re-pointed to the clones ---
		public static Object Instantiate(Object original) { return Clone(original, false, default(Vector3), default(Quaternion)); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, true, position, rotation); }
		public static T Instantiate<T>(T original) where T : Object { return (T)Clone(original, false, default(Vector3), default(Quaternion)); }

		static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (src == null)
			{
				// Anything that is neither a game object nor a component gets a shallow memberwise
				// copy here, so arrays, lists and other reference fields stay shared with the
				// original; Unity instead copies the object's serialized data.
				Object copy = (Object)original.MemberwiseClone();
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			EngineLoop.BeginDefer();
			GameObject root;
			try
			{
				root = CloneObject(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<object, object> p in map)
					if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map, 0);
				if (place) { root.transform.position = position; root.transform.rotation = rotation; }
			}
			finally { EngineLoop.EndDefer(); }
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneObject(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name);
			map[src] = go;
			go.tag = src.tag; go.layer = src.layer; go.selfActive = src.selfActive;
			Transform st = src.transform, t = go.transform;
			map[st] = t;
			t.SetParentRaw(parent);
			t.localPosition = st.localPosition; t.localRotation = st.localRotation; t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component n = go.AttachComponent(c.GetType(), false);
				if (c is Behaviour) ((Behaviour)n).enabledRaw = ((Behaviour)c).enabledRaw;
				map[c] = n;
			}
			foreach (Transform child in st) CloneObject(child.gameObject, t, map);
			return go;
		}

		// Copies what the engine would serialize: the game's public and [SerializeField] fields of serializable
		// types; the stand-in's own engine types (namespace UnityEngine) keep all their fields but [NonSerialized] ones.
		static void CopyFields(object from, object to, Dictionary<object, object> map, int depth)
		{
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
			{
				bool engine = t.Namespace == "UnityEngine" && t.Assembly == typeof(Object).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (engine ? f.IsNotSerialized : !IsSerialized(f)) continue;
					object v = f.GetValue(from);
					if (CopyValue(ref v, map, depth, engine)) f.SetValue(to, v);
				}
			}
		}

		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsInitOnly || f.IsNotSerialized) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) return false;
			return IsSerializable(f.FieldType);
		}

		static bool IsSerializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && IsSerializable(t.GetElementType());
			if (t.IsGenericType) return t.GetGenericTypeDefinition() == typeof(List<>) && IsSerializable(t.GetGenericArguments()[0]);
			if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface || t.IsAbstract) return false;
			if (t.IsValueType && t.Namespace == "UnityEngine") return true;
			return t.IsSerializable && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		// Converts a field value for the clone; false when the field is not to be copied.
		static bool CopyValue(ref object v, Dictionary<object, object> map, int depth, bool engine)
		{
			if (v == null || v is string || v.GetType().IsPrimitive || v.GetType().IsEnum) return true;
			object mapped;
			if (v is Object) { if (map.TryGetValue(v, out mapped)) v = mapped; return true; }
			if (v is Array)
			{
				var a = (Array)((Array)v).Clone();
				for (int i = 0; i < a.Length; i++) { object e = a.GetValue(i); CopyValue(ref e, map, depth, engine); a.SetValue(e, i); }
				v = a;
				return true;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) { object c = e; CopyValue(ref c, map, depth, engine); l.Add(c); }
				v = l;
				return true;
			}
			if (t.IsValueType) return true;
			if (engine && !IsSerializable(t)) return true;
			if (!IsSerializable(t)) return false;
			if (depth >= 7) { v = null; return true; }
			object copy = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
			CopyFields(v, copy, map, depth + 1);
			v = copy;
			return true;
		}
	}
}
