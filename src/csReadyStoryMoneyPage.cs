/*
 * Shows the pre-story screen for a money-type story. Awake adds a download manager, hides the
 * contents and starts the loading indicator. Start then calls updateView, which derives the title
 * textures from the scene master id in the data passed to Init. It either downloads the background
 * thumbnail or loads a local one, and it reveals the contents and stops loading once the
 * background is set. OnMoveStory spends HP through GameHandlerMoney and otherwise routes the
 * player to the tutorial, the shop prompt or the HP charge popup.
 */
using System.Collections.Generic;
using System.Text;
using System.Collections;
using UnityEngine;

/// <summary>
/// ストーリー開始前画面 シーンクラス.
/// </summary>
public class csReadyStoryMoneyPage : csFullSCComponentBase
{
    [SerializeField]
    private UITexture _texBG;
    [SerializeField]
    private UITexture _texStageSubTitle;
    [SerializeField]
    private UITexture _texStageTitle;
    [SerializeField]
    private UITexture _texSceneSubTitle;
    [SerializeField]
    private UITexture _texRetryDobonPoint;

    [SerializeField]
    private GameObject _objLabelMessage;

    [SerializeField]
    private UILabel _labelStageSubTitle;

    [SerializeField]
    private UILabel _labelStageTitle;
    
    [SerializeField]
    private UILabel _labelSceneSubTitle;

    [SerializeField]
    private GameObject _contents;

    [SerializeField]
    private GameObject _objBtn;
    
    /// <summary>
    /// Added in Awake and used only for the background thumbnail.
    /// </summary>
    private csDownloadManager _downloadManager;
    
    /// <summary>
    /// Set by Init before Start; updateView treats null as a server error.
    /// </summary>
    private csReadyStorySwapData _data = null;

    /// <summary>
    /// Name of the downloaded thumbnail, kept so checkImage can load it from documents storage
    /// after the download ends.
    /// </summary>
    private string _strBGFileName;

    /// <summary>
    /// When set, a DobonPoint retry status swaps the title textures for the retry texture.
    /// </summary>
    [SerializeField]
    private bool _isSelectRetryMode = false;

    protected override void Awake()
    {
        base.Awake();

        _downloadManager = gameObject.AddComponent<csDownloadManager>();
        // The manager only downloads, and checkImage loads the file from disk itself once the
        // queue is empty.
        _downloadManager.IsDownloadOnly = true;
        _downloadManager.IsRetryMode = true;

        // Contents stay hidden until a background texture is assigned, either in updateView or in
        // checkImage.
        _contents.SetActive (false);

        GM.DrawLoading ();
    }

    protected override void Start()
    {
        base.Start();

        csMoveSceneAnimation.FadeInStar(null);

        // The button is hidden only when data exists and flags no button; with null data it stays
        // visible while updateView shows the error popup.
        _objBtn.SetActive(!(_data != null && _data.MoneyData.IsNoBtn));

        updateView();
    }

    public void Init(csReadyStorySwapData data)
    {
        _data = data;
    }

    private void updateView()
    {
        // The id must be at least 14 characters, the length of the "01_01_01_01_01" pattern,
        // because the substrings below read up to index 10.
        if(_data == null || string.IsNullOrEmpty(_data.MoneyData.SceMasterId) == true || _data.MoneyData.SceMasterId.Length < "01_01_01_01_01".Length)
        {
            // Loading is stopped before the popup, and both popup callbacks return to the home
            // scene.
            GM.StopLoading ();

            // サーバーのエラー
            csPopup.showFitPopupOK(string.Empty,
                                   csGameManager.GetString("ER000001"),
                                   csGameManager.GetString("ER000008"),
            (key) =>
            {
                GM.MoveSceneHome();
            },
            (key) =>
            {
                GM.MoveSceneHome();
            });
            return;
        }
        
        // Keeps the first three two-digit fields and appends "01_01", so id "03_02_05_07_01" gives
        // chapter "03_02_05_01_01".
        string chapter = _data.MoneyData.SceMasterId.Substring (0, "01_01_01_".Length) + "01_01";
        // Third field (index 6, two chars); the same id gives "img_story_stage_05".
        string filename = "img_story_stage_" + _data.MoneyData.SceMasterId.Substring ("01_01_".Length, "01".Length);
        _texStageSubTitle.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile ("TITLES/" + filename);
        _texStageSubTitle.MakePixelPerfect ();

        filename = "img_story_title_" + chapter;
        _texStageTitle.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile ("TITLES/" + filename);
        _texStageTitle.MakePixelPerfect ();

        // The fourth field goes through an int conversion, which drops the leading zero: "07"
        // gives "img_story_chap_7".
        filename = "img_story_chap_" + csAssistFunc.ToInt(_data.MoneyData.SceMasterId.Substring ("01_01_01_".Length, "01".Length)).ToString();
        _texSceneSubTitle.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile ("TITLES/" + filename);
        _texSceneSubTitle.MakePixelPerfect ();
        
        if(string.IsNullOrEmpty (_data.MoneyData.SceneThumbnailUrl) == false)
        {
            _strBGFileName = csAssistFunc.ConvertUrlImageToOnlyFilename (_data.MoneyData.SceneThumbnailUrl);
            _downloadManager.addDownloadStoryTexture (_data.MoneyData.SceneThumbnailUrl, "BG/", _strBGFileName, _data.MoneyData.SceneThumbnailVer,(int) C.kSC_WIDTH, (int)C.kSC_HEIGHT, gameObject, null);
            // Polls until the download queue drains; the contents are revealed there.
            StartCoroutine(checkImage ());
        }
        else
        {
            // With no thumbnail URL, the local default background is used and the contents are
            // revealed at once.
            _texBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile ("BG/04_rou");
            _texBG.MakePixelPerfect ();

            _contents.SetActive (true);
            GM.StopLoading ();
        }

        // Runs on either background path, without waiting for the download.
        if(_isSelectRetryMode)
        {
            StoryInfoMoney currentStory = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney> ();

            if(currentStory.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.DobonPoint)
            {
                _texRetryDobonPoint.gameObject.SetActive (true);
                _objLabelMessage.SetActive (false);

                _texStageSubTitle.gameObject.SetActive (false);
                _texStageTitle.gameObject.SetActive (false);
                _texSceneSubTitle.gameObject.SetActive (false);
            }

        }
    }
    
    private void moveToStory(bool isUsedHPTicket, bool isNetabare)
    {
        // ロードシーンに遷移する
        csLoadStorySwapData data = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE,(int)StoryType.MAINSTORY,0,_data.MoneyData.SceMasterId);
        // The load data names the top page as the return scene, and the move is stacked.
        GM.MoveScene(csGameManager.SceneState.LOAD_STORY, data);
    }

    private void moveToShop()
    {
        GM.MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
    }

    public void OnMoveStory()
    {
        // useTicket gets the HP cost, current HP, the auto-ticket setting and coins. Both
        // callbacks start the next story with the same id and cost, and the return value says
        // whether play went ahead.
        csGameInfo gameInfo = GM.GameInfo;
        
        //ストーリー進行（消費HP変更済み）
        bool isContinuePlay = GameHandlerMoney.useTicket(_data.MoneyData.NeedHp,
                                                         gameInfo.StatusInfo.HP,
                                                         gameInfo.AutoUseTicket,
                                                         gameInfo.StatusInfo.Coin,
                                                         () =>
                                                         {
                                                             GameHandlerMoney.moveNextStory(csGameManager.SceneState.TOPPAGE,
                                                                                            StoryType.MAINSTORY,
                                                                                            _data.MoneyData.SceMasterId,
                                                                                            _data.MoneyData.NeedHp);
                                                         },
                                                         () =>
                                                         {
                                                             GameHandlerMoney.moveNextStory(csGameManager.SceneState.TOPPAGE,
                                                                                            StoryType.MAINSTORY,
                                                                                            _data.MoneyData.SceMasterId,
                                                                                            _data.MoneyData.NeedHp);
                                                         },
                                                         null);

        //チュートリアル中の場合
        if (!isContinuePlay && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero,
                                                               Application.loadedLevelName, 
                                            (tutorialMasterInfo) =>
                                            {
                                                // The tutorial's callback calls this method again.
                                                OnMoveStory();
                                            }))
        {
            // When a tutorial takes over, neither the shop prompt nor the charge popup is shown.
            return;
        }

        //コイン残高なし
        if (!isContinuePlay && GM.GameInfo.StatusInfo.Coin <= 0) 	{
            
            // With no coins, a yes/no prompt offers the shop; yes moves there without stacking and
            // no does nothing. With coins left, the HP charge popup below can rerun this method or
            // start a free charge.
            csPopup.showFitPopupYESNO(string.Empty,
                                      string.Empty,  
                                      csGameManager.GetString("CM000065"),
            (key) =>
            {
                // 購入画面に飛ばすかのポップアップ
                C.GM().MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
            },
            (key) =>
            {
            },
            csGameManager.GetString("CM000058"),
            null);
        }else if(!isContinuePlay)
        {
            //HPコインチャージポップアップ表示
            csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top,
                                                  GM.GameInfo.StatusInfo.Coin,
                                                  _data.MoneyData.NeedHp,
                                                  GM.GameInfo.AutoUseTicket,
                                                  _data.MoneyData.SceMasterId,
                () =>
                {
                },
                () =>
                {
                    //ストーリー進行
                    OnMoveStory();
                },
                () =>
                {
                    //無料分確認後、フリーチャージ
                                                      GameHandlerMoney.chargeFree((socialType) =>
                                                                   {
                                                                   },
                                                                   () =>
                                                                   {
                                                                   });
                
                });
        }
    }

    
    public void OnMoveMap()
    {
        // The map, stage list and scene list handlers all move to the login scene without
        // stacking.
        GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
    }

    public void OnMoveStageList()
    {
        GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
    }

    public void OnMoveSceneList()
    {
        GM.MoveSceneNoStack(csGameManager.SceneState.LOGIN, new csSceneSwapData());
    }

    public void OnMovePrev()
    {
        // Fades out first, and the previous scene is entered from the fade callback.
        csMoveSceneAnimation.FadeOutAlpha(
            (csMoveSceneAnimation anim) =>
        {
            GM.MovePrevScene();
        });
    }

    private IEnumerator checkImage()
    {
        // Waits one frame between checks.
        yield return null;

        if (_downloadManager.checkHaveDownloadCount ()) {
            // While downloads are pending, a fresh copy of this coroutine starts and checks again
            // next frame.
            StartCoroutine (checkImage ());
        } else {
            // Reads the finished file from the BG folder in documents storage, then reveals the
            // contents.
            string path = ResourcesLoadFromLocal.pathForDocumentsFile ("BG/" + _strBGFileName);
            _texBG.mainTexture = ResourcesLoadFromLocal.loadTextureFromZmgFile (path);
            _texBG.MakePixelPerfect ();

            _contents.SetActive (true);
            GM.StopLoading ();
        }
    }
}
