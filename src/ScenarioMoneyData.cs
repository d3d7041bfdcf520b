/*
 * Holds a stage and its scenes for a scenario menu. Underscore-separated IDs are parsed into
 * numeric season, route, stage, scene and part values, and "Y"/"N" clear flags become ClearStatus
 * values. MoneyStageData fills its scene list from the master on first access to SceneDataList and
 * points each scene's Parent back at itself. Its computed properties and Reset*Flag methods
 * aggregate over that list, and most of them skip scenes whose end type is "DD". The stage's
 * Status, IsNew and IsLock are stored fields, so they only follow scene changes, such as those
 * from MoneySceneData.SetUserData, after the matching Reset method runs.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class MoneyStageData
{
	private string _sceStageId;
	private string _title;
	private string _subTitle;
	private string _thumbnail;
	private List<MoneySceneData> _sceneDataList;
	private MoneySeasonData _parent;
	private bool _isFocus;
	private bool _isNew;
	/// <summary>
	/// Starts locked and stays so until ResetLockFlag finds an unlocked scene.
	/// </summary>
	private bool _isLock = true;
	private ClearStatus _status;
	private int _sceSeasonIdNum = -1;	//!< ID(数値) - シーズン
	private int _sceRouteIdNum  = -1;	//!< ID(数値) - ルート
	private int _sceStageIdNum  = -1;	//!< ID(数値) - ステージ
	
	public string StageID 				{ get{ return(this._sceStageId);	} }
	public int SeasonIdNum				{ get{ return(this._sceSeasonIdNum);} }
	public int RouteIdNum				{ get{ return(this._sceRouteIdNum);	} }
	public int StageIdNum				{ get{ return(this._sceStageIdNum);	} }
	public string Title					{ get{ return(this._title);			} }
	public string SubTitle				{ get{ return(this._subTitle); 		} }
	/// <summary>
	/// Each read turns the stored file name into a path in local documents storage.
	/// </summary>
	public string Thumbnail				{ get{ return(ResourcesLoadFromLocal.pathForDocumentsFile(this._thumbnail)); } }
	public List<MoneySceneData> SceneDataList
	{
		get
		{
			// Fetched by stage ID only on the first read, and every later read returns the same
			// list.
			if(this._sceneDataList == null){
				this._sceneDataList = C.GM().StrMgr.SceMaster.getList( this._sceStageId );
				foreach (MoneySceneData data in this._sceneDataList) {
					data.Parent = this;
				}
			}
			return(this._sceneDataList);
		}
	}
	public MoneySceneData StartSceneData
	{
		get
		{
			List<MoneySceneData> l = this.SceneDataList;
			// Returns the first scene in list order, or null when the list is null or empty.
			if(l != null && 0 < l.Count)
				return(l[0]);
			return(null);
		}
	}
	
	public MoneySeasonData Parent { get { return(this._parent);	} set { this._parent = value;	} }
	public bool IsFocus { get { return(this._isFocus);	} set { this._isFocus = value;	} }
	public bool IsNew { get { return(this._isNew); } }
	public bool IsLock { get { return(this._isLock); } }
	public ClearStatus Status { get { return(this._status); } }
	
	public bool IsStageEnd 
	{ 
		get 
		{
			// True when at least one scene that is not Dobon has its route end flag set to "1".
			MoneySceneData data = this.SceneDataList.Find(
				delegate(MoneySceneData x) {
					return (!x.IsDobon && x.IsRouteEnd);
				});
			return(data != null);
		}
	}
	public bool IsClear 
	{ 
		get 
		{
			// Looks for a scene that is not Dobon and not cleared. Finding none, including for an
			// empty list or one holding only Dobon scenes, counts as cleared, whereas
			// ResetClearFlag gives None for an empty list.
			MoneySceneData data = this.SceneDataList.Find(
				delegate(MoneySceneData x) {
					return (!x.IsDobon && x.Status != ClearStatus.Clear);
				});
			return(data == null);
		}
	}
	public bool IsBranchPoint
	{
		get
		{
			foreach (MoneySceneData data in this.SceneDataList) {
				// A scene branches when more than one of its next IDs is not a Dobon target.
				// Example: "1_1_1_1_1:1_1_1_2_1:1_1_1_99_1" gives 3 IDs, 1 of them Dobon, so 2 > 1
				// and the result is true.
				if(1 < data.NextSceMasterIds.Length - data.HaveDobonNextCount)
					return(true);
			}
			return(false);
		}
	}
	
	public MoneyStageData(string stageId, string title, string subtitle, string thumbnail, string clearFlag)
	{
		this._sceStageId = stageId;
		this._title = title;
		this._subTitle = subtitle;
		this._thumbnail = thumbnail;
		
		// Needs at least three parts: "2_1_3" gives season 2, route 1, stage 3. Fewer parts throw
		// IndexOutOfRangeException.
		string[] strId = stageId.Split('_');
		this._sceSeasonIdNum = csAssistFunc.ToInt(strId[0]);
		this._sceRouteIdNum  = csAssistFunc.ToInt(strId[1]);
		this._sceStageIdNum  = csAssistFunc.ToInt(strId[2]);
		
		// "Y" becomes Clear and "N" becomes NoPlay. Null, empty or any other value becomes None.
		if(string.IsNullOrEmpty(clearFlag)){
			this._status = ClearStatus.None;
		}else{
			switch(clearFlag){
			case "Y":	this._status = ClearStatus.Clear;	break;
			case "N":	this._status = ClearStatus.NoPlay;	break;
			default:	this._status = ClearStatus.None;	break;
			}
		}
	}
	
	public ClearStatus ResetClearFlag()
	{
		// An empty list gives None. Otherwise the result is Clear unless some scene that is not
		// Dobon is not Clear, which gives NoPlay. The result is also stored as this stage's
		// Status.
		ClearStatus status = ClearStatus.None;
		if(0 < this.SceneDataList.Count){
			status = ClearStatus.Clear;
			foreach( MoneySceneData sceneData in this.SceneDataList ) {
				if(!sceneData.IsDobon && sceneData.Status != ClearStatus.Clear){
					status = ClearStatus.NoPlay;
					break;
				}
			}
		}
		this._status = status;
		return(status);
	}
	public bool ResetNewFlag()
	{
		// Starts true, so an empty list counts as new. Any scene that is not Dobon and whose
		// status is neither NoPlay nor None makes the stage not new.
		bool isNew = true;
		if(0 < this.SceneDataList.Count){
			foreach( MoneySceneData sceneData in this.SceneDataList ) {
				if(!sceneData.IsDobon && sceneData.IsNew == false){
					isNew = false;
					break;
				}
			}
		}
		this._isNew = isNew;
		return(this._isNew);
	}
	public bool ResetLockFlag()
	{
		bool isLock = true;
		if(0 < this.SceneDataList.Count){
			// Dobon scenes count here, unlike in the other Reset methods. One unlocked scene
			// unlocks the stage, and an empty list leaves it locked.
			foreach( MoneySceneData sceneData in this.SceneDataList ) {
				if(sceneData.IsLock == false){
					isLock = false;
					break;
				}
			}
		}
		this._isLock = isLock;
		return(this._isLock);
	}
}

public class MoneySceneData
{
	private string _sceMasterId;
	private string _stageTitle;
	private string _stageSubTitle;
	private string _title;
	private string _subTitle;
	private string _sceneEdFlag;
	private string _stageEdFlag;
	private string _routeEdFlag;
	private string _edType;
	private string _clearFlag;
	/// <summary>
	/// Filled by splitting a colon-separated string in the constructor and in SetUserData.
	/// </summary>
	private string[] _nextSceMasterIds;
	private string _thumbnail;
	private string _thumbnailUrl;
	private int _thumbnailVer;
	private int _needHp;
	private string _view;
	private MoneyStageData _parent;
	private bool _isFocus;
	private ClearStatus _status;
	private int _sceSeasonIdNum = -1;	//!< ID(数値) - シーズン
	private int _sceRouteIdNum  = -1;	//!< ID(数値) - ルート
	private int _sceStageIdNum  = -1;	//!< ID(数値) - ステージ
	private int _sceSceneIdNum  = -1;	//!< ID(数値) - シーン
	private int _scePartIdNum   = -1;	//!< ID(数値) - パート
	private bool _isLock = true;
	
	public string sceMasterId 					{ get{ return(this._sceMasterId); } }
	public int SeasonIdNum						{ get{ return(this._sceSeasonIdNum);} }
	public int RouteIdNum						{ get{ return(this._sceRouteIdNum);	} }
	public int StageIdNum						{ get{ return(this._sceStageIdNum);	} }
	public int SceneIdNum						{ get{ return(this._sceSceneIdNum);	} }
	public int PartIdNum						{ get{ return(this._scePartIdNum);	} }
	public string StageTitle					{ get{ return(this._stageTitle);	} set{ this._stageTitle = value;		} }
	public string StageSubTitle					{ get{ return(this._stageSubTitle);	} set{ this._stageSubTitle = value;		} }
	public string Title							{ get{ return(this._title);			} }
	public string SubTitle 						{ get{ return(this._subTitle); 		} }
	public string SceneEdFlag 					{ get{ return(this._sceneEdFlag); 	} }
	public int NeedHp	 						{ get{ return(this._needHp); 	} }
	public string View	 						{ get{ return(this._view); 	} }
	public string[] NextSceMasterIds 			{ get{ return(this._nextSceMasterIds); 	} }
	public int HaveDobonNextCount
	{
		get
		{
			int iConut = 0;
			
			string[] nextSceId = this.NextSceMasterIds;
			// Counts next IDs with five or more underscore parts whose fourth part is "99".
			// "1_2_3_99_1" counts, but "1_2_3_99" does not because it has only four parts.
			foreach (string id in nextSceId) {
				string[] strId = id.Split('_');
				if(4 < strId.Length){
					iConut += strId[3].Equals("99") ? 1 : 0;	
				}
			}
			return(iConut);
		}
	}
	public string Thumbnail
	{
		get
		{
			return(this._thumbnail);
		}
	}
	public string ThumbnailUrl						{ get{ return(this._thumbnailUrl); 	} }
	public int ThumbnailVer							{ get{ return(this._thumbnailVer); 	} }
	public MoneyStageData Parent					{ get{ return(this._parent);		} set{ this._parent = value;	} }
	public bool IsFocus								{ get{ return(this._isFocus);		} set{ this._isFocus = value;	} }
	/// <summary>
	/// True for NoPlay and None, so only other statuses such as Clear make a scene not new.
	/// </summary>
	public bool IsNew 								{ get{ return(this._status == ClearStatus.NoPlay || this._status == ClearStatus.None); } }
	public bool IsLock 								{ get{ return(this._isLock); } }
	public ClearStatus Status 						{ get{ return(this._status); } }
	/// <summary>
	/// These checks call Equals on the stored flag strings, so a null flag throws
	/// NullReferenceException.
	/// </summary>
	public bool IsDobon 							{ get{ return(this._edType.Equals("DD")); } }
	public bool IsRouteEnd 							{ get{ return(this._routeEdFlag.Equals("1")); } }
	public bool IsStageEnd 							{ get{ return(this._stageEdFlag.Equals("1")); } }
	public bool IsSceneEnd 							{ get{ return(this._sceneEdFlag.Equals("1")); } }

	
	public MoneySceneData(string sceMasterId, 
	                      string stageTitle, 
	                      string stageSubTitle, 
	                      string title, 
	                      string subtitle, 
	                      string sceneEdFlag, 
	                      string stageEdFlag, 
	                      string routeEdFlag, 
	                      string edType, 
	                      string clearFlag, 
	                      string nextSceMasterId, 
	                      string thumbnail, 
						  int comsumed_hp,
						  string view,
						  string thumbnailUrl,
						  int thumbnailVer
	)
	{
		this._sceMasterId = sceMasterId;
		this._stageTitle = stageTitle; 
		this._stageSubTitle = stageSubTitle; 
		this._title = title; 
		this._subTitle = subtitle;
		this._sceneEdFlag = sceneEdFlag;
		this._stageEdFlag = stageEdFlag;
		this._routeEdFlag = routeEdFlag;
		this._edType = edType;
		this._clearFlag = clearFlag;
		// Splitting an empty string returns one empty element, so this array is never empty.
		// IsBranchPoint and HaveDobonNextCount count that element as a next ID.
		this._nextSceMasterIds = nextSceMasterId.Split(':');
		this._thumbnail = thumbnail;
		this._needHp = comsumed_hp;
		this._view = view;
		this._thumbnailUrl = thumbnailUrl;
		this._thumbnailVer = thumbnailVer;
		
		string[] strId = sceMasterId.Split('_');
		// IDs with fewer than five parts leave all five numeric IDs at -1.
		if(5 <= strId.Length){
			this._sceSeasonIdNum = csAssistFunc.ToInt(strId[0]);
			this._sceRouteIdNum  = csAssistFunc.ToInt(strId[1]);
			this._sceStageIdNum  = csAssistFunc.ToInt(strId[2]);
			this._sceSceneIdNum  = csAssistFunc.ToInt(strId[3]);
			this._scePartIdNum   = csAssistFunc.ToInt(strId[4]);
		}
		
		if(string.IsNullOrEmpty(clearFlag)){
			this._status = ClearStatus.None;
		}else{
			switch(clearFlag){
			case "Y":	this._status = ClearStatus.Clear;	break;
			case "N":	this._status = ClearStatus.NoPlay;	break;
			default:	this._status = ClearStatus.None;	break;
			}
		}
		
		// A scene is locked only when its view code is "Z".
		this._isLock = this._view.Equals("Z");
	}
	
	/// <summary>
	/// Overwrites the master values with the user's progress: next IDs, thumbnail, HP cost and
	/// clear status. The parent stage's stored flags stay the same until its Reset methods are
	/// called.
	/// </summary>
	public void SetUserData(string nextSceMasterId, string sceneThumbnail, string sceneThumbnailUrl, int sceneThumbnailVer, string clearFlag, int comsumed_hp)
	{
		this._nextSceMasterIds = nextSceMasterId.Split(':');
		this._thumbnail = sceneThumbnail;
		this._thumbnailUrl = sceneThumbnailUrl;
		this._thumbnailVer = sceneThumbnailVer;
		this._needHp = comsumed_hp;
		// Forcing the view to "V" makes the next line always set _isLock to false, so applying
		// user data unlocks the scene.
		this._view = "V";
		this._isLock = this._view.Equals("Z");
		if(string.IsNullOrEmpty(clearFlag)){
			this._status = ClearStatus.None;
		}else{
			switch(clearFlag){
			case "Y":	this._status = ClearStatus.Clear;	break;
			case "N":	this._status = ClearStatus.NoPlay;	break;
			default:	this._status = ClearStatus.None;	break;
			}
		}
	}
}
