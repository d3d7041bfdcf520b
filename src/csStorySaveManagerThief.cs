/*
 * Saves the story state plus a 0–100 stage progress value in the per-stage file, writing the
 * progress as invariant-culture text in the fifth comma part. Reading and writing both require a
 * scene id at least as long as "00_00_00_00_00" (14 characters), while the file name still uses
 * only its first eight. reset and resetAtStage empty the file but keep _sceneMasterId, and
 * loadFromSiori ignores its suspect and decision arguments.
 */
using System;
using System.Globalization;
using UnityEngine;

public class csStorySaveManagerThief : csStorySaveManager {

	private float _progress; // 0-100 で保存。ステージの進行度

	public csStorySaveManagerThief () {

	}

	public float Progress {
		get {
			return _progress;
		}
		set {
			this._progress = value;
		}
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
		// Invariant culture keeps the decimal point a period, so a comma decimal separator cannot
		// add a sixth part: 42.5 is written as "42.5".
		text += this._progress.ToString(CultureInfo.InvariantCulture);

		if(!string.IsNullOrEmpty(this._sceneMasterId)) {
			// An id "01_02_03_04_05" passes the 14-character check and writes "st01_02_03.ztx"; a
			// shorter id writes nothing.
			if(this._sceneMasterId.Length >= "00_00_00_00_00".Length) {
				csFileManager.writeFile ("st" + this._sceneMasterId.Substring (0, "01_01_01".Length) + ".ztx", text);
			}
			if(C.isDEBUGMODE) {
				MyDebug.Log ("save:text = " + text);
			}
		}
	}

	/// <summary>
	/// Ｓｔｏｒｙの前回状態をロードする．
	/// </summary>
	public override bool load() {
		base.load ();

		//ステージのst.ztxデータを取得
		string text = string.Empty;
		if(!string.IsNullOrEmpty(this._sceneMasterId) && this._sceneMasterId.Length >= "00_00_00_00_00".Length) {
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
						//進行度
						this._progress = csAssistFunc.ToFloat(words[i]);
						break;
					default:
						break;
					}
				}
				// The select dictionary is rebuilt only after all five parts, progress included,
				// have been read.
				this.loadConvertOldSelectStrToDic(); //情報を辞書にロード
				return true;
			} else {
				return false;
			}
		} else {
			//初期化
			reset();

			return false;
		}
	}

	/// <summary>
	/// Ｓｔｏｒｙの情報を初期化する
	/// </summary>
	public override void reset() {

		//通常ファイル
		if(!string.IsNullOrEmpty(this._sceneMasterId)) {
			string text = string.Empty;
			if(this._sceneMasterId.Length >= "00_00_00_00_00".Length) {
				csFileManager.writeFile ("st" + this._sceneMasterId.Substring (0, "01_01_01".Length) + ".ztx", text);
			}
			// _sceneMasterId stays set, so a following save still targets the same file.
			this._idx = null ;
			this._select = null;
			this._oldSelect = null;
			this._progress = 0;
		}
	}

	/// <summary>
	/// 指定したステージを初期化する
	/// </summary>
	public void resetAtStage(string sceMasterId) {

		if(!string.IsNullOrEmpty(sceMasterId)) {
			string text = string.Empty;
			csFileManager.writeFile ("st" + sceMasterId.Substring (0, "01_01_01".Length) + ".ztx", text);
			this._idx = null ;
			this._select = null;
			this._oldSelect = null;
			this._progress = 0;
		}
	}

	/// <summary>
	/// The suspect and decisionCharNo arguments are accepted but not stored.
	/// </summary>
	public void loadFromSiori( string sceneMasterId, string idx, string selectInfo, string selectLink, string suspect, string decisionCharNo) {
		this._sceneMasterId = sceneMasterId;
		this._idx = idx;
		this._select = selectInfo;
		this._oldSelect = selectLink;
		this.loadConvertOldSelectStrToDic();
	}

}
