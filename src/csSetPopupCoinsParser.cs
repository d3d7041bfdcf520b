/*
 * Reads button rows from t_set_popup_coins grouped by popup_id, so one popup id yields a list of
 * button rows. csSetPopupParser takes that list when it builds a popup and wraps each row in
 * SetPopupCoinInfo.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csSetPopupCoinsParser :csXmlParserBase
{
		#region embed class
		/// <summary>
		/// One button: the popup it belongs to, the coin id it offers, its label and its size type.
		/// </summary>
		public class SetPopupCoinInfo
		{
				public enum BtnType
				{
						None,
						Big,
						Normal
				}

				private string _popupId;
				private string _coinId;
				private string _btnName;
				private BtnType _type;
				
				/// <summary>
				/// type is parsed case-sensitively. Big and Normal match the kENUM constants, and
				/// anything else or null becomes None.
				/// </summary>
				public SetPopupCoinInfo (string popupId, string coinId, string btnName, string type)
				{
						_popupId = popupId;
						_coinId = coinId;
						_btnName = btnName;
						try {
								_type = (BtnType)Enum.Parse (typeof(BtnType), type);
						} 
						catch (ArgumentException) {
								_type = BtnType.None;
						}
				}
				
				public string PopupId {
						get {
								return _popupId;
						}
				}
		
				public string CoinId {
						get {
								return _coinId;
						}
				}

				public string BtnName {
						get {
								return _btnName;
						}
				}

				public BtnType Type {
						get {
								return _type;
						}
				}
		}
		#endregion

		//ID
		public const string kKEY_POPUPID = "popup_id";
		//ID
		public const string kKEY_COIN_ID = "coin_id";
		//タイトル
		public const string kKEY_BUTTON_NAME = "button_name";
		//ボタンタイプ
		public const string kKEY_BUTTON_TYPE = "button_type";
		public const string kENUM_TYPE_BIG = "Big";
		public const string kENUM_TYPE_NORMAL = "Normal";

		
		public csSetPopupCoinsParser() : base()
		{
		}
		
		#region public function
		public Dictionary<string,List<Dictionary<string,string>>> ListDic
		{
			get{return _listDic;}
			set{_listDic = value;}
		}

		protected override bool isList ()
		{
				return true;
		}

		protected override string getXmlFileName ()
		{
				return "XML/t_set_popup_coins";
		}

		/// <summary>
		/// Rows are grouped by the popup_id column, which is why getList takes a popup id.
		/// </summary>
		protected override string listKey ()
		{
				return kKEY_POPUPID;
		}

		public Dictionary<string,string> getDic (string key)
		{			
				if(string.IsNullOrEmpty(key)) return null;
				if (_dualDic.ContainsKey (key)) {
						return _dualDic [key];
				}
				return null;
		}

		/// <summary>
		/// Returns every button row for the popup id. Returns null for an empty key, for an
		/// unloaded list table (this case is logged) or for a popup with no rows.
		/// </summary>
		public List<Dictionary<string,string>> getList (string key)
		{			
				if(string.IsNullOrEmpty(key)) return null;
				if (_listDic == null)
				{
						Debug.Log("csSetPopupCoinsParser getDic Error (_dic is null)");
						return null;
				}
				if (_listDic.ContainsKey (key)) {
						return _listDic [key];
				}
				return null;
		}
		#endregion
}
