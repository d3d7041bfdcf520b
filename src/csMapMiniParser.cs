using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Messages of the mini character on the money story map, loaded from XML/t_map_minichara. The
/// type column holds the season id a row belongs to.
/// </summary>
public class csMapMiniParser : csXmlParserBase
{
	#region -定数
	public const string kKEY_IDX = "idx";
	public const string kKEY_TYPE = "type";					// シーズンID
	public const string kKEY_CHAR_IMG_01 = "char_img_01";
	public const string kKEY_CHAR_IMG_02 = "char_img_02";
	public const string kKEY_MESSAGE = "message";
	public const string kKEY_FONT_SIZE = "font_size";
	public const string kKEY_POPUP_ID = "popup_id";
	#endregion

	/// <summary>
	/// One message. Two images make it a twin row, the first image alone a solo row; a row without
	/// images is neither and keeps the portraits already shown.
	/// </summary>
	public class RowData
	{
		private string _charImg01;
		private string _charImg02;
		private string _message;
		private int _fontSize;
		private string _popupId;

		public string CharImg01 { get { return _charImg01; } }
		public string CharImg02 { get { return _charImg02; } }
		public string Message { get { return _message; } }
		public int FontSize { get { return _fontSize; } }
		public string PopupId { get { return _popupId; } }
		public bool IsTwin { get { return !string.IsNullOrEmpty(_charImg01) && !string.IsNullOrEmpty(_charImg02); } }
		public bool IsSolo { get { return !string.IsNullOrEmpty(_charImg01) && string.IsNullOrEmpty(_charImg02); } }

		public RowData(Dictionary<string, string> dic)
		{
			_charImg01 = dic[kKEY_CHAR_IMG_01];
			_charImg02 = dic[kKEY_CHAR_IMG_02];
			_message = dic[kKEY_MESSAGE];
			_fontSize = csAssistFunc.ToInt(dic[kKEY_FONT_SIZE]);
			_popupId = dic[kKEY_POPUP_ID];
		}
	}

	#region プロパティ
	public Dictionary<string, Dictionary<string, string>> Dic {
		set { _dualDic = value; }
		get { return _dualDic; }
	}
	#endregion

	protected override bool isDual() {
		return( true );
	}

	protected override string getXmlFileName() {
		return( "XML/t_map_minichara" );
	}

	/// <summary>
	/// The season's rows in random order; empty when the season has none.
	/// </summary>
	public List<RowData> getRandomRowList( string seasonId ) {
		List<RowData> list = new List<RowData>();
		foreach( string key in _dualDic.Keys ) {
			if( _dualDic[key][kKEY_TYPE].Equals( seasonId ) ) {
				list.Add( new RowData( _dualDic[key] ) );
			}
		}
		// 無作為に並べ替える
		for( int i = list.Count - 1; 0 < i; --i ) {
			int j = Random.Range( 0, i + 1 );
			RowData tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
		return( list );
	}
}
