/*
 * Gives read access to staff-roll rows held in the inherited two-level map _dualDic, where each
 * row key maps to a dictionary from column name to string value. isDual returns true and
 * getXmlFileName names the XML source for the inherited csXmlParserBase code. The public constants
 * are the column names a caller uses on the row dictionaries that getDic returns.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStaffRollParser : csXmlParserBase
{
    /// <summary>
    /// These are column names inside one row. Values come back as raw strings, so callers must
    /// convert numeric columns such as delay, depth or scale themselves.
    /// </summary>
    public const string kKEY_STARTFRAME                 = "start_frame";
    public const string kKEY_NAME                       = "name";
    public const string kKEY_DELAY                      = "delay";
    public const string kKEY_DURATION                   = "duration";
    public const string kKEY_STARTPOSX                  = "start_pos_x";
    public const string kKEY_STARTPOSY                  = "start_pos_y";
    public const string kKEY_VECX                       = "vec_x";
    public const string kKEY_VECY                       = "vec_y";
    public const string kKEY_STARTSCALEX                = "start_scale_x";
    public const string kKEY_STARTSCALEY                = "start_scale_y";
    public const string kKEY_ENDSCALEX                  = "end_scale_x";
    public const string kKEY_ENDSCALEY                  = "end_scale_y";
    public const string kKEY_STARTROTATION              = "start_rotation";
    public const string kKEY_ENDROTATION                = "end_rotation";
    public const string kKEY_DEPTH                      = "depth";
    public const string kKEY_TYPE                       = "type";
    public const string kKEY_PARAMS                     = "params";
    public const string kKEY_TITLE                      = "title";
    public const string kKEY_TEXT                       = "text";
    public const string kKEY_R                          = "r";
    public const string kKEY_G                          = "g";
    public const string kKEY_B                          = "b";
    public const string kKEY_FONTSIZE                   = "font_size";
    public const string kKEY_ALIGNMENT                  = "alignment";
    public const string kKEY_ROOT                       = "root";
    public const string kKEY_MAINTEXTURE                = "main_texture";
    public const string kKEY_WIDTH                      = "width";
    public const string kKEY_HEIGHT                     = "height";
    public const string kKEY_ISFADE                     = "is_fade";

    /// <summary>
    /// Exposes the inherited row map directly. Assigning here replaces the whole table that getDic
    /// reads.
    /// </summary>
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
        return "XML/t_staffroll";
    }

    /// <summary>
    /// Returns the row dictionary for a row key, or null for a null or empty key or a key not in
    /// the table. The dictionary returned is the stored one, not a copy, so changes to it show up
    /// in later lookups.
    /// </summary>
    public Dictionary<string, string>  getDic(string key)
    {
        if (string.IsNullOrEmpty(key))
        {
            return null;
        }

        // The ContainsKey check avoids the KeyNotFoundException the indexer would throw for an
        // unknown row.
        if (_dualDic.ContainsKey(key))
        {
            return _dualDic[key];
        }

        return null;
    }
}
