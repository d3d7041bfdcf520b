/****************************************
 * BtnsParser
 ****************************************
 * 基本的なボタン情報を定義する
 * タップに使われる値や画像や位置などなど
 ****************************************/

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reads the t_btns table as rows keyed by button name. It turns a row into a size, or into a
/// sprite descriptor plus the button's title, colour, size and event values.
/// </summary>
public class csBtnsParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_NAME = "name";
	public const string kKEY_ATLASFILE = "atlas_file";
	public const string kKEY_SPRITENAME = "sprite_name";
	public const string kKEY_IMG = "img";
	public const string kKEY_TITLE = "title";
	public const string kKEY_R = "r";
	public const string kKEY_G = "g";
	public const string kKEY_B = "b";
	public const string kKEY_WIDTH = "width";
	public const string kKEY_HEIGHT = "height";
	public const string kKEY_EVENT = "event";
	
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
		return "XML/t_btns";
	}
	
	/// <summary>
	/// Null or empty keys return null before the lookup, and so do unknown keys.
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
	/// Falls back to Vector2.zero for an empty or unknown key. A found row must hold both the width
	/// and height columns.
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

	public delegate void BtnDelegate(string title, float r, float g, float b, int width, int height, string ev);
	/// <summary>
	/// Returns null without calling ev when ev is null or the key is unknown. ev is invoked before
	/// the descriptor is built, with the title, the r, g and b columns, width, height and event.
	/// The descriptor is "A:atlas:sprite:imgPos" when atlas_file and sprite_name are both
	/// non-empty, and "I:img:imgPos" otherwise. For example, atlas "ui", sprite "ok" and imgPos "p"
	/// give "A:ui:ok:p". Unlike the animation form in csBgsParser, no count is appended.
	/// </summary>
	public string getSpriteInfo(string key, string imgPos, BtnDelegate ev) {
		if( ev != null ) {
			Dictionary<string, string> dic = getDic( key );
			if( dic != null ) {
				ev( dic[kKEY_TITLE], csAssistFunc.ToFloat(dic["r"]), 
					csAssistFunc.ToFloat(dic["g"]), csAssistFunc.ToFloat(dic["b"]),
					csAssistFunc.ToInt( dic[kKEY_WIDTH] ), csAssistFunc.ToInt( dic[kKEY_HEIGHT] ),
					dic[kKEY_EVENT] );
				string atlasFn = dic[kKEY_ATLASFILE];
				string spName  = dic[kKEY_SPRITENAME];
				string texName = dic[kKEY_IMG];
				
				if( !string.IsNullOrEmpty(atlasFn) && !string.IsNullOrEmpty(spName) ) {
					return "A:" + atlasFn + ":" + spName + ":" + imgPos;
				}
				return "I:" + texName + ":" + imgPos;
			}
		}
		return null;
	}
}
