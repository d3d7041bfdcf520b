/*
 * Loads tutorial master rows from the XML file "XML/t_tutorial_master" as a two-level dictionary
 * keyed by tutorial master ID, and wraps rows in csTutorialMasterInfo on request. The list methods
 * skip any ID named in the colon-separated file "tt.ztx" and any ID with no row.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTutorialMasterParser : csXmlParserBase {
	public const string kIDX = "idx";
	public const string kTUTORIAL_MASTER_ID = "tutorial_master_id";
	public const string kSCENE = "scene";
	public const string kSTART_TYPE = "start_type";
	public const string kTYPE_DETAIL = "type_detail";
	public const string kFLOW = "flow";

	private string[] _tutorialMasterIds;

	public string[] TutorialMasterIds {
		get { return _tutorialMasterIds; }
		set { _tutorialMasterIds = value; }
	}

	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; }
		set { _dualDic = value; }
	}

	protected override bool isDual() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_tutorial_master";
	}

	/// <summary>
	/// Returns the raw column dictionary for one ID, or null if that ID is not loaded.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if(_dualDic.ContainsKey(key)) {
			return _dualDic[key];
		}
		return null;
	}

	/// <summary>
	/// チュートリアルIDを指定してチュートリアル情報を取得
	/// </summary>
	/// <param name="tutorialMasterId">チュートリアルID</param>
	/// <returns>チュートリアル情報</returns>
	public csTutorialMasterInfo GetTutorialMasterInfo(string tutorialMasterId) {
		csTutorialMasterInfo info = null;

		// A null or empty ID, or one absent from the loaded data, gives null, not an exception.
		if(string.IsNullOrEmpty(tutorialMasterId)) {
			return info;
		}

		if(_dualDic.ContainsKey(tutorialMasterId)) {
			info = new csTutorialMasterInfo(_dualDic[tutorialMasterId]);
		}
		return info;
	}

	/// <summary>
	/// チュートリアルリストを指定してチュートリアル情報リストを取得
	/// </summary>
	/// <param name="keys">チュートリアルリスト</param>
	/// <returns>チュートリアル情報リスト</returns>
	public List<csTutorialMasterInfo> GetList(string[] keys) {
		List<csTutorialMasterInfo> list = new List<csTutorialMasterInfo>();
		// The file is read on every call. Content "A:B" excludes IDs "A" and "B"; empty content
		// excludes nothing.
		string qtString = csFileManager.readFile("tt.ztx");
		List<string> qtList = null;
		if(!string.IsNullOrEmpty(qtString)) {
			qtList = new List<string>(qtString.Split(':'));
		}
		
		if(keys != null) {
			foreach(string key in keys) {
				// Find returns null when no entry matches, so only an exact, case-sensitive match
				// skips the key. Unknown keys are dropped silently by the null check below.
				if(qtList != null && !string.IsNullOrEmpty(qtList.Find(x => x.Equals(key)))) {
					continue;
				}
				csTutorialMasterInfo info = GetTutorialMasterInfo(key);
				if(info != null) {
					list.Add(info);
				}
			}
		}

		return list;
	}

	public List<csTutorialMasterInfo> GetList() {
		// Copies every loaded ID into an array, so the whole table passes through the same
		// exclusion filter.
		string[] tutorialMasterIds = new string[_dualDic.Keys.Count];
		_dualDic.Keys.CopyTo(tutorialMasterIds, 0);
		return GetList(tutorialMasterIds);
	}
}
