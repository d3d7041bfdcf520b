/*
 * Reads chat rows from the XML resource named in getXmlFileName and turns them into csMoePhoneInfo
 * lists. GetMoePhoneInfo keeps only the rows whose talk type matches the requested enum value,
 * groups them by talk group, picks one group at random and returns it ordered by idx. getDic gives
 * raw access to a single row.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// お喋り画面データ用パーサ
/// </summary>
public class csMoePhoneParser : csXmlParserBase {
	#region -定数
	public const string kKEY_IDX		= "idx";			// 順番
	public const string kKEY_TALK_TYPE	= "talk_type";		// 会話タイプ
	public const string kKEY_TALK_GROUP	= "talk_group";		// 会話グループ
	public const string kKEY_CHAR_NO	= "char_no";		// キャラNO
	public const string kKEY_CONTENT_TYPE	= "content_type";		// 内容タイプ
	public const string kKEY_CONTENT	= "content";		// 内容
	public const string kKEY_DELAY = "delay";				// 待ち時間
	public const string kKEY_READ_DELAY = "read_delay";		// 読み待ち時間
	#endregion

	#region プロパティ
	public Dictionary<string, Dictionary<string, string>> Dic {
		set { _dualDic = value; }
		get { return _dualDic; }
	}
	#endregion

	/// <summary>
	/// 二次元辞書使うかどうか
	/// </summary>
	protected override bool isDual() {
		return( true );
	}
	
	/// <summary>
	/// XMLファイル名
	/// </summary>
	protected override string getXmlFileName() {
		return( "XML/t_moe_phone" );
	}
	
	/// <summary>
	/// ディクショナリ取得
	/// </summary>
	public Dictionary<string, string> getDic( string key ) {
		
		// The key must not be null, because Dictionary.ContainsKey throws on a null key; an
		// unknown key returns null.
		if (_dualDic.ContainsKey(key)) {
			return( _dualDic[key] );
		}
		
		return( null );
	}

	/// <summary>
	/// ランダムでお喋りリストを返す
	/// </summary>
	public List<csMoePhoneInfo> GetMoePhoneInfo( csMoePhoneInfo.TalkTypeKind listTalkType )
	{
		// The enum member's name is compared as text with the talk_type cell, so the XML values
		// must spell the member name exactly.
		string talkType = listTalkType.ToString();							// 会話タイプ

		// XMLファイルから会話リストを全取得し会話グループ別に辞書で保存
		Dictionary<int, List<csMoePhoneInfo>> moePhoneInfoDic = new Dictionary<int, List<csMoePhoneInfo>>();	// 会話リスト辞書
		foreach( string key in _dualDic.Keys ) {
			// 指定の会話タイプの場合会話リストに追加
			if( _dualDic[key][kKEY_TALK_TYPE].Equals( talkType ) ) {
				int idx = csAssistFunc.ToInt( _dualDic[key][kKEY_IDX] );									// 順番
				string talkTypeStr = _dualDic[key][kKEY_TALK_TYPE];											// 会話タイプ
				int talkGroup = csAssistFunc.ToInt( _dualDic[key][kKEY_TALK_GROUP] );						// 会話グループ
				int charNo = csAssistFunc.ToInt( _dualDic[key][kKEY_CHAR_NO] );								// キャラNO(m_stamp_unitのnoで指定)
				string contentType = _dualDic[key][kKEY_CONTENT_TYPE];										// 内容タイプ
				string content = _dualDic[key][kKEY_CONTENT];												// 内容
				float delay = csAssistFunc.ToFloat( _dualDic[key][kKEY_DELAY] );							// 待ち時間
				float readDelay = csAssistFunc.ToFloat( _dualDic[key][kKEY_READ_DELAY] );					// 読み込み待ち時間
				csMoePhoneInfo info = new csMoePhoneInfo( idx, talkTypeStr, talkGroup, charNo, contentType, content, delay, readDelay );
				List<csMoePhoneInfo> moePhoneInfoList = null;
				
				// まだグループなしの場合（辞書に登録されていない場合）新規グループを作成
				if( !moePhoneInfoDic.ContainsKey( talkGroup ) )
				{
					// A group list is created on the first row with that talk_group, so each list
					// holds its rows in dictionary enumeration order until the sort below.
					moePhoneInfoList = new List<csMoePhoneInfo>();
					moePhoneInfoDic.Add( talkGroup, moePhoneInfoList );
				}
				// 既にグループがあるばあい該当グループのリストを使用
				else
				{
					moePhoneInfoList = moePhoneInfoDic[talkGroup];
				}
				
				moePhoneInfoList.Add( info );
			}
		}

		// 無作為に会話を選ぶ
		if( 0 < moePhoneInfoDic.Keys.Count ) {
			// グループのキー数を出力
			int[] groupKeys = new int[moePhoneInfoDic.Keys.Count];
			// Group numbers are copied into an array so one can be chosen by index. Random.Range
			// with int arguments excludes the upper bound, so with groups 3 and 7 it yields index
			// 0 or 1.
			moePhoneInfoDic.Keys.CopyTo( groupKeys, 0 );
			// ランダムでグループ別リストを返す
			int randomIdx = Random.Range( 0, groupKeys.Length );
			List<csMoePhoneInfo> viewMoePhoneInfoList = moePhoneInfoDic[groupKeys[randomIdx]];
			// 会話を順番にソート
			viewMoePhoneInfoList.Sort( delegate( csMoePhoneInfo x, csMoePhoneInfo y ) {
  				// Subtracting the indices sorts ascending; for example, idx 2 comes before idx 5
  				// because 2 - 5 is negative. The lists are built fresh on each call, so sorting in
  				// place changes no stored data.
  				return x.Idx - y.Idx;
			});
			return( viewMoePhoneInfoList );
		}

		// Reached when no row has the requested talk type.
		return( null );
	}
}
