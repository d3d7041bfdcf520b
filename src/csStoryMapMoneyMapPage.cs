/*
 * Drives the money story map screen, which moves between season, stage and scene pages and opens
 * the ready screen for a chosen scene. setData parses the target scene id into a PageInfo, marks
 * the matching season, stage and scene data as focused, and sends the map user-state request.
 * receiveData then applies the notices and per-scene clear data from that response, resets the
 * derived flags, and shows the first page. Before leaving for the shop or help screen, the current
 * selection is saved in the static PageInfo.LastSelectSceId. When the screen is rebuilt, the next
 * evShowPage reads that saved selection to pick its focus and then clears it.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Screen component; the four panels and the notice controller are assigned through serialized
/// fields, and every method below assumes they are set.
/// </summary>
public class csStoryMapMoneyMapPage : csFullSCComponentBase
{
    /// <summary>
    /// Which of the three map levels is showing; setData maps its byte argument 1, 2 and 3 onto
    /// these values.
    /// </summary>
    public enum PageTypes
    {
        Season = 0,
        Stage,
        Scene
    };

    /// <summary>
    /// Holds the focus target parsed from one scene master id, plus the static selection that
    /// survives leaving and rebuilding this screen.
    /// </summary>
    public class PageInfo
    {
        /// <summary>
        /// Static, so it outlives this component and is still set when the map screen is rebuilt
        /// after a trip to the shop or help screen; null or empty means nothing was saved.
        /// </summary>
        public static string LastSelectSceId = string.Empty;
        /// <summary>
        /// Returns the first '_' separated part of the saved id as a number, or -1 when nothing is
        /// saved; for "12_3_45" the season is 12.
        /// </summary>
        public static int LastSelectSeasonIdNum
        {
            get
            {
                if (false == string.IsNullOrEmpty(LastSelectSceId) )
                {
                    string[] _splitted = LastSelectSceId.Split(new char[] { '_' });
                    if (1 <= _splitted.Length)
                    {
                        return csAssistFunc.ToInt(_splitted[0]);
                    }
                }
                return -1;
            }
        }
        /// <summary>
        /// Second '_' part of the saved id, or -1 when the id is empty or has fewer than two parts;
        /// for "12_3_45" this gives 3.
        /// </summary>
        public static int LastSelectRouteIdNum
        {
            get
            {
                if (false == string.IsNullOrEmpty(LastSelectSceId))
                {
                    string[] _splitted = LastSelectSceId.Split(new char[] { '_' });
                    if (2 <= _splitted.Length)
                    {
                        return csAssistFunc.ToInt(_splitted[1]);
                    }
                }
                return -1;
            }
        }
        /// <summary>
        /// Third '_' part of the saved id, or -1 when the id has fewer than three parts; a
        /// season-only id such as "12" yields -1 here.
        /// </summary>
        public static int LastSelectStageIdNum
        {
            get
            {
                if (false == string.IsNullOrEmpty(LastSelectSceId))
                {
                    string[] _splitted = LastSelectSceId.Split(new char[] { '_' });
                    if (3 <= _splitted.Length)
                    {
                        return csAssistFunc.ToInt(_splitted[2]);
                    }
                }
                return -1;
            }
        }

        /// <summary>
        /// Starts both the initial and current page type at initPageType; the focus numbers are
        /// filled only from a well-formed id.
        /// </summary>
        public PageInfo( PageTypes initPageType, string focusSceMasterId)
        {
            _initPageType = initPageType;
            _currentPageType = initPageType;
            _focusSceMasterId = focusSceMasterId;
            if(false == string.IsNullOrEmpty(_focusSceMasterId))
            {
                // ssssss_rrrrrr_ttttttt_uuuuuuu_ppppppp
                string[] _splitted = _focusSceMasterId.Split(new char[] { '_' });
                // Fewer than five parts leaves all five focus numbers at -1, and setData's
                // matching then compares data ids against -1; "1_2_3_4_5" gives season 1, route 2,
                // stage 3, scene 4, part 5.
                if (5 <= _splitted.Length)
                {
                    _focusSceSeasonIdNum = csAssistFunc.ToInt(_splitted[0]);
                    _focusSceRouteIdNum = csAssistFunc.ToInt(_splitted[1]);
                    _focusSceStageIdNum = csAssistFunc.ToInt(_splitted[2]);
                    _focusSceSceneIdNum = csAssistFunc.ToInt(_splitted[3]);
                    _focusScePartIdNum = csAssistFunc.ToInt(_splitted[4]);
                }
            }
        }
        /// <summary>
        /// Called by evShowPage after a page is drawn, so a saved selection only steers the first
        /// page shown after returning.
        /// </summary>
        public static void ResetLastSelectSceId()
        {
            LastSelectSceId = null;
        }
        /// <summary>
        /// The checks run scene first, then stage, then season; only the stage and season branches
        /// write the id, so when a stage is selected its StageID wins over the season id.
        /// </summary>
        public static void SetLastSelectSceId(MoneySeasonData lastSeasonData, MoneyStageData lastStageData, MoneySceneData lastSceneData)
        {
            if (null != lastSceneData)
            {
            }
            else if (null != lastStageData)
            {
                LastSelectSceId = lastStageData.StageID;
            }
            else if (null != lastSeasonData)
            {
                LastSelectSceId = lastSeasonData.SceSeasonId;
            }
            
        }

        /// <summary>
        /// InitPageType is fixed at construction and picks the first page drawn; CurrentPageType
        /// follows later navigation through evShowPage.
        /// </summary>
        private PageTypes _initPageType;
        private PageTypes _currentPageType;
       
        private string _focusSceMasterId;
        private MoneySeasonData _focusSeasonData;
        private MoneyStageData _focusStageData;
        private MoneySceneData _focusSceneData;
       
        /// <summary>
        /// The parsed parts of the focus id; -1 marks a part that could not be read.
        /// </summary>
        private int _focusSceSeasonIdNum = -1;
        private int _focusSceRouteIdNum = -1;
        private int _focusSceStageIdNum = -1;
        private int _focusSceSceneIdNum = -1;
        private int _focusScePartIdNum = -1;
       

        public PageTypes InitPageType { get { return _initPageType; } }
        public PageTypes CurrentPageType { get { return _currentPageType; } set { _currentPageType = value; } }
        /// <summary>
        /// Tells the screen being opened which map page to restore on return, based on the page
        /// showing now; Season and any other value map to the plain MoneyStoryMapPage.
        /// </summary>
        public csStoryMap.InitType PrevInitType
        {
            get
            {
                if (PageTypes.Scene == _currentPageType)
                {
                    return csStoryMap.InitType.MoneyStoryMapPageScene;
                }
                else if (PageTypes.Stage == _currentPageType)
                {
                    return csStoryMap.InitType.MoneyStoryMapPageStage;
                }
                return csStoryMap.InitType.MoneyStoryMapPage;
            }
        }
        
        public string FocusSceMasterId { get { return _focusSceMasterId; } }
        public int FocusSeasonIdNum { get { return _focusSceSeasonIdNum; } }
        public int FocusRouteIdNum { get { return _focusSceRouteIdNum; } }
        public int FocusStageIdNum { get { return _focusSceStageIdNum; } }
        public int FocusSceneIdNum { get { return _focusSceSceneIdNum; } }
        public int FocusPartIdNum { get { return _focusScePartIdNum; } }
        public MoneySeasonData FocusSeasonData { get { return _focusSeasonData; } set { _focusSeasonData = value; } }
        public MoneyStageData FocusStageData { get { return _focusStageData; } set { _focusStageData = value; } }
        public MoneySceneData FocusSceneData { get { return _focusSceneData; } set { _focusSceneData = value; } }
    }
 
    [SerializeField]
    private csStoryHPLabelCount _labelHPCount = null;
    [SerializeField]
    private csStoryMapMoneySeason _mapSeason = null;
    [SerializeField]
    private csStoryMapMoneyStage _mapStage = null;
    [SerializeField]
    private csStoryMapMoneyScene _mapScene = null;
    [SerializeField]
    private csNoticeController _noticeController = null;

    /// <summary>
    /// Created by setData; it stays null until then, and evSelectFocus checks for that.
    /// </summary>
    private PageInfo _currentPageInfo;
    /// <summary>
    /// Season tree for the current focus season, holding stages and their scenes; both the focus
    /// marking and the server data write into these objects.
    /// </summary>
    private List<MoneySeasonData> _seasonDataList = new List<MoneySeasonData>();

    public PageInfo CurrentPageInfo { get { return _currentPageInfo; } }

    /// <summary>
    /// Fills the HP countdown label right away, then subscribes so each finished countdown reloads
    /// the next recovery time.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        evFinishedHPCount();
        _labelHPCount.evFinishedCount += evFinishedHPCount;
    }

    protected override void Start()
    {
        base.Start();

        // Shows a warning popup when Extras.GetFreeSpaceAtMB reports less than 200; the screen
        // keeps loading either way.
        if (Extras.GetFreeSpaceAtMB() < 200)
        {
            csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("ER000015"));
        }
    }

    /// <summary>
    /// Removes the handler added in Awake, so the label no longer holds a reference to a destroyed
    /// page.
    /// </summary>
    private void OnDestroy()
    {
        _labelHPCount.evFinishedCount -= evFinishedHPCount;
    }

    /// <summary>
    /// Builds page state for a jump target; any sceneInitType other than 2 or 3 opens the season
    /// page.
    /// </summary>
    public void setData( byte sceneInitType, string jumpSceneId)
    {
        // 페이지 정보 세팅
        PageTypes _pageType = PageTypes.Season;
        if( 1 == sceneInitType)
        {
            _pageType = PageTypes.Season;
        }
        else if( 2 == sceneInitType)
        {
            _pageType = PageTypes.Stage;
        }
        else if( 3 == sceneInitType)
        {
            _pageType = PageTypes.Scene;
        }
        
        // With no explicit target, the map focuses the scene of the story currently in progress.
        if (true == string.IsNullOrEmpty(jumpSceneId))
        {
            jumpSceneId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
        }
        // sendGetMapUserState is called before _seasonDataList is filled below, and receiveData
        // depends on that list and on the focus data set here.
        _currentPageInfo = new PageInfo(_pageType, jumpSceneId);

        // 서버로부터 받은 정보
        sendGetMapUserState();

        // 맵 아이템 보여주다
        _seasonDataList.Clear();
        // Loads the season tree for the parsed season number; with an unparsable id this is -1.
        _seasonDataList = GM.StrMgr.SceRoute.getList(_currentPageInfo.FocusSeasonIdNum);

        // A season already flagged IsFocus wins; the number match in the loop is used only when
        // none is flagged.
        _currentPageInfo.FocusSeasonData = _seasonDataList.Find(x => x.IsFocus == true);
        foreach (MoneySeasonData _season in _seasonDataList)
        {
            // Each level keeps only its first match because of the null check, and the stage and
            // scene loops search every season, not just the focused one.
            if (null == _currentPageInfo.FocusSeasonData && _season.SceSeasonNum == _currentPageInfo.FocusSeasonIdNum)
            {
                _season.IsFocus = true;
                _currentPageInfo.FocusSeasonData = _season;
            }
            foreach (MoneyStageData _stage in _season.StageDataList)
            {
                // A stage is focused only when season, route and stage numbers all equal the
                // parsed ones; for id "1_2_3_4_5" that is season 1, route 2, stage 3.
                if (null == _currentPageInfo.FocusStageData
                    && _stage.SeasonIdNum == _currentPageInfo.FocusSeasonIdNum
                    && _stage.RouteIdNum == _currentPageInfo.FocusRouteIdNum
                    && _stage.StageIdNum == _currentPageInfo.FocusStageIdNum)
                {
                    _stage.IsFocus = true;
                    _currentPageInfo.FocusStageData = _stage;
                }
                foreach (MoneySceneData _scene in _stage.SceneDataList)
                {
                    // A scene needs all five parsed numbers to match; this is the FocusSceneData
                    // that evSelectFocus and evSelectScene later use.
                    if (null == _currentPageInfo.FocusSceneData
                       && _scene.SeasonIdNum == _currentPageInfo.FocusSeasonIdNum
                       && _scene.RouteIdNum == _currentPageInfo.FocusRouteIdNum
                       && _scene.StageIdNum == _currentPageInfo.FocusStageIdNum
                       && _scene.SceneIdNum == _currentPageInfo.FocusSceneIdNum
                       && _scene.PartIdNum == _currentPageInfo.FocusPartIdNum)
                    {
                        _scene.IsFocus = true;
                        _currentPageInfo.FocusSceneData = _scene;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flattens the tree into one list in season, then stage order, so receiveData can look scenes
    /// up by sceMasterId.
    /// </summary>
    private List<MoneySceneData> GetAllSceneList()
    {
        List<MoneySceneData> _retValue = new List<MoneySceneData>();

        foreach (MoneySeasonData _seasonData in _seasonDataList)
        {
            foreach (MoneyStageData _stageData in _seasonData.StageDataList)
            {
                _retValue.AddRange(_stageData.SceneDataList);
            }
        }

        return _retValue;
    }


    /// <summary>
    /// 포커싱 되어야할 시즌 아이디를 돌려준다.
    /// </summary>
    public int GetFocusSeasonIdNum()
    {
        // A saved selection from before leaving the screen overrides the parsed focus; once
        // evShowPage clears it, the parsed focus number is used again.
        int _focusSeasonIdNum = string.IsNullOrEmpty(PageInfo.LastSelectSceId)
            ? _currentPageInfo.FocusSeasonIdNum : PageInfo.LastSelectSeasonIdNum;
        return _focusSeasonIdNum;
    }

    /// <summary>
    /// 포커싱 되어야할 라우트 아이디를 돌려준다.
    /// </summary>
    public int GetFocusRouteIdNum()
    {
        // Same precedence as GetFocusSeasonIdNum, using the route part; a saved season-only id
        // gives -1 here.
        int _focusRouteIdNum = string.IsNullOrEmpty(PageInfo.LastSelectSceId)
            ? _currentPageInfo.FocusRouteIdNum : PageInfo.LastSelectRouteIdNum;
        return _focusRouteIdNum;
    }

    /// <summary>
    /// 포커싱 되어야할 스테이지 아이디를 돌려준다.
    /// </summary>
    public int GetFocusStageIdNum()
    {
        // Same precedence, using the stage part; evShowPage passes this to _mapStage.GetFocus when
        // no stage is selected.
        int _focusStageIdNum = string.IsNullOrEmpty(PageInfo.LastSelectSceId)
            ? _currentPageInfo.FocusStageIdNum : PageInfo.LastSelectStageIdNum;
        return _focusStageIdNum;
    }

    /// <summary>
    /// 애니메이션 중이면 true
    /// </summary>
    public bool IsPanelAnimating()
    {
        // True if any of the three panels is still animating; evShowPage uses this to ignore page
        // changes until the transition ends.
        if (_mapSeason.IsAnimating)
        {
            return true;
        }
        if (_mapStage.IsAnimating)
        {
            return true;
        }
        if (_mapScene.IsAnimating)
        {
            return true;
        }
        return false;
    }

    #region Header
    /// <summary>
    /// 닫기버튼을 선택했다.
    /// </summary>
    public void OnClose()
    {
        GM.MoveSceneHome();
    }

    /// <summary>
    /// 상점 버튼을 선택했다.
    /// </summary>
    public void OnHeaderShop()
    {
        // Saves the selection and builds the swap data inside the fade callback, so the stored
        // selection is the one in place when the fade finishes.
        csMoveSceneAnimation.FadeOutAlpha(
            (csMoveSceneAnimation _anim) =>
            {
                PageInfo.SetLastSelectSceId(_mapSeason.SelectedSeasonData, _mapStage.SelectedStageData, _mapScene.SelectedSceneData);
                // The swap data names STORY_MAP and PrevInitType so that returning from the shop
                // rebuilds this map on the same page type.
                csStoryMapMoneySwapData _swapData = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, (byte)_currentPageInfo.PrevInitType);
                GM.MoveScene(csGameManager.SceneState.SHOP, _swapData);
            }
        );
    }

    /// <summary>
    /// 체력충전 버튼을 선택했다.
    /// </summary>
    public void OnHeaderRepairHp()
    {
        // The first callback refreshes the HP countdown from the new recovery time; the second
        // saves the selection and moves to the shop, as OnHeaderShop does.
        GameHandlerMoney.repairHp(true, delegate () 
        {
            _labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
            _labelHPCount.resetLabelStats();
        },
        delegate ()
        {
            PageInfo.SetLastSelectSceId(_mapSeason.SelectedSeasonData, _mapStage.SelectedStageData, _mapScene.SelectedSceneData);
            csStoryMapMoneySwapData _swapData = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, (byte)_currentPageInfo.PrevInitType);
            GM.MoveScene(csGameManager.SceneState.SHOP, _swapData);
        }
        );
    }

    public void OnHelp()
    {
        csMoveSceneAnimation.FadeOutAlpha(
            (csMoveSceneAnimation _anim) =>
            {
                // Same save-and-swap steps as the shop buttons, but the target is the help screen.
                PageInfo.SetLastSelectSceId(_mapSeason.SelectedSeasonData, _mapStage.SelectedStageData, _mapScene.SelectedSceneData);
                csStoryMapMoneySwapData _swapData = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, (byte)_currentPageInfo.PrevInitType);
                GM.MoveScene(csGameManager.SceneState.HELP, _swapData);
            }
        );
    }

    public void OnProfile()
    {
        // Opens a popup over the map; there is no scene change, so no selection is saved.
        csCharacterProfilePopup.showPopup(csCharacterProfilePopup.ProfileTypes.Default);
    }
    #endregion Header

    #region FINDER
    /// <summary>
    /// Footer의 Store 버튼을 클릭했다.
    /// </summary>
    public void OnShop()
    {
        csMoveSceneAnimation.FadeOutAlpha(
            (csMoveSceneAnimation _anim) =>
            {
                // Identical to OnHeaderShop; the footer and the header both reach the shop with
                // the same return data.
                PageInfo.SetLastSelectSceId(_mapSeason.SelectedSeasonData, _mapStage.SelectedStageData, _mapScene.SelectedSceneData);
                csStoryMapMoneySwapData _swapData = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, (byte)_currentPageInfo.PrevInitType);
                GM.MoveScene(csGameManager.SceneState.SHOP, _swapData);
            }
        );
    }

    /// <summary>
    /// Footer의 스토리설정 버튼을 클릭했다.
    /// </summary>
    public void OnEtc()
    {
		 csStoryOptionMenu _option = csStoryOptionMenu.createSettingInOption(C.MAINROOT());
    }
    #endregion FINDER

    /// <summary>
    /// 지정된 페이지를 표시합니다.
    /// </summary>
    /// <param name="pageType"></param>
    public bool evShowPage(PageTypes pageType)
    {
        // Returns false while a panel is animating, so nothing changes and CurrentPageType keeps
        // its value; when it returns true the saved selection has been cleared.
        if (IsPanelAnimating())
        {
            return false;
        }

        // All three panels fade out before the requested one is shown, so only one level is
        // visible at a time.
        _mapSeason.fadeOut(null);
        _mapStage.fadeOut(null);
        _mapScene.fadeOut(null);

        _currentPageInfo.CurrentPageType = pageType;

        if (PageTypes.Season == pageType)
        {
            _mapSeason.ShowPage(_seasonDataList);
        }
        else if (PageTypes.Stage == pageType)
        {
            // A season picked on the season page is used directly; when there is none, as when the
            // screen opens on the stage page, the seasons are drawn only to resolve the focus
            // season.
            MoneySeasonData selectedSeasonData = _mapSeason.SelectedSeasonData;
            if (null == selectedSeasonData)
            {
                _mapSeason.DrawItems(_seasonDataList);
                selectedSeasonData = _mapSeason.GetFocus(GetFocusSeasonIdNum());
            }

            _mapStage.ShowPage(selectedSeasonData);
        }
        else if (PageTypes.Scene == pageType)
        {
            // The scene page needs a stage; with none selected, the season and stage panels are
            // drawn in turn to resolve the focus season and then the focus stage.
            MoneyStageData selectedStageData = _mapStage.SelectedStageData;
            
            if (null == selectedStageData)
            {
                int focusSeasonIdNum = GetFocusSeasonIdNum();

                _mapSeason.DrawItems(_seasonDataList);
                MoneySeasonData seasonData = _mapSeason.GetFocus(focusSeasonIdNum);
                
                _mapStage.DrawItems(seasonData);
                int focusRouteIdNum = GetFocusRouteIdNum();
                int focusStageIdNum = GetFocusStageIdNum();

                // The saved-selection getters are read here, before the reset at the end of this
                // method; clearing the selection first would make them fall back to the parsed
                // focus.
                selectedStageData = _mapStage.GetFocus(focusSeasonIdNum, focusRouteIdNum, focusStageIdNum, seasonData);
            }

            _mapScene.ShowPage(selectedStageData);
        }

        // 페이지 변경 후 이전에 선택한 맵 IDX 초기화
        PageInfo.ResetLastSelectSceId();

        // Success means the page changed and the saved selection is gone, so later page changes
        // use only the panels' own selections.
        return true;
    }

    /// <summary>
    /// 지정된 아이템을 선택되었을 때 호출되며 새로운 화면으로 이동합니다.
    /// </summary>
    /// <param name="data"></param>
    public bool evSelectScene( MoneySceneData data )
    {
        // A null scene, such as evSelectFocus with no focused scene, does nothing and returns
        // false.
        if (null != data)
        {
            // Picking a scene other than the focused one opens a confirmation chain; picking the
            // focused one goes straight to the ready screen.
            if( data.sceMasterId.Equals(_currentPageInfo.FocusSceMasterId) == false) // focus가 아니면 다른 씬으로 변경할 지 물어봄
            {
                string tempKey = _currentPageInfo.FocusSceMasterId;
                string tempKey2 = data.sceMasterId;

                csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("ST000012"),
                    delegate (string key)
                    {
                        // 현재 씬으로 돌아가기 -> 대기화면으로 이동.
                        if (null == _currentPageInfo.FocusSceneData)
                        {
                            return;
                        }
                        // The first callback of the first popup returns to the focused scene
                        // without the zoom animation; it does nothing if no scene data matched the
                        // focus id.
                        moveReadyStory( _currentPageInfo.FocusSceMasterId,
                                        _currentPageInfo.FocusSceneData.NeedHp,
                                        _currentPageInfo.FocusSceneData.StageTitle,
                                        _currentPageInfo.FocusSceneData.StageSubTitle,
                                        _currentPageInfo.FocusSceneData.SubTitle,
										_currentPageInfo.FocusSceneData.Thumbnail,
										_currentPageInfo.FocusSceneData.ThumbnailUrl,
										_currentPageInfo.FocusSceneData.ThumbnailVer,
                                        isAnimation : false);
                    },
                    delegate (string key)
                    {
                        // 새로운 씬으로 이동해도 되는지 물어본다.
                        csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("ST000013"),
                            delegate (string key2)
                            {
                                //  선택된 씬으로 이동
                                moveReadyStory( data.sceMasterId,
                                                data.NeedHp,
                                                data.StageTitle,
                                                data.StageSubTitle,
                                                data.SubTitle,
												data.Thumbnail,
												data.ThumbnailUrl,
												data.ThumbnailVer,
                                                isAnimation : true);
                            },
                            delegate (string key2)
                            {
                                // 메뉴로 돌아감.
                            },
                            csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003")
                            );
                    },
                    csGameManager.GetString("CM000002"), csGameManager.GetString("CM000003")
                    );
            }
            else
            {
                // The focused scene was chosen, so it opens at once with the zoom animation.
                moveReadyStory(data.sceMasterId,
                                data.NeedHp,
                                data.StageTitle,
                                data.StageSubTitle,
                                data.SubTitle,
								data.Thumbnail,
								data.ThumbnailUrl,
								data.ThumbnailVer,
                                isAnimation : true);
            }


            // True means the selection was accepted and a popup or move has started, not that the
            // scene change has happened.
            return true;
        }
        return false;
    }

    /// <summary>
    /// 대기화면으로 이동할 준비 
    /// </summary>
    void moveReadyStory(string sceMasterId, int needHp, string stageTitle, string stageSubTitle, string sceneSubTitle, string sceneThumbnail, string thumbnailUrl, int thumbnailVer, bool isAnimation = false)
    {
        // The zoom plays only when requested and when the scene panel has a selected item to zoom
        // to.
        if(isAnimation && null != _mapScene.SelectedSceneItem)
        {
            _mapScene.ZoomToCurrentItemAnimation(this.gameObject);
        }
        
        // For the story in progress, the HP cost comes from the current story's NeedHPTicket
        // instead of the scene data; for example, a ticket of 3 and a NeedHp of 5 gives 3.
        int fixedNeedHp = GM.GameInfo.CurrentStoryInfo.SceMasterId.Equals(sceMasterId) ? GM.GameInfo.CurrentStoryInfo.NeedHPTicket : needHp;
        csMoveSceneAnimation.FadeOutLateAlpha(
            (csMoveSceneAnimation anim) => 
            {
                // The ready screen gets the map as its return scene with the current page type, so
                // backing out restores this page.
                csReadyStorySwapData swapData = new csReadyStorySwapData(csGameManager.SceneState.STORY_MAP, 0, (byte)_currentPageInfo.PrevInitType);
                swapData.MoneyData.setData(sceMasterId, fixedNeedHp, stageTitle, stageSubTitle, sceneSubTitle, sceneThumbnail, thumbnailUrl, thumbnailVer);
                GM.MoveScene(csGameManager.SceneState.READY_STORY, swapData);
            }
        );
    }

    /// <summary>
    /// 포커스 된 씬을 선택한다.
    /// </summary>
    public void evSelectFocus()
    {
        // Guards against a call before setData; a null FocusSceneData is passed on, and
        // evSelectScene then returns false.
        if (null != _currentPageInfo)
        {
            evSelectScene(_currentPageInfo.FocusSceneData);
        }
    }

    /// <summary>
    /// Heart 차지 완료시 처리할 것.
    /// </summary>
    void evFinishedHPCount()
    {
        // Both Awake and the finished-countdown event use this to restart the label toward the
        // next recovery time.
        _labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
        _labelHPCount.resetLabelStats();
    }


    #region NETWORK

    /// <summary>
    /// 유저가 방문한 맵정보를 조회한다.
    /// </summary>
    void sendGetMapUserState()
    {
        string[] PARAMS = {};
        // No parameters are sent; the response comes back through receiveData for this gameObject.
        C.GM().NetMgr.SendPacket(PARAMS, csNetManager.Url_Type.MyGetMapUserState, this.gameObject, receiveData);
    }

    /// <summary>
    /// 받은 데이터들 처리.
    /// </summary>
	public bool receiveData( csNetManager.Url_Type type, string jsonStr )
	{
        // Returns false only for a null or empty response; a failed result check or an unhandled
        // type still returns true.
        if (null != jsonStr && false == jsonStr.Equals(string.Empty))
        {
            JSONObject jsonNode = new JSONObject(jsonStr);
            if (jsoUtil.jsoResultCheck(jsonNode))
            {
                switch (type)
                {
                    case csNetManager.Url_Type.MyGetMapUserState:
                        {
                            // The tutorial check at the end runs only when the server sends "Y"
                            // here.
                            bool _isFirstTime = jsoUtil.jsoStringRead(jsonNode, "res_data", "map_first_time").Equals("Y");

                            #region 공지사항
                            // The count field sets how many notice entries are read, and each
                            // entry is read by its index.
                            int _noticeListCnt = jsoUtil.jsoIntRead(jsonNode, "res_data", "notice_list_cnt");
                            List<csNoticeInfo> _noticeList = new List<csNoticeInfo>();
                            for (int i = 0; i < _noticeListCnt; ++i)
                            {
                                string _noticeIdx = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "n_idx");
                                string _noticeType = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "notice_type");
                                string _noticeTitle = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "title");
                                string _noticeContent = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "content");
                                string _noticeItemId = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "item_id");
                                string _noticeIsReceived = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "is_received");
                                string _noticeRegistDate = jsoUtil.jsoStringRead(jsonNode, "res_data", "notice_list", i, "registdate");
                                csNoticeInfo _noticeInfo = new csNoticeInfo(_noticeIdx, _noticeType, _noticeTitle, _noticeContent, _noticeItemId, _noticeIsReceived, _noticeRegistDate);
                                _noticeList.Add(_noticeInfo);
                            }
                            // The controller's list is replaced with this response's notices
                            // before it is shown.
                            _noticeController.Reset(_noticeList);
                            _noticeController.Show();
                            #endregion

                            #region MAP 클리어 정보
                            
                            // The server entries are matched against the flattened scene list;
                            // entries with no local scene are skipped.
                            List<MoneySceneData> _sceneList = GetAllSceneList();
                            int _mapUserListCnt = jsoUtil.jsoIntRead(jsonNode, "res_data", "map_user_list_cnt");
                            for (int i = 0; i < _mapUserListCnt; ++i)
                            {
                                string sceMasterId = jsoUtil.jsoStringRead(jsonNode, "res_data", "map_user_list", i, "sce_master_id");
                                // Find returns the first scene with this master id, so if an id
                                // appears twice only the first one gets the user data.
                                MoneySceneData _targetScene = _sceneList.Find(x => x.sceMasterId.Equals(sceMasterId));
                                if (null != _targetScene)
                                {
                                    string _nextScemasterId = jsoUtil.jsoStringRead(jsonNode, "res_data", "map_user_list", i, "next_sce_master_id");
                                    string _sceneThumbnail = jsoUtil.jsoStringRead(jsonNode, "res_data", "map_user_list", i, "scene_thumbnail");
									string _sceneThumbnailUrl = jsoUtil.jsoStringRead(jsonNode, "res_data", "map_user_list", i, "scene_thumbnail_url");
									int _sceneThumbnailVer = jsoUtil.jsoIntRead(jsonNode, "res_data", "map_user_list", i, "scene_thumbnail_ver");
									string _clearFlag = jsoUtil.jsoStringRead(jsonNode, "res_data", "map_user_list", i, "clear_flag");
                                    int _consumedHp = jsoUtil.jsoIntRead(jsonNode, "res_data", "map_user_list", i, "consumed_hp");

									// Writes the server's next-scene id, thumbnail, clear flag and
									// consumed HP into the shared scene object that the panels
									// draw from.
									_targetScene.SetUserData(_nextScemasterId, _sceneThumbnail, _sceneThumbnailUrl, _sceneThumbnailVer, _clearFlag, _consumedHp);									
                                }
                            }
                           
                            // After the scene data is updated, the flags of every stage are reset
                            // and then those of its season, before any page is drawn.
                            foreach (MoneySeasonData _season in _seasonDataList)
                            {
                                foreach (MoneyStageData _stage in _season.StageDataList)
                                {
                                    _stage.ResetClearFlag();
                                    _stage.ResetNewFlag();
                                    _stage.ResetLockFlag();
                                }

                                _season.ResetClearFlag();
                                _season.ResetNewFlag();
                                _season.ResetLockFlag();
                            }
                            #endregion

                            // The first page is drawn only now, after the server data has been
                            // applied, and it opens on the page type from setData.
                            evShowPage(_currentPageInfo.InitPageType);

                            #region 클리어 광고
                            // Data passed in by the screen that opened the map; the stage branch
                            // uses its clear information to place the advice popup.
                            csStoryMapMoneySwapData _swapData = GM.CheckSwapData<csStoryMapMoneySwapData>();
                            if (null != _swapData)
                            {
                                // On the stage page, the clear advice popup is created and, if a
                                // focused stage item exists, positioned at it.
                                if (_swapData.ClearInfoData.isHaveClearData && _currentPageInfo.InitPageType == PageTypes.Stage)
                                {
                                    csStoryMapMoneyAdvice _advice = csStoryMapMoneyAdvice.createInstanceFromPrefab();
                                    _advice.Init(_swapData.ClearInfoData);

                                    csStoryMapMoneyStageItem _item = _mapStage.GetFocusItem();
                                    if (null != _item)
                                    {
                                        _advice.setFocusPosition(_item.transform.position);
                                    }
                                }
                                // On the season page, clear data only writes a log line.
                                if (_swapData.ClearInfoData.isHaveClearData && _currentPageInfo.InitPageType == PageTypes.Season)
                                {
                                    Debug.Log("Unlock!");
                                }
                            }
                            #endregion

                            // Runs the map first-time tutorial for the loaded level, after the
                            // page has been drawn.
                            if (_isFirstTime)
                            {
                                csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.MapFirstTime, Application.loadedLevelName);
                            }

                            break;
                        }
                }
            }
        }
        else
        {
            return false;
        }

        return true;
	}
    #endregion NETWORK
}
