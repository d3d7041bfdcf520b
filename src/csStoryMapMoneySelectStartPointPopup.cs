/*
 * Popup that lets the player start a money stage from its starting point or, when the save sits on
 * this stage, continue from there. createInstanceFromPrefab loads it under the main root and
 * stores the stage, and Start then builds the button labels from it. Both buttons go to
 * moveStoryReadyScene, which charges the HP ticket. If the ticket cannot be used, it shows a
 * tutorial or the HP charge popup instead. Paths that can proceed fade out and move to the
 * ready-story scene, and a start from the beginning first overwrites the saved start data.
 */
using System;
using UnityEngine;

public class csStoryMapMoneySelectStartPointPopup : csPopupComponentBase
{
	public delegate void BtnCancel();

	public event BtnCancel evBtnCancel;

	[SerializeField]
	private UIGrid _grid;

	[SerializeField]
	private GameObject _objectButtonStart;

	[SerializeField]
	private GameObject _objectButtonContinue;

	[SerializeField]
	private UILabel _labelButtonStart;

	[SerializeField]
	private UILabel _labelButtonContinue;

	private MoneyStageData _stageData;

	private csHpChargePopupBase _chargePopup;

	public MoneyStageData StageData { get { return _stageData; } }

	public static csStoryMapMoneySelectStartPointPopup createInstanceFromPrefab(MoneyStageData stageData)
	{
		GameObject parent = C.MAINROOT();

		csStoryMapMoneySelectStartPointPopup popup = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneySelectStartPointPopup>(parent, "StoryMap", "MoneyStoryMapSelectStartPointPopup");
		popup.Init(stageData);

		return popup;
	}

	private void Init(MoneyStageData stageData)
	{
		this._stageData = stageData;
	}

	void Start()
	{
		this._objectButtonStart.SetActive(true);
		// The "@s" placeholder in the label text is replaced with the stage number.
		this._labelButtonStart.text = csGameManager.GetString("SM000019").Replace("@s", this._stageData.StageIdNum.ToString());

		StoryInfoMoney info = C.GM().GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		// The continue button appears only when the saved position is on this very stage.
		bool active = info.SeasonRouteStageNo.Equals(this._stageData.StageID);
		this._objectButtonContinue.SetActive(active);
		if (active)
		{
			// The continue label depends on where the saved run stopped; RoutePoint and GMClear
			// share the same text.
			if (info.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.RoutePoint)
			{
				this._labelButtonContinue.text = csGameManager.GetString("SM000021");
			}
			else if (info.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.DobonPoint)
			{
				this._labelButtonContinue.text = csGameManager.GetString("SM000015");
			}
			else if (info.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.GMClear)
			{
				this._labelButtonContinue.text = csGameManager.GetString("SM000021");
			}
			else // Start
			{
				this._labelButtonContinue.text = csGameManager.GetString("SM000016");
			}
		}
		// Repositioning after the SetActive calls keeps a hidden continue button from leaving a
		// gap in the grid.
		this._grid.Reposition();
	}

	private void saveStoryInfo()
	{
		StoryInfoMoney info = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();

		// The stage's start data replaces the current story info before the save manager loads and
		// resets.
		info.overwriteStartData(_stageData);

		csStorySaveManager storySaveManager = csStorySaveManager.createSaveManager();
		storySaveManager.load();
		storySaveManager.reset();
	}

	private void loadStoryNextScene()
	{
		csMoveSceneAnimation.FadeOutStar(delegate(csMoveSceneAnimation anim)
		{
			StoryInfo storyInfo = C.GM().GameInfo.getCurrentStoryInfo<StoryInfo>();
			// The swap data names STORY_MAP, and the money data is copied from whatever story info
			// is current when the fade ends.
			csReadyStorySwapData data = new csReadyStorySwapData(csGameManager.SceneState.STORY_MAP, 0, 0);
			data.MoneyData.setData(storyInfo.SceMasterId, storyInfo.NeedHPTicket, storyInfo.StageTitle, storyInfo.StageSubTitle, storyInfo.SceneSubTitle, storyInfo.SceneThumbnail, storyInfo.SceneThumbnailUrl, storyInfo.SceneThumbnailVer);
			GM.MoveScene(csGameManager.SceneState.READY_STORY, data);
		});
	}

	private void moveStoryReadyScene(MoneySceneData sceneData = null)
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		StoryInfo readyStorySceneInfo = gameInfo.getCurrentStoryInfo<StoryInfo>();
		// A null sceneData means continue: the ticket cost and scene id come from the current
		// story info, not from a stage scene.
		int needTicket = sceneData == null ? readyStorySceneInfo.NeedHPTicket : sceneData.NeedHp;
		string sceMasterId = sceneData == null ? readyStorySceneInfo.SceMasterId : sceneData.sceMasterId;
		bool usedHpTicket = GameHandlerMoney.useTicket(needTicket, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, delegate
		{
			// Only a start from the stage's beginning (non-null sceneData) saves the start data
			// before the scene load, in both success callbacks.
			if (sceneData != null)
			{
				saveStoryInfo();
			}
			loadStoryNextScene();
		}, delegate
		{
			if (sceneData != null)
			{
				saveStoryInfo();
			}
			loadStoryNextScene();
		}, delegate
		{
			UnityEngine.Debug.Log("F");	// 何もしない
		});

		// When no ticket was used, the HP-zero tutorial gets the first chance; if it takes over,
		// its callback retries this method with the same sceneData.
		if (usedHpTicket == false && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, (csTutorialMasterInfo tutorialMasterInfo) =>
		{
			moveStoryReadyScene(sceneData);
		}))
		{
			UnityEngine.Debug.Log("F");	// 何もしない
		}
		else if (usedHpTicket == false)
		{
			this._chargePopup = csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Story, GM.GameInfo.StatusInfo.Coin, needTicket, GM.GameInfo.AutoUseTicket, sceMasterId, delegate
			{
				UnityEngine.Debug.Log("F");
			}, delegate
			{
				// Each path that may restore HP, including the free charge below, calls this
				// method again so the ticket check reruns.
				moveStoryReadyScene(sceneData);
			}, delegate
			{
				GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
				{
					if (this._chargePopup != null)
					{
						this._chargePopup.OnCloseOnly();
					}

					moveStoryReadyScene(sceneData);
				}, delegate
				{
					UnityEngine.Debug.Log("F");	// 何もしない
				});
			}, delegate
			{
				// The last callback leaves for the shop without stacking the current scene.
				GM.MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
			});
		}
	}

	private void MoveStartPoint()
	{
		moveStoryReadyScene(this._stageData.StartSceneData);
	}

	public void OnMoveStartPoint()
	{
		StoryInfoMoney info = GM.GameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		// An empty scene list gives null, which is then compared with the saved position.
		MoneySceneData startSceneData = (0 < this._stageData.SceneDataList.Count) ? this._stageData.SceneDataList[0] : null;
		// Confirmation is asked only when the save sits at a route point other than this stage's
		// first scene.
		if ((info.NoMapStatus == StoryInfoMoney.MoneyNoMapStatus.RoutePoint) &&
			(info.isSame(startSceneData) == false))
		{
			csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("SM000020"), (string key) =>
			{
				MoveStartPoint();
			}, null, null, null);
		}
		else
		{
			MoveStartPoint();
		}

		// Runs right away on both paths, so the popup closes even while the yes/no dialog is still
		// open.
		this.OnCancel();
	}

	public void OnContinue()
	{
		this.moveStoryReadyScene();

		this.OnCancel();
	}

	public void OnCancel()
	{
		if (this.evBtnCancel != null)
		{
			this.evBtnCancel();
		}

		// Subscribers are told of the cancel before the base popup closes.
		base.OnBack();
	}
}
