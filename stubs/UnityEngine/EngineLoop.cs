// Stands in for the engine (UnityEngine): the player loop and the one static world that it drives.
// Written for this project from its callers (the game's scripts, host/ and tests/).
//
// Public API for host/ and tests/ (see also /work/tools/ENGINE_API.md):
//   EngineLoop.RegisterScene(string name, Action builder)  the builder makes the scene's objects when
//                                                           Application.LoadLevel(name) takes effect
//   EngineLoop.RegisterPrefab(string path, Type rootComponent, params Type[] moreOnRoot)
//   EngineLoop.RegisterPrefab(string path, Type rootComponent, Action<GameObject> setup)
//                                                           the root component of the prefab that Resources.Load(path)
//                                                           builds (null: "cs" + name, else name), and what else its
//                                                           asset holds: more components on the root, or a setup run
//                                                           once on the built prefab (GameObjects it makes are parts
//                                                           of the asset)
//   EngineLoop.RunFrame() / RunFrames(int n)                one frame: Start, Update, Invoke, coroutines,
//                                                           animation events, LateUpdate, the enabled cameras' OnRenderImage,
//                                                           OnGUI (GUI.Press: a touch on a button), end-of-frame coroutines,
//                                                           destroys, scene load
//   EngineLoop.Pause(bool paused)                           OnApplicationPause(paused) on every live behaviour
//   EngineLoop.Reset()                                      destroys everything and clears scenes, prefabs,
//                                                           PlayerPrefs cache, time, log and the quit flag
//   EngineLoop.Log                                          every Debug line printed so far
//   EngineLoop.QuitRequested                                set by Application.Quit
//   Application.persistentDataPath (settable)               where PlayerPrefs and the game's files live
//   Time.deltaTime is fixed at EngineLoop.FrameTime (1/30 s).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		public const float FrameTime = 1f / 30f;
		public static readonly List<string> Log = new List<string>();
		public static bool QuitRequested;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, float>> destroys = new List<KeyValuePair<Object, float>>();
		internal static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Type> prefabs = new Dictionary<string, Type>();
		internal static readonly Dictionary<string, Type[]> prefabMore = new Dictionary<string, Type[]>();
		internal static readonly Dictionary<string, Action<GameObject>> prefabSetups = new Dictionary<string, Action<GameObject>>();
		internal static string pendingScene;
		internal static AsyncOperation pendingSceneOp;
		static int deferDepth;
		static readonly List<GameObject> deferred = new List<GameObject>();

		class Invocation { public MonoBehaviour owner; public string name; public float due, rate; }

		public static void RegisterScene(string name, Action builder) { scenes[name] = builder; }
		public static void RegisterPrefab(string path, Type rootComponent, params Type[] moreOnRoot)
		{
			if (rootComponent != null) prefabs[path] = rootComponent;
			if (moreOnRoot.Length > 0) prefabMore[path] = moreOnRoot;
		}
		public static void RegisterPrefab(string path, Type rootComponent, Action<GameObject> setup)
		{
			if (rootComponent != null) prefabs[path] = rootComponent;
			prefabSetups[path] = setup;
		}

		public static void RunFrames(int n) { for (int i = 0; i < n && !QuitRequested; i++) RunFrame(); }

		public static void RunFrame()
		{
			Time.Advance();
			MonoBehaviour[] list = behaviours.ToArray();
			foreach (MonoBehaviour b in list)
				if (!b.destroyed && !b.started && b.enabledRaw && b.onEnabled)
				{
					b.started = true;
					Call(b, "Start");
				}
			foreach (MonoBehaviour b in list) if (Runs(b)) Call(b, "Update");
			foreach (Invocation inv in invokes.ToArray())
			{
				if (inv.owner.destroyed) { invokes.Remove(inv); continue; }
				if (Time.time < inv.due || !invokes.Contains(inv)) continue;
				if (inv.rate >= 0f) inv.due += Math.Max(inv.rate, 0.001f); else invokes.Remove(inv);
				if (!Call(inv.owner, inv.name)) Debug.LogError("Trying to Invoke method: " + inv.owner.GetType().Name + "." + inv.name + " couldn't be called.");
			}
			ResumeCoroutines(false);
			Animation.Tick();
			foreach (MonoBehaviour b in list) if (Runs(b)) Call(b, "LateUpdate");
			foreach (Object cam in LiveObjects(typeof(Camera), false)) if (((Camera)cam).enabled) Render((Camera)cam);
			foreach (MonoBehaviour b in list) if (Runs(b)) Call(b, "OnGUI");
			GUI.pressed = null;	// a touch on no button is lost
			ResumeCoroutines(true);
			foreach (KeyValuePair<Object, float> d in destroys.ToArray())
				if (d.Value <= Time.time) { destroys.Remove(d); DestroyNow(d.Key); }
			if (pendingScene != null && (pendingSceneOp == null || pendingSceneOp.allowSceneActivation)) LoadPendingScene();
		}

		// The app goes to the background (true) or comes back (false): OnApplicationPause(bool) on every live behaviour.
		public static void Pause(bool paused)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.gameObject.activeInHierarchy) CallMessage(b, "OnApplicationPause", paused);
		}

		// A camera renders: its object's image effects take the frame (OnRenderImage(source, destination); null: the screen).
		internal static void Render(Camera cam)
		{
			foreach (Component c in cam.gameObject.components.ToArray())
			{
				var b = c as MonoBehaviour;
				MethodInfo m = b == null || !Runs(b) ? null : FindMethod(b.GetType(), "OnRenderImage", 2);
				if (m != null) Run(b, m, new object[] { new RenderTexture(Screen.width, Screen.height, 24, RenderTextureFormat.ARGB32), null });
			}
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.started && b.enabledRaw && b.onEnabled; }

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); behaviours.Clear(); coroutines.Clear(); invokes.Clear(); destroys.Clear();
			scenes.Clear(); prefabs.Clear(); prefabMore.Clear(); prefabSetups.Clear(); deferred.Clear(); deferDepth = 0;
			pendingScene = null; pendingSceneOp = null;
			Resources.Clear();
			PlayerPrefs.Clear();
			Animation.Clear();
			Application.loadedLevelName = "";
			Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
			Time.Reset();
			Log.Clear();
			QuitRequested = false;
		}

		// --- scenes ---
		static void LoadPendingScene()
		{
			string name = pendingScene;
			AsyncOperation op = pendingSceneOp;
			pendingScene = null; pendingSceneOp = null;
			Action builder;
			if (!scenes.TryGetValue(name, out builder))
			{
				Debug.LogError("Level '" + name + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform.parent == null && !go.keepOnLoad) DestroyNow(go);
			Application.loadedLevelName = name;
			BeginDefer();
			try { builder(); }
			finally { EndDefer(); }
			if (op != null) op.isDone = true;
		}

		// --- registry and lifecycle ---
		internal static void Register(GameObject go) { objects.Add(go); Changed(go); }

		internal static List<GameObject> ActiveObjects() { return objects.FindAll(go => !go.destroyed && go.activeInHierarchy); }

		internal static List<Object> LiveObjects(Type type, bool includeInactive)
		{
			var found = new List<Object>();
			foreach (GameObject go in objects)
			{
				if (go.destroyed || !(includeInactive || go.activeInHierarchy)) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				else foreach (Component c in go.components) if (type.IsInstanceOfType(c)) found.Add(c);
			}
			return found;
		}

		// An object was created or its activation changed: the engine calls Awake/OnEnable/OnDisable as due.
		// While a scene is being built or a clone made, the calls wait until it is complete.
		internal static void Changed(GameObject go)
		{
			if (go.asset) return;
			if (deferDepth > 0) deferred.Add(go); else Refresh(go);
		}
		internal static void BeginDefer() { deferDepth++; }
		internal static void EndDefer()
		{
			if (--deferDepth > 0) return;
			GameObject[] list = deferred.ToArray();
			deferred.Clear();
			foreach (GameObject go in list) if (!go.destroyed) Refresh(go);
		}

		static void Refresh(GameObject go)
		{
			bool active = go.activeInHierarchy;
			foreach (Component c in go.components.ToArray())
			{
				var anim = c as Animation;
				if (anim != null && active && anim.playAutomatically && !anim.autoPlayed) { anim.autoPlayed = true; anim.Play(); }
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed) continue;
				if (active && go.activeInHierarchy)
				{
					if (!b.awoken)
					{
						b.awoken = true;
						behaviours.Add(b);
						Call(b, "Awake");
						if (b.destroyed || !go.activeInHierarchy) continue;
					}
					if (b.enabledRaw && !b.onEnabled) { b.onEnabled = true; Call(b, "OnEnable"); }
					else if (!b.enabledRaw && b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				}
				else
				{
					if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
					StopCoroutines(b, co => true);
				}
			}
			foreach (Transform t in go.transform) if (!t.gameObject.destroyed) Refresh(t.gameObject);
		}

		// --- destruction ---
		internal static void ScheduleDestroy(Object o, float t) { destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t)); }

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject)
			{
				var go = (GameObject)o;
				go.transform.SetParentRaw(null);
				DestroyTree(go);
			}
			else if (o is Transform) Debug.LogError("Can't destroy Transform component of '" + o.name + "'.");
			else if (o is Component)
			{
				var c = (Component)o;
				DestroyComponent(c);
				c.go.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void DestroyTree(GameObject go)
		{
			foreach (Component c in go.components.ToArray()) DestroyComponent(c);
			foreach (Transform t in go.transform) DestroyTree(t.gameObject);
			go.destroyed = true;
			objects.Remove(go);
		}
		static void DestroyComponent(Component c)
		{
			var b = c as MonoBehaviour;
			if (b != null)
			{
				if (b.onEnabled) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b.awoken) Call(b, "OnDestroy");
				StopCoroutines(b, co => true);
				CancelInvoke(b, null);
				behaviours.Remove(b);
			}
			c.destroyed = true;
		}

		// --- coroutines ---
		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) { Debug.LogError("Coroutine couldn't be started: the routine is null."); return null; }
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			bool more;
			try { more = co.routine.MoveNext(); }
			catch (Exception e) { Debug.LogException(Unwrap(e)); more = false; }
			if (co.done) return;
			if (!more || co.owner.destroyed) { co.done = true; coroutines.Remove(co); return; }
			object y = co.routine.Current;
			co.waitFrame = Time.frameCount;
			if (y is WaitForSeconds) co.waitUntil = Time.time + ((WaitForSeconds)y).seconds;
			if (y is IEnumerator) y = StartCoroutine(co.owner, (IEnumerator)y, null);
			co.wait = y;
		}

		static void ResumeCoroutines(bool endOfFrame)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				object w = co.wait;
				bool ready;
				if (w is WaitForEndOfFrame) ready = endOfFrame;
				else if (endOfFrame || Time.frameCount <= co.waitFrame) ready = false;
				else if (w is WaitForSeconds) ready = Time.time >= co.waitUntil;
				else if (w is Coroutine) ready = ((Coroutine)w).done;
				else if (w is WWW) ready = ((WWW)w).isDone;
				else if (w is AsyncOperation) ready = ((AsyncOperation)w).isDone;
				else ready = true;
				if (ready) Step(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)owner && which(co)) { co.done = true; coroutines.Remove(co); }
		}

		// --- Invoke ---
		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, name = name, due = Time.time + time, rate = rate });
		}
		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (name == null || i.name == name));
		}
		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return invokes.Exists(i => i.owner == (object)owner && (name == null || i.name == name));
		}

		// --- calling the game's methods by name, at any access level ---
		static readonly Dictionary<(Type, string, int), MethodInfo> methodCache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo FindMethod(Type type, string name, int paramCount)
		{
			var key = (type, name, paramCount);
			MethodInfo found;
			if (methodCache.TryGetValue(key, out found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == paramCount && !m.IsGenericMethodDefinition) { found = m; break; }
			methodCache[key] = found;
			return found;
		}

		// Calls a parameterless method if the behaviour has it; a returned IEnumerator runs as a coroutine.
		internal static bool Call(MonoBehaviour b, string name)
		{
			MethodInfo m = FindMethod(b.GetType(), name, 0);
			if (m == null) return false;
			Run(b, m, null);
			return true;
		}

		// SendMessage: the method with one parameter takes the value, one without parameters is called as well.
		internal static bool CallMessage(MonoBehaviour b, string name, object value)
		{
			MethodInfo m1 = FindMethod(b.GetType(), name, 1), m0 = FindMethod(b.GetType(), name, 0);
			if (m1 != null && (value == null ? !m1.GetParameters()[0].ParameterType.IsValueType || m0 == null : m1.GetParameters()[0].ParameterType.IsInstanceOfType(value)))
			{
				object arg = value ?? (m1.GetParameters()[0].ParameterType.IsValueType ? Activator.CreateInstance(m1.GetParameters()[0].ParameterType) : null);
				Run(b, m1, new object[] { arg });
				return true;
			}
			if (m0 == null) return false;
			Run(b, m0, null);
			return true;
		}

		static void Run(MonoBehaviour b, MethodInfo m, object[] args)
		{
			object r;
			try { r = m.Invoke(b, args); }
			catch (Exception e) { Debug.LogException(Unwrap(e)); return; }
			if (r is IEnumerator && !b.destroyed) StartCoroutine(b, (IEnumerator)r, m.Name);
		}

		static Exception Unwrap(Exception e) { return e is TargetInvocationException && e.InnerException != null ? e.InnerException : e; }

		// --- types by name, from the loaded assemblies (the game's first) ---
		static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
		internal static Type FindType(string name)
		{
			Type found;
			if (typeCache.TryGetValue(name, out found)) return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (a.IsDynamic) continue;
				Type[] types;
				try { types = a.GetTypes(); } catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && t.Name == name && typeof(Component).IsAssignableFrom(t) && !t.IsAbstract && !t.IsGenericTypeDefinition)
					{
						if (found == null || a.GetName().Name == "Game") found = t;
					}
			}
			if (found != null) typeCache[name] = found;
			return found;
		}
	}
}
