/****************************************
 * EfsParser
 ****************************************
 * エフェクトの画像やアニメーションを定義する
 ****************************************/

using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Table of effects, loaded from XML/t_efs, each row naming either an animation or a single image;
/// like csBgsParser, with the character number an effect belongs to.
/// </summary>
public class csEfsParser : csXmlParserBase {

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
	public const string kKEY_U_CHAR_NO = "u_char_no";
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
		return "XML/t_efs";
	}

	public Dictionary<string, string> getDic(string key) {
		if( _dualDic == null ) {
			Debug.Log("csEfsParser getDic Error (_dic is null)");
			return null;
		}
		if( string.IsNullOrEmpty(key) ) {
			return null;
		}
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}

	public string getShader( string key ) {
		Dictionary<string, string> dic = getDic( key );
		if( dic == null ) {
			return null;
		}
		return dic[kKEY_SHADER];
	}

	public delegate void EfsDelegate( int width, int height, string uCharNo );
	/// <summary>
	/// Reports the row's width, height and character number through ev first, then returns
	/// "A:file:animation:pos:cnt" or "I:img:pos"; null when ev is null or the key is unknown.
	/// </summary>
	public string getSpriteInfo(string key, string imgPos, EfsDelegate ev) {
		if( ev != null ) {
			Dictionary<string, string> dic = getDic( key );
			if( dic != null ) {
				ev( csAssistFunc.ToInt( dic[kKEY_WIDTH] ), csAssistFunc.ToInt( dic[kKEY_HEIGHT] ), dic[kKEY_U_CHAR_NO] );
				string aniFile   = dic[kKEY_ANIFILE];
				string aniName   = dic[kKEY_ANIMATION];
				string aniCnt    = dic[kKEY_CNT];
				string textrueFn = dic[kKEY_IMG];

				if( !string.IsNullOrEmpty(aniFile) && !string.IsNullOrEmpty(aniName) ) {
					return "A:" + aniFile + ":" + aniName + ":" + imgPos + ":" + aniCnt;
				}
				return "I:" + textrueFn + ":" + imgPos;
			}
		}
		return null;
	}
}
