/*
 * Converts text between two spellings using rows of _dualDic, where each row key is one form and
 * the row's "disp" column is the other. encodeFont turns display text into keys and decodeFont
 * turns keys back into display text, each by plain string replacement over every row.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryFontParse : csXmlParserBase
{
    public const string kKEY_ORG = "org";
    public const string kKEY_DISP = "disp";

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
        return "XML/t_story_font";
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
    /// Rows are applied one after another in dictionary enumeration order, so text produced by an
    /// earlier replacement can be matched again by a later row. The input comes back unchanged when
    /// no table is loaded.
    /// </summary>
    public string encodeFont(string str)
    {
        string ret = str;

        if (_dualDic != null)
        {
            foreach (string key in _dualDic.Keys)
            {
                // Every row needs a "disp" column, or the indexer throws KeyNotFoundException.
                string parseDisp = _dualDic[key][kKEY_DISP];

                ret = ret.Replace(parseDisp, key);
            }
        }

        return ret;
    }

    public string decodeFont(string str)
    {
        string ret = str;

        if (_dualDic != null)
        {
            foreach (string key in _dualDic.Keys)
            {
                string parseDisp = _dualDic[key][kKEY_DISP];

                ret = ret.Replace(key, parseDisp);
            }
        }

        return ret;
    }
}
