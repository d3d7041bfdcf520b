/*
 * Drives the game's top page and its developer test menu. On start it either jumps straight into a
 * sample story, when sample-test mode is on, or does the normal setup: it loads the story save
 * data, sets the start label and badges, spawns the first top animation and builds the debug
 * widgets. Public handlers wired to UI buttons change scenes through GM.MoveScene, open popups or
 * send network requests. Every request made here passes receiveData as its callback, and
 * receiveData handles the reply by its Url_Type. _saveManager stays null until Start has run past
 * the sample-mode check, so UpdateView and OnRemoveSaveFile depend on that order.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class csTopPage : csFullSCComponentBase
{
    enum ViewTag {
        Story = 0,
        Shop = 1,
        History = 2,
        Settings = 3,
        Breed = 4
    }

    /// <summary>
    /// Upper bound of the numbered-button search in OnStartTestStory. That loop tries story numbers
    /// -1 through 30, so with no match it ends at this value, 31.
    /// </summary>
    const int STORY_BTN_CNT = 31;
    /// <summary>
    /// These button names are compared with UIButton.current.name in OnStartTestStory when
    /// _toppageVersion is 0. Each one maps to a fixed negative story number from -1 to -9.
    /// </summary>
    const string STORY_BTN_CAMERAWORKS = "Button Start00Camera";
    const string STORY_BTN_KANEDA = "Button Start90Camera1staffa";
    const string STORY_BTN_KANEDA1 = "Button Start90Camera5staffa";
    const string STORY_BTN_KANEDA2 = "Button Start90Camera6staffa";
    const string STORY_BTN_KANEDA3 = "Button Start90Camera7staffa";
    const string STORY_BTN_KANEDA4 = "Button Start90Camera8staffa";
    const string STORY_BTN_KANEDA5 = "Button Start90Camera9staffa";
    const string STORY_BTN_GOZA = "Button Start90Camera2staffb";
    const string STORY_BTN_MAO = "Button Start90Camera3staffc";
    /// <summary>
    /// Prefix for numbered start buttons. OnStartTestStory adds a two-digit number to it, so 7
    /// gives "Button Start07" and -1 gives "Button Start-01".
    /// </summary>
    const string STORY_BTN_NAME = "Button Start";

    /// <summary>
    /// UpdateView does nothing unless _buttons, _labels and _badges are all assigned. It writes
    /// _labels[0], and when _badges is non-empty it indexes entries 0 through 4, so it needs at
    /// least five badges.
    /// </summary>
    [SerializeField] UIButton[] _buttons;
    [SerializeField] UILabel[] _labels;
    [SerializeField] UISprite[] _badges;

    /// <summary>
    /// Both objects are hidden each time a top animation starts. AnimEventEnd shows them again only
    /// while GM.bDebugMode is on.
    /// </summary>
    [SerializeField] GameObject _objChangeTopView = null;
    [SerializeField] GameObject _objChangeTopAnim = null;

    /// <summary>
    /// Start subscribes OnMoveToHistoryPage to this controller's finished event. The
    /// NoticeGetNotice reply in receiveData fills the controller and shows it.
    /// </summary>
    [SerializeField]
    csNoticeController _noticeController;

    /// <summary>
    /// UpdateTopAnimation instantiates these in turn. Each prefab needs an Animation component with
    /// a clip, because PlayCurrentAnimation reads GetComponent&lt;Animation&gt;() and its clip
    /// length with no null check.
    /// </summary>
    [SerializeField]
    GameObject[] _prefabsTopAnimation;

    /// <summary>
    /// The instance currently shown. It is destroyed before the next prefab is instantiated, so
    /// only one exists at a time.
    /// </summary>
    GameObject _objCurrentTopAnimation;
    /// <summary>
    /// Starts at -1 so that the first pre-increment in UpdateTopAnimation selects prefab 0.
    /// </summary>
    int _idxCurrentTopAnimation = -1;
    /// <summary>
    /// Created and loaded in Start. It stays null when sample-test mode returns early.
    /// </summary>
    csStorySaveManager _saveManager;

    /// <summary>
    /// When 0, OnStartTestStory launches a story locally by number. Any other value sends the
    /// button name to the server as a scene master id. When it is 1, the TestAppInfo reply also
    /// triggers a user-state request.
    /// </summary>
    [SerializeField]
    int _toppageVersion;

    /// <summary>
    /// Extra seconds added to the clip length before AnimEventEnd runs.
    /// </summary>
    [SerializeField]
    float _animationWaitTime = 0.6f;

    /// <summary>
    /// When assigned, InitDebug fills this grid with one button per scene id.
    /// </summary>
    [SerializeField]
    UIGrid _grid;

    /// <summary>
    /// These three labels are optional. Each one is written only when it is assigned.
    /// </summary>
    [SerializeField]
    UILabel _labelVersion;
    [SerializeField]
    UILabel _labelUserID;
    [SerializeField]
    UILabel _labelCurrerntStage;


    // Use this for initialization
    protected override void Start()
    {
        // Runs the base setup before this page subscribes to events or reads the save data.
        base.Start();
        if (_noticeController != null)
        {
            _noticeController.evFinishedNotice += OnMoveToHistoryPage;
        }

        // Sample-test mode skips all page setup and opens story number 0 directly. The return
        // means the save manager, view, animation and debug request are never initialised in this
        // mode.
        if (C.IsSampleStoryTestMode == true) {
            GM.bCheckResourceMode = false;
            int nStoryNum = 0;
            GM.GameInfo._debugLastPlayIdx = nStoryNum.ToString();
            // Swap data carries the scene to return to (TOPPAGE), two byte values and the story
            // number as a string. The same shape is used by the other story launches below.
            csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, nStoryNum.ToString());
            GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
            return;
        }

        // The save must be loaded before UpdateView, which reads SceneMasterId from it to pick the
        // start label.
        _saveManager = csStorySaveManager.createSaveManager();
        _saveManager.load();

        UpdateView();

        UpdateTopAnimation();

        // Called last, because it sends the first network request and its reply may chain further
        // requests.
        InitDebug();
    }

    /// <summary>
    /// Draws three immediate-mode debug buttons in the top-left corner every frame. The first calls
    /// GameHandler.checkAgeAndLimit with 100, the second creates the age-select popup, and the
    /// third flips AutoUseTicket, with its caption showing the current state.
    /// </summary>
    void OnGUI()
    {
        if (GUI.Button(new Rect(0, 0, 100, 50), "AGE"))
        {
            GameHandler.checkAgeAndLimit(100);
        }
        if (GUI.Button(new Rect(0, 50, 100, 50), "COIN"))
        {
            csSelectAgePopup popup = csSelectAgePopup.createInstanceFromPrefab();
        }
        if (GUI.Button(new Rect(0, 200, 100, 50), (GM.GameInfo.AutoUseTicket ? "HP_AUT" : "HP_MAN")))
        {
            GM.GameInfo.AutoUseTicket = !GM.GameInfo.AutoUseTicket;
        }
    }

    void UpdateTopAnimation()
    {
        // With no prefabs configured, the current animation and index are left as they are.
        if (_prefabsTopAnimation.Length < 1)
        {
            return;
        }

        if (_objCurrentTopAnimation != null)
        {
            Destroy(_objCurrentTopAnimation);
            _objCurrentTopAnimation = null;
        }
        // The wrapped index is stored back so the counter never grows past the array. With 3
        // prefabs the sequence is -1→0, 1, 2, then 3 % 3 = 0 again.
        int nIdx = ++_idxCurrentTopAnimation % (_prefabsTopAnimation.Length);
        _idxCurrentTopAnimation = nIdx;
        // NGUITools.AddChild parents the new instance under this page's GameObject.
        _objCurrentTopAnimation = NGUITools.AddChild(this.gameObject, _prefabsTopAnimation[nIdx]);

        PlayCurrentAnimation();
    }

    /// <summary>
    /// Public so a UI button can replay the current animation. Does nothing if no animation has
    /// been spawned yet.
    /// </summary>
    public void PlayCurrentAnimation()
    {
        if (_objCurrentTopAnimation == null)
        {
            return;
        }

        Animation animation = _objCurrentTopAnimation.GetComponent<Animation>();
        // A press while the clip is still playing is ignored, so the animation is not restarted
        // midway.
        if (animation.isPlaying == false)
        {
            if (_objChangeTopView != null)
            {
                _objChangeTopView.SetActive(false);
            }
            if (_objChangeTopAnim != null)
            {
                _objChangeTopAnim.SetActive(false);
            }

            // Stop before Play rewinds the clip, so it always starts from the first frame.
            animation.Stop();
            animation.Play();

            // StopCoroutine by name only stops coroutines started by name, so the wait is started
            // by name too, and an earlier wait cannot call AnimEventEnd again.
            StopCoroutine("WaitFinishAnimation");
            // The wait covers the whole clip plus the padding, for example a 2.0 s clip with the
            // default 0.6 s gives 2.6 s before AnimEventEnd.
            StartCoroutine("WaitFinishAnimation", animation.clip.length + this._animationWaitTime);
        }
    }

    IEnumerator WaitFinishAnimation(float t) {
        yield return new WaitForSeconds(t);
        AnimEventEnd();
    }
    /// <summary>
    /// アニメーション終了時に呼ばれる
    /// </summary>
    void AnimEventEnd()
    {
        // Outside debug mode the change-view and change-animation objects stay hidden after the
        // first play.
        if (GM.bDebugMode)
        {
            if (_objChangeTopView != null)
            {
                _objChangeTopView.SetActive(true);
            }
            if (_objChangeTopAnim != null)
            {
                _objChangeTopAnim.SetActive(true);
            }
        }
    }

    void UpdateView()
    {
        if (_buttons == null || _labels == null || _badges == null)
        {
            return;
        }

        // A null or empty saved scene master id means there is no save to resume, so the label
        // reads "New Game". Otherwise it reads "Continue".
        string label = string.IsNullOrEmpty(_saveManager.SceneMasterId) ? "New Game" : "Continue";
        if (_labels.Length > 0)
        {
            _labels[0].text = label;
        }
        // Badge visibility is fixed here: entries 1 and 2 are shown, and 0, 3 and 4 are hidden.
        if (_badges.Length > 0)
        {
            _badges[0].gameObject.SetActive(false);
            _badges[1].gameObject.SetActive(true);
            _badges[2].gameObject.SetActive(true);
            _badges[3].gameObject.SetActive(false);
            _badges[4].gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Starts the main story at stage "01" at a cost of one ticket. Each fallback below can end up
    /// calling this method again to retry.
    /// </summary>
    public void OnMoveToStory()
    {
        csGameInfo gb = GM.GameInfo;
        int useTicketNum = 1;
        string stageId = "01";

        bool movePayWall = false;

        // Passes HP, the auto-use flag and coin count to the ticket check. Both success callbacks
        // perform the same move to the main story. When it returns false, the tutorial, shop and
        // HP-charge branches below take over.
        bool isAlertOpen = GameHandlerDetect.useTicket(useTicketNum, gb.StatusInfo.HP, gb.AutoUseTicket, gb.StatusInfo.Coin, movePayWall,
            delegate() {
                GameHandlerThief.moveMainStory(csGameManager.SceneState.TOPPAGE, stageId, useTicketNum);
            },
            delegate() {
                GameHandlerThief.moveMainStory(csGameManager.SceneState.TOPPAGE, stageId, useTicketNum);
            }, null
        );
        if ( false == isAlertOpen ) {
            // If an HP-zero tutorial starts, its completion callback calls OnMoveToStory again, so
            // the whole ticket check re-runs after the tutorial.
            if (csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, (tutorialMasterInfo) => {
                OnMoveToStory();
            }) == true)
            {
                return;
            }
            else if (GM.GameInfo.StatusInfo.Coin <= 0)
            {
                // With no coins, a YES/NO popup is shown. YES moves to the shop without pushing
                // this page on the scene stack, and NO just closes the popup.
                csPopup.showFitPopupYESNO(String.Empty, String.Empty
                    , csGameManager.GetString("CM000065"),
                    (key) => {
                        C.GM().MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
                    },
                    (key) =>
                    {
                        return;
                    },
                    csGameManager.GetString("CM000058")
                );
            }
            else
            {
                // With coins available, the HP charge popup is opened. Its second callback retries
                // OnMoveToStory, and its third starts a free charge through
                // GameHandlerDetect.chargeFree.
                csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top,
                GM.GameInfo.StatusInfo.Coin,
                useTicketNum,
                GM.GameInfo.AutoUseTicket,
                stageId,
                () => {
                }, () => {
                    OnMoveToStory();
                }, () => {
                    GameHandlerDetect.chargeFree(
                                (SocialTypes socialType) => {
                                },
                                () => {
                                }
                                );
                }
                );
            }
        }
    }
    public void OnMoveToShopPage()
    {
        Debug.Log("OnMoveToShopPage");

        // Passes TOPPAGE as the return scene, with both byte values set to 0.
        GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.TOPPAGE, (byte)0, (byte)0));
    }
    public void OnMoveToHistoryPage()
    {
        // Also runs as the notice controller's finished handler, and directly when no notice could
        // be shown.
        GM.MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData(csGameManager.SceneState.TOPPAGE, (byte)6, (byte)0));
    }
    public void OnMoveToBreedPage()
    {
        Debug.Log("OnMoveToBreedPage");
        // Shows only an OK popup and changes no scene.
        csPopup.showPopupOK("key", String.Empty, "Breed", null);
    }

    private void InitDebug() {
        // Sent first, so the build-version check reply can arrive while the labels below are being
        // filled.
        sendGetTestAppInfo();

        if (_labelVersion != null)
        {
            _labelVersion.text = "Ver.20160314_PM062647";
        }
        if (_labelUserID != null)
        {
            _labelUserID.text = "UserID = " + GM.GameInfo.UserInfo.UserID;
        }
        // The scene-jump buttons are built only when a grid is assigned.
        if (_grid != null)
        {
            debugInitThief();
        }

        // Clears the resource-check flag that OnMoveToCheckResourceStory sets, so returning to
        // this page leaves that mode.
        GM.bCheckResourceMode = false;
    }

    /// <summary>
    /// Builds one button per scene id in the grid. Each button's GameObject is named after its id,
    /// because OnStartTestStory reads UIButton.current.name as the scene master id when
    /// _toppageVersion is not 0.
    /// </summary>
    private void debugInitThief() {
        string prefabPath = "Prefabs/TopPage/setCurrentSceneItem";
        string[] labels = { "01_01_01_01_01","01_01_01_02_01","01_01_02_01_01","01_01_02_02_01","01_01_03_01_01","01_01_03_02_01","01_01_04_01_01","01_01_04_02_01","01_01_05_01_01","01_01_05_02_01","01_01_06_01_01","01_01_06_02_01","01_01_07_01_01","01_01_07_02_01","01_01_08_01_01","01_01_08_02_01","01_01_09_01_01","01_01_09_02_01","01_01_10_01_01","01_01_10_02_01","01_01_11_01_01","01_01_11_02_01","01_01_12_01_01","01_01_12_02_01","01_01_13_01_01","01_01_13_02_01","01_01_14_01_01","01_01_14_02_01","01_01_15_01_01","01_01_15_02_01","01_01_16_01_01","01_01_16_02_01","01_01_17_01_01","01_01_17_02_01","01_01_18_01_01","01_01_18_02_01","01_01_19_01_01","01_01_19_02_01","01_01_20_01_01","01_01_20_02_01","01_01_21_01_01","01_01_21_02_01","01_01_22_01_01","01_01_22_02_01",
                            "01_08_01_01_01","01_08_01_02_01","01_08_02_01_01","01_08_02_02_01","01_08_03_01_01","01_08_03_02_01","01_08_04_01_01","01_08_04_02_01",
                            "01_09_01_01_01","01_09_01_02_01",
                            "01_10_01_01_01","01_10_01_02_01",
                            "01_11_01_01_01","01_11_01_02_01",
                            "01_12_01_01_01",
                            "01_13_01_01_01","01_13_01_02_01",
                            "01_14_01_01_01","01_14_01_02_01",
                            "01_03_01_01_01","01_03_01_02_01","01_03_02_01_01","01_03_02_02_01","01_03_03_01_01","01_03_03_02_01","01_03_04_01_01","01_03_04_02_01","01_03_05_01_01","01_03_05_02_01","01_03_06_01_01","01_03_06_02_01","01_03_07_01_01","01_03_07_02_01","01_03_07_01_02","01_03_07_02_02"
                        };
        // Maps some ids to readable captions. Ids without an entry show the raw id.
        Dictionary<string, string> labelDic = new Dictionary<string, string>();
        {
            labelDic.Add("01_08_01_01_01", "boss love 1-1");
            labelDic.Add("01_08_01_02_01", "boss love 1-2");
            labelDic.Add("01_08_02_01_01", "boss love 2-1");
            labelDic.Add("01_08_02_02_01", "boss love 2-2");
            labelDic.Add("01_08_03_01_01", "boss love 3-1");
            labelDic.Add("01_08_03_02_01", "boss love 3-2");
            labelDic.Add("01_08_04_01_01", "boss love 4-1");
            labelDic.Add("01_08_04_02_01", "boss love 4-2");
            labelDic.Add("01_09_01_01_01", "sakusen seikou 1");
            labelDic.Add("01_09_01_02_01", "sakusen seikou 2");
            labelDic.Add("01_10_01_01_01", "hiren 1");
            labelDic.Add("01_10_01_02_01", "hiren 2");
            labelDic.Add("01_11_01_01_01", "uragiri 1");
            labelDic.Add("01_11_01_02_01", "uragiri 2");
            labelDic.Add("01_12_01_01_01", "zan nen 1");
            labelDic.Add("01_12_01_02_01", "zan nen 2");
            labelDic.Add("01_13_01_01_01", "LOVE 1");
            labelDic.Add("01_13_01_02_01", "LOVE 2");
            labelDic.Add("01_14_01_01_01", "BAD 1");
            labelDic.Add("01_14_01_02_01", "BAD 2");
            labelDic.Add("01_03_01_01_01", "barista1-1");
            labelDic.Add("01_03_01_02_01", "barista1-2");
            labelDic.Add("01_03_02_01_01", "barista2-1");
            labelDic.Add("01_03_02_02_01", "barista2-2");
            labelDic.Add("01_03_03_01_01", "barista3-1");
            labelDic.Add("01_03_03_02_01", "barista3-2");
            labelDic.Add("01_03_04_01_01", "barista4-1");
            labelDic.Add("01_03_04_02_01", "barista4-2");
            labelDic.Add("01_03_05_01_01", "barista5-1");
            labelDic.Add("01_03_05_02_01", "barista5-2");
            labelDic.Add("01_03_06_01_01", "barista6-1");
            labelDic.Add("01_03_06_02_01", "barista6-2");
            labelDic.Add("01_03_07_01_01", "barista love1-1");
            labelDic.Add("01_03_07_02_01", "barista love1-2");
            labelDic.Add("01_03_07_01_02", "barista bad1-1");
            labelDic.Add("01_03_07_02_02", "barista bad1-2");
        }

        for (int i = 0; i < labels.Length; ++i)
        {
            var obj = csAssistFunc.LoadResObj(this.gameObject, prefabPath);
            string str = labels[i];
            obj.name = str;

            UILabel label = obj.GetComponentInChildren<UILabel>();
            UIButton button = obj.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, new EventDelegate.Callback(OnStartTestStory));

            string labelValue = String.Empty;
            // Finds the caption by comparing every key with the id. An empty result falls back to
            // the id itself.
            foreach (string key in labelDic.Keys)
            {
                if (key.Equals(str))
                {
                    labelValue = labelDic[key];
                    break;
                }
            }
            if (String.IsNullOrEmpty(labelValue) == false)
            {
                label.text = labelValue;
            }
            else
            {
                label.text = str;
            }

            _grid.AddChild(obj.transform, false);
        }
    }

    /// <summary>
    /// Builds the same kind of scene buttons as debugInitThief from a different id list. Captions
    /// come from labelDic only on an exact key match.
    /// </summary>
    private void debugInitMoney()
    {
        string prefabPath = "Prefabs/TopPage/setCurrentSceneItem";
        string[] labels = { "01_01_01_01_01","01_01_01_02_01","01_01_01_03_01","01_01_01_04_01","01_01_01_05_01","01_01_01_06_01","01_01_02_01_01","01_01_02_02_01","01_01_02_03_01","01_01_02_04_01","01_01_02_05_01","01_01_02_06_01","01_01_03_01_01","01_01_03_02_01","01_01_03_03_01","01_01_03_04_01","01_01_03_05_01","01_01_03_06_01","01_01_04_01_01","01_01_04_02_01","01_01_04_03_01","01_01_04_04_01","01_01_04_05_01","01_01_04_06_01","01_01_05_01_01","01_01_05_02_01","01_01_05_03_01","01_01_05_04_01","01_01_05_05_01","01_01_05_06_01","01_01_06_01_01","01_01_06_02_01","01_01_06_03_01","01_01_06_04_01","01_01_06_05_01","01_01_06_06_01","01_01_07_01_01","01_01_07_02_01","01_01_07_03_01","01_01_07_04_01","01_01_07_05_01","01_01_07_06_01","01_01_08_01_01","01_01_08_02_01","01_01_08_03_01","01_01_08_04_01","01_01_08_05_01","01_01_08_06_01","01_01_09_01_01","01_01_09_02_01","01_01_09_03_01","01_01_09_04_01","01_01_09_05_01","01_01_09_06_01","01_01_10_01_01","01_01_10_02_01","01_01_10_03_01","01_01_10_04_01","01_01_10_05_01","01_01_10_06_01","01_01_10_01_02","01_01_10_02_02","01_01_10_03_02","01_01_10_04_02","01_01_10_05_02","01_01_10_06_02","01_01_10_01_03","01_01_10_02_03","01_01_10_03_03","01_01_10_04_03","01_01_10_05_03","01_01_10_06_03","01_02_05_01_01","01_02_05_02_01","01_02_05_03_01","01_02_05_04_01","01_02_05_05_01","01_02_05_06_01","01_02_06_01_01","01_02_06_02_01","01_02_06_03_01","01_02_06_04_01","01_02_06_05_01","01_02_06_06_01","01_02_07_01_01","01_02_07_02_01","01_02_07_03_01","01_02_07_04_01","01_02_07_05_01","01_02_07_06_01","01_02_08_01_01","01_02_08_02_01","01_02_08_03_01","01_02_08_04_01","01_02_08_05_01","01_02_08_06_01","01_02_09_01_01","01_02_09_02_01","01_02_09_03_01","01_02_09_04_01","01_02_09_05_01","01_02_09_06_01","01_02_10_01_01","01_02_10_02_01","01_02_10_03_01","01_02_10_04_01","01_02_10_05_01","01_02_10_06_01","01_02_10_01_02","01_02_10_02_02","01_02_10_03_02","01_02_10_04_02","01_02_10_05_02","01_02_10_06_02","01_02_10_01_03","01_02_10_02_03","01_02_10_03_03","01_02_10_04_03","01_02_10_05_03","01_02_10_06_03","01_02_11_01_02","01_02_11_02_01","01_02_11_03_01","01_02_11_04_01","01_02_11_05_01","01_02_11_06_01","01_02_11_02_02","01_02_11_03_02","01_02_11_04_02","01_02_11_05_02","01_02_11_06_02","01_02_11_01_03","01_02_11_02_03","01_02_11_03_03","01_02_11_04_03","01_02_11_05_03","01_02_11_06_03","01_02_11_01_04","01_02_11_02_04","01_02_11_03_04","01_02_11_04_04","01_02_11_05_04","01_02_11_06_04","01_02_12_01_01","01_02_12_02_01","01_02_12_03_01","01_02_12_04_01","01_02_12_05_01","01_02_12_06_01","01_02_12_01_02","01_02_12_02_02","01_02_12_03_02","01_02_12_04_02","01_02_12_05_02","01_02_12_06_02","01_02_12_01_03","01_02_12_02_03","01_02_12_03_03","01_02_12_04_03","01_02_12_05_03","01_02_12_06_03","01_02_13_01_01","01_02_13_02_01","01_02_13_03_01","01_02_13_04_01","01_02_13_05_01","01_02_13_06_01","01_02_13_01_02","01_02_13_02_02","01_02_13_03_02","01_02_13_04_02","01_02_13_05_02","01_02_13_06_02","01_03_05_01_01","01_03_05_02_01","01_03_05_03_01","01_03_05_04_01","01_03_05_05_01","01_03_05_06_01","01_03_06_01_01","01_03_06_02_01","01_03_06_03_01","01_03_06_04_01","01_03_06_05_01","01_03_06_06_01","01_03_07_01_01","01_03_07_02_01","01_03_07_03_01","01_03_07_04_01","01_03_07_05_01","01_03_07_06_01","01_03_08_01_01","01_03_08_02_01","01_03_08_03_01","01_03_08_04_01","01_03_08_05_01","01_03_08_06_01","01_03_08_01_02","01_03_08_02_02","01_03_08_03_02","01_03_08_04_02","01_03_08_05_02","01_03_08_06_02","01_03_09_01_01","01_03_09_02_01","01_03_09_03_01","01_03_09_04_01","01_03_09_05_01","01_03_09_06_01","01_03_10_01_01","01_03_10_02_01","01_03_10_03_01","01_03_10_04_01","01_03_10_05_01","01_03_10_06_01","01_03_10_01_02","01_03_10_02_02","01_03_10_03_02","01_03_10_04_02","01_03_10_05_02","01_03_10_06_02","01_03_10_01_03","01_03_10_02_03","01_03_10_03_03","01_03_10_04_03","01_03_10_05_03","01_03_10_06_03","01_03_11_01_03","01_03_11_02_01","01_03_11_03_01","01_03_11_04_01","01_03_11_05_01","01_03_11_06_01","01_03_11_01_02","01_03_11_02_02","01_03_11_03_02","01_03_11_04_02","01_03_11_05_02","01_03_11_06_02","01_03_11_02_03","01_03_11_03_03","01_03_11_04_03","01_03_11_05_03","01_03_11_06_03","01_03_12_01_01","01_03_12_02_01","01_03_12_03_01","01_03_12_04_01","01_03_12_05_01","01_03_12_06_01","01_03_12_01_02","01_03_12_02_02","01_03_12_03_02","01_03_12_04_02","01_03_12_05_02","01_03_12_06_02","01_03_12_01_03","01_03_12_02_03","01_03_12_03_03","01_03_12_04_03","01_03_12_05_03","01_03_12_06_03","01_03_13_01_01","01_03_13_02_01","01_03_13_03_01","01_03_13_04_01","01_03_13_05_01","01_03_13_06_01","01_03_13_01_02","01_03_13_02_02","01_03_13_03_02","01_03_13_04_02","01_03_13_05_02","01_03_13_06_02","01_04_05_01_01","01_04_05_02_01","01_04_05_03_01","01_04_05_04_01","01_04_05_05_01","01_04_05_06_01","01_04_06_01_01","01_04_06_02_01","01_04_06_03_01","01_04_06_04_01","01_04_06_05_01","01_04_06_06_01","01_04_07_01_01","01_04_07_02_01","01_04_07_03_01","01_04_07_04_01","01_04_07_05_01","01_04_07_06_01","01_04_08_01_01","01_04_08_02_01","01_04_08_03_01","01_04_08_04_01","01_04_08_05_01","01_04_08_06_01","01_04_09_01_01","01_04_09_02_01","01_04_09_03_01","01_04_09_04_01","01_04_09_05_01","01_04_09_06_01","01_04_10_01_01","01_04_10_02_01","01_04_10_03_01","01_04_10_04_01","01_04_10_05_01","01_04_10_06_01","01_04_11_01_03","01_04_11_02_01","01_04_11_03_01","01_04_11_04_01","01_04_11_05_01","01_04_11_06_01","01_04_11_01_02","01_04_11_02_02","01_04_11_03_02","01_04_11_04_02","01_04_11_05_02","01_04_11_06_02","01_04_12_01_01","01_04_12_02_01","01_04_12_03_01","01_04_12_04_01","01_04_12_05_01","01_04_12_06_01","01_04_12_01_02","01_04_12_02_02","01_04_12_03_02","01_04_12_04_02","01_04_12_05_02","01_04_12_06_02","01_04_12_01_03","01_04_12_02_03","01_04_12_03_03","01_04_12_04_03","01_04_12_05_03","01_04_12_06_03","01_04_13_01_01","01_04_13_02_01","01_04_13_03_01","01_04_13_04_01","01_04_13_05_01","01_04_13_06_01","01_04_13_01_02","01_04_13_02_02","01_04_13_03_02","01_04_13_04_02","01_04_13_05_02","01_04_13_06_02","01_05_06_01_01","01_05_06_02_01","01_05_06_03_01","01_05_06_04_01","01_05_06_05_01","01_05_06_06_01","01_05_08_01_01","01_05_08_02_01","01_05_08_03_01","01_05_08_04_01","01_05_08_05_01","01_05_08_06_01","01_05_09_01_01","01_05_09_02_01","01_05_09_03_01","01_05_09_04_01","01_05_09_05_01","01_05_09_06_01","01_05_10_01_01","01_05_10_02_01","01_05_10_03_01","01_05_10_04_01","01_05_10_05_01","01_05_10_06_01","01_05_10_01_02","01_05_10_02_02","01_05_10_03_02","01_05_10_04_02","01_05_10_05_02","01_05_10_06_02","01_05_10_01_03","01_05_10_02_03","01_05_10_03_03","01_05_10_04_03","01_05_10_05_03","01_05_10_06_03","01_05_11_01_03","01_05_11_02_01","01_05_11_03_01","01_05_11_04_01","01_05_11_05_01","01_05_11_06_01","01_05_11_01_02","01_05_11_02_02","01_05_11_03_02","01_05_11_04_02","01_05_11_05_02","01_05_11_06_02","01_05_11_02_03","01_05_11_03_03","01_05_11_04_03","01_05_11_05_03","01_05_11_06_03","01_05_12_01_01","01_05_12_02_01","01_05_12_03_01","01_05_12_04_01","01_05_12_05_01","01_05_12_06_01","01_05_12_01_02","01_05_12_02_02","01_05_12_03_02","01_05_12_04_02","01_05_12_05_02","01_05_12_06_02","01_05_12_01_03","01_05_12_02_03","01_05_12_03_03","01_05_12_04_03","01_05_12_05_03","01_05_12_06_03","01_05_13_01_01","01_05_13_02_01","01_05_13_03_01","01_05_13_04_01","01_05_13_05_01","01_05_13_06_01","01_05_13_01_02","01_05_13_02_02","01_05_13_03_02","01_05_13_04_02","01_05_13_05_02","01_05_13_06_02","userA_test_01","userA_test_02","userA_test_03","userB_test_01","userB_test_02","userB_test_03","userC_test_01","userC_test_02","userC_test_03","test_test_01","test_test_02","test_test_03"
                        };
        Dictionary<string, string> labelDic = new Dictionary<string, string>();
        {
            labelDic.Add("1_1", "1_1");
            labelDic.Add("userB_test", "userB_test");
        }

        for (int i = 0; i < labels.Length; ++i)
        {
            var obj = csAssistFunc.LoadResObj(this.gameObject, prefabPath);
            string str = labels[i];
            obj.name = str;

            UILabel label = obj.GetComponentInChildren<UILabel>();
            UIButton button = obj.GetComponent<UIButton>();
            EventDelegate.Add(button.onClick, new EventDelegate.Callback(OnStartTestStory));

            string labelValue = String.Empty;
            foreach (string key in labelDic.Keys)
            {
                if (key.Equals(str))
                {
                    labelValue = labelDic[key];
                    break;
                }
            }
            if (String.IsNullOrEmpty(labelValue) == false)
            {
                label.text = labelValue;
            }
            else
            {
                label.text = str;
            }

            _grid.AddChild(obj.transform, false);
        }
    }

    public void OnMyStatus()
    {
        // Builds a two-line text of the current coin and HP counts and shows it in a scrolling OK
        // popup.
        string str = string.Empty;
        str += "My COIN = " + GM.GameInfo.StatusInfo.Coin.ToString();
        str += "\n";
        str += "My HP = " + GM.GameInfo.StatusInfo.HP.ToString();
        str += "\n";
        csPopup.showPopupLScroll(ePOPUP_TYPE.OK, string.Empty, str);
    }
    public void OnMoveDdrawTest()
    {
        GM.MoveScene(csGameManager.SceneState.TEST_DEPTH2, new csSceneSwapData());
    }

    public void OnSioriList () {
        // Instantiates the story list prefab under the object tagged MainRoot, passing 550 to the
        // loader.
        csFullSCComponentBase component = csFullSCComponentBase.getComponentFromPrefab("Prefabs/Story/StorySioriList", GameObject.FindGameObjectWithTag("MainRoot"), 550);
    }

    public void OnMoveToCheckResourceStory()
    {
        // Turns resource-check mode on and opens story number -10. Start and InitDebug turn the
        // flag off again.
        GM.bCheckResourceMode = true;
        int nStoryNum = -10;
        GM.GameInfo._debugLastPlayIdx = nStoryNum.ToString();
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, nStoryNum.ToString());
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
    }

    public void OnMoveOldTopPage()
    {
        // Destroy takes effect at the end of the frame, so the lines after it still run and load
        // the replacement page under MainRoot.
        Destroy(this.gameObject);
        var mainRootObj = GameObject.FindGameObjectWithTag("MainRoot");
        var scComponent = csAssistFunc.LoadResObj(mainRootObj.gameObject, "Prefabs/TopPage/TopPageOld");
    }
    public void OnMoveNewTopPage()
    {
        // Same swap as OnMoveOldTopPage, but it loads the other top-page prefab.
        Destroy(this.gameObject);
        var mainRootObj = GameObject.FindGameObjectWithTag("MainRoot");
        var scComponent = csAssistFunc.LoadResObj(mainRootObj.gameObject, "Prefabs/TopPage/TopPageNew");
    }
    public void OnUpdateNextAnimation()
    {
        // Lets a UI button move on to the next prefab in the rotation.
        UpdateTopAnimation();
    }

    public void OnStartTestStory()
    {
        // Only this branch launches a story locally. The story number is chosen from the name of
        // the button that was clicked.
        if (_toppageVersion == 0)
        {
            int nStoryNum;
            if (UIButton.current.name.Equals(STORY_BTN_CAMERAWORKS))
            {
                nStoryNum = -1;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_KANEDA))
            {
                nStoryNum = -2;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_GOZA))
            {
                nStoryNum = -3;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_MAO))
            {
                nStoryNum = -4;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_KANEDA1))
            {
                nStoryNum = -5;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_KANEDA2))
            {
                nStoryNum = -6;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_KANEDA3))
            {
                nStoryNum = -7;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_KANEDA4))
            {
                nStoryNum = -8;
            }
            else if (UIButton.current.name.Equals(STORY_BTN_KANEDA5))
            {
                nStoryNum = -9;
            }
            else
            {
                // Used when no named constant matches. It tries "Button Start-01" through "Button
                // Start30"; "Button Start07" stops at 7, and with no match the loop ends at
                // STORY_BTN_CNT (31).
                for (nStoryNum = -1; nStoryNum < STORY_BTN_CNT; nStoryNum++)
                {
                    string str = STORY_BTN_NAME + nStoryNum.ToString("00");

                    if (UIButton.current.name.Equals(str))
                    {
                        break;
                    }
                }
            }

            // The chosen number is stored as the debug last-play index and also carried in the
            // swap data as the story id.
            GM.GameInfo._debugLastPlayIdx = nStoryNum.ToString();
            csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, nStoryNum.ToString());
            GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
        }
        else
        {
            // The button's GameObject name is the scene id assigned in debugInitThief. The server
            // reply is handled in the StaffJumpScene case of receiveData.
            string sceneMasterId = UIButton.current.name;
            sendSetCurrentScene(sceneMasterId);
        }
    }

    public void OnStartMockStory01()
    {
        // Each mock launcher stores its own index (1, 2 or 3) but always passes
        // GM.GameInfo.MockIdx as the story id, with TEST_MOCK as the return scene.
        GM.GameInfo._debugLastPlayIdx = 1.ToString();
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TEST_MOCK, (byte)5, (byte)0, GM.GameInfo.MockIdx.ToString());
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
    }

    public void OnStartMockStory02()
    {
        GM.GameInfo._debugLastPlayIdx = 2.ToString();
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TEST_MOCK, (byte)5, (byte)0, GM.GameInfo.MockIdx.ToString());
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
    }

    public void OnStartMockStory03()
    {
        GM.GameInfo._debugLastPlayIdx = 3.ToString();
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TEST_MOCK, (byte)5, (byte)0, GM.GameInfo.MockIdx.ToString());
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
    }

    public void OnStartMockStory123()
    {
        // Stores the same index as OnStartMockStory01 and builds the same swap data.
        GM.GameInfo._debugLastPlayIdx = 1.ToString();
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TEST_MOCK, (byte)5, (byte)0, GM.GameInfo.MockIdx.ToString());
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData); 
    }

    public void OnResourceDownload()
    {
        // Goes to the login scene without pushing this page on the scene stack.
        GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
    }
    public void OnMoveToDownloadPage()
    {
        // Opens a fixed external download page through Application.OpenURL.
        Application.OpenURL("https://download.example/");
    }
    public void OnSwitchDebugMode()
    {
        // This flag decides whether AnimEventEnd shows the change controls again.
        GM.bDebugMode = !GM.bDebugMode;
    }


    public void OnStartStoryMap()
    {
        // Passes "testId" as the story id to the story map.
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.STORY_MAP, nextSceneSwapData);
    }

    public void OnStartTestStoryBlur()
    {
        // Differs from the other test launches only in the first byte value, 6 here and 7 in the
        // next method.
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)6, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
    }
    public void OnStartTestStoryBlur2()
    {
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)7, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, nextSceneSwapData);
    }
    public void OnStartTestSound()
    {
        // This and the test-scene launches below share the same swap data and differ only in the
        // target scene.
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.TEST_SOUND, nextSceneSwapData);
    }
    public void OnStartLightTest()
    {
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.TEST_Light, nextSceneSwapData);
    }
    public void OnStart3DTestRoom()
    {
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.TEST_3DRoom, nextSceneSwapData);
    }
    public void OnStartTestSpriteStudio()
    {
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.TEST_SS, nextSceneSwapData);
    }
    public void OnStartDoubtAnimation()
    {
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.TEST_DOUBT_ANIMATION, nextSceneSwapData);
    }

    public void OnStartTestStoryPosTestMove()
    {
        csLoadStorySwapData nextSceneSwapData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (byte)5, (byte)0, "testId");
        GM.MoveScene(csGameManager.SceneState.TEST_STORY_POSTEST_MOVE, nextSceneSwapData);
    }

    public void OnBuyCoin()
    {
        // Instantiates the coin purchase object under MainRoot.
        csBuyCoin c = csBuyCoin.getObjectFromPrefab(GameObject.FindGameObjectWithTag("MainRoot"));
    }

    public void OnYongOngoing()
    {
        // The reply is shown as raw JSON text in an OK popup.
        sendTestScenarioYongOngoing();
    }

    public void OnRegistName()
    {
    }
    public void OnOsiraseStartStory()
    {
        // The reply fills the notice controller. If nothing can be shown, the page moves on to the
        // history page instead.
        sendGetNotice();
    }



    public void OnPopupHelp()
    {
        GM.MoveScene(csGameManager.SceneState.HELP);
    }

    public void OnShare()
    {
        // Opens the share popup with empty text, campaign type 19 and the fixed-comment flag set.
        int campaignType = 19;
        bool isFixedComment = true; // 運営からのメッセージは固定文をつかう。
        csSharePopup popup = csSharePopup.showPopup(string.Empty, campaignType, isFixedComment);
        popup.evShareActionComplete += (socialType) =>
        {
        };
        popup.evShareActionCancel += () =>
        {
        };
    }

    private static csPopup.PopupActionYes OnClear_Yes = null;
    private static csPopup.PopupActionNo OnClear_No = null;

    private static csHpChargePopupBase.FinishedProc OnShared_Positive = null;
    private static csHpChargePopupBase.FinishedProc OnShared_Negative = null;


    private static csSharePopup.ShareActionComplete OnShared_Complete = null;
    private static csSharePopup.ShareActionCancel OnShared_Cancel = null;

    private static csSharePopup.ShareActionComplete OnShared_Complete2 = null;
    private static csSharePopup.ShareActionCancel OnShared_Cancel2 = null;

    public void OnProfile()
    {
        // Opens the character info popup with a fixed image name.
        csCharcterInfoPopup.showPopup("img_chara_mei");
    }

    #region 裏技
    public void OnMoveToStaffRoll()
    {
        GM.MoveScene(csGameManager.SceneState.STAFF_ROLL, new csSceneSwapData());
    }
    public void OnCopyFiles()
    {
    }
    public void OnRemoveSaveFile()
    {
        // Relies on Start having created _saveManager, which is not done in sample-test mode.
        _saveManager.reset();
        csPopup.showPopup(ePOPUP_TYPE.OK, "SUCCESS", "REMOVED SAVE FILE");
    }

    #endregion

    /// <summary>
    /// This and the other send helpers below post through GM.NetMgr with this GameObject and
    /// receiveData as the reply handler. This request sends no parameters.
    /// </summary>
    void sendGetTestAppInfo()
    {
        string[] param = {
        };
        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.TestAppInfo, this.gameObject, this.receiveData);

    }

    void sendSetCurrentScene(string sceneMasterId) {
        // Parameters are a flat key/value sequence: the key "sce_master_id" followed by its value.
        string[] param = {
            "sce_master_id", sceneMasterId
        };
        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.StaffJumpScene, this.gameObject, this.receiveData);
    }

    void sendGetNotice()
    {
        string[] param = {
        };
        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.NoticeGetNotice, this.gameObject, this.receiveData);

    }

    /// <summary>
    /// Requested after a staff scene jump, and after the app-info reply when _toppageVersion is 1.
    /// The reply updates the current-stage label.
    /// </summary>
    void sendGetUserStates()
    {
        string[] param = {
        };
        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.MyGetUserState, this.gameObject, this.receiveData);

    }

    void sendTestScenarioYongOngoing()
    {
        string[] param = {
        };
        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.TestScenarioYongOngoing, this.gameObject, this.receiveData);
        
    }


    bool receiveData(csNetManager.Url_Type type, String jsonStr)
    {
        // Returns false only for a null or empty reply. Any other reply returns true, even when
        // the result check fails and nothing is handled.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }
        JSONObject jsonObject = new JSONObject(jsonStr);
        // Replies that fail jsoUtil.jsoResultCheck are ignored entirely.
        if (jsoUtil.jsoResultCheck(jsonObject))
        {
            switch (type)
            {
                default:
                    break;
                case csNetManager.Url_Type.TestAppInfo:
                    {
                        string buildVer = jsoUtil.jsoStringRead(jsonObject, "res_data", "build_ver");
                        // A server build_ver that differs from the build string this client
                        // carries shows the localized LT000013 notice.
                        if ("20160314_PM062647".Equals(buildVer) == false)
                        {
                            csPopup.showPopup(ePOPUP_TYPE.OK, "NOTICE", GM.GetLocalStringFromXML("LT000013"));
                        }
                        if (_toppageVersion == 1)
                        {
                            sendGetUserStates();
                        }
                    }
                    break;
                case csNetManager.Url_Type.StaffJumpScene:
                    // Refreshes the user state so the stage label shows the scene the server just
                    // jumped to, then confirms the jump with a popup.
                    sendGetUserStates();
                    csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("TE000001"));
                    break;
                case csNetManager.Url_Type.NoticeGetNotice:
                    {
                        List<csNoticeInfo> noticeList = new List<csNoticeInfo>();

                        // Reads each notice's fields by index up to notice_list_cnt. A count of 0
                        // gives an empty list.
                        int noticeListCnt = jsoUtil.jsoIntRead(jsonObject, "res_data", "notice_list_cnt");
                        for (int i = 0; i < noticeListCnt; i++)
                        {
                            string n_idx = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "n_idx");
                            string notice_type = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "notice_type");
                            string title = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "title");
                            string content = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "content");
                            string item_id = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "item_id");
                            string is_received = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "is_received");
                            string registdate = jsoUtil.jsoStringRead(jsonObject, "res_data", "notice_list", (int)i, "registdate");

                            csNoticeInfo noticeInfo = new csNoticeInfo(n_idx, notice_type, title, content, item_id, is_received, registdate);
                            noticeList.Add(noticeInfo);
                        }

                        // Show must follow Reset so the new list is displayed. When Show returns
                        // false, the page moves to the history page at once; otherwise the
                        // controller's finished event does so later.
                        _noticeController.Reset(noticeList);
                        bool showOK = _noticeController.Show();
                        if (showOK == false)
                        {
                            OnMoveToHistoryPage();
                        }
                    }
                    break;
                case csNetManager.Url_Type.MyGetUserState:
                    {
                        // Parses the status into GM.GameInfo first, because the placeholders below
                        // read the updated CurrentStoryInfo.
                        csGameManager.jsoParsingUserStatus(jsonObject);

                        string text = csGameManager.GetLocalString("TE000002");
                        // Each placeholder is replaced with text from CurrentStoryInfo: @1d with
                        // the stage number, @2d with the scene number and @1s with the stage
                        // title. A StageNo of "3" turns "@1d" into "3".
                        text = text.Replace("@1d", GM.GameInfo.CurrentStoryInfo.StageNo);
                        text = text.Replace("@2d", GM.GameInfo.CurrentStoryInfo.SceneNo);
                        text = text.Replace("@1s", GM.GameInfo.CurrentStoryInfo.StageTitle);
                        if (_labelCurrerntStage != null)
                        {
                            _labelCurrerntStage.text = text;
                        }      
                    }
                    break;
                case csNetManager.Url_Type.TestScenarioYongOngoing:
                    {
                        // Shows the unparsed JSON reply as the popup message.
                        csPopup.showPopupOK("key", String.Empty, jsonStr, null);
                    }
                    break;
            }
        }
        return true;
    }
}
