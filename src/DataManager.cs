/*
 * Caches Texture objects under string keys in a dictionary created by the constructor. Callers add
 * entries with setDatas, read them with getDatas or isData, and drop them with Unload.
 */
using UnityEngine;
using System.Collections.Generic;

public class DataManager
{
	private Dictionary<string, Texture> dictDatas;

	public DataManager()
	{
		if (dictDatas == null)
			dictDatas = new Dictionary<string, Texture>(); 
			
	}

	public Texture getDatas(string key)
	{
		Texture val;
		if (dictDatas != null && dictDatas.TryGetValue(key, out val))
			return val;

		return (Texture)null;
	}

	public bool isData(string key)
	{
		try
		{
			// A null or empty key reports true. So does any exception, such as the one thrown
			// after Unload with allObjects set has left the dictionary null.
			if (key == null || key.Length == 0)
				return true;
			if (dictDatas.ContainsKey(key))
				return true;

			return false;
		}
		catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
			return true;
		}
	}

	public void setDatas(string key, Texture data)
	{
		try 
		{ 
			if (dictDatas != null)
				dictDatas.Add(key, data);
			}
			catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}

	public void Unload(string key, bool allObjects)
	{
		try 
		{ 
				if (allObjects && dictDatas != null)
				{
					dictDatas.Clear();
					dictDatas = null;
				}
				else
				{
					Texture val;
					if (dictDatas != null && dictDatas.TryGetValue(key, out val))
					{
						val = null;
						dictDatas.Remove(key);
					}
				}
			}
			catch (System.Exception ex)
		{
			Debug.Log(ex.ToString());
		}
	}
}
