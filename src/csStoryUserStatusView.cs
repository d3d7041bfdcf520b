using UnityEngine;

public class csStoryUserStatusView : MonoBehaviour {
    private csGameManager _gm;

    public csGameManager GM {
        get {
            if (_gm == null) {
                _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
            }
            return _gm;
        }
    }

    //============================================================
    // Key
    //============================================================
    [SerializeField]
    private UIPanel _panel;
    public UIPanel Panel {
        get { return _panel; }
    }

    [SerializeField]
    private csStory _story;
    public csStory Story {
        get { return _story; }
        set { _story = value; }
    }

    [SerializeField]
    private csStoryDoubtOrbs _doubtOrbs;
    public csStoryDoubtOrbs DoubtOrbs {
        get { return _doubtOrbs; }
    }

    [SerializeField]
    private csStoryDoubtGlass _doubtGlass;
    public csStoryDoubtGlass DoubtGlass {
        get { return _doubtGlass; }
    }

    [SerializeField]
    private csStoryTicket _ticket;
    public csStoryTicket Ticket {
        get { return _ticket; }
    }

    [SerializeField]
    private csStoryNextScenario _nextScenario;
    public csStoryNextScenario NextScenario {
        get { return _nextScenario; }
    }

    [SerializeField]
    private csStorySioriMenu _sioriMenu;
    public csStorySioriMenu SioriMenu {
        get { return _sioriMenu; }
    }

    [SerializeField]
    private csStoryTitle _title;
    public csStoryTitle Title {
        get { return _title; }
    }

    [SerializeField]
    private GameObject _objDoubtLabel;

    [SerializeField]
    private UILabel _labelStageSubTitle;

    [SerializeField]
    private UILabel _labelSceneSubTitle;

    [SerializeField]
    private UILabel _labelSeasonNum;

    [SerializeField]
    private csStoryMenuBase _optionMenu;
    public csStoryMenuBase OptionMenu {
        get { return _optionMenu; }
    }
    [SerializeField]
    private csStoryMenuMoney _optionMoneyMenu;
    public csStoryMenuMoney OptionMoneyMenu {
        get { return _optionMoneyMenu; }
    }

    public bool IsOptionOpened {
        get {
            if (_optionMoneyMenu != null) {
                return _optionMoneyMenu.IsOpen;
            } else if (_optionMenu != null) {
                return _optionMenu.IsOpen;
            }
            return false;
        }
    }

    [SerializeField]
    private csStoryHPLabelCount _labelHPCount;

    [SerializeField]
    private GameObject[] _objMenuObjs;

    //============================================================
    // 御伽噺用
    //============================================================
    [SerializeField]
    private csStoryThiefPlayProgressBar _progressBar;
    public csStoryThiefPlayProgressBar ProgressBar {
        get { return _progressBar; }
    }

    //============================================================
    // MonoBehaviour Message
    //============================================================
    void Start() {
        _panel = gameObject.GetComponent<UIPanel>();
        if (_optionMenu != null) {
            _optionMenu._story = _story;
        }
        if (_optionMoneyMenu != null) {
            _optionMoneyMenu._story = _story;
        }
        CommitView();
    }

    //============================================================
    // External
    //============================================================
    public void CommitView() {
        if (_doubtOrbs != null) {
            _doubtOrbs.CommitView();
        }

        if (_nextScenario != null) {
            _nextScenario.commitView();
        }

        if (_title != null) {
            _title.ResetTitle();
        }

        if (_objDoubtLabel != null) {
            // 探偵パート以外では探偵パートラベルを表示しない
#if USE_THIEF
#else
            switch (Story.StorySceneType) {
            case StoryType.SCENARIO:
                if (GM.GameInfo.CurrentStoryInfo.Stage == 0 && GM.GameInfo.CurrentStoryInfo.Scene <= 2) {
                    _objDoubtLabel.SetActive(false);
                } else {
                    _objDoubtLabel.SetActive(true);
                }
                break;
            default:
                _objDoubtLabel.SetActive(false);
                break;
            }
#endif
        }

        if (_labelHPCount != null) {
            _labelHPCount.setTargetTime(GM.GameInfo.StatusInfo.NextHPRecoveryDateTime);
            _labelHPCount.resetLabelStats();
        }
    }

    public void resetTitles() {
        if (_labelStageSubTitle != null) {
            if (Story.StorySceneType == StoryType.SIDESTORY) {
                _labelStageSubTitle.text = GM.GameInfo.CurrentStoryInfo.StageTitle;
            } else {
                _labelStageSubTitle.gameObject.SetActive(false);
            }
        }

        if (_labelSceneSubTitle != null) {
            _labelSceneSubTitle.text = GM.GameInfo.CurrentStoryInfo.SceneSubTitle;
        }

        if (_labelSeasonNum != null) {
            if (Story.StorySceneType == StoryType.SIDESTORY) {
                _labelSeasonNum.gameObject.SetActive(false);
            } else {
                string str = GM.GameInfo.CurrentStoryInfo.ThiefSeasonStage;
                if (!string.IsNullOrEmpty(str)) {
                    _labelSeasonNum.text = str;
                } else {
                    _labelSeasonNum.gameObject.SetActive(false);
                }
            }
        }
    }

    public void PlayProgressBar() {
        if (_progressBar != null) {
            _progressBar.Play();
        }
    }

    public void PauseProgressBar() {
        if (_progressBar != null) {
            _progressBar.Pause();
        }
    }

    public void OnHeaderShop() {
        // YESNOポップアップ
        string title = string.Empty;
        string content = string.Empty;
        // "購入画面を表示しますか？"
        string message = csGameManager.GetString("CM000066");
        csPopup.showFitPopupYESNO(title, content, message,
            new csPopup.PopupActionYes((string key) => {
                _story.OnShop();
            }),
            new csPopup.PopupActionNo((string key) => {
            }),
            csGameManager.GetString("CM000058") /* はいを押すと */,
            null);
    }

    public void OnHeaderRepairHp() {
        if (_story.checkUpdateActionEnable() == false) {
            return;
        }
        GameHandlerMoney.repairHp(true, () => {
            CommitView();
        }, () => {
            csStoryMapMoneySwapData data = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 5);
            GM.MoveScene(csGameManager.SceneState.SHOP, data);
        });
    }

    public void ShowStatusView(bool isAnimation) {
        if (_panel.alpha != 1F) {
            if (isAnimation) {
                evUpdate(0F);

                iTweenManager.PlayWithHashTable("StatusView",
                    0F,
                    1F,
                    0.4F,
                    0F,
                    "evUpdate",
                    iTween.EaseType.easeInOutQuad.ToString(),
                    iTween.LoopType.none,
                    gameObject,
                    "evEnd",
                    gameObject);
            } else {
                evUpdate(1F);
            }
        }
    }

    public void HideStatusView(bool isAnimation) {
        if (_panel.alpha != 0F) {
            if (isAnimation) {
                evUpdate(1F);
                iTweenManager.PlayWithHashTable("StatusView",
                    1F,
                    0F,
                    0.4F,
                    0F,
                    "evUpdate",
                    iTween.EaseType.easeInOutQuad.ToString(),
                    iTween.LoopType.none,
                    gameObject,
                    "evEnd",
                    gameObject);
            } else {
                evUpdate(0F);
            }
        }
    }

    private void evUpdate(float v) {
        _panel.alpha = v;

        if (_optionMoneyMenu != null) {
            UIPanel optionMenuPanel = _optionMoneyMenu.GetComponent<UIPanel>();
            if (optionMenuPanel != null) {
                optionMenuPanel.alpha = v;
            }
        }

        if (_objMenuObjs != null) {
            bool isActive = false;
            if (1f <= v) {
                isActive = true;
            }
            for (int i = 0; i < _objMenuObjs.Length; i++) {
                _objMenuObjs[i].SetActive(isActive);
            }
        }
    }

    private void evEnd() {

    }
}
