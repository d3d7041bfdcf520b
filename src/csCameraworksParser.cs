/*
 * Exposes the camera-works table as rows keyed by animation key, and builds
 * csStoryCameraWork.CameraWorkInfo objects from it. GetCamerawork accepts a key that may carry a
 * parenthesised suffix and looks up the part before it. It then layers onto the new info any
 * values that csAssistFunc.GetSubValues extracts from the full key.
 */
using System.Collections.Generic;

public class csCameraworksParser : csXmlParserBase
{
    // ***************************************
    // CONSTANT
    // ***************************************
    public const string kTYPE = "type";
    public const string kIS_CAMERASHAKE = "is_camerashake";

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
        return "XML/t_cameraworks";
    }

    public Dictionary<string, string> getDic(string key)
    {
        if( _dualDic.ContainsKey(key) )
        {
            return _dualDic[key];
        }
        return null;
    }

    public csStoryCameraWork.CameraWorkInfo GetCamerawork(string key)
    {
        csStoryCameraWork.CameraWorkInfo info = null;

        if( string.IsNullOrEmpty(key) )
        {
            return info;
        }

        // Sub-values are read from the full key before it is cut, since the cut removes everything
        // from the first '(' onward.
        Dictionary<string, string> subValues = csAssistFunc.GetSubValues(key);

        // Only the text before the first '(' is looked up, so "zoomA(x)" looks up "zoomA". A key
        // without '(' is kept whole, and sub-values are applied only if that lookup succeeds.
        string[] split = key.Split(new char[]{'('});
        key = split[0];

        if( _dualDic.ContainsKey(key) )
        {
            info = new csStoryCameraWork.CameraWorkInfo();
            info.AnimationKey = key;
            info.Init(_dualDic[key]);
        }

        if( info != null && subValues != null )
        {
            info.SetDictionary(subValues);
        }

        return info;
    }
}
