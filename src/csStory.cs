/*
 * Plays a story scene row by row, using the nested RowData class as a cursor over SceneData rows.
 * Update decides each frame whether to advance; advancing runs updateToStory and
 * UpdateToStoryCoroutine, which read the next row, apply data-only and super-skip rows, then call
 * playText. playText arms the PLAY_PHASE machine that drawSetting steps through over later frames
 * to load, draw, sound and release each row. Flags like _isPlayText, _isDrawing and _isFadeNow
 * make checkUpdateEnable block advancing while work runs. A QUIT page sends a server end request
 * whose reply leads to ticket spending, the next scene, a result scene or home.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
/// <summary>
/// Derives from csSceneBase, which supplies GM and ObjectPage; each OnMove* helper calls saveData
/// before changing scene, so leaving through them either stores or clears the save point.
/// </summary>
public class csStory : csSceneBase {

    /// <summary>
    /// Keys handed to the resource load manager and echoed back to evFinishedLoadRes, which
    /// switches on them to tell a row's first load, the preload of the next row and the doubt-fail
    /// portrait load apart.
    /// </summary>
    private const string kKEY_RES_LOAD_FIRSTTIME = "storyFirst";
    private const string kKEY_RES_LOAD_UPDATE = "storyUpdate";
    /// <summary>
    /// Used by RowData.setAddDataForDoubtFailData; when a load with this key finishes,
    /// evFinishedLoadRes calls evReadyDoubtFailMessage.
    /// </summary>
    public const string kKEY_RES_LOAD_DOUBTS = "storyDoubts";

    /// <summary>
    /// May be left unassigned; loadStory then instantiates the LoadStory prefab and initialises it
    /// with the current story data and this scene.
    /// </summary>
    [SerializeField]
    private csReloadStoryManager _reloadStory;
    /// <summary>
    /// Destroyed once evCompleteLoad runs after a reload, followed by an advance one frame later.
    /// </summary>
    [SerializeField]
    private csReadyStoryMoneyPage _moneyReload;
    /// <summary>
    /// If unassigned, startResourcesDownloadStart adds one at runtime; the FINISH branch and
    /// OnDestroy stop all downloads and drop the reference.
    /// </summary>
    [SerializeField]
    private csDownloadManager _downloadManager;

    /// <summary>
    /// Filled in Awake from csStorySwapData; _listStoryData and _selectData are the row and
    /// selection lists taken from _storyDatas, and OnDestroy nulls _storyDatas and clears the data
    /// manager.
    /// </summary>
    private csStoryDatas _storyDatas;
    private List<SceneData> _listStoryData;
    private List<SelectData> _selectData;
    private csStoryDataManager _storyDataManager;
    private csStoryResourceLoadManager _resourceLoadmanager;
    /// <summary>
    /// Chooses the bottom message in showBottomMessage, the exit route in OnMoveToHome and which
    /// end request the FINISH branch sends.
    /// </summary>
    private StoryType _storyType;

    /// <summary>
    /// Set by loadStory and cleared by the completion callbacks; it stops a second reload from
    /// starting and makes checkUpdateEnable refuse to advance in the meantime.
    /// </summary>
    private bool _isStoryReloading;
    /// <summary>
    /// True from playText until drawSetting reaches RELEASE_RES_WAIT (or STEP_04_END in loop mode);
    /// while true, Update calls drawSetting every frame instead of running its advance logic.
    /// </summary>
    private bool _isPlayText;
    /// <summary>
    /// Local skip toggle flipped from the debug GUI or OnSwitchSkip; together with
    /// GM.GameInfo.SkipON it makes Update advance on every enabled frame and push the typewriter
    /// on. A QUIT page clears it.
    /// </summary>
    private bool _isSkipToSel;
    /// <summary>
    /// Super skip reads rows in UpdateToStorySetDatas without drawing them until an interactive
    /// page or a target idx is reached.
    /// </summary>
    private bool _isSuperSkip;
    /// <summary>
    /// Set when the next row's animation needs a pre-capture; UpdateToStoryCoroutine waits frame by
    /// frame until evFinishedCapture clears it.
    /// </summary>
    private bool _isCaptureNow;
    /// <summary>
    /// Set whenever a story animation or fade starts and cleared only by evFinishedAnimation; while
    /// true drawSetting stays in STEP_02_WAIT_CAM and advancing is blocked.
    /// </summary>
    private bool _isFadeNow;
    /// <summary>
    /// Marks that the row's camera work was already applied in STEP_01 (zero-duration cameras), so
    /// STEP_03 does not apply it again.
    /// </summary>
    private bool _isDidCam;
    /// <summary>
    /// Cleared in evReadyDoubtFailMessage; while true it blocks advancing, and evCameraWorkEnd
    /// forwards camera ends to the doubt controller.
    /// </summary>
    private bool _isDoubtEffectNow;
    /// <summary>
    /// boolAutoPlayOn mirrors the user setting; boolAutoPlay is the live state, which setAutoPlay
    /// can switch off temporarily only while the setting is on.
    /// </summary>
    private bool boolAutoPlay;
    private bool boolAutoPlayOn;
    /// <summary>
    /// Public one-shot request: Update consumes it on the next enabled frame and advances without
    /// any delay.
    /// </summary>
    public bool boolOnetimeAutoPlay;
    /// <summary>
    /// True from the moment an auto-advance delay coroutine is started until updateToStoryForWait
    /// or updateToStory consumes it; it keeps a second timer from being stacked on the first.
    /// </summary>
    private bool _waitAutoDelay;
    private PLAY_PHASE _playPhase;
    /// <summary>
    /// Set by updateAutoToStoryDelay when its wait has elapsed; updateToStoryForWait polls it each
    /// frame.
    /// </summary>
    private bool _isAutoDelayUpdateReady;
    /// <summary>
    /// Whether the scene was entered with an HP ticket; chooses the bottom message shown on start
    /// and after a reload.
    /// </summary>
    private bool _isUsedTicket;
    /// <summary>
    /// HP spent to enter; showBottomMessage divides it by 100 for the side-story message.
    /// </summary>
    private int _usedHp;
    private bool _isFromStoryMap;
    /// <summary>
    /// Counts released rows; see RELEASE_RES in drawSetting for the collection on every sixth row.
    /// </summary>
    private byte _rowCntGCCollection;
    /// <summary>
    /// _playingTime at the moment the current row started drawing; isPassedDelayTime measures the
    /// row delay from here.
    /// </summary>
    private float _drawTime;
    private csStoryBgmManager _bgmManager;

    /// <summary>
    /// Their draw calls are rebuilt after STEP_01 and STEP_03 draw a row.
    /// </summary>
    [SerializeField]
    private UIPanel[] _panels;
    [SerializeField]
    private csSelectObj _selectObj;
    [SerializeField]
    private csStoryAnimation _storyAni;
    [SerializeField]
    private csStoryDraw _draw;
    [SerializeField]
    private csStoryUserStatusView _userStatusView;
    [SerializeField]
    private csStoryCameraWork _cameraWork;
    [SerializeField]
    private csStoryDoubtPhaseController _doubtPhaseController;
    [SerializeField]
    private csStoryMenuBase _optionMenu;
    /// <summary>
    /// Assigned only by useTicketMoney; the free-charge callbacks in the other ticket flows close
    /// it when it is still set.
    /// </summary>
    private csHpChargePopupBase _chargePopup;
    [SerializeField]
    private SelectiveBlurEffect _blurEf;

    /// <summary>
    /// Debug lists; while either is non-null checkPopupShowing reports a popup and all advancing
    /// stops.
    /// </summary>
    private csStoryResourceList _storyResourceList;
    private csStorySioriList _storySioriList;
    /// <summary>
    /// Set at Start; FINISH reports _playingTime minus this value when play-time tracking is on.
    /// </summary>
    private float _testPlayTime;
    public GameObject _debugMenu;
    public UIInput _inputDebugJump;
    /// <summary>
    /// True from a row's first load until the preload of the following row finishes (or at once for
    /// non-PLAY pages); while true updateToStory refuses to advance and Update only pushes the
    /// typewriter.
    /// </summary>
    private bool _isDrawing;
    /// <summary>
    /// Guards against starting a second preload while one is in flight.
    /// </summary>
    private bool _isResourcesLoading;
    /// <summary>
    /// Set when the next row's sprites were preloaded; playText then skips LOAD_RES and starts at
    /// STEP_01_PLAY_01.
    /// </summary>
    private bool _isFinishedNextResLoad;
    /// <summary>
    /// Advances only on frames where checkUpdateActionEnable allows actions, so time spent behind
    /// popups, menus or loading does not count.
    /// </summary>
    private float _playingTime;
    private PLAY_PHASE debugphase;

    /// <summary>
    /// Created by the static factory at field initialisation, before Awake; it holds the resume
    /// point and selections and is saved when the app pauses.
    /// </summary>
    private csStorySaveManager _saveManager = csStorySaveManager.createSaveManager();
    /// <summary>
    /// Single cursor instance reused for the whole scene; Awake gives it a back-reference to this
    /// scene.
    /// </summary>
    private RowData _rowData = new RowData();
    /// <summary>
    /// Set by setJumpPage from the row's page and read by UpdateToStorySetDatas to decide whether
    /// to play text, wait on a doubt, or finish.
    /// </summary>
    private PlayType _playType = PlayType.PLAY;
    private DoubtResult _doubtResult = DoubtResult.Failed;
    /// <summary>
    /// -1 means no target; set by evSuperJumpToIdx from the resource list. _superSkipTargetIdx2 is
    /// the target typed into the debug jump field.
    /// </summary>
    private int _superSkipTargetIdx = -1;
    private int _superSkipTargetIdx2 = -1;
    /// <summary>
    /// Threshold that _rowCntGCCollection must exceed before a collection is requested.
    /// </summary>
    private byte _rowCntGCCollectionTrigger = 5;
    /// <summary>
    /// Two characters cut from the scene master id in receiveEndSceneProcMoney and passed to the HP
    /// charge popup in useTicketMoney.
    /// </summary>
    private string _oldSceneNum = string.Empty;
    /// <summary>
    /// Reused list holding the sprites of the row being loaded; LOAD_RES and the preload in Update
    /// refill it, and RELEASE_RES passes it to the load manager.
    /// </summary>
    private List<SceneData.SpriteData> _listCurrentRowSpriteData = new List<SceneData.SpriteData>();
    /// <summary>
    /// Row idx values in visiting order, each added once; OnRewindOneRow walks back through it.
    /// </summary>
    private List<int> _debugIdxHistory = new List<int>();
    /// <summary>
    /// Snapshots of each visited row, one per idx, collected by RowData when C.IsDebugRewind is on.
    /// </summary>
    public List<RowData> _debugRowList = new List<RowData>();

    public csStorySaveManager SaveMgr {
        get {
            return _saveManager;
        }
    }

    /// <summary>
    /// Returns null when the save manager is not of type T, because the cast uses as.
    /// </summary>
    public T GetSaveManager<T>() where T : class {
        return _saveManager as T;
    }

    public T GetStoryDatas<T>() where T : class {
        return _storyDatas as T;
    }

    public List<SceneData> ListStoryData {
        get {
            return _listStoryData;
        }
    }

    public List<SelectData> ListSelectData {
        get {
            return _selectData;
        }
    }

    public csStoryDataManager DataManager {
        get {
            return _storyDataManager;
        }
    }

    public csStoryResourceLoadManager ResourceLoadManager {
        get {
            return _resourceLoadmanager;
        }
    }

    public StoryType StorySceneType {
        get {
            return _storyType;
        }
    }

    public RowData Row {
        get {
            return _rowData;
        }
    }

    /// <summary>
    /// True when either the local skip toggle or the global skip setting is on.
    /// </summary>
    public bool IsSkip {
        get {
            return _isSkipToSel || GM.GameInfo.SkipON;
        }
    }

    public bool isFadeNow {
        get {
            return _isFadeNow;
        }
    }

    public bool isSelectNow {
        get {
            return _selectObj.IsWaitForSelect;
        }
    }

    public bool isDoubtEffectNow {
        get {
            return _isDoubtEffectNow;
        }
    }

    public bool BoolAutoPlayOn {
        get {
            return boolAutoPlayOn;
        }
    }

    /// <summary>
    /// Row.Delay is -1 when a row has no delay. Example: a row drawn at _playingTime 10 with Delay
    /// 2 becomes true at 12; with Delay -1 it is already true at 10.
    /// </summary>
    public bool isPassedDelayTime {
        get {
            return _playingTime >= _drawTime + Row.Delay;
        }
    }

    /// <summary>
    /// Turning the setting on or off also sets the live auto-play state; repeated calls with the
    /// same value do nothing, so a temporary pause made through setAutoPlay survives them.
    /// </summary>
    public void setSettingAutoPlay( bool flag ) {
        if( boolAutoPlayOn != flag ) {
            boolAutoPlayOn = boolAutoPlay = flag;
        }
    }

    /// <summary>
    /// Ignored while the setting is off, so it can only pause or resume auto-play the user has
    /// enabled.
    /// </summary>
    public void setAutoPlay( bool flag ) {
        if( boolAutoPlayOn ) {
            boolAutoPlay = flag;
        }
    }

    /// <summary>
    /// Maps the fast or slow choice to 35 or 20 before handing it to the draw component.
    /// </summary>
    public void setSettingMessageSpeed( bool isFast ) {
        int speed = 0;
        if( isFast ) {
            speed = 35;
        }
        else {
            speed = 20;
        }
        setSettingMessageSpeed( speed );
    }

    public void setSettingMessageSpeed( int speed ) {
        _draw.setMessageSpeed( speed );
    }

    /// <summary>
    /// False when the draw component has no blur manager.
    /// </summary>
    public bool IsBlurAnimationNow {
        get {
            if( _draw.BlurMgr != null ) {
                return _draw.BlurMgr.IsAnimationNow;
            }
            return false;
        }
    }

    public csStoryAnimation StoryAni {
        get {
            return _storyAni;
        }
    }

    public csStoryDraw Draw {
        get {
            return _draw;
        }
    }

    public csStoryUserStatusView UserStatusView {
        get {
            return _userStatusView;
        }
    }

    public csStoryCameraWork CameraWork {
        get {
            return _cameraWork;
        }
    }

    public csStoryDoubtPhaseController DoubtPhaseController {
        get {
            return _doubtPhaseController;
        }
    }

    public csStoryMenuBase OptionMenu {
        get {
            return _optionMenu;
        }
    }

    /// <summary>
    /// Takes the story data from the swap data prepared by the previous scene, wires this scene to
    /// its draw, animation, camera, doubt and option components, and makes sure a resource load
    /// manager exists, all before Start reads any of it.
    /// </summary>
    protected override void Awake() {
        base.Awake();
        // Without the game manager nothing below is initialised.
        if( GM == null ) {
            return;
        }

        csStorySwapData swapData = GM.CheckSwapData<csStorySwapData>();
        if( swapData != null ) {
            _storyDatas = swapData.StoryData;
            _listStoryData = _storyDatas.getDataList();
            _selectData = _storyDatas.getSelectList();
            _storyDataManager = swapData.StoryDataManager;
            _storyType = (StoryType)swapData.SceneInitType;
            _isUsedTicket = swapData.IsUsedHPTicket;
            _isFromStoryMap = swapData.isFromStoryMap;
            _usedHp = swapData.usedHp;

            // On the user's first play, one configured scene id suppresses the ticket message and
            // another shows it unconditionally when the coin tutorial can be prepared; otherwise
            // the message follows whether a ticket was used.
            bool isShowMessage = true;
            if( GM.GameInfo.UserInfo.IsFirstTimePlay ) {
                string dontShowSceId = GM.StrMgr.KeyItems.getString( "dont_show_useticket_msg_sceid" );
                if( dontShowSceId.Equals( _storyDatas.SceneMasterId ) ) {
                    isShowMessage = false;
                }
                string needShowSceId = GM.StrMgr.KeyItems.getString( "need_show_useticket_msg_sceid" );
                if( needShowSceId.Equals( _storyDatas.SceneMasterId ) && csTutorialManager.PrepareCheckTutorial( csTutorialMasterInfo.StartType.UseCoin, _storyDatas.SceneMasterId ) ) {
                    showBottomMessage( true );
                    isShowMessage = false;
                }
            }
            if( isShowMessage ) {
                showBottomMessage( _isUsedTicket );
            }
        }

        // Initialised first; the camera work below is then handed the draw component's TalkChars.
        _draw.Init( _storyDataManager );
        _bgmManager = gameObject.GetComponent<csStoryBgmManager>();

        // Animation events drive _isCaptureNow, _isFadeNow and draw resets; OnDestroy removes
        // these same handlers.
        _storyAni.evFinishedCapture += evFinishedCapture;
        _storyAni.evFinishedAnimation += evFinishedAnimation;
        _storyAni.evNeedReset += evNeedResetStoryDraw;

        _cameraWork.TalkChars = _draw.TalkChars;
        _cameraWork.evCameraWorkEnd += evCameraWorkEnd;
        _doubtPhaseController.evDoubtEnd += evDoubtEnd;

        // When the scene has an object page, its status view replaces any serialized one and
        // supplies the option menu whose events are hooked here.
        if( ObjectPage != null ) {
            _userStatusView = ObjectPage.GetComponent<csStoryUserStatusView>();
            _userStatusView.Story = this;
            _optionMenu = _userStatusView.OptionMenu;
            if( _optionMenu != null ) {
                _optionMenu.evOptionHistory += evOptionHistory;
                _optionMenu.evOptionAbort += evOptionAbort;
                _optionMenu.evOptionSliderValueChanged += evOptionSliderValueChanged;
                _optionMenu.evOptionToggleValueChanged += evOptionToggleValueChanged;
                _optionMenu.evOptionToggleValueChangedWithOption += evChangedOption;
            }
        }

        // Creates the load manager on the first Awake.
        if( _resourceLoadmanager == null ) {
            initResourceLoadManager();
        }

        // The back-reference lets RowData call evReadyDoubtFailMessage and the load manager from
        // setAddDataForDoubtFailData.
        _rowData.Story = this;
        _playingTime = 0.0f;
        csGameManager.checkAdfuriAndReload();
    }

    /// <summary>
    /// Adds the load manager once, subscribes evFinishedLoadRes, then initialises it with the story
    /// data manager.
    /// </summary>
    private void initResourceLoadManager() {
        if( _resourceLoadmanager == null ) {
            _resourceLoadmanager = gameObject.AddComponent<csStoryResourceLoadManager>();
            _resourceLoadmanager.evFinished += evFinishedLoadRes;
            _resourceLoadmanager.Init( _storyDataManager );
        }
    }

    /// <summary>
    /// Rewinds the cursor to before the first row, loads all animations the scenario names, starts
    /// the blur pulse, schedules the background download and starts playback, waiting for a tap
    /// first when a loading page is still on screen.
    /// </summary>
    protected override void Start() {
        base.Start();

        setSettingAutoPlay( GM.GameInfo.AutoPlay );
        _saveManager.SceneMasterId = _storyDatas.SceneMasterId;
        _isPlayText = false;
        _draw.updatePositions( _storyDatas.ListUsedPosKey );
        // setFirstRow leaves the cursor at index -1; setPage with page NONE takes the default
        // branch and advances it to 0, so the first advance reads row 0.
        _rowData.setFirstRow( _listStoryData );
        _debugIdxHistory.Clear();
        setPage();
        // GetAnimations collects every distinct animation name in the row list, or null when there
        // are none.
        _storyAni.loadAnimations( Row.GetAnimations() );
        _isFinishedNextResLoad = false;

        // iTween tweens a value from 0 to 3 over one second, ping-ponging without end, and calls
        // updateVal on each update, so the blur power swings between 0 and 3.
        Hashtable hash = new Hashtable();
        hash.Add( "from", 0.0f );
        hash.Add( "to", 3.0f );
        hash.Add( "time", 1.0f );
        hash.Add( "onupdate", "updateVal" );
        hash.Add( "easetype", "linear" );
        hash.Add( "looptype", iTween.LoopType.pingPong );
        iTween.ValueTo( gameObject, hash );

        if( C.IsTestPlayTimeTracking ) {
            _testPlayTime = _playingTime;
        }

        // Debug only: lists every resource the data manager failed to load, then clears that list.
        if( C.IsShowStoryDataManagerDebugLog ) {
            if( _storyDataManager.listFailLoadList.Count > 0 ) {
                string text = string.Empty;
                foreach( string failName in _storyDataManager.listFailLoadList ) {
                    text = text + failName + "\n";
                }
                csPopup.showPopupLScroll( ePOPUP_TYPE.OK, "NOT FOUND RESOURCES LIST", text );
            }
            _storyDataManager.listFailLoadList.Clear();
        }

        _userStatusView.resetTitles();
        // Texture downloads for later rows start three seconds after Start.
        StartCoroutine( resourceDownloadDelay() );

        csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.Story, _storyDatas.SceneMasterId );

        // If the loading page is still present, playback waits for its tap callback.
        csLoadStoryThiefTitleLoadingPage loadingPage = FindObjectOfType<csLoadStoryThiefTitleLoadingPage>();
        if( loadingPage != null ) {
            loadingPage.showTapNextImage( () => {
                onupdateFromStart();
            } );
        }
        else {
            onupdateFromStart();
        }
    }

    /// <summary>
    /// Starts the first advance and the progress bar together.
    /// </summary>
    private void onupdateFromStart() {
        StartCoroutine( onUpdateToStoryFromStartFunc() );
        UserStatusView.PlayProgressBar();
    }

    /// <summary>
    /// When actions are blocked it waits a single frame and then calls OnUpdateToStory anyway;
    /// updateToStory itself repeats the full checks.
    /// </summary>
    private IEnumerator onUpdateToStoryFromStartFunc() {
        if( ! checkUpdateActionEnable() ) {
            yield return null;
        }
        OnUpdateToStory();
    }

    /// <summary>
    /// Configures the download manager with DownloadMaxCount 1, IsDownloadOnly and IsRetryMode on
    /// and IsSameFileOK off, then queues each image from getAfterDownloadList at screen size.
    /// </summary>
    private void startResourcesDownloadStart() {
        if( _downloadManager == null ) {
            _downloadManager = gameObject.AddComponent<csDownloadManager>();
            _downloadManager.DownloadMaxCount = 1;
            _downloadManager.IsDownloadOnly = true;
            _downloadManager.IsSameFileOK = false;
            _downloadManager.IsRetryMode = true;
        }

        List<csStoryImageInfo> list = _storyDatas.getAfterDownloadList();
        foreach( csStoryImageInfo info in list ) {
            _downloadManager.addDownloadStoryTexture( info.Url, info.Path, info.FilenameWithEx, info.Version, (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, gameObject, null );
        }
    }

    /// <summary>
    /// Called by name from the iTween value tween set up in Start.
    /// </summary>
    public void updateVal( float val ) {
        _blurEf.blurPower = val;
    }

    /// <summary>
    /// Removes the handlers added in Awake and initResourceLoadManager, stops downloads, then drops
    /// the story data; the data manager is cleared before its reference is dropped.
    /// </summary>
    private void OnDestroy() {
        if( _cameraWork != null ) {
            _cameraWork.evCameraWorkEnd -= evCameraWorkEnd;
        }
        if( _resourceLoadmanager != null ) {
            _resourceLoadmanager.evFinished -= evFinishedLoadRes;
        }
        if( _downloadManager != null ) {
            _downloadManager.stopAllDownload();
            _downloadManager = null;
        }
        if( _optionMenu != null ) {
            _optionMenu.evOptionSliderValueChanged -= evOptionSliderValueChanged;
            _optionMenu.evOptionToggleValueChanged -= evOptionToggleValueChanged;
            _optionMenu.evOptionToggleValueChangedWithOption -= evChangedOption;
        }
        if( _storyAni != null ) {
            _storyAni.evFinishedCapture -= evFinishedCapture;
            _storyAni.evFinishedAnimation -= evFinishedAnimation;
            _storyAni.evNeedReset -= evNeedResetStoryDraw;
        }

        _storyDatas = null;
        _storyDataManager.clearData();
        _storyDataManager = null;
    }

    /// <summary>
    /// Saves the resume point when the application goes to the background.
    /// </summary>
    private void OnApplicationPause( bool pauseStatus ) {
        if( pauseStatus ) {
            _saveManager.save();
        }
    }

    /// <summary>
    /// Debug overlay: shows play time and phase, and stacks control buttons 70 pixels apart (a 50
    /// px button plus a 20 px gap) near the right edge.
    /// </summary>
    private void OnGUI() {
        if( ! GM.bDebugMode ) {
            return;
        }

        float screenWidth = Screen.width;
        float buttonSize = 50.0f;
        float space = 20.0f;
        float x = screenWidth - 80.0f;
        float y = buttonSize;

        GUI.Label( new Rect( screenWidth - 50.0f, 0.0f, 50.0f, 25.0f ), _playingTime.ToString( "N1" ) + "s" );
        GUI.Label( new Rect( screenWidth - 150.0f, 25.0f, 150.0f, 50.0f ), _playPhase.ToString() );

        if( GUI.Button( new Rect( x, y, buttonSize, buttonSize ), _isSkipToSel ? "SKIPON" : "SKIPOFF" ) ) {
            _isSkipToSel = ! _isSkipToSel;
        }
        y += buttonSize + space;

        // Only switches super skip on; UpdateToStorySetDatas turns it off again.
        if( GUI.Button( new Rect( x, y, buttonSize, buttonSize ), "SUPERSKIP" ) && ! _isSuperSkip ) {
            _isSuperSkip = true;
        }
        y += buttonSize + space;

        // Clears the preload flags before reloading so the reloaded scene starts with a fresh
        // first load.
        if( GUI.Button( new Rect( x, y, buttonSize, buttonSize ), "RELOAD" ) ) {
            _debugRowList.Clear();
            _isResourcesLoading = false;
            _isFinishedNextResLoad = false;
            loadStoryNextScene();
        }
        y += buttonSize + space;

        if( GUI.Button( new Rect( x, y, buttonSize, buttonSize ), "JUMP" ) ) {
            csStoryDebugRewindPopup.show();
        }
        y += buttonSize + space;

        if( GUI.Button( new Rect( x, y, buttonSize, buttonSize ), "EXIT" ) ) {
            GM.MoveSceneNoStack( csGameManager.SceneState.TOPPAGE, new csSceneSwapData() );
        }
    }

    /// <summary>
    /// Copies a saved row snapshot into the cursor, drops any preload state and advances.
    /// </summary>
    public void testJumpAtRowData( RowData row ) {
        Row.setCurrentDataFromRowData( row );
        _isResourcesLoading = false;
        _isFinishedNextResLoad = false;
        OnUpdateToStory();
    }

    public bool IsDrawing {
        get {
            return _isDrawing;
        }
    }

    /// <summary>
    /// Per-frame driver. While a row is being played it only steps drawSetting; otherwise it
    /// preloads the next row, then picks one way to advance in priority order: loop animation,
    /// super skip, skip, one-time auto, user auto-play, then the row's own control type, with the
    /// space key as a last manual advance.
    /// </summary>
    protected override void Update() {
        base.Update();

        // Play time accumulates only while no popup, option menu, SioriMenu or load blocks
        // actions.
        if( checkUpdateActionEnable() ) {
            _playingTime += Time.deltaTime;
        }

        if( _isPlayText ) {
            drawSetting();
        }
        else {
            // Preloading begins only once typing is done and nothing blocks advancing.
            bool isEnable = checkUpdateEnable() && Draw.isTypeEffectDone();
            if( _isDrawing && isEnable && ! _isResourcesLoading ) {
                // When user auto-play is on and the row is not auto-controlled, the auto timer is
                // started now so its delay runs while the next row loads.
                if( boolAutoPlay && ! _waitAutoDelay && ! Row.IsControllTypeAuto && ! _storyAni.currentSTAniInfo.isAnotherMode ) {
                    if( C.IsShowStoryDebugLog ) {
                        MyDebug.Log( "is auto play. && start auto play timer ." );
                    }
                    upateAutoToStory();
                }

                _isFinishedNextResLoad = false;
                _isResourcesLoading = true;
                // For a PLAY page the current and next rows' sprites are gathered and loaded;
                // evFinishedLoadRes with the update key then clears _isDrawing and the loading
                // flag.
                if( Row.Page == PageType.PLAY ) {
                    Row.setNextRowResources( _listCurrentRowSpriteData );
                    _resourceLoadmanager.startLoadFromStory( _listCurrentRowSpriteData, kKEY_RES_LOAD_UPDATE );
                }
                else {
                    _isResourcesLoading = false;
                    _isFinishedNextResLoad = false;
                    _isDrawing = false;
                }
            }
        }

        // Until the preload finishes nothing below runs; during any skip mode the typewriter is
        // pushed on each frame.
        if( _isDrawing ) {
            if( _isSuperSkip || _isSkipToSel || GM.GameInfo.SkipON ) {
                _draw.checkTypeEffect();
            }
            return;
        }

        if( ! checkUpdateEnable() ) {
            return;
        }

        if( _storyAni.currentSTAniInfo.isAnotherModeLoop ) {
            skipProc();
        }
        else if( _isSuperSkip ) {
            skipProc();
        }
        else if( _isSkipToSel || GM.GameInfo.SkipON ) {
            skipProc();
        }
        else if( boolOnetimeAutoPlay ) {
            boolOnetimeAutoPlay = false;
            updateAutoSkip( -1.0f );
        }
        else if( boolAutoPlay && _draw.isTypeEffectDone() && ! Row.IsControllTypeAuto && ! _storyAni.currentSTAniInfo.isAnotherMode ) {
            if( _waitAutoDelay ) {
                updateToStoryForWait();
            }
            else {
                upateAutoToStory();
            }
        }
        else {
            // Row-driven auto advance. The 0.5 second waits apply only when the row has no Delay
            // of its own, because updateAutoToStoryDelay prefers Row.Delay when it is 0 or more.
            switch( Row.ControllType ) {
            case ControllType.AUTOPLAY:
            case ControllType.AUTOPLAY_DISABLE_TOUCH:
            case ControllType.ADD_MESSAGE_DOUBT_FAIL:
                // In label-hidden animation mode the row advances when the animation allows the
                // next row, without waiting for typing.
                if( _storyAni.isDontShowLabelMode( Row.AnimationStr ) ) {
                    if( _storyAni.isEnableAnotherStoryModeNextRowData() ) {
                        updateAutoSkip( 0.5f );
                    }
                }
                else if( _draw.isTypeEffectDone() ) {
                    if( _waitAutoDelay ) {
                        updateToStoryForWait();
                    }
                    else {
                        updateAutoSkip( 0.5f );
                    }
                }
                break;
            case ControllType.WAIT_CAM_AUTOPLAY:
                // Waits until the camera stops; a looping camera never satisfies this check.
                if( ! _cameraWork.IsAnimating && _cameraWork.CamInfo.LoopType == iTween.LoopType.none ) {
                    if( _waitAutoDelay ) {
                        updateToStoryForWait();
                    }
                    else {
                        updateAutoSkip( 0.5f );
                    }
                }
                break;
            // Same camera wait, but -1 makes the delay coroutine drop the row delay and finish
            // immediately.
            case ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
                if( ! _cameraWork.IsAnimating && _cameraWork.CamInfo.LoopType == iTween.LoopType.none ) {
                    if( _waitAutoDelay ) {
                        updateToStoryForWait();
                    }
                    else {
                        updateAutoSkip( -1.0f );
                    }
                }
                break;
            // Waits until the sprite slot named by the control type stops animating.
            case ControllType.WAIT_IMG1_AUTOPLAY:
            case ControllType.WAIT_IMG2_AUTOPLAY:
            case ControllType.WAIT_IMG3_AUTOPLAY:
            case ControllType.WAIT_IMG4_AUTOPLAY:
            case ControllType.WAIT_IMG5_AUTOPLAY:
            case ControllType.WAIT_IMG6_AUTOPLAY:
            case ControllType.WAIT_IMG7_AUTOPLAY:
            case ControllType.WAIT_EF_BG1_AUTOPLAY:
            case ControllType.WAIT_EF_BG2_AUTOPLAY:
            case ControllType.WAIT_EF_CG1_AUTOPLAY:
            case ControllType.WAIT_EF_CG2_AUTOPLAY:
            case ControllType.WAIT_EF_CG3_AUTOPLAY:
            case ControllType.WAIT_EF_CG4_AUTOPLAY:
            case ControllType.WAIT_EF_F1_AUTOPLAY:
            case ControllType.WAIT_EF_F2_AUTOPLAY:
            case ControllType.WAIT_EF_F3_AUTOPLAY:
            case ControllType.WAIT_BG1_AUTOPLAY:
            case ControllType.WAIT_BG2_AUTOPLAY:
                if( ! _draw.isAnimaationingSsSprite( Row.ControllType ) ) {
                    if( _waitAutoDelay ) {
                        updateToStoryForWait();
                    }
                    else {
                        updateAutoSkip( 0.5f );
                    }
                }
                break;
            }

            // Manual advance with the space key; updateToStory rejects it while anything is still
            // running.
            if( Input.GetKeyDown( KeyCode.Space ) ) {
                skipProc();
            }
        }
    }

    /// <summary>
    /// Called by the load manager with the key given when loading started; other keys are ignored.
    /// </summary>
    private void evFinishedLoadRes( string key ) {
        switch( key ) {
        // First load of a row done: drawing starts on the next drawSetting call.
        case kKEY_RES_LOAD_FIRSTTIME:
            _playPhase = PLAY_PHASE.STEP_01_PLAY_01;
            break;
        // Preload done: input is unblocked, and the next playText starts directly at STEP_01.
        case kKEY_RES_LOAD_UPDATE:
            _isDrawing = false;
            _isResourcesLoading = false;
            _isFinishedNextResLoad = true;
            break;
        case kKEY_RES_LOAD_DOUBTS:
            evReadyDoubtFailMessage();
            break;
        }
    }

    /// <summary>
    /// One step of the per-row phase machine, called each frame while _isPlayText is set and
    /// re-entered directly for steps that can finish in the same frame. The normal order is
    /// LOAD_RES, LOAD_RES_WAIT (left by evFinishedLoadRes), STEP_01_PLAY_01, STEP_02_WAIT_CAM,
    /// STEP_03_PLAY_02, STEP_04_END, RELEASE_RES, RELEASE_RES_WAIT and back to NONE.
    /// </summary>
    private void drawSetting() {
        switch( _playPhase ) {
        // Collects every non-null sprite of the current row (backgrounds, images, effects,
        // heroine) and starts loading them; the phase then idles in LOAD_RES_WAIT until the
        // first-time key comes back.
        case PLAY_PHASE.LOAD_RES:
            _isDrawing = true;
            _listCurrentRowSpriteData.Clear();
            foreach( SceneData.SpriteData data in _rowData.Bg ) {
                if( ! object.ReferenceEquals( data, null ) ) {
                    _listCurrentRowSpriteData.Add( data );
                }
            }
            foreach( SceneData.SpriteData data in _rowData.Img ) {
                if( ! object.ReferenceEquals( data, null ) ) {
                    _listCurrentRowSpriteData.Add( data );
                }
            }
            foreach( SceneData.SpriteData data in _rowData.EfBg ) {
                if( ! object.ReferenceEquals( data, null ) ) {
                    _listCurrentRowSpriteData.Add( data );
                }
            }
            foreach( SceneData.SpriteData data in _rowData.EfCg ) {
                if( ! object.ReferenceEquals( data, null ) ) {
                    _listCurrentRowSpriteData.Add( data );
                }
            }
            foreach( SceneData.SpriteData data in _rowData.EfFront ) {
                if( ! object.ReferenceEquals( data, null ) ) {
                    _listCurrentRowSpriteData.Add( data );
                }
            }
            if( ! object.ReferenceEquals( _rowData.Heroine, null ) ) {
                _listCurrentRowSpriteData.Add( _rowData.Heroine );
            }
            _playPhase = PLAY_PHASE.LOAD_RES_WAIT;
            _resourceLoadmanager.startLoadFromStory( _listCurrentRowSpriteData, kKEY_RES_LOAD_FIRSTTIME );
            break;

        case PLAY_PHASE.RELEASE_RES:
            _playPhase = PLAY_PHASE.RELEASE_RES_WAIT;
            bool isGCCollect = false;
            // Example: the counter starts at 0 and becomes 1 through 6 on successive releases; at
            // 6 it exceeds the trigger of 5, resets to 0 and asks for a collection, so every sixth
            // released row collects.
            if( ++_rowCntGCCollection > _rowCntGCCollectionTrigger ) {
                _rowCntGCCollection = 0;
                isGCCollect = true;
            }
            _resourceLoadmanager.differenceResRelease( _listCurrentRowSpriteData, isGCCollect );
            break;

        // Reached on the frame after RELEASE_RES; ends the row's playback so Update goes back to
        // preloading and advancing.
        case PLAY_PHASE.RELEASE_RES_WAIT:
            _isPlayText = false;
            _playPhase = PLAY_PHASE.NONE;
            break;

        // Draws the row. _drawTime anchors the row delay; camera work with zero duration is
        // applied now, and the row's start animation may begin a fade that holds the phase in
        // STEP_02_WAIT_CAM.
        case PLAY_PHASE.STEP_01_PLAY_01:
            _drawTime = _playingTime;
            _isDrawing = true;
            _isDidCam = false;

            csStoryCameraWork.CameraWorkInfo camInfo = GM.StrMgr.Cameraworks.GetCamerawork( _rowData.Cam );
            // The camera is told which image slot the row speaks from (UImgNo 3 gives index 2), or
            // slot 0 when UImgNo is 0 or 100.
            _cameraWork.UImgIdx = Row.IsUImgNoIsIndex ? Row.UImgNoToIndex : 0;
            _draw.setCamDelay( camInfo );

            // Label-hidden animation modes skip drawing the layers.
            if( ! _storyAni.isDontShowLabelMode( Row.AnimationStr ) ) {
                _draw.setViews();
                _draw.drawBG();
                _draw.drawEfBg();
                _draw.drawCh();
                _draw.drawEfCg();
                _draw.drawHeroine();
                _draw.drawEffectFront();
            }

            if( camInfo != null && camInfo.Duration == 0.0f ) {
                _cameraWork.CameraWorkFromInfo( camInfo );
                _isDidCam = true;
            }

            // A started animation hides the text label; evFinishedAnimation clears _isFadeNow
            // later.
            if( _storyAni.startAnimationStart( Row.AnimationStr, Row, _storyDatas, _saveManager, _storyDataManager ) ) {
                _isFadeNow = true;
                _draw.hideLabel();
            }

            // Without a fade, or in the looping animation mode, STEP_03 runs in this same call.
            _playPhase = PLAY_PHASE.STEP_02_WAIT_CAM;
            if( ! _isFadeNow ) {
                _playPhase = PLAY_PHASE.STEP_03_PLAY_02;
                drawSetting();
            }
            else if( _storyAni.currentSTAniInfo.isAnotherModeLoop ) {
                _playPhase = PLAY_PHASE.STEP_03_PLAY_02;
                drawSetting();
            }

            if( _draw.BlurMgr != null ) {
                _draw.BlurMgr.setDOF( _rowData.DOF );
            }
            if( _panels != null ) {
                foreach( UIPanel panel in _panels ) {
                    panel.RebuildAllDrawCalls();
                }
            }
            break;

        // Waits for evFinishedAnimation to clear the fade.
        case PLAY_PHASE.STEP_02_WAIT_CAM:
            if( ! _isFadeNow ) {
                _playPhase = PLAY_PHASE.STEP_03_PLAY_02;
            }
            break;

        // Plays sound, vibration and any camera work not yet applied, writes the label, then
        // either starts a finishing animation or resolves the row's page through setPage.
        case PLAY_PHASE.STEP_03_PLAY_02:
            if( _draw.BlurMgr != null ) {
                _draw.BlurMgr.setDOFFontOn();
            }
            playSound();
            playVibe();
            if( ! _isDidCam ) {
                csStoryCameraWork.CameraWorkInfo info = GM.StrMgr.Cameraworks.GetCamerawork( _rowData.Cam );
                _cameraWork.CameraWorkFromInfo( info );
            }
            _rowData.IsNewRow = false;
            if( ! _storyAni.isDontShowLabelMode( Row.AnimationStr ) ) {
                _draw.drawLabel();
            }
            // When a finishing animation starts, _isFadeNow blocks advancing until
            // evFinishedAnimation, and setPage is not called on this path.
            if( _storyAni.startAnimationFinish( Row.AnimationStr, Row, _storyDatas, _saveManager, _storyDataManager ) ) {
                _isFadeNow = true;
            }
            else {
                setPage();
            }

            // In the looping animation mode STEP_04 also runs in this call.
            _playPhase = PLAY_PHASE.STEP_04_END;
            if( _storyAni.currentSTAniInfo.isAnotherModeLoop ) {
                drawSetting();
            }
            else if( _panels != null ) {
                foreach( UIPanel panel in _panels ) {
                    panel.RebuildAllDrawCalls();
                }
            }
            break;

        // The looping animation mode ends the row here without releasing resources.
        case PLAY_PHASE.STEP_04_END:
            if( _storyAni.currentSTAniInfo.isAnotherModeLoop ) {
                _isPlayText = false;
                _isDrawing = false;
                _playPhase = PLAY_PHASE.NONE;
            }
            else {
                _playPhase = PLAY_PHASE.RELEASE_RES;
            }
            break;

        default:
            break;
        }
    }

    /// <summary>
    /// Stops sound effects, saves or resets progress, then leaves. Side stories, or calls naming a
    /// thief side stage, return home when entered from the story map and otherwise open the story
    /// map focused on that stage; everything else goes home.
    /// </summary>
    public void OnMoveToHome( bool isFinish, string thiefSideStageId = null ) {
        _bgmManager.stopSE();
        saveData( isFinish );
        if( _storyType == StoryType.SIDESTORY || ! string.IsNullOrEmpty( thiefSideStageId ) ) {
            csStoryMapThiefViaCoverFlowTutorialSide.KillTutorial();
            if( _isFromStoryMap ) {
                GM.MoveSceneHome();
            }
            else {
                csStoryMapThiefSwapData swapData = new csStoryMapThiefSwapData( csGameManager.SceneState.STORY_MAP, 9, 0 );
                swapData.setFocusSide( thiefSideStageId );
                GM.MoveSceneNoStack( csGameManager.SceneState.STORY_MAP, swapData );
            }
        }
        else {
            GM.MoveSceneHome();
        }
    }

    public void OnMoveToScene( csGameManager.SceneState scene, csSceneSwapData data, bool isFinish ) {
        saveData( isFinish );
        _bgmManager.stopSE();
        GM.MoveSceneNoStack( scene, data );
    }

    public void OnMoveToBack( bool isFinish ) {
        saveData( isFinish );
        _bgmManager.stopSE();
        GM.MovePrevScene();
    }

    public void OnMoveMissionPage() {
        saveData( true );
        csMissionKaitouSwapData swapData = new csMissionKaitouSwapData( csGameManager.SceneState.TOPPAGE, 1, 0 );
        GM.MoveScene( csGameManager.SceneState.MISSION, swapData );
    }

    public void OnMoveResultPage( csStoryResult.StoryResultType type ) {
        saveData( true );
        csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, type );
        GM.MoveSceneNoStack( csGameManager.SceneState.STORY_RESULT, swapData );
    }

    public void OnMoveResultPage( csStoryResultSwapData data ) {
        saveData( true );
        GM.MoveSceneNoStack( csGameManager.SceneState.STORY_RESULT, data );
    }

    public void OnUpdateToStory() {
        updateToStory();
    }

    public void OnBackLog() {
        Debug.Log( "OnBackLog" );
    }

    public void OnMemo() {
        if( ! checkUpdateActionEnable() ) {
            return;
        }
        Debug.Log( "MEMO!!" );
    }

    public void OnShowDebugMenu() {
        if( _debugMenu == null ) {
            return;
        }
        _debugMenu.SetActive( ! _debugMenu.activeSelf );
    }

    /// <summary>
    /// Example: with history [0, 3, 5] the cursor moves to the row with idx 3, and 3 and 5 are
    /// removed, leaving [0]; advancing then re-reads idx 3 and records it again. With fewer than
    /// two entries a popup is shown instead.
    /// </summary>
    public void OnRewindOneRow() {
        if( _debugIdxHistory.Count > 1 ) {
            int index = _debugIdxHistory.Count - 2;
            Row.setPrevDataAtIdx( _debugIdxHistory[index] );
            _debugIdxHistory.RemoveRange( index, 2 );
            if( _selectObj.IsWaitForSelect ) {
                _selectObj.turnOff();
            }
            _playType = PlayType.PLAY;
            OnUpdateToStory();
        }
        else {
            csPopup.showPopup( ePOPUP_TYPE.OK, string.Empty, "MO U MO DO RE MA SEN" );
        }
    }

    /// <summary>
    /// Steps back to the row whose idx is one less than the current row's idx, ignoring the visit
    /// history, which is cleared.
    /// </summary>
    public void OnRewindOnRowIgnoreSelect() {
        if( Row.Idx > 0 ) {
            _debugIdxHistory.Clear();
            Row.setPrevDataAtIdx( Row.Idx - 1 );
            if( _selectObj.IsWaitForSelect ) {
                _selectObj.turnOff();
            }
            _playType = PlayType.PLAY;
            OnUpdateToStory();
        }
        else {
            csPopup.showPopup( ePOPUP_TYPE.OK, string.Empty, "MO U MO DO RE MA SEN" );
        }
    }

    /// <summary>
    /// Adds the data-update component once; when it finishes, sprite positions are refreshed from
    /// the story data.
    /// </summary>
    public void OnRefreshMasterDatas() {
        if( gameObject.GetComponent<csTestDataUpdate>() == null ) {
            csTestDataUpdate dataUpdate = gameObject.AddComponent<csTestDataUpdate>();
            dataUpdate.InitSetOtherScene();
            dataUpdate.evFinishedUpdate = () => {
                _draw.updatePositions( _storyDatas.ListUsedPosKey );
            };
        }
    }

    public void OnRefreshStoryRowData() {
        loadStoryDebug();
    }

    /// <summary>
    /// Debug popup listing the current row's identifiers and text.
    /// </summary>
    public void OnShowLogNowRow() {
        string text = string.Empty;
        text = text + "sceneMasterId = " + _storyDatas.SceneMasterId;
        text += "\n";
        text = text + "idx = " + Row.Idx;
        text += "\n";
        text = text + "page = " + Row.Page;
        text += "\n";
        text = text + "actionId = " + Row.ActionId;
        text += "\n";
        text = text + "smallId = " + Row.SmallId;
        text += "\n";
        text = text + "link = " + Row.Link;
        text += "\n";
        text = text + "content = " + Row.Content;
        csPopup.showPopupL( ePOPUP_TYPE.OK, string.Empty, text );

        if( _debugMenu.activeSelf ) {
            _debugMenu.SetActive( false );
        }
    }

    /// <summary>
    /// Cancels any super skip and opens the resource list once; picking an idx there calls
    /// evSuperJumpToIdx.
    /// </summary>
    public void OnShowLogDataList() {
        _isSuperSkip = false;
        _superSkipTargetIdx = -1;
        if( _storyResourceList == null ) {
            _storyResourceList = csFullSCComponentBase.getComponentFromPrefab( "Prefabs/Story/StoryResourceList", GameObject.FindGameObjectWithTag( "MainRoot" ), 550 ) as csStoryResourceList;
            _storyResourceList.CreateItems( _storyDataManager.dictAnimDatas, _storyDataManager.dictTexDatas, _rowData );
            _storyResourceList.evSuperJumpToIdx += evSuperJumpToIdx;
        }
        if( _debugMenu.activeSelf ) {
            _debugMenu.SetActive( false );
        }
    }

    /// <summary>
    /// Restarts from the first row and, when the typed idx lies beyond the current one, super-skips
    /// forward to it.
    /// </summary>
    public void OnGoJump() {
        _isPlayText = false;
        _draw.resetDrawObjs();
        _rowData.setFirstRow( _listStoryData );
        _debugIdxHistory.Clear();
        setPage();
        _isStoryReloading = false;
        OnUpdateToStory();

        // UpdateToStorySetDatas stops skipping once Row.Idx reaches this parsed value.
        _superSkipTargetIdx2 = csAssistFunc.ToInt( _inputDebugJump.label.text );
        if( _superSkipTargetIdx2 > Row.Idx ) {
            _isSuperSkip = true;
        }
    }

    public void OnSwitchSkip() {
        _isSkipToSel = ! _isSkipToSel;
        Debug.Log( "Remove if release mode" );
    }

    /// <summary>
    /// Opens SioriMenu only when actions are allowed.
    /// </summary>
    public void OnSiori() {
        if( ! checkUpdateActionEnable() ) {
            return;
        }
        _userStatusView.SioriMenu.OpenMenu( true );
    }

    /// <summary>
    /// Shows an error popup when the current story info rejects the scene master id.
    /// </summary>
    public void OnUseSiori( string itemKey ) {
        if( ! GM.GameInfo.CurrentStoryInfo.checkEnableSceneMasterId() ) {
            csPopup.showPopup( ePOPUP_TYPE.OK, csGameManager.GetLocalString( "ER000008" ), "Your master id is " + GM.GameInfo.CurrentStoryInfo.SceMasterId );
            return;
        }
    }

    public void OnShop() {
        OnMoveToScene( csGameManager.SceneState.SHOP, new csSceneSwapData(), false );
    }

    public void OnHelp() {
        OnMoveToScene( csGameManager.SceneState.HELP, new csSceneSwapData(), false );
    }

    /// <summary>
    /// Creates the StorySioriList prefab once under the main root; while it exists
    /// checkPopupShowing blocks advancing.
    /// </summary>
    public void OnSioriList() {
        if( ! checkUpdateActionEnable() ) {
            return;
        }
        if( _storySioriList == null ) {
            _storySioriList = csFullSCComponentBase.getComponentFromPrefab( "Prefabs/Story/StorySioriList", GameObject.FindGameObjectWithTag( "MainRoot" ), 550 ) as csStorySioriList;
        }
    }

    public void OnBreak() {
        OnMoveToHome( false, null );
    }

    public void OnDoubt() {
    }

    private void showBottomMessage( bool usedTicket ) {
        if( _storyType == StoryType.MAINSTORY || _storyType == StoryType.MAINSTORY_RETRY || _storyType == StoryType.REMIND || _storyType == StoryType.SUBSTORY ) {
            if( usedTicket ) {
                csBottomMessagePop pop = null;
                csBottomMessagePop.IconType iconType = csBottomMessagePop.IconType.None;
                string message = csGameManager.GetString( "ST000032" );
                pop = csBottomMessagePop.showMessage( iconType, message ).GetComponent<csBottomMessagePop>();
                pop.evClose += ( csBottomMessagePop closedPop ) => {
                    csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.UseCoin, _storyDatas.SceneMasterId );
                };
            }
        }
        else if( _storyType == StoryType.SIDESTORY && _usedHp > 0 ) {
            csBottomMessagePop.IconType iconType = csBottomMessagePop.IconType.None;
            csBottomMessagePop.showMessage( iconType, csGameManager.GetString( "ST000033" ).Replace( "@d", (_usedHp / 100).ToString() ) );
        }
    }

    public void evNeedResetStoryDraw() {
        Draw.resetDrawObjs();
    }

    public void evFinishedCapture() {
        _isCaptureNow = false;
    }

    /// <summary>
    /// Handles the end of a story animation: clears the fade, leaves for home if asked, applies
    /// name registration, schedules the next row for auto, staff roll, movie or loop animations,
    /// updates the status view and records suspect choices.
    /// </summary>
    public void evFinishedAnimation( csStoryAnimation.csSTAniInfo info ) {
        _isFadeNow = false;

        if( info.IsGoToHome ) {
            OnMoveToHome( true, null );
            return;
        }

        if( info.fadeInfo != null && info.fadeInfo.FType == csStoryFadePhaseController.csFadeInfo.FadeType.fadeout ) {
            _draw.hideLabel();
        }

        // Replaces the name placeholders in the current row and all rows, then advances.
        if( info.registNameInfo != null ) {
            _rowData.replaceUserNameScenario( info.registNameInfo.firstName, info.registNameInfo.lastName );
            OnUpdateToStory();
        }

        // The polling advance is restarted and any pending auto timer cancelled; both coroutines
        // were started by name so StopCoroutine by name can reach them.
        if( info.autoPlayInfo != null || info.finishStaffRoll || info.isPlayMovie || info.isAnotherMode ) {
            StopCoroutine( "AlwayseNextRowFromAnimation" );
            StopCoroutine( "updateAutoToStoryDelay" );
            StartCoroutine( "AlwayseNextRowFromAnimation" );
        }

        if( info.showStatus ) {
            _userStatusView.ShowStatusView( true );
        }
        else {
            _userStatusView.HideStatusView( true );
        }

        // Records the chosen suspect, jumps to the row whose small_id is the link, then advances.
        if( info.suspectSelectInfo != null ) {
            csStorySaveManagerDetect saveManager = GetSaveManager<csStorySaveManagerDetect>();
            saveManager.addSuspect( info.suspectSelectInfo.suspectId, info.suspectSelectInfo.charNo, info.suspectSelectInfo.link );
            setJumpPage( info.suspectSelectInfo.link );
            OnUpdateToStory();
        }
    }

    /// <summary>
    /// Polls every frame until advancing is allowed, then advances once.
    /// </summary>
    private IEnumerator AlwayseNextRowFromAnimation() {
        bool enable = false;
        while( ! enable ) {
            yield return null;
            enable = checkUpdateEnable();
        }
        OnUpdateToStory();
    }

    /// <summary>
    /// On a failed doubt, fetches a fail entry for the row's speaker from GM.StrMgr.DoubtFail; with
    /// a dialogue, a message row is inserted after the current row with the character switched to
    /// the fail pose, otherwise the flow continues at once. Other results continue directly.
    /// </summary>
    public void evDoubtEnd( csStoryDoubtPhaseController.DoubtType doubtType ) {
        if( doubtType == csStoryDoubtPhaseController.DoubtType.DoubtFalse ) {
            csTalkChar talkChar = _draw.GetCurrentTalkChar();
            string uCharNo = Row.UCharNo.ToString();
            Dictionary<string, string> dic = GM.StrMgr.DoubtFail.getRandomCharDic( uCharNo );
            string poseId = string.Empty;
            string dialogue = string.Empty;
            if( dic != null ) {
                poseId = dic["doubt_fail_pose_id"];
                dialogue = dic["fail_dialogue"];
            }

            if( ! string.IsNullOrEmpty( dialogue ) ) {
                string charImg = string.Empty;
                if( talkChar != null ) {
                    SceneData.ImgNameData imgNameData = talkChar.ImgNameData;
                    if( imgNameData != null ) {
                        // The pose id is prefixed with "00_" before the image name is rebuilt;
                        // without a talk character the inserted row has no image.
                        imgNameData.SetImgNameData( "00_" + poseId );
                        charImg = imgNameData.GetImgName();
                    }
                }
                // This call ends by calling evReadyDoubtFailMessage itself, directly or after the
                // portrait loads.
                Row.setAddDataForDoubtFailData( charImg, dialogue );
            }
            else {
                evReadyDoubtFailMessage();
            }
        }
        else {
            evReadyDoubtFailMessage();
        }
        _userStatusView.CommitView();
    }

    /// <summary>
    /// Ends the doubt effect and advances, unless CheckTutorial for a doubt row's action id returns
    /// true, in which case its callback advances instead.
    /// </summary>
    public void evReadyDoubtFailMessage() {
        _doubtPhaseController.ZoomOut();
        _isDoubtEffectNow = false;

        string actionId = _rowData.isDoubt ? _rowData.ActionId.ToString() : string.Empty;
        if( csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.Doubt, actionId, ( csTutorialMasterInfo info ) => {
            skipProc();
        } ) ) {
            return;
        }
        skipProc();
    }

    /// <summary>
    /// Debug: targets behind the current row are rejected with a popup; others arm super skip up to
    /// that idx.
    /// </summary>
    public void evSuperJumpToIdx( int idx ) {
        if( idx < Row.Idx ) {
            csPopup.showPopupOK( string.Empty, "DEBUG", "選択したIdxを既に通り過ぎています ...", null, null );
        }
        else {
            _isSuperSkip = true;
            _superSkipTargetIdx = idx;
        }
    }

    public void evOptionHistory() {
    }

    public void evOptionAbort() {
        OnBreak();
    }

    public void evOptionSliderValueChanged() {
    }

    public void evOptionToggleValueChanged() {
    }

    /// <summary>
    /// Only the IsPlay toggle re-reads the auto-play setting.
    /// </summary>
    public void evChangedOption( csStoryMenuBase.ToggleOption option ) {
        if( option == csStoryMenuBase.ToggleOption.IsPlay ) {
            setSettingAutoPlay( GM.GameInfo.AutoPlay );
        }
    }

    public void finishTypeEffect() {
    }

    /// <summary>
    /// Camera ends reach the doubt controller only while a doubt effect runs.
    /// </summary>
    public void evCameraWorkEnd( csStoryCameraWork.CameraWorkInfo info ) {
        if( _isDoubtEffectNow ) {
            _doubtPhaseController.evCameraWorkEnd();
        }
    }

    private void skipProc() {
        OnUpdateToStory();
    }

    /// <summary>
    /// A sec below 0 first clears the row delay. Then the row delay wins when it is 0 or more;
    /// otherwise sec is used when 0 or more; otherwise nothing is waited. Examples: Delay 2 with
    /// sec 0.5 waits 2 s; Delay -1 with sec 0.5 waits 0.5 s; sec -1 waits nothing and the flag is
    /// set before StartCoroutine returns.
    /// </summary>
    private IEnumerator updateAutoToStoryDelay( float sec ) {
        if( sec < 0.0f ) {
            Row.setIgnoreDelay();
        }

        if( Row.Delay >= 0.0f ) {
            yield return new WaitForSeconds( Row.Delay );
        }
        else if( sec >= 0.0f ) {
            yield return new WaitForSeconds( sec );
        }

        if( C.IsShowStoryDebugLog ) {
            MyDebug.Log( "_isAutoDelayUpdateReady = true" );
        }
        _isAutoDelayUpdateReady = true;
    }

    /// <summary>
    /// Starts a row-driven delay once; further calls while one is pending are ignored.
    /// </summary>
    private void updateAutoSkip( float delay ) {
        if( _waitAutoDelay ) {
            return;
        }
        _waitAutoDelay = true;
        StartCoroutine( "updateAutoToStoryDelay", delay );
    }

    /// <summary>
    /// Same as updateAutoSkip but with the user's auto-play speed as the fallback wait.
    /// </summary>
    private void upateAutoToStory() {
        if( _waitAutoDelay ) {
            return;
        }
        _waitAutoDelay = true;
        StartCoroutine( "updateAutoToStoryDelay", GM.GameInfo.CurrentAutoPlaySpeed );
    }

    /// <summary>
    /// Called each frame while a delay is pending; once it has elapsed both flags are reset before
    /// advancing so a new timer can start for the next row.
    /// </summary>
    private void updateToStoryForWait() {
        if( _isAutoDelayUpdateReady ) {
            _isAutoDelayUpdateReady = false;
            _waitAutoDelay = false;
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "updateToStoryForWait () -> OnUpdateToStory" );
            }
            OnUpdateToStory();
        }
    }

    /// <summary>
    /// Entry point for every advance. It refuses while anything blocks, while checkTypeEffect
    /// reports false or text is playing, or while the previous row's preload runs; otherwise it
    /// cancels any pending auto timer and starts UpdateToStoryCoroutine.
    /// </summary>
    public void updateToStory() {
        if( C.IsShowStoryDebugLog ) {
            MyDebug.Log( "update To Story" );
        }

        if( ! checkUpdateEnable() ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "checkUpdateEnable () == false" );
            }
            return;
        }

        // In label-hidden modes the animation decides whether the next row may start.
        if( _storyAni.isDontShowLabelMode( null ) ) {
            if( ! _storyAni.isEnableAnotherStoryModeNextRowData() ) {
                if( C.IsShowStoryDebugLog ) {
                    MyDebug.Log( "void isEnableAnotherStoryModeNextRowData false return ...." );
                }
                return;
            }
        }
        else if( ! _draw.checkTypeEffect() || _isPlayText ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "void playText return ...." );
            }
            return;
        }

        if( _isDrawing ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "void playText : loading ...." );
            }
            return;
        }

        // A manual or forced advance overrides the auto timer so it cannot fire a second advance.
        if( _isAutoDelayUpdateReady || _waitAutoDelay ) {
            StopCoroutine( "updateAutoToStoryDelay" );
            _isAutoDelayUpdateReady = false;
            _waitAutoDelay = false;
        }

        StartCoroutine( UpdateToStoryCoroutine() );
    }

    /// <summary>
    /// Reads the next row into the cursor once any pre-capture and the current row's end animation
    /// are done, records its idx for rewind, then continues in UpdateToStorySetDatas.
    /// </summary>
    private IEnumerator UpdateToStoryCoroutine() {
        // getNextRow reads ahead on a copy, so the cursor position itself is not moved yet.
        RowData nextRow = _rowData.getNextRow();
        if( _storyAni.preCapture( nextRow.AnimationStr ) ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "is next row data is preCapture" );
            }
            _isCaptureNow = true;
        }

        while( _isCaptureNow ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "capture wait" );
            }
            yield return null;
        }

        // The current row's end animation runs before the cursor reads the next row.
        if( _storyAni.startAnimationEnd( Row.AnimationStr, Row, _storyDatas, _saveManager, _storyDataManager ) ) {
            _isFadeNow = true;
        }

        while( _isFadeNow ) {
            yield return null;
        }

        // _currentIndex already points at the next row because setPage advanced it.
        _rowData.setCurrentDataFromSceneData();

        // Each idx is recorded once, in visiting order.
        if( _debugIdxHistory.Count > 0 ) {
            if( ! _debugIdxHistory.Contains( _rowData.Idx ) ) {
                _debugIdxHistory.Add( _rowData.Idx );
            }
        }
        else {
            _debugIdxHistory.Add( _rowData.Idx );
        }

        UpdateToStorySetDatas();
    }

    /// <summary>
    /// Applies rows that carry only data, runs super skip, then acts on the play type chosen by
    /// setPage.
    /// </summary>
    private void UpdateToStorySetDatas() {
        // SET_DATA rows draw their layers and resolve their page without showing text, then the
        // following row is read; a run of them is applied here in one go.
        while( Row.ControllType == ControllType.SET_DATA ) {
            SetOnlyData();
            _rowData.setCurrentDataFromSceneData();
        }

        // ADD_SKIP_MESSAGE_START rows append their text to the label and move on the same way.
        while( Row.ControllType == ControllType.ADD_SKIP_MESSAGE_START ) {
            SetOnlyDataForAddSkipMessage();
            Draw.drawLabel();
            _rowData.setCurrentDataFromSceneData();
        }

        // Super skip reads rows without drawing and without setPage, so their pages are not
        // resolved; it stops on selection, doubt, link-jump and quit pages, on reaching a target
        // idx, or after 500 rows in one call.
        int skipCount = 0;
        while( _isSuperSkip ) {
            if( Row.Page == PageType.SELECT ||
                Row.Page == PageType.SELECT_DOUBT ||
                Row.Page == PageType.SELECT_ROUTE ||
                Row.Page == PageType.SPECIAL_SELECT ||
                Row.Page == PageType.DOUBT_GROUP_RESULT ||
                Row.Page == PageType.OLD_SELECT ||
                Row.Page == PageType.LINK_JUMP ||
                Row.Page == PageType.NEUTRAL_DOUBT ||
                Row.Page == PageType.DOUBT ||
                Row.Page == PageType.QUIT ||
                ( _superSkipTargetIdx != -1 && _superSkipTargetIdx <= Row.Idx ) ) {
                _isSuperSkip = false;
                if( _superSkipTargetIdx <= Row.Idx ) {
                    _superSkipTargetIdx = -1;
                }
                break;
            }

            // The debug target stops skipping when Row.Idx reaches it and is then cleared.
            if( _superSkipTargetIdx2 >= 0 && _superSkipTargetIdx2 <= Row.Idx ) {
                _isSuperSkip = false;
                _superSkipTargetIdx2 = -1;
                break;
            }

            _rowData.setNextDataFromSceneData();
            _rowData.setCurrentDataFromSceneData();

            skipCount++;
            if( skipCount > 500 ) {
                break;
            }
        }

        // A target still ahead re-arms super skip, so skipping resumes with the next advance, for
        // example after the player answers a selection.
        if( 0 <= _superSkipTargetIdx || 0 <= _superSkipTargetIdx2 ) {
            _isSuperSkip = true;
        }

        switch( _playType ) {
        case PlayType.PLAY:
            playText();
            break;
        // Doubt play types start no text here.
        case PlayType.DOUBT:
        case PlayType.NEUTRAL_DOUBT:
        case PlayType.TEMPDOUBT:
        case PlayType.TEMPNEUTRAL:
            break;
        // Any selection type returns to normal play once the next row arrives.
        case PlayType.SELECT:
        case PlayType.SELECT_DOUBT:
        case PlayType.SELECT_ROUTE:
        case PlayType.SPECIAL_SELECT:
        case PlayType.DOUBT_GROUP_RESULT:
        case PlayType.PART_SELECT:
            _playType = PlayType.PLAY;
            playText();
            break;
        // End of the scene: downloads stop, play time may be reported, the progress bar pauses,
        // and the end request matching the story's flags is sent; the play type becomes NONE so
        // this runs once.
        case PlayType.FINISH:
            if( _downloadManager != null ) {
                _downloadManager.stopAllDownload();
                _downloadManager = null;
            }

            if( C.IsTestPlayTimeTracking ) {
                float playTime = _playingTime - _testPlayTime;
                // Test indexes 1 to 15 are reported under a three-digit label, so 7 gives "test
                // Scene 007"; others use the scene master id.
                if( GM.GameInfo.TestIdx > 0 && GM.GameInfo.TestIdx < 16 ) {
                    GM.sendTestRecordPlayTime( "test Scene " + GM.GameInfo.TestIdx.ToString( "D3" ), playTime );
                }
                else {
                    GM.sendTestRecordPlayTime( _storyDatas.SceneMasterId, playTime );
                }
            }

            UserStatusView.PauseProgressBar();

            // A first bad end shows its page first, which continues to checkEndScene.
            if( _storyDatas.FirstBadEndFlag ) {
                csFirstBadEndPage page = csFirstBadEndPage.createFromPrefab();
                page.evNextToEndScene = checkEndScene;
            }
            else if( _storyType == StoryType.MAINSTORY || _storyType == StoryType.REMIND || _storyType == StoryType.MAINSTORY_RETRY ) {
                if( _storyDatas.SceneEndFlag ) {
                    checkEndScene();
                }
                else if( _storyDatas.StageEndFlag ) {
                    sendEndStage( Row.Idx.ToString() );
                }
                else if( _storyDatas.RouteEndFlag ) {
                    sendEndRoute();
                }
                else {
                    Debug.LogError( "NOT FOUND END FLAG" );
                }
            }
            else if( _storyType == StoryType.SIDESTORY ) {
                sendEndSideScene( _storyDatas.SceneMasterId );
            }
            else {
                OnMoveToHome( true, null );
            }
            _playType = PlayType.NONE;
            break;
        }
    }

    /// <summary>
    /// False while the row's control type requires something to finish: typing for
    /// AUTOPLAY_DISABLE_TOUCH, a shaking or non-looping camera for the camera types, or the named
    /// sprite animation for the WAIT_ image and effect types. Other types always allow.
    /// </summary>
    private bool checkControllTouchEnable() {
        switch( Row.ControllType ) {
        case ControllType.AUTOPLAY_DISABLE_TOUCH:
            if( ! _draw.isTypeEffectDone() ) {
                return false;
            }
            break;
        case ControllType.WAIT_CAM:
        case ControllType.WAIT_CAM_AUTOPLAY:
        case ControllType.WAIT_CAM_AUTOPLAY_NODELAY:
            if( _cameraWork.CamInfo.CamType == csStoryCameraWork.CameraWorkType.shake && _cameraWork.IsAnimating ) {
                return false;
            }
            if( _cameraWork.IsAnimating && _cameraWork.CamInfo.LoopType == iTween.LoopType.none ) {
                return false;
            }
            break;
        case ControllType.WAIT_EF_F1:
        case ControllType.WAIT_EF_F2:
        case ControllType.WAIT_EF_F3:
        case ControllType.WAIT_EF_CG1:
        case ControllType.WAIT_EF_CG2:
        case ControllType.WAIT_EF_CG3:
        case ControllType.WAIT_EF_CG4:
        case ControllType.WAIT_IMG1:
        case ControllType.WAIT_IMG2:
        case ControllType.WAIT_IMG3:
        case ControllType.WAIT_IMG4:
        case ControllType.WAIT_IMG5:
        case ControllType.WAIT_IMG6:
        case ControllType.WAIT_IMG7:
        case ControllType.WAIT_EF_BG1:
        case ControllType.WAIT_EF_BG2:
        case ControllType.WAIT_IMG1_AUTOPLAY:
        case ControllType.WAIT_IMG2_AUTOPLAY:
        case ControllType.WAIT_IMG3_AUTOPLAY:
        case ControllType.WAIT_IMG4_AUTOPLAY:
        case ControllType.WAIT_IMG5_AUTOPLAY:
        case ControllType.WAIT_IMG6_AUTOPLAY:
        case ControllType.WAIT_IMG7_AUTOPLAY:
        case ControllType.WAIT_EF_BG1_AUTOPLAY:
        case ControllType.WAIT_EF_BG2_AUTOPLAY:
        case ControllType.WAIT_EF_CG1_AUTOPLAY:
        case ControllType.WAIT_EF_CG2_AUTOPLAY:
        case ControllType.WAIT_EF_CG3_AUTOPLAY:
        case ControllType.WAIT_EF_CG4_AUTOPLAY:
        case ControllType.WAIT_EF_F1_AUTOPLAY:
        case ControllType.WAIT_EF_F2_AUTOPLAY:
        case ControllType.WAIT_EF_F3_AUTOPLAY:
        case ControllType.WAIT_BG1_AUTOPLAY:
        case ControllType.WAIT_BG2_AUTOPLAY:
        case ControllType.WAIT_BG1:
        case ControllType.WAIT_BG2:
            if( _draw.isAnimaationingSsSprite( Row.ControllType ) ) {
                return false;
            }
            break;
        }
        return true;
    }

    /// <summary>
    /// True when a popup, popup component or full-screen component exists under the MainRoot
    /// object, or a debug list is open.
    /// </summary>
    public bool checkPopupShowing() {
        GameObject mainRoot = GameObject.FindGameObjectWithTag( "MainRoot" );
        csPopup popup = mainRoot.GetComponentInChildren<csPopup>();
        csPopupComponentBase popupComponent = mainRoot.GetComponentInChildren<csPopupComponentBase>();
        csFullSCComponentBase fullComponent = mainRoot.GetComponentInChildren<csFullSCComponentBase>();
        if( popup != null || popupComponent != null || fullComponent != null ) {
            return true;
        }
        if( _storyResourceList != null ) {
            return true;
        }
        if( _storySioriList != null ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Like checkUpdateActionEnable, but also false while a fade or doubt effect runs.
    /// </summary>
    public bool checkMessageEnable() {
        if( ! checkUpdateActionEnable() ) {
            return false;
        }
        if( _isFadeNow ) {
            return false;
        }
        if( _isDoubtEffectNow ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Base gate shared by the other checks: false while a popup is shown, the option menu or
    /// SioriMenu is open, or the game manager is loading.
    /// </summary>
    public bool checkUpdateActionEnable() {
        if( checkPopupShowing() ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "popup showing ." );
            }
            return false;
        }
        if( _userStatusView != null && _userStatusView.IsOptionOpened ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "userstatusView.isOptionOpened ." );
            }
            return false;
        }
        if( _userStatusView != null && _userStatusView.SioriMenu != null && _userStatusView.SioriMenu.IsOpen ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "_userStatusView.SioriMenu.IsOpen ." );
            }
            return false;
        }
        if( GM.IsLoading ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "GM.IsLoading ." );
            }
            return false;
        }
        return true;
    }

    /// <summary>
    /// Full gate for advancing: adds the story's own busy flags, a waiting selection, a running
    /// tutorial and the control-type checks to checkUpdateActionEnable.
    /// </summary>
    public bool checkUpdateEnable() {
        if( ! checkUpdateActionEnable() ) {
            return false;
        }

        if( _isStoryReloading || _isPlayText || _isFadeNow || _isDoubtEffectNow || _selectObj.IsWaitForSelect || csTutorialManager.IsTutorial() ) {
            if( C.IsShowStoryDebugLog ) {
                if( _isStoryReloading ) {
                    MyDebug.Log( "isStoryReloading is true ." );
                }
                if( _isPlayText ) {
                    MyDebug.Log( "_isPlayText is true ." );
                }
                if( _isFadeNow ) {
                    MyDebug.Log( "_isFadeNow is true ." );
                }
                if( _isDoubtEffectNow ) {
                    MyDebug.Log( "_isDoubtEffectNow is true ." );
                }
                if( _selectObj.IsWaitForSelect ) {
                    MyDebug.Log( "_selectObj.IsWaitForSelect is true ." );
                }
                if( csTutorialManager.IsTutorial() ) {
                    MyDebug.Log( "csTutorialManager.IsTutorial () is true ." );
                }
            }
            return false;
        }

        if( ! checkControllTouchEnable() ) {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Checks for a tutorial keyed by the row's action id and then by its page code; PLAY pages
    /// have no page code to check.
    /// </summary>
    private bool checkTutorial( RowData row ) {
        if( ! string.IsNullOrEmpty( row.ActionId ) && csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.ScenarioActionId, row.ActionId ) ) {
            return true;
        }
        if( row.Page != PageType.PLAY && ! string.IsNullOrEmpty( row.PageString ) && csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.ScenarioPage, row.PageString ) ) {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Starts playback of the row now in the cursor by setting the phase; drawSetting does the work
    /// on the following frames.
    /// </summary>
    private void playText() {
        if( C.IsShowStoryDebugLog ) {
            MyDebug.Log( "void playText - start" );
        }

        if( ! _rowData.IsHaveData ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "void playText - RowData isHaveData is false" );
            }
            return;
        }

        // A row already playing with the phase at NONE is left alone.
        if( _isPlayText && _playPhase == PLAY_PHASE.NONE ) {
            return;
        }

        _isPlayText = true;
        // Loop mode and already preloaded rows skip loading and draw straight away.
        if( _storyAni.currentSTAniInfo.isAnotherModeLoop ) {
            _playPhase = PLAY_PHASE.STEP_01_PLAY_01;
        }
        else if( _isFinishedNextResLoad ) {
            _playPhase = PLAY_PHASE.STEP_01_PLAY_01;
        }
        else {
            _playPhase = PLAY_PHASE.LOAD_RES;
        }

        // The save point follows the row being shown.
        _saveManager.setCurrentIdx( _rowData.Idx.ToString() );
    }

    private void SetOnlyDataForAddSkipMessage() {
        setPage();
    }

    /// <summary>
    /// Draws all layers of a data-only row and resolves its page without text.
    /// </summary>
    private void SetOnlyData() {
        _draw.setViews();
        _draw.drawBG();
        _draw.drawEfBg();
        _draw.drawCh();
        _draw.drawEfCg();
        _draw.drawHeroine();
        _draw.drawEffectFront();
        setPage();
    }

    /// <summary>
    /// Spends coins for the next thief scene; the first two callbacks load the next scene (the
    /// second also subtracts NeedHPTicket coins locally) and the last two go home.
    /// </summary>
    private void useCoinForThief() {
        StoryInfo info = GM.GameInfo.CurrentStoryInfo;
        _isUsedTicket = info.IsNeedHPTicket;
        GameHandlerThief.useCoinForStory( info.NeedHPTicket, info.SeasonRouteStageNo, () => {
            loadStoryNextScene();
        }, () => {
            C.GM().GameInfo.StatusInfo.subCoinForThief( info.NeedHPTicket );
            loadStoryNextScene();
        }, () => {
            OnMoveToHome( true, null );
        }, () => {
            OnMoveToHome( true, null );
        }, false );
    }

    /// <summary>
    /// Tries to spend HP or tickets for the next thief scene; the first two callbacks reload the
    /// next scene and record whether a ticket was used, the third saves and goes home. When nothing
    /// was spent, no coins offer the shop or home, and otherwise the HP charge popup opens, whose
    /// retry and free-charge paths call this method again.
    /// </summary>
    private void useTicketThief() {
        csGameInfo gameInfo = C.GM().GameInfo;
        int needTicket = gameInfo.CurrentStoryInfo.NeedHPTicket;
        bool isFree = false;
        _usedHp = needTicket;

        bool isUsed = GameHandlerThief.useTicket( needTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, isFree, () => {
            loadStoryNextScene();
            _isUsedTicket = false;
        }, () => {
            loadStoryNextScene();
            _isUsedTicket = true;
        }, () => {
            saveData( true );
            OnMoveToHome( false, null );
        } );

        if( ! isUsed && gameInfo.StatusInfo.Coin <= 0 ) {
            csPopup.showFitPopupYESNO( string.Empty, string.Empty, csGameManager.GetString( "CM000065" ), ( string key ) => {
                C.GM().MoveSceneNoStack( csGameManager.SceneState.SHOP, new csSceneSwapData() );
            }, ( string key ) => {
                OnMoveToHome( false, null );
            }, csGameManager.GetString( "CM000058" ), null );
        }
        else if( ! isUsed ) {
            csHpChargePopupBase.showHpChargePopup( csHpChargePopupBase.Scene.Story, gameInfo.StatusInfo.Coin, needTicket, gameInfo.AutoUseTicket, _storyDatas.SceneMasterId, () => {
                saveData( true );
                OnMoveToHome( false, null );
            }, () => {
                useTicketThief();
            }, () => {
                saveData( true );
                if( _chargePopup != null ) {
                    _chargePopup.OnCloseOnly();
                }
                GameHandlerMoney.chargeFree( ( SocialTypes socialType ) => {
                    useTicketThief();
                }, () => {
                    useTicketThief();
                } );
            }, () => {
                OnMoveToScene( csGameManager.SceneState.SHOP, new csSceneSwapData(), true );
            } );
        }
    }

    /// <summary>
    /// Money-story version of the ticket flow; when nothing was spent, an HPZero tutorial can take
    /// over first and calls this method again when it ends.
    /// </summary>
    private void useTicketMoney() {
        csGameInfo gameInfo = C.GM().GameInfo;
        StoryInfo storyInfo = gameInfo.getCurrentStoryInfo<StoryInfo>();
        _userStatusView.CommitView();
        _usedHp = storyInfo.NeedHPTicket;

        bool isUsed = GameHandlerMoney.useTicket( storyInfo.NeedHPTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, () => {
            loadStoryNextScene();
            _isUsedTicket = false;
        }, () => {
            loadStoryNextScene();
            _isUsedTicket = true;
        }, () => {
            saveData( true );
            OnMoveToHome( false, null );
        } );

        // When CheckTutorial returns true the charge popup below is skipped.
        if( ! isUsed && csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, ( csTutorialMasterInfo tutorialMasterInfo ) => {
            useTicketMoney();
        } ) ) {
            return;
        }

        if( ! isUsed ) {
            _chargePopup = csHpChargePopupBase.showHpChargePopup( csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, storyInfo.NeedHPTicket, GM.GameInfo.AutoUseTicket, _oldSceneNum, () => {
                saveData( true );
                OnMoveToHome( false, null );
            }, () => {
                useTicketMoney();
            }, () => {
                saveData( true );
                if( _chargePopup != null ) {
                    _chargePopup.OnCloseOnly();
                }
                GameHandlerMoney.chargeFree( ( SocialTypes socialType ) => {
                    useTicketMoney();
                }, () => {
                    useTicketMoney();
                } );
            }, () => {
                OnMoveToScene( csGameManager.SceneState.SHOP, new csSceneSwapData(), true );
            } );
        }
    }

    /// <summary>
    /// With no reinvestigation cost the result scene opens directly; otherwise a confirmation popup
    /// checks HP and, when it is short, opens the HP charge popup, whose retry paths call this
    /// method again with the same arguments.
    /// </summary>
    private void useTicketForReinvetigationDetect( string stageId, int needReinvestigationHp ) {
        if( needReinvestigationHp <= 0 ) {
            csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation );
            swapData.DetectData.setReinvestigationStageId( stageId );
            OnMoveToScene( csGameManager.SceneState.STORY_RESULT, swapData, true );
            return;
        }

        csPopup.showFitPopupYESNO( string.Empty, csGameManager.GetString( "RT000014" ), csGameManager.GetString( "RT000011" ).Replace( "@d", needReinvestigationHp.ToString() ), ( string key ) => {
            if( GM.GameInfo.StatusInfo.HP >= needReinvestigationHp ) {
                csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation );
                swapData.DetectData.setReinvestigationStageId( stageId );
                OnMoveToScene( csGameManager.SceneState.STORY_RESULT, swapData, true );
            }
            else {
                csHpChargePopupBase.showHpChargePopup( csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, needReinvestigationHp, false, _storyDatas.SceneMasterId, () => {
                    saveData( true );
                    OnMoveToHome( false, null );
                }, () => {
                    useTicketForReinvetigationDetect( stageId, needReinvestigationHp );
                }, () => {
                    saveData( true );
                    if( _chargePopup != null ) {
                        _chargePopup.OnCloseOnly();
                    }
                    GameHandlerMoney.chargeFree( ( SocialTypes socialType ) => {
                        useTicketForReinvetigationDetect( stageId, needReinvestigationHp );
                    }, () => {
                        useTicketForReinvetigationDetect( stageId, needReinvestigationHp );
                    } );
                }, () => {
                    OnMoveToScene( csGameManager.SceneState.SHOP, new csSceneSwapData(), true );
                } );
            }
        }, ( string key ) => {
            saveData( true );
            OnMoveToHome( false, null );
        }, csGameManager.GetString( "RT000012" ), csGameManager.GetString( "RT000013" ) );
    }

    /// <summary>
    /// Detect-story ticket flow; with no coins it shows a coin recommendation built for the stage
    /// id, otherwise the HP charge popup, and buying or retrying calls this method again.
    /// </summary>
    private void useTicketDetect() {
        csGameInfo gameInfo = C.GM().GameInfo;
        int needTicket = gameInfo.CurrentStoryInfo.NeedHPTicket;
        bool isFree = false;
        _usedHp = needTicket;

        bool isUsed = GameHandlerDetect.useTicket( needTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, isFree, () => {
            loadStoryNextScene();
            _isUsedTicket = false;
        }, () => {
            loadStoryNextScene();
            _isUsedTicket = true;
        }, () => {
            saveData( true );
            OnMoveToHome( false, null );
        } );

        if( ! isUsed && gameInfo.StatusInfo.Coin <= 0 ) {
            // The stage id is the first eight characters of the scene master id, the length of
            // "00_00_00".
            string stageId = _storyDatas.SceneMasterId.Substring( 0, "00_00_00".Length );
            csRecommandCoinDetectInfo recommandInfo = GM.StrMgr.SceSubAttribute.getRecomandCoinNoTicket( stageId, _storyDatas.SceneMasterId, GM.GameInfo.StatusInfo.isHavepurchaseHistory, GM.GameInfo.StatusInfo.isHavePurchaseHistoryToday );
            csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
            popup.setData( recommandInfo, _storyDatas.SceneMasterId, string.Empty );
            popup.evCancel += () => {
                OnMoveToHome( false, null );
            };
            popup.evFinishedBuyCoin += () => {
                useTicketDetect();
            };
        }
        else if( ! isUsed ) {
            csHpChargePopupBase.showHpChargePopup( csHpChargePopupBase.Scene.Story, gameInfo.StatusInfo.Coin, needTicket, gameInfo.AutoUseTicket, _storyDatas.SceneMasterId, () => {
                saveData( true );
                OnMoveToHome( false, null );
            }, () => {
                useTicketDetect();
            }, () => {
                saveData( true );
                if( _chargePopup != null ) {
                    _chargePopup.OnCloseOnly();
                }
                GameHandlerMoney.chargeFree( ( SocialTypes socialType ) => {
                    useTicketDetect();
                }, () => {
                    useTicketDetect();
                } );
            }, () => {
                OnMoveToScene( csGameManager.SceneState.SHOP, new csSceneSwapData(), true );
            } );
        }
    }

    /// <summary>
    /// A finished scene clears the save point; an interrupted one stores it.
    /// </summary>
    public void saveData( bool isFinish ) {
        if( isFinish ) {
            _saveManager.reset();
        }
        else {
            _saveManager.save();
        }
    }

    public void setSelectData( string selectLocalId, string selectMasterId, string link ) {
        _saveManager.addSelectInfo( selectLocalId, selectMasterId, link );
    }

    public void setPage() {
        setJumpPage( null );
    }

    public void setText( string text, int size, int uImgNo, bool isChanged, int showImgCnt, ControllType controllType, PageType pageType, bool isEffectWriter, int uCharNo, FrameType frameType ) {
        _draw.setText( text, size, uImgNo, isChanged, showImgCnt, controllType, pageType, isEffectWriter, uCharNo, frameType );
    }

    /// <summary>
    /// Resolves the current row's page and moves the cursor to the next row to read. With no
    /// smallId the page decides: selections and doubts set the play type and show UI without
    /// moving, QUIT finishes, jumps search by small_id, and other pages step to the next row. With
    /// a smallId, given after a choice, the cursor jumps forward to that row.
    /// </summary>
    public void setJumpPage( string smallId ) {
        // Its return value is ignored; the check runs for every row resolved here.
        checkTutorial( _rowData );

        if( string.IsNullOrEmpty( smallId ) ) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "csStory - SetPage - page = " + _rowData.Page + ", idx = " + _rowData.Idx );
            }

            switch( _rowData.Page ) {
            // Moves the cursor past the last row and turns skipping off, so the next advance ends
            // the scene.
            case PageType.QUIT:
                _rowData.setIndexFinishedStory();
                _isSkipToSel = false;
                _playType = PlayType.FINISH;
                break;
            case PageType.SELECT:
                _playType = PlayType.SELECT;
                _selectObj.showSelectThiefNormalObjs( _selectData, _rowData.Content, _rowData.ActionId );
                break;
            case PageType.SELECT_DOUBT:
                _playType = PlayType.SELECT_DOUBT;
                _selectObj.showSelectThiefDoubtsObjs( _selectData, _rowData.Content, _rowData.ActionId );
                break;
            case PageType.SELECT_ROUTE:
                _playType = PlayType.SELECT_ROUTE;
                _selectObj.showSelectRouteObjs( _selectData, _rowData.Content, _rowData.ActionId );
                break;
            case PageType.SPECIAL_SELECT:
                _playType = PlayType.SPECIAL_SELECT;
                _selectObj.showSpecialSelectObjs( _selectData, _rowData.ActionId );
                break;
            case PageType.DOUBT_GROUP_RESULT:
                _playType = PlayType.DOUBT_GROUP_RESULT;
                _selectObj.showSelectThiefDoubtResult( _storyDatas.SceneMasterId, _rowData.ActionId );
                break;
            // Uses the link chosen now, else the one saved from an earlier play; without either it
            // continues with the next row.
            case PageType.OLD_SELECT:
                string link = null;
                link = _storyDatas.getSelectedDataAtLocalId( _rowData.ActionId );
                if( string.IsNullOrEmpty( link ) ) {
                    link = _saveManager.getOldSelectedLink( _rowData.ActionId );
                }
                if( ! string.IsNullOrEmpty( link ) ) {
                    _rowData.setJumpNextSmallId( link );
                }
                else {
                    _playType = PlayType.PLAY;
                    _rowData.setNextDataFromSceneData();
                }
                break;
            // LINK_JUMP searches forward and RETURN_TEXT backward for a row whose small_id equals
            // the row's link.
            case PageType.LINK_JUMP:
                _rowData.setJumpNextSmallId( _rowData.Link );
                break;
            case PageType.RETURN_TEXT:
                _rowData.setJumpPrevSmallId( _rowData.Link );
                break;
            // A doubt row with ADD_SKIP_MESSAGE_START plays on; ADD_SKIP_MESSAGE_END gives the
            // temporary doubt type; otherwise the doubt itself waits. NEUTRAL_DOUBT below mirrors
            // this.
            case PageType.DOUBT:
                if( _rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_START ) {
                    _playType = PlayType.PLAY;
                    _rowData.setNextDataFromSceneData();
                }
                else if( _rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_END ) {
                    _playType = PlayType.TEMPDOUBT;
                }
                else {
                    _playType = PlayType.DOUBT;
                }
                break;
            case PageType.NEUTRAL_DOUBT:
                if( _rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_START ) {
                    _playType = PlayType.PLAY;
                    _rowData.setNextDataFromSceneData();
                }
                else if( _rowData.ControllType == ControllType.ADD_SKIP_MESSAGE_END ) {
                    _playType = PlayType.TEMPNEUTRAL;
                }
                else {
                    _playType = PlayType.NEUTRAL_DOUBT;
                }
                break;
            default:
                _playType = PlayType.PLAY;
                _rowData.setNextDataFromSceneData();
                break;
            }
        }
        else {
            switch( _rowData.Page ) {
            case PageType.PART_SELECT:
                _playType = PlayType.PART_SELECT;
                _rowData.setJumpNextSmallId( smallId );
                break;
            // LAST_SELECT leaves the cursor where it is.
            case PageType.LAST_SELECT:
                break;
            default:
                _rowData.setJumpNextSmallId( smallId );
                break;
            }
        }
    }

    public void setLabelFrame( bool flag ) {
    }

    /// <summary>
    /// stopSEWithoutNocut runs before the row's own sound effect and BGM start.
    /// </summary>
    private void playSound() {
        if( _bgmManager != null ) {
            _bgmManager.stopSEWithoutNocut();
            _bgmManager.playSE( _rowData.Sound );
            _bgmManager.playBGM( _rowData.Bgm );
        }
    }

    /// <summary>
    /// Vibrates only when both the row and the user setting ask for it.
    /// </summary>
    private void playVibe() {
        if( _rowData.IsVibe && GM.GameInfo.Vibe ) {
            gameObject.GetComponent<csStoryBgmManager>().playVib();
        }
    }

    /// <summary>
    /// Reloads scenario data through the reload manager, one reload at a time; finishFunc names the
    /// callback (evCompleteLoad or evCompleteLoadDebug) and isReleaseResourceData is passed
    /// through.
    /// </summary>
    private void loadStory( string finishFunc, bool isReleaseResourceData, string nextSceId ) {
        if( _isStoryReloading ) {
            return;
        }
        _isStoryReloading = true;

        if( _reloadStory == null ) {
            GameObject obj = csAssistFunc.LoadResObj( "Prefabs/Story/LoadStory" );
            if( obj != null ) {
                _reloadStory = obj.GetComponent<csReloadStoryManager>();
                _reloadStory.Init( _storyType, _storyDatas, _storyDataManager, this, nextSceId, finishFunc );
            }
            else {
                _reloadStory.ResetNextSceId( nextSceId );
            }
        }
        else {
            _reloadStory.ResetNextSceId( nextSceId );
        }

        GM.DrawLoading();
        _reloadStory.loadStory( isReleaseResourceData, true );
    }

    /// <summary>
    /// Reloads the current scene id and releases resources; loadStoryNextScene uses
    /// SeasonRouteStageNo and keeps them; loadStoryDebug reloads the current id with the debug
    /// callback.
    /// </summary>
    private void loadStory() {
        loadStory( "evCompleteLoad", true, GM.GameInfo.CurrentStoryInfo.SceMasterId );
    }

    private void loadStoryNextScene() {
        string nextSceId = GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
        loadStory( "evCompleteLoad", false, nextSceId );
    }

    private void loadStoryDebug() {
        loadStory( "evCompleteLoadDebug", false, GM.GameInfo.CurrentStoryInfo.SceMasterId );
    }

    /// <summary>
    /// Runs after a reload: with an empty row list it reports and goes home; otherwise it resets
    /// the cursor, save point, drawing and animations as Start does, clears the reload flag, and
    /// starts playback and the delayed download again.
    /// </summary>
    private void evCompleteLoad() {
        csGameManager.checkAdfuriAndReload();
        _userStatusView.CommitView();

        if( _listStoryData.Count == 0 ) {
            csPopup.showPopupOK( string.Empty, "NODATA", _storyDatas.SceneMasterId, ( string key ) => {
                OnMoveToHome( false, null );
            }, null );
            GM.StopLoading();
            return;
        }

        // Same first-play message rule as in Awake, without the suppressing scene id.
        bool isShowMessage = true;
        if( GM.GameInfo.UserInfo.IsFirstTimePlay ) {
            string needShowSceId = GM.StrMgr.KeyItems.getString( "need_show_useticket_msg_sceid" );
            if( needShowSceId.Equals( _storyDatas.SceneMasterId ) && csTutorialManager.PrepareCheckTutorial( csTutorialMasterInfo.StartType.UseCoin, _storyDatas.SceneMasterId ) ) {
                showBottomMessage( true );
                isShowMessage = false;
            }
        }
        if( isShowMessage ) {
            showBottomMessage( _isUsedTicket );
        }

        _isPlayText = false;
        _rowData.setFirstRow( _listStoryData );
        UserStatusView.PlayProgressBar();
        _debugIdxHistory.Clear();
        _saveManager.reset();
        _draw.resetDrawObjs();
        _draw.updatePositions( _storyDatas.ListUsedPosKey );
        setPage();
        _userStatusView.resetTitles();
        _storyAni.debugResetObject();
        _storyAni.loadAnimations( Row.GetAnimations() );
        _isStoryReloading = false;
        GM.StopLoading();

        StartCoroutine( onUpdateToStoryFromStartFunc() );
        OnUpdateToStory();

        if( _moneyReload != null ) {
            Destroy( _moneyReload.gameObject );
            _moneyReload = null;
            StartCoroutine( removePrefabDelayUpdate() );
        }

        StartCoroutine( resourceDownloadDelay() );
    }

    /// <summary>
    /// Three-second wait before queuing background texture downloads.
    /// </summary>
    private IEnumerator resourceDownloadDelay() {
        yield return new WaitForSeconds( 3.0f );
        startResourcesDownloadStart();
    }

    /// <summary>
    /// Advances one frame after the money reload object is destroyed.
    /// </summary>
    private IEnumerator removePrefabDelayUpdate() {
        yield return null;
        OnUpdateToStory();
    }

    /// <summary>
    /// Debug reload: swaps in the new row list without moving the cursor.
    /// </summary>
    private void evCompleteLoadDebug() {
        _isPlayText = false;
        _rowData.setChangeRowList( _listStoryData );
        _debugIdxHistory.Clear();
        _isStoryReloading = false;
        GM.StopLoading();
        startResourcesDownloadStart();
    }

    /// <summary>
    /// Sends the end request directly, or from the callback when a ScenarioEnd tutorial takes over.
    /// </summary>
    private void checkEndScene() {
        if( ! csTutorialManager.CheckTutorial( csTutorialMasterInfo.StartType.ScenarioEnd, GM.GameInfo.CurrentStoryInfo.SceMasterId, ( csTutorialMasterInfo info ) => {
            sendEndScene();
        } ) ) {
            sendEndScene();
        }
    }

    private void sendGetUserStates() {
        string[] param = new string[0];
        GM.NetMgr.SendPacket( param, csNetManager.Url_Type.MyGetUserState, gameObject, receiveData );
    }

    /// <summary>
    /// End requests carry the scene master id, except the route end, which sends no parameters;
    /// every reply goes to receiveData.
    /// </summary>
    private void sendEndScene() {
        string[] param = new string[] { "sce_master_id", _storyDatas.SceneMasterId };
        GM.NetMgr.SendPacket( param, csNetManager.Url_Type.STEndScene, gameObject, receiveData );
    }

    private void sendEndStage( string idx ) {
        string[] param = new string[] { "sce_master_id", _storyDatas.SceneMasterId };
        GM.NetMgr.SendPacket( param, csNetManager.Url_Type.STEndStage, gameObject, receiveData );
    }

    private void sendEndRoute() {
        string[] param = new string[0];
        GM.NetMgr.SendPacket( param, csNetManager.Url_Type.STEndRoute, gameObject, receiveData );
    }

    private void sendEndSideScene( string sceId ) {
        string[] param = new string[] { "sce_master_id", sceId };
        GM.NetMgr.SendPacket( param, csNetManager.Url_Type.STEndSideScene, gameObject, receiveData );
    }

    /// <summary>
    /// Parameters are name and value pairs in one flat array.
    /// </summary>
    private void sendSetSiori( string idx, string doubtInfo, string selectInfo, string doubtCnt, string doubtTry, string selectLink, string usedItem ) {
        string[] param = new string[] {
            "siori_idx", idx,
            "siori_doubt_info", doubtInfo,
            "siori_doubt_try_info", doubtTry,
            "siori_doubt_cnt", doubtCnt,
            "siori_selection_info", selectInfo,
            "siori_selection_link", selectLink,
            "siori_item_id", usedItem
        };
        GM.NetMgr.SendPacket( param, csNetManager.Url_Type.STSetSiori, gameObject, receiveData, receiveErrorData );
    }

    /// <summary>
    /// Returns false only for an empty reply. A reply that passes jsoResultCheck updates status and
    /// then dispatches by request type and by the current story info's class: money, detect, or
    /// thief for anything else.
    /// </summary>
    private bool receiveData( csNetManager.Url_Type type, string jsonStr ) {
        if( jsonStr == null || jsonStr.Equals( string.Empty ) ) {
            return false;
        }

        JSONObject jso = new JSONObject( jsonStr );
        if( jsoUtil.jsoResultCheck( jso ) ) {
            switch( type ) {
            case csNetManager.Url_Type.MyGetUserState:
                csGameManager.jsoParsingUserStatus( jso );
                OnMoveToScene( csGameManager.SceneState.TOPPAGE, new csSceneSwapData(), true );
                break;
            // HP and recovery times are stored first; the save point is reset because the scene is
            // finished.
            case csNetManager.Url_Type.STEndScene: {
                int hp = jsoUtil.jsoIntRead( jso, "res_data", "hp" );
                GM.GameInfo.StatusInfo.HP = hp;
                string updateTime = jsoUtil.jsoStringRead( jso, "res_data", "ticket_update_time" );
                GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = updateTime;
                string updateMaxTime = jsoUtil.jsoStringRead( jso, "res_data", "ticket_update_max_time" );
                GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = updateMaxTime;
                _saveManager.reset();
                if( GM.GameInfo.CurrentStoryInfo is StoryInfoMoney ) {
                    receiveEndSceneProcMoney( jso );
                }
                else if( GM.GameInfo.CurrentStoryInfo is StoryInfoDetect ) {
                    receiveEndSceneProcDetect( jso );
                }
                else {
                    receiveEndSceneProcThief( jso );
                }
                break;
            }
            case csNetManager.Url_Type.STEndStage: {
                int hp = jsoUtil.jsoIntRead( jso, "res_data", "hp" );
                GM.GameInfo.StatusInfo.HP = hp;
                string updateTime = jsoUtil.jsoStringRead( jso, "res_data", "ticket_update_time" );
                GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = updateTime;
                string updateMaxTime = jsoUtil.jsoStringRead( jso, "res_data", "ticket_update_max_time" );
                GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = updateMaxTime;
                if( GM.GameInfo.CurrentStoryInfo is StoryInfoMoney ) {
                    receiveEndStageProcMoney( jso );
                }
                else if( GM.GameInfo.CurrentStoryInfo is StoryInfoDetect ) {
                    receiveEndStageProcDetect( jso );
                }
                else {
                    receiveEndStageProcThief( jso );
                }
                break;
            }
            // Non-money stories go to receiveEndStageProcThief, which has an empty body.
            case csNetManager.Url_Type.STEndRoute: {
                int hp = jsoUtil.jsoIntRead( jso, "res_data", "hp" );
                GM.GameInfo.StatusInfo.HP = hp;
                string updateTime = jsoUtil.jsoStringRead( jso, "res_data", "ticket_update_time" );
                GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = updateTime;
                if( GM.GameInfo.CurrentStoryInfo is StoryInfoMoney ) {
                    receiveEndRouteProcMoney( jso );
                }
                else {
                    receiveEndStageProcThief( jso );
                }
                break;
            }
            case csNetManager.Url_Type.STEndSideScene:
                receiveEndSideSceneProcThief( jso );
                break;
            case csNetManager.Url_Type.STSetSiori:
                csPopup.showPopup( ePOPUP_TYPE.OK, "@@SIORI", "COMPLETE SET SIORI" );
                break;
            }
        }
        return true;
    }

    private bool receiveErrorData( csNetManager.Url_Type type, string jsonStr ) {
        return true;
    }

    /// <summary>
    /// Its only yield is at the end, so it runs to completion in one go: it parses rewards and, at
    /// a season end, builds the season result data.
    /// </summary>
    private IEnumerator endsceneProc( JSONObject jso ) {
        csGameManager.jsoParsingSenarioDefaultInfo( jso );
        csGameManager.parsingCoin( jso );
        int limit = jsoUtil.jsoIntRead( jso, "res_data", "moviereward_view_limit" );
        GM.GameInfo.MovieRewardLimitCount = limit;

        // The first-play flag is cleared after its old value is kept for the result screen.
        if( _storyDatas.SeasonEndFlag ) {
            bool isFirstResult = GM.GameInfo.UserInfo.IsFirstTimePlay;
            GM.GameInfo.UserInfo.IsFirstTimePlay = false;

            int clearCount = jsoUtil.jsoIntRead( jso, "res_data", "season_clear_cnt" );
            bool isLastSeason = jsoUtil.jsoStringRead( jso, "res_data", "final_season_flag" ).Equals( "Y" );
            csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.ThiefSeason );

            int doubtOutcomeCnt = jsoUtil.jsoIntRead( jso, "res_data", "doubt_outcome_cnt" );
            for( int i = 0; i < doubtOutcomeCnt; i++ ) {
                string addFreeCoin = jsoUtil.jsoStringRead( jso, "res_data", "doubt_outcome", i, "add_free_coin" );
                string doubtResult = jsoUtil.jsoStringRead( jso, "res_data", "doubt_outcome", i, "doubt_result" );
                swapData.ThiefData.addDoubtResultData( doubtResult, addFreeCoin );
            }

            int openSideCount = jsoUtil.jsoIntRead( jso, "res_data", "open_ss_list_cnt" );
            for( int i = 0; i < openSideCount; i++ ) {
                string openStageId = jsoUtil.jsoStringRead( jso, "res_data", "open_ss_list", i, "sce_stage_id" );
                swapData.ThiefData.addOpenSSMasterId( openStageId );
            }

            string missionReviewIdx = jsoUtil.jsoStringRead( jso, "res_data", "mission_review_idx" );
            string missionSnsIdx = jsoUtil.jsoStringRead( jso, "res_data", "mission_sns_idx" );
            swapData.ThiefData.setIsFirstResult( isFirstResult || isLastSeason );
            swapData.ThiefData.setSeasonEndData( clearCount );
            swapData.ThiefData.setMissionData( missionReviewIdx, missionSnsIdx );

            // On later clears (count above 1) no result screen is shown: the last season goes home
            // and others call useCoinForThief. A first clear shows the season result with map,
            // next-story and side-map choices.
            if( clearCount > 1 ) {
                if( isLastSeason ) {
                    OnMoveToHome( true, null );
                }
                else {
                    useCoinForThief();
                }
            }
            else {
                csStoryResultThiefSeason comp = csAssistFunc.LoadProjectPrefab<csStoryResultThiefSeason>( "StoryResult", "StoryResultThiefSeason" );
                comp.transform.parent = C.MAINROOT().transform;
                comp.transform.localScale = Vector3.one;
                comp.Init( swapData );
                comp.evStoryMap += () => {
                    OnMoveToHome( true, null );
                };
                comp.evNextStory += () => {
                    useCoinForThief();
                };
                comp.evSideMap += ( ThiefStageData data ) => {
                    OnMoveToHome( true, data.StageId );
                };
            }
        }
        else {
            useCoinForThief();
        }
        yield return null;
    }

    private void receiveEndSceneProcThief( JSONObject jso ) {
        StartCoroutine( endsceneProc( jso ) );
    }

    private void receiveEndStageProcThief( JSONObject jso ) {
    }

    /// <summary>
    /// Shows the acquired-info popup once when any testimony, character or memory count is
    /// positive, waits frame by frame until it closes, refreshes any reward item, then goes home.
    /// </summary>
    private IEnumerator endSidesceneProc( JSONObject jso ) {
        int testimonyCnt = jsoUtil.jsoIntRead( jso, "res_data", "certify_cnt" );
        int charaCnt = jsoUtil.jsoIntRead( jso, "res_data", "charainfo_cnt" );
        int memoryCnt = jsoUtil.jsoIntRead( jso, "res_data", "remember_cnt" );

        bool waitForShowGetInfo = false;
        bool showFlat = false;
        if( testimonyCnt > 0 || charaCnt > 0 || memoryCnt > 0 ) {
            waitForShowGetInfo = true;
        }

        while( waitForShowGetInfo ) {
            if( ! showFlat ) {
                showFlat = true;
                csStoryThiefCharaInfoGetPopup.showPopup( charaCnt, testimonyCnt, memoryCnt, () => {
                    waitForShowGetInfo = false;
                } );
            }
            yield return null;
        }

        string itemId = jsoUtil.jsoStringRead( jso, "res_data", "item_id" );
        int itemCnt = jsoUtil.jsoIntRead( jso, "res_data", "item_cnt" );
        if( ! string.IsNullOrEmpty( itemId ) ) {
            csGameManager.refreshUserItemThief( itemId, itemCnt );
        }

        OnMoveToHome( true, null );
    }

    private void receiveEndSideSceneProcThief( JSONObject jso ) {
        StartCoroutine( endSidesceneProc( jso ) );
    }

    /// <summary>
    /// Keeps characters 9 and 10 of scene ids longer than 11 characters: for "01_02_03_04_05" that
    /// is "04". Then stores the scene status and starts the money ticket flow.
    /// </summary>
    private void receiveEndSceneProcMoney( JSONObject jso ) {
        string sceMasterId = GM.GameInfo.CurrentStoryInfo.SceMasterId;
        csGameManager.jsoParsingSenarioDefaultInfo( jso );
        if( sceMasterId.Length > 11 ) {
            _oldSceneNum = sceMasterId.Substring( 9, 2 );
        }
        string sceStatus = jsoUtil.jsoStringRead( jso, "res_data", "sce_status" );
        StoryInfoMoney storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
        storyInfo.setNoMapStatusData( sceStatus );
        useTicketMoney();
    }

    private void receiveEndStageProcMoney( JSONObject jso ) {
        useTicketMoney();
    }

    /// <summary>
    /// Reads the route-end presentation data and clear data from the reply, stores HP and status,
    /// and opens the money result page with it.
    /// </summary>
    private void receiveEndRouteProcMoney( JSONObject jso ) {
        csStoryDatasMoney storyDatas = _storyDatas as csStoryDatasMoney;
        csStoryDatasMoney.EndType endType = storyDatas.SceEndType;
        csStoryResult.StoryResultType resultType = csStoryResult.StoryResultType.MoneyPage;

        csGameManager.jsoParsingSenarioDefaultInfo( jso );
        string hp = jsoUtil.jsoStringRead( jso, "res_data", "hp" );
        GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt( hp );
        csGameManager.parsingCoin( jso );
        string updateTime = jsoUtil.jsoStringRead( jso, "res_data", "ticket_update_time" );
        GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = updateTime;

        string endAniFile = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "end_ani_file" );
        string endAni = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "end_ani" );
        string endAniSe = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "end_ani_se" );
        string contentAdvice = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "content_advice" );
        int contentPosX = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "content_pos_x" );
        int contentPosY = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "content_pos_y" );
        string imgAdvice = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "img_advice" );
        int imgPosX = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "img_pos_x" );
        int imgPosY = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "img_pos_y" );
        string imgAdviceBg = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "img_advice_bg" );
        string mapContent = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "map_content" );
        int mapContentPosX = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "map_content_pos_x" );
        int mapContentPosY = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "map_content_pos_y" );
        string mapImg = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "map_img" );
        int mapImgPosX = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "map_img_pos_x" );
        int mapImgPosY = jsoUtil.jsoIntRead( jso, "res_data", "route_end_info", "map_img_pos_y" );
        string mapPopMessage = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "map_pop_message" );
        string mapAniFile = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "map_ani_file" );
        string mapAni = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "map_ani" );
        string mapAniSe = jsoUtil.jsoStringRead( jso, "res_data", "route_end_info", "map_ani_se" );
        string clearFlag = jsoUtil.jsoStringRead( jso, "res_data", "clear_flag" );
        string allEndAniFile = jsoUtil.jsoStringRead( jso, "res_data", "all_end_ani_file" );
        string allEndAni = jsoUtil.jsoStringRead( jso, "res_data", "all_end_ani" );
        bool isClearItem = jsoUtil.jsoStringRead( jso, "res_data", "clear_item_flag" ).Equals( "Y" );
        string clearItemTitle = jsoUtil.jsoStringRead( jso, "res_data", "clear_item_info", "title" );
        string clearItemMessage = jsoUtil.jsoStringRead( jso, "res_data", "clear_item_info", "message" );

        string sceStatus = jsoUtil.jsoStringRead( jso, "res_data", "sce_status" );
        StoryInfoMoney storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
        storyInfo.setNoMapStatusData( sceStatus );

        string sceneMasterId = _storyDatas.SceneMasterId;
        csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, resultType );
        swapData.MoneyData.setData( sceneMasterId, endType, endAniFile, endAni, endAniSe, contentAdvice, contentPosX, contentPosY, imgAdvice, imgPosX, imgPosY, imgAdviceBg, clearFlag, isClearItem, clearItemTitle, clearItemMessage, allEndAniFile, allEndAni );
        swapData.MoneyData.ClearInfoData.setData( mapContent, mapContentPosX, mapContentPosY, mapImg, mapImgPosX, mapImgPosY, mapPopMessage, mapAniFile, mapAni, mapAniSe );
        OnMoveToScene( csGameManager.SceneState.STORY_RESULT, swapData, true );
    }

    /// <summary>
    /// next_type "scene" spends a ticket for the next scene, "suspect" starts reinvestigation with
    /// its HP cost, and "liar" opens the liars result; any other value does nothing.
    /// </summary>
    private void endSceneDetectNextScene( JSONObject jso, string stageId ) {
        string nextType = jsoUtil.jsoStringRead( jso, "res_data", "next_type" );
        int consumedSuspectHp = jsoUtil.jsoIntRead( jso, "res_data", "consumed_suspect_hp" );
        if( nextType.Equals( "scene" ) ) {
            useTicketDetect();
        }
        else if( nextType.Equals( "suspect" ) ) {
            useTicketForReinvetigationDetect( stageId, consumedSuspectHp );
        }
        else if( nextType.Equals( "liar" ) ) {
            csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars );
            swapData.DetectData.setLiartStageId( stageId );
            OnMoveToScene( csGameManager.SceneState.STORY_RESULT, swapData, true );
        }
    }

    /// <summary>
    /// The stage id is the first eight characters of a 14-character scene id such as
    /// "01_01_01_01_01"; other lengths leave it empty. Points, level, coins and scenario info are
    /// stored, and when a coin recommendation exists its popup must close before the next step
    /// runs.
    /// </summary>
    private void receiveEndSceneProcDetect( JSONObject jso ) {
        string stageId = string.Empty;
        if( ! string.IsNullOrEmpty( _storyDatas.SceneMasterId ) && _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length ) {
            stageId = _storyDatas.SceneMasterId.Substring( 0, "01_01_01".Length );
        }

        int point = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
        int level = jsoUtil.jsoIntRead( jso, "res_data", "level" );
        GM.GameInfo.StatusInfo.KitaPoint = point;
        GM.GameInfo.StatusInfo.Level = level;
        csGameManager.parsingCoin( jso );
        csGameManager.jsoParsingSenarioDefaultInfo( jso );

        string subAttributeIdx = jsoUtil.jsoStringRead( jso, "res_data", "sce_sub_attribute_idx" );
        int prevCnt = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_prev_cnt" );
        // Negative counts from the server are treated as 0.
        if( prevCnt < 0 ) {
            prevCnt = 0;
        }
        int curCnt = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_cur_cnt" );
        if( curCnt < 0 ) {
            curCnt = 0;
        }

        csRecommandCoinDetectInfo recommandInfo = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo( subAttributeIdx );
        if( ! object.ReferenceEquals( recommandInfo, null ) ) {
            if( ! string.IsNullOrEmpty( recommandInfo.GetSaleId ) ) {
                csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo( recommandInfo.GetSaleId );
                string itemId = itemInfo.ItemId;
                csGameManager.refreshUserItemDetect( itemId, curCnt );
            }
            recommandInfo.setItemCountStatus( prevCnt, curCnt );

            csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
            popup.setData( recommandInfo, _storyDatas.SceneMasterId, string.Empty );
            popup.evCancel += () => {
                endSceneDetectNextScene( jso, stageId );
            };
            popup.evFinishedBuyCoin += () => {
                endSceneDetectNextScene( jso, stageId );
            };
        }
        else {
            endSceneDetectNextScene( jso, stageId );
        }
    }

    /// <summary>
    /// Builds the detect stage result: point and level deltas against the values held before this
    /// reply (points going from 120 to 150 show +30), freed stages, retry cost and the perfect or
    /// fail outcome.
    /// </summary>
    private void receiveEndStageProcDetect( JSONObject jso ) {
        int oldPoint = GM.GameInfo.StatusInfo.KitaPoint;
        int oldLevel = GM.GameInfo.StatusInfo.Level;
        int point = jsoUtil.jsoIntRead( jso, "res_data", "pt" );
        int level = jsoUtil.jsoIntRead( jso, "res_data", "level" );
        GM.GameInfo.StatusInfo.KitaPoint = point;
        GM.GameInfo.StatusInfo.Level = level;
        csGameManager.parsingCoin( jso );

        string liarResult = jsoUtil.jsoStringRead( jso, "res_data", "liar_result" );
        bool isPerfect = liarResult.Equals( "Y" );

        int liberationCnt = jsoUtil.jsoIntRead( jso, "res_data", "liberation_stage_cnt" );
        List<ResultStageData> stageList = new List<ResultStageData>();
        for( int i = 0; i < liberationCnt; i++ ) {
            string sceStageId = jsoUtil.jsoStringRead( jso, "res_data", "liberation_stage", i, "sce_stage_id" );
            string thumbnail = jsoUtil.jsoStringRead( jso, "res_data", "liberation_stage", i, "thumbnail" );
            // Each freed stage id gets the suffix "_01_01" before it is stored.
            sceStageId += "_01_01";
            stageList.Add( new ResultStageData( sceStageId, thumbnail ) );
        }

        int consumedReturnHp = jsoUtil.jsoIntRead( jso, "res_data", "consumed_return_hp" );
        bool isNotRetryToLiar = jsoUtil.jsoStringRead( jso, "res_data", "retry_to_liar" ).Equals( "N" );

        string stageId = string.Empty;
        if( ! string.IsNullOrEmpty( _storyDatas.SceneMasterId ) && _storyDatas.SceneMasterId.Length == "01_01_01_01_01".Length ) {
            stageId = _storyDatas.SceneMasterId.Substring( 0, "01_01_01".Length );
        }

        csStoryResult.StoryResultType resultType = csStoryResult.StoryResultType.None;
        if( isPerfect ) {
            resultType = csStoryResult.StoryResultType.DetectPerfect;
        }
        else {
            resultType = csStoryResult.StoryResultType.DetectFail;
        }

        string subAttributeIdx = jsoUtil.jsoStringRead( jso, "res_data", "sce_sub_attribute_idx" );
        int prevCnt = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_prev_cnt" );
        if( prevCnt < 0 ) {
            prevCnt = 0;
        }
        int curCnt = jsoUtil.jsoIntRead( jso, "res_data", "sce_sub_attribute_cur_cnt" );
        if( curCnt < 0 ) {
            curCnt = 0;
        }

        csRecommandCoinDetectInfo recommandInfo = GM.StrMgr.SceSubAttribute.getRecommandCoinDetectInfo( subAttributeIdx );
        if( ! object.ReferenceEquals( recommandInfo, null ) ) {
            if( ! string.IsNullOrEmpty( recommandInfo.GetSaleId ) ) {
                csItemInfo itemInfo = GM.StrMgr.Items.getItemInfo( recommandInfo.GetSaleId );
                string itemId = itemInfo.ItemId;
                csGameManager.refreshUserItemDetect( itemId, curCnt );
            }
            recommandInfo.setItemCountStatus( prevCnt, curCnt );
        }

        csStoryResultSwapData swapData = new csStoryResultSwapData( csGameManager.SceneState.NONE, 0, 0, resultType );
        swapData.DetectData.setResultData( stageId, point - oldPoint, point, level - oldLevel, level, stageList, consumedReturnHp, isNotRetryToLiar, recommandInfo );
        OnMoveToScene( csGameManager.SceneState.STORY_RESULT, swapData, true );
    }

    /// <summary>
    /// Encodes a doubt result as one letter; Failed and any other value give "F".
    /// </summary>
    public static string convertToStrFromDoubtResult( DoubtResult val ) {
        string str = string.Empty;
        switch( val ) {
        case DoubtResult.Success:
            str = "D";
            break;
        case DoubtResult.Neutral:
            str = "N";
            break;
        default:
            str = "F";
            break;
        }
        return str;
    }

    /// <summary>
    /// Inverse of convertToStrFromDoubtResult; unknown strings, null included, give Failed.
    /// </summary>
    public static DoubtResult convertToDoubtResultFromStr( string str ) {
        DoubtResult result = DoubtResult.Failed;
        switch( str ) {
        case "D":
            result = DoubtResult.Success;
            break;
        case "N":
            result = DoubtResult.Neutral;
            break;
        default:
            result = DoubtResult.Failed;
            break;
        }
        return result;
    }
    
    /// <summary>
    /// Cursor over the scenario rows. _currentIndex is the list position of the next row to read,
    /// while the other fields hold the row already read; setCurrentDataFromSceneData reads, and
    /// setNextDataFromSceneData and the jump methods move. Sprite slots carry over from row to row
    /// through setSpriteData.
    /// </summary>
    public class RowData
    {
        private csStory _story;
        public csStory Story {
            get {
                return _story;
            }
            set {
                _story = value;
            }
        }

        /// <summary>
        /// Shared with csStory's list; setAddDataForDoubtFailData and replaceUserNameScenario
        /// change its rows in place.
        /// </summary>
        private List<SceneData> _arrayDatas = null;
        /// <summary>
        /// -1 after setFirstRow; equal to the list count once the scenario has run out.
        /// </summary>
        private int _currentIndex = 0;

        public int CurrentIndex
        {
            get
            {
                return _currentIndex;
            }
        }

        private string _smallId = string.Empty;
        private bool _isHaveData = false;
        private bool _isNewRow = false;
        private int _idx;
        private PageType _page;
        private string _actionId;
        private string _link;
        private string _content;
        private string _mouthFrame;

        public RowData()
        {
        }

        public RowData( RowData data )
        {
            copyRowData( data );
        }

        public int Idx
        {
            get
            {
                return _idx;
            }
        }

        public int MaxIndex
        {
            get
            {
                // 0 before any list is attached.
                return (_arrayDatas != null) ? _arrayDatas.Count : 0;
            }
        }

        public string SmallId
        {
            get
            {
                return _smallId;
            }
        }

        public PageType Page
        {
            get
            {
                return _page;
            }
        }

        /// <summary>
        /// Page code used for tutorial lookups; SELECT_DOUBT, SELECT_ROUTE, PLAY and NONE give an
        /// empty string.
        /// </summary>
        public string PageString
        {
            get
            {
                switch (_page)
                {
                    case PageType.QUIT:
                        return "Q";
                    case PageType.SELECT:
                        return "S";
                    case PageType.SPECIAL_SELECT:
                        return "SS";
                    case PageType.OLD_SELECT:
                        return "OS";
					case PageType.DOUBT_GROUP_RESULT:
						return "DG";
                    case PageType.LINK_JUMP:
                        return "J";
                    case PageType.DOUBT:
                        return "D";
                    case PageType.NEUTRAL_DOUBT:
                        return "N";
                    case PageType.VIBE:
                        return "M";
                    case PageType.PART_SELECT:
                        return "P";
                    case PageType.LAST_SELECT:
                        return "L";
                    case PageType.RETURN_TEXT:
                        return "R";
                    case PageType.SECRET_START:
                        return "CS";
                    case PageType.SECRET_END:
                        return "CE";
                }

                return string.Empty;
            }
        }

        public string ActionId
        {
            get
            {
                return _actionId;
            }
        }

        public string Link
        {
            get
            {
                return _link;
            }
        }

        public string Content
        {
            get
            {
                return _content;
            }
        }

        public bool IsCustomMouseFrame
        {
            get
            {
                return !string.IsNullOrEmpty(_mouthFrame);
            }
        }

        /// <summary>
        /// Parses the mouth frame text; empty or non-numeric text gives 0.
        /// </summary>
        public float MouthFrame
        {
            get
            {
                float frame = 0.0f;
                float.TryParse( _mouthFrame, out frame );
                return frame;
            }
        }

        private List<RowPriority> _listPriority = new List<RowPriority>();

        public List<RowPriority> Priority
        {
            get
            {
                return _listPriority;
            }
        }

        /// <summary>
        /// One front and target column pair parsed from a "front:target" entry.
        /// </summary>
        public class RowPriority
        {
            private string _frontColumn;
            private string _targetColumn;


            public RowPriority( string front, string target )
            {
                _frontColumn = front;
                _targetColumn = target;
            }

            public string FrontColumn
            {
                get
                {
                    return _frontColumn;
                }
            }

            public string TargetColumn
            {
                get
                {
                    return _targetColumn;
                }
            }
        }




        private List<string> _listAlpha = new List<string>();

        public List<string> AlphaColumns
        {
            get
            {
                return _listAlpha;
            }
        }

        /// <summary>
        /// Exact, case-sensitive match against the alpha column names.
        /// </summary>
        public bool checkIsAlphaAnimation( string coloumName )
        {
            bool isAlpha = false;
            foreach(string val in _listAlpha) {
                if(val.Equals(coloumName)) {
                    isAlpha = true;
                    break;
                }
            }

            return isAlpha;
        }

        private List<string> _listTranslate = new List<string>();
        
        public List<string> TranslateColumns
        {
            get
            {
                return _listTranslate;
            }
        }

        /// <summary>
        /// The translate list alternates column names and values; returns the value after a
        /// matching name, or null when the name is missing or has no value.
        /// </summary>
        public string checkIsTranslateAnimation( string coloumName )
        {
            for( int i = 0; i < _listTranslate.Count; i += 2) {
                string val = _listTranslate[i];
                if(val.Equals(coloumName)) {
                    if( (i + 1) < _listTranslate.Count ) {
                        return _listTranslate[i + 1];
                    }
                    break;
                }
            }
            return null;
        }

        /// <summary>
        /// 35 is the fallback for rows whose fontsize is 0 or below.
        /// </summary>
        private int _fontSize = 35;
        public int FontSize {
            get {
                return _fontSize;
            }
        }

        /// <summary>
        /// Slot counts are 2 backgrounds, 7 images, 4 CG effects, 2 background effects, 3 front
        /// effects and 1 button; SceneData rows are indexed in parallel.
        /// </summary>
        private SceneData.SpriteData[] _bg = new SceneData.SpriteData[2];
        private SceneData.SpriteData[] _img = new SceneData.SpriteData[7];
        private SceneData.SpriteData [] _efCg = new SceneData.SpriteData[4];
        private SceneData.SpriteData [] _efBg = new SceneData.SpriteData[2];
        private SceneData.SpriteData _heroine = null;
        private SceneData.SpriteData[] _efFront = new SceneData.SpriteData[3];
        private SceneData.SpriteData[] _btn = new SceneData.SpriteData[1];

        public SceneData.SpriteData [] Bg
        {
            get
            {
                return _bg;
            }
        }

        public SceneData.SpriteData [] Img
        {
            get
            {
                return _img;
            }
        }
        public SceneData.SpriteData [] EfCg
        {
            get
            {
                return _efCg;
            }
        }
        public SceneData.SpriteData [] EfBg
        {
            get
            {
                return _efBg;
            }
        }
        public SceneData.SpriteData Heroine
        {
            get
            {
                return _heroine;
            }
        }
        public SceneData.SpriteData [] EfFront
        {
            get
            {
                return _efFront;
            }
        }
        public SceneData.SpriteData [] Btn
        {
            get
            {
                return _btn;
            }
        }
        private SceneData.LightData _light = null;

        private string _animation = null;
        public string AnimationStr
        {
            get
            {
                return _animation;
            }
        }

        /// <summary>
        /// True for any non-empty animation name other than "NONE".
        /// </summary>
        public bool isAnimation
        {
            get
            {
                return _animation.Length > 0 && ! _animation.Equals( "NONE" );
            }
        }

        private string _sound = null;
        public string Sound
        {
            get
            {
                return _sound;
            }
        }

        private string _bgm = null;
        public string Bgm
        {
            get
            {
                return _bgm;
            }
        }

        private bool _isVibe = false;
        public bool IsVibe
        {
            get
            {
                return _isVibe;
            }
        }

        private int _uCharNo = 0;
        public int UCharNo
        {
            get
            {
                return _uCharNo;
            }
        }
        private int _uCharNo2 = 0;
        public int UCharNo2
        {
            get
            {
                return _uCharNo2;
            }
        }

        private int _uImgNo = 0;
        public int UImgNo
        {
            get
            {
                return _uImgNo;
            }
        }
        public bool IsUImgNoIsIndex
        {
            get
            {
                return CheckUImgNoIsIndex (_uImgNo);
            }
        }
        /// <summary>
        /// 0 means no speaker slot and 100 is excluded too; 1 to 99 and values above 100 count as
        /// slot numbers.
        /// </summary>
        public static bool CheckUImgNoIsIndex (int uImgNo )
        {
            return uImgNo > 0 && uImgNo != 100;
        }
        /// <summary>
        /// Converts the 1-based slot number to an array index, so 3 gives 2; meaningful only when
        /// IsUImgNoIsIndex.
        /// </summary>
        public int UImgNoToIndex
        {
            get
            {
                return (byte)(_uImgNo - 1);
            }
        }

        private ViewType _viewType = ViewType.Normal;
        public ViewType ViewType
        {
            get
            {
                return _viewType;
            }
        }

		private FrameType _frameType = FrameType.NORMAL;
		public FrameType FrameType
		{
			get
			{
				return _frameType;
			}
		}

        private bool _isRelativePosition = false;
        public bool IsRelativePosition
        {
            get
            {
                return _isRelativePosition;
            }
        }

        private Vector2 _framePosition = Vector2.zero;
        public Vector2 FramePosition
        {
            get
            {
                return _framePosition;
            }
        }

        private bool _isHaveFramePosition = false;
        public bool IsHaveFramePosition
        {
            get
            {
                return _isHaveFramePosition;
            }
        }

        private ControllType _controllType = ControllType.NORMAL;
        public ControllType ControllType
        {
            get
            {
                return _controllType;
            }
        }

        /// <summary>
        /// Rows with these types advance themselves from Update's control-type switch, so user
        /// auto-play is skipped for them.
        /// </summary>
        public bool IsControllTypeAuto
        {
            get
            {
                return _controllType == ControllType.AUTOPLAY                                   ||
					   _controllType == ControllType.AUTOPLAY_DISABLE_TOUCH                   ||
					   _controllType == ControllType.ADD_MESSAGE_DOUBT_FAIL                   ||
					   _controllType == ControllType.WAIT_CAM_AUTOPLAY                        ||
                       _controllType == ControllType.WAIT_IMG1_AUTOPLAY                       || 
                       _controllType == ControllType.WAIT_IMG2_AUTOPLAY                       ||
                       _controllType == ControllType.WAIT_IMG3_AUTOPLAY                       ||
                       _controllType == ControllType.WAIT_IMG4_AUTOPLAY                       ||
                       _controllType == ControllType.WAIT_IMG5_AUTOPLAY                       ||
                       _controllType == ControllType.WAIT_IMG6_AUTOPLAY                       ||
                       _controllType == ControllType.WAIT_IMG7_AUTOPLAY                       ||
                       _controllType == ControllType.WAIT_EF_BG1_AUTOPLAY                     ||
                       _controllType == ControllType.WAIT_EF_BG2_AUTOPLAY                     ||
                       _controllType == ControllType.WAIT_BG1_AUTOPLAY                        ||
                       _controllType == ControllType.WAIT_BG2_AUTOPLAY                        ||
                       _controllType == ControllType.WAIT_EF_CG1_AUTOPLAY                     ||
                       _controllType == ControllType.WAIT_EF_CG2_AUTOPLAY                     ||
                       _controllType == ControllType.WAIT_EF_CG3_AUTOPLAY                     ||
                       _controllType == ControllType.WAIT_EF_CG4_AUTOPLAY                     ||
                       _controllType == ControllType.WAIT_EF_F1_AUTOPLAY                      ||
                       _controllType == ControllType.WAIT_EF_F2_AUTOPLAY                      ||
                       _controllType == ControllType.WAIT_EF_F3_AUTOPLAY                      ||
                       _controllType == ControllType.WAIT_CAM_AUTOPLAY_NODELAY;
            }
        }

        private string _cam = null;
        public string Cam
        {
            get
            {
                return _cam;
            }
        }

        public bool IsHaveData
        {
            get
            {
                return _isHaveData;
            }
        }

        public bool IsNewRow
        {
            get
            {
                return _isNewRow;
            }
            set
            {
                _isNewRow = value;
            }
        }
        
        string _contentSubCodes;
        public string ContentSubCodes
        {
            get
            {
                return _contentSubCodes;
            }
        }
        
        /// <summary>
        /// Length of the content after markup removal; checkMinStrCnt compares it with 10.
        /// </summary>
        private int _cntEnableContnetLength;
        public int CntEnableContnetLength
        {
            get
            {
                return _cntEnableContnetLength;
            }
        }
        private bool _isChangedContent = false;
        public bool IsChangedContent
        {
            get
            {
                return _isChangedContent;
            }
        }

        private string _dof = null;
        public string DOF
        {
            get
            {
                return _dof;
            }
        }

		private string _shader = string.Empty;
		public string Shader
		{
			get{ return _shader; }
		}

        /// <summary>
        /// -1 means the row has no delay of its own.
        /// </summary>
        private float _delay = 0.0f;
        
        public float Delay
        {
            get {
                return _delay;
            }
        }

        /// <summary>
        /// Makes the auto delay fall back to the caller's wait, or to none.
        /// </summary>
        public void setIgnoreDelay()
        {
            _delay = -1.0f;
        }


        /// <summary>
        /// Copies every non-sprite field; the row list and the priority, alpha and translate lists
        /// are shared by reference, not cloned.
        /// </summary>
        private void copyWithoutResourcesRowData( RowData data )
        {
            _arrayDatas         = data._arrayDatas;

            _currentIndex       = data._currentIndex;
			_smallId			= data._smallId;
			_isHaveData         = data._isHaveData;
			_isNewRow           = data._isNewRow              ;
			_idx                = data._idx                ;
			_page               = data._page               ;
			_actionId           = data._actionId           ;
			_link               = data._link               ;
			_content            = data._content            ;
            _mouthFrame         = data._mouthFrame;
            _fontSize           = data._fontSize;
            _listPriority       = data._listPriority;
            _listAlpha          = data._listAlpha;
            _listTranslate      = data._listTranslate;
			_animation          = data._animation          ;
			_sound              = data._sound              ;
			_bgm                = data._bgm                ;
			_isVibe             = data._isVibe             ;
			_uCharNo            = data._uCharNo            ;
			_uCharNo2           = data._uCharNo2           ;
			_uImgNo             = data._uImgNo             ;
			_viewType           = data._viewType           ;
			_frameType          = data._frameType          ;
			_isRelativePosition = data._isRelativePosition;
			_framePosition      = data._framePosition;
			_isHaveFramePosition = data._isHaveFramePosition;
			_controllType       = data._controllType       ;
			_cam                = data._cam                ;
            _cntEnableContnetLength = data._cntEnableContnetLength;
			_contentSubCodes = data._contentSubCodes;
			_isChangedContent   = data._isChangedContent;
            _dof                = data._dof;
			_shader				= data._shader;
            _delay              = data._delay;
        }

        /// <summary>
        /// Also takes the sprite slot arrays by reference, so both instances then use the same
        /// arrays.
        /// </summary>
        private void copyRowData( RowData data )
        {
            copyWithoutResourcesRowData( data );
            _bg                 = data._bg;
            _img                = data._img;
            _efCg               = data._efCg;
            _efBg               = data._efBg;
            _heroine            = data._heroine;
            _efFront            = data._efFront;
            _btn                = data._btn;
            _light              = data._light;
            _heroine            = data._heroine;
        }

        /// <summary>
        /// Empties every slot in place.
        /// </summary>
        void resetDatas()
        {
            for( int i = 0; i < _bg.Length; i ++ ) {
                _bg[i] = null;
            }
            for( int i = 0; i < _img.Length; i ++ ) {
                _img[i] = null;
            }
            for( int i = 0; i < _efCg.Length; i ++ ) {
                _efCg[i] = null;
            }
            for( int i = 0; i < _efBg.Length; i ++ ) {
                _efBg[i] = null;
            }
            _heroine = null;
            for( int i = 0; i < _efFront.Length; i ++ ) {
                _efFront[i] = null;
            }
            for( int i = 0; i < _btn.Length; i ++ ) {
                _btn[i] = null;
            }
        }

        /// <summary>
        /// Attaches a row list and rewinds to before its first row, clearing all slots; the first
        /// setPage call then moves the cursor to 0.
        /// </summary>
        public void setFirstRow( List<SceneData> arrayDatas )
        {
            _arrayDatas = arrayDatas;
            _isNewRow = false;
            _currentIndex = -1;
            _page = PageType.NONE;
            resetDatas();
            
            if( C.IsDebugRewind ) {
                var story = csStory.FindObjectOfType<csStory>();
                if(story != null) {
                    story._debugRowList.Clear();
                }
            }
        }
        
        /// <summary>
        /// Swaps the row list but keeps the cursor position.
        /// </summary>
        public void setChangeRowList( List<SceneData> arrayDatas )
        {
            _arrayDatas = arrayDatas;

            if( C.IsDebugRewind ) {
                var story = csStory.FindObjectOfType<csStory>();
                if(story != null) {
                    story._debugRowList.Clear();
                }
            }
        }
        
        /// <summary>
        /// Merges one column into a slot. A null column keeps the slot; a column with Org replaces
        /// it; an empty slot takes the column; otherwise the slot's sprite is copied, taking the
        /// new position when one is given. Example: a slot showing a character and a next-row
        /// column that only sets a position yield a copy of that character at the new position.
        /// </summary>
        void setSpriteData( ref SceneData.SpriteData curData, SceneData.SpriteData data )
        {
            if( data == null ) {
                return;
            }
            
            if( ! string.IsNullOrEmpty(data.Org) ) {
                // original image
                curData = data;
            }
            else if( curData == null ) {
                curData = data;
            }
            else if( ! string.IsNullOrEmpty(data.position) ) {
                string pos = data.position;
                SceneData.SpriteData ss = SceneData.SpriteData.Copy( curData );
                ss.position = pos;
                curData = ss;
            }
            else {
                SceneData.SpriteData ss = SceneData.SpriteData.Copy( curData );
                curData = ss;
            }
        }


        /// <summary>
        /// Walks the column array, whose length must not exceed the slot array's.
        /// </summary>
        void setSpriteData( SceneData.SpriteData[] curDatas, SceneData.SpriteData[] datas )
        {
            for( int i = 0; i < datas.Length; i++ ) {
                setSpriteData( ref curDatas[i], datas[i] );
            }
        }

        /// <summary>
        /// Loads one SceneData row into this cursor: page code, ids, sprite slots merged with the
        /// previous row, sound, camera, control type, parsed lists, delay and frame position. Order
        /// matters because _isChangedContent compares against the previous row's content and
        /// speaker before they are overwritten.
        /// </summary>
        void setDataFromSceneData( SceneData data )
        {
            // Kept so an added-message row inside a doubt can restore the doubt row's identity
            // below.
            var oldIdx       = _idx;
            var oldType      = _page;
            var oldSmallId   = _smallId;
            var oldActionId  = _actionId;
            var oldLink      = _link;

            // Negative idx values become 0.
            _idx                = (data.idx < 0 )          ? 0                        : data.idx;
            _smallId            = data.small_id                                                ;

            // Page type
            switch (data.page) {
            // Unknown codes, empty ones included, make a PLAY page.
            case "Q":
                _page = PageType.QUIT;
                break;
            case "S":
                _page = PageType.SELECT;
                break;
            case "SD":
                _page = PageType.SELECT_DOUBT;
                break;
            case "SR":
                _page = PageType.SELECT_ROUTE;
                break;
            case "SS":
                _page = PageType.SPECIAL_SELECT;
                break;
            case "OS":
                _page = PageType.OLD_SELECT;
                break;
            case "DG":
                _page = PageType.DOUBT_GROUP_RESULT;
                break;
            case "J":
                _page = PageType.LINK_JUMP;
                break;
            case "D":
                _page = PageType.DOUBT;
                break;
            case "N":
                _page = PageType.NEUTRAL_DOUBT;
                break;
            case "M":
                _page = PageType.VIBE;
                break;
            case "P":
                _page = PageType.PART_SELECT;
                break;
            case "L":
                _page = PageType.LAST_SELECT;
                break;
            case "R":
                _page = PageType.RETURN_TEXT;
                break;
            case "CS":
                _page = PageType.SECRET_START;
                break;
            case "CE":
                _page = PageType.SECRET_END;
                break;
            default:
                _page = PageType.PLAY;
                break;
            }

            _actionId           = data.action_id                                   ;
            _link               = data.link                                        ;
            _mouthFrame         = data.mouth_frame;
            _fontSize           = (data.fontsize <= 0 )    ? 35                       : data.fontsize;

            setSpriteData( _bg              , data.bg       );
            setSpriteData( _img             , data.img      );
            setSpriteData( _efCg            , data.ef_cg    );
            setSpriteData( _efBg            , data.ef_bg    );
            // The heroine column is a one-slot array.
            setSpriteData( ref _heroine     ,data.heroine[0]);
            setSpriteData( _efFront         , data.ef_f     );
            setSpriteData( _btn             , data.btn      );

            _light              = data.light                                                   ;
            _animation          = data.animation                                               ;
            _sound              = data.sound                                                   ;
            _bgm                = data.bgm                                                     ;
            _isVibe             = data.vib                                                     ;
            _uImgNo             = ( data.u_img_no < 0 )    ? 0                        : data.u_img_no;

            _viewType           = ViewType.Normal                                              ;
            // The byte from the row is used as a control type directly.
            _controllType       = (ControllType)data.controller                                ;
            
            setPriority( _listPriority, data.priority );
            setAlpha( _listAlpha, data.alpha );
            setTranslate( _listTranslate, data.translate );

            _dof                = data.dof;
            // An empty shader keeps the previous row's shader, unlike dof, which is replaced on
            // every row.
            if(!string.IsNullOrEmpty(data.shader)) {
                _shader = data.shader;
            }
            // Example: "1.5" gives 1.5; an empty value gives -1.
            _delay              = string.IsNullOrEmpty( data.delay )  ? -1.0f : csAssistFunc.ToFloat( data.delay );

            // Content
            _isChangedContent   = string.IsNullOrEmpty(_content) ? true : ! _content.Equals( data.content ) || _uCharNo != data.u_char_no  ||
                                   _controllType == ControllType.ADD_MESSAGE                           ||
								   _controllType == ControllType.ADD_SKIP_MESSAGE_START                ||
								   _controllType == ControllType.ADD_SKIP_MESSAGE_END                  ||
								   _controllType == ControllType.DELETE_PREV_MESSAGE                   ;

            // The change flag above was computed from the previous content and speaker, which are
            // replaced only now.
            _content            = data.content;
            _uCharNo            = (data.u_char_no < 0) ? 0 : data.u_char_no;
            _uCharNo2           = (data.u_char_no2 < 0) ? 0 : data.u_char_no2;
            
            // 再現用に変数を保持
            if( _controllType == ControllType.ADD_SKIP_MESSAGE_START           ||
                _controllType == ControllType.ADD_SKIP_MESSAGE_END) {
                // Keeps the doubt row's idx, page, ids and link, so setJumpPage still sees a doubt
                // page for these added-message rows.
                if( oldType == PageType.DOUBT                   ||
                    oldType == PageType.NEUTRAL_DOUBT            ) {
                    _idx        = oldIdx;
                    _page       = oldType;
                    _smallId    = oldSmallId;
                    _actionId   = oldActionId;
                    _link       = oldLink;
                }
            }


			_frameType = (FrameType)data.frame;
			_isHaveFramePosition = ! string.IsNullOrEmpty( data.framePosition );
			// Looks up the named frame position, then lets x and y sub-values override its
			// coordinates.
			var ScenePosition = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>().StrMgr.ScenePosition;
			_framePosition = (Vector2)ScenePosition.getPosition( data.framePosition );
			_isRelativePosition = ScenePosition.IsRelativePosition( data.framePosition );
			if( data.framePositionSubValues != null && data.framePositionSubValues.ContainsKey("x")) {
				_framePosition.x = csAssistFunc.ToFloat( data.framePositionSubValues["x"] );
			}
			if( data.framePositionSubValues != null && data.framePositionSubValues.ContainsKey("y")) {
				_framePosition.y = csAssistFunc.ToFloat( data.framePositionSubValues["y"] );
			}

            _cam                = data.cam                                                     ;

            _isHaveData         = true;
            
            // Computed last because it reads the new content.
            _contentSubCodes    = strSubCode();
            _cntEnableContnetLength = _contentSubCodes.Length;
        }


        /// <summary>
        /// Example: "a:b;c:d" gives pairs (a, b) and (c, d); entries without exactly one colon are
        /// dropped.
        /// </summary>
        void setPriority( List<RowPriority> list, string strPriority )
        {
            list.Clear();
            if( ! string.IsNullOrEmpty( strPriority ) ) {
                string[] arrays = strPriority.Split(';');
                foreach( var text in arrays ) {
                    var sub = text.Split(':');
                    if(sub.Length == 2) {
                        RowPriority info = new RowPriority( sub[0], sub[1] );
                        list.Add( info );
                    }
                }
            }
        }

        /// <summary>
        /// Splits on ':' and drops empty names, so "bg0::img1" gives bg0 and img1.
        /// </summary>
        void setAlpha( List<string> list, string strAlpha )
        {
            list.Clear();
            if(! string.IsNullOrEmpty( strAlpha ) ) {
                string[] arrays = strAlpha.Split(':');
                foreach( var text in arrays )
                {
                    if( !string.IsNullOrEmpty(text) ) {
                        list.Add(text);
                    }
                }
            }
        }

        /// <summary>
        /// Same split as setAlpha; empty segments are dropped before checkIsTranslateAnimation
        /// pairs names and values.
        /// </summary>
        void setTranslate( List<string> list, string strTranslate )
        {
            list.Clear();
            if(! string.IsNullOrEmpty( strTranslate ) ) {
                string[] arrays = strTranslate.Split(':');
                foreach( var text in arrays )
                {
                    if( !string.IsNullOrEmpty(text) ) {
                        list.Add(text);
                    }
                }
            }
        }



        /// <summary>
        /// Turns the row just shown into a doubt-fail message and inserts it again as the next row
        /// to read. Because _currentIndex already points past the shown row, _currentIndex - 1 is
        /// that row; its SceneData object is rewritten in place and then inserted at _currentIndex,
        /// so the same instance sits at both positions. Afterwards evReadyDoubtFailMessage runs, at
        /// once without a portrait or after the portrait loads.
        /// </summary>
        public void setAddDataForDoubtFailData( string charImg, string ranMessage )
        {
			int index = _currentIndex - 1;
			if (index < 0) index = 0;

			bool isImgNone = string.IsNullOrEmpty( charImg );
			
            // Needs a non-empty list.
            SceneData data      = _arrayDatas[index];
            SceneData curData   = null;
            SceneData.SpriteData curDoubtImg = null;
			ControllType ctrType = this.ControllType;
			if( _currentIndex < _arrayDatas.Count ) {
                curData = _arrayDatas[_currentIndex];
			}

            // Makes sure the row after the message still fills the speaker's slot: an empty slot
            // there gets the current sprite, or a "NONE" sprite when the current one is empty.
            if( IsUImgNoIsIndex ) {
                curDoubtImg = Img[UImgNoToIndex];
                if( curDoubtImg != null && curData != null) {
                    var curCharImg = curData.img[UImgNoToIndex];
                    if( curCharImg == null || ( curCharImg != null && curCharImg.IsNullOrEmpty() ) ) {
                        if( curDoubtImg.IsNullOrEmpty() ) {
                            _arrayDatas[_currentIndex].img[UImgNoToIndex] = new SceneData.SpriteData();
                            _arrayDatas[_currentIndex].img[UImgNoToIndex].Init("NONE", string.Empty);
                        } else {
                            _arrayDatas[_currentIndex].img[UImgNoToIndex] = curDoubtImg;
                        }
                    }
                }
            }
            
            // Strips camera, sound, vibration, position and animation columns so only the message
            // and the speaker remain.
            data.content        = ranMessage;
            data.cam            = string.Empty;
            data.bgm            = string.Empty;
            data.sound          = string.Empty;
            data.mouth_frame    = string.Empty;
            data.vib            = false;
            data.u_char_no2     = 0;
            data.framePosition  = string.Empty;
            
            data.mouth_frame    = string.Empty;
            data.priority       = string.Empty;
            data.alpha          = string.Empty;
            data.translate      = string.Empty;

            data.heroine[0] = null;
            for( int i = 0; i < data.ef_f.Length; i ++ ) {
                data.ef_f[i] = null;
            }
            for( int i = 0; i < data.ef_cg.Length; i ++ ) {
                data.ef_cg[i] = null;
            }
            for( int i = 0; i < data.ef_bg.Length; i ++ ) {
                data.ef_bg[i] = null;
            }
            for( int i = 0; i < data.bg.Length; i ++ ) {
                data.bg[i] = null;
            }
            
            SceneData.SpriteData charData = null;

            // Assumes seven image slots; only the speaker's slot keeps a sprite, rebuilt from
            // charImg at its original position.
            for( int i = 0; i < 7; i ++ ) {
                if( IsUImgNoIsIndex && (UImgNoToIndex == i) ) {
                    if( data.img[i] != null ) {
                        string org = data.img[i].orgPosition;
                        data.img[i] = new SceneData.SpriteData();
                        data.img[i].Init( charImg, org );
                        charData = data.img[i];
                    }
                    else {
                        data.img[i] = null;
                    }
                } else {
                    data.img[i] = null;
                }
            }

			// An ADD_MESSAGE row becomes ADD_MESSAGE_DOUBT_FAIL, anything else AUTOPLAY; both
			// advance by themselves in Update.
			if( ctrType == ControllType.ADD_MESSAGE ) {
				data.controller     = (byte)ControllType.ADD_MESSAGE_DOUBT_FAIL;
			}
			else {
				data.controller     = (byte)ControllType.AUTOPLAY;
			}

			// A portrait resets the frame to 0, NORMAL.
			if( ! isImgNone ) {
				data.frame     		= (byte)0;
			}

			// フォントサイズ
			data.fontsize 		= 35;

            // index 位置にinsertして再開させます。
            // 　             JUMP LINK　含む。はじかれる。
            _arrayDatas.Insert(_currentIndex, data);
            // Clears the current row's animation name, which UpdateToStoryCoroutine passes to
            // startAnimationEnd on the next advance.
            _animation = string.Empty;

            // Without a speaker sprite there is nothing to load.
            if( charData == null )
            {
                if( _story != null ) {
                    _story.evReadyDoubtFailMessage();
                }
            }
            else {
                if( _story != null ) {
                    _story.ResourceLoadManager.startLoad( charData, false, kKEY_RES_LOAD_DOUBTS );
                }
            }
        }

        /// <summary>
        /// Copies a saved row, sharing its arrays; false for null.
        /// </summary>
        public bool setCurrentDataFromRowData( RowData data )
        {
            if( data == null )
            {
                return false;
            }

            copyRowData( data );
            return true;
        }

        /// <summary>
        /// Reads the row at _currentIndex into this cursor without moving it; past the end it
        /// clamps, clears IsHaveData and returns false.
        /// </summary>
        public bool setCurrentDataFromSceneData()
        {
            if(C.IsShowStoryDebugLog) {
                MyDebug.Log( "Set CurFindFindrent Data From Scene Data Index : " + _currentIndex );
            }
            
			if( _currentIndex >= _arrayDatas.Count ) {
				_currentIndex = _arrayDatas.Count;
				_isHaveData = false;
				return false;
			}
			SceneData data = _arrayDatas[_currentIndex];
			setDataFromSceneData( data );

            // Debug rewind keeps one snapshot per idx, taken after the row is read.
            if( C.IsDebugRewind ) {
                var story = csStory.FindObjectOfType<csStory>();
                if (story != null) {
                    bool arHas = false;
                    foreach(RowData ss in story._debugRowList) {
                        if(ss.Idx == Idx) {
                            arHas = true;
                            break;
                        }
                    }
                    if(! arHas) {
                        RowData cpyData = new RowData(this);
                        story._debugRowList.Add( cpyData );
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Moves to the next position; past the end it clamps to the count and clears IsHaveData.
        /// The row is not read here.
        /// </summary>
        public bool setNextDataFromSceneData() {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "Set Next Data From Scene Data Index : " + _currentIndex + " -> " + (_currentIndex + 1) );
            }

            _currentIndex ++;
            if( _currentIndex >= _arrayDatas.Count ) {
                _currentIndex = _arrayDatas.Count;
                _isHaveData = false;
                return false;
            }
            _isNewRow = true;
            return true;
        }
        
        /// <summary>
        /// Used by QUIT pages to end the scenario.
        /// </summary>
        public void setIndexFinishedStory()
        {
            _currentIndex = _arrayDatas.Count;
            _isHaveData   = false;
        }
        
        /// <summary>
        /// Moves back one; before the start it clamps to 0 and clears IsHaveData.
        /// </summary>
        public bool setPrevDataFromSceneData() {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "Set Prev Data From Scene Data Index : " + _currentIndex + " -> " + (_currentIndex - 1) );
            }
            
            _currentIndex --;
            if( _currentIndex < 0 ) {
                _currentIndex = 0;
                _isHaveData = false;
                return false;
            }
            _isNewRow = true;
            return true;
        }
        
        /// <summary>
        /// Searches by the rows' idx field, not the list position; when no row matches, the
        /// position is unchanged but true is still returned.
        /// </summary>
        public bool setPrevDataAtIdx(int idx) {
            for( int i = 0; i < _arrayDatas.Count; i ++ ) {
                SceneData d = _arrayDatas[i];
                if( d.idx == idx ) {
                    _currentIndex = i;
                    _isHaveData = true;
                    break;
                }
            }
            _isNewRow = true;
            return true;
        }


        /// <summary>
        /// Steps forward until the row at the cursor has the wanted small_id; the search begins
        /// after the current position. If none matches it runs past the end and IsHaveData becomes
        /// false, which is returned.
        /// </summary>
        public bool setJumpNextSmallId(string smallId) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "Set Jump Data Index before : " + _currentIndex );
            }

            while( setNextDataFromSceneData() ) {
                if( _arrayDatas[_currentIndex].small_id.Equals( smallId ) ) {
                    break;
                }
            }
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "Set Jump Data Index after : " + _currentIndex );
            }
            _isNewRow = true;
            return IsHaveData;
        }

        /// <summary>
        /// Backward version; it starts one row before the current position and stops at the first
        /// match or after checking position 0, clearing IsHaveData in that case.
        /// </summary>
        public bool setJumpPrevSmallId(string smallId) {
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "Set Jump Data Index before : " + _currentIndex );
            }
            while( setPrevDataFromSceneData() ) {
                if( _arrayDatas[_currentIndex].small_id.Equals( smallId ) ) {
                    break;
                }
            }
            if( C.IsShowStoryDebugLog ) {
                MyDebug.Log( "Set Jump Data Index after : " + _currentIndex );
            }
            _isNewRow = true;
            return IsHaveData;
        }
        
        /// <summary>
        /// True when any row's idx equals the parsed index.
        /// </summary>
        public bool checkEnableSavedata( string index) {
            int idx = csAssistFunc.ToInt( index );
            bool isResult = false;
            if( _arrayDatas.Count > 0 ) {
                foreach( SceneData data in _arrayDatas ) {
                    if( data.idx == idx ) {
                        isResult = true;
                        break;
                    }
                }
            }
            return isResult;
        }


        /// <summary>
        /// Forces duration=0 and delay=0 into a camera string. Examples: "zoom" becomes
        /// "zoom(duration=0,delay=0)"; "zoom(x=1)" becomes "zoom(x=1,duration=0,delay=0)";
        /// "zoom(duration=2,x=1)" becomes "zoom(duration=0,x=1,delay=0)".
        /// </summary>
        private string overrideCamParam( string str )
        {
			if( ! string.IsNullOrEmpty( str ) ) {
				int index = str.IndexOf( "(" );
				if( index < 0 ) {
					str += "(duration=0)";
				}
				else {
					index = str.IndexOf( "duration=" );
					if( index < 0){
						str = str.Substring( 0, str.Length - 1 ) + ",duration=0)";
					}
					else{
                        string sub = str.Substring(0,index);
						string sub2 = str.Substring(index, str.Length-index);
						int index2 = sub2.IndexOf( "," );
						if( index2 < 0 ) {
							str = sub + "duration=0)";
						}
						else {
							str = sub + "duration=0" + sub2.Substring(index2, sub2.Length - index2);
						}
					}
				}
			}
			
			// Same step for delay, run on the string already changed above.
			if( ! string.IsNullOrEmpty( str ) ) {
				int index = str.IndexOf( "(" );
				if( index < 0 ) {
					str += "(delay=0)";
				}
				else {
					index = str.IndexOf( "delay=" );
					if( index < 0){
						str = str.Substring( 0, str.Length - 1 ) + ",delay=0)";
					}
					else{
                        string sub = str.Substring(0,index);
						string sub2 = str.Substring(index, str.Length-index);
						int index2 = sub2.IndexOf( "," );
						if( index2 < 0 ) {
							str = sub + "delay=0)";
						}
						else {
							str = sub + "delay=0" + sub2.Substring(index2, sub2.Length - index2);
						}
					}
				}
			}

            return str;
        }

        /// <summary>
        /// Applies overrideCamParam to every value in a name:value translate string and rejoins it
        /// with a colon after each part. Example: "img0:move(x=1)" gives
        /// "img0:move(x=1,duration=0,delay=0):".
        /// </summary>
        private string overrideTranslateParam( string str )
        {
            if( string.IsNullOrEmpty( str ) ) {
                return str;
            }

            var strs = str.Split(':');

            for( int i = 1; i < strs.Length; i += 2 ) {
                strs[i] = overrideCamParam( strs[i] );
            }
            str = string.Empty;
            for( int i = 0; i < strs.Length; i ++ ) {
                str += strs[i];
                str += ":";
            }

            return str;
        }

        /// <summary>
        /// Rebuilds the name:value string without the pairs for columnName; empty names, such as
        /// the one after a trailing colon, add nothing. Example: "img0:a:bg0:b:" without bg0 gives
        /// "img0:a:".
        /// </summary>
        private string removeTranslateAtColumnName( string trans, string columnName )
        {
            if( !string.IsNullOrEmpty( trans ) ) {
                var strs = trans.Split(':');
                trans = string.Empty;
                for( int i = 0; i < strs.Length; i += 2 ) {
                    if( strs[i].Equals( columnName ) ) {
                        continue;
                    }
                    if( !string.IsNullOrEmpty( strs[i] ) ) {
                        trans += strs[i];
                        trans += ":";
                        trans += strs[i + 1];
                        trans += ":";
                    }
                }
            }

            return trans;
        }

        /// <summary>
        /// Prepares the saved row for resuming: walks the rows leading up to it, following jumps
        /// and past choices, remembers the last BGM, camera, translate, shader, DOF and visible
        /// sprite per slot, and writes them into the saved row's empty columns so it can be drawn
        /// on its own. Cameras and translations are forced to zero duration and delay.
        /// </summary>
        public void setContinueSceneData( csStorySaveManager saveManager )
        {
            var idx = saveManager.Idx;
            if( 0 >= _arrayDatas.Count ) {
                return;
            }

            // The saved row is found by its idx field, not by position.
            int tempIdx         = csAssistFunc.ToInt( idx );
            SceneData selectData = null;

            string bgm = null;
            string cam = null;
            string transform = null;
            string shader = null;
            string dof = null;

            var showBg = new SceneData.SpriteData[2];
            var showImg = new SceneData.SpriteData[7];
            var showEfCg = new  SceneData.SpriteData[4];
            var showEfBg = new SceneData.SpriteData[2];
            var showHeroine = new SceneData.SpriteData[1];
            var showEfF = new SceneData.SpriteData[3];

            for( int i = 0; i < _arrayDatas.Count; i ++ ) {
                SceneData data = _arrayDatas[i];

                if( !string.IsNullOrEmpty( data.bgm ) ) {
                    bgm = data.bgm;
                }
                if( !string.IsNullOrEmpty( data.cam ) ) {
                    cam = data.cam;
                }
                if( !string.IsNullOrEmpty( data.translate ) ) {
                    transform = data.translate;
                }
                if( !string.IsNullOrEmpty( data.shader ) ) {
                    shader = data.shader;
                }
                if( !string.IsNullOrEmpty( data.dof ) ) {
                    dof = data.dof;
                }
                for( int j = 0; j < data.bg.Length; j ++ ) {
                    if( data.bg[j] != null && ! data.bg[j].IsNullOrEmpty() ) {
                        showBg[j] = data.bg[j];
                    }
                }
                for( int j = 0; j < data.img.Length; j ++ ) {
                    if( data.img[j] != null && ! data.img[j].IsNullOrEmpty() ) {
                        showImg[j] = data.img[j];
                    }
                }
                for( int j = 0; j < data.ef_cg.Length; j ++ ) {
                    if( data.ef_cg[j] != null && ! data.ef_cg[j].IsNullOrEmpty() ) {
                        showEfCg[j] = data.ef_cg[j];
                    }
                }
                for( int j = 0; j < data.ef_bg.Length; j ++ ) {
                    if( data.ef_bg[j] != null && ! data.ef_bg[j].IsNullOrEmpty() ) {
                        showEfBg[j] = data.ef_bg[j];
                    }
                }
                for( int j = 0; j < data.heroine.Length; j ++ ) {
                    if( data.heroine[j] != null && ! data.heroine[j].IsNullOrEmpty() ) {
                        showHeroine[j] = data.heroine[j];
                    }
                }
                for( int j = 0; j < data.ef_f.Length; j ++ ) {
                    if( data.ef_f[j] != null && ! data.ef_f[j].IsNullOrEmpty() ) {
                        showEfF[j] = data.ef_f[j];
                    }
                }

                // The target row's own columns are remembered before the match is checked.
                if(data.idx == tempIdx) {
                    _currentIndex = i;
                    selectData = data;
                    break;
                }

                // Moves i so the loop's i++ lands on the row a jump or saved choice leads to.
                setJumpedIndex( ref i, saveManager, data, _arrayDatas );
            }
            if( selectData != null ) {
                // 操作した個所以前のドキュメント強制吸い込み
                if(string.IsNullOrEmpty( selectData.bgm ) && ! string.IsNullOrEmpty( bgm )) {
                    selectData.bgm = string.Copy( bgm );
                }
                if(string.IsNullOrEmpty( selectData.cam ) && ! string.IsNullOrEmpty( cam )) {
                    selectData.cam = string.Copy( cam );
                }
                selectData.cam = overrideCamParam( selectData.cam );

                if(string.IsNullOrEmpty( selectData.translate ) && ! string.IsNullOrEmpty( transform )) {
                    selectData.translate = string.Copy( transform );
                }
                selectData.translate = overrideTranslateParam( selectData.translate );


                if(string.IsNullOrEmpty( selectData.shader ) && ! string.IsNullOrEmpty( shader )) {
                    selectData.shader = string.Copy( shader );
                }
                if(string.IsNullOrEmpty( selectData.dof ) && ! string.IsNullOrEmpty( dof )) {
                    selectData.dof = string.Copy( dof );
                }
                // Per slot: nothing shown before clears the column, something shown but missing
                // here is copied in, and a present column is kept. Slots with a visible sprite
                // lose their translate entry, named "bg0", "img3" and so on.
                for( int i = 0; i < selectData.bg.Length; i ++ ) {
                    if( showBg[i] == null ) {
                        selectData.bg[i] = null;
                    }
                    else if(selectData.bg[i] == null) {
                        selectData.bg[i] = SceneData.SpriteData.Copy( showBg[i] );
                    }

                    if( showBg[i] != null && ! showBg[i].IsNullOrEmpty() && ! showBg[i].isNone() ) {
                        selectData.translate = removeTranslateAtColumnName( selectData.translate, "bg" +  i );
                    }
                }
                for( int i = 0; i < selectData.img.Length; i ++ ) {
                    if( showImg[i] == null ) {
                        selectData.img[i] = null;
                    }
                    else if(selectData.img[i] == null) {
                        selectData.img[i] = SceneData.SpriteData.Copy( showImg[i] );
                    }

                    if( showImg[i] != null && ! showImg[i].IsNullOrEmpty() && ! showImg[i].isNone() ) {
                        selectData.translate = removeTranslateAtColumnName( selectData.translate, "img" +  i );
                    }
                }
                for( int i = 0; i < selectData.ef_cg.Length; i ++ ) {
                    if( showEfCg[i] == null ) {
                        selectData.ef_cg[i] = null;
                    }
                    else if(selectData.ef_cg[i] == null) {
                        selectData.ef_cg[i] = SceneData.SpriteData.Copy( showEfCg[i] );
                    }

                    if( showEfCg[i] != null && ! showEfCg[i].IsNullOrEmpty() && ! showEfCg[i].isNone() ) {
                        selectData.translate = removeTranslateAtColumnName( selectData.translate, "ef_cg" +  i );
                    }
                }
                for( int i = 0; i < selectData.ef_bg.Length; i ++ ) {
                    if( showEfBg[i] == null ) {
                        selectData.ef_bg[i] = null;
                    }
                    else if(selectData.ef_bg[i] == null) {
                        selectData.ef_bg[i] = SceneData.SpriteData.Copy( showEfBg[i] );
                    }
                    if( showEfBg[i] != null && ! showEfBg[i].IsNullOrEmpty() && ! showEfBg[i].isNone() ) {
                        selectData.translate = removeTranslateAtColumnName( selectData.translate, "ef_bg" +  i );
                    }
                }
                for( int i = 0; i < selectData.heroine.Length; i ++ ) {
                    if( showHeroine[i] == null ) {
                        selectData.heroine[i] = null;
                    }
                    else if(selectData.heroine[i] == null) {
                        selectData.heroine[i] = SceneData.SpriteData.Copy( showHeroine[i] );
                    }
                    if( showHeroine[i] != null && ! showHeroine[i].IsNullOrEmpty() && ! showHeroine[i].isNone() ) {
                        // The heroine column is named "heroine" without a number.
                        selectData.translate = removeTranslateAtColumnName( selectData.translate, "heroine" );
                    }
                }
                for( int i = 0; i < selectData.ef_f.Length; i ++ ) {
                    if( showEfF[i] == null ) {
                        selectData.ef_f[i] = null;
                    }
                    else if(selectData.ef_f[i] == null) {
                        selectData.ef_f[i] = SceneData.SpriteData.Copy( showEfF[i] );
                    }
                    if( showEfF[i] != null && ! showEfF[i].IsNullOrEmpty() && ! showEfF[i].isNone() ) {
                        selectData.translate = removeTranslateAtColumnName( selectData.translate, "ef_f" +  i );
                    }
                }
            }
        }
        
        // arIndexの参照渡しは優先度高めで
        public static void setJumpedIndex( ref int arIndex, csStorySaveManager saveManager, SceneData data, List<SceneData> arrayDatas )
        {
            // Rows coded J follow their link; S, SD, SR and OS follow the saved choice when there
            // is one; D, N and others do not move.
            switch( data.page ) {
            case "J":
                // リンクジャンプへ次の行は飛ばす
                string link = data.link;
                arIndex     = getJumpedIndex( arIndex, link, arrayDatas );
                break;
            case "D":
            case "N":
                // NO JUMPS
                break;
                // OLDSELECTは選択した場合の対象行へ
            case "S":
            case "SD":
            case "SR":
            case "OS":
                var oldLink = saveManager.getOldSelectedLink( data.action_id );                
                if( ! string.IsNullOrEmpty( oldLink ) ) {
                    arIndex       = getJumpedIndex( arIndex, oldLink, arrayDatas );
                }
                break;
            default:
                break;
            }
        }

        /// <summary>
        /// Returns the position just before the first later row whose small_id is link. Example:
        /// starting at 3 with the target at 7 it returns 6. With no match it returns the last
        /// position, so the caller's loop ends.
        /// </summary>
        static int getJumpedIndex( int arIndex, string link, List<SceneData> arrayDatas )
        {
            int index = arIndex + 1;
            var nextData = arrayDatas[ index ];
            while( ! nextData.small_id.Equals( link ) ) {
                arIndex ++;
                index = arIndex + 1;

                if( index >= arrayDatas.Count ) {
                    break;
                }

                nextData = arrayDatas[ index ];
            }

            return arIndex;
        }

        /// <summary>
        /// Slot numbers 1 to 7 map to "IMG_1" to "IMG_7"; any other value gives null.
        /// </summary>
        public string CurrentImgObjName()
        {
            string name = null;
            switch( _uImgNo )
            {
            case 1:
                name = "IMG_1";
                break;
			case 2:
                name = "IMG_2";
                break;
			case 3:
                name = "IMG_3";
                break;
			case 4:
                name = "IMG_4";
                break;
			case 5:
                name = "IMG_5";
                break;
			case 6:
                name = "IMG_6";
                break;
			case 7:
                name = "IMG_7";
                break;
            default:
                break;
            }
            return name;
        }

        /// <summary>
        /// Counts image slots holding a visible sprite, 0 to 7.
        /// </summary>
        public byte CurrentShowImgCount()
        {
            byte cnt = 0;
            foreach( var data in _img ) {
                if( data != null && ! data.IsNullOrEmpty() && ! data.isNone() ) {
                    cnt ++;
                }
            }
            return cnt;
        }

        /// <summary>
        /// DOUBT gives Success, NEUTRAL_DOUBT Neutral, any other page Failed.
        /// </summary>
        public DoubtResult CheckDoubt()
        {
            DoubtResult res = DoubtResult.Failed;
            
            if(Page == PageType.DOUBT) {
                res = DoubtResult.Success;
            }

            if(Page == PageType.NEUTRAL_DOUBT) {
                res = DoubtResult.Neutral;
            }
            
            return res;
        }

        /// <summary>
        /// USERNAME1 takes the last name and USERNAME2 the first name.
        /// </summary>
        public void replaceUserNameContent(string firstName, string lastName) {
            _content = _content.Replace( "USERNAME1",  lastName );
            _content = _content.Replace( "USERNAME2",   firstName );            
        }

        /// <summary>
        /// Also rewrites every row in the list, so later rows read text that is already replaced.
        /// </summary>
        public void replaceUserNameScenario(string firstName, string lastName) {
            replaceUserNameContent( firstName, lastName );
            
            foreach( var data in _arrayDatas ) {
                data.content = data.content.Replace( "USERNAME1", lastName );
                data.content = data.content.Replace( "USERNAME2",  firstName );
            }
        }

		/// <summary>
		/// Removes bracketed uppercase hex tags such as "[FF0000]" and "[-]" closers.
		/// </summary>
		string strSubColorCode()
		{
			if( string.IsNullOrEmpty( Content ) ) {
				return string.Empty;
			}
			
			var temp = Content;
			temp = csAssistFunc.strSubRegex( temp, "\\[[0-9A-F]+\\]" );
			temp = csAssistFunc.strSubRegex( temp, "\\[-\\]" );

            return temp;
		}
        
        string strSubCode()
        {
            if( string.IsNullOrEmpty( Content ) ) {
                return string.Empty;
            }

			var temp = strSubColorCode();
			temp = csAssistFunc.strSubRegex( temp, "@[f:][0-9]+@" );
			temp = strSubDoubtHintCode( temp );
            return temp;
        }

        string strSubDoubtHintCode( string text ) {
            if( string.IsNullOrEmpty( text ) ) {
                return string.Empty;
            }
            text = text.Replace( "@d:@", string.Empty);
            return text;
        }

        /// <summary>
        /// True when the visible text is shorter than 10 characters.
        /// </summary>
        public bool checkMinStrCnt( )
        {
            return _cntEnableContnetLength < 10;
        }

        //指定した枠（0,1,2）に表示するキャラのu_char_noを返す
        //枠にキャラデータが入っていない場合は0を返す
        public int getImgUCharNo( int imgIndex )
        {
            // Looks the slot's image key up in the image table; 0 when the slot is empty or the
            // entry has no u_char_no.
            var dic = getImgDic(Img[imgIndex]);
            if(dic == null) {
                return 0;
            }

            if( dic != null && dic.ContainsKey("u_char_no")) {
                var val = csAssistFunc.ToInt( dic["u_char_no"]);
                return val;
            }
            return 0;
        }
        
        /// <summary>
        /// Null for an empty slot, an empty key or an entry without u_char_no.
        /// </summary>
        private Dictionary<string, string> getImgDic( SceneData.SpriteData data )
        {
            if(data == null) {
                return null;
            }
            if(string.IsNullOrEmpty( data.imgKey )) {
                return null;
            }
            var dic = C.GM().StrMgr.Imgs.getDic( data.imgKey );
            if(dic != null && dic.ContainsKey("u_char_no")) {
                return dic;
            }
            return null;
        }

        /// <summary>
        /// The copy is read at the same position, so this cursor does not move.
        /// </summary>
        public RowData getNextRow()
        {
            var copyRow = new RowData( this );
            copyRow.setCurrentDataFromSceneData();
            return copyRow;
        }

        // ヒロインの変数を参照します
        public int getImgUCharNoHero()
        {
            // Same lookup for the heroine slot.
            var dic = getImgDic(_heroine);
            if(dic == null) {
                return 0;
            }

            if( dic != null && dic.ContainsKey("u_char_no")) {
                var val = csAssistFunc.ToInt( dic["u_char_no"]);
                return val;
            }
            return 0;
        }

        // 現在表示出来ていた場合、そのスプライトデータを返します。
        public SceneData.SpriteData GetCurrentSpriteData( )
        {
            // The speaker's image slot sprite, or null when the row has no speaker slot.
            if( IsUImgNoIsIndex ) {
                return Img[UImgNoToIndex];
            }
            return null;
        }

        /// <summary>
        /// DOUBT maps to DoubtTrue, NEUTRAL_DOUBT to DoubtNeutral, everything else to DoubtFalse.
        /// </summary>
        public csStoryDoubtPhaseController.DoubtType GetDrawDoubtType( )
        {
            if(Page == PageType.DOUBT) {
                return csStoryDoubtPhaseController.DoubtType.DoubtTrue;
            }

            if(Page == PageType.NEUTRAL_DOUBT) {
                return csStoryDoubtPhaseController.DoubtType.DoubtNeutral;
            }
            
            return csStoryDoubtPhaseController.DoubtType.DoubtFalse;
        }

        public bool isDoubt
        {
            get{
                var dt = GetDrawDoubtType();
                return dt != csStoryDoubtPhaseController.DoubtType.DoubtFalse;
            }
        }
        
        /// <summary>
        /// Each distinct non-empty animation name in the list; null when there are none or no list
        /// is attached.
        /// </summary>
        public HashSet<string> GetAnimations()
        {
            if(_arrayDatas != null && 0 < _arrayDatas.Count) {
                var arAnis = _arrayDatas.FindAll( x => ! string.IsNullOrEmpty( x.animation ) );

                if(0 < arAnis.Count) {
                    var hashSet = new  HashSet<string>();
                    foreach(var data in arAnis) {
                        hashSet.Add( data.animation );
                    }

                    return hashSet;
                }
            }

            return null;
        }

        //特定のデータをもつSceneDataのリストを返す
        public List<SceneData> GetPrivySceneDatas(string key )
        {
            // Rows whose sprites in any slot group use key as full name, mouth full name, front or
            // rear file name; each row is listed at most once.
            if( key == null ) {
                return null;
            }

            var findArray = new List<SceneData>();
            foreach( SceneData data in _arrayDatas ) {
                int count = findArray.Count;

                var array = new List<SceneData.SpriteData[]>();

                array.Add( data.bg );
                array.Add( data.img );
                array.Add( data.ef_cg );
                array.Add( data.ef_bg );
                array.Add( data.heroine );
                array.Add( data.ef_f );
                
                foreach( SceneData.SpriteData[] datas in array ) {
                    foreach( SceneData.SpriteData img in datas ) {
                        if( img == null ) {
                            continue;
                        }
                        if( (img.Fullname != null && key.Equals(img.Fullname)) || (img.FullnameMouse != null && key.Equals(img.FullnameMouse))) {
                            findArray.Add(data);
                            break;
                        }
                        if( (img.frontImgFilename != null && key.Equals(img.frontImgFilename)) || (img.rearImgFilename != null && key.Equals(img.rearImgFilename))) {
                            findArray.Add(data);
                            break;
                        }
                    }
                    // Stops scanning further slot groups once the row was added.
                    if(count != findArray.Count) {
                        break;
                    }
                }
            }

            return findArray;
        }
        
        private void addSpriteDataToList( List<SceneData.SpriteData> list, SceneData.SpriteData[] datas ) {
            if(! object.ReferenceEquals( datas, null )) {
                foreach( SceneData.SpriteData data in datas ) {
                    if( ! object.ReferenceEquals( data, null)) {
                        list.Add( data );
                    }
                }
            }
        }
        /// <summary>
        /// Refills list with the current slots plus the sprites of the row at _currentIndex, which
        /// is the row the next advance will read. Entries shared by both are not merged.
        /// </summary>
        public void setNextRowResources( List<SceneData.SpriteData> list )
        {
            list.Clear();

            // バグ防止の為、最初に読み込んでおく。
            addSpriteDataToList( list, _bg );
            addSpriteDataToList( list, _img );
            addSpriteDataToList( list, _efBg );
            addSpriteDataToList( list, _efCg );
            addSpriteDataToList( list, _efFront );
            
            SceneData.SpriteData[] array = new SceneData.SpriteData[]{_heroine};
            addSpriteDataToList( list, array );

            if( object.ReferenceEquals( _arrayDatas, null ) || _arrayDatas.Count == 0)
            {
                return;
            }
            // At or past the end only the current slots are listed.
            if( _arrayDatas.Count <= _currentIndex ) {
                return;
            }


            var curIdx = _currentIndex;
            
            // 　もし、エラーが出たら、この辺でのエラーです。
            if( object.ReferenceEquals( _arrayDatas[curIdx], null ) ) {
                return;
            }

            addSpriteDataToList( list, _arrayDatas[curIdx].bg );
            addSpriteDataToList( list, _arrayDatas[curIdx].img );
            addSpriteDataToList( list, _arrayDatas[curIdx].ef_bg );
            addSpriteDataToList( list, _arrayDatas[curIdx].ef_cg );
            addSpriteDataToList( list, _arrayDatas[curIdx].ef_f );
            addSpriteDataToList( list, _arrayDatas[curIdx].heroine );
        }

        public void showDebug()
        {
            MyDebug.LogFotmat("arrayDatas = @@, curIdx = @@, isHaveData = @@, _idx = @@, _page = @@, link = @@,content = @@, animation = @@, sound = @@, bgm = @@, vib = @@, uCharNo = @@, uCharNo2 = @@,viewtype = @@, uImgNo = @@",
                              _arrayDatas, _currentIndex, _isHaveData, _idx, _page, _link, _content, _animation, _sound, _bgm, _isVibe, _uCharNo, _uCharNo2, _viewType, _uImgNo );
        }

        /// <summary>
        /// Reads the row at the cursor position into a fresh instance with empty sprite arrays, so
        /// its slots hold only that row's own columns instead of merged ones; the list references
        /// are still shared.
        /// </summary>
        public RowData getDirectCurrentRow()
        {
            var data = new RowData();
            data.copyWithoutResourcesRowData( this );
            data.setCurrentDataFromSceneData();
            return data;
        }

    }

    /// <summary>
    /// Failed is the fallback in both string converters.
    /// </summary>
    public enum DoubtResult
    {
        Success = 0,
        Neutral,
        Failed,
    };

    /// <summary>
    /// Chosen by setJumpPage and consumed by UpdateToStorySetDatas.
    /// </summary>
    public enum PlayType 
    {
        SELECT = 0,
        SELECT_DOUBT ,
        SELECT_ROUTE ,
        SPECIAL_SELECT,
		DOUBT_GROUP_RESULT,
		PART_SELECT,
		LAST_SELECT,
		DOUBT,
        NEUTRAL_DOUBT,
        TEMPDOUBT,
        TEMPNEUTRAL,
		FINISH,
		MOVE,
        PLAY,
        NONE,
    };

	/// <summary>
	/// Phases in drawSetting's order; LOAD_RES_WAIT has no case there and is left only through
	/// evFinishedLoadRes.
	/// </summary>
	public enum PLAY_PHASE
	{
		NONE = 0,
		LOAD_RES,
		LOAD_RES_WAIT,
		RELEASE_RES,
		RELEASE_RES_WAIT,
        STEP_01_PLAY_01,
        STEP_02_WAIT_CAM,
        STEP_03_PLAY_02,
        STEP_04_END,
	};

    /// <summary>
    /// Set from page codes in setDataFromSceneData; NONE appears only before the first row is read.
    /// </summary>
    public enum PageType 
    {
        NONE = 0,
        SELECT = 1,
        SELECT_DOUBT = 2,
        SELECT_ROUTE = 3,
        SPECIAL_SELECT = 4,
        OLD_SELECT = 5,
		DOUBT_GROUP_RESULT = 6,
        LINK_JUMP = 7,
        DOUBT = 8,
        NEUTRAL_DOUBT = 9,
        VIBE = 10,
        QUIT = 11,
        PLAY = 12,
        PART_SELECT = 13,
        LAST_SELECT = 14,
        RETURN_TEXT = 15,
        SECRET_START = 16,
        SECRET_END = 17,
    };

    public enum ViewType {
        Normal = 0,
        SplitTwo,
        SplitThree,
        SplitFour,
    }

    /// <summary>
    /// Cast straight from the row's frame byte; values jump in groups, such as 11 for the opacity
    /// frames and 51 for the H_ frames.
    /// </summary>
    public enum FrameType
    {
        NORMAL = 0,
        TWIN01,
        TWIN02,
        NOTARGET_TWIN01_ICON,
        NOTARGET_TWIN02_ICON,
        NOTARGET_ICON,
        NOTARGET,
        MIND1,
        MIND2,
        SURPRISE,
        NARRATION = 10,
        
        OPACITY_NORMAL = 11,
        OPACITY_BIG,
        OPACITY_TWIN01,
        OPACITY_TWIN02,
        OPACITY_NOTARGET_TWIN01_ICON,
        OPACITY_NOTARGET_TWIN02_ICON,
        OPACITY_NOTARGET_ICON,
        OPACITY_BIG_NOTARGET_ICON,
        OPACITY_NOTARGET,
        OPACITY_BIG_NOTARGET,
        OPACITY_MIND1,
        OPACITY_MIND2,
        OPACITY_SURPRISE,
        OPACITY_PHONE,
        OPACITY_LONG_ARROW_UP,
        OPACITY_LONG_ARROW_DOWN,
        OPACITY_PHONE_ICON,
        OPACITY_IMITATIVE,
        
        OLD_STYLE = 30,

        MIND3 = 35,
        MIND4,
        PHONE,
        PHONE_ICON,
        MIND5,
        OPACITY_MIND5,
        MIND6,
        OPACITY_MIND6,
        
        H_NORMAL         = 51,
        ONLYLABEL        = 52,
        H_ONLYLABEL      = 53,
        H_ONLYLABEL_CENTER = 54,
        H_ONLYLABEL_CENTER_LEFT = 55,
        TUTO_DETECT         = 101,
    }

    /// <summary>
    /// Cast straight from the row's controller byte, so the explicit values must match the scenario
    /// data. Groups start at fixed values: 20, 30, 40 and 50 for self-advancing waits, 60 for
    /// data-only rows, 70 for message handling, and 80 to 130 for waits that do not advance by
    /// themselves.
    /// </summary>
    public enum ControllType
    {
        NORMAL = 0, 
        AUTOPLAY,
		AUTOPLAY_DISABLE_TOUCH,
        WAIT_CAM,     
        WAIT_CAM_AUTOPLAY,    
        WAIT_IMG1_AUTOPLAY,
        WAIT_IMG2_AUTOPLAY,
        WAIT_IMG3_AUTOPLAY,
        WAIT_IMG4_AUTOPLAY,
        WAIT_IMG5_AUTOPLAY,
        WAIT_IMG6_AUTOPLAY,
        WAIT_IMG7_AUTOPLAY,
        WAIT_EF_BG1_AUTOPLAY= 20,
        WAIT_EF_BG2_AUTOPLAY,
        WAIT_BG1_AUTOPLAY   = 30,
        WAIT_BG2_AUTOPLAY,
        WAIT_EF_CG1_AUTOPLAY= 40,
        WAIT_EF_CG2_AUTOPLAY,
        WAIT_EF_CG3_AUTOPLAY,
        WAIT_EF_CG4_AUTOPLAY,
        WAIT_EF_F1_AUTOPLAY = 50,
        WAIT_EF_F2_AUTOPLAY,
        WAIT_EF_F3_AUTOPLAY,
		SET_DATA			= 60,
        ADD_MESSAGE         = 70,
        ADD_SKIP_MESSAGE_START,
        ADD_SKIP_MESSAGE_END,
        DELETE_PREV_MESSAGE ,
		ADD_MESSAGE_DOUBT_FAIL	= 74,
        WAIT_EF_F1          = 80,
        WAIT_EF_F2          ,
        WAIT_EF_F3          ,
        WAIT_EF_CG1         = 90,
        WAIT_EF_CG2         ,
        WAIT_EF_CG3         ,
        WAIT_EF_CG4         ,
        WAIT_IMG1           = 100,
        WAIT_IMG2           ,
        WAIT_IMG3           ,
        WAIT_IMG4           ,
        WAIT_IMG5           ,
        WAIT_IMG6           ,
        WAIT_IMG7           ,
        WAIT_EF_BG1         = 110,
        WAIT_EF_BG2         ,
        WAIT_BG1            = 120,
        WAIT_BG2            ,
        WAIT_BTN1           = 130,

        /// <summary>
        /// Also counted as an auto type by IsControllTypeAuto.
        /// </summary>
        WAIT_CAM_AUTOPLAY_NODELAY = 204,
    }
}
