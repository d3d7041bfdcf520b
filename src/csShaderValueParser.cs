/*
 * Applies shader property values from t_shader_values to a material. Rows are grouped by their
 * name column, and each row gives a property, its type and a value. Awake loads the table itself,
 * and setMaterialValues reads the grouped rows through getList.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csShaderValueParser : csXmlParserBase 
{
		//シェーダー名
		public const string kKEY_NAME = "name";
		//シェーダータイプ
		public const string kKEY_TYPE = "type";
		//シェーダープロパティ
		public const string kKEY_PROPERTY = "property";
		//シェーダー値
		public const string kKEY_VALUE = "value";
			
		public csShaderValueParser() : base()
		{
		}
		/*
		** XMLオブジェクト生成→XMLファイル読み込み→データ取得
		*/
		#region public function

		public Dictionary<string,List<Dictionary<string,string>>> ListDic//Nameで紐付く物を複数読み込む
		{
			get{return _listDic;}
			set{_listDic = value;}
		}
		public MultiDictionary<string,Dictionary<string,string>> MultiDic//Nameで紐付く物を複数かつKEYが必要な時読み込む
		{
			get{return _multiDic;}
			set{_multiDic = value;}
		}
		public Dictionary<string,Dictionary<string,string>> Dic
		{
			get{return _dualDic;}
			set{_dualDic = value;}
		}

		protected override bool isList ()
		{
				return true;
		}

		protected override string getXmlFileName ()
		{
				return "XML/t_shader_values";
		}

		/// <summary>
		/// Reads the same file twice, once keyed by row and once grouped by name, so both getDic
		/// and getList work. A missing file only sets the not-found flag, and both stay empty.
		/// </summary>
		void Awake()
		{
			string xmlPath = getXmlFileName();
			// The table name gets the .zxt extension and is resolved in the documents folder; no
			// XMLManager is added when that file is absent.
			string pathDir = ResourcesLoadFromLocal.pathForDocumentsFile(xmlPath + ".zxt");
			if(!System.IO.File.Exists(pathDir)){
				_isFileNotFound = true;
				MyDebug.Log("NOFILE12 = " + pathDir);
				return;
			}
			XMLManager ptag = gameObject.AddComponent<XMLManager>();
			ptag.XMLDeserializeDual(pathDir,evFinishedLoadDual);
			// Grouping by the name column is what lets getList return every value row for one
			// shader name.
			ptag.XMLDeserializeList(pathDir,kKEY_NAME,evFinishedLoadList);
		}

		public Dictionary<string,string> getDic (string key)
		{			
			if(string.IsNullOrEmpty(key)) return null;
			if (_dualDic == null)
			{
				Debug.Log("csEfsParser getDic Error (_dic is null)");
				return null;
			}
			if (_dualDic.ContainsKey (key)) {
				return _dualDic [key];
			}
			return null;
		}
		public List<Dictionary<string,string>> getList (string key)
		{			
			if(string.IsNullOrEmpty(key)) return null;
			if (_listDic == null)
			{
				Debug.Log("csEfsParser getDic Error (_dic is null)");
				return null;
			}
			if (_listDic.ContainsKey (key)) {
				return _listDic [key];
			}
			return null;
		}
		/// <summary>
		/// Sets every row of the key's group on mat. Float rows go through SetFloat after numeric
		/// conversion, and texture rows go through SetTexture with the value used as a Resources
		/// path. Rows of other types are ignored, properties the material lacks are logged and
		/// skipped, and an unknown key changes nothing. mat must not be null when the key has rows.
		/// </summary>
		public void setMaterialValues (string key, Material mat) {
			List<Dictionary<string,string>> values = getList(key);
			if(values != null){
				foreach(var val in values){
					string type = val[kKEY_TYPE];
					string prop = val[kKEY_PROPERTY];
					string value= val[kKEY_VALUE];
					switch(type){
					case "float":
						if(mat.HasProperty(prop)){
							mat.SetFloat(prop, csAssistFunc.ToFloat(value));
						}else{
							MyDebug.Log("NO HAS PROPERTY = " + prop);
						}
						break;
					case "texture":
						if(mat.HasProperty(prop)){
							mat.SetTexture(prop, Resources.Load<Texture>(value));
						}else{
							MyDebug.Log("NO HAS PROPERTY = " + prop);
						}
						break;
					}
				}
			}
		}

		#endregion	
}
