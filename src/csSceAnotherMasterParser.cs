/*
 * Reads the t_sce_another_master table and offers two ways in: getDic looks up a single row by ID,
 * and getList returns the whole table as ThiefAnotherData items, each built from the ss_date,
 * stage_title and thumbnail columns.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------
// マネープロイベントパーサ
//------------------------------------------
public class csSceAnotherMasterParser : csXmlParserBase
{
	public const string kKEY_DATE = "ss_date";
	public const string kKEY_TITLE = "stage_title";
	public const string kKEY_THUMBNAIL = "thumbnail";

	public csSceAnotherMasterParser()
	{
	}

	public Dictionary<string, Dictionary<string,string>> Dic
	{
		get
		{
			return _dualDic;
		}
		set
		{
			_dualDic = value;
		}
	}

	/**
	 * リストか
	 */
	protected override bool isDual()
	{
		return true;
	}
	
	/**
	 * ファイル名指定
	 */
	protected override string getXmlFileName()
	{
		return "XML/t_sce_another_master";
	}

	/**
	 * 任意のIDのマネープロシーン情報一式を取得する
	 * ストーリー再生可能なタイトル群の情報を取得する
	 */
	public Dictionary<string, string> getDic(string key)
	{
		// Null or empty keys return null before ContainsKey is reached, which would throw on a
		// null key.
		if (string.IsNullOrEmpty(key))
		{
			return null;
		}

		if (_dualDic == null)
		{
			Debug.Log("csEfsParser getDic Error (_dic is null)");
			return null;
		}

		// マスタから指定のIDのデータを返す
		if (_dualDic.ContainsKey(key))
		{
			return _dualDic[key];
		}
		return null;
	}


	/**
	 * マスタの全データをListで取得する
	 */
	public List<ThiefAnotherData> getList()
	{
		List<ThiefAnotherData> retList = new List<ThiefAnotherData>();
		
		// An unset table gives an empty list, not null, so callers can iterate over the result
		// directly.
		if (_dualDic == null)
		{
			return retList;
		}
		
		// List order follows Dictionary enumeration, which is not defined.
		foreach(Dictionary<string, string> dic in _dualDic.Values)
		{
			retList.Add(new ThiefAnotherData(dic[kKEY_DATE], dic[kKEY_TITLE], dic[kKEY_THUMBNAIL]));
		}

		return retList;
	}
}
