/*
 * Loads the story map by requesting the user's map state from the server, then builds the cover
 * flow, badges and pickup side list from the reply. Callers enter through setMainView or
 * setSideView, which may first show a login gacha popup and send the request only after that popup
 * completes. receiveData handles the reply: a first-time player is sent straight into a story,
 * while other players get the parsed map. The panel stays transparent until then. Lists cached
 * during parsing are later handed to the side story page that
 * OnPressedAnotherStoryButtonOfController opens.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapThiefViaCoverFlowPage : csFullSCComponentBase
{
	public csStoryMapThiefViaCoverFlowController _viaCoverFlowController;

	private string _focusSeasonId;
	private string _focusStageId;
	private string _focusAnotherStageId;
	/// <summary>
	/// Set by setSideView; when non-empty, it replaces the server's side story focus during
	/// parsing.
	/// </summary>
	private string _focusSwapAnotherStageId;

	/// <summary>
	/// Once set, showStoryMapView opens the side story page instead of revealing this panel.
	/// </summary>
	private bool _isFirstViewAnotherPage = false;
	
	private List<ThiefStageData> _listStage = null;
	private List<ThiefSideMasterData> _sideMasterDataList = null;
	private List<ThiefAnotherData> _anotherStoryList;

	private List<ThiefSideMasterData> _sideStatusList = new List<ThiefSideMasterData>();
	public List<ThiefSideMasterData> SideStatusList { get { return _sideStatusList; } }
	
	protected override void Awake()
	{
		base.Awake();
		
		var panel = gameObject.GetComponent<UIPanel>();
		// Kept hidden until the server reply has been shown.
		panel.alpha = 0f;

		_viaCoverFlowController.OnPressedAnotherStoryCallbackMethod = OnPressedAnotherStoryButtonOfController;
		
		var contentObj = gameObject.transform.Find("Content").gameObject;
		// First-time players never see the map content, since receiveData moves them straight into
		// a story.
		contentObj.SetActive(!GM.GameInfo.UserInfo.IsFirstTimePlay);
	}

    protected override void Start()
    {
        base.Start();
		// Shows a warning popup when the reported free space is under 200.
		if (Extras.GetFreeSpaceAtMB() < 200)
		{
			csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("ER000015"));
		}
    }
	
	public void setSideView(string focusAnotherStageId)
	{
		_focusSwapAnotherStageId = focusAnotherStageId;
		
		_isFirstViewAnotherPage = true;
		if (csThiefGachaLoginCount.IsNeedLoginGacha())
		{
			var popup = csThiefStarLoginPopop.showPopup();
			// The request waits until the login gacha finishes.
			popup.evGachaComplete += () => { sendGetMapUserState(); };
		}
		else
		{
			sendGetMapUserState();
		}
	}

	public void setMainView()
	{
		// First-time players skip the login gacha popup.
		if (csThiefGachaLoginCount.IsNeedLoginGacha() && GM.GameInfo.UserInfo.IsFirstTimePlay == false)
		{
			var popup = csThiefStarLoginPopop.showPopup();
			popup.evGachaComplete += () => { sendGetMapUserState(); };
		}
		else
		{
			sendGetMapUserState();
		}
	}

	private void showStoryMapView(JSONObject jso)
	{
		if (_isFirstViewAnotherPage)
		{
			// The panel stays transparent here and becomes visible again when the side story page
			// closes.
			OnPressedAnotherStoryButtonOfController();
		}
		else
		{
			UIPanel panel = gameObject.GetComponent<UIPanel>();
			panel.alpha = 1f;
		}

		//オープンミッション
		GameHandlerThief.showMissionPopup(jso, ()=>
			{
				// Called from the mission popup; it hands off to the controller's gacha mission
				// move.
				_viaCoverFlowController.OnMoveGachaMission();
			});
	}

	/* ------------------------------------------------------ */
	/*  ネットワーク関連
	/* ------------------------------------------------------ */
	private void sendGetMapUserState()
	{
		string[] param = new string[]{};
		// The reply goes to receiveData along with its URL type.
		C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.MyGetMapUserState, gameObject, receiveData);
	}

	public bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// Only a missing or empty body returns false; any other reply returns true, even when the
		// result check fails.
		if ( jsonStr == null || jsonStr.Equals(string.Empty) )
			return false;

		JSONObject jso = new JSONObject( jsonStr );

		if ( jsoUtil.jsoResultCheck( jso ) )
		{
			switch (type)
			{
				case csNetManager.Url_Type.MyGetMapUserState:
				{
					//ユーザー情報更新(動的に更新させたい物)
					csGameManager.jsoParsingUserStatus( jso ) ;

					if(GM.GameInfo.UserInfo.IsFirstTimePlay)
					{
						//StoryMapを飛ばして、直接EP1のChapt1に移動し
						//Chapt1のAreaにチュートリアルのフラグを立てる
						var sceMasterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
						// Requires the ID to match the pattern's 14-character length and takes its
						// first 8 characters as the season ID; any other ID shows an error popup
						// instead.
						if( !string.IsNullOrEmpty(sceMasterId) 
						&& sceMasterId.Length == "00_00_00_00_00".Length)
						{
							var seasonId = sceMasterId.Substring(0,"00_00_00".Length);
							var needCoin = GM.GameInfo.CurrentStoryInfo.NeedHPTicket;
							GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, seasonId, needCoin);
						}
						else
						{
							csPopup.showPopup(ePOPUP_TYPE.OK,"ERROR", "Not found user status data");
						}
					}
					else
					{
						// Parsing must come first, because showStoryMapView may open the side
						// story page with the lists cached here.
						parsingThiefMapUserStatus(jso);

						var countMovieReward = jsoUtil.jsoIntRead(jso, "res_data", "moviereward_view_limit");
						GM.GameInfo.MovieRewardLimitCount = countMovieReward;
						
						showStoryMapView(jso);
						
						if (C.GM().GameInfo.LoginbonusInfo.IsLoginBonus)
						{
							C.GM().GameInfo.LoginbonusInfo.completeLoginBonus();
						}
					}
				}
					break;
			}
		}
		return true;
	}

	private void parsingThiefMapUserStatus(JSONObject jso)
	{
		// The investigation fields are copied into the current story info exactly as read.
		var investigationMasterId = jsoUtil.jsoStringRead(jso, "res_data", "investigation_sce_id");
		var investigationTimeStr = jsoUtil.jsoStringRead(jso, "res_data", "investigation_time");

		var storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoThief>() as StoryInfoThief;

		storyInfo.InvestigationSceMasterId = investigationMasterId;

		storyInfo.InvestigationTimeStr = investigationTimeStr;

		var unreadNoticeCnt = jsoUtil.jsoIntRead(jso, "res_data", "unread_notice_cnt");
		_viaCoverFlowController.setNoticeCount(unreadNoticeCnt);

		{//ユーザーのガチャのバッジ情報取得
			int badgeGachaLoginCnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_login_cnt");
			int badgeGachaStardustCnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_stardust_cnt");
			int badgeGachaMissionCnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_mission_cnt");
			_viaCoverFlowController.setGachaCount(badgeGachaLoginCnt, badgeGachaStardustCnt, badgeGachaMissionCnt);
		}
		
		_focusSeasonId = "00";//メインストーリーシーズン
		//storyのusr_sce_statusから取得したい所だが取ってないので
		//usr_mapから取得する
		_focusStageId = jsoUtil.jsoStringRead(jso, "res_data", "focus_stage_id");
		_focusAnotherStageId = jsoUtil.jsoStringRead(jso, "res_data", "focus_ss_stage_id");
		if (string.IsNullOrEmpty(_focusSwapAnotherStageId) == false)
		{
			_focusAnotherStageId = _focusSwapAnotherStageId;
		}
		
		if (string.IsNullOrEmpty(_focusSeasonId) && _focusStageId.Length > "00".Length)
		{
			_focusSeasonId = _focusStageId.Substring(0, "00".Length);
		}

		{
			//おすすめストーリー（今すぐ～） 選択対象となるStageID更新用
			csStoryMapThiefSwapData focusChapterData = GM.CheckSwapData<csStoryMapThiefSwapData>();
			if (focusChapterData != null)
			{
				// The swap data names a season, not a stage, so the server's focus stage stays.
				_focusSeasonId = focusChapterData.FocusSeasonId;
			}
		}


		_listStage = GM.StrMgr.SceStage.getThiefStageDataOnlyMainList();
		var seasonStageListDic = GM.StrMgr.SceStage.getThiefSeasonMainStageList(jso, _listStage, _focusStageId);//経緯
		
		var seasonStageStatusListDic = GM.StrMgr.SceStage.getThiefSeasonSideStageList(jso);
		var seasonList = GM.StrMgr.SceSeason.getThiefSeasonList(jso, seasonStageStatusListDic);

		// A season whose ID has no entry in the stage dictionary keeps its existing stage list.
		foreach (var seasonData in seasonList)
		{
			if (seasonStageListDic.ContainsKey(seasonData.SceSeasonId))
			{
				var stageList = seasonStageListDic[seasonData.SceSeasonId];
				seasonData.setStageList(stageList);
			}
		}
		
		_viaCoverFlowController.CreateCoverFlowList(seasonList, seasonStageStatusListDic, _focusStageId);



		var sidePickupCount = jsoUtil.jsoIntRead(jso, "res_data", "pickup_side_cnt");

		// A negative count would make the List constructor throw, so the capacity is floored at 0;
		// the loop then runs no times.
		var pickupSideList = new List<string>(sidePickupCount < 0 ? 0 : sidePickupCount);
		for (int index = 0; index < sidePickupCount; ++index)
		{
			var sceStageId = jsoUtil.jsoStringRead(jso, "res_data", "pickup_side", index, "sce_stage_id");
			pickupSideList.Add(sceStageId);
		}

		// The same reply is read twice with different flags: the first result is cached for the
		// side story page, and the second is searched for pickup entries.
		_sideMasterDataList = GM.StrMgr.SceStage.getAllThiefSideListStatus(jso, false);
		var pickupSideStatusList = GM.StrMgr.SceStage.getAllThiefSideListStatus(jso, true);
		
		var sortedPickupSideStatusList = new List<ThiefSideMasterData>(pickupSideList.Count);
		// Reorders the entries to the server's pickup order, taking the first status entry for
		// each ID and skipping IDs without a match; for example, IDs B, A against statuses A, B, C
		// give B, A.
		foreach (var pickupStageId in pickupSideList)
		{
			//求められた順にして入れなおし
			foreach (var value in pickupSideStatusList)
			{
				if (pickupStageId.Equals(value.StageId))
				{
					sortedPickupSideStatusList.Add(value);
					break;
				}
			}
		}

		// Counts only unread side stages that are unlocked; they go on the side story badge.
		var unReadCount = 0;
		foreach (var key in seasonStageStatusListDic.Keys)
		{
			foreach (var value in seasonStageStatusListDic[key])
			{
				if (value.IsUnRead && !value.IsLocked)
				{
					unReadCount++;
				}
			}
		}
		_viaCoverFlowController.setSideStoryCount(unReadCount);

		_anotherStoryList = GM.StrMgr.SceAnotherMaster.getList ();
		
		// Only the exact value Y turns on the new side story frame.
		var isHaveNewSideStory = jsoUtil.jsoStringRead(jso, "res_data", "new_sidestory_flag").Equals("Y");
		_viaCoverFlowController.CreatePickupSideList(sortedPickupSideStatusList, isHaveNewSideStory);
	}

	private void OnClosedAnotherStoryPopup()
	{
		var panel = gameObject.GetComponent<UIPanel>();
		// Reveals the map again after the side story page closes.
		panel.alpha = 1f;
	}

	private void OnPressedAnotherStoryButtonOfController()
	{
		csMoveSceneAnimation.FadeOutAlpha( new csMoveSceneAnimation.MoveSceneAnimationEnd(
			(csMoveSceneAnimation anim)=>
			{
				var panel = gameObject.GetComponent<UIPanel>();
				// Hidden behind the side story page until that page reports closing.
				panel.alpha = 0f;

				var swapData = new csThiefAnotherStorySwapData(csGameManager.SceneState.STORY_MAP, 0, 8, _focusAnotherStageId, _listStage, _sideMasterDataList, _anotherStoryList);

				var anotherStoryPage = csAssistFunc.LoadTargetProjectPrefab<csAnotherStoryPage>(C.MAINROOT(), string.Empty, "AnotherStoryListPage");
				// The close callback and data source are set before Initialize runs.
				anotherStoryPage.OnClosedPopup = OnClosedAnotherStoryPopup;
				anotherStoryPage.SetDataSource(swapData);
				anotherStoryPage.Initialize();
				
				// Removes the fade animation once the page has been built.
				anim.Remove();
			}
			));
	}
}
