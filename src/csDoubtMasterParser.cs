/*
 * Exposes the doubt-master table as rows keyed by row key. Its constants name columns such as
 * doubt_local_id, doubt_face_id, kita_pt and doubt_hint, and getDic is its only lookup.
 */
using System.Collections.Generic;

public class csDoubtMasterParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_IDX = "idx";
	public const string kKEY_DOUBTLOCALID = "doubt_local_id";
	public const string kKEY_DOUBTFACEID = "doubt_face_id";
	public const string kKEY_KITAPT = "kita_pt";
	public const string kKEY_DOUBTHINT = "doubt_hint";
	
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
		return "XML/t_doubt_master";
	}
	
	/// <summary>
	/// Empty, null and unknown keys all yield null, so callers may pass unchecked keys.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if( string.IsNullOrEmpty(key) ) {
			return null;
		}
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}
}
