/*
 * Looks up rows of the t_package table by sale ID and converts them into csPackageInfo values.
 * getPackageInfo checks the ID, fetches the row through getDic and reads thirteen columns,
 * converting only cnt to an integer. Unlike a plain lookup, it returns an empty csPackageInfo,
 * never null, when nothing matches.
 */
using System.Collections.Generic;

//------------------------------------------
// PackageListパーサ
//------------------------------------------
public class csPackageParser : csXmlParserBase
{
	public const string kSALE_ID = "sale_id";
	public const string kITEM_ID = "item_id";
	public const string kSTATE = "state";
	public const string kKIND = "kind";
	public const string kNAME = "name";
	public const string kCATEGORY = "category";
	public const string kCONTENTS = "contents";
	public const string kCNT = "cnt";
	public const string kCOIN = "coin";
	public const string kLINK_ITEM = "link_item";
	public const string kSALE_STARTDATE = "sale_startdate";
	public const string kSALE_ENDDATE = "sale_enddate";
	public const string kDISCOUNT_ENDDATE = "discount_enddate";
	public const string kDISCOUNT_STARTDATE = "discount_startdate";
	public const string kSORT = "sort";
	public const string kIDENTITY = "identity";

	public csPackageParser()
	{
	}

	/// <summary>
	/// Exposes the table reference itself; assigning it replaces the whole table for every later
	/// lookup.
	/// </summary>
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
		return "XML/t_package";
	}

	/**
	 * 任意のIDのパッケージマスタ情報一式を取得する
	 * ユーザに対して公開しているPackageListの情報を取得する
	 */
	public Dictionary<string, string> getDic(string key)
	{
		// マスタから指定のIDのデータを返す
		if (_dualDic.ContainsKey(key))
		{
			return _dualDic[key];
		}
		// Unknown IDs yield null; this method has no guard for an unset table, so _dualDic must be
		// assigned before any call.
		return null;
	}

	/**
	 * 任意のIDのパッケージマスタ情報一式を取得する
	 * ユーザに対して公開しているPackageListの情報を取得する
	 */
	public csPackageInfo getPackageInfo(string saleId)
	{
		// Null or empty IDs skip the lookup and yield a default csPackageInfo, as an unknown ID
		// does below.
		if (string.IsNullOrEmpty(saleId))
		{
			return new csPackageInfo();
		}
		
		Dictionary<string, string> retDic = getDic(saleId);
		if (retDic == null)
		{
			return new csPackageInfo();
		}
		
		// Every listed column must exist in the row; cnt goes through csAssistFunc.ToInt, and the
		// date columns are passed on as raw strings, with discount start ahead of discount end in
		// argument order.
		return new csPackageInfo(retDic[kSALE_ID],
		                         retDic[kITEM_ID],
		                         retDic[kSTATE],
		                         retDic[kKIND],
		                         retDic[kNAME],
		                         retDic[kCATEGORY],
		                         retDic[kCONTENTS],
		                         csAssistFunc.ToInt(retDic[kCNT]),
		                         retDic[kSALE_STARTDATE],
		                         retDic[kSALE_ENDDATE],
		                         retDic[kDISCOUNT_STARTDATE],
		                         retDic[kDISCOUNT_ENDDATE],
		                         retDic[kIDENTITY]);
	}
}
