/*
 * Exposes the character-info table keyed by character key, and offers getters for single columns.
 * Each getter goes through getDic and falls back to a default when the row or column is missing.
 * The defaults are an empty string for name, colour and file name, and 1.0 for mouth speed.
 */
using System.Collections.Generic;
using UnityEngine;

public class csCharInfoParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_NAME = "name";
	public const string kKEY_EYE_SPEED = "eye_speed";
	public const string kKEY_EYE_INTERVAL = "eye_interval";
	public const string kKEY_INTERVAL_RANGE = "eye_interval_range";
	public const string kKEY_MOUTH_SPEED = "mouse_speed";
	public const string kKEY_COLOR = "color";
	public const string kKEY_FILE_NAME = "file_name";
	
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
		return "XML/t_char_info";
	}
	
	/// <summary>
	/// Returns null for an unknown key. A null key makes ContainsKey throw, and every getter below
	/// passes its key straight through.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}

	public string getName( string key ) {
		Dictionary<string, string> dic = getDic( key );
		if( dic != null && dic.ContainsKey( kKEY_NAME ) ) {
			return dic[ kKEY_NAME ];
		}
		return string.Empty;
	}

	/// <summary>
	/// The 1.0f fallback applies only when the row or the column is absent. A present column is
	/// always handed to csAssistFunc.ToFloat.
	/// </summary>
	public float getMouthSpeed( string key ) {
		Dictionary<string, string> dic = getDic( key );
		if( dic != null && dic.ContainsKey( kKEY_MOUTH_SPEED ) ) {
			return csAssistFunc.ToFloat( dic[ kKEY_MOUTH_SPEED ] );
		}
		return 1.0f;
	}

	public string getColor( string key ) {
		Dictionary<string, string> dic = getDic( key );
		if( dic != null && dic.ContainsKey( kKEY_COLOR ) ) {
			return dic[ kKEY_COLOR ];
		}
		return string.Empty;
	}

	// ファイル名情報を返す
	public string getFileName( string key ) {
		Dictionary<string, string> dic = getDic( key );
		if( dic != null && dic.ContainsKey( kKEY_FILE_NAME ) ) {
			return dic[ kKEY_FILE_NAME ];
		}
		return string.Empty;
	}
}
