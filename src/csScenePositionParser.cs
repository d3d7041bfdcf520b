/*
 * Reads position rows from t_scene_position, keyed by a row key. Each row carries a type code, x,
 * y and z coordinates and a reverse_h flag. Lookups return neutral values (false, Vector3.zero,
 * -1) for unknown keys, and the two list methods filter all rows by type code.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csScenePositionParser : csXmlParserBase
{
		//テキストタイプ
		public const string kKEY_TYPE = "type";
		public const string kKEY_X = "x";
		public const string kKEY_Y = "y";
		public const string kKEY_Z = "z";
		public const string kKEY_REVERSE_H = "reverse_h";

		/*
		** XMLオブジェクト生成→XMLファイル読み込み→データ取得
		*/
		#region public function
		public Dictionary<string, Dictionary<string, string>> Dic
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
				return "XML/t_scene_position";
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
		/// True only when the row exists and its type is exactly "D"; case matters.
		/// </summary>
		public bool IsRelativePosition (string key)
		{
				Dictionary<string,string> dic = getDic (key);
				if (dic != null)
						return _dualDic[key][kKEY_TYPE] == "D";
				return false;
		}

		/// <summary>
		/// A missing row gives Vector3.zero, which looks the same as a row stored at the origin.
		/// </summary>
		public Vector3 getPosition (string key)
		{
				Dictionary<string,string> dic = getDic (key);
				if (dic != null) {		
						float x = csAssistFunc.ToFloat (dic [kKEY_X]);
						float y = csAssistFunc.ToFloat (dic [kKEY_Y]);
						float z = csAssistFunc.ToFloat (dic [kKEY_Z]);
						return new Vector3 (x, y, z);				
				}			
				return Vector3.zero;
		}

		/// <summary>
		/// Only a reverse_h value that converts to 1 counts. Any other value, or a missing row,
		/// gives false.
		/// </summary>
		public bool getReverseH (string key)
		{
			Dictionary<string,string> dic = getDic (key);
			if (dic != null) {		
				return csAssistFunc.ToInt(dic[kKEY_REVERSE_H]) == 1;				
			}			
			return false;
		}
		
		/// <summary>
		/// Builds a new dictionary of the rows whose type is "M". The row dictionaries are the same
		/// objects as in the table, so editing them changes the loaded data.
		/// </summary>
		public Dictionary<string,Dictionary<string,string>> getMessagePositionDicList(){
			Dictionary<string,Dictionary<string,string>> list = new Dictionary<string, Dictionary<string, string>>();
			foreach(string key in _dualDic.Keys){
				if(_dualDic[key][kKEY_TYPE] == "M"){
					list.Add (key, _dualDic[key]);
				}
			}
			return list;
		}
		

		/// <summary>
		/// Same filter as getMessagePositionDicList, but for type "I".
		/// </summary>
		public Dictionary<string,Dictionary<string,string>> getObjPositionDicList(){
			Dictionary<string,Dictionary<string,string>> list = new Dictionary<string, Dictionary<string, string>>();
			foreach(string key in _dualDic.Keys){
				if(_dualDic[key][kKEY_TYPE] == "I"){
					list.Add (key, _dualDic[key]);
				}
			}
			return list;
		}
		/// <summary>
		/// Returns a zero-based image index or -1. Types img1_f to img7_f map to 0 to 6, and any
		/// other type except "F" stays -1.
		/// </summary>
		public int getTargetFaceImgNum(string key)
		{
			int num = -1;
			Dictionary<string,string> dic = getDic (key);
			if (dic != null) {
				string type = dic[kKEY_TYPE];
				if(type.Equals("F")){
					// For type "F", the characters after the first five are parsed and reduced by
					// one, so a six-character key ending in 3 gives 2. Keys shorter than five
					// characters throw ArgumentOutOfRangeException.
					string keynum = key.Substring(5);
					num = csAssistFunc.ToInt(keynum)-1;
				} else {
					
					switch(type) {
						case "img1_f": 	num = 0; break;
						case "img2_f": 	num = 1; break; 
						case "img3_f": 	num = 2; break; 
						case "img4_f": 	num = 3; break; 
						case "img5_f": 	num = 4; break; 
						case "img6_f": 	num = 5; break; 
						case "img7_f": 	num = 6; break; 
						default:
							break;
					}
				}				
			}			
			return num;
		}
		#endregion	
}
