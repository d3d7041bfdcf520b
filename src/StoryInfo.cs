/*
 * Describes the story position currently in play. The scenario master id is a five-part
 * underscore-separated string (season, route, stage, scene, part), and the id and its parts are
 * always set together through setSceneMasterId. It also stores display titles, thumbnail data, the
 * HP tickets a scene needs, and item and answer values. Derived properties cut season, stage and
 * short ids out of the master id or the titles.
 */
using System;
using UnityEngine;

/// <summary>
/// ストーリー情報クラス.
/// プロローグ前の情報とストーリーの情報を扱う.
/// </summary>
[Serializable]
public class StoryInfo 
{
	/// <summary>
	/// Among the scene-id fields, only this one carries SerializeField; the split parts below are
	/// filled only through setSceneMasterId.
	/// </summary>
	[SerializeField]
	string _sceMasterId;     //Scenario_Master_id
	string _seasonId;		//Season_Info
	string _routeId;		//Route_Info
	string _stageNo;		//Stage_No
	string _sceneNo;        //Scene_No
    string _partNo;         //Part_Info
	string _routeTitle;     //Route_Title
	string _routeSubTitle;  //Route_Sub_Title
	string _stageTitle;     //Stage_Title
	string _stageSubTitle;  //Stage_Sub_Title
	string _sceneTitle;     //Scene_Title
	string _sceneSubTitle;  //Scene_Sub_Title

	string _sceneThumbnail; //そのストーリーを進めた場合のサムネイル
    string _sceneThumbnailUrl;  // サムネイルURL.
	int _sceneThumbnailVer; //サムネイルのバージョン情報

	[SerializeField]
	int    _needHPTicket;
	[SerializeField]
	byte   _useItem;		//Item_Id１or2or3
	[SerializeField]
	byte   _doubtAnwserPersent;

	public StoryInfo(){}

 	//プロパティ

    //Scenario_Master_id  
    //MasterIdと記載している箇所については、 dbのScenario_master_idを指している。
	public string SceMasterId { get { return _sceMasterId; } }
	public string SeasonId { get { return _seasonId; } }
	public string RouteId { get { return _routeId; } }
	public string StageNo { get { return _stageNo; } }
	public string SeasonRouteStageNo
	{
		get
		{
			// "01_01_01"の長さのStringを取れば ok
			if(string.IsNullOrEmpty(_sceMasterId) == false && _sceMasterId.Length > "01_01_01".Length)
			{
				return _sceMasterId.Substring(0, "01_01_01".Length);
			}
			return string.Empty;
		}
	}
	/// <summary>
	/// Converts the stage number to an int and back, so a padded value such as "03" is shown as
	/// "3".
	/// </summary>
	public string StageNoNum { get { return csAssistFunc.ToInt(_stageNo).ToString(); } }
	public string SceneNo { get { return _sceneNo; } }
	public string SceneNoNum { get{ return csAssistFunc.ToInt(_sceneNo).ToString();}}
	public string PartNo{ get { return _partNo; } }
	public byte   UseItem{ get { return _useItem; } set { _useItem = value; } }
	public byte   DoubtAnwserPersent{ get { return _doubtAnwserPersent; } set {_doubtAnwserPersent = value;} }
	public string RouteTitle{ get { return _routeTitle; } set { _routeTitle = value; } }
	public string RouteSubTitle{ get { return _routeSubTitle; } set { _routeSubTitle = value; } }
	public string StageTitle { get { return _stageTitle; } set { _stageTitle = value; } }
	public string StageSubTitle { get { return _stageSubTitle; } set { _stageSubTitle = value; } }
	/// <summary>
	///  シーンタイトル関連.
	/// </summary>
	public string SceneTitle{ get { return _sceneTitle; } set { _sceneTitle = value; } }
	public string SceneSubTitle{ get { return _sceneSubTitle; } set { _sceneSubTitle = value;  } }

	/// <summary>
	/// サブタイトルからシーズン-ステージへ
	/// </summary>
	/// <remarks>
	/// サブタイトルがあればそれを、なければ
	/// Scenario_Master_id から "シーズン-ステージ" を返す。
	/// </remarks>
	/// <param name="stageSubTitle"></param>
	/// <param name="sceMasterId"></param>
	/// <returns></returns>
	public static string convertThiefSeasonStage(string stageSubTitle , string sceMasterId)
	{
		string ret = string.Empty;

		string subTitle = stageSubTitle;

		if(!string.IsNullOrEmpty(subTitle))
		{
			ret = subTitle;
		}
		else
		{
			string mstId = sceMasterId;

			// Reads season from the first two characters and stage from characters seven and
			// eight, skipping route. For "01_02_03_04_05" this gives "1-3". Ids shorter than eight
			// characters return an empty string.
			if(!string.IsNullOrEmpty(mstId) && mstId.Length >= ("00_00_00").Length)
			{
				int season = csAssistFunc.ToInt( mstId.Substring (0, ("00").Length));
				int stage = csAssistFunc.ToInt( mstId.Substring (("00_00_").Length, ("00").Length));
				
				ret = season + "-" + stage;
			}
		}
		return ret;
	}
	
	/// <summary>
	/// サブタイトルからシーズン-ステージへ
	/// </summary>
	/// <remarks>
	/// サブタイトルがあればそれを、なければ
	/// Scenario_Master_id から "シーズン-ステージ" を返す。
	/// </remarks>
	public string ThiefSeasonStage
	{
		get
		{
			return convertThiefSeasonStage(this.StageSubTitle, this._sceMasterId);
		}
	}
	
	/// <summary>
	///  必要なHPチケット数.
	/// </summary>
	public int NeedHPTicket {
		get { return _needHPTicket; }
		set {
			_needHPTicket = value;
			// Negative counts are stored as 0, so IsNeedHPTicket is false for them.
			if (_needHPTicket < 0) _needHPTicket = 0;
		}
	}
	public string SceneThumbnail { get { return _sceneThumbnail; } set { _sceneThumbnail = value; } }
	public string SceneThumbnailUrl { get { return _sceneThumbnailUrl; } set { _sceneThumbnailUrl = value; } }
	public int SceneThumbnailVer { get { return _sceneThumbnailVer; } set { _sceneThumbnailVer = value; } }


	public bool IsNeedHPTicket {
		get { return _needHPTicket > 0; }
	}

	///Scenario_Master_id 文字列から設定する
	public void setSceneMasterId(string masterId){
		if (string.IsNullOrEmpty(masterId)) {
			setSceneMasterId(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
			return;
		}

		string[] ids = masterId.Split('_');
		// The id must split into exactly five parts; an id with more or fewer parts clears the id
		// and every part.
		if (ids.Length == 5) {
			setSceneMasterId(ids[0], ids[1], ids[2], ids[3], ids[4]);
		} else {
			setSceneMasterId(string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);
		}
	}

	public void setSceneMasterId(string season, string route, string stage, string scene, string part)
	{
		string splitter = "_";

		// If any part is empty, the id and all parts are cleared, so _sceMasterId is either a full
		// five-part id or empty.
		if(!string.IsNullOrEmpty(season) && !string.IsNullOrEmpty(route) && !string.IsNullOrEmpty(stage) && !string.IsNullOrEmpty(scene) && !string.IsNullOrEmpty(part)){

			_sceMasterId = season + splitter + route + splitter + stage + splitter + scene + splitter + part;

			_seasonId = season;
			_routeId = route;
			_stageNo = stage;
			_sceneNo = scene;
            _partNo = part;
		}
        else{
            _sceMasterId = string.Empty;
            _seasonId = string.Empty;
            _routeId = string.Empty;
            _stageNo = string.Empty;
            _sceneNo = string.Empty;
            _partNo = string.Empty;
        }
	}



	/// <summary>
	/// Titles and the scene id are reset, but thumbnail values and _needHPTicket keep their values.
	/// </summary>
	public virtual void clearData()
	{
		_routeTitle = null;
		_routeSubTitle = null;
		_stageTitle = null;
		_stageSubTitle = null;
		_sceneTitle = null;
		_sceneSubTitle = null;
		setSceneMasterId (string.Empty, string.Empty, string.Empty, string.Empty, string.Empty);

        _useItem = 0;
        _doubtAnwserPersent = 0;
	}

	#region 状態チェック

	/// <summary>
	/// True only when all five id parts are non-empty, which holds right after a valid
	/// setSceneMasterId call.
	/// </summary>
	public bool checkEnableSceneMasterId()
	{
		string[] check = new string[]
		{
			this._seasonId,
			this._routeId,
			this._stageNo,
			this._sceneNo,
			this._partNo
		};

		bool isSuccess = true;
		foreach (var item in check)
		{
			if (string.IsNullOrEmpty(item))
			{
				isSuccess = false;
				break;
			}
		}

		return isSuccess;
	}
	#endregion
}
