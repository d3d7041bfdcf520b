/*
 * Top page for the money story type, layered on the project's common top page. Start shows the
 * tap-to-start controls only when the loaded Unity scene is the one mapped to TOPPAGE. MoveToStory
 * reads the current money story. In Normal status it tries to spend the HP ticket and load the
 * ready-story scene, falling back to the HP tutorial or the charge popup; any other status opens
 * the start-point popup. Several paths that end without a scene move call ShowTapToStart again to
 * re-enable the buttons. ShowTapToStart also handles notices, the login bonus, the banner, a
 * storage warning and the one-time intro effects.
 */
using UnityEngine;

public class csTopMoneyTopPage : csTopProjectTopPage 
{
	[SerializeField]
	private UIButton _buttonStart;

	[SerializeField]
	private UIButton _buttonMoveDevice;

	[SerializeField]
	private GameObject _objStartButtonEffect = null;

	[SerializeField]
	private UIButton[] _buttonItems = null;
	
	[SerializeField]
	private csStoryTranslate[] _translateItems = null;

    [SerializeField]
    private UISprite _spriteMapNew;

    [SerializeField]
    private csBannerManager _banner;

	private csHpChargePopupBase _chargePopup = null;

	/// <summary>
	/// True from Awake until the first ShowTapToStart, so the intro effects play once per instance.
	/// </summary>
	private bool _isFirstTime = true;

	protected override void Awake()
	{
		base.Awake();

		this._isFirstTime = true;
	}
	protected override void Start()
	{
		base.Start();
		// When this page is used in another scene, the tap-to-start controls are left as the base
		// class set them.
		if(Application.loadedLevelName.Equals(GM.sceneName(csGameManager.SceneState.TOPPAGE)))
		{
			ShowTapToStart();
		}
	}
	
	private void OnGUI()
	{
		if( C.isDEBUGMODE == false )
		{
			return;
		}
		
		if( GUI.Button(new Rect(0, 0, 100, 100) , "XML"))
		{
			//DEBUG
			var testDataUpdate = this.gameObject.AddComponent<csTestDataUpdate>();
			testDataUpdate.InitSetOtherScene();
			testDataUpdate.evFinishedUpdate = () =>
			{
				csPopup.showPopup(ePOPUP_TYPE.OK , "SUCCESS" , string.Empty);
			};
		}
		
		
		if( GUI.Button(new Rect(0, 100, 100, 100) , "X_TEST_B"))
		{
			GM.bCheckResourceMode = false;
			var mockNo = 3;
			GM.GameInfo._debugLastPlayIdx = mockNo.ToString();

			var loadData = new csLoadStorySwapData(csGameManager.SceneState.TEST_MOCK , 5 , 0 , GM.GameInfo.MockIdx.ToString());
			GM.MoveScene(csGameManager.SceneState.LOAD_STORY, loadData);
		}

		// Same debug story jump as the detect top page: map type 0, passed as "0".
		if( GUI.Button(new Rect(0, 200, 100, 100) , "X_TEST_A") )
		{
			GM.bCheckResourceMode = false;
			int mapType = 0;
			
			GM.GameInfo._debugLastPlayIdx = mapType.ToString();
			
			var loadData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE , 5 , 0 , mapType.ToString());
			GM.MoveScene(csGameManager.SceneState.LOAD_STORY, loadData);
		}	
	}

	protected override void MoveToStory()
	{
		GM.GameInfo.UserInfo.IsFirstTimePlay = false;
		if (GM.GameInfo.UserInfo.IsFirstTimePlay) 
		{
			GM.GameInfo.UserInfo.IsFirstTimePlay = false;
			this.loadStoryNextScene(true);
		}
		else{
			var storyInfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
			
			// Normal means the story is started directly by spending a ticket; any other status
			// opens the start point popup.
			if( storyInfo.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.Normal )
			{
				// A StoryInfo view of the same current story supplies the ticket cost and master
				// id.
				var gameInfo = C.GM().GameInfo;
				var currentStory = gameInfo.getCurrentStoryInfo<StoryInfo>();
				
				
				// Both success callbacks load the ready scene with isFirstTime false, and the
				// no-use callback re-enables the start controls.
				bool nextStep = GameHandlerMoney.useTicket(currentStory.NeedHPTicket , 
				                                           gameInfo.StatusInfo.HP , 
				                                           gameInfo.AutoUseTicket , 
				                                           gameInfo.StatusInfo.Coin , 
				                                           () => 
				                                           {// Finished Use Ticket
					this.loadStoryNextScene(false);
				}
				, () => 
				{ // Finished AutoUse Ticket
					this.loadStoryNextScene(false);
				}
				, () => 
				{ // End No Use
					this.ShowTapToStart();
				});
				
				
				// The tutorial is checked only after a failed ticket use. Its callback re-runs
				// MoveToStory, so the whole check is repeated.
				bool isStepCharge = nextStep == false && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero , Application.loadedLevelName , 
				                                                    (tutorialMasterInfo) => 
				{
					this.MoveToStory();
				});
				
				if(isStepCharge)
				{
					// Returns without restoring the start controls; the tutorial callback
					// continues the flow.
					return;
				}else if( nextStep == false )
				{
					// The first and third callbacks restore the start controls, and the second
					// retries MoveToStory. The fourth opens the shop without stacking the scene.
					// Unlike the start-point popup, no free charge is run here.
					this._chargePopup = csHpChargePopupBase.showHpChargePopup(
						csHpChargePopupBase.Scene.Story 
						, GM.GameInfo.StatusInfo.Coin
						, currentStory.NeedHPTicket
						, GM.GameInfo.AutoUseTicket
						, currentStory.SceMasterId
						, () =>
						{
							this.ShowTapToStart();
						}
					, () =>
					{
						this.MoveToStory();
					}
					, () =>
					{
						this.ShowTapToStart();
					}
					, () =>
					{
						GM.MoveSceneNoStack(csGameManager.SceneState.SHOP , new csSceneSwapData());
					}
					);// showHpChargePopup();
				}
				
			}
			else
			{
				var popupObj = csTopMoneySelectStartPointPopup.createInstanceFromPrefab();
				popupObj.setType(storyInfo.NoMapStatus);
                // The popup raises evBtnCancel from its move and retry buttons too, so the
                // controls are restored on those paths as well.
                popupObj.evBtnCancel += () => 
                {
                    this.ShowTapToStart();
                };
			}		
		}
	}

	private void loadStoryNextScene(bool isFirstTime)
	{
		csMoveSceneAnimation.FadeOutStar((anim) =>
		                                 {
			var currentStory = GM.GameInfo.CurrentStoryInfo;
			
			//開始型選択画面へ
			var readyStoryScne = new csReadyStorySwapData(
				csGameManager.SceneState.TOPPAGE , 0 , 0);

			readyStoryScne.MoneyData.setData(currentStory.SceMasterId , 
			                                 currentStory.NeedHPTicket,
			                                 currentStory.StageTitle,
			                                 currentStory.StageSubTitle,
			                                 currentStory.SceneSubTitle,
			                                 currentStory.SceneThumbnail,
			                                 currentStory.SceneThumbnailUrl,
			                                 currentStory.SceneThumbnailVer);

			// Passes the caller's flag through; the ticket-success paths pass false.
			readyStoryScne.MoneyData.setReadyType(isFirstTime);
			
			GM.MoveScene(csGameManager.SceneState.READY_STORY, readyStoryScne);
		});
	}

	public override void HideTapToStart()
	{
		base.HideTapToStart();
		
		// Unlike the detect page, there are no null checks, so both buttons must be assigned in
		// the prefab.
		this._buttonStart.enabled = false;
		this._buttonMoveDevice.enabled = false;
	}
	
	public override void ShowTapToStart()
	{
		base.ShowTapToStart();
		
		this._buttonStart.enabled = true;
		this._buttonMoveDevice.enabled = true;

        this._noticeController.StartNotice();
		
		// The bonus is marked complete right after its popup is shown, so a later ShowTapToStart
		// does not show it again.
		if (GM.GameInfo.LoginbonusInfo.IsLoginBonus)
		{
			csLoginBonusPopup.showPopup(string.Empty);
			GM.GameInfo.LoginbonusInfo.completeLoginBonus();
		}

        this._banner.showBanner();

        // Checked on every ShowTapToStart. For example, 150 MB free shows the ER000015 warning,
        // while 250 MB shows nothing.
        if (Extras.GetFreeSpaceAtMB() < 200)
        {
            csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetLocalString("ER000015"));
        }

		// One-time intro: plays the translate effects, enables the item buttons, shows the start
		// button effect, and shows the map-new sprite only when IsMapNewOpen is set.
		if (this._isFirstTime)
		{
			foreach (var item in this._translateItems)
			{
				item.Play();
			}

			foreach (var item in this._buttonItems)
			{
				item.enabled = true;
			}

			this._objStartButtonEffect.SetActive(true);

            this._spriteMapNew.alpha = GM.GameInfo.StatusInfo.IsMapNewOpen ? 1 : 0;

			this._isFirstTime = false;
		}
	}
	
	#region -- ボタンイベント --
	
	/// <summary>
	/// マップのボタンOn
	/// </summary>
	public void OnMap() {
		
		// Same story map parameters (4, 0) as the start-point popup's move to the map.
		var moveParam = new csStoryMapMoneySwapData(csGameManager.SceneState.TOPPAGE , 4, 0);
		GM.MoveScene(csGameManager.SceneState.STORY_MAP , moveParam);
	}
	
	public void OnHelp() {
		
		var moveParam = new csStoryMapMoneySwapData(csGameManager.SceneState.TOPPAGE , 0, 0);
		GM.MoveScene(csGameManager.SceneState.HELP , moveParam);
	}
	
	public void OnMoveDevice() {

        csMoveDevicePopup.showPopup(string.Empty);
	}
	
	public void OnProfile() {
		
		csCharacterProfilePopup.showPopup(csCharacterProfilePopup.ProfileTypes.Default);
	}

    public void OnShop()
    {
        var param = new csStoryMapMoneySwapData(csGameManager.SceneState.TOPPAGE, 0, 0);
        // Uses the stacked MoveScene, while the charge popup's shop route uses MoveSceneNoStack.
        GM.MoveScene(csGameManager.SceneState.SHOP, param);
    }

	public void OnEtc() {
		csStoryOptionMenu component = csStoryOptionMenu.createSettingInOption (C.MAINROOT());

	}
	#endregion
}
