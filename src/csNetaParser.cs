/*
 * Looks up rows of the t_neta table, held as a map from row ID to a column-name-to-value map, and
 * turns one row into a ThiefNetaData. getNetaData goes through getDic, which guards against an
 * unset table or an unknown ID, then reads eight columns using the key constants below.
 */
using System.Collections.Generic;
using UnityEngine;

//------------------------------------------
// ネタリストパーサ
//------------------------------------------
public class csNetaParser : csXmlParserBase
{
	/// <summary>
	/// These are the column names in each row map; getNetaData reads all eight, so a row missing
	/// any one of them makes the indexer throw KeyNotFoundException.
	/// </summary>
	public const string kKEY_NETAID = "neta_id";
	public const string kKEY_STAGE_ID = "sce_stage_id";
	public const string kKEY_TITLE = "title";
	public const string kKEY_IMG = "img";
	public const string kKEY_EXAM_TIME = "exam_time";
	public const string kKEY_OPEN_CONDITION = "open_condition";
	public const string kKEY_SUCCESS_RATE = "success_rate";
	public const string kKEY_INVESTIGATION_CNT = "investigation_cnt";

	public csNetaParser()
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
		return "XML/t_neta";
	}

	/**
	 * 任意のIDのネタマスタ情報一式を取得する
	 * ユーザに対して公開しているネタリストの情報を取得する
	 */
	public Dictionary<string, string> getDic(string key)
	{
		// Until the table is assigned, report not found instead of dereferencing null.
		if (_dualDic == null)
		{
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
	 * 任意のIDのネタマスタ情報一式を取得する
	 * ユーザに対して公開しているネタリストの情報を取得する
	 */
	public ThiefNetaData getNetaData(string key)
	{
		ThiefNetaData retNetaData = null;
		
		Dictionary<string, string> retDic = getDic(key);
		// A null from getDic, meaning no table or an unknown ID, passes straight through as a null
		// result.
		if (retDic != null)
		{
			retNetaData = new ThiefNetaData(retDic[kKEY_NETAID],
			                                retDic[kKEY_STAGE_ID],
			                                retDic[kKEY_TITLE],
			                                retDic[kKEY_IMG],
			                                retDic[kKEY_EXAM_TIME],
			                                retDic[kKEY_OPEN_CONDITION],
			                                retDic[kKEY_SUCCESS_RATE],
			                                retDic[kKEY_INVESTIGATION_CNT]);
		}
		return retNetaData;
	}
}
