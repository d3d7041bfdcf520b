// Stands in for the engine (UnityEngine): Resources, TextAsset, AssetBundle and ScriptableObject.
// Written for this project from its callers.
// Resources.Load: files under the output's Resources/ folder give TextAssets (text and bytes); textures, sounds and
// fonts are blank placeholders; a prefab path gives a prefab built from the game's classes (see BuildPrefab). The
// project's Resources hold no SpriteStudio animation (SsAnimation) and no story art (the folders CHAR/, BG/, EF/, BTN/ that the
// resource download fills): each comes from its downloaded bundle, as on the device.
// An AssetBundle here holds the raw bytes of the downloaded ".unity3d" file, the names of its assets one a line: loaded as a
// TextAsset it gives those bytes, as a texture, sound or SpriteStudio animation a blank placeholder of a name it holds.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public class ScriptableObject : Object {}

	public class TextAsset : Object
	{
		readonly byte[] _bytes;
		public TextAsset() : this(new byte[0]) {}
		internal TextAsset(byte[] bytes) { _bytes = bytes; }
		public byte[] bytes { get { return _bytes; } }
		public string text
		{
			get
			{
				int skip = _bytes.Length >= 3 && _bytes[0] == 0xEF && _bytes[1] == 0xBB && _bytes[2] == 0xBF ? 3 : 0;
				return Encoding.UTF8.GetString(_bytes, skip, _bytes.Length - skip);
			}
		}
		public override string ToString() { return text; }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>();
		static readonly string[] images = { ".png", ".jpg", ".jpeg", ".tga", ".psd", ".gif", ".bmp" };
		static readonly string[] sounds = { ".ogg", ".wav", ".mp3", ".aif", ".aiff" };
		static readonly string[] downloaded = { "CHAR", "BG", "EF", "BTN" };

		internal static void Clear() { cache.Clear(); }
		// While a prefab's setup runs, the GameObjects it makes are parts of that asset (it parents them there).
		internal static bool inSetup;

		public static Object Load(string path) { return Load(path, typeof(Object)); }
		public static T Load<T>(string path) where T : Object { return Load(path, typeof(T)) as T; }
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type type = systemTypeInstance;
			string key = path + "|" + type.FullName;
			Object found;
			if (cache.TryGetValue(key, out found) && found != null) return found;
			found = Find(path, type);
			if (found != null) cache[key] = found;
			return found;
		}

		public static AsyncOperation UnloadUnusedAssets() { return new AsyncOperation { isDone = true }; }

		static Object Find(string path, Type type)
		{
			string name = path.Substring(path.LastIndexOf('/') + 1);
			bool wantsObject = type == typeof(GameObject) || typeof(Component).IsAssignableFrom(type);
			string file = wantsObject ? null : FindFile(path);
			string ext = file == null ? "" : Path.GetExtension(file).ToLowerInvariant();
			if (type == typeof(Object) && file != null)
				type = Array.IndexOf(images, ext) >= 0 ? typeof(Texture2D) : Array.IndexOf(sounds, ext) >= 0 ? typeof(AudioClip) : typeof(TextAsset);
			Object asset;
			if (type == typeof(TextAsset))
				asset = file == null ? null : new TextAsset(File.ReadAllBytes(file));
			else if (type == typeof(SsAnimation) || Array.IndexOf(downloaded, path.Split('/')[0]) >= 0) return null;
			else if (type == typeof(Object) || wantsObject)
			{
				Type root;
				if (!EngineLoop.prefabs.TryGetValue(path, out root)) root = EngineLoop.FindType("cs" + name) ?? EngineLoop.FindType(name);
				if (root == null && type == typeof(Object) && Array.IndexOf(path.Split('/'), "Prefabs") < 0 && !EngineLoop.prefabSetups.ContainsKey(path) && !EngineLoop.prefabMore.ContainsKey(path)) return null;
				GameObject prefab = BuildOnce(path, root);
				return type == typeof(GameObject) || type == typeof(Object) ? prefab : prefab.GetComponent(type);
			}
			else asset = Blank(type);
			if (asset != null) asset.name = name;
			return asset;
		}

		static GameObject BuildOnce(string path, Type root)
		{
			Object cached;
			if (cache.TryGetValue(path + "|prefab", out cached)) return (GameObject)cached;
			Type[] more;
			EngineLoop.prefabMore.TryGetValue(path, out more);
			GameObject prefab = BuildPrefab(path.Substring(path.LastIndexOf('/') + 1), root, more);
			cache[path + "|prefab"] = prefab;
			Action<GameObject> setup;
			if (EngineLoop.prefabSetups.TryGetValue(path, out setup))
			{
				bool outer = inSetup;	// a setup may load another prefab with its own setup
				inSetup = true;
				try { setup(prefab); } finally { inSetup = outer; }
			}
			return prefab;
		}

		// A blank texture, sound, font or other asset, as the stand-in draws and plays nothing.
		internal static Object Blank(Type type)
		{
			if (type == typeof(Object) || type == typeof(Texture) || type == typeof(Texture2D)) return new Texture2D(2, 2);
			if (type.IsAbstract || type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null) return null;
			return (Object)Activator.CreateInstance(type, true);
		}

		static string FindFile(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path.Replace('/', Path.DirectorySeparatorChar));
			string dir = Path.GetDirectoryName(full), name = Path.GetFileName(full);
			if (!Directory.Exists(dir)) return null;
			foreach (string f in Directory.GetFiles(dir))
				if (string.Equals(Path.GetFileNameWithoutExtension(f), name, StringComparison.OrdinalIgnoreCase) && !f.EndsWith(".meta")) return f;
			return null;
		}

		// The prefab as the asset would hold it: the root component (and the others registered for the root), and each public or [SerializeField] field of a
		// GameObject or Component type filled with a child object carrying it, three levels deep. Arrays and lists
		// are empty (not null). The prefab is an asset: it runs no lifecycle and Find does not see it; Instantiate clones it.
		static GameObject BuildPrefab(string name, Type root, Type[] more)
		{
			var go = new GameObject(name, true);
			Component c = root == null ? null : go.AttachComponent(root);
			if (more != null) foreach (Type t in more) if (go.GetComponent(t) == null) go.AttachComponent(t);
			if (c != null) Fill(c, 1);
			return go;
		}

		static void Fill(Component c, int depth)
		{
			for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					Type ft = f.FieldType;
					if (!Object.IsSerialized(f) || ft.IsAbstract || f.GetValue(c) != null) continue;
					// a serialized array or list is never null in an asset: empty unless the asset fills it
					if (ft.IsArray) { f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0)); continue; }
					if (ft.IsGenericType) { f.SetValue(c, Activator.CreateInstance(ft)); continue; }
					if (ft != typeof(GameObject) && !typeof(Component).IsAssignableFrom(ft)) continue;
					var child = new GameObject(f.Name, true);
					child.transform.SetParentRaw(c.transform);
					if (ft == typeof(GameObject)) { f.SetValue(c, child); continue; }
					Component part = child.AttachComponent(ft);
					f.SetValue(c, part);
					if (depth < 3) Fill(part, depth + 1);
				}
		}
	}

	public class AssetBundle : Object
	{
		readonly byte[] data;
		internal AssetBundle(byte[] data) { this.data = data; }

		public static AssetBundleCreateRequest CreateFromMemory(byte[] binary)
		{
			return new AssetBundleCreateRequest { isDone = true, assetBundle = binary == null || binary.Length == 0 ? null : new AssetBundle(binary) };
		}
		public static AssetBundle CreateFromFile(string path) { return File.Exists(path) ? new AssetBundle(File.ReadAllBytes(path)) : null; }

		public Object mainAsset { get { return null; } }
		public Object Load(string name) { return Load(name, typeof(TextAsset)); }
		public Object Load(string name, Type type)
		{
			Object asset = type == typeof(TextAsset) || type == typeof(Object) ? new TextAsset(data) : typeof(Component).IsAssignableFrom(type) || type == typeof(GameObject)
				|| Array.IndexOf(Encoding.UTF8.GetString(data).Split('\n'), name) < 0 ? null : Resources.Blank(type);
			if (asset != null) asset.name = name;
			return asset;
		}
		public void Unload(bool unloadAllLoadedObjects) {}
	}
}
