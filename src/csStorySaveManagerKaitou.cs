/*
 * Holds the same suspect-aware save state as csStorySaveManagerDetect. Each stage gets a
 * comma-separated file named "st" plus the first eight characters of the scene id. Suspect pairs
 * are gathered by addSuspect and rebuilt into dictionaries on load. save writes four fields,
 * followed by the suspect, decision and last-link strings. load needs exactly five comma parts and
 * resets on an empty read. Here load and reset check only that the scene id is non-empty before
 * taking its first eight characters.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStorySaveManagerKaitou : csStorySaveManager {
	private string _sceneGroupId = string.Empty; //!< 現在のSceneGroupId．

	private string _suspect = string.Empty; //!< 出てきた被疑者リスト（ＩＤとキャラ番号）

	protected Dictionary<string, List<string>> _dicSuspect = new Dictionary<string, List<string>> (); //!< 被疑者ＩＤとキャラ番号の関連付けを行っていく
	private string _suspectLastLink = string.Empty; //!< その被疑者で最後に使われたリンク

	private Dictionary<string, string> _dicSuspectLastLink = new Dictionary<string, string> (); //!< 被疑者ＩＤとそれが再生されたときの最終リンク


	private string _finalDecisionCharNo = string.Empty; //!< 最終起訴判断で選ばれた被疑者のＣＨＡＲ番号を格納．


	public csStorySaveManagerKaitou () {
	}

	public string SceneGroupId {
		get{ return this._sceneGroupId;}
		set{ this._sceneGroupId = value;}
	}

	public string Suspect {
		get{ return this._suspect; }
	}
	public string SuspectLastLink {
		get{ return this._suspectLastLink; }
	}

	public string FinalDesisionCharNo {
		get{ return this._finalDecisionCharNo; }
		set{ this._finalDecisionCharNo = value;}
	}

	/// <summary>
	/// Ｓｔｏｒｙの現在の状態を保存する（タイトルにて、再開を押された時も）
	/// </summary>
	public override void save() {
		base.save ();

		//通常ファイル
		string text = this._sceneMasterId + kSEP;
		text = text + this._idx + kSEP;
		text = text + this._select + kSEP;
		text = text + this._oldSelect + kSEP;

		// The suspect list, the decision number and the last-link string are appended after the
		// fourth comma with no separator between them.
		text += this._suspect;
		text += this._finalDecisionCharNo;
		text += this._suspectLastLink;

		if(!string.IsNullOrEmpty(this._sceneMasterId)) {
			// A scene id "02_01_05" writes "st02_01_05.ztx", and an empty id writes nothing.
			csFileManager.writeFile ("st" + this._sceneMasterId.Substring (0, "01_01_01".Length) + ".ztx", text);
		}
	}
	/// <summary>
	/// Ｓｔｏｒｙの前回状態をロードする．
	/// </summary>
	public override bool load() {
		base.load ();

		//ステージのst.ztxデータを取得
		string text = string.Empty;
		if(!string.IsNullOrEmpty(this._sceneMasterId)) {
			// When the id is empty, text stays empty and the method falls through to reset.
			text = csFileManager.readFile ("st" + this._sceneMasterId.Substring (0, "01_01_01".Length) + ".ztx");
		}


		//ファイル読み込みが不具合なら終了
		if(!string.IsNullOrEmpty(text)) {

			//ファイルからsep分割で返す
			string[] words = text.Split(kSEP);
			//分割値が５つ以外の時は処理終了とする
			if(words.Length == 5) {

				//ファイルからとった配列要素を各変数へ
				for(int i=0; i<words.Length; i++) {
					// Parts map by position; the fifth part, which is everything after the fourth
					// comma, goes into _suspect.
					switch(i) {
					case 0:
						this._sceneMasterId = words[i];
						break;
					case 1:
						this._idx = words[i];
						break;
					case 2:
						this._select = words[i];
						break;
					case 3:
						this._oldSelect = words[i];
						break;
					case 4:
						//被疑者情報
						this._suspect = words[i];
						break;
					default:
						break;
					}
				}
				// Parsing waits until every field is assigned, because each parser reads its
				// string field.
				this.loadConvertOldSelectStrToDic(); //情報を辞書にロード
				// Suspect and last-link data are rebuilt into their dictionaries.
				this.loadConvertSuspectToDic();
				// No part of the file is assigned to _suspectLastLink, so this rebuild uses the
				// value the field already holds.
				this.loadConvertSuspectLastLinkToDic();
				return true;
			} else {
				// A part count other than five returns false and leaves fields and file as they
				// were.
				return false;
			}
		} else {
			//初期化
			reset();

			return false;
		}

	}

	public override void reset() {

		//通常ファイル
		if(!string.IsNullOrEmpty(this._sceneMasterId)) {
			// Runs only with a scene id set. It empties that stage's file and clears all fields
			// and both suspect dictionaries.
			string text = string.Empty;
			csFileManager.writeFile ("st" + this._sceneMasterId.Substring (0, "01_01_01".Length) + ".ztx", text);
			this._sceneMasterId = null;
			this._idx = null ;
			this._select = null;
			this._oldSelect = null;
			this._suspect = string.Empty;
			this._finalDecisionCharNo = string.Empty;
			this._suspectLastLink = string.Empty;
			this._dicSuspect.Clear();
			this._dicSuspectLastLink.Clear();
		}
	}

	public void resetAtStage(string sceMasterId) {

		// Empties the file of the stage given as the argument and clears only the four base
		// fields; the suspect data survives.
		if(!string.IsNullOrEmpty(sceMasterId)) {
			string text = string.Empty;
			csFileManager.writeFile ("st" + sceMasterId.Substring (0, "01_01_01".Length) + ".ztx", text);
			this._sceneMasterId = null;
			this._idx = null ;
			this._select = null;
			this._oldSelect = null;
		}

	}

	public void loadFromSiori( string sceneMasterId, string idx, string selectInfo, string selectLink, string suspect, string decisionCharNo) {
		// Takes the values from the caller instead of the file; the last-link data is not rebuilt.
		this._sceneMasterId = sceneMasterId;
		this._idx = idx;
		this._select = selectInfo;
		this._oldSelect = selectLink;
		this._suspect = suspect;
		this._finalDecisionCharNo = decisionCharNo;

		// The suspect dictionary is rebuilt here.
		this.loadConvertOldSelectStrToDic();
		this.loadConvertSuspectToDic();
	}


	/// <summary>
	/// 被疑者ＩＤ，キャラ番号を被疑者リストに追加する関数. 
	/// </summary>
	/// <param name='suspectId'>
	/// Suspect identifier.
	/// </param>
	/// <param name='charNo'>
	/// Char no.
	/// </param>
	public void addSuspect( string suspectId, string charNo, string link) {
		// The entry is logged and ignored if any of the three values is empty.
		if(string.IsNullOrEmpty(suspectId) || string.IsNullOrEmpty(charNo) || string.IsNullOrEmpty(link)) {
			Debug.Log ("savedata suspectid, charno - DATA IS NULL");
			return;
		}

		//被疑者セーブ. ファイルに書く用. セミコロン区切り
		if(!string.IsNullOrEmpty(this._suspect)) {
			this._suspect +=  kSEP_SEMICOLON;
		}
		this._suspect += suspectId + kSEP_COLON + charNo;

		//被疑者はディクショナリにため,被疑者ＩＤ:をもたせ，忘れないようにする
		if(!this._dicSuspect.ContainsKey(suspectId)) {
			this._dicSuspect.Add(suspectId, new List<string>());
		}
		// Repeats are kept, so the list length counts plays. ("S2","4","L3") twice gives _suspect
		// "S2:4;S2:4" and a play count of 2.
		this._dicSuspect[suspectId].Add(charNo);

		//被疑者と最終リンクを紐付ける
		if(!this._dicSuspectLastLink.ContainsKey(suspectId)) {
			this._dicSuspectLastLink.Add(suspectId, link);
		} else {
			// The newest link replaces the previous one for that suspect.
			this._dicSuspectLastLink[suspectId] = link;
		}

		//被疑者最終リンクの，書き込み用の変数.すべての被疑者を管理. ファイルに書く用. セミコロン区切り
		this._suspectLastLink = string.Empty;
		// Every suspect's link is rewritten in dictionary enumeration order; with S1→L2 and S2→L4
		// the string becomes "S1:L2;S2:L4".
		foreach(string key in this._dicSuspectLastLink.Keys) {
			if(!string.IsNullOrEmpty(this._suspectLastLink)) {
				this._suspectLastLink += kSEP_SEMICOLON;
			}
			this._suspectLastLink += (key + kSEP_COLON + this._dicSuspectLastLink[key]);
		}
	}

	private void loadConvertSuspectToDic() {
		// Entries for the same id append to one list, so the play counts survive a reload.
		this._dicSuspect.Clear();
		if(!string.IsNullOrEmpty(this._suspect)) {
			string[] before = this._suspect.Split(kSEP_SEMICOLON);

			foreach(string one_str in before) {
				string[] one_str2 = one_str.Split(kSEP_COLON);	//:で分割

				if(one_str2.Length >= 2) {
					if(this._dicSuspect.ContainsKey(one_str2[0]) == false) {
						this._dicSuspect.Add(one_str2[0], new List<string>());
					}
					this._dicSuspect[one_str2[0]].Add(one_str2[1]);
				}
			}
		}
	}

	private void loadConvertSuspectLastLinkToDic() {
		this._dicSuspectLastLink.Clear();
		if(!string.IsNullOrEmpty(this._suspectLastLink)) {
			string[] before = this._suspectLastLink.Split(kSEP_SEMICOLON);

			foreach(string one_str in before) {
				string[] one_str2 = one_str.Split(kSEP_COLON);	//:で分割

				if(one_str2.Length >= 2) {
					// A repeated id keeps the first link seen.
					if(this._dicSuspectLastLink.ContainsKey(one_str2[0]) == false) {
						this._dicSuspectLastLink.Add(one_str2[0], one_str2[1]);
					} else {
						//既に保存済みの単一情報は、そのままにしておく
					}
				}
			}
		}
	}

	/// <summary>
	/// 指定したIDの被疑者が再生された回数を返す
	/// </summary>
	/// <returns>The suspect play count.</returns>
	/// <param name="suspectId">Suspect identifier.</param>
	public int getSuspectPlayCnt(string suspectId) {
		int num = 0;

		// Unknown ids count as 0.
		if(this._dicSuspect.ContainsKey(suspectId)) {
			num = this._dicSuspect[suspectId].Count;
		}

		return num;
	}
}
