/*
 * Looks up popup rows from the t_sce_sub_attribute table. The first row that matches a stage id, a
 * popup type and a scene master id becomes a csSceSubAttributeInfo, and then a
 * csRecommandCoinDetectInfo for display. Purchase state is first mapped to one of the three
 * payment popup types. Those types are searched with a fallback that widens from stage plus scene
 * master id, to stage only, to a row with neither. Every search walks Dic in enumeration order and
 * stops at the first hit, so rows that share the same three fields shadow each other.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csSceSubAttributeParser : csXmlParserBase {

		/// <summary>
		/// Holds one parsed row. The enum columns are converted once in the constructor, and
		/// ItemCount is read from the item or coin table at construction time and kept as a plain
		/// int.
		/// </summary>
		public class csSceSubAttributeInfo
		{
				/// <summary>
				/// Names must match the view_type text exactly, case included. The three payment
				/// values are the ones getSceSubAttributeInfoWithSceId searches with the widening
				/// fallback.
				/// </summary>
				public enum PopupType
				{
						None,
						scene,
						end,
						payment_never,
						payment_paid,
						payment_today

				}

				/// <summary>
				/// Parsed from the item_type column. It decides which table ItemCount is read from
				/// and which csRecommandCoinDetectInfo overload is used.
				/// </summary>
				public enum ItemsType
				{
						None,
						item,
						coin
				}

				private string _infoId;//コイン判定ID

				private string _sceStageId;//シーンマスターID

				private PopupType _type;//ポップアップタイプ

				/// <summary>
				/// Holds the view_type_value column, which the searches compare with the scene
				/// master id.
				/// </summary>
				private string _typeContent;//遷移する場所
				private string _title;
				private string _subContent;
				private string _charImg;
				private string _charMsg;
				private string _btnImg;
				private string _btnMsg;
				private ItemsType _itemType;
				private string _saleId;
				/// <summary>
				/// Stays 0 unless the sale id is non-empty and the item type is item or coin.
				/// </summary>
				private int _itemCount;


				public csSceSubAttributeInfo (string infoId, string sceStageId, string type, string typeContent, string title, string subContent, string charImg, string charMsg, string btnImg, string btnMsg, string itemType, string saleId)
				{

						_infoId = infoId;
						_sceStageId = sceStageId;
						// Enum.Parse also accepts a numeric string, so "2" parses to end. An
						// unknown name, or a null (ArgumentNullException derives from
						// ArgumentException), falls back to None.
						try {
								_type = (PopupType)Enum.Parse (typeof(PopupType), type);
						} 
						catch (ArgumentException) {
								_type = PopupType.None;
						}
						_typeContent = typeContent;
						_title = title;
						_subContent = subContent;
						_charImg = charImg;
						_charMsg = charMsg.Replace ("@n", "\n");
						_btnImg = btnImg;
						_btnMsg = btnMsg;
						try {
								_itemType = (ItemsType)Enum.Parse (typeof(ItemsType), itemType);
						} 
						catch (ArgumentException) {
								_itemType = ItemsType.None;
						}
						_saleId = saleId;
						// An item row reads the cnt column from the Items table and a coin row
						// reads it from the Coin table, both keyed by the sale id. Any other item
						// type with a sale id gets 0.
						if (!string.IsNullOrEmpty (_saleId)) {
								if(_itemType == ItemsType.item ){
										Dictionary<string,string> itemdic = C.GM().StrMgr.Items.getDic(_saleId);
										_itemCount = csAssistFunc.ToInt(itemdic["cnt"]);
								}else if(_itemType == ItemsType.coin ){
										Dictionary<string,string> coindic = C.GM().StrMgr.Coin.getDic(_saleId);
										_itemCount = csAssistFunc.ToInt(coindic["cnt"]);
								}else{
										_itemCount = 0;
								}

						}
				}

				public string InfoId {
						get {
								return _infoId;
						}
				}

				public string SceStageId {
						get {
								return _sceStageId;
						}
				}

				public PopupType Type {
						get {
								return _type;
						}
				}

				public string TypeContent {
						get {
								return _typeContent;
						}
				}

				public string Title {
						get {
								return _title;
						}
				}

				public string SubContent {
						get {
								return _subContent;
						}
				}

				public string CharImg {
						get {
								return _charImg;
						}
				}

				public string CharMsg {
						get {
								return _charMsg;
						}
				}

				public string BtnImg {
						get {
								return _btnImg;
						}
				}

				public string BtnMsg {
						get {
								return _btnMsg;
						}
				}

				public ItemsType ItemType {
						get {
								return _itemType;
						}
				}

				public string SaleId {
						get {
								return _saleId;
						}
				}
				public int ItemCount {
						get {
								return _itemCount;
						}
				}
		}

		//ID
		public const string kKEY_IDX = "idx";
		//シーンマスターID
		public const string kKEY_SCE_STAGE_ID = "sce_stage_id";
		// ポップアップタイプ
		public const string kKEY_TYPE = "view_type";
		//遷移するシーンマスターID
		public const string kKEY_TYPE_VALUE = "view_type_value";
		//タイトル
		public const string kKEY_TITLE = "title";
		// サブコンテンツ
		public const string kKEY_SUB_CONTENTS = "sub_contents";
		//キャラ画像のパス
		public const string kKEY_CHAR_IMG = "char_img";
		//キャラメッセージ
		public const string kKEY_CHAR_MSG = "char_msg";
		//ボタン表示の有無
		public const string kKEY_BTN_IMG = "btn_img";
		//ボタン表示名
		public const string kKEY_BTN_MSG = "btn_msg";
		//アイテム種別
		public const string kKEY_ITEM_TYPE = "item_type";
		//パック内容
		public const string kKEY_SALE_ID = "sale_id";



		public csSceSubAttributeParser() : base()
		{
		}
		/*
		** XMLオブジェクト生成→XMLファイル読み込み→データ取得
		*/
		#region public function
		public Dictionary<string,Dictionary<string,string>> Dic
		{
			get{return _dualDic;}
			set{_dualDic = value;}
		}

		protected override bool isDual ()
		{
				return true;
		}

		protected override string getXmlFileName ()
		{
				return "XML/t_sce_sub_attribute";
		}

		/// <summary>
		/// Returns null for an empty key or for a key not in the table.
		/// </summary>
		public Dictionary<string, string> getDic (string key)
		{			
				if(string.IsNullOrEmpty(key)) return null;
				if (_dualDic.ContainsKey (key)) {
						return _dualDic [key];
				}
				return null;
		}

		/// <summary>
		/// Maps purchase history to a payment popup type and then searches with it. Never purchased
		/// gives payment_never whatever isTodaypurchase says, purchased today gives payment_today,
		/// and purchased earlier gives payment_paid.
		/// </summary>
		public csRecommandCoinDetectInfo getRecomandCoinNoTicket (string stageId, string stageMasterId, bool isHavePurchase, bool isTodaypurchase)
		{
				Debug.Log (stageId + ", " + isHavePurchase + ", " + isTodaypurchase);
				csSceSubAttributeInfo.PopupType ptype = csSceSubAttributeInfo.PopupType.None;
				if (isHavePurchase) {
						if (isTodaypurchase) {
								ptype = csSceSubAttributeInfo.PopupType.payment_today;
						} else {
								ptype = csSceSubAttributeInfo.PopupType.payment_paid;
						}
				} else {
						ptype = csSceSubAttributeInfo.PopupType.payment_never;
				}
				Debug.Log (ptype);
				return getRecommandPurcharseInfo (stageId, ptype, stageMasterId);
		}

		/// <summary>
		/// Tries three searches in order and returns the first non-null result. For stage s1 and
		/// master m2 it tries the row for s1 and m2, then a row for s1 with an empty
		/// view_type_value, then the row with empty stage and value. Null means none of these
		/// exists. Appending "" turns the enum into its name, such as payment_paid, to match the
		/// view_type text.
		/// </summary>
		public csRecommandCoinDetectInfo getRecommandPurcharseInfo (string stageid, csSceSubAttributeInfo.PopupType type, string sceneMasterId)
		{
				csRecommandCoinDetectInfo detectInfo = getRecommandCoinDetectInfo (stageid, type + "", sceneMasterId);
				if (detectInfo == null) {
						detectInfo = getRecommandCoinDetectInfo (stageid, type + "", string.Empty);
						if (detectInfo == null) {
								detectInfo = getRecommandCoinDetectInfo (string.Empty, type + "", string.Empty);
						}
				}
				return detectInfo;
		}

		/// <summary>
		/// Reads the row under idx only to take its stage, view_type and view_type_value, then
		/// searches again with those three values. The result is the first matching row in
		/// enumeration order, which can be a different row with the same fields.
		/// </summary>
		public csRecommandCoinDetectInfo getRecommandCoinDetectInfo (string idx)
		{
				if(string.IsNullOrEmpty(idx) || Dic == null)return null;
				Dictionary<string, string> dic = getDic (idx);
				if (dic == null)
						return null;

				csSceSubAttributeInfo info = getSceSubAttributeInfoWithSceId (dic [kKEY_SCE_STAGE_ID], 
						                             dic [kKEY_TYPE], 
						                             dic [kKEY_TYPE_VALUE]);

				if (info == null) {
						return null;
				}
				csRecommandCoinDetectInfo data = null;
				// Item rows use the overload that takes a boolean and no SubContent; coin and None
				// rows pass SubContent instead.
				if (info.ItemType == csSceSubAttributeInfo.ItemsType.item) {
						data = new csRecommandCoinDetectInfo (info.InfoId, 
								info.Title, 
								info.CharMsg, 
								info.CharImg, 
								info.SaleId, 
								info.ItemType == csSceSubAttributeInfo.ItemsType.coin, 
								info.BtnImg);
				} else {
						data = new csRecommandCoinDetectInfo (info.InfoId, 
								info.Title, 
								info.SubContent, 
								info.CharMsg, 
								info.CharImg, 
								info.SaleId, 
								info.BtnImg);
				}
				return data;
		}

		/// <summary>
		/// Same conversion as the idx overload, but it searches directly with the given fields.
		/// Returns null when Dic is unset or no row matches.
		/// </summary>
		public csRecommandCoinDetectInfo getRecommandCoinDetectInfo (string stageId, string type, string sceMasterId)
		{
				if(Dic == null)return null;
				csSceSubAttributeInfo info = getSceSubAttributeInfoWithSceId (stageId, type, sceMasterId);
				if (info == null) {
						return null;
				}
				csRecommandCoinDetectInfo data = null;
				if (info.ItemType == csSceSubAttributeInfo.ItemsType.item) {
						data = new csRecommandCoinDetectInfo (info.InfoId, 
								info.Title, 
								info.CharMsg, 
								info.CharImg, 
								info.SaleId, 
								info.ItemType == csSceSubAttributeInfo.ItemsType.coin, 
								info.BtnImg);
				} else {
						data = new csRecommandCoinDetectInfo (info.InfoId, 
								info.Title, 
								info.SubContent, 
								info.CharMsg, 
								info.CharImg, 
								info.SaleId, 
								info.BtnImg);
				}
				return data;
		}

		/// <summary>
		/// Builds a csSceSubAttributeInfo from the first row, in enumeration order, that matches
		/// the given fields, or returns null. type must not be null, and a matched row must hold
		/// all twelve columns the constructor reads.
		/// </summary>
		public csSceSubAttributeInfo getSceSubAttributeInfoWithSceId (string stageId, string type, string sceMasterId)
		{
				if(Dic == null)return null;
				// Null ids are treated as empty so that the equality checks below compare strings
				// instead of throwing.
				if (stageId == null)
						stageId = string.Empty;
				if (sceMasterId == null)
						sceMasterId = string.Empty;
				csSceSubAttributeInfo info = null;
				foreach (string key in Dic.Keys) {
						Dictionary<string, string> dic = Dic [key];
						// Rows without view_type or item_type are skipped rather than matched.
						if (dic == null || !dic.ContainsKey(kKEY_TYPE) || !dic.ContainsKey(kKEY_ITEM_TYPE))
						{
								continue;
						}
						bool isHit = false;
						if (type.Equals (csSceSubAttributeInfo.PopupType.payment_never + "")
								|| type.Equals (csSceSubAttributeInfo.PopupType.payment_paid + "")
								|| type.Equals (csSceSubAttributeInfo.PopupType.payment_today + "")) {
								// Both ids given: stage, view_type_value and view_type must all
								// equal the arguments.
								if(!string.IsNullOrEmpty(stageId) && !string.IsNullOrEmpty(sceMasterId)){
										if (dic [kKEY_SCE_STAGE_ID].Equals (stageId) 
												&& dic [kKEY_TYPE_VALUE].Equals (sceMasterId) 
												&& dic [kKEY_TYPE].Equals (type)) {
												isHit = true;
										}
								}else if(!string.IsNullOrEmpty(stageId)){
										// Stage only: the row must have the same stage and an
										// empty view_type_value, so rows tied to a specific scene
										// master id are passed over.
										if (dic [kKEY_SCE_STAGE_ID].Equals (stageId) 
												&& string.IsNullOrEmpty(dic [kKEY_TYPE_VALUE])
												&& dic [kKEY_TYPE].Equals (type)) {
												isHit = true;
										}
								}else if(string.IsNullOrEmpty(dic [kKEY_SCE_STAGE_ID])
										&& string.IsNullOrEmpty(dic [kKEY_TYPE_VALUE])
										&& dic [kKEY_TYPE].Equals (type)){
										// No stage id, which includes the case where only
										// sceMasterId is given: only a generic row with an empty
										// stage and an empty view_type_value matches.
										isHit = true;
								}
								
						}else{
								// Other types, such as scene, end or None, need all three fields
								// to match exactly, empty strings included, with no fallback.
								if (dic [kKEY_SCE_STAGE_ID].Equals (stageId) 
										&& dic [kKEY_TYPE].Equals (type) 
										&& dic [kKEY_TYPE_VALUE].Equals (sceMasterId)) {
										isHit = true;
								}
						}
						if (isHit) {
								info = new csSceSubAttributeInfo (dic [kKEY_IDX], 
										dic [kKEY_SCE_STAGE_ID], 
										dic [kKEY_TYPE], 
										dic [kKEY_TYPE_VALUE], 
										dic [kKEY_TITLE], 
										dic [kKEY_SUB_CONTENTS], 
										dic [kKEY_CHAR_IMG], 
										dic [kKEY_CHAR_MSG], 
										dic [kKEY_BTN_IMG], 
										dic [kKEY_BTN_MSG],
										dic [kKEY_ITEM_TYPE],
										dic [kKEY_SALE_ID]);
								// The first hit wins; later duplicates are never read.
								break;
						}
				}
				return info;
		}
		#endregion	
}
