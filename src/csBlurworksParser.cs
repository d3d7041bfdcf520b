/*
 * Exposes the blur-works table as rows keyed by the outer key. Each row maps columns such as
 * duration, delay, ease and loop type, from and to values, blur rate and shader index to strings.
 * The constants name those columns for callers reading a row.
 */
using System.Collections.Generic;

public class csBlurworksParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kIDX = "idx";
	public const string kKEY = "key";
	public const string kDURATION = "duration";
	public const string kDELAY = "delay";
	public const string kTYPE = "type";
	public const string kEASE_TYPE = "ease_type";
	public const string kLOOP_TYPE = "loop_type";
	public const string kTO = "to";
	public const string kFROM = "from";
	public const string kBLUR = "blur_rate";
	public const string kKEY_SHADER_IDX = "shader_idx";
	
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
		return "XML/t_blurworks";
	}
	
	/// <summary>
	/// Returns the row or null when it is missing. A null key makes ContainsKey throw.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}
}
