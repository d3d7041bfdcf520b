/*
 * Reads the t_sce_master scene table and selects the scenes of one stage as MoneySceneData.
 * getList scans every row ID and keeps those whose first eight characters equal the stage ID. It
 * re-fetches each kept row through getDic and fills the scene data from its title, ending-flag,
 * thumbnail and HP columns, with the remaining fields set to fixed values.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//------------------------------------------
// マネープロイベントパーサ
//------------------------------------------
public class csSceMasterParser : csXmlParserBase
{
	public const string kIDX = "idx";
	public const string kSCE_MASTER_ID = "sce_master_id";
	public const string kSCENE_TITLE = "scene_title";
	public const string kSCENE_SUB_TITLE = "scene_sub_title";
	public const string kSCENE_ED_FLAG = "scene_ed_flag";
	public const string kSTAGE_ED_FLAG = "stage_ed_flag";
	public const string kROUTE_ED_FLAG = "route_ed_flag";
	public const string kED_TYPE = "ed_type";
	public const string kCONSUMED_HP = "consumed_hp";
	public const string kSCE_TYPE = "sce_type";
	public const string kDOUBTS_FLAG = "doubts_flag";
	public const string kTHUMBNAIL = "thumbnail";

	/**
	 * コンストラクタ
	 */
	public csSceMasterParser()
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
		return "XML/t_sce_master";
	}

	/**
	 * 任意のIDのマネープロシーン情報一式を取得する
	 * ストーリー再生可能なタイトル群の情報を取得する
	 */
	public Dictionary<string, string> getDic(string key)
	{
		// マスタから指定のIDのデータを返す
		if (_dualDic.ContainsKey(key))
		{
			return _dualDic[key];
		}
		// _dualDic must be assigned before this is called; an unknown key returns null.
		return null;
	}


	/**
	 * 任意のステージのシーン一式をListで取得する
	 */
	public List<MoneySceneData> getList(string stageId)
	{
		List<MoneySceneData> retList = new List<MoneySceneData>();

		//■焦点の合っているストーリーを抜き出す
		foreach (string id in _dualDic.Keys)
		{
			// Keys shorter than eight characters make Substring throw ArgumentOutOfRangeException.
			// Because the prefix is always eight characters long, a stageId of any other length
			// never matches any row.
			if (id.Substring(0, 8).Equals(stageId))
			{
				//「セーブデータのストーリー情報」を取得して格納する
				Dictionary<string, string> dic = getDic( id );
				if( dic != null )
				{
					string sce_master_id	= dic[ kSCE_MASTER_ID ];   
					string scene_title	= dic[ kSCENE_TITLE ];  
					string scene_sub_title	= dic[ kSCENE_SUB_TITLE ];  
					string scene_ed_flag	= dic[ kSCENE_ED_FLAG ];
					string stage_ed_flag	= dic[ kSTAGE_ED_FLAG ];
					string route_ed_flag	= dic[ kROUTE_ED_FLAG ];
					string ed_type			= dic[ kED_TYPE ];
					string vocie_id			= string.Empty;
					string thumbnail		= dic[ kTHUMBNAIL ];
					// consumed_hp is the only column converted, via csAssistFunc.ToInt; the fields
					// below are fixed rather than read from the row, with sce_type "Z",
					// doubts_flag "N", empty voice and view, and point 0.
					int consumed_hp			= csAssistFunc.ToInt( dic[ kCONSUMED_HP ] );
					string sce_type			= "Z";
					string doubts_flag		= "N";
					string view				= string.Empty;
					int point				= 0;
					
					// The two string.Empty arguments after sce_master_id are also fixed blanks.
					MoneySceneData sceData = new MoneySceneData( sce_master_id , string.Empty, string.Empty , scene_title , scene_sub_title , scene_ed_flag , stage_ed_flag , route_ed_flag , ed_type , doubts_flag , vocie_id , thumbnail , consumed_hp , sce_type , view , point );
					retList.Add( sceData );
				}
			}
		}

		return retList;
	}
}
