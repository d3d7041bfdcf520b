/*
 * Builds a sorted list of season entries from the nested dictionary _dualDic, one inner dictionary
 * of column values per row, with isDual and getXmlFileName passed to the base parser. getList
 * turns each row whose view column is "Y" into a ThiefSeasonData and sorts the result by season
 * id. getThiefSeasonList starts from a fresh getList result and merges per-season status read from
 * a server JSON response into the matching entries.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class csSceSeasonParser : csXmlParserBase
{
    public const string kSCE_SEASON_ID = "sce_season_id";
    public const string kSEASON_TITLE = "season_title";
    public const string kSEASON_SUB_TITLE = "season_sub_title";
    public const string kTHUMBNAIL = "thumbnail";
    public const string kVIEW = "view";
    public const string kPUBLIC = "public";
    public const string kPRICE = "price";
    public const string kOPEN_SIDE_STAGE_LIST = "ss_list";

    public csSceSeasonParser ()
    {
    }
    
    /// <summary>
    /// Exposes the same dictionary instance that getDic and getList read, so assigning here
    /// replaces their source.
    /// </summary>
    public Dictionary < string, Dictionary < string, string >>Dic {
        get { return _dualDic; }
        set { _dualDic = value; }
    }

    protected override bool isDual ()
    {
        return true;
    }

    protected override string getXmlFileName ()
    {
        return "XML/t_sce_season";
    }

    public Dictionary < string, string > getDic (string key)
    {
        // A missing key returns null rather than throwing.
        if (_dualDic.ContainsKey (key)) {
            return _dualDic [key];
        }
        return null;
    }

    public List < ThiefSeasonData > getList ()
    {
        List < ThiefSeasonData > list = new List<ThiefSeasonData> ();
        
        if (_dualDic != null) {
            foreach (string key in _dualDic.Keys) {
                Dictionary < string, string > dic = getDic (key);
                
                // The indexer throws if a row lacks the view, season id, title, subtitle,
                // thumbnail or public column, so these columns are required, while price and
                // ss_list are optional.
                if (dic [kVIEW].Equals ("Y")) {
                    string sceSeasonId = dic [kSCE_SEASON_ID];
                    string seasonTitle = dic [kSEASON_TITLE];
                    string seasonSubTitle = dic [kSEASON_SUB_TITLE];
                    string thumbnail = dic [kTHUMBNAIL];
                    // 公開済みかどうか
                    bool isPublic = dic[kPUBLIC].Equals("Y");
                    // シーズン開放に必要なgがあれば取得
                    string price = dic.ContainsKey(kPRICE) ? dic[kPRICE] : null;
                    // シーズン開放時に一緒に開放されるサイドステージリスト
                    string openSideStageList = dic.ContainsKey(kOPEN_SIDE_STAGE_LIST) ? dic[kOPEN_SIDE_STAGE_LIST] : null;
                    // For example, "101:102" becomes ["101","102"]; an absent column gives null,
                    // not an empty array.
                    string[] openSideStageIds = openSideStageList != null ? openSideStageList.Split(':') : null;
                    ThiefSeasonData data = new ThiefSeasonData (
                        sceSeasonId, 
                        seasonTitle, 
                        seasonSubTitle, 
                        thumbnail,
                        isPublic,
                        openSideStageIds,
                        price
                    );
                    list.Add (data);
                }
            }
        }
        // CompareTo compares the ids as strings, so "10" sorts before "9".
        list.Sort ((ThiefSeasonData x, ThiefSeasonData y) => {
            return x.SceSeasonId.CompareTo (y.SceSeasonId);
        });

        return list;
    }

    public List<ThiefSeasonData> getThiefSeasonList(JSONObject jso, Dictionary < string, List < ThiefSideMasterData > > seasonSideStatusDic)
    {
        List < ThiefSeasonData > list = getList ();
        
        // The count field, not the array itself, sets how many season_list entries are read.
        int cnt = jsoUtil.jsoIntRead (jso, "res_data", "season_list_cnt");
        for (int i = 0; i < cnt; i++) {
            string sceSeasonId = jsoUtil.jsoStringRead (jso, "res_data", "season_list", i, kSCE_SEASON_ID);
            string seasonState = jsoUtil.jsoStringRead (jso, "res_data", "season_list", i, "season_state");
            bool isPurchased = jsoUtil.jsoStringRead(jso, "res_data", "season_list", i, "is_purchased").Equals("Y");
            string progress = jsoUtil.jsoStringRead (jso, "res_data", "season_list", i, "progress");
            // Seasons with no entry in seasonSideStatusDic get a null side status list.
            List < ThiefSideMasterData > sideStatusDataList = seasonSideStatusDic.ContainsKey(sceSeasonId) ? seasonSideStatusDic [sceSeasonId] : null;
            ThiefSeasonData serverSeasonData = new ThiefSeasonData (sceSeasonId, seasonState, isPurchased, progress, sideStatusDataList);

            // A server entry with no matching visible season is skipped; only the first match is
            // merged.
            ThiefSeasonData seasonData = list.Find (x => x.SceSeasonId.Equals(sceSeasonId));
            if (seasonData != null) {
            	seasonData.mergeSeasonStatusData (serverSeasonData);
            }
            
        }
        // Seasons absent from the response keep only their table values.
        return list;
    }

}
