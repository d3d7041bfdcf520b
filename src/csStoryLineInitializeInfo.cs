/*
 * Parses the phone-chat header string and caches icon textures for its items. The header is a list
 * of key:value pairs split on semicolons. The group key gives the title, with USERNAME1 and
 * USERNAME2 replaced by the user's last and first names. The name and icon keys hold
 * comma-separated number=value entries that override a character's name or icon during this chat.
 * GetIconTexture loads each icon once and serves later requests from the dictionary.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryLineInitializeInfo {

	#region メンバ

	// グループタイトル
	private string _groupName;

	// キャラクター変更リスト
	private Dictionary<int, string> _tempNameDictionary = new Dictionary<int, string>();

	// アイコン変更リスト
	private Dictionary<int, string> _tempIconDictionary = new Dictionary<int, string>();

	// アイコンテクスチャ格納辞書
	private Dictionary<string, Texture> _iconTextureDictionary = new Dictionary<string, Texture>();
	#endregion

	#region 定数
	private static string kKEY_STARTLINE_GROUP = "group";

	private static string kKEY_STARTLINE_NAME = "name";

	private static string kKEY_STARTLINE_ICON = "icon";

	private static char kKEY_STARTLINE_INJECTION = '=';

	private static char kKEY_STARTLINE_SEPARATE = ',';

	#endregion

	#region プロパティ
	public string GroupName { get { return _groupName; } }

	public Dictionary<int, string> TempNameDictionary { get { return _tempNameDictionary; } }

	public Dictionary<int, string> TempIconDictionary { get { return _tempIconDictionary; } }

	public Dictionary<string, Texture> IconTextureDictionary { get { return _iconTextureDictionary; } }

	#endregion

	#region コンストラクタ

	/// <summary>
	/// Initializes a new instance of the <see cref="csStoryLineInitializeInfo"/> class.
	/// </summary>
	/// <param name="content">Content.</param>
	public csStoryLineInitializeInfo(string content) {

		// 辞書を構築する
		Dictionary<string, string> injectDic = new Dictionary<string, string>();
		// Example: "group:T;name:3=X,5=Y" yields group T and name overrides 3 to X and 5 to Y.
		string[] components = content.Split(new char[]{';'});
		foreach (string component in components) {
			string[] pair = component.Split(new char[]{':'});
			// Parts without a colon are ignored; text after a second colon is dropped.
			if (pair.Length > 1) {
				// Add throws on a repeated key, so each key may appear once per header; the same
				// holds for repeated character numbers below.
				injectDic.Add(pair[0], pair[1]);
			}
		}

		// グループ名を取得
		if (injectDic.ContainsKey(kKEY_STARTLINE_GROUP)) {
			_groupName = injectDic[kKEY_STARTLINE_GROUP];
			_groupName = _groupName.Replace("USERNAME1", C.GM().GameInfo.UserInfo.LastName);
			_groupName = _groupName.Replace("USERNAME2", C.GM().GameInfo.UserInfo.FirstName);
		}

		// キャラクター変更データを取得
		if (injectDic.ContainsKey(kKEY_STARTLINE_NAME)) {
			string[] nameComponents = injectDic[kKEY_STARTLINE_NAME].Split(new char[]{kKEY_STARTLINE_SEPARATE});
			foreach (string nameComponent in nameComponents) {
				string[] nameChange = nameComponent.Split(new char[]{kKEY_STARTLINE_INJECTION});
				if (nameChange.Length > 1) {
					// The number part is converted by csAssistFunc.ToInt.
					int keyNumber = csAssistFunc.ToInt(nameChange[0]);
					string name = nameChange[1];
					_tempNameDictionary.Add(keyNumber, name);
				}
			}
		}

		// アイコン変更データを取得
		if (injectDic.ContainsKey(kKEY_STARTLINE_ICON)) {
			string[] iconComponents = injectDic[kKEY_STARTLINE_ICON].Split(new char[]{kKEY_STARTLINE_SEPARATE});
			foreach (string iconComponent in iconComponents) {
				string[] iconChange = iconComponent.Split(new char[]{kKEY_STARTLINE_INJECTION});
				if (iconChange.Length > 1) {
					int keyNumber = csAssistFunc.ToInt(iconChange[0]);
					string icon = iconChange[1];
					_tempIconDictionary.Add(keyNumber, icon);
				}
			}
		}
	}
	#endregion

	public Texture GetIconTexture(string iconFileName) {
		if (_iconTextureDictionary.ContainsKey(iconFileName)) {
			return _iconTextureDictionary[iconFileName];
		}
		// The result is cached even when the load returns null, so a missing file is not retried.
		Texture tex = ResourcesLoadFromLocal.loadTexFromDocZmgFile("CharIcon/" + iconFileName);
		_iconTextureDictionary.Add(iconFileName, tex);
		return tex;
	}
}
