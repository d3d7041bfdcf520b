/*
 * Resolves Unity shaders by key through the t_shaders table, whose file_name column gives the
 * shader name to find.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using UnityEngine;

public class csShaderParser : csXmlParserBase 
{
		//シェーダー名
		public const string kKEY_NAME = "name";
		//シェーダーファイル名
		public const string kKEY_FILENAME = "file_name";
		
		public csShaderParser() : base()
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
				return "XML/t_shaders";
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

		/*
		** シェーダー取得
		*/
		public Shader getShader (string key)
		{
				// Tries three names in turn: the file_name column of the key's row, then the key
				// itself as a shader name, then Unlit/Transparent Colored. An empty key goes
				// straight to the last. The result is null only when Shader.Find finds none of
				// them.
				Shader shader = null;
				
				if (!string.IsNullOrEmpty(key)) {
						Dictionary<string,string> dic = getDic (key);
						if (dic != null) {
								shader = Shader.Find (dic [kKEY_FILENAME]);
						}
						
						if (shader == null) {
								shader = Shader.Find (key);
						}
				}
				
				if (shader == null) {
						shader = Shader.Find ("Unlit/Transparent Colored");
				}
				
				return shader;
		}

		#endregion	
}
