/*
 * Exposes the detect table keyed by row key. Rows can be found either by that key or by the pair
 * of detect id and character number.
 */
using System.Collections.Generic;

public class csDetectParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_DETECT_ID = "detect_id";
	public const string kKEY_CHAR_NO   = "char_no";
	public const string kKEY_TITLE     = "title";
	public const string kKEY_CONTENT   = "content";
	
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
		return "XML/t_detect";
	}
	
	public Dictionary<string, string> getDic(string key) {
		if( string.IsNullOrEmpty(key) ) {
			return null;
		}
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}
	
	/// <summary>
	/// Returns null when either argument is null or empty. Otherwise it scans rows in enumeration
	/// order and returns the first whose detect_id and char_no both equal the arguments. Every row
	/// must hold both columns.
	/// </summary>
	public Dictionary<string, string> getDic(string detectId, string charNo) {
		if( string.IsNullOrEmpty(detectId) || string.IsNullOrEmpty(charNo) ) {
			return null;
		}
		Dictionary<string, string> dic = null;
		foreach( string key in _dualDic.Keys ) {
			dic = _dualDic[key];
			if( dic[kKEY_DETECT_ID].Equals(detectId) && dic[kKEY_CHAR_NO].Equals(charNo) ) {
				return dic;
			}
		}
		return null;
	}
}
