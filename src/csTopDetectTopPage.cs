/*
 * Top page for the detect story type, layered on the project's common top page. Start shows the
 * banner only while the game manager is in the TOPPAGE state. ShowTapToStart and HideTapToStart
 * extend the base versions by toggling the move-device button and widget, and ShowTapToStart also
 * shows the banner again. MoveToStory branches on the first-play flag. A first play goes through
 * the terms popup to the ticket-based story start, while later plays fade straight to the story
 * map.
 */
using UnityEngine;

public class csTopDetectTopPage : csTopProjectTopPage 
{
	[SerializeField]
	protected UIButton _buttonMoveDevice;
	
	[SerializeField]
	protected UIWidget _widgetMoveDevice;

    [SerializeField]
    private csBannerManager _banner;

	protected override void Start ()
	{
		base.Start();

        if (GM.eSceneState == csGameManager.SceneState.TOPPAGE)
        {
            _banner.showBanner();
        }
	}

	private void OnGUI()
	{
		// OnGUI runs every GUI event, so the debug buttons exist only while debug mode is on.
		if( C.isDEBUGMODE == false )
		{
			return;
		}

		// Debug buttons are 100-pixel squares stacked down the left edge at y 0, 100 and 200.
		if( GUI.Button(new Rect(0, 0, 100, 100) , "XML"))
		{
			//DEBUG
			var testDataUpdate = this.gameObject.AddComponent<csTestDataUpdate>();
			// Each press adds another update component to this object.
			testDataUpdate.InitSetOtherScene();
			testDataUpdate.evFinishedUpdate = () =>
			{
				csPopup.showPopup(ePOPUP_TYPE.OK , "SUCCESS" , string.Empty);
			};
		}

		if( GUI.Button(new Rect(0, 100, 100, 100) , "X_TEST_A"))
		{
			GM.bCheckResourceMode = false;
			int mapType = 0;
			
			GM.GameInfo._debugLastPlayIdx = mapType.ToString();
			
			// Debug jump to the story loader with map type 0, passed as the string "0".
			var loadData = new csLoadStorySwapData(csGameManager.SceneState.TOPPAGE , 5 , 0 , mapType.ToString());
			GM.MoveScene(csGameManager.SceneState.LOAD_STORY, loadData);
		}

        if (GUI.Button(new Rect(0, 200, 100, 100), "banner"))
        {
            _banner.showBanner();
        }
	}



	protected override void MoveToStory()
	{
		if (GM.GameInfo.UserInfo.IsFirstTimePlay)
		{
			// The flag is cleared before the terms popup appears, so a second MoveToStory call
			// takes the plain story-map path.
			GM.GameInfo.UserInfo.IsFirstTimePlay = false;

			var checkPopup = csCheckTermPopup.createFromFrefab();

			// Nothing moves until the terms popup raises its closed event; the fade and the story
			// start run inside that handler.
			checkPopup.evClosedPopup += () =>
			{
				csMoveSceneAnimation.FadeOutAlpha((anim) =>
				{
					var currentStoryInfo = GM.GameInfo.CurrentStoryInfo;
					//開始型選択画面へ
					var readyStoryScne = new csReadyStorySwapData( csGameManager.SceneState.STORY_MAP , 0 , 5);

					// Copies eight fields of the current story into the ready-scene money data.
					readyStoryScne.MoneyData.setData( 	currentStoryInfo.SceMasterId
						, currentStoryInfo.NeedHPTicket
						, currentStoryInfo.StageTitle
						, currentStoryInfo.StageSubTitle
						, currentStoryInfo.SceneSubTitle
						, currentStoryInfo.SceneThumbnail
						, currentStoryInfo.SceneThumbnailUrl
						, currentStoryInfo.SceneThumbnailVer);

                    // The ready type is always true here, whereas the money top page passes its
                    // isFirstTime argument.
                    readyStoryScne.MoneyData.setReadyType(true);

					GameHandlerMoney.moveNextStory(csGameManager.SceneState.STORY_MAP, StoryType.MAINSTORY , currentStoryInfo.SceMasterId , readyStoryScne  , currentStoryInfo.NeedHPTicket);
				});
			};
		}
		else
		{
			csMoveSceneAnimation.FadeOutAlpha((anim) =>
			{
				var moveData = new csStoryMapDetectSwapData(csGameManager.SceneState.STORY_MAP , 5 , 5);

				GM.MoveScene(csGameManager.SceneState.STORY_MAP , moveData);
			});
		}


	}

	public override void HideTapToStart()
	{
		base.HideTapToStart();

		// The null checks let the move-device controls be left unassigned in the prefab.
		if( _buttonMoveDevice != null )
		{
			_buttonMoveDevice.enabled = false;
		}

		if( _widgetMoveDevice != null )
		{
			_widgetMoveDevice.alpha = 0;
		}
	}

	public override void ShowTapToStart()
	{
		base.ShowTapToStart();

		if( _buttonMoveDevice != null )
		{
			_buttonMoveDevice.enabled = true;
		}

		if( _widgetMoveDevice != null )
		{
			_widgetMoveDevice.alpha = 1f;
		}

        if ( this._banner != null)
        {
            this._banner.showBanner();
        }

	}

	public void OnMoveNewTopPage()
	{
		// Unity defers Destroy to the end of the frame, so the tag lookup and prefab load below
		// still run in this call.
		GameObject.Destroy(this.gameObject);
		var root = GameObject.FindGameObjectWithTag("MainRoot");
		var newTop = csAssistFunc.LoadResObj(root.gameObject , "Prefabs/TopPage/TopPageOld");
	}

    public void OnMoveResultLiars()
    {
        // Jumps to the result screen without stacking the current scene, with NONE as the origin
        // state.
        var moveParam = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars);
        GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, moveParam);

    }

    public void OnMoveResultReinvestigation()
    {
        var moveParam = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
        GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, moveParam);

    }

    public void OnMoveDevice()
    {
        var popup = csMoveDevicePopup.showPopup(string.Empty);
    }
}
