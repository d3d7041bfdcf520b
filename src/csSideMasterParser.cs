/*
 * Holds the t_ss_master table keyed by row key. getDic returns one row's columns, such as detail,
 * thumbnail, clear item and the two title parts, or null.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csSideMasterParser : csXmlParserBase {
		//ID
		public const string kKEY_SCE_MASTER_ID = "sce_master_id";
		//タイプ
		public const string kKEY_TYPE = "type";
		//詳細
		public const string kKEY_DETAIL = "detail";
		//サムネイル
		public const string kKEY_THUMBNAIL = "thumbnail";
		//サムネイルタイプ
		public const string kKEY_THUMBNAIL_TYPE = "thumbnail_type";
		//クリアアイテム
		public const string kKEY_CLEAR_ITEM = "clear_item";
		//ロック時メッセージ
		public const string kKEY_LOCK_MESSAGE = "lock_message";
		//アイテム名
		public const string kKEY_ITEM_ID = "item_id";
		//タイトルパート(英)
		public const string kKEY_PART_A = "part_a";
		//タイトルパート(日)
		public const string kKEY_PART_B = "part_b";
	
		public csSideMasterParser() : base()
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
				return "XML/t_ss_master";
		}

		/// <summary>
		/// There is no empty-key check, so an empty key is simply looked up. A null key makes
		/// ContainsKey throw ArgumentNullException.
		/// </summary>
		public Dictionary<string,string> getDic (string key)
		{			
				if (_dualDic.ContainsKey (key)) {
						return _dualDic [key];
				}
				return null;
		}
		#endregion	
}
