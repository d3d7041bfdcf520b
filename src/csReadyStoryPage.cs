/*
 * Runs the ready-story screen for a thief story behind an intro animation. Awake plays the show
 * animation, and the story, back and help handlers and both toggle handlers return early while
 * _isActionLock is set; only evEndShowAnimation clears it. Start takes the scene id and the
 * auto-ticket and auto-save settings from GameInfo. OnMoveStory asks GameHandlerThief to spend HP
 * or tickets. Depending on the outcome, it then plays the end animation with the ticket flag
 * recorded, or moves to the shop.
 */
using UnityEngine;

public class csReadyStoryPage : csFullSCComponentBase {

    [SerializeField]
    private UILabel _labelTitleNumber;
    [SerializeField]
    private UILabel _labelTitle;

    private string _strTitleNumber;
    private string _strTitle;

    private string _strParamSceneId;

    private enum NextSceneType
    {
        None,
        Prev,
        LoadStory,
    }
    /// <summary>
    /// Records which transition the player picked, Prev or LoadStory.
    /// </summary>
    NextSceneType _nextScene;
    private bool _isUsedHPTicket;
    private bool _isNetabare;

    [SerializeField]
    private UIToggle _toggleAutoSaveInfo;
    [SerializeField]
    private UIToggle _toggleAutoHP;

    protected override void Awake()
    {
        base.Awake();

        PlayAnimation (kKEY_ANIM_SHOW, false);
    }
    
    private const string kKEY_ANIM_SHOW         = "ReadyStoryShow";
    private const string kKEY_ANIM_ED           = "ReadyStoryED";
    [SerializeField]
    private UnityEngine.Animation _anim;
    /// <summary>
    /// True from creation until evEndShowAnimation runs.
    /// </summary>
    private bool _isActionLock = true;
    private bool PlayAnimation (string key, bool isReverse)
    {
        // Reverse plays backwards at 1.8x speed from the clip's end; forward plays at normal speed
        // from zero.
        _anim [key].speed = isReverse ? -1.8f : 1f;
        _anim [key].time = isReverse ? _anim [key].length : 0f;
        _anim.Play (key);

        return true;
    }
    private bool IsPlaying (){
        // With no Animation component, nothing counts as playing, so the guards let input through.
        if (_anim == null) {
            return false;
        }

        return _anim.isPlaying;
    }

    protected override void Start()
    {
        // Replaces any scene id given to Init with the current story's id.
        _strParamSceneId = GM.GameInfo.CurrentStoryInfo.SceMasterId;

        _toggleAutoHP.value = GM.GameInfo.AutoUseTicket;
        _toggleAutoSaveInfo.value = GM.GameInfo.AutoSaveInfo;

        UpdateView();
    }

    public void Init(string strParamSceneId, string title)
    {
        _strParamSceneId = strParamSceneId;
        
        _strTitle = title;
    }

    /// <summary>
    /// Stores the number after handing the id and title to the two-argument form.
    /// </summary>
    public void Init(string strParamSceneId, string titleNumber, string title)
    {
        Init (strParamSceneId, title);
        
        _strTitleNumber = titleNumber;
    }

    private void UpdateView()
    {
        _labelTitleNumber.text = _labelTitle.text = _strTitle;
    }

    private void moveToStory(bool isUsedHPTicket, bool isNetabare)
    {
        // ロードシーンに遷移する
        csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE, (int)StoryType.MAINSTORY, 0, _strParamSceneId);
        // Passes the ticket and spoiler flags on to the load scene.
        data.setData(isUsedHPTicket, isNetabare);
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, data);
    }

    private void moveToShop()
    {
        // The shop data names this ready screen as the origin scene.
        GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.READY_STORY, 0, 0));
    }

    private void MoveStoryAnimation(
        bool isUsedHPTicket, 
        bool isNetabare)
    {
        _isUsedHPTicket = isUsedHPTicket;
        // Only records the choice and plays the end animation; no scene change happens here.
        _nextScene = NextSceneType.LoadStory;
        PlayAnimation (kKEY_ANIM_ED, false);
    }

    public void OnMoveStory()
    {
        if (_isActionLock) {
            return;
        }

        if (IsPlaying ()) {
            return;
        }

        csGameInfo gameInfo = GM.GameInfo;

        int needHPTicketCount = 1;
        // The ticket count comes from the current StoryInfoThief and replaces the default of 1.
        needHPTicketCount = gameInfo.getCurrentStoryInfo<StoryInfoThief> ().NeedHPTicket;
        
        GameHandlerThief.useTicket(needHPTicketCount,
                                   gameInfo.StatusInfo.HP,
                                   gameInfo.AutoUseTicket,
                                   gameInfo.StatusInfo.Coin,
                                   // 使う
                                   () =>
                                    {
                                        // The first callback starts the end animation with the
                                        // ticket flag false, the second with it true, and the
                                        // third goes to the shop.
                                        MoveStoryAnimation(false, false);
                                    },
                                   // 使わない（ねたばれありは、判別して動かさなきゃいけない）
                                   () =>
                                    {
                                        MoveStoryAnimation(true, false);
                                    },
                                   // コイン残高なし
                                   () =>
                                   {
                                       moveToShop();
                                   },
                                   null);
    }

    public void OnMovePrev()
    {
        if (_isActionLock) {
            return;
        }

        if (IsPlaying ()) {
            return;
        }

        _nextScene = NextSceneType.Prev;

        GM.MovePrevScene();
    }

    public void OnThiefInfoHelp()
    {
        if (_isActionLock) {
            return;
        }

        csPopup.showPopup (ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString ("ST000004"));
    }

    public void OnThiefHPHelp()
    {
        if (_isActionLock) {
            return;
        }

        csPopup.showPopup (ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString ("ST000005"));
    }

    public void OnChangeAutoHP()
    {
        if (_isActionLock) {
            return;
        }

        // Toggle values are written straight back to the GameInfo fields that Start read.
        GM.GameInfo.AutoUseTicket = _toggleAutoHP.value;
    }
    
    public void OnChangeAutoInfo()
    {
        if (_isActionLock) {
            return;
        }

        GM.GameInfo.AutoSaveInfo = _toggleAutoSaveInfo.value;
    }
    
    public void evEndShowAnimation()
    {
        _isActionLock = false;
    }
}
