/*
 * Base component for XML-backed data tables. On Awake it builds a ".zxt" path in the documents
 * folder from the file name a subclass supplies, and if that file exists it adds an XMLManager and
 * asks for one of three shapes: dual, list or single. Completion callbacks store the result in the
 * matching dictionary. Subclasses choose the file and shape by overriding the virtual hooks.
 * resetData clears everything and runs the load again.
 */
using System.Collections.Generic;
using UnityEngine;

public class csXmlParserBase : MonoBehaviour {
	protected MultiDictionary<string, Dictionary<string, string>> _multiDic;

	protected Dictionary<string, Dictionary<string, string>> _dualDic = new Dictionary<string, Dictionary<string, string>>();
	protected Dictionary<string, string> _singleDic = new Dictionary<string, string>();
	protected Dictionary<string, List<Dictionary<string, string>>> _listDic = new Dictionary<string, List<Dictionary<string, string>>>();
	protected bool _isFileNotFound;
	public bool IsFileNotFound { get { return _isFileNotFound; } }

	private void Awake() {
		initData();
	}

	private void initData() {
		string fileName = getXmlFileName();
		string path = ResourcesLoadFromLocal.pathForDocumentsFile(fileName + ".zxt");

		// When the file is missing, the flag is set and the dictionaries keep their current
		// contents (empty after construction), so lookups find nothing.
		if(!System.IO.File.Exists(path)) {
			_isFileNotFound = true;
			return;
		}

		XMLManager manager = gameObject.AddComponent<XMLManager>();
		// isDual is checked before isList, so a subclass that returns true for both is loaded as
		// dual.
		if(isDual()) {
			manager.XMLDeserializeDual(path, evFinishedLoadDual);
		} else if(isList()) {
			manager.XMLDeserializeList(path, listKey(), evFinishedLoadList);
		} else {
			manager.XMLDeserializeAsync(path, evFinishedLoad);
		}
	}

	private void OnDestroy() {
		if(_dualDic != null) {
			_dualDic.Clear();
		}
		if(_singleDic != null) {
			_singleDic.Clear();
		}
	}

	/// <summary>
	/// データをここでクリアします
	/// </summary>
	public void resetData() {
		_isFileNotFound = false;
		if(_dualDic != null) {
			_dualDic.Clear();
		}
		if(_singleDic != null) {
			_singleDic.Clear();
		}
		if(_listDic != null) {
			_listDic.Clear();
		}
		// After nulling, only the dictionary whose callback fires is set again. If the file is
		// missing, all three stay null and checkDic returns false.
		_dualDic = null;
		_singleDic = null;
		_listDic = null;
		// The old XMLManager is destroyed before initData adds a new one for the reload.
		XMLManager manager = gameObject.GetComponent<XMLManager>();
		if(manager != null) {
			Destroy(manager);
		}
		initData();
	}

	/// <summary>
	/// Returns true if any dictionary reference is non-null. The fields start as empty instances,
	/// so this is true even before a load completes.
	/// </summary>
	public bool checkDic() {
		if(_dualDic != null) {
			return true;
		}
		if(_singleDic != null) {
			return true;
		}
		if(_listDic != null) {
			return true;
		}
		return false;
	}

	protected virtual bool isList() { return false; }
	protected virtual string listKey() { return "name"; }
	protected virtual bool isDual() { return false; }
	protected virtual string getXmlFileName() { return string.Empty; }
	protected virtual void evFinishedLoad(Dictionary<string, string> dic) {
		_singleDic = dic;
	}
	protected virtual void evFinishedLoadDual(Dictionary<string, Dictionary<string, string>> dic) {
		_dualDic = dic;
	}
	protected virtual void evFinishedLoadList(Dictionary<string, List<Dictionary<string, string>>> dic) {
		_listDic = dic;
	}
}
