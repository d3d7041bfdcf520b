/*
 * Looks up display strings in the inherited flat map _singleDic, and getString replaces each "@n"
 * with a newline. An unknown key comes back as the key itself, and a null or empty key gives the
 * literal text "key is empty", so the result is never null.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTStringParser : csXmlParserBase
{
    public Dictionary<string, string> Dic
    {
        get
        {
            return _singleDic;
        }
        set
        {
            _singleDic = value;
        }
    }

    protected override bool isDual()
    {
        return false;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_string";
    }

    public string getString(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return "key is empty";
        }

        if (_singleDic.ContainsKey(key))
        {
            return _singleDic[key].Replace("@n", "\n");
        }

        return key;
    }
}
