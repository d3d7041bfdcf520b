/*
 * Keeps the detective story's list of scene groups on top of the base story info, and tracks
 * per-stage markers in PlayerPrefs. Groups are built from raw strings by SceneGroupInfo and
 * appended one at a time; clearData resets the base data first and then empties the list. The
 * stage markers are stored under keys made by csAssistFunc.EncriptString from a fixed prefix plus
 * the stage id.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class StoryInfoDetect : StoryInfo
{
	//--------------------------------
	//シ\位置するGroup情報のリスト
	//-------------------------------
	private List<SceneGroupInfo> _list = new List<SceneGroupInfo>();

	//--------------------------------
	//シ\位置するGroup情報のリスト
	//-------------------------------
	public List<SceneGroupInfo> ListGroup {
		// Returns the held list itself, so anything added through it skips the null check in
		// addSceneGroupData.
		get{ return _list; }
	}
	

	//--------------------------------
	//シ\位置するGroup情報を追加する
	//-------------------------------
	public void addSceneGroupData(SceneGroupInfo data)
	{
		// A null group is dropped silently; duplicates are kept.
		if (data != null) {
			this._list.Add(data);
		}
	}

	/// <summary>
	/// シ\位置する情報リストをクリアする（基底クラスはストーリ情報をリセットする）
	/// </summary>
	public override void clearData()
	{
		base.clearData();

		this._list.Clear();
	}
	
	
	//--------------------------------
	//グループ情報クラス
	//--------------------------------
	public class SceneGroupInfo {
		//-------------------------------------------
		//所属するグループIDの取得
		//------------------------------------------
		private string _groupId = string.Empty;
		public string GroupId {
			get{ return this._groupId; }
		}
		
		//-------------------------------------------
		//タイトルの取得
		//------------------------------------------
		private string _title = string.Empty;
		public string Title {
			get{ return this._title; }
		}
		
		//-------------------------------------------
		//サムネイルの取得
		//------------------------------------------
		private string _thumbnail = string.Empty;
		public string Thumbnail {
			get{ return this._thumbnail; }
		}
		
		private string _contents = string.Empty;
		public string Contents{
			get { return this._contents; }
		}
		
		private int _clearPt = 0;
		public int clearPt{
			get { return this._clearPt; }
		}
		
		//-------------------------------------------
		//オープンの場合だけtrue
		//------------------------------------------
		private bool _isOpenFlag = false;
		public bool IsOpen {
			get{ return this._isOpenFlag; }
		}
		
		//--------------------------------
		//コンストラクタ
		//--------------------------------
		public SceneGroupInfo(string groupId, string title, string thumbnail, string contents, string clearPt, string strOpenFlag)
		{
			this._groupId = groupId;
			this._title = title;
			this._thumbnail = thumbnail;
			this._contents = contents;
			int.TryParse(clearPt, out this._clearPt);
			// Only an exact "Y" opens the group; a null strOpenFlag throws here. clearPt reads 0
			// when it is not a whole number.
			this._isOpenFlag = strOpenFlag.Equals("Y");
		}
	}
	
	//--------------------------------
	//固有データ,ステージ表示フラグ
	//--------------------------------
	public bool getCheckStageItem(string stageId)
	{
		// Reports true only when the stored value is exactly 1; an empty id or a key never set
		// yields false.
		if (string.IsNullOrEmpty (stageId) == true) {
			return false;
		}
		
		string keyCheckItem = csAssistFunc.EncriptString("kuserkeydetectnewstage" + stageId);
		if (PlayerPrefs.HasKey(keyCheckItem) == true) {
			return (PlayerPrefs.GetInt(keyCheckItem) == 1);
		}
		return false;
		
	}
	//ステージチェックアイテム設定
	public void setCheckStageItem(string stageId)
	{
		if (string.IsNullOrEmpty (stageId) == true) {
			return;
		}
		
		// Only ever writes 1 and never removes the key; PlayerPrefs.Save is not called here, so
		// writing to disk waits for a later save.
		string keyCheckItem = csAssistFunc.EncriptString("kuserkeydetectnewstage" + stageId);
		PlayerPrefs.SetInt(keyCheckItem, 1);
	}
}
