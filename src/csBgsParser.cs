/****************************************
 * BgsParser
 ****************************************
 * 画像やアニメーションを定義する
 ****************************************/

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the t_bgs table as rows keyed by entry name, and turns a row into a size, a shader name or
/// a sprite descriptor string.
/// </summary>
public class csBgsParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_NAME = "name";
	public const string kKEY_ANIFILE = "ani_file";
	public const string kKEY_ANIMATION = "animation";
	public const string kKEY_IMG = "img";
	public const string kKEY_WIDTH = "width";
	public const string kKEY_HEIGHT = "height";
	public const string kKEY_CNT = "cnt";
	public const string kKEY_SHADER = "shader";
	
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
		return "XML/t_bgs";
	}
	
	/// <summary>
	/// Returns null for a null or empty key as well as for an unknown one, so callers may pass
	/// unchecked keys.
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
	
	/// <summary>
	/// Returns Vector2.zero when the key is empty or unknown. Otherwise it converts the width and
	/// height columns with csAssistFunc.ToFloat, and both columns must be present.
	/// </summary>
	public Vector2 getSize(string key) {
		Vector2 vec = Vector2.zero;
		if( !string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key) ) {
			Dictionary<string, string> ch = _dualDic[key];
			vec.x = csAssistFunc.ToFloat( ch[kKEY_WIDTH] );
			vec.y = csAssistFunc.ToFloat( ch[kKEY_HEIGHT] );
		}
		return vec;
	}

	public string getShader( string key ) {
		string ret = null;
		if( !string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key) ) {
			Dictionary<string, string> ch = _dualDic[key];
			ret = ch[kKEY_SHADER];
		}
		return ret;
	}

	public delegate void BgsDelegate( int width, int height );
	/// <summary>
	/// Returns null without any lookup when ev is null, and also returns null when the key is
	/// unknown. Otherwise ev first receives the width and height, and then a descriptor is built.
	/// The "A:" form carries file, animation, imgPos and count when ani_file and animation are both
	/// non-empty. The "I:" form carries the image and imgPos. For example, ani_file "fx", animation
	/// "run", imgPos "p" and cnt "4" give "A:fx:run:p:4". With animation empty and img "bg", the
	/// result is "I:bg:p".
	/// </summary>
	public string getSpriteInfo(string key, string imgPos, BgsDelegate ev) {
		if( ev != null ) {
			Dictionary<string, string> dic = getDic( key );
			if( dic != null ) {
				ev( csAssistFunc.ToInt( dic[kKEY_WIDTH] ), csAssistFunc.ToInt( dic[kKEY_HEIGHT] ) );
				string aniFile   = dic[kKEY_ANIFILE];
				string aniName   = dic[kKEY_ANIMATION];
				string aniCnt    = dic[kKEY_CNT];
				string textrueFn = dic[kKEY_IMG];

				if( !string.IsNullOrEmpty(aniFile) && !string.IsNullOrEmpty(aniName) ) {
					return "A:" + aniFile + ":" + aniName + ":" + imgPos + ":" + aniCnt.ToString();
				}
				return "I:" + textrueFn + ":" + imgPos;
			}
		}
		return null;
	}
}
