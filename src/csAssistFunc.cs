using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;

/// <summary>
/// Shared helpers: conversions of server and table strings that never throw, prefab loading, panel
/// depths, transform setters, sub-value parsing, input checks, file names and touch positions.
/// </summary>
public static class csAssistFunc
{
	private const string kPROJECT_PREFAB_PATH = "Project/Thief/Prefabs/";

	// ====== string conversions (0 when the text is not a number) ============
	public static int ToInt(string str)
	{
		int value;
		return int.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0;
	}

	public static float ToFloat(string str)
	{
		float value;
		return float.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0f;
	}

	public static byte ToByte(string str)
	{
		byte value;
		return byte.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : (byte)0;
	}

	public static long ToLong(string str)
	{
		long value;
		return long.TryParse(str, NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : 0L;
	}

	public static double ToDouble(string str)
	{
		double value;
		return double.TryParse(str, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : 0.0;
	}

	// ====== stored strings: the same pair as the save files use ============
	public static string EncriptString(string str)
	{
		return csFileManager.EncriptString(str);
	}

	public static string DecriptString(string str)
	{
		return csFileManager.DecriptString(str);
	}

	// ====== prefabs ============
	private static string projectPrefabPath(string folder, string file)
	{
		if (string.IsNullOrEmpty(folder)) {
			return kPROJECT_PREFAB_PATH + file;
		}
		return kPROJECT_PREFAB_PATH + folder + "/" + file;
	}

	/// <summary>
	/// Instantiates "Project/Thief/Prefabs/folder/file" (or ".../file" with no folder) under parent.
	/// </summary>
	public static GameObject LoadTargetProjectPrefab(GameObject parent, string folder, string file)
	{
		return LoadResObj(parent, projectPrefabPath(folder, file));
	}

	public static T LoadTargetProjectPrefab<T>(GameObject parent, string folder, string file) where T : Component
	{
		return LoadTargetProjectPrefab(parent, folder, file).GetComponent<T>();
	}

	/// <summary>
	/// Same prefab path, instantiated without a parent; the caller places it.
	/// </summary>
	public static T LoadProjectPrefab<T>(string folder, string file) where T : Component
	{
		return LoadResObj(projectPrefabPath(folder, file)).GetComponent<T>();
	}

	/// <summary>
	/// Instantiates the prefab at a full Resources path under parent, or null when there is none.
	/// </summary>
	public static GameObject LoadResObj(GameObject parent, string path)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null) {
			return null;
		}
		return NGUITools.AddChild(parent, prefab);
	}

	public static GameObject LoadResObj(string path)
	{
		GameObject prefab = Resources.Load(path) as GameObject;
		if (prefab == null) {
			return null;
		}
		return UnityEngine.Object.Instantiate(prefab) as GameObject;
	}

	public static void LoadResTexture(UITexture tex, string path)
	{
		tex.mainTexture = Resources.Load(path) as Texture;
	}

	// ====== panel depth ============
	/// <summary>
	/// Highest depth among the active panels, 0 when there are none.
	/// </summary>
	public static int getForegroundDepth()
	{
		return getForcegroundDepth(null);
	}

	/// <summary>
	/// Highest depth among the active panels outside the given object, so that an object that keeps
	/// itself in front does not count its own panels.
	/// </summary>
	public static int getForcegroundDepth(GameObject exclude)
	{
		int maxDepth = 0;
		foreach (UIPanel panel in NGUITools.FindActive<UIPanel>()) {
			if (exclude != null && isUnder(panel.transform, exclude)) {
				continue;
			}
			if (panel.depth > maxDepth) {
				maxDepth = panel.depth;
			}
		}
		return maxDepth;
	}

	private static bool isUnder(Transform t, GameObject root)
	{
		for (; t != null; t = t.parent) {
			if (t.gameObject == root) return true;
		}
		return false;
	}

	// ====== transform setters ============
	public static void LocalTransformSetX(this Transform t, float x)
	{
		Vector3 pos = t.localPosition;
		pos.x = x;
		t.localPosition = pos;
	}

	public static void LocalTransformSetY(this Transform t, float y)
	{
		Vector3 pos = t.localPosition;
		pos.y = y;
		t.localPosition = pos;
	}

	public static void LocalTransformSetZ(this Transform t, float z)
	{
		Vector3 pos = t.localPosition;
		pos.z = z;
		t.localPosition = pos;
	}

	public static void LocalTransformSetXAndY(this Transform t, float x, float y)
	{
		Vector3 pos = t.localPosition;
		pos.x = x;
		pos.y = y;
		t.localPosition = pos;
	}

	public static void TransformSetY(this Transform t, float y)
	{
		Vector3 pos = t.position;
		pos.y = y;
		t.position = pos;
	}

	public static void RotationformSetX(this Transform t, float x)
	{
		Vector3 angles = t.localEulerAngles;
		angles.x = x;
		t.localEulerAngles = angles;
	}

	public static void RotationformSetY(this Transform t, float y)
	{
		Vector3 angles = t.localEulerAngles;
		angles.y = y;
		t.localEulerAngles = angles;
	}

	public static void RotationformSetZ(this Transform t, float z)
	{
		Vector3 angles = t.localEulerAngles;
		angles.z = z;
		t.localEulerAngles = angles;
	}

	public static void ScaleformSetX(this Transform t, float x)
	{
		Vector3 scale = t.localScale;
		scale.x = x;
		t.localScale = scale;
	}

	public static void ScaleformSetY(this Transform t, float y)
	{
		Vector3 scale = t.localScale;
		scale.y = y;
		t.localScale = scale;
	}

	public static void ScaleformSetZ(this Transform t, float z)
	{
		Vector3 scale = t.localScale;
		scale.z = z;
		t.localScale = scale;
	}

	public static void ScaleformSetXAndY(this Transform t, float x, float y)
	{
		Vector3 scale = t.localScale;
		scale.x = x;
		scale.y = y;
		t.localScale = scale;
	}

	/// <summary>
	/// Pop-in: grows the object to full size; callers shrink it right after the call, so it grows from there.
	/// </summary>
	public static void ScaleAnimationShow(GameObject obj)
	{
		csGameObjAnimation.ScaleTo(obj, 1f, 1f, null, null);
	}

	// ====== text ============
	/// <summary>
	/// The text with every match of the pattern removed.
	/// </summary>
	public static string strSubRegex(string text, string pattern)
	{
		return Regex.Replace(text, pattern, string.Empty);
	}

	/// <summary>
	/// The "k=v" pairs between the first '(' and the last ')': "L(x=10,y=-20)" gives {x:10, y:-20}. Null
	/// when the text has no brackets; an item without '=' is skipped.
	/// </summary>
	public static Dictionary<string, string> GetSubValues(string text)
	{
		string inner = bracketText(text);
		if (inner == null) {
			return null;
		}
		Dictionary<string, string> dic = new Dictionary<string, string>();
		foreach (string item in inner.Split(',')) {
			int eq = item.IndexOf('=');
			if (eq < 0) continue;
			dic[item.Substring(0, eq).Trim()] = item.Substring(eq + 1).Trim();
		}
		return dic;
	}

	/// <summary>
	/// The comma-separated keys between the brackets: "chain(a,b)" gives [a, b]; empty when there are none.
	/// </summary>
	public static List<string> GetSubKeys(string text)
	{
		List<string> keys = new List<string>();
		string inner = bracketText(text);
		if (inner == null) {
			return keys;
		}
		foreach (string item in inner.Split(',')) {
			if (item.Trim().Length > 0) keys.Add(item.Trim());
		}
		return keys;
	}

	private static string bracketText(string text)
	{
		if (string.IsNullOrEmpty(text)) return null;
		int open = text.IndexOf('(');
		int close = text.LastIndexOf(')');
		if (open < 0 || close < open) return null;
		return text.Substring(open + 1, close - open - 1);
	}

	/// <summary>
	/// Serial codes and move-device codes: letters and digits only.
	/// </summary>
	public static bool IsAuthCode(string str)
	{
		return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, "^[0-9A-Za-z]+$");
	}

	/// <summary>
	/// Names: hiragana, katakana (with the long vowel mark) and kanji only.
	/// </summary>
	public static bool IsJapaness(string str)
	{
		return !string.IsNullOrEmpty(str) && Regex.IsMatch(str, "^[\\p{IsHiragana}\\p{IsKatakana}\\p{IsCJKUnifiedIdeographs}々ー]+$");
	}

	// ====== file names ============
	/// <summary>
	/// Cache file name of a downloaded image: the URL without its scheme, every character other than
	/// letters, digits, '.', '-' and '_' turned into '_', so different URLs keep different names.
	/// </summary>
	public static string ConvertUrlImageToFilename(string url)
	{
		int scheme = url.IndexOf("://");
		string name = scheme < 0 ? url : url.Substring(scheme + 3);
		return Regex.Replace(name, "[^0-9A-Za-z._-]", "_");
	}

	/// <summary>
	/// The last segment of the URL's path: "http://host/a/b.zmg?v=1" gives "b.zmg".
	/// </summary>
	public static string ConvertUrlImageToOnlyFilename(string url)
	{
		int query = url.IndexOf('?');
		if (query >= 0) url = url.Substring(0, query);
		return url.Substring(url.LastIndexOf('/') + 1);
	}

	/// <summary>
	/// "CHAR/sub/name" gives "name".
	/// </summary>
	public static string ConvertAssetBundleImageToFilename(string path)
	{
		return path.Substring(path.LastIndexOf('/') + 1);
	}

	/// <summary>
	/// "CHAR/sub/name" gives "CHAR/sub/" (with the separator, "" when there is no folder).
	/// </summary>
	public static string ConvertAssetBundleImageToPath(string path)
	{
		return path.Substring(0, path.LastIndexOf('/') + 1);
	}

	public static void DeleteFile(string path)
	{
		if (File.Exists(path)) {
			File.Delete(path);
		}
	}

	// ====== touch positions ============
	/// <summary>
	/// The mouse (touch) position in world coordinates.
	/// </summary>
	public static Vector2 ConvertMouseToNGUI(Camera cam)
	{
		Vector3 pos = cam.ScreenToWorldPoint(Input.mousePosition);
		return new Vector2(pos.x, pos.y);
	}

	/// <summary>
	/// The mouse position in UI-root units: the root scales the canvas height to 2 world units.
	/// </summary>
	public static Vector3 ConvertMouseToNGUILocalPosition(Camera cam)
	{
		Vector2 pos = ConvertMouseToNGUI(cam);
		return new Vector3(pos.x * (C.kSC_HEIGHT * 0.5f), pos.y * (C.kSC_HEIGHT * 0.5f), 0f);
	}

	/// <summary>
	/// True when the two points are no farther apart than length.
	/// </summary>
	public static bool isNear(this Vector2 a, Vector2 b, float length)
	{
		return Vector2.Distance(a, b) <= length;
	}

	// ====== misc ============
	/// <summary>
	/// Removes every child of the grid; they leave the grid at once, so the next items counted are the new ones.
	/// </summary>
	public static void RemoveAllGridChildList(UIGrid grid)
	{
		Transform t = grid.transform;
		while (t.childCount > 0) {
			Transform child = t.GetChild(0);
			child.parent = null;
			UnityEngine.Object.Destroy(child.gameObject);
		}
	}

	/// <summary>
	/// A random value within range of center.
	/// </summary>
	public static float genarateRandomValue(float center, float range)
	{
		return center + UnityEngine.Random.Range(-range, range);
	}

	/// <summary>
	/// The same, scaled: (0, 1, 2π) gives a random angle.
	/// </summary>
	public static float genarateRandomValue(float center, float range, float scale)
	{
		return genarateRandomValue(center, range) * scale;
	}

	public static void SetSsAnimation(SsSprite sprite, SsAnimation animation)
	{
		sprite.Animation = animation;
	}
}
