/*
 * Returns suspect-data rows for one stage from _dualDic. getListDic scans every row and keeps
 * those whose sce_stage_id column equals the requested stage id.
 */
using System.Collections.Generic;
using UnityEngine;

public class csSuspectDataParser : csXmlParserBase
{
    public const string kKEY_SCE_STAGE_ID       = "sce_stage_id";

    public const string kKEY_CARD_IMG           = "card_img";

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
        return "XML/t_suspect_data";
    }

    private Dictionary<string, string> getDic(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        if (_dualDic.ContainsKey(key))
        {
            return _dualDic[key];
        }

        return null;
    }

    /// <summary>
    /// Always returns a list, which is empty when stageId is null or empty or when nothing matches.
    /// Rows are added as the stored dictionaries, not copies, in dictionary enumeration order.
    /// </summary>
    public List<Dictionary<string, string>> getListDic(string stageId)
    {
        List<Dictionary<string, string>> ret = new List<Dictionary<string, string>>();
        
        if (!string.IsNullOrEmpty(stageId))
        {
            // Unlike getDic, this loop has no null guard on the table, so the table must be loaded
            // before a non-empty stage id is passed.
            foreach (string key in _dualDic.Keys)
            {
                Dictionary<string, string> tmp = _dualDic[key];

                if (tmp[kKEY_SCE_STAGE_ID].Equals(stageId))
                {
                    ret.Add(tmp);
                }
            }
        }

        return ret;
    }
}
