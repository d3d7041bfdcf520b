using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table of eye offsets per character pose image, loaded from XML/t_eye_offset.
/// </summary>
public class csEyeOffsetParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_IMG_NAME = "img_name";
	public const string kKEY_X = "x";
	public const string kKEY_Y = "y";

	// ***************************************
	// PROPERTY
	// ***************************************
	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; }
		set { _dualDic = value; }
	}

	// ***************************************
	// FUNCTION
	// ***************************************
	protected override bool isDual() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_eye_offset";
	}

	public bool isHaveKey(string key) {
		return !string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key);
	}

	/// <summary>
	/// Zero for an empty or unknown image name.
	/// </summary>
	public Vector2 getOffset(string key) {
		Vector2 offset = Vector2.zero;
		if( isHaveKey(key) ) {
			Dictionary<string, string> dic = _dualDic[key];
			offset.x = csAssistFunc.ToFloat(dic[kKEY_X]);
			offset.y = csAssistFunc.ToFloat(dic[kKEY_Y]);
		}
		return offset;
	}
}
