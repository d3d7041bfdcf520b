/*
 * Resolves animation parameter rows from _dualDic into csStoryTranslateInfo objects. GetTranslate
 * accepts a key that may carry extra values in parentheses and looks up the row by the part before
 * the first '('. It then passes both the row and the values extracted by csAssistFunc.GetSubValues
 * to the new object. The constants are the column names of a row.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTranslateParser : csXmlParserBase
{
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

    public const string kIDX                    = "idx";
    public const string kKEY                    = "key";
    public const string kDURATION               = "duration";
    public const string kDELAY                  = "delay";
    public const string kEASE_TYPE              = "ease_type";
    public const string kLOOP_TYPE              = "loop_type";
    public const string kTO_POS_X               = "to_pos_x";
    public const string kTO_POS_Y               = "to_pos_y";
    public const string kTO_POS_Z               = "to_pos_z";
    public const string kFROM_POS_X             = "from_pos_x";
    public const string kFROM_POS_Y             = "from_pos_y";
    public const string kFROM_POS_Z             = "from_pos_z";
    public const string kTO_ROTATE_Z            = "to_rotate_z";
    public const string kFROM_ROTATE_Z          = "from_rotate_z";
    public const string kTO_SCALE_X             = "to_scale_x";
    public const string kTO_SCALE_Y             = "to_scale_y";
    public const string kFROM_SCALE_X           = "from_scale_x";
    public const string kFROM_SCALE_y           = "from_scale_y";
    public const string kTO_ALPHA               = "to_alpha";
    public const string kFROM_ALPHA             = "from_alpha";

    protected override bool isDual()
    {
        return true;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_translate";
    }

    /// <summary>
    /// There is no null check, so a null key makes Dictionary.ContainsKey throw
    /// ArgumentNullException. An unknown key returns null.
    /// </summary>
    public Dictionary<string, string> getDic(string key)
    {
        if (_dualDic.ContainsKey(key))
        {
            return _dualDic[key];
        }

        return null;
    }

    /// <summary>
    /// Returns null for a null or empty key or when no row exists for the base name. For "shake(x)"
    /// the row "shake" is looked up, and a key with no '(' is used whole.
    /// </summary>
    public csStoryTranslateInfo GetTranslate(string key)
    {
        csStoryTranslateInfo ret = null;

        if (string.IsNullOrEmpty(key))
        {
            return ret;
        }

        // Sub-values are read from the full key before it is cut down, because the split below
        // drops everything from the first '(' onward.
        Dictionary<string, string> subDict = csAssistFunc.GetSubValues(key);

        string[] splitKey = key.Split('(');

        key = splitKey[0];

        if (this._dualDic.ContainsKey(key))
        {
            ret = new csStoryTranslateInfo();

            ret.AnimationKey = key;

            // AnimationKey holds the base name without the parenthesised part.
            ret.Init(this._dualDic[key]);
        }

        // SetDictionary runs after Init, and only when a row was found and GetSubValues returned a
        // non-null dictionary.
        if (ret != null && subDict != null)
            ret.SetDictionary(subDict);

        return ret;
    }
}
