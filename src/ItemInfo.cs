/*
 * Holds the player's item state in four collections: purchased non-consumable ids, a parallel set
 * of normalized ids used for matching, and counts for consumable and package items stored as
 * strings. Counts go in through the set methods and come back as ints, with 0 for ids never set.
 * HP is not stored here; it passes through to the status object.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// アイテム情報クラス.
/// </summary>
[Serializable]
public class ItemInfo
{
	HashSet<string> _hashNonConsumableItems = new HashSet<string>();				//非消費アイテムID
	/// <summary>
	/// Kept in step with _hashNonConsumableItems: each id added there also adds its normalized form
	/// here, and the two sets are cleared together.
	/// </summary>
	HashSet<string> _hashNonConsumableItemsForCheck = new HashSet<string>();		//判定用に変換した非消費アイテムID
	/// <summary>
	/// Values are counts held as strings; the get methods turn them back into ints with
	/// csAssistFunc.ToInt.
	/// </summary>
	Hashtable _hashItems = new System.Collections.Hashtable();									//消費アイテム
	Hashtable _hashPackageItems = new System.Collections.Hashtable();								//セット品のアイテム

	//*******************************************
	// プロパティ
	//*******************************************

	public HashSet<string> NonConsumableItems
	{
		get
		{
			// Returns the set itself, so changes made by callers change this object's state.
			return _hashNonConsumableItems;
		}
	}
	public HashSet<string> NonConsumableItemsForCheck
	{
		get
		{
			return _hashNonConsumableItemsForCheck;
		}
	}

	public int HP
	{
		// There is no local field: this reads and writes the HP of the StatusInfo reached through
		// C.GM().GameInfo.
		get { return C.GM().GameInfo.StatusInfo.HP; }
		set { C.GM().GameInfo.StatusInfo.HP = value; }
	}

	//*******************************************
	// 外部向けメソッド
	//*******************************************
	public virtual void clearData()
	{
		clearNonConsumableItems();
		clearItems();
		clearPackageItems();
	}

	/// <summary>
	/// 非消費アイテム情報をクリアする.
	/// </summary>
	public void clearNonConsumableItems()
	{
		_hashNonConsumableItems.Clear();
		_hashNonConsumableItemsForCheck.Clear();
	}
	public void addNonConsumableItemId(string coinId)
	{
		// coinId needs at least six characters or the Substring calls below throw. Characters past
		// the sixth are dropped, so "AB12CD" and "AB34CDXY" both give "AB00CD", which the set
		// keeps once.
		_hashNonConsumableItems.Add (coinId);

		// 3〜4文字目を"00"に置き換えたIDを判定用に登録する.
		string replaceStr = coinId.Substring(0, 2) + "00" + coinId.Substring(4, 2);
		_hashNonConsumableItemsForCheck.Add(replaceStr);
	}
	
	/// <summary>
	///消費アイテムクリア
	/// </summary>

	public void clearItems()
	{
		_hashItems.Clear();
	}
	/// <summary>
	/// 消費アイテムの現個数を設定する.
	/// </summary>
	public void setItemCnt (string itemId, int cnt)
	{
		if(_hashItems.ContainsKey(itemId))
		{
			_hashItems[itemId] = cnt.ToString();
		}
		else
		{
			_hashItems.Add(itemId,cnt.ToString());
		}
	}
	/// <summary>
	/// 消費アイテムの現個数を取得する
	/// </summary>
	public int getItemCount(string itemId)
	{
		if(_hashItems.ContainsKey(itemId))
		{
			return csAssistFunc.ToInt(_hashItems[itemId].ToString());
		}
		return 0; //未登録なら0を返す
	}

	public void clearPackageItems()
	{
		_hashPackageItems.Clear();
	}
	/// <summary>
	/// パッケージのアイテムの現個数を設定する.
	/// </summary>
	public void setPackageItemCnt (string coinId, int cnt)
	{
		if(_hashPackageItems.ContainsKey(coinId))
		{
			_hashPackageItems[coinId] = cnt.ToString();
		}
		else
		{
			_hashPackageItems.Add(coinId,cnt.ToString());
		}
	}
	/// <summary>
	/// パッケージのアイテムの現個数を取得する
	/// </summary>
	public int getPackageItemCount(string coinId)
	{
		if(_hashPackageItems.ContainsKey(coinId))
		{
			return csAssistFunc.ToInt (_hashPackageItems[coinId].ToString());
		}
		return 0; //未登録なら0を返す
	}
}
