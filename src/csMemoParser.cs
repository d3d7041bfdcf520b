/*
 * Reads the memo table from XML/t_memo as a dual table of rows and regroups it for the memo
 * screen. GetAllMemo turns every row into a csMemoInfo, files it under its kind and then its
 * season id, and creates each inner dictionary and list the first time it is needed. Each list is
 * sorted only after every row has been filed.
 */
using System.Collections.Generic;

/// <summary>
/// Table of the memos (testimonies and recollections) loaded from XML/t_memo, one row per memo.
/// </summary>
public class csMemoParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_IDX = "idx";
	public const string kKEY_MEMO_TYPE = "memo_type";
	public const string kKEY_SCE_SEASON_ID = "sce_season_id";
	public const string kKEY_UNLOCK_STAGE_ID = "unlock_stage_id";
	public const string kKEY_THUMBNAIL = "thumbnail";
	public const string kKEY_SCE_STAGE_ID = "sce_stage_id";
	public const string kKEY_INFO_TEXT = "info_text";
	public const string kKEY_SORT = "sort";

	// ***************************************
	// PROPERTY
	// ***************************************
	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; }
		set { _dualDic = value; }
	}

	// ***************************************
	// FUNCTION
	// ***************************************
	protected override bool isDual() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_memo";
	}

	/// <summary>
	/// Every memo, by kind and then by season id, each season's list in sort order (the memo grid
	/// shows them in list order).
	/// </summary>
	public Dictionary<csMemoInfo.MemoKind, Dictionary<string, List<csMemoInfo>>> GetAllMemo() {
		Dictionary<csMemoInfo.MemoKind, Dictionary<string, List<csMemoInfo>>> ret = new Dictionary<csMemoInfo.MemoKind, Dictionary<string, List<csMemoInfo>>>();
		foreach( string key in _dualDic.Keys ) {
			Dictionary<string, string> dic = _dualDic[key];
			// The sort column arrives as text and goes through csAssistFunc.ToInt before it
			// becomes csMemoInfo.Sort.
			csMemoInfo info = new csMemoInfo( dic[kKEY_MEMO_TYPE], dic[kKEY_SCE_SEASON_ID], dic[kKEY_UNLOCK_STAGE_ID],
				dic[kKEY_THUMBNAIL], dic[kKEY_SCE_STAGE_ID], dic[kKEY_INFO_TEXT], csAssistFunc.ToInt( dic[kKEY_SORT] ) );
			// Both grouping keys come from the built csMemoInfo (MemoType, SceSeasonId), not
			// straight from the row.
			if( !ret.ContainsKey(info.MemoType) ) {
				ret.Add( info.MemoType, new Dictionary<string, List<csMemoInfo>>() );
			}
			Dictionary<string, List<csMemoInfo>> seasons = ret[info.MemoType];
			if( !seasons.ContainsKey(info.SceSeasonId) ) {
				seasons.Add( info.SceSeasonId, new List<csMemoInfo>() );
			}
			seasons[info.SceSeasonId].Add( info );
		}
		// The sort waits until every row is filed, because the order of the dictionary keys says
		// nothing about the memo order.
		foreach( Dictionary<string, List<csMemoInfo>> seasons in ret.Values ) {
			foreach( List<csMemoInfo> list in seasons.Values ) {
				// Ascending by Sort: values 3 and 5 give -2, so 3 comes first. List.Sort is not
				// stable, so memos with equal sort values may come in any order.
				list.Sort( delegate( csMemoInfo x, csMemoInfo y ) { return x.Sort - y.Sort; } );
			}
		}
		return ret;
	}
}
