/*
 * Keeps the story's save state as strings: a scene id, an action id, a select history of
 * localId:masterId entries and a history of localId:link entries, both joined with semicolons.
 * addSelectInfo appends to both strings and to _dicOldSelect. After the strings are restored,
 * loadConvertOldSelectStrToDic rebuilds that dictionary from the link string. createSaveManager
 * always builds the Thief variant, and the base save and load do nothing, so the file format comes
 * from the subclasses.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// ストーリーセーブ管理
/// </summary>
public class csStorySaveManager {
	protected const char kSEP_SEMICOLON = ';';   //!< 区切りコード（セミコロン）
	protected const char kSEP_COLON = ':';   //!< 区切りコード（コロン）
	protected const char kSEP = ',';   //!< 区切りコード（カンマ）

	protected string _select;	//!< Select履歴
	protected string _oldSelect; //!< 既に選択した履歴
							  
	protected string _sceneMasterId = string.Empty; //!< SceneＩＤ．未ロードの場合は、String.Empty
	protected string _idx = string.Empty; //!< Action　ＩＤ．未ロードの場合は、String.Empty

	protected Dictionary<string, string> _dicOldSelect = new Dictionary<string, string>(); //!< 前回選択したアクションリスト（ActionIDとその選択先URLの辞書）

	public csStorySaveManager () {

	}

	public string SceneMasterId {
		get{ return this._sceneMasterId;}
		set{ this._sceneMasterId = value;}
	}

	public string Idx {
		get{ return this._idx; }
	}

	public string SelectInfo {
		get{ return this._select; }
	}

	public string SelectLink {
		get{ return this._oldSelect; }
	}

	public static csStorySaveManager createSaveManager(){
		csStorySaveManager save;
		save = new csStorySaveManagerThief ();
		return save;
	}

	/// <summary>
	/// Ｓｔｏｒｙの現在の状態を保存する（タイトルにて、再開を押された時も）
	/// </summary>
	public virtual void save() {

	}
	/// <summary>
	/// 続きからがあるのかどうかを返す．精査のみ
	/// </summary>
	/// <returns><c>true</c>, if have continue was ised, <c>false</c> otherwise.</returns>
	public virtual bool IsHaveContinue() {

		// Checking for a continue runs a full load, so on success the fields are overwritten with
		// the saved state; the base load always answers false.
		bool isContinue = this.load();
		return isContinue;
	}
	/// <summary>
	/// Ｓｔｏｒｙの前回状態をロードする．
	/// </summary>
	public virtual bool load() {
		return false;
	}

	/// <summary>
	/// Ｓｔｏｒｙのセーブファイルを削除する
	/// </summary>
	public static void delete() {

		csFileManager.deleteFile("st.ztx");
	}
	/// <summary>
	/// 現在のSaveWork的な値を初期化する
	/// </summary>
	public virtual void reset() {
		Debug.Log ("F RESET SSSS");

		// Fields become null rather than empty, and the fixed st.ztx file, the same one delete
		// removes, is overwritten with an empty string.
		_sceneMasterId = null ;
		_idx = null;
		_select = null;
		_oldSelect = null;

		string text = string.Empty;
		csFileManager.writeFile ("st.ztx", text);

	}
	/// <summary>
	/// 旧セレクト情報を設定
	/// </summary>
	protected void loadConvertOldSelectStrToDic(){
		// Rebuilds the actionId-to-link map. For "A1:L1;A2:L2;A1:L3" it holds A1→L1 and A2→L2,
		// because a repeated id keeps its first link and an entry without a colon is skipped.
		this._dicOldSelect.Clear();
		if(!string.IsNullOrEmpty(this._oldSelect)) {
			string[] before = this._oldSelect.Split(kSEP_SEMICOLON);

			foreach(string one_str in before) {
				string[] one_str2 = one_str.Split(kSEP_COLON);	//:で分割

				if(one_str2.Length >= 2) {
					if(this._dicOldSelect.ContainsKey(one_str2[0]) == false) {

						this._dicOldSelect.Add(one_str2[0], one_str2[1]);	//次回からアップデートを行わない
					} else {
						//既に保存済みの単一情報は、そのままにしておき、 NextActionとなる．
					}
				}
			}
		} else {
			// The dictionary is cleared before the string is read, so an empty string leaves it
			// empty.
			this._dicOldSelect.Clear();
		}
	}

	/// <summary>
	/// 現在のＩＤＸ情報を更新する
	/// </summary>
	/// <param name="idx">Idx.</param>
	public void setCurrentIdx(string idx) {

		this._idx = idx;
	}
		
	public void addSelectInfo(string selectLocalId, string selectMasterId, string link) {

		//Selected対象は異なること
		if (this._dicOldSelect.ContainsKey (selectLocalId)) {
			// A local id that was already chosen adds nothing to the dictionary or to either
			// history string.
			return;
		}

		this._dicOldSelect.Add (selectLocalId, link);

		// The separator is added only after existing text: adding ("A1","M1","L1") then
		// ("A2","M2","L2") gives _select "A1:M1;A2:M2" and _oldSelect "A1:L1;A2:L2".
		if (!string.IsNullOrEmpty (this._select)) {
			this._select = this._select + kSEP_SEMICOLON;
		}
		this._select = this._select + selectLocalId + kSEP_COLON + selectMasterId;

		if (!string.IsNullOrEmpty (this._oldSelect)) {
			this._oldSelect = this._oldSelect + kSEP_SEMICOLON;
		}
		this._oldSelect = this._oldSelect + selectLocalId + kSEP_COLON + link;
	}

	public string getOldSelectedLink(string actionId){

		// Answers null for an action with no recorded choice.
		string link = null;

		if (this._dicOldSelect.ContainsKey (actionId)) {
			link = this._dicOldSelect [actionId];
		}

		return link;
	}


}
