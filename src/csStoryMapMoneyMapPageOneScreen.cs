/*
 * Drives the money-story map page: it resolves which season, route, stage, scene and part to
 * focus, asks the server for the player's map state, and draws the map once the reply arrives.
 * setData builds a PageInfo from a scene master id, loads the season list and flags the focused
 * season, stage and scene. It then sends the request, and receiveData fills that same season list
 * with per-scene progress, recomputes the season and stage flags, and calls evShowPage to generate
 * the field and scroll to the focused stage. Update fades the description widget as the map is
 * dragged, and header buttons lead to the shop or an HP repair.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapMoneyMapPageOneScreen : csFullSCComponentBase {
    /// <summary>
    /// Holds the focus target for one page build: the numeric ids parsed from a scene master id
    /// plus the season, stage and scene data objects that setData matches to them.
    /// </summary>
    public class PageInfo {
        private string _focusSceMasterId;
        public string FocusSceMasterId {
            get { return _focusSceMasterId; }
        }

        /// <summary>
        /// Field initializers run before this body, so every id starts at -1 and keeps that value
        /// when the id is null, empty or has fewer than five '_'-separated parts. For example,
        /// "3_1_2_4_1" gives season 3, route 1, stage 2, scene 4 and part 1. Parts after the fifth
        /// are ignored.
        /// </summary>
        public PageInfo(string focusSceMasterId) {
            _focusSceMasterId = focusSceMasterId;

            if(!string.IsNullOrEmpty(_focusSceMasterId)) {
                string[] masterIdArr = _focusSceMasterId.Split('_');

                if(5 <= masterIdArr.Length) {
                    _focusSceSeasonIdNum = csAssistFunc.ToInt(masterIdArr[0]);
                    _focusSceRouteIdNum = csAssistFunc.ToInt(masterIdArr[1]);
                    _focusSceStageIdNum = csAssistFunc.ToInt(masterIdArr[2]);
                    _focusSceSceneIdNum = csAssistFunc.ToInt(masterIdArr[3]);
                    _focusScePartIdNum = csAssistFunc.ToInt(masterIdArr[4]);
                }
            }
        }

        private int _focusSceSeasonIdNum = -1;
        public int FocusSeasonIdNum {
            get { return _focusSceSeasonIdNum; }
        }

        private int _focusSceRouteIdNum = -1;
        public int FocusRouteIdNum {
            get { return _focusSceRouteIdNum; }
        }

        private int _focusSceStageIdNum = -1;
        public int FocusStageIdNum {
            get { return _focusSceStageIdNum; }
        }

        private int _focusSceSceneIdNum = -1;
        public int FocusSceneIdNum {
            get { return _focusSceSceneIdNum; }
        }

        private int _focusScePartIdNum = -1;
        public int FocusPartIdNum {
            get { return _focusScePartIdNum; }
        }

        private MoneySeasonData _focusSeasonData;
        public MoneySeasonData FocusSeasonData {
            get { return _focusSeasonData; }
            set { _focusSeasonData = value; }
        }

        private MoneyStageData _focusStageData;
        public MoneyStageData FocusStageData {
            get { return _focusStageData; }
            set { _focusStageData = value; }
        }

        private MoneySceneData _focusSceneData;
        public MoneySceneData FocusSceneData {
            get { return _focusSceneData; }
            set { _focusSceneData = value; }
        }
    }

    /// <summary>
    /// Replaced on each setData call, so the focus data objects below start out null for every
    /// build.
    /// </summary>
    private PageInfo _currentPageInfo;
    public PageInfo CurrentPageInfo { get { return _currentPageInfo; } }

    [SerializeField]
    private csStoryHPLabelCount _labelHPCount;

    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private UIWidget _widgetDescription;

    /// <summary>
    /// Shared by setData, which fills it, receiveData, which applies server progress to its scenes,
    /// and evShowPage, which builds the map from it.
    /// </summary>
    private List<MoneySeasonData> _seasonDataList = new List<MoneySeasonData>();
    /// <summary>
    /// Set only in evShowPage; ScrollToFocusStage reads it without a null check, so it must not run
    /// before a page has been shown.
    /// </summary>
    private csStoryMapMoneyFieldGenerator _rootSeasonGenerators = null;
    [SerializeField]
    private csRecommandCoinMoneyOnlyButton[] _recommandItemBuyBtns;

    protected override void Awake() {
        base.Awake();

        // Calling the handler once here arms the HP label with the current recovery time. The
        // subscription then re-arms it each time its countdown finishes.
        evFinishedHPCount();
        _labelHPCount.evFinishedCount += new csStoryHPLabelCount.FinishedCount(this.evFinishedHPCount);

        if(null != _recommandItemBuyBtns) {
            foreach(csRecommandCoinMoneyOnlyButton recommandItemBuyBtn in _recommandItemBuyBtns) {
                recommandItemBuyBtn.evFinishedBuyCoin += new csRecommandCoinPopup.FinishedBuyCoin(this.evRecommandItem);
            }
        }
    }

    /// <summary>
    /// Fades the description out once the map is dragged more than half a panel width to the left.
    /// With a 1000-wide panel the limit is x = -500. At x = -650, moveX is 150, which passes the
    /// 100 dead zone, so alpha = 1 - 0.15 * 4 = 0.4. At x = -800, moveX is 300, alpha = 1 - 1.2 =
    /// -0.2, and the clamp gives 0.
    /// </summary>
    private void Update() {
        float alpha = 1f;

        float posX = _scrollView.transform.localPosition.x;
        if(posX < (-_scrollView.panel.width * 0.5f)) {
            float moveX = Mathf.Abs(_scrollView.transform.localPosition.x + _scrollView.panel.width * 0.5f);

            if(100f < moveX) {
                alpha = Mathf.Clamp01(alpha - ((moveX / _scrollView.panel.width) * 4f));
            }
        }

        // Writing the alpha only when it changes avoids touching the widget every frame while the
        // map is still.
        if(_widgetDescription.alpha != alpha) {
            _widgetDescription.alpha = alpha;
        }
    }

    private void OnDestroy() {
        // Delegate removal compares target and method, so a new delegate instance still removes
        // the one added in Awake.
        _labelHPCount.evFinishedCount -= new csStoryHPLabelCount.FinishedCount(this.evFinishedHPCount);

        if(null != _recommandItemBuyBtns) {
            foreach(csRecommandCoinMoneyOnlyButton recommandItemBuyBtn in _recommandItemBuyBtns) {
                recommandItemBuyBtn.evFinishedBuyCoin -= new csRecommandCoinPopup.FinishedBuyCoin(this.evRecommandItem);
            }
        }
    }

    /// <summary>
    /// A null or empty jumpSceneId falls back to the scene master id of the current story.
    /// </summary>
    public void setData(string jumpSceneId) {
        if(string.IsNullOrEmpty(jumpSceneId)) {
            jumpSceneId = C.GM().GameInfo.CurrentStoryInfo.SceMasterId;
        }

        _currentPageInfo = new PageInfo(jumpSceneId);

        // The reply handler matches server progress against _seasonDataList, which the lines below
        // fill right after the request is sent.
        sendGetMapUserState();

        _seasonDataList.Clear();

        _seasonDataList = GM.StrMgr.SceRoute.getList(_currentPageInfo.FocusSeasonIdNum);

        // A season that is already flagged IsFocus wins. Only when none is flagged does the loop
        // pick the first season whose number equals the parsed season id.
        _currentPageInfo.FocusSeasonData = _seasonDataList.Find(x => x.IsFocus);

        foreach(MoneySeasonData s in _seasonDataList) {
            if(null == _currentPageInfo.FocusSeasonData) {
                if(s.SceSeasonNum == _currentPageInfo.FocusSeasonIdNum) {
                    s.IsFocus = true;
                    _currentPageInfo.FocusSeasonData = s;
                }
            }

            foreach(MoneyStageData st in s.StageDataList) {
                // The null checks keep only the first match for stage and scene. Stages must match
                // season, route and stage ids, and scenes must also match scene and part ids. With
                // unparsed ids of -1, nothing matches unless the data itself carries -1.
                if(null == _currentPageInfo.FocusStageData) {
                    if(st.SeasonIdNum == _currentPageInfo.FocusSeasonIdNum
                       && st.RouteIdNum == _currentPageInfo.FocusRouteIdNum
                       && st.StageIdNum == _currentPageInfo.FocusStageIdNum
                       ) {
                        st.IsFocus = true;
                        _currentPageInfo.FocusStageData = st;
                    }
                }

                foreach(MoneySceneData sc in st.SceneDataList) {
                    if(null == _currentPageInfo.FocusSceneData) {
                        if(sc.SeasonIdNum == _currentPageInfo.FocusSeasonIdNum
                           && sc.RouteIdNum == _currentPageInfo.FocusRouteIdNum
                           && sc.StageIdNum == _currentPageInfo.FocusStageIdNum
                           && sc.SceneIdNum == _currentPageInfo.FocusSceneIdNum
                           && sc.PartIdNum == _currentPageInfo.FocusPartIdNum
                           ) {
                            sc.IsFocus = true;
                            _currentPageInfo.FocusSceneData = sc;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Flattens every scene of every stage of every season into one new list, in season, then
    /// stage, then scene order. receiveData searches it by master id.
    /// </summary>
    private List<MoneySceneData> GetAllSceneList() {
        var result = new List<MoneySceneData>();
        foreach(var s in _seasonDataList) {
            foreach(var st in s.StageDataList) {
                result.AddRange(st.SceneDataList);
            }
        }

        return result;
    }

    public int GetFocusSeasonIdNum() { return _currentPageInfo.FocusSeasonIdNum; }
    public int GetFocusRouteIdNum() { return _currentPageInfo.FocusRouteIdNum; }
    public int GetFocusStageIdNum() { return _currentPageInfo.FocusStageIdNum; }

    public void OnClose() {
        C.GM().MoveSceneNoStack(csGameManager.SceneState.TOPPAGE, new csSceneSwapData());
    }

    /// <summary>
    /// The scene change is started from the fade-out callback, so it happens only after the fade
    /// completes.
    /// </summary>
    public void OnHeaderShop() {
        csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation animation) {
            csStoryMapMoneySwapData sd = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 4);
            C.GM().MoveScene(csGameManager.SceneState.SHOP, sd);
        });
    }

    /// <summary>
    /// On success, the HP label is restarted from the recovery time held in the game status. On
    /// failure, the player is sent to the shop with the same swap data as the header shop button.
    /// </summary>
    public void OnHeaderRepairHp() {
        GameHandlerMoney.repairHp(
            true,
            delegate() {
                // 成功
                this._labelHPCount.setTargetTime(C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime);
                this._labelHPCount.resetLabelStats();
            },
            delegate() {
                // 失敗
                csStoryMapMoneySwapData sd = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 4);
                C.GM().MoveScene(csGameManager.SceneState.SHOP, sd);
            }
        );
    }

    /// <summary>
    /// Runs after a coin purchase from one of the recommend buttons and reloads the story map scene
    /// with fresh swap data.
    /// </summary>
    private void evRecommandItem() {
        GM.MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
    }

    /// <summary>
    /// Returns false and builds nothing when no season data is loaded. Otherwise it generates the
    /// field from the first season only, passing the focus ids so the generator can mark the
    /// focused stage.
    /// </summary>
    public bool evShowPage() {
        if(_seasonDataList.Count <= 0) {
            return false;
        }

        MoneySeasonData rootSeason = _seasonDataList[0];

        _rootSeasonGenerators = csStoryMapMoneyFieldGenerator.GetGenerator(_scrollView.gameObject);
        _rootSeasonGenerators.MapPage = this;
        _rootSeasonGenerators.SeasonDataList = _seasonDataList;
        // These handlers are added on every call.
        _rootSeasonGenerators.evSeasonItemSelect += this.evSeasonItemSelect;
        _rootSeasonGenerators.evStageItemSelect += this.evStageItemSelect;

        // The field file name comes from the first season's number; for example, season 3 gives
        // "Episode3.zxt".
        string fname = "Episode" + rootSeason.SceSeasonNum + ".zxt";
        _rootSeasonGenerators.GenerateField(fname, rootSeason, GetFocusSeasonIdNum(), GetFocusRouteIdNum(), GetFocusStageIdNum());

        // The view is reset and clamped to the new content before ScrollToFocusStage applies its
        // relative move.
        _scrollView.ResetPosition();
        _scrollView.RestrictWithinBounds(true);

        ScrollToFocusStage();

        return true;
    }

    /// <summary>
    /// Moves the view by the negative of the focused stage item's absolute x, so that item lands at
    /// the view's origin. For example, an item at x = 1200 gives a move of -1200. The clamp
    /// afterwards keeps the view within the content, so stages near the edges stop short of the
    /// origin. Nothing happens when the generator has no focus stage item.
    /// </summary>
    public void ScrollToFocusStage() {
        csStoryMapMoneyStageItem focusStageItem = _rootSeasonGenerators.FocusStageItem;
        if(focusStageItem != null) {
            float moveX = -focusStageItem.AbsolutePosition().x;
            _scrollView.MoveRelative(new Vector3(moveX, 0f));
            _scrollView.RestrictWithinBounds(true);
        }
    }

    /// <summary>
    /// Only an unlocked stage with data opens the start-point popup. A locked stage or missing data
    /// is only logged.
    /// </summary>
    public void evStageItemSelect(csStoryMapMoneyStageItem item) {
        MoneyStageData data = item.CurrentData;

        if(null != data && !data.IsLock) {
            SelectStage(data);
        } else {
            MyDebug.Log("Lock Stage:" + (null != data ? data.StageID : string.Empty));
        }
    }

    public void evSeasonItemSelect(csStoryMapMoneySeasonItem item) {
        _scrollView.RestrictWithinBounds(true);
    }

    private void SelectStage(MoneyStageData data) {
        csStoryMapMoneySelectStartPointPopup.createInstanceFromPrefab(data);
    }

    private void evFinishedHPCount() {
        _labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
        _labelHPCount.resetLabelStats();
    }

    #region jso

    void sendGetMapUserState() {
        string[] param = new string[] {
        };

        C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.MyGetMapUserState, gameObject, receiveData);
    }

    /// <summary>
    /// Returns false only for a null or empty body. Any other body returns true, even when the
    /// result check fails and nothing is applied.
    /// </summary>
    public bool receiveData(csNetManager.Url_Type type, string jsonStr) {
        if(jsonStr == null || jsonStr.Equals(string.Empty)) { return false; }

        JSONObject jsonObj = new JSONObject(jsonStr);

        // 結果コード 어플리케이션 서버 에러코드 확인
        if(jsoUtil.jsoResultCheck(jsonObj)) {
            switch(type) {
            case csNetManager.Url_Type.MyGetMapUserState:
                csGameManager GM = C.GM();

                // 코인
                csGameManager.parsingCoin(jsonObj);

                // HP
                string hp = jsoUtil.jsoStringRead(jsonObj, "res_data", "hp");
                string ticket_update_time = jsoUtil.jsoStringRead(jsonObj, "res_data", "ticket_update_time");

                GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
                GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = ticket_update_time;

                // 현재 스토리
                string sce_status = jsoUtil.jsoStringRead(jsonObj, "res_data", "sce_status");

                // 위치
                string sce_master_id = jsoUtil.jsoStringRead(jsonObj, "res_data", "sce_master_id");
                string route_title = jsoUtil.jsoStringRead(jsonObj, "res_data", "route_title");
                string route_sub_title = jsoUtil.jsoStringRead(jsonObj, "res_data", "route_sub_title");
                string stage_title = jsoUtil.jsoStringRead(jsonObj, "res_data", "stage_title");
                string stage_sub_title = jsoUtil.jsoStringRead(jsonObj, "res_data", "stage_sub_title");
                string scene_title = jsoUtil.jsoStringRead(jsonObj, "res_data", "scene_title");
                string scene_sub_title = jsoUtil.jsoStringRead(jsonObj, "res_data", "scene_sub_title");
                int consumed_hp = jsoUtil.jsoIntRead(jsonObj, "res_data", "consumed_hp");

                string scene_thumbnail = jsoUtil.jsoStringRead(jsonObj, "res_data", "scene_thumbnail");
                string scene_thumbnail_url = jsoUtil.jsoStringRead(jsonObj, "res_data", "scene_thumbnail_url");
                int scene_thumbnail_ver = jsoUtil.jsoIntRead(jsonObj, "res_data", "scene_thumbnail_ver");

                GM.GameInfo.CurrentStoryInfo.setSceneMasterId(sce_master_id);
                GM.GameInfo.CurrentStoryInfo.RouteTitle = route_title;
                GM.GameInfo.CurrentStoryInfo.RouteSubTitle = route_sub_title;
                GM.GameInfo.CurrentStoryInfo.StageTitle = stage_title;
                GM.GameInfo.CurrentStoryInfo.StageSubTitle = stage_sub_title;
                GM.GameInfo.CurrentStoryInfo.SceneTitle = scene_title;
                GM.GameInfo.CurrentStoryInfo.SceneSubTitle = scene_sub_title;
                GM.GameInfo.CurrentStoryInfo.NeedHPTicket = consumed_hp;
                GM.GameInfo.CurrentStoryInfo.SceneThumbnail = scene_thumbnail;
                GM.GameInfo.CurrentStoryInfo.SceneThumbnailUrl = scene_thumbnail_url;
                GM.GameInfo.CurrentStoryInfo.SceneThumbnailVer = scene_thumbnail_ver;

                var storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
                storyInfo.setNoMapStatusData(sce_status);

                // Map 진행 상황
                bool firstTime = jsoUtil.jsoStringRead(jsonObj, "res_data", "map_first_time").Equals("Y");

                List<MoneySceneData> allSceneList = GetAllSceneList();

                int map_user_list_cnt = jsoUtil.jsoIntRead(jsonObj, "res_data", "map_user_list_cnt");
                // Each progress entry is applied to the scene with the same master id. Entries
                // whose id is not in the loaded map are skipped.
                for (int i = 0; i < map_user_list_cnt; i++) {
                    string _sceMasterId = jsoUtil.jsoStringRead(jsonObj, "res_data", "map_user_list", i, "sce_master_id");
                    var _sceneData = allSceneList.Find(x => x.sceMasterId.Equals(_sceMasterId));
                    if (_sceneData == null) {
                        continue;
                    }

                    string _nextSceMasterId = jsoUtil.jsoStringRead(jsonObj, "res_data", "map_user_list", i, "next_sce_master_id");
                    string _sceneThumbnail = jsoUtil.jsoStringRead(jsonObj, "res_data", "map_user_list", i, "scene_thumbnail");
                    string _sceneThumbnailUrl = jsoUtil.jsoStringRead(jsonObj, "res_data", "map_user_list", i, "scene_thumbnail_url");
                    int _sceneThumbnailVer = jsoUtil.jsoIntRead(jsonObj, "res_data", "map_user_list", i, "scene_thumbnail_ver");
                    string _clearFlag = jsoUtil.jsoStringRead(jsonObj, "res_data", "map_user_list", i, "clear_flag");
                    int _consumedHp = jsoUtil.jsoIntRead(jsonObj, "res_data", "map_user_list", i, "consumed_hp");
                    _sceneData.SetUserData(_nextSceMasterId, _sceneThumbnail, _sceneThumbnailUrl, _sceneThumbnailVer, _clearFlag, _consumedHp);
                }

                // Runs after every scene has received its user data. Each season's stages are
                // reset before the season itself.
                foreach(var season in _seasonDataList) {
                    foreach(var stage in season.StageDataList) {
                        stage.ResetClearFlag();
                        stage.ResetNewFlag();
                        stage.ResetLockFlag();
                    }

                    season.ResetClearFlag();
                    season.ResetNewFlag();
                    season.ResetLockFlag();
                }

                // The map is drawn only here, after the server state has been applied, so the
                // first view already shows the progress.
                evShowPage();

                if(firstTime) {
                    csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.MapFirstTime, Application.loadedLevelName);
                }
                break;
            }
        }

        return true;
    }
    #endregion // jso
}
