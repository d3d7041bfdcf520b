/*
 * Reads stage rows from the two-level map _dualDic, which this class shares with csXmlParserBase;
 * it reports isDual as true and names "XML/t_sce_stage" as its XML. Each inner map holds one row's
 * columns, keyed by the constants below. Query methods scan those rows and filter them by page
 * group, character number, season prefix or the public flag. They build MoneyStageData,
 * DetectStageData, ThiefStageData or ThiefSideMasterData lists, most of them sorted by one of the
 * static comparators. The JSON methods read counted arrays under res_data, then either build
 * side-story status entries or merge status into master entries matched by stage id; stage ids are
 * strings whose first two characters are the season and whose first eight ("00_00_00".Length) are
 * the stage.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SCE ステージ情報.
/// </summary>
public class csSceStageParser : csXmlParserBase {
	/// <summary>
	/// Column names for a row's inner map. Lookups with the indexer throw KeyNotFoundException when
	/// a row lacks the column, so every row a query reaches must carry each column that query reads
	/// without a ContainsKey check.
	/// </summary>
	public const string kSCE_STAGE_ID = "sce_stage_id";
	public const string kSTAGE_TITLE = "stage_title";
	public const string kSTAGE_SUB_TITLE = "stage_sub_title";
	public const string kTHUMBNAIL = "thumbnail";
	public const string kDETECT_FILE_NO = "file_no";
	public const string kDETECT_CONTENTS = "contents";
	public const string kDETECT_CONTENTSLOCK = "contents_lock";
	public const string kDETECT_CONDITION01 = "condition_01";
	public const string kDETECT_CONDITION02 = "condition_02";
	public const string kDETECT_DIFFICUL_LEVEL = "difficul_level";
	public const string kDETECT_OWNER_U_CHAR_NO = "owner_u_char_no";
	public const string kDETECT_BODY_U_CHAR_NO = "body_u_char_no";
	public const string kDETECT_CONSUMED_HP = "consumed_hp";
	public const string kDETECT_SORT = "sort";
	public const string kDETECT_PAGEGROUP = "page_group";
	public const string kDETECT_PROGRESSGROUP = "progress_group";
	public const string KDETECT_COINID = "coin_id";

	/// <summary>
	/// Thief-side column names. Only char_no and public are checked with ContainsKey before use;
	/// side_type and ss_date must be present in every row a thief query turns into data.
	/// </summary>
	public const string kTHIEF_CHAR_NO = "char_no";
	public const string kTHIEF_SIDE_TYPE = "side_type";
	public const string kTHIEF_SS_DATE = "ss_date";
	/// <summary>
	/// The public column is read the same way in every query that checks it: a row counts as public
	/// when the column is absent or equals exactly "Y", so "N", "y" or "" hide the row.
	/// </summary>
	public const string kTHIEF_PUBLiC = "public";

	/// <summary>
	/// Ascending comparator for List.Sort: Sort values 3 and 7 give -4, so the stage with Sort 3
	/// comes first.
	/// </summary>
	public static int SortBySortNumber(DetectStageData a, DetectStageData b) {
		return a.Sort - b.Sort;
	}

	/// <summary>
	/// Same ascending Sort ordering as SortBySortNumber, for ThiefStageData lists.
	/// </summary>
	public static int SortBySortNumberThief(ThiefStageData a, ThiefStageData b) {
		return a.Sort - b.Sort;
	}

	//ソート日付
	public static int SortBySortDateThief(ThiefStageData a, ThiefStageData b) {
		// Orders by SSDate's own CompareTo, earliest first.
		return a.SSDate.CompareTo(b.SSDate);
	}

	//ソート日付
	public static int SortBySortSideDateThief(ThiefSideMasterData a, ThiefSideMasterData b) {
		// Used by getAllThiefSideListStatus to order side entries by SSDate.
		return a.SSDate.CompareTo(b.SSDate);
	}

	/// <summary>
	/// Exposes the backing map itself, not a copy; assigning a new map replaces the rows that every
	/// query in this class reads.
	/// </summary>
	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; }
		set { _dualDic = value; }
	}

	/// <summary>
	/// Reported to csXmlParserBase as true; the queries here all read _dualDic, the outer map of
	/// row maps.
	/// </summary>
	protected override bool isDual() {
		return true;
	}

	/// <summary>
	/// XML name supplied to csXmlParserBase for this table.
	/// </summary>
	protected override string getXmlFileName() {
		return "XML/t_sce_stage";
	}

	/// <summary>
	/// Returns null for an unknown key instead of throwing, which is why callers test the result
	/// before reading columns.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if (_dualDic.ContainsKey(key)) {
			return _dualDic[key];
		}
		return null;
	}

	// manual.xlsx #1.2
	public List<MoneyStageData> getList(string sceSeasonId) {
		List<MoneyStageData> list = new List<MoneyStageData>();
		foreach (string key in _dualDic.Keys) {
			if (key.Substring(0, 2).Equals(sceSeasonId)) {
				Dictionary<string, string> dic = getDic(key);
				if (dic != null) {
					string sceStageId = dic[kSCE_STAGE_ID];
					string title = dic[kSTAGE_TITLE];
					string subTitle = dic[kSTAGE_SUB_TITLE];
					string thumbnail = dic[kTHUMBNAIL];
					MoneyStageData msd = new MoneyStageData(sceStageId, title, subTitle, thumbnail, "N");
					list.Add(msd);
				}
			}
		}
		return list;
	}

	// manual.xlsx #1.5
	public DetectStageData getKaitouStageData(string stageId) {
		Dictionary<string, string> dic = getDic(stageId);
		DetectStageData sd = null;
		if (dic != null) {
			string sceStageId = dic[kSCE_STAGE_ID];
			string title = dic[kSTAGE_TITLE];
			string subTitle = dic[kSTAGE_SUB_TITLE];
			string fileNo = dic[kDETECT_FILE_NO];
			string thumbnail = dic[kTHUMBNAIL];
			string contents = dic[kDETECT_CONTENTS];
			string contentsLock = dic[kDETECT_CONTENTSLOCK];
			string condition01 = dic[kDETECT_CONDITION01];
			string condition02 = dic[kDETECT_CONDITION02];
			// Numeric columns go through csAssistFunc.ToInt; the rest are passed through as raw
			// strings.
			int difficulLevel = csAssistFunc.ToInt(dic[kDETECT_DIFFICUL_LEVEL]);
			int ownerUCharNo = csAssistFunc.ToInt(dic[kDETECT_OWNER_U_CHAR_NO]);
			int bodyCharNo = csAssistFunc.ToInt(dic[kDETECT_BODY_U_CHAR_NO]);
			int consumedHp = csAssistFunc.ToInt(dic[kDETECT_CONSUMED_HP]);
			int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
			string pageGroup = dic[kDETECT_PAGEGROUP];
			string progressGroup = dic[kDETECT_PROGRESSGROUP];
			string coinId = dic[KDETECT_COINID];
			sd = new DetectStageData(sceStageId, title, subTitle, fileNo, thumbnail, contents, contentsLock, condition01, condition02, difficulLevel, ownerUCharNo, bodyCharNo, consumedHp, sort, pageGroup, progressGroup, coinId);
		}
		return sd;
	}

	/// <summary>
	/// Builds a DetectStageData for every row in the table with no filtering, so every row must
	/// carry all detect columns, then orders the result by Sort ascending.
	/// </summary>
	public List<DetectStageData> getDetectStageList() {
		List<DetectStageData> list = new List<DetectStageData>();
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);
			if (dic != null) {
				string sceStageId = dic[kSCE_STAGE_ID];
				string title = dic[kSTAGE_TITLE];
				string subTitle = dic[kSTAGE_SUB_TITLE];
				string fileNo = dic[kDETECT_FILE_NO];
				string thumbnail = dic[kTHUMBNAIL];
				string contents = dic[kDETECT_CONTENTS];
				string contentsLock = dic[kDETECT_CONTENTSLOCK];
				string condition01 = dic[kDETECT_CONDITION01];
				string condition02 = dic[kDETECT_CONDITION02];
				int difficulLevel = csAssistFunc.ToInt(dic[kDETECT_DIFFICUL_LEVEL]);
				int ownerUCharNo = csAssistFunc.ToInt(dic[kDETECT_OWNER_U_CHAR_NO]);
				int bodyCharNo = csAssistFunc.ToInt(dic[kDETECT_BODY_U_CHAR_NO]);
				int consumedHp = csAssistFunc.ToInt(dic[kDETECT_CONSUMED_HP]);
				int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
				string pageGroup = dic[kDETECT_PAGEGROUP];
				string progressGroup = dic[kDETECT_PROGRESSGROUP];
				string coinId = dic[KDETECT_COINID];
				DetectStageData sd = new DetectStageData(sceStageId, title, subTitle, fileNo, thumbnail, contents, contentsLock, condition01, condition02, difficulLevel, ownerUCharNo, bodyCharNo, consumedHp, sort, pageGroup, progressGroup, coinId);
				list.Add(sd);
			}
		}
		// Sorting is needed because dictionary enumeration order is not the Sort column order.
		list.Sort(SortBySortNumber);
		return list;
	}

	/// <summary>
	/// Same construction as getKaitouStageData: one row by outer key, or null when the key is
	/// absent.
	/// </summary>
	public DetectStageData getDetectStageData(string stageId) {
		Dictionary<string, string> dic = getDic(stageId);

		DetectStageData sd = null;
		if (dic != null) {
			string sceStageId = dic[kSCE_STAGE_ID];
			string title = dic[kSTAGE_TITLE];
			string subTitle = dic[kSTAGE_SUB_TITLE];
			string fileNo = dic[kDETECT_FILE_NO];
			string thumbnail = dic[kTHUMBNAIL];
			string contents = dic[kDETECT_CONTENTS];
			string contentsLock = dic[kDETECT_CONTENTSLOCK];
			string condition01 = dic[kDETECT_CONDITION01];
			string condition02 = dic[kDETECT_CONDITION02];
			int difficulLevel = csAssistFunc.ToInt(dic[kDETECT_DIFFICUL_LEVEL]);
			int ownerUCharNo = csAssistFunc.ToInt(dic[kDETECT_OWNER_U_CHAR_NO]);
			int bodyCharNo = csAssistFunc.ToInt(dic[kDETECT_BODY_U_CHAR_NO]);
			int consumedHp = csAssistFunc.ToInt(dic[kDETECT_CONSUMED_HP]);
			int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
			string pageGroup = dic[kDETECT_PAGEGROUP];
			string progressGroup = dic[kDETECT_PROGRESSGROUP];
			string coinId = dic[KDETECT_COINID];
			sd = new DetectStageData(sceStageId, title, subTitle, fileNo, thumbnail, contents, contentsLock, condition01, condition02, difficulLevel, ownerUCharNo, bodyCharNo, consumedHp, sort, pageGroup, progressGroup, coinId);
		}

		return sd;
	}

	/// <summary>
	/// Main-story list: rows whose page_group is exactly "M" and which pass the public check,
	/// ordered by Sort. getThiefSeasonMainStageList uses it when the caller passes no list.
	/// </summary>
	public List<ThiefStageData> getThiefStageDataOnlyMainList() {
		List<ThiefStageData> list = new List<ThiefStageData>();
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);
			if (dic != null) {
				string pageGroup = dic[kDETECT_PAGEGROUP];
				if (pageGroup.Equals("M")) {
					// Equivalent to "public absent or equal to Y"; a row with any other public
					// value is skipped.
					if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
						string sceStageId = dic[kSCE_STAGE_ID];
						string title = dic[kSTAGE_TITLE];
						string subTitle = dic[kSTAGE_SUB_TITLE];
						string thumbnail = dic[kTHUMBNAIL];
						int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
						// A missing char_no becomes "0" rather than throwing.
						string charNo = dic.ContainsKey(kTHIEF_CHAR_NO) ? dic[kTHIEF_CHAR_NO] : "0";
						string sideType = dic[kTHIEF_SIDE_TYPE];
						string ssDate = dic[kTHIEF_SS_DATE];
						ThiefStageData sd = new ThiefStageData(sceStageId, title, subTitle, thumbnail, sort, charNo, sideType, ssDate);
						list.Add(sd);
					}
				}
			}
		}
		list.Sort(SortBySortNumberThief);
		return list;
	}

	/// <summary>
	/// Merges server status into master main stages, then groups them by season. A null stageList
	/// is replaced by getThiefStageDataOnlyMainList; otherwise the caller's entries are the ones
	/// merged into and grouped.
	/// </summary>
	public Dictionary<string, List<ThiefStageData>> getThiefSeasonMainStageList(JSONObject jso, List<ThiefStageData> stageList, string focusStageId) {
		if (stageList == null) {
			stageList = getThiefStageDataOnlyMainList();
		}
		// res_data.stage_list_cnt bounds the loop, so the stage_list array is read only up to that
		// count.
		int status_list_count = jsoUtil.jsoIntRead(jso, "res_data", "stage_list_cnt");

		for (int i = 0; i < status_list_count; ++i) {
			string sceStageId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, kSCE_STAGE_ID);
			string sceMasterId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "sce_master_id");
			string stageStatus = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "stage_status"); //N/A
			string edType = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "ed_type"); //S/M
			string nextType = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "next_type"); //C/R
			int consumedCoin = jsoUtil.jsoIntRead(jso, "res_data", "stage_list", i, "consumed_coin");
			string openStageId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "open_stage_id");
			string isPurchased = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "is_purchased");
			int playCount = jsoUtil.jsoIntRead(jso, "res_data", "stage_list", i, "play_count");
			string liarResult = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "liar_result"); //N/A
			string targetId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "target_id"); //N/A
			string progress = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "progress"); //n/a play status
			// A temporary status carrier; the twelfth argument is true only for the entry whose id
			// equals focusStageId.
			ThiefStageData status = new ThiefStageData(
			    sceStageId, 
			    sceMasterId, 
			    stageStatus, 
			    edType, 
			    nextType, 
			    consumedCoin, 
			    openStageId, 
			    isPurchased, 
			    playCount, 
			    liarResult, 
			    targetId, 
			    sceStageId.Equals(focusStageId),
			    progress
			);
			// Matches by StageId with a linear Find. A server entry with no master stage is
			// dropped, and master stages absent from the response keep whatever they held.
			ThiefStageData data = stageList.Find(x => x.StageId.Equals(sceStageId));
			if (data != null) {
				data.mergeStageStatus(status);
			}
		}

		// Groups by the first two characters of StageId, e.g. "02_03_00" goes under "02". Within a
		// group, entries keep stageList order, which is Sort order when the list was built here.
		Dictionary<string, List<ThiefStageData>> map = new Dictionary<string, List<ThiefStageData>>();
		foreach (ThiefStageData sd in stageList) {
			string key = sd.StageId.Substring(0, "00".Length);
			if (!map.ContainsKey(key)) {
				map.Add(key, new List<ThiefStageData>());
			}
			map[key].Add(sd);
		}
		return map;
	}

	/// <summary>
	/// Builds side-story status entries from res_data.side_info and groups them by season in
	/// response order. Nothing from the XML table is used.
	/// </summary>
	public Dictionary<string, List<ThiefSideMasterData>> getThiefSeasonSideStageList(JSONObject jso) {
		Dictionary<string, List<ThiefSideMasterData>> map = new Dictionary<string, List<ThiefSideMasterData>>();
		int side_info_cnt = jsoUtil.jsoIntRead(jso, "res_data", "side_info_cnt");

		for (int i = 0; i < side_info_cnt; ++i) {
			//続くサブストーリ ID (※特定キャラクター抽選のサブストーリー起動の時のみ)
			string sceStageId = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, kSCE_STAGE_ID);

			// サブストーリー遊ぶ・遊ばないステータス
			string lockFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "lock_flag"); //未
			// サブストーリー未読・既読ステータス
			string unreadFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "unread_flag"); //無
			// サブストーリーNew通知表示ステータス
			string sideNewFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "side_new_flag"); //無
			// 消費ストーリーコイン
			string consumedCoin = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "consumed_coin"); //無

			// Both ids are derived only when the id has at least eight characters. For
			// "01_02_00_05", seasonId is "01" and stageId is "01_02_00"; a shorter or empty id
			// yields null for both.
			string seasonId = string.IsNullOrEmpty(sceStageId) || sceStageId.Length < "00_00_00".Length ? null : sceStageId.Substring(0, "00".Length);
			string stageId = string.IsNullOrEmpty(sceStageId) || sceStageId.Length < "00_00_00".Length ? null : sceStageId.Substring(0, "00_00_00".Length);
			ThiefSideMasterData status = new ThiefSideMasterData(
				stageId, 
				lockFlag, 
				unreadFlag, 
				sideNewFlag, 
				consumedCoin
				);

			// An entry whose seasonId is null is left out of the map entirely.
			if (!string.IsNullOrEmpty(seasonId)) {
				if(map.ContainsKey(seasonId)) {
					map[seasonId].Add(status);
				} else {
					List<ThiefSideMasterData> list = new List<ThiefSideMasterData>();
					list.Add(status);
					map.Add(seasonId, list);
				}
			}
		}

		return map;
	}

	/// <summary>
	/// Reads res_data.side_info into a flat list in response order, one entry per index, including
	/// entries whose id was too short.
	/// </summary>
	public List<ThiefSideMasterData> getThiefSideStageStatusList(JSONObject jso) {
		List<ThiefSideMasterData> list = new List<ThiefSideMasterData>();
		int side_info_cnt = jsoUtil.jsoIntRead(jso, "res_data", "side_info_cnt");

		for (int i = 0; i < side_info_cnt; ++i) {
			//続くサブストーリ ID (※特定キャラクター抽選のサブストーリー起動の時のみ)
			string sceStageId = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, kSCE_STAGE_ID);

			// サブストーリー遊ぶ・遊ばないステータス
			string lockFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "lock_flag"); //未
			// サブストーリー未読・既読ステータス
			string unreadFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "unread_flag"); //無
			// サブストーリーNew通知表示ステータス
			string sideNewFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "side_new_flag"); //無
			// 消費ストーリーコイン
			string consumedCoin = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "consumed_coin"); //無

			string seasonId = string.IsNullOrEmpty(sceStageId) || sceStageId.Length < "00_00_00".Length ? null : sceStageId.Substring(0, "00".Length);
			string stageId = string.IsNullOrEmpty(sceStageId) || sceStageId.Length < "00_00_00".Length ? null : sceStageId.Substring(0, "00_00_00".Length);
			// A fresh entry holding only the stage id; status is merged into it only when that id
			// exists.
			ThiefSideMasterData data = new ThiefSideMasterData(
				stageId
				);
			ThiefSideMasterData status = new ThiefSideMasterData(
				stageId, 
				lockFlag, 
				unreadFlag, 
				sideNewFlag, 
				consumedCoin
				);
			// Entries without a usable stage id are still added, with a null StageId and no merged
			// status.
			if (data.StageId != null) {
				data.mergeSideStatus(status);
			}
			list.Add(data);
		}

		return list;
	}

	/** ピックアップサブ取得 */
	public List<ThiefSideMasterData> getThiefPickupSideStageStatusList(JSONObject jso) {
		List<ThiefSideMasterData> list = new List<ThiefSideMasterData>();
		int side_info_cnt = jsoUtil.jsoIntRead(jso, "res_data", "side_pickup_info_cnt");

		for (int i = 0; i < side_info_cnt; ++i) {
			//続くサブストーリ ID (※特定キャラクター抽選のサブストーリー起動の時のみ)
			string sceStageId = jsoUtil.jsoStringRead(jso, "res_data", "side_pickup_info", i, kSCE_STAGE_ID);

			// サブストーリー遊ぶ・遊ばないステータス
			string lockFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_pickup_info", i, "lock_flag"); //未
			// サブストーリー未読・既読ステータス
			string unreadFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_pickup_info", i, "unread_flag"); //無
			// サブストーリーNew通知表示ステータス
			string sideNewFlag = jsoUtil.jsoStringRead(jso, "res_data", "side_pickup_info", i, "side_new_flag"); //無
			// 消費ストーリーコイン
			string consumedCoin = jsoUtil.jsoStringRead(jso, "res_data", "side_pickup_info", i, "consumed_coin"); //無

			string seasonId = string.IsNullOrEmpty(sceStageId) || sceStageId.Length < "00_00_00".Length ? null : sceStageId.Substring(0, "00".Length);
			string stageId = string.IsNullOrEmpty(sceStageId) || sceStageId.Length < "00_00_00".Length ? null : sceStageId.Substring(0, "00_00_00".Length);
			ThiefSideMasterData data = new ThiefSideMasterData(
				stageId
				);
			ThiefSideMasterData status = new ThiefSideMasterData(
				stageId,
				lockFlag,
				unreadFlag,
				sideNewFlag,
				consumedCoin
				);
			if (data.StageId != null) {
				data.mergeSideStatus(status);
			}
			list.Add(data);
		}

		return list;
	}


	/// <summary>
	/// Every public row regardless of page group, main or side, ordered by Sort.
	/// </summary>
	public List<ThiefStageData> getThiefStageDataList() {
		List<ThiefStageData> list = new List<ThiefStageData>();
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);
			if (dic != null) {
				if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
					string sceStageId = dic[kSCE_STAGE_ID];
					string title = dic[kSTAGE_TITLE];
					string subTitle = dic[kSTAGE_SUB_TITLE];
					string thumbnail = dic[kTHUMBNAIL];
					int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
					string charNo = dic.ContainsKey(kTHIEF_CHAR_NO) ? dic[kTHIEF_CHAR_NO] : "0";
					string sideType = dic[kTHIEF_SIDE_TYPE];
					string ssDate = dic[kTHIEF_SS_DATE];
					ThiefStageData sd = new ThiefStageData(sceStageId, title, subTitle, thumbnail, sort, charNo, sideType, ssDate);
					list.Add(sd);
				}
			}
		}
		list.Sort(SortBySortNumberThief);
		return list;
	}

	/// <summary>
	/// Public rows in the same season as otherStageId, judged by their first two characters. A null
	/// or empty otherStageId gives an empty list.
	/// </summary>
	public List<ThiefStageData> getThiefStageDataWithStageSameSeason(string otherStageId) {
		List<ThiefStageData> list = new List<ThiefStageData>();
		if (!string.IsNullOrEmpty(otherStageId)) {
			string seasonId = otherStageId.Substring(0, "00".Length);

			foreach (string key in _dualDic.Keys) {
				Dictionary<string, string> dic = getDic(key);
				if (dic != null) {
					if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
						string sceStageId = dic[kSCE_STAGE_ID];
						// Only ids exactly eight characters long qualify, so for season "01" the
						// id "01_02_00" is kept while "01_02_00_05" is not. The result is left in
						// dictionary enumeration order.
						if (sceStageId.Length == "00_00_00".Length && seasonId.Equals(sceStageId.Substring(0, "00".Length))) {
							string title = dic[kSTAGE_TITLE];
							string subTitle = dic[kSTAGE_SUB_TITLE];
							string thumbnail = dic[kTHUMBNAIL];
							int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
							string charNo = dic.ContainsKey(kTHIEF_CHAR_NO) ? dic[kTHIEF_CHAR_NO] : "0";
							string sideType = dic[kTHIEF_SIDE_TYPE];
							string ssDate = dic[kTHIEF_SS_DATE];
							ThiefStageData sd = new ThiefStageData(sceStageId, title, subTitle, thumbnail, sort, charNo, sideType, ssDate);
							list.Add(sd);
						}
					}
				}
			}
		}
		return list;
	}

	//指定したキャラのサイドを見付けるよう
	public List<ThiefStageData> getThiefCharacterStageDataList(int viewCharacterNumber) {
		List<ThiefStageData> list = new List<ThiefStageData>();
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);
			if (dic != null && dic.ContainsKey(kTHIEF_CHAR_NO) && dic[kTHIEF_CHAR_NO].Equals(viewCharacterNumber.ToString())) {
				if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
					string sceStageId = dic[kSCE_STAGE_ID];
					string title = dic[kSTAGE_TITLE];
					string subTitle = dic[kSTAGE_SUB_TITLE];
					string thumbnail = dic[kTHUMBNAIL];
					int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
					string pageGroup = dic[kDETECT_PAGEGROUP];
					string charNo = dic.ContainsKey(kTHIEF_CHAR_NO) ? dic[kTHIEF_CHAR_NO] : "0";
					string sideType = dic[kTHIEF_SIDE_TYPE];
					string ssDate = dic[kTHIEF_SS_DATE];
					ThiefStageData sd = new ThiefStageData(sceStageId, title, subTitle, thumbnail, sort, charNo, sideType, ssDate);
					list.Add(sd);
				}
			}
		}
		list.Sort(SortBySortNumberThief);
		return list;
	}

	/// <summary>
	/// Side rows, page_group "S", that are public and whose char_no text equals no. Each becomes an
	/// entry carrying only its stage id, with no server status, in dictionary enumeration order.
	/// </summary>
	public List<ThiefSideMasterData> getThiefSideListAtCharNo(int no) {
		List<ThiefSideMasterData> list = new List<ThiefSideMasterData>();
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);
			if (dic != null) {
				// As in the other queries, a row without char_no belongs to no character.
				if (dic.ContainsKey(kTHIEF_CHAR_NO) && dic[kTHIEF_CHAR_NO].Equals(no.ToString()) && dic[kDETECT_PAGEGROUP].Equals("S")) {
					if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
						string id = dic[kSCE_STAGE_ID];
						list.Add(new ThiefSideMasterData(id));
					}
				}
			}
		}
		return list;
	}

	/// <summary>
	/// Joins every public side row of the table with the server's side status, chosen from the
	/// pickup or the normal list by isPickup, then orders the result by SSDate.
	/// </summary>
	public List<ThiefSideMasterData> getAllThiefSideListStatus(JSONObject jso, bool isPickup = false) {
		List<ThiefSideMasterData> sideList = isPickup ? getThiefPickupSideStageStatusList(jso) : getThiefSideStageStatusList(jso);
		List<ThiefSideMasterData> list = new List<ThiefSideMasterData>();
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);
			if (dic != null) {
				// page_group is read without a ContainsKey check, so every row in the table must
				// have it.
				if (dic[kDETECT_PAGEGROUP].Equals("S")) {
					if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
						string sceStageId = dic[kSCE_STAGE_ID];
						ThiefSideMasterData target = new ThiefSideMasterData(sceStageId);
						// A linear search per master row. The first server entry with the same
						// StageId is merged; a master row without one is still returned with no
						// status, and server entries with no master row are dropped.
						foreach (ThiefSideMasterData sm in sideList) {
							if (target.StageId.Equals(sm.StageId)) {
								target.mergeSideStatus(sm);
								break;
							}
						}
						list.Add(target);
					}
				}
			}
		}
		list.Sort(SortBySortSideDateThief);
		return list;
	}

	/// <summary>
	/// Scans rows by their sce_stage_id column, not the outer key, and returns the first public
	/// match. It returns null when no public row has that id.
	/// </summary>
	public ThiefStageData getThiefStageData(string stageId) {
		ThiefStageData sd = null;
		foreach (string key in _dualDic.Keys) {
			Dictionary<string, string> dic = getDic(key);

			if (dic != null) {
				if (dic[kSCE_STAGE_ID].Equals(stageId)) {
					if ((dic.ContainsKey(kTHIEF_PUBLiC) && dic[kTHIEF_PUBLiC].Equals("Y")) || !dic.ContainsKey(kTHIEF_PUBLiC)) {
						string sceStageId = dic[kSCE_STAGE_ID];
						string title = dic[kSTAGE_TITLE];
						string subTitle = dic[kSTAGE_SUB_TITLE];
						string thumbnail = dic[kTHUMBNAIL];
						int sort = csAssistFunc.ToInt(dic[kDETECT_SORT]);
						string charNo = dic.ContainsKey(kTHIEF_CHAR_NO) ? dic[kTHIEF_CHAR_NO] : "0";
						string sideType = dic[kTHIEF_SIDE_TYPE];
						string ssDate = dic[kTHIEF_SS_DATE];
						sd = new ThiefStageData(sceStageId, title, subTitle, thumbnail, sort, charNo, sideType, ssDate);
						// Stops at the first public match; a non-public row with the same id is
						// passed over and the scan continues.
						break;
					}
				}
			}
		}
		return sd;
	}

}
