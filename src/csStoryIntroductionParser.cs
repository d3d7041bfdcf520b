/*
 * Builds story-introduction entries for one scenario from rows of _dualDic. getListWithSceMasterId
 * scans every row and keeps those whose sce_master_id column equals the given id. It converts the
 * idx and character-number columns to int through csAssistFunc.ToInt and turns each "@n" in the
 * content into a newline.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryIntroductionParser : csXmlParserBase
{
    public csStoryIntroductionParser() { }
    public const string kKEY_IDX                      = "idx";
    public const string kKEY_SCE_MASTER_ID            = "sce_master_id";
    public const string kKEY_U_CHAR_NO                = "u_char_no";
    public const string kKEY_U_CHAR_NO2                = "u_char_no2";
    public const string kKEY_CONTENT                  = "content";


    public Dictionary<string, Dictionary<string, string>> Dic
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

    protected override bool isDual()
    {
        return true;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_story_introduction";
    }

    /// <summary>
    /// Returns null, not an empty list, when the id is null or empty, when no table is loaded, or
    /// when no row matches, so callers must check for null. Entries follow dictionary enumeration
    /// order, not the idx column.
    /// </summary>
    public List<csStoryIntroductionInfo> getListWithSceMasterId(string sceMasterId)
    {
        List<csStoryIntroductionInfo> retList = null;

        if (string.IsNullOrEmpty(sceMasterId))
        {
            return retList;
        }

        if (_dualDic == null)
        {
            Debug.Log("csStoryIntroductionParser getDic Error (_dic is null)");
            return retList;
        }

        foreach (string key in this.Dic.Keys)
        {
            Dictionary<string, string> tmpDic = this.Dic[key];
            // The comparison is exact and case-sensitive. A row missing sce_master_id throws
            // KeyNotFoundException.
            if (tmpDic[kKEY_SCE_MASTER_ID].Equals(sceMasterId))
            {
                int idx = csAssistFunc.ToInt(tmpDic[kKEY_IDX]);
                int uCharNo = csAssistFunc.ToInt(tmpDic[kKEY_U_CHAR_NO]);
                int uCharNo2 = csAssistFunc.ToInt(tmpDic[kKEY_U_CHAR_NO2]);
                string content = tmpDic[kKEY_CONTENT].Replace("@n", "\n");

                csStoryIntroductionInfo tmpInfo = new csStoryIntroductionInfo(idx, sceMasterId, uCharNo, uCharNo2, content);

                // The list is created on the first match, which is why the no-match result is
                // null.
                if (retList == null)
                {
                    retList = new List<csStoryIntroductionInfo>();
                }

                retList.Add(tmpInfo);
            }
        }

        return retList;
    }

}
