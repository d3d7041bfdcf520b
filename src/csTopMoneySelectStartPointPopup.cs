
/*
 * Popup opened by the money top page when the current story is not in its Normal status. setType
 * shows at most one of three marker objects, according to the status. OnMoveStartPoint goes to the
 * story map. OnRetry tries to spend the story's HP ticket and load the ready-story scene, and
 * falls back to the HP tutorial or the charge popup. Both buttons, like cancel, finish in
 * OnCancel, which raises evBtnCancel and then calls OnBack.
 */
using UnityEngine;

public class csTopMoneySelectStartPointPopup : csPopupComponentBase
{
    public delegate void BtnCancel();

    public event BtnCancel evBtnCancel;

    [SerializeField]
    private GameObject _objRoute;
    [SerializeField]
    private GameObject _objDobon;
    [SerializeField]
    private GameObject _objAllClear;

    private csHpChargePopupBase _chargePopup = null;

	/// <summary>
	/// Loads the prefab named SelectStartPointPopup from the TopPage folder under the main root.
	/// </summary>
	public static csTopMoneySelectStartPointPopup createInstanceFromPrefab ()
	{
		var result = csAssistFunc.LoadTargetProjectPrefab<csTopMoneySelectStartPointPopup>(
            C.MAINROOT (),
            "TopPage",
            "SelectStartPointPopup");
		
		return result;
	}

    public void setType(StoryInfoMoney.MoneyNoMapStatus status)
    {
        // Each marker is compared with the status on its own, so a status outside these three
        // hides all three.
        _objRoute.SetActive(status == StoryInfoMoney.MoneyNoMapStatus.RoutePoint );
        _objDobon.SetActive(status == StoryInfoMoney.MoneyNoMapStatus.DobonPoint );
        _objAllClear.SetActive(status == StoryInfoMoney.MoneyNoMapStatus.GMClear );
    }

	private void loadStoryNextScene()
	{
		// The scene change happens inside the fade callback, after the star fade has run.
		csMoveSceneAnimation.FadeOutStar((anim) =>
		                                 {
			var currentStory = C.GM().GameInfo.getCurrentStoryInfo<StoryInfo>();
			
			//開始型選択画面へ
			var readyStoryScne = new csReadyStorySwapData(
				csGameManager.SceneState.LOGIN , 0 , 0);
			
			readyStoryScne.MoneyData.setData(currentStory.SceMasterId , 
			                                 currentStory.NeedHPTicket,
			                                 currentStory.StageTitle,
			                                 currentStory.StageSubTitle,
			                                 currentStory.SceneSubTitle,
			                                 currentStory.SceneThumbnail,
			                                 currentStory.SceneThumbnailUrl,
			                                 currentStory.SceneThumbnailVer);
			
			GM.MoveScene(csGameManager.SceneState.READY_STORY, readyStoryScne);
		});
	}
	
	private void moveStoryMapScene()
	{
	
		// Same story map parameters (4, 0) as the top page's map button.
		var moveParam = new csStoryMapMoneySwapData(csGameManager.SceneState.TOPPAGE , 4, 0);
		GM.MoveScene(csGameManager.SceneState.STORY_MAP , moveParam);
	}
	
	private void moveStoryReadyScene()
	{
		var gameInfo = C.GM().GameInfo;
		var storyInfo = gameInfo.getCurrentStoryInfo<StoryInfo>();
		
		// useTicket gets the ticket cost, current HP, the auto-use setting and coins. Both success
		// callbacks load the ready scene, and a false result leads to the tutorial and charge
		// steps below.
		bool nextStep = GameHandlerMoney.useTicket(storyInfo.NeedHPTicket
		                                              , gameInfo.StatusInfo.HP
		                                              , gameInfo.AutoUseTicket
		                                              , gameInfo.StatusInfo.Coin
		                                              , () => 
		{// Finished Use Ticket
			this.loadStoryNextScene();
		}
		, () => 
		{ // Finished AutoUse Ticket
			this.loadStoryNextScene();
		}
		, () => 
		{ // End No Use
			Debug.Log("F");
		});
	
		
		// Because of the short-circuit, the HP-zero tutorial is checked only when the ticket could
		// not be used. The callback passed to the tutorial check re-enters this method.
		bool isStepCharge = nextStep == false && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero , Application.loadedLevelName , 
		                                                    (tutorialMasterInfo) => {
			
			moveStoryReadyScene();
		});
		
		// When the tutorial takes over, no charge popup is opened.
		if(isStepCharge)
		{
			Debug.Log("F");
		}else if(nextStep == false)
		{
			// Kept in a field so the free-charge callback can close it. The use-ticket callback
			// re-runs this method, so the ticket check is repeated. The third callback runs the
			// free charge, and the fourth opens the shop without stacking the scene.
			this._chargePopup = csHpChargePopupBase.showHpChargePopup(
				csHpChargePopupBase.Scene.Story 
				, GM.GameInfo.StatusInfo.Coin
				, storyInfo.NeedHPTicket
				, GM.GameInfo.AutoUseTicket
				, storyInfo.SceMasterId
				
				, ()=> 
				{//なにもしない
					Debug.Log("F");
				}
			, () => // UseTicketFinished
			{
				this.moveStoryReadyScene();
			}
			, () =>
			{
				GameHandlerMoney.chargeFree((socialType) => 
				                            {
					
					if( this._chargePopup != null )
					{
						//Callしない
						this._chargePopup.OnCloseOnly();
					}
					
					// After the free charge the ticket check is retried from the start.
					this.moveStoryReadyScene();
				}
				, () =>
				{
					Debug.Log("F");
				});
			}
			, () =>
			{
				GM.MoveSceneNoStack(csGameManager.SceneState.SHOP , new csSceneSwapData());
			}
			); // showHpChargePopup();
		}
	}
	
	public void OnMoveStartPoint( )
	{
		this.moveStoryMapScene();

        // OnCancel runs on this path as well, so evBtnCancel subscribers such as the top page's
        // ShowTapToStart handler run after the move is started.
        this.OnCancel();
	}

    public void OnRetry()
    {
        this.moveStoryReadyScene();

        this.OnCancel();
    }

    public void OnCancel()
    {
        // Subscribers are notified before OnBack from the popup base is called.
        if ( this.evBtnCancel != null)
            this.evBtnCancel();

        OnBack();
    }

}
