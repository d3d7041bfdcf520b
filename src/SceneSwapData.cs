using System.Collections.Generic;


/// <summary>
/// シーンごとの、遷移前の引継ぎデータの基本情報
/// </summary>
public class csSceneSwapData
{
	/// <summary> 選択状態としてのステージ難易度種別 </summary>
	public byte SceneInitType;
	/// <summary> 遷移前の選択状態としてのステージ難易度種別 </summary>
	public byte ScenePrevInitType;
	/// <summary> 遷移前の他のシーン系も含んだ状態遷移データ </summary>
	public csSceneSwapData	PrevInitSwapData;
	/// <summary> 遷移前のシーンID </summary>
	public csGameManager.SceneState PrevScene;

	//------------------------------------------
	// method
	//------------------------------------------
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public csSceneSwapData()
	{
		// NONE and 0 mark that there is no previous scene or selection. PrevInitSwapData is left
		// null by both constructors.
		this.PrevScene          = csGameManager.SceneState.NONE;
		this.SceneInitType      = 0;
		this.ScenePrevInitType  = 0;
	}
	
	/// <summary>
	/// コンストラクタ
	/// </summary>
	public csSceneSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType )
	{
		this.PrevScene          = prev;
		this.SceneInitType      = initType;
		this.ScenePrevInitType  = prevInitType;
	}

	/// <summary>
	/// 遷移前の種別で上書き
	/// </summary>
	public void OverWriteInitTypeFromPrevInitType()
	{
		// Restores the selection held before the transition. ScenePrevInitType itself is kept, so
		// calling this twice gives the same result.
		this.SceneInitType  = this.ScenePrevInitType;
	}

	/// <summary>
	/// 引継ぎデータの遷移前情報で上書き
	/// </summary>
	public void OverWriteInitTypeFromSwapData( csSceneSwapData data )
	{
		// Takes data's previous scene and data's previous type, not its current SceneInitType.
		// ScenePrevInitType and PrevInitSwapData here stay unchanged. A null data throws.
		this.PrevScene      = data.PrevScene;
		this.SceneInitType  = data.ScenePrevInitType;
	}
}


// Gacha関連はここから

public class csThiefGachaSwapData : csSceneSwapData
{
	//ガチャに必要な抽選回数
	private int _gachaLoginCnt = 0;
	private int _gachaStardustCnt = 0;
	private int _gachaMissionCnt = 0;
	// ガチャデータを更新する必要があるか
	private bool _isNeedCallStatusApi = false;

	/// <summary>
	/// The three draw counts are fixed at construction and have no setters. isNeedCallStatusApi
	/// starts false until a caller sets it.
	/// </summary>
	public csThiefGachaSwapData(csGameManager.SceneState prev, byte initType, byte prevInitType, int login, int stardust, int mission) : base(prev, initType, prevInitType)
	{
		_gachaLoginCnt = login;
		_gachaStardustCnt = stardust;
		_gachaMissionCnt = mission;
	}

	public int GachaLoginCnt { 
		get { return _gachaLoginCnt; } 
	}

	public int GachaStardustCnt { 
		get { return _gachaStardustCnt; } 
	}

	public int GachaMissionCnt { 
		get { return _gachaMissionCnt; } 
	}

	public bool isNeedCallStatusApi{
		get { return _isNeedCallStatusApi; } 
		set { _isNeedCallStatusApi = value; }
	}
}


//------------------------------------------
//
//
//  泥棒シナリオ専用
//
//
//------------------------------------------

/// <summary>
/// 泥棒シナリオ
/// </summary>
public class csThiefAnotherStorySwapData : csSceneSwapData
{
	private string						focusAnotherStageId;				// フォーカスをあてるサイドステージID
	private List<ThiefStageData>		storyList;							// ストーリー...........................
	private List<ThiefSideMasterData>	anotherMasterDataList;				// 泥棒見習いマスタ.....................
	private List<ThiefAnotherData>		anotherStoryList;					// 泥棒見習いその他のストーリー.........

	public csThiefAnotherStorySwapData(csGameManager.SceneState prev, 
									   byte initType, 
									   byte prevInitType,
									   string focusAnotherStageId,
									   List<ThiefStageData> storyList,
									   List<ThiefSideMasterData> anotherMasterDataList,
									   List<ThiefAnotherData> anotherStoryList) : base(prev, initType, prevInitType)
	{
		// The lists are stored by reference, so changes the caller makes afterwards are visible
		// through the getters.
		this.focusAnotherStageId					= focusAnotherStageId;
		this.storyList								= storyList;
		this.anotherMasterDataList					= anotherMasterDataList;
		this.anotherStoryList						= anotherStoryList;
	}

	/// <summary>
	/// Gets the focus another stage identifier.
	/// </summary>
	/// <value>
	/// The focus another stage identifier.
	/// </value>
	public string FocusAnotherStageId
	{
		get{ return this.focusAnotherStageId; }
	} /* End of method - get FocusAnotherStageId */

	/// <summary>
	/// Gets the story list.
	/// </summary>
	/// <value>
	/// The story list.
	/// </value>
	public List<ThiefStageData> StoryList
	{
		get{ return this.storyList; }
	} /* End of method - get storyList */

	/// <summary>
	/// Gets the another master data list.
	/// </summary>
	/// <value>
	/// The another master data list.
	/// </value>
	public List<ThiefSideMasterData> AnotherMasterDataList
	{
		get{ return this.anotherMasterDataList; }
	} /* End of method - get AnotherMasterDataList */

	/// <summary>
	/// Gets the another story list.
	/// </summary>
	/// <value>
	/// The another story list.
	/// </value>
	public List<ThiefAnotherData> AnotherStoryList
	{
		get{ return this.anotherStoryList; }
	} /* End of method - get AnotherStoryList */
}
	
//------------------------------------------
//
//
//  泥棒と刑事共通のシナリオ部分
//
//
//------------------------------------------
public class csReadyStorySwapData : csSceneSwapData
{
	private Money						_money	= new Money();			// 金の戦士のReady画面に関するデータ
	private	Detect						_detect	= new Detect();			// 刑事のReady画面に関わるデータ
	private Thief						_thief	= new Thief();			// 泥棒のReady画面に関するデータ
	
	public csReadyStorySwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base( prev, initType, prevInitType )
	{

	} /* End of Method - Constructor */


	/// <summary>
	/// Gets the money data.
	/// </summary>
	/// <value>
	/// The money data.
	/// </value>
	public Money MoneyData
	{
		get{ return _money; }
	} /* End of method - get MoneyData */
	
	/// <summary>
	/// Gets the detect data.
	/// </summary>
	/// <value>
	/// The detect data.
	/// </value>
	public Detect DetectData
	{
		get{ return _detect; }
	} /* End of method - get DetectData */

	/// <summary>
	/// Gets the thief data.
	/// </summary>
	/// <value>
	/// The thief data.
	/// </value>
	public Thief ThiefData
	{
		get{ return _thief; }
	} /* End of method - get ThiefData */

	public class Thief
	{
		//------------------------------------------
		// 
		// 泥棒シナリオ
		// 
		//------------------------------------------
		//　前提条件ステージID
		private string _stageId;
		//　ステージタイトル
		private string _stageTitle;
		//　ステージ　サブタイトル
		private string _stageSubTitle;

		public Thief()
		{
			
		}

		/// <summary>
		/// Gets the stage identifier.
		/// </summary>
		/// <value>
		/// The stage identifier.
		/// </value>
		public string StageId
		{
			get{ return _stageId; }
		} /* End of method - get StageId() */

		/// <summary>
		/// Gets the stage title.
		/// </summary>
		/// <value>
		/// The stage title.
		/// </value>
		public string StageTitle
		{
			get{ return _stageTitle; }
		} /* End of method - get StageTitle() */

		/// <summary>
		/// Gets the stage sub title.
		/// </summary>
		/// <value>
		/// The stage sub title.
		/// </value>
		public string StageSubTitle
		{
			get{ return _stageSubTitle; }
		} /* End of method - get StageSubTitle() */

		/// <summary>
		/// Sets the data.
		/// </summary>
		public void setData(string stageId, string stageTitle, string stageSubTitle)
		{
			// Overwrites all three values together. Before the first call each one is null.
			_stageId = stageId;
			_stageTitle = stageTitle;
			_stageSubTitle = stageSubTitle;
		} /* End of method - setData() */
	}

	#region class Money
	/// <summary>
	/// 戦士シナリオ
	/// </summary>
	public class Money
	{
		/* 当該シナリオ */
		private string						_sceMasterId				= string.Empty;		// シナリオ固有ID
		private string						_stageTitle					= string.Empty;		// ステージタイトル("起"など)
		private string						_stageSubTitle				= string.Empty;		// ステージサブタイトル
		private	int							_needHp						= 0;				// シナリオプレイによってディクリメントされるスタミナの値.
		private string						_sceneSubTitle				= string.Empty;		// ストーリーのサブタイトル
		private string						_sceneThumbnail				= string.Empty;		// ストーリーのサムネ画像名
		private string						_sceneThumbnailUrl			= string.Empty;		// ストーリーのサムネ画像URL
		private	int							_sceneThumbnailVer			= 0;				// ストーリーのサムネバージョン　
		/// <summary>
		/// Created once per Money. setData does not replace it, so clear info survives repeated
		/// setData calls.
		/// </summary>
		private csStoryMapMoneySwapData.ClearInfo _clearInfo			= new csStoryMapMoneySwapData.ClearInfo(); // クリアシナリオの情報
		private	bool						_isNoBtn					= false;			// 回想ボタンの状態

		public Money()
		{
			
		}

		//------------------------------------------
		//
		//
		// public data-member access
		//
		//
		//------------------------------------------
		#region public view

		/// <summary>
		/// マスターDATAID
		/// </summary>
		public string SceMasterId
		{
			get{ return _sceMasterId; }
		} /* End of method - get SceMasterId() */
		
		/// <summary>
		/// ステージタイトル("起"など)
		/// </summary>
		public string StageTitle
		{
			get{ return _stageTitle; }
		} /* End of method - get StageTitle() */
	
		/// <summary>
		/// ステージサブタイトル
		/// </summary>
		public string StageSubTitle
		{
			get{ return _stageSubTitle; }
		} /* End of method - get StageSubTitle() */

		/// <summary>
		/// シナリオプレイによってディクリメントされるスタミナの値.
		/// </summary>
		public int NeedHp
		{
			get{ return _needHp; }
		} /* End of method - get NeedHp() */

		/// <summary>
		/// ストーリーのサブタイトル
		/// </summary>
		public string SceneSubTitle
		{
			get{ return _sceneSubTitle; }
		} /* End of method - get SceneSubTitle() */		

		/// <summary>
		/// ストーリーのサムネ画像名
		/// </summary>
		public string SceneThumbnail
		{
			get{ return _sceneThumbnail; }
		} /* End of method - get SceneThumbnail() */
		
		/// <summary>
		/// ストーリーのサムネ画像URL
		/// </summary>
		public string SceneThumbnailUrl
		{
			get{ return _sceneThumbnailUrl; }
		} /* End of method - get SceneThumbnailUrl() */
	
		/// <summary>
		/// ストーリーのサムネバージョン
		/// </summary>
		public int SceneThumbnailVer
		{
			get{ return _sceneThumbnailVer; }
		} /* End of method - get SceneThumbnailVer() */

		/// <summary>
		/// Gets the clear info data.
		/// </summary>
		/// <value>
		/// The clear info data.
		/// </value>
		public csStoryMapMoneySwapData.ClearInfo ClearInfoData
		{
			get{ return _clearInfo; }
		} /* End of method - get ClearInfoData() */

		/// <summary>
		/// Gets a value indicating whether this <see cref="csReadyStorySwapData.Money"/> is no button.
		/// </summary>
		/// <value>
		/// <c>true</c> if is no button; otherwise, <c>false</c>.
		/// </value>
		public bool IsNoBtn
		{
			get{ return _isNoBtn; }
		} /* End of method - get IsNoBtn() */
		#endregion

		/// <summary>
		/// Sets the data.
		/// </summary>
		public void setData(string			sceMasterId,
							int				needHp,
							string			stageTitle,
							string			stageSubTitle,
							string			sceneSubTitle,			
							string			sceneThumbnail,
							string			thumbnailUrl,
							int				thumbnailVer)
		{
			// The parameter order (needHp second, stageSubTitle before sceneSubTitle) differs from
			// the field order. Arguments are matched by position.
			_sceMasterId				= sceMasterId;
			_needHp						= needHp;
			_stageTitle					= stageTitle;
			_sceneSubTitle				= sceneSubTitle;
			_stageSubTitle				= stageSubTitle;
			_sceneThumbnail				= sceneThumbnail;
			_sceneThumbnailUrl			= thumbnailUrl;
			_sceneThumbnailVer			= thumbnailVer;
		} /* End of method - setData() */

		/// <summary>
		/// Setups the is no button.
		/// </summary>
		/// <param name="isFirstPlay">If set to <c>true</c> is no button.</param>
		public void setReadyType(bool isFirstPlay)
		{
			// A first play sets IsNoBtn to true.
			_isNoBtn					= isFirstPlay;
		} /* End of method - setReadyType */
	}
	#endregion
	#region class Detect
	/// <summary>
	/// 刑事シナリオ
	/// </summary>
	public class Detect
	{
		private string						_groupId						= string.Empty;		// グループID
		private string						_title							= string.Empty;		// タイトル

		//------------------------------------------
		//
		//
		// class.Detect public method
		//
		//
		//------------------------------------------
		public Detect()
		{
			
		}

		#region public view
		/// <summary>
		/// Gets the group identifier.
		/// </summary>
		/// <value>
		/// The group identifier.
		/// </value>
		public string GroupId
		{
			get{ return _groupId; }
		}
		/// <summary>
		/// グループタイトル
		/// </summary>
		public string Title
		{
			get{ return _title; }
		}
		#endregion

		#region can ope
		/// <summary>
		/// セット
		/// </summary>
		public void setData(string groupId, string title)
		{
			_groupId			= groupId;
			_title				= title;
		} /* End of method - setData() */
		#endregion
	}
	#endregion
}
