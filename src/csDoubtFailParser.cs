/*
 * Exposes the doubt-fail table and picks random entries with UnityEngine.Random. It can pick a
 * random row for a character or a random line from a row's dialogue column.
 */
using System.Collections.Generic;

public class csDoubtFailParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_CHAR_NO   = "char_no";
	public const string kKEY_DIALOGUE   = "fail_dialogue";
	public const string kKEY_IMG = "doubt_fail_pose_id";

	private bool isFileNotFound;
	
	// ***************************************
	// PROPERTY
	// ***************************************
	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; }
		set { _dualDic = value; }
	}

	public bool IsFileNotFound
	{
		get{ return isFileNotFound; }
	}
	
	// ***************************************
	// FUNCTION
	// ***************************************
	protected override bool isDual() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_doubt_fail_master";
	}

	public Dictionary<string, string> getDic(string key) {
		if( string.IsNullOrEmpty(key) ) {
			return null;
		}
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}

	/// <summary>
	/// Collects every row whose char_no equals uCharNo and picks one uniformly. Random.Range with
	/// int arguments excludes its upper bound, so three matches give index 0, 1 or 2. Returns null
	/// for an empty argument or when nothing matches.
	/// </summary>
	public Dictionary<string, string> getRandomCharDic( string uCharNo ) {
		if( string.IsNullOrEmpty( uCharNo ) ) {
			return null;
		}

		List<Dictionary<string, string>> foundList = new List<Dictionary<string, string>> ();

		foreach( string key in _dualDic.Keys ) {
			string charNo = _dualDic [key] [kKEY_CHAR_NO];

			if (charNo.Equals (uCharNo)) {
				foundList.Add (_dualDic [key]);
			}
		}

		if (0 < foundList.Count) {
			return foundList [UnityEngine.Random.Range (0, foundList.Count)];
		}

		return null;
	}
	
	public string getCharImg(string key) {
		Dictionary<string, string> dic = getDic( key );
		if( dic != null && dic.ContainsKey(kKEY_IMG) ) {
			return dic[kKEY_IMG];
		}
		return null;
	}

	/// <summary>
	/// The dialogue column holds lines separated by ':', so "A:B:C" yields one of three lines at
	/// random. An empty column still splits into one empty element and returns the empty string. A
	/// missing row or column gives null.
	/// </summary>
	public string getRandomMessage( string key ) {

		Dictionary<string, string> dic = getDic (key);

		if (dic != null && dic.ContainsKey (kKEY_DIALOGUE)) {

			string str = dic [kKEY_DIALOGUE];
			string[] retList = str.Split (':');

			return retList [UnityEngine.Random.Range (0, retList.Length)];
		}
		return null;
	}

}
