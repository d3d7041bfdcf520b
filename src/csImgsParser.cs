/*
 * Looks up rows of image data loaded from the XML resource named in getXmlFileName. Each row maps
 * column names such as offsetx or shader to string values. The accessors turn one row's cells into
 * an offset, a shader name or a mouth frame, and fall back to a default when the key is null,
 * empty or absent.
 */
using UnityEngine;
using System.Collections.Generic;

public class csImgsParser : csXmlParserBase {
	#region -定数
	public const string kKEY_NAME				= "name";			// 名前ID
	public const string kKEY_UCHARNO			= "u_char_no";		// ユニットNO
	public const string kKEY_REAR				= "rear_img";		// 背画像
	public const string kKEY_CENTER				= "center_img";		// 中画像
	public const string kKEY_FRONT				= "front_img";		// 前画像
	public const string kKEY_ANIFILE			= "ani_file";		// アニメーションファイル
	public const string kKEY_EYE				= "eye";			// 目画像
	public const string kKEY_MOUTH				= "mouth";			// 口画像
	public const string kKEY_MOUTH_FRAME		= "mouth_frame";	// 口画像フレーム
	public const string kKEY_ANIMATION			= "animation";		// アニメーション
	public const string kKEY_IMG				= "img";			// 画像
	public const string kKEY_DOUBTFAILFACEID	= "doubt_fail_face_id";	// 疑問・失敗表情ID
	public const string kKEY_OFFSETX			= "offsetx";		// オフセットX
	public const string kKEY_OFFSETY			= "offsety";		// オフセットy
	public const string kKEY_CNT				= "cnt";			// カウント
	public const string kKEY_SHADER             = "shader";         // シェーダー
	#endregion

	#region -プロパティ
	public Dictionary<string, Dictionary<string, string>> Dic {
		set { _dualDic = value; }
		get { return _dualDic; }
	}
	#endregion


	#region -関数
	protected override bool isDual() {
		return true;
	}
	
	protected override string getXmlFileName() {
		return "XML/t_imgs";
	}
	
	/// <summary>
	/// Returns the whole row for a key, or null for a null, empty or unknown key, so callers must
	/// check the result before indexing it.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
				
		if (string.IsNullOrEmpty(key)) {
			return( null );
		}
		
		if (_dualDic.ContainsKey(key)) {
			return( _dualDic[key] );
		}
		
		return( null );
		
	}
	
	/// <summary>
	/// Parses both offset columns with csAssistFunc.ToFloat. An unknown key yields (0, 0), but a
	/// known row that lacks either column makes the dictionary indexer throw.
	/// </summary>
	public Vector2 getOffset(string key) {

		Vector2 offset = Vector2.zero;
		if (!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key)) {
			Dictionary<string, string> dic = _dualDic[key];
			
			offset.x = csAssistFunc.ToFloat(dic[kKEY_OFFSETX]);
			offset.y = csAssistFunc.ToFloat(dic[kKEY_OFFSETY]);
		}
		
		return( offset );
		
	}

    /// <summary>
    /// Returns null rather than throwing when the key is empty or unknown.
    /// </summary>
    public string getShader(string key)
    {
        string shader = null;
        if (!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key)) {
            Dictionary<string, string> dic = _dualDic[key];
            shader = dic[kKEY_SHADER];
        }
        
        return( shader );
    }

	/// <summary>
	/// 口画像フレームを出力
	/// </summary>
	public float getMouthFrame(string key)
	{
		float frame = 0.0f;
		if (!string.IsNullOrEmpty(key) && _dualDic.ContainsKey(key)) {
			frame = csAssistFunc.ToFloat( _dualDic[key][kKEY_MOUTH_FRAME] );
		}
		return( frame );
	}
	
	#endregion
}
