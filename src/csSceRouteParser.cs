/*
 * Reads the t_sce_route table and turns every row into a MoneySeasonData, marking as focused each
 * one whose SceSeasonNum equals the number the caller passes in.
 */
using System.Collections.Generic;

//------------------------------------------
// マネープロイベントパーサ
//------------------------------------------
public class csSceRouteParser : csXmlParserBase
{
	public const string kSCE_ROUTE_ID = "sce_route_id";
	public const string kROUTE_TITLE = "route_title";
	public const string kROUTE_SUB_TITLE = "route_sub_title";
	public const string kTHUMBNAIL = "thumbnail";
	public const string kVIEW = "view";

	public csSceRouteParser()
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
		return "XML/t_sce_route";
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
		return null;
	}


	/**
	 * ルート一式をListで取得する
	 */
	public List<MoneySeasonData> getList(int focusSeasonIdNum)
	{
		List<MoneySeasonData> retList = new List<MoneySeasonData>();
		
		// With no table, the result is an empty list rather than null.
		if (_dualDic == null)
		{
			return retList;
		}
		
		foreach (string str in _dualDic.Keys)
		{
			// Each key comes from the table itself, so getDic finds a row here; the four column
			// reads still throw if a row lacks one.
			Dictionary<string, string> dic = getDic(str);
			string sce_route_id	= dic[kSCE_ROUTE_ID];   
			string route_title	= dic[kROUTE_TITLE];  
			string route_sub_title	= dic[kROUTE_SUB_TITLE];  
			string thumbnail		= dic[kTHUMBNAIL];
			MoneySeasonData seasonData = new MoneySeasonData(sce_route_id , route_title , route_sub_title , thumbnail);

			// IsFocus is set on every item, so a number that matches no route leaves all of them
			// unfocused, and equal season numbers mark several.
			seasonData.IsFocus = (seasonData.SceSeasonNum == focusSeasonIdNum);

			retList.Add(seasonData);
		}
		
		return retList;
	}
}
