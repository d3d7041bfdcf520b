/*
 * Reads popup definitions from t_set_popup and returns them as csSetPopupInfo, either by row key
 * or by searching for an id together with a popup type. Only rows whose status is exactly "R" are
 * converted; any other status yields null. Conversion also pulls the popup's button rows from the
 * SetPopupCoins table by popup id. When that table has no list loaded, getList returns null and
 * the popup gets an empty button list.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csSetPopupParser : csXmlParserBase
{
		#region embed class
		/// <summary>
		/// Read-only view of one popup row together with its parsed buttons.
		/// </summary>
		public class csSetPopupInfo
		{
				public enum PopupType
				{
						None,
						Scene,
						Route,
						Map
				}

				private string _popupId;
				private string _sceMasterId;
				private bool _isStatus;
				private PopupType _type;
				private string _title;
				private string _detail;
				private string _imgPath;
	
				/// <summary>
				/// Starts empty and is filled only in the constructor, so a popup without button
				/// rows has an empty list, not null.
				/// </summary>
				private List<csSetPopupCoinsParser.SetPopupCoinInfo> _btnList = new List<csSetPopupCoinsParser.SetPopupCoinInfo>();
				
				/// <summary>
				/// status, title and detail are dereferenced and must not be null; btnList may be
				/// null.
				/// </summary>
				public csSetPopupInfo (string popupId, string sceMasterId, string status, string type, string title, string detail, string imgpath, List<Dictionary<string,string>> btnList)
				{
						_popupId = popupId;
						_sceMasterId = sceMasterId;
						// True only for the exact text "R". convertDicToInfo rejects every other
						// status, so infos built there always have it true.
						_isStatus = status.Equals("R");
						try {
								// Case-sensitive: Scene, Route and Map parse, and anything else or
								// null falls back to None.
								_type = (PopupType)Enum.Parse (typeof(PopupType), type);
						} 
						catch (ArgumentException) {
								_type = PopupType.None;
						}
						// The text marker @n becomes a line break in both title and detail.
						_title = title.Replace("@n", "\n");
						_detail = detail.Replace("@n", "\n");
						_imgPath = imgpath;
						if(btnList != null)
						foreach(Dictionary<string,string> dic in btnList){
								// Each button row must hold popup_id, coin_id, button_name and
								// button_type, or the Dictionary indexer throws
								// KeyNotFoundException.
								csSetPopupCoinsParser.SetPopupCoinInfo info = new csSetPopupCoinsParser.SetPopupCoinInfo(dic[kKEY_POPUP_ID],
										dic[csSetPopupCoinsParser.kKEY_COIN_ID],
										dic[csSetPopupCoinsParser.kKEY_BUTTON_NAME],
										dic[csSetPopupCoinsParser.kKEY_BUTTON_TYPE]
								);
								_btnList.Add(info);
						}
				}
				
				public string PopupId {
						get {
								return _popupId;
						}
				}
		
				public string SceMasterId {
						get {
								return _sceMasterId;
						}
				}

				public bool IsStatus {
						get {
								return _isStatus;
						}
				}

				public PopupType Type {
						get {
								return _type;
						}
				}

				public string Title {
						get {
								return _title;
						}
				}

				public string Detail {
						get {
								return _detail;
						}
				}
				public string ImgPath {
						get {
								return _imgPath;
						}
				}
				public List<csSetPopupCoinsParser.SetPopupCoinInfo> BtnList{
						get{
								return _btnList;
						}
				}
		}
		#endregion

		//ID
		public const string kKEY_POPUP_ID = "popup_id";
		//ID
		public const string kKEY_SCE_ID = "sce_master_id";
		public const string kKEY_STATUS = "status";
		//タイプ
		public const string kKEY_TYPE = "type";
		//タイトル(改行コード含む)
		public const string kKEY_TITLE = "title";
		//詳細(改行コード含む)
		public const string kKEY_DETAIL = "detail";
		public const string kKEY_IMG_PATH = "img_path";

		
		public csSetPopupParser() : base()
		{
		}
		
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
				return "XML/t_set_popup";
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
		/// Returns null for a null row or for a row whose status is missing or not "R". Otherwise
		/// all seven popup columns must be present.
		/// </summary>
		private csSetPopupInfo convertDicToInfo(Dictionary<string,string> dic)
		{
			if (dic == null) {
				return null;
			}
			
			if(!dic.ContainsKey(kKEY_STATUS) || !dic[kKEY_STATUS].Equals("R")) {
				return null;
			}		
			csSetPopupInfo data = new csSetPopupInfo(dic[kKEY_POPUP_ID], 
							        dic[kKEY_SCE_ID],
							        dic[kKEY_STATUS], 
							        dic[kKEY_TYPE], 
							        dic[kKEY_TITLE],
							        dic[kKEY_DETAIL], 
							        dic[kKEY_IMG_PATH],
							C.GM().StrMgr.SetPopupCoins.getList(dic[kKEY_POPUP_ID]));
			return data;
		}

		/// <summary>
		/// Lookup by row key. Returns null when the key is empty or unknown, or when the row's
		/// status is not "R".
		/// </summary>
		public csSetPopupInfo getSetPopupInfo (string key)
		{			
				Dictionary<string,string> dic = getDic (key);
				return convertDicToInfo(dic);
		}
		/// <summary>
		/// Walks Dic in enumeration order and returns the first status-"R" row whose type equals
		/// the enum name (for example Route) and whose sce_master_id equals sceid. Returns null for
		/// an empty id or when nothing matches. The same sce_master_id column is compared for
		/// scene, route and map lookups.
		/// </summary>
		private csSetPopupInfo getInfoWithoutType(string sceid, csSetPopupInfo.PopupType type)
		{
			if(string.IsNullOrEmpty(sceid) || Dic == null)return null;
			csSetPopupInfo info = null;
			foreach(string key in Dic.Keys){
				Dictionary<string,string> dic = Dic[key];

				if (dic == null || !dic.ContainsKey(kKEY_SCE_ID) || !dic[kKEY_STATUS].Equals("R"))
				{
					continue;
				}
					
				if(!dic.ContainsKey(kKEY_TYPE) || !dic[kKEY_TYPE].Equals(type+"")){
					continue;
				}
				
				if(dic[kKEY_SCE_ID].Equals (sceid)){
					info = convertDicToInfo(dic);
					break;
				}
			}
			return info;
		}
		public csSetPopupInfo getSetPopupInfoWithSceneId(string sceneId)
		{
			return getInfoWithoutType(sceneId, csSetPopupInfo.PopupType.Scene);
		}

		public csSetPopupInfo getSetPopupInfoWithRouteSelectId(string spotId)
		{
			return getInfoWithoutType(spotId, csSetPopupInfo.PopupType.Route);
		}

		public csSetPopupInfo getSetPopupInfoWithMapSeasonId(string SceSeasonId)
		{
			csSetPopupInfo info = getInfoWithoutType(SceSeasonId, csSetPopupInfo.PopupType.Map);
			return info;
		}
#endregion	
}
