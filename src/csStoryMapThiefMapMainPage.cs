/*
 * Builds the thief story map's season carousel from the server's map user state and keeps the
 * purchased badge, buy button and season title in step with the centered season. The first
 * showAnimation sends the state request; receiveData passes it to parsingThiefMapUserStatus, which
 * merges server stage, side and season status into master data, creates one item per season,
 * centers the focus season and calls showAnimation again, now reaching the tutorial check. Update
 * follows the centered item each frame and, once the state has arrived, watches for a finished
 * investigation. Buying a season ends by reloading the STORY_MAP scene.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapThiefMapMainPage : csStoryMapThiefMapBase {

    [SerializeField]
    private UIGrid _grid;

    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private UICenterOnChild _centerOnChild;

    [SerializeField]
    private csStoryMapSeasonTitleLabelChanger _seasonTitle;

    [SerializeField]
    private GameObject _objIsPurchasedSprite;

    [SerializeField]
    private GameObject _objBtnBuy;

    /// <summary>
    /// _focusStageId comes from the server; _focusSeasonId is passed in or derived from it and
    /// chooses which item is centered first.
    /// </summary>
    private string _focusStageId;
    private string _focusSeasonId;
    /// <summary>
    /// _focusItem is the item centered after parsing; _centerItem is what UICenterOnChild last
    /// reported and stays null until the first centered frame.
    /// </summary>
    private csStoryMapThiefItem _focusItem;
    private csStoryMapThiefItem _centerItem;

    /// <summary>
    /// Makes only the first showAnimation send the map state request.
    /// </summary>
    private bool _isFinishedSendMapStatus = false;
    /// <summary>
    /// Set as the last step of parsing; until then Update skips the investigation check.
    /// </summary>
    private bool _isReceivedMapStatus = false;

    /// <summary>
    /// Receives every parsed side entry, including ones whose id was too short to key by season.
    /// </summary>
    private List<ThiefSideMasterData> sideStatusList = new List<ThiefSideMasterData>();
    public List<ThiefSideMasterData> SideStatusList
    {
        get
        {
            return sideStatusList;
        }
    }
    /// <summary>
    /// Items in master season order; scrolling and the head and tail checks rely on this order.
    /// </summary>
    private List<csStoryMapThiefItem> _itemList = new List<csStoryMapThiefItem>();

    public static csStoryMapThiefMapMainPage createInstanceFromPrefab(string focusSeasonId = null)
    {
        var instance = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefMapMainPage>(C.MAINROOT(), "StoryMap", "ThiefStoryMapMainPage");
        if (instance != null)
        {
            instance._focusSeasonId = focusSeasonId;
        }

        // Puts the page panel one above the current foreground depth and the scroll view panel one
        // above that, so the list draws over the page: a foreground depth of 10 gives 11 and 12.
        var panel = instance.gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            var depth = csAssistFunc.getForegroundDepth();
            panel.depth = ++depth;

            instance._scrollView.panel.depth = ++depth;
        }

        return instance;
    }

    protected override void Awake()
    {
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        csGameManager.checkAdfuriAndReload();
    }

    protected override void Update()
    {
        base.Update();

        var centerObj = _centerOnChild.centeredObject;

        if (centerObj != null)
        {
            // Compared with _centerItem below to detect that a different item has been centered.
            var newCenter = centerObj.GetComponent<csStoryMapThiefItem>();
            // 1. basiclly come in here.
            if (_centerItem != null && !_centerItem.Equals(newCenter))
            {
                // Data is PURCHASED / new one isn't PURCHASED
                if (newCenter.Data.IsPurchased && !_centerItem.Data.IsPurchased)
                {
                    // The purchased badge animates only when the purchased state differs between
                    // the old and new centered item; moving between two items with the same state
                    // leaves it untouched.
                    iTween.Stop(_objIsPurchasedSprite);
                    var iEvent = iTweenEvent.GetEvent(_objIsPurchasedSprite, "show");
                    iEvent.Play();
                }
                // Data is not purchased/ new one is PURCHASED
                else if (!newCenter.Data.IsPurchased && _centerItem.Data.IsPurchased)
                {
                    iTween.Stop(_objIsPurchasedSprite);
                    var iEvent = iTweenEvent.GetEvent(_objIsPurchasedSprite, "hide");
                    iEvent.Play();
                }
                // After a switch the buy button follows the new item and the season title is
                // rewritten; the first-frame branch below skips the title because parsing already
                // set it from the focus item.
                _centerItem = newCenter;

                buyBtnShowAni(_centerItem.isEnableBuySeasonBtn());
                refreshSeasonTitle();
            }
            // 2. this for 1st launch.
            //    at this time, added animation
            else if (_centerItem == null)
            {
                // First centered frame: there is no earlier state, so the badge plays show or hide
                // according to this item alone.
                _centerItem = newCenter;
                if (_centerItem.Data.IsPurchased)
                {
                    iTween.Stop(_objIsPurchasedSprite);
                    var iEvent = iTweenEvent.GetEvent(_objIsPurchasedSprite, "show");
                    iEvent.Play();
                }
                else if (!_centerItem.Data.IsPurchased)
                {
                    iTween.Stop(_objIsPurchasedSprite);
                    var iEvent = iTweenEvent.GetEvent(_objIsPurchasedSprite, "hide");
                    iEvent.Play();
                }

                buyBtnShowAni(_centerItem.isEnableBuySeasonBtn());
            }
        }

        if (_isReceivedMapStatus)
        {
            // Reads the investigation fields that parsingThiefMapUserStatus stored; this runs
            // every frame while an investigation is in progress.
            var info = GM.GameInfo.getCurrentStoryInfo<StoryInfoThief>() as StoryInfoThief;
            if (info.IsInvestigationNow)
            {
                long timeLeft = 0;
                string dateString = string.Empty;
                string sendTime = info.InvestigationTimeStr;
                var isSpareTimeEnough = csTimeChecker.getInstance.getTimeLeft(sendTime, out dateString, out timeLeft);
                if (!isSpareTimeEnough)
                {
                    // The flag is set before the popup opens so later frames do not open it again;
                    // confirming the popup hides the page through OnMoveSideStory.
                    if (!info.IsShowedInvestigationCompletePopup)
                    {
                        info.IsShowedInvestigationCompletePopup = true;
                        csPopup.showPopupOK(string.Empty, string.Empty,
                            csGameManager.GetString("ST000042")
                            , key =>
                            {
                                OnMoveSideStory();
                            }
                            , key =>
                            {

                            }
                            );
                    }
                }
            }
        }

    }

    void OnDestroy()
    {
    }

    private void buyBtnShowAni(bool show)
    {
        if (show)
        {
            // The BoxCollider's enabled state records whether the button is shown: a tween plays
            // only on a change, a repeated call with the same value does nothing, and a hidden
            // button cannot be tapped.
            BoxCollider col = _objBtnBuy.GetComponent<BoxCollider>();
            if (!col.enabled)
            {
                iTween.Stop(_objBtnBuy);
                col.enabled = true;

                var iEvent = iTweenEvent.GetEvent(_objBtnBuy, "show");
                iEvent.Play();
            }
        }
        else
        {
            BoxCollider col = _objBtnBuy.GetComponent<BoxCollider>();
            if (col.enabled)
            {
                iTween.Stop(_objBtnBuy);
                col.enabled = false;

                var iEvent = iTweenEvent.GetEvent(_objBtnBuy, "hide");
                iEvent.Play();
            }
        }
    }

    private void refreshSeasonTitle()
    {
        // Uses the centered item, or the focus item before anything has been centered.
        csStoryMapThiefItem item = null;
        if (_centerItem == null)
        {
            item = _focusItem;
        }
        else
        {
            item = _centerItem;
        }

        _seasonTitle.setSeasonId(item.Data.SceSeasonId, item.Data.Title);
    }

    private csStoryMapThiefItem addItem(ThiefSeasonData data)
    {
        // Creates one season item from the prefab, places it in the grid and appends it to
        // _itemList.
        csStoryMapThiefItem item = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefItem>(C.MAINROOT(), "StoryMap", "StoryMapThiefItem");
        item.initData(data);
        _grid.AddChild(item.transform);
        
        _itemList.Add(item);

        return item;
    }

    public override void showAnimation()
    {
        base.showAnimation();

        // First call: the page shows and the state request goes out. Parsing ends with another
        // showAnimation, which takes the else branch; since the page is already active, the base
        // call there only resets the stored neta id to null.
        if (!_isFinishedSendMapStatus)
        {
            _isFinishedSendMapStatus = true;

            sendGetMapUserState();
        }
        else
        {
            CheckFirstSSListTutorial();
        }
    }

    private void CheckFirstSSListTutorial()
    {
        // Nothing happens unless a ThiefFirstSSList tutorial is pending.
        if (!csTutorialManager.HaveTutorialWithType(csTutorialMasterInfo.StartType.ThiefFirstSSList))
        {
            return;
        }

        foreach (csStoryMapThiefItem item in _itemList)
        {
            foreach (ThiefSideMasterData sideData in item.Data.SideList)
            {
                // not opened yet.
                if (C.atoi(sideData.SeasonId) <= 0)
                {
                    continue;
                }

                // The first side entry with a positive season id that is not locked starts the
                // tutorial and ends the scan; if none qualifies, no tutorial starts.
                if (sideData.IsLocked)
                {
                    continue;
                }
                else
                {
                    csTutorialManager.TutorialCallback action = (csTutorialMasterInfo info) =>
                    {
                    };
                    csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ThiefFirstSSList, null, action);
                    return;
                }
            }
        }
    }


    public override void scrollRight()
    {
        base.scrollRight();

        if (_itemList.Count <= 0)
        {
            return;
        }

        if (_centerItem == null)
        {
            return;
        }

        // nextItemCand is set on reaching the centered item, so the loop stops on the element
        // right after it; when the centered item is last, nextItem stays null and nothing moves.
        bool nextItemCand = false;
        csStoryMapThiefItem nextItem = null;
        foreach(var item in _itemList)
        {
            if (item.Equals(_centerItem))
            {
                nextItemCand = true;
            }
            else if (nextItemCand)
            {
                nextItem = item;
                break;
            }
        }

        if (nextItem != null && !_centerItem.Equals(nextItem))
        {
            _centerOnChild.CenterOn(nextItem.transform);
        }
    }

    public override bool isListTail()
    {
        if (_itemList.Count <= 0)
        {
            return true;
        }

        if (_centerItem == null)
        {
            return true;
        }

        // With three items and the centered one at index 2 this is the tail; an item not in the
        // list gives -1, which counts as neither head nor tail.
        int index = _itemList.IndexOf(_centerItem);
        return index == _itemList.Count - 1;
    }

    public override void scrollLeft()
    {
        base.scrollLeft();

        if (_itemList.Count <= 0)
        {
            return;
        }

        if (_centerItem == null)
        {
            return;
        }

        // prevItem holds the last element seen before the centered one, so it ends as its left
        // neighbour, or null when the centered item is first.
        csStoryMapThiefItem prevItem = null;
        foreach (var item in _itemList)
        {
            if (item.Equals(_centerItem))
            {
                break;
            }

            prevItem = item;
        }

        if (prevItem != null && !_centerItem.Equals(prevItem))
        {
            _centerOnChild.CenterOn(prevItem.transform);
        }
    }

    public override bool isListHead()
    {
        if (_itemList.Count <= 0)
        {
            return true;
        }

        if (_centerItem == null)
        {
            return true;
        }

        int index = _itemList.IndexOf(_centerItem);
        return index == 0;
    }

    public void OnBuyCurrentSeason()
    {
        // Pays with the centered season's price and season id; the first two callbacks open the
        // purchase confirmation and the fourth reloads the map focused on this season. The final
        // argument is true here, whereas side-story reading passes false.
        GameHandlerThief.useCoinForStory(_centerItem.Data.Price
            , _centerItem.Data.SceSeasonId
            , () =>
            {
                showBuyCurrentSeasonPopup();
            }
            , () =>
            {
                showBuyCurrentSeasonPopup();
            }
            , () =>
            {
            }
            , () =>
            {
                refreshMap(_centerItem.Data.SceSeasonId);
            }
            , true
        );
    }

    private void showBuyCurrentSeasonPopup()
    {
        var price = csGameManager.GetString("ST000045");
        // The price is divided by 100 with integer division before replacing the @d marker: a
        // price of 500 shows 5, and 250 shows 2.
        price = price.Replace("@d", (_centerItem.Data.Price / 100).ToString());

        csPopup.showPopupYESNO(string.Empty, string.Empty,
            price
            , key =>
            {
                // On yes, the item to buy is looked up through the key item entry
                // season_buy_item_id and bought with the shop request.
                var strItemKey = GM.StrMgr.KeyItems.getString("season_buy_item_id");
                var diffItemInfo = GM.StrMgr.Items.getItemInfoAtItemId(strItemKey);

                sendBuyDirectItem(_centerItem.Data.SceSeasonId, diffItemInfo);
            }
            , key =>
            {

            }
            , csGameManager.GetString("SH000012")
            );
    }

    private void moveSideStory(string netaId)
    {
        // Hides the page with this neta id, which evAniHide later passes to
        // evFinishedHideAniWithNetaId.
        hideAnimationFinishEvent(netaId);
    }

    private void refreshMap(string needFocusSeasonId)
    {
        // Reloads STORY_MAP with swap data carrying the season to focus, then clears the scene
        // stack so the old map is not kept behind the new one.
        var swapData = new csStoryMapThiefSwapData(csGameManager.SceneState.STORY_MAP, (byte)C.SceMenuType.STORY_MAP, 0);
        swapData.setData(needFocusSeasonId);

        GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
        GM.ClearSceneStack();
    }

    public void OnMoveBack()
    {
        GM.MoveSceneTop();
    }

    public void OnMoveSideStory()
    {
        // Hides with no neta id; the finished-investigation popup also ends here.
        base.hideAnimationFinishEvent();
    }

    private void evTouchItem(ThiefSeasonData data)
    {
    }

    private void sendGetMapUserState()
    {
        string[] parm = new string[] {
                                                   
                                                   };

        // The request carries no parameters; its answer goes to receiveData, and no error handler
        // is registered for it.
        C.GM().NetMgr.SendPacket(parm, csNetManager.Url_Type.MyGetMapUserState, gameObject, receiveData);
    }

    private void sendBuyDirectItem(string sceSeasonId, csItemInfo info)
    {
        // Flat name and value pairs asking for one item for the given season; failures go to
        // receiveErrorData.
        string[] parm = {
					"sce_season_id", sceSeasonId,
					"item_id", info.ItemId,
					"cnt", "1",
                            };
        GM.NetMgr.SendPacket(parm, csNetManager.Url_Type.ShopBuyDirectItem, gameObject, receiveData, receiveErrorData);
    }

    #region Send and Receive
    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // Empty responses return false; any other response returns true, even when the result
        // check fails and nothing is parsed.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        { return false; }

        var jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyGetMapUserState:
                    // user status 부터 읽는다.
                    csGameManager.jsoParsingUserStatus(jso);
                    // Thief Original Item

                    parsingThiefMapUserStatus(jso);
                    // Read after the map status parse, so the movie reward limit is stored after
                    // the page has already been rebuilt.
                    var cnt = jsoUtil.jsoIntRead(jso, "res_data", "moviereward_view_limit");
                    GM.GameInfo.MovieRewardLimitCount = cnt;
                    break;
                case csNetManager.Url_Type.ShopBuyDirectItem:
                    csGameManager.jsoParsingDirectItemCommonParameter(jso);

                    // A completed purchase rebuilds the whole map centered on the season just
                    // bought.
                    refreshMap(_centerItem.Data.SceSeasonId);
                    break;
            }
        }

        return true;
    }

    private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
    {
        if (string.IsNullOrEmpty(jsonStr))
        { return false; }

        var jso = new JSONObject(jsonStr);

        // The server's res_message is shown in an OK popup with no callback.
        var msg = jsoUtil.jsoStringRead(jso, "res_message");
        csPopup.showPopupOK(string.Empty, string.Empty,
          msg,
            null);

        return true;
    }

    private void parsingThiefMapUserStatus(JSONObject jso)
    {
        var investigationSceMasterId = jsoUtil.jsoStringRead(jso, "res_data", "investigation_sce_id");

        var investigationTimeStr = jsoUtil.jsoStringRead(jso, "res_data", "investigation_time");
        
        var info = GM.GameInfo.getCurrentStoryInfo<StoryInfoThief>();
        // Stored so Update can watch the investigation timer once _isReceivedMapStatus is set.
        info.InvestigationSceMasterId = investigationSceMasterId;
        info.InvestigationTimeStr = investigationTimeStr;

        // notice cnt
        var unreadNoticeCnt = jsoUtil.jsoIntRead(jso, "res_data", "unread_notice_cnt");
        sendNoticeCount(unreadNoticeCnt);

        // gacampaign cnt
        var gachaBadgeLoginCnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_login_cnt");
        var gachaBadgeStardustCnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_stardust_cnt");
        var gachaBadgeMissionCnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_mission_cnt");

        // Negative badge counts are sent as 0.
        if (gachaBadgeLoginCnt < 0){gachaBadgeLoginCnt = 0;}
        if (gachaBadgeStardustCnt < 0) { gachaBadgeStardustCnt = 0; }
        if (gachaBadgeMissionCnt < 0) { gachaBadgeMissionCnt = 0; }

        sendGachaCount(gachaBadgeLoginCnt, gachaBadgeStardustCnt, gachaBadgeMissionCnt);

        // sce stage
        var storyList = GM.StrMgr.SceStage.getThiefStageDataOnlyMainList();

        // stage cnt
        var stageStatusDict = new Dictionary<string, ThiefStageData>();
        
        _focusStageId = jsoUtil.jsoStringRead(jso, "res_data", "focus_stage_id");

        if(string.IsNullOrEmpty(_focusSeasonId))
        {
            // A season id is the first two characters of a stage id: focus stage 03_02_01 gives
            // season 03, and a focus stage of two characters or fewer gives 00.
            if (_focusStageId.Length > "00".Length)
            {
                _focusSeasonId = _focusStageId.Substring(0, "00".Length);
            }
            else
            {
                _focusSeasonId = "00";
            }
        }

        var stageCnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_list_cnt");
        // Each stage entry becomes a ThiefStageData keyed by its stage id and flagged when it
        // matches the focus stage; ids must be unique because Dictionary.Add throws on a repeated
        // key.
        for (var i = 0; i < stageCnt; i++)
        {
            var sceStageId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "sce_stage_id");
            var sceMasterId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "sce_master_id");
            var stageStatus = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "stage_status");
            var edType = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "ed_type");
            var nextType = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "next_type");
            var consumedCoin = jsoUtil.jsoIntRead(jso, "res_data", "stage_list", i, "consumed_coin");
            var openStageId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "open_stage_id");
            var isPurchased = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "is_purchased");
            var playCnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_list", i, "play_count");
            var liarResult = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "liar_result");
            var targetId = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "target_id");
            var progress = jsoUtil.jsoStringRead(jso, "res_data", "stage_list", i, "progress");

            var stageStatusData = new ThiefStageData(
                sceStageId
                , sceMasterId
                , stageStatus
                , edType
                , nextType
                , consumedCoin
                , openStageId
                , isPurchased
                , playCnt
                , liarResult
                , targetId
                , sceStageId.Equals(_focusStageId)
                , progress  
                );

            stageStatusDict.Add(sceStageId, stageStatusData);
        }

        // involve stage status to stage data.
        var seasonStageDict = new Dictionary<string, List<ThiefStageData>>();
        // Every main master stage is grouped under its two-character season prefix whether or not
        // the server sent a status for it; only stages with a status get it merged.
        foreach (var stageData in storyList)
        {
            if (stageStatusDict.ContainsKey(stageData.StageId))
            {
                stageData.mergeStageStatus(stageStatusDict[stageData.StageId]);
            }

            var seasonId = stageData.StageId.Substring(0, "00".Length);
            if (!seasonStageDict.ContainsKey(seasonId))
            {
                seasonStageDict.Add(seasonId, new List<ThiefStageData>());
            }
            seasonStageDict[seasonId].Add(stageData);
        }

        #region Read ThiefSideMaster Data
        var sideStatusDict = new Dictionary<string, List<ThiefSideMasterData>>();
        var sideStatusCnt = jsoUtil.jsoIntRead(jso, "res_data", "side_info_cnt");
        for (var i = 0; i < sideStatusCnt; i++)
        {
            var sideSeasonId = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "sce_stage_id");
            var lock_flag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "lock_flag");
            var unread_flag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "unread_flag");
            var side_new_flag = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "side_new_flag");
            var consumedCoin = jsoUtil.jsoStringRead(jso, "res_data", "side_info", i, "consumed_coin");

            // Side ids shorter than eight characters get null keys; otherwise the first two
            // characters key the season and the first eight the story, so 02_01_03_x gives 02 and
            // 02_01_03.
            string seasonIdKey = string.IsNullOrEmpty(sideSeasonId)
                || sideSeasonId.Length < "00_00_00".Length ? null
                : sideSeasonId.Substring(0, "00".Length);

            string storyIdKey = string.IsNullOrEmpty(sideSeasonId)
                || sideSeasonId.Length < "00_00_00".Length ? null
                : sideSeasonId.Substring(0, "00_00_00".Length);

            var thisData = new ThiefSideMasterData(storyIdKey, lock_flag, unread_flag, side_new_flag, consumedCoin);
            // sideList for matching season data.
            sideStatusList.Add(thisData);

            // Entries without a season key stay in sideStatusList but are attached to no season.
            if (!string.IsNullOrEmpty(seasonIdKey))
            {
                if (sideStatusDict.ContainsKey(seasonIdKey))
                {
                    sideStatusDict[seasonIdKey].Add(thisData);
                }
                else
                {
                    List<ThiefSideMasterData> sideList = new List<ThiefSideMasterData>();
                    sideList.Add(thisData);
                    sideStatusDict.Add(seasonIdKey, sideList);
                }
            }
        }
        #endregion
        // season cnt
        //sce season list 
        var seasonList = GM.StrMgr.SceSeason.getList();

        var seasonStatusDict = new Dictionary<string, ThiefSeasonData>();
        var seasonCnt = jsoUtil.jsoIntRead(jso, "res_data", "season_list_cnt");
        for (var i = 0; i < seasonCnt; i++)
        {
            var sceSeasonId = jsoUtil.jsoStringRead(jso, "res_data", "season_list", i, "sce_season_id");
            var seasonState = jsoUtil.jsoStringRead(jso, "res_data", "season_list", i, "season_state");
            // Only an is_purchased value of exactly Y counts as purchased.
            var isPurchased = jsoUtil.jsoStringRead(jso, "res_data", "season_list", i, "is_purchased").Equals("Y");
            var progress = jsoUtil.jsoStringRead(jso, "res_data", "season_list", i, "progress");
                
            // Seasons with no side entries get a null side list.
            var sideList = sideStatusDict.ContainsKey(sceSeasonId) ? sideStatusDict[sceSeasonId] : null;

            var seasonStatusData = new ThiefSeasonData(
                sceSeasonId
                , seasonState
                , isPurchased
                , progress
                , sideList);

            if (seasonStatusDict.ContainsKey(sceSeasonId))
            {
                MyDebug.Log(" key already exists in the dictionary. ");
            }
            seasonStatusDict.Add(sceSeasonId, seasonStatusData);
        }
        //! add stagelist to season data.
        foreach (var seasonData in seasonList)
        {
            // Master seasons the server did not list keep their existing data; listed ones get
            // their status merged, and any season with grouped stages gets that stage list.
            if (seasonStatusDict.ContainsKey(seasonData.SceSeasonId))
            {
                var seasonStatus = seasonStatusDict[seasonData.SceSeasonId];
                seasonData.mergeSeasonStatusData(seasonStatus);
            }

            if (seasonStageDict.ContainsKey(seasonData.SceSeasonId))
            {
                var stageData = seasonStageDict[seasonData.SceSeasonId];
                seasonData.setStageList(stageData);
            }
        }

        // front-logic -> show story map state
        _focusItem = null;
        // _itemList is rebuilt in master season order, and the season matching _focusSeasonId
        // becomes the focus item.
        _itemList.Clear();
        foreach (var data in seasonList)
        {
            if (!string.IsNullOrEmpty(_focusSeasonId) && _focusSeasonId.Equals(data.SceSeasonId))
            {
                _focusItem = addItem(data);
            }
            else
            {
                addItem(data);
            }
        }

        // With no match, the first season is focused.
        if (_focusItem == null)
        {
            _focusItem = _itemList[0];
        }

        // to avoid 'collider arrangement'
        _scrollView.ResetPosition();
        // center on focus item center
        if (_focusItem != null)
        {
            // A very high spring strength makes the first centering jump almost at once;
            // onFinished then restores 8 and clears onFinished, so later scrolling animates at
            // normal speed.
            _centerOnChild.springStrength = 9999f;
            _centerOnChild.onFinished += () =>
            {
                _centerOnChild.springStrength = 8f;
                _centerOnChild.onFinished = null;
            };
            _centerOnChild.CenterOn(_focusItem.transform);
            refreshSeasonTitle();
        }

        // The request flag is already set, so this call runs the tutorial check.
        showAnimation();

        if (C.GM().GameInfo.LoginbonusInfo.IsLoginBonus)
        {
            // A pending login bonus is marked complete once the map has been built.
            C.GM().GameInfo.LoginbonusInfo.completeLoginBonus();
        }

        // Set last, so the investigation check in Update only sees fully parsed data.
        _isReceivedMapStatus = true;
    }
    #endregion
}
