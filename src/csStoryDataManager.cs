/*
 * Caches loaded UIAtlas, SsAnimation and Texture objects in three dictionaries keyed by string.
 * The set methods add an entry only when its key is absent, and the get methods return null on a
 * miss. Unload removes one key or everything, then calls Resources.UnloadUnusedAssets and
 * GC.Collect. A second path works from a snapshot: copyKeyList records the current keys,
 * UnloadAllWithoutArray drops from that record the keys to keep, and UnloadKeyList removes the
 * rest. listFailLoadList collects descriptor failures reported by SceneData.SpriteData.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStoryDataManager
{
	private bool isTest;
	//atlasデータ.
	public Dictionary<string, UIAtlas> dictAtlasDatas = new Dictionary<string, UIAtlas>();
	//spriteAnimation用データ.
	public Dictionary<string, SsAnimation> dictAnimDatas = new Dictionary<string, SsAnimation>();
	//texデータ.
	public Dictionary<string, Texture> dictTexDatas = new Dictionary<string, Texture>();

	//unload用リスト.
	private HashSet<string> _listAtlasKey = new HashSet<string>();
	/// <summary>
	/// Snapshots filled by copyKeyList. They are not updated when entries are set or unloaded, so
	/// they can hold keys already gone, which the unload methods skip.
	/// </summary>
	private HashSet<string> _listAniKey = new HashSet<string>();
	private HashSet<string> _listTexKey = new HashSet<string>();
	/// <summary>
	/// Filled by SceneData.SpriteData.setAni1 when debug logging is on; nothing in this class
	/// clears it.
	/// </summary>
	public List<string> listFailLoadList = new List<string>();


	public csStoryDataManager ()
    {
	
	}
	private void Start()
    {
		
	}

	public UIAtlas getAtlasDatas(string key)
    {
        if ((dictAtlasDatas != null) && (this.dictAtlasDatas.TryGetValue(key, out UIAtlas atlas)))
        {
            return atlas;
        }
		return null;
	}

	//****************************************
	//データ取得が成功した場合はアニメーションデータを返す
	//データ取得に失敗した場合はnullを返す.
	//****************************************
	public SsAnimation getAnimDatas(string key)
	{
        if (dictAnimDatas != null && dictAnimDatas.TryGetValue(key, out SsAnimation ss))
        {
            return ss;
        }
		return null;
	}

	/// <summary>
	/// Logs the key and asset name of every entry, in the order atlases, textures, animations.
	/// </summary>
	public void showLogDataList()
	{
		Debug.Log("--atlas--");
		foreach( string k in dictAtlasDatas.Keys)
		{
			Debug.Log(k + " - " + dictAtlasDatas[k].name);
		}
		Debug.Log("--tex--");
		foreach( string k in dictTexDatas.Keys)
		{
			Debug.Log(k + " - " + dictTexDatas[k].name);
		}
		Debug.Log("--ss--");
		foreach( string k in dictAnimDatas.Keys)
		{
			Debug.Log(k + " - " + dictAnimDatas[k].name);
		}
	}

    //****************************************
    //データ取得が成功した場合はテクスチャデータを返す
    //データ取得に失敗した場合はnullを返す.
    //****************************************
    public Texture getTexDatas(string key)
    {
        if ((dictTexDatas != null) && dictTexDatas.TryGetValue(key, out Texture tex))
        {
            return tex;
        }
		return null;
	}

	/// <summary>
	/// Null or empty keys return false before ContainsKey, which would throw on null.
	/// </summary>
	public bool isHaveAtlasData(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}

		return dictAtlasDatas.ContainsKey(key);
	}

	public bool isHaveAniData(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}
		
		return dictAnimDatas.ContainsKey(key);
	}

	public bool isHaveTexData(string key)
	{
		if (string.IsNullOrEmpty(key))
		{
			return false;
		}
		
		return dictTexDatas.ContainsKey(key);
		
	}

	/// <summary>
	/// True for a null or empty key, for a key in any of the three caches, and when the lookup
	/// throws.
	/// </summary>
	private bool isData(string key)
    {
        try
        {
            if (key == null || key.Length == 0)
            {
				return true;
			}
            if (dictAtlasDatas.ContainsKey(key))
            {
				return true;
			}
            if (dictAnimDatas.ContainsKey(key))
            {
				return true;
			}
            if (dictTexDatas.ContainsKey(key))
            {
				return true;
			}
		}
        catch (Exception e)
        {
            MyDebug.Log(e.ToString());
            return true;
        }
		return false;
	}

	/// <summary>
	/// An existing key keeps its first asset, so a second set with the same key is ignored.
	/// Exceptions such as a null key are logged rather than thrown.
	/// </summary>
	public void setAtlasDatas(string key, UIAtlas data)
    {
        try
        {
            if (this.dictAnimDatas != null)
            {
                if (!dictAtlasDatas.ContainsKey(key))
                {
					dictAtlasDatas.Add (key, data);
				}
			}
		}
        catch (Exception e)
        {
            MyDebug.Log(e.ToString());
        }
	}

	public void setAnimDatas(string key, SsAnimation data)
    {
        try
        {
            if (this.dictAnimDatas != null)
            {
                if (!dictAnimDatas.ContainsKey(key))
                {
					dictAnimDatas.Add (key, data);
				}
			}
		}
        catch (Exception e)
        {
            MyDebug.Log(e.ToString());
        }
	}

	public void setTexDatas(string key, Texture data)
    {
        try
        {
            if (this.dictAnimDatas != null)
            {
                if (!dictTexDatas.ContainsKey(key))
                {
					dictTexDatas.Add (key, data);
				}
			}
		}
        catch (Exception e)
        {
            MyDebug.Log(e.ToString());
        }
	}


	/// <summary>
	/// The set keeps its keys after unloading; only clearKeyList empties it.
	/// </summary>
	private void UnloadAtlasFromHashSet()
    {
		string[] keys = new string[_listAtlasKey.Count];
		_listAtlasKey.CopyTo(keys);
		UnloadAtlas(keys);
	}

	private void UnloadAniFromHashSet()
    {
		string[] keys = new string[_listAniKey.Count];
		_listAniKey.CopyTo(keys);
		UnloadSsAni(keys);
	}

	private void UnloadTexFromHashSet()
    {
		string[] keys = new string[_listTexKey.Count];
		_listTexKey.CopyTo(keys);
		UnloadTex(keys);
	}

	/// <summary>
	/// Removes each listed key that is cached and skips absent ones. Unlike Unload, it does not ask
	/// Unity to free assets.
	/// </summary>
	public void UnloadAtlas(string[] keys)
	{
		foreach (string key in keys)
        {
            if ((dictAtlasDatas != null) && this.dictAtlasDatas.TryGetValue(key, out UIAtlas atlas))
            {
                atlas = null;
                dictAtlasDatas.Remove(key);
            }
        }
	}

	public void UnloadSsAni(string[] keys)
    {
        foreach (string key in keys)
        {
            if ((dictAnimDatas != null) && this.dictAnimDatas.TryGetValue(key, out SsAnimation ss))
            {
                ss = null;
                dictAnimDatas.Remove(key);
            }
        }
	}

	public void UnloadTex(string[] keys)
	{
		foreach (string key in keys)
		{
            if ((dictTexDatas != null) && this.dictTexDatas.TryGetValue(key, out Texture tex))
			{
                tex = null;
                dictTexDatas.Remove(key);
            }
        }
	}

	/// <summary>
	/// With allObjects true, all three caches are cleared and key is ignored; otherwise key is
	/// removed from each cache that holds it. Both ways end with Resources.UnloadUnusedAssets and
	/// GC.Collect. Any exception is logged, and it also skips those two calls.
	/// </summary>
	public void Unload(string key, bool allObjects)
    {
        try
        {
            if (allObjects && dictAtlasDatas != null)
            {
                dictAtlasDatas.Clear();
            }
            else
            {
                if ((dictAtlasDatas != null) && dictAtlasDatas.TryGetValue(key, out UIAtlas atlas))
                {
                    atlas = null;
                    dictAtlasDatas.Remove(key);
                }
            }

            if (allObjects && dictAnimDatas != null)
            {
                dictAnimDatas.Clear();
            }
            else
            {
                if ((dictAnimDatas != null) && dictAnimDatas.TryGetValue(key, out SsAnimation ss))
                {
                    ss = null;
                    dictAnimDatas.Remove(key);
                }
            }

            if (allObjects && dictTexDatas != null)
            {
                dictTexDatas.Clear();
            }
            else
            {
                if ((dictTexDatas != null) && dictTexDatas.TryGetValue(key, out Texture tex))
                {
                    tex = null;
                    dictTexDatas.Remove(key);
                }
            }

            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }
        catch (Exception e)
        {
            MyDebug.Log(e.ToString());
        }
    }

	public void clearData()
    {
		// The empty key is unused, because allObjects is true.
		Unload (string.Empty, true);
	}

	public void clearKeyList()
    {
		_listAtlasKey.Clear();
		_listAniKey.Clear();
		_listTexKey.Clear();
		
	}

	/// <summary>
	/// Adds the current keys without clearing the sets first, so keys from earlier snapshots remain
	/// unless clearKeyList ran.
	/// </summary>
	public void copyKeyList()
    {
		foreach (string key in dictAtlasDatas.Keys)
		{
			_listAtlasKey.Add(key);
		}
		foreach (string key in dictAnimDatas.Keys)
		{
			_listAniKey.Add(key);
		}
		foreach (string key in dictTexDatas.Keys)
		{
			_listTexKey.Add(key);
		}
	}

	/// <summary>
	/// The listed keys are kept: they are taken out of the snapshot, and everything left in it is
	/// unloaded. For example, with snapshot atlases {a, b} and atlasKeys {a}, only b is removed
	/// from dictAtlasDatas. Keys cached after copyKeyList are not in the snapshot and stay loaded.
	/// </summary>
	public void UnloadAllWithoutArray(string[] atlasKeys, string[] texKeys, string[] aniKeys, bool isGC)
    {
		foreach (string key in atlasKeys)
		{
			_listAtlasKey.Remove(key);
		}
		foreach (string key in texKeys)
		{
			_listTexKey.Remove(key);
		}
		foreach (string key in aniKeys)
		{
			_listAniKey.Remove(key);
		}
		UnloadKeyList(isGC);
	}

	/// <summary>
	/// Unloads every key still in the snapshot sets, which keep their contents afterwards. isGC
	/// adds the Unity asset unload and a garbage collection.
	/// </summary>
	public void UnloadKeyList(bool isGC)
    {
		UnloadAtlasFromHashSet();
		UnloadAniFromHashSet();
		UnloadTexFromHashSet();
		if (isGC)
		{
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
		}
	}
}
