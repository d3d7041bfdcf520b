using System.Collections.Generic;

/// <summary>
/// Table of screen fades loaded from XML/t_fade, keyed by fade name.
/// </summary>
public class csFadeParser : csXmlParserBase
{
    // ***************************************
    // PROPERTY
    // ***************************************
    public Dictionary<string, Dictionary<string, string>> Dic
    {
        get { return _dualDic; }
        set { _dualDic = value; }
    }

    // ***************************************
    // FUNCTION
    // ***************************************
    protected override bool isDual()
    {
        return true;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_fade";
    }

    /// <summary>
    /// Returns null for an empty or unknown key. As with camera works, "name(k=v)" looks up "name"
    /// and the sub values then override the row's columns.
    /// </summary>
    public csStoryFadePhaseController.csFadeInfo GetFadeInfo(string key)
    {
        csStoryFadePhaseController.csFadeInfo info = null;

        if( string.IsNullOrEmpty(key) )
        {
            return info;
        }

        Dictionary<string, string> subValues = csAssistFunc.GetSubValues(key);

        string[] split = key.Split(new char[]{'('});
        key = split[0];

        if( _dualDic.ContainsKey(key) )
        {
            info = new csStoryFadePhaseController.csFadeInfo();
            info.InitWithDictionary(_dualDic[key]);
        }

        if( info != null && subValues != null )
        {
            info.SetDictionary(subValues);
        }

        return info;
    }
}
