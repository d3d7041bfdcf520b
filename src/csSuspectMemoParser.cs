/*
 * Looks up suspect memo rows in _dualDic, either by row key or by the combination of suspect id,
 * character number and memo flag. The second getDic overload scans rows in dictionary order and
 * returns the first row where all three match. It converts memo_flag through csAssistFunc.ToByte
 * before comparing it with the byte argument.
 */
using System.Collections.Generic;
using UnityEngine;

public class csSuspectMemoParser : csXmlParserBase
{
    public const string kKEY_SUSTECT_ID       = "suspect_id";

    public const string kKEY_CHAR_NO          = "char_no";

    public const string kKEY_MEMO             = "memo";

    public const string kKEY_MEMO_FLAG        = "memo_flag";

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
        return "XML/t_suspect_memo";
    }

    public Dictionary<string, string> getDic(string key)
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
    /// Returns null when either string is null or empty or when no row matches. If several rows
    /// match, only the first in enumeration order is returned. Example: suspectId "3", charNo "12"
    /// and flag 1 match a row holding those two strings and a memo_flag that converts to 1.
    /// </summary>
    public Dictionary<string, string> getDic(string suspectId, string charNo, byte flag)
    {
        if (string.IsNullOrEmpty(suspectId) || string.IsNullOrEmpty(charNo))
        {
            return null;
        }

        foreach (string key in _dualDic.Keys)
        {
            Dictionary<string, string> dic = _dualDic[key];

            if (dic[kKEY_SUSTECT_ID].Equals(suspectId) && dic[kKEY_CHAR_NO].Equals(charNo) && csAssistFunc.ToByte(dic[kKEY_MEMO_FLAG]) == flag)
            {
                return dic;
            }
        }

        return null;
    }
}
