/*
 * Starts a detect-mode stage, or sends the player to its result screen, after checking whether the
 * player has enough HP. moveToStory picks one of three paths. A reinvestigation moves to
 * STORY_RESULT with a DetectReinvestigation payload, sometimes after a confirm or charge popup. A
 * last stage moves there directly with a DetectLiars payload. Any other stage asks useTicket
 * whether it may start, and if so moveNextStory builds the load payload. When HP is short, the
 * charge, coin and tutorial callbacks call moveToStory again with the same arguments, so the
 * checks run again against the updated status.
 */
using System;
using UnityEngine;

public class GameHandlerDetect : GameHandler
{
	public GameHandlerDetect()
	{
	}

	/// <summary>
	/// Builds the LOAD_STORY payload with the head flag and with a ticket flag that is set only
	/// when needHp is positive (needHp 0 gives false, 0), then moves with MoveScene rather than the
	/// NoStack variant the result-screen paths use.
	/// </summary>
	public static void moveNextStory(csGameManager.SceneState prevStatus, StoryType storyType, string sceneId, bool isHead, int needHp)
	{
		csLoadStorySwapData sceneSwapData = new csLoadStorySwapData(prevStatus, (byte)storyType, 0, sceneId);
		sceneSwapData.setDetectData(isHead);
		sceneSwapData.setUseTicketFlag(needHp > 0, needHp);
		GameHandler.GM.MoveScene(csGameManager.SceneState.LOAD_STORY, sceneSwapData);
	}

	/// <summary>
	/// evCancel may be null; every call to it is null-checked.
	/// </summary>
	public static void moveToStory(string stageID, int needHp, bool isHead, bool isReinvestigaion, bool isLast, int needReinvestigationHp, GameHandler.Proc evCancel)
	{
		csGameInfo gameInfo = GameHandler.GM.GameInfo;
		if (isReinvestigaion)
		{
			// A reinvestigation cost of zero or less skips every popup and goes straight to the
			// result screen.
			if (needReinvestigationHp <= 0)
			{
				csStoryResultSwapData sceneSwapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
				sceneSwapData.DetectData.setReinvestigationStageId(stageID);
				GameHandler.GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, sceneSwapData);
			}
			else if (GameHandler.GM.GameInfo.StatusInfo.HP < needReinvestigationHp)
			{
				// Shown when HP is below the reinvestigation cost. On yes, the charge popup gets
				// four callbacks in order: forward to evCancel, move to the result screen, open
				// the share popup, open the shop.
				csPopup.showFitPopupYESNO(string.Empty, csGameManager.GetString("RT000014"), csGameManager.GetString("RT000011").Replace("@d", needReinvestigationHp.ToString()), delegate(string key)
				{
					csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top, GameHandler.GM.GameInfo.StatusInfo.Coin, needReinvestigationHp, false, stageID, delegate
					{
						if (evCancel != null)
						{
							evCancel();
						}
					}, delegate
					{
						csStoryResultSwapData sceneSwapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
						sceneSwapData.DetectData.setReinvestigationStageId(stageID);
						C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, sceneSwapData);
					}, delegate
					{
						// Both the share-complete and share-cancel handlers retry moveToStory, so
						// the HP comparison is made again either way.
						GameHandlerMoney.chargeFree(delegate(SocialTypes socialType)
						{
							moveToStory(stageID, needHp, isHead, isReinvestigaion, isLast, needReinvestigationHp, evCancel);
						}, delegate
						{
							moveToStory(stageID, needHp, isHead, isReinvestigaion, isLast, needReinvestigationHp, evCancel);
						});
					}, delegate
					{
						GameHandler.GM.MoveSceneNoStack(csGameManager.SceneState.SHOP, new csSceneSwapData());
					});
				}, delegate(string key)
				{
					if (evCancel != null)
					{
						evCancel();
					}
				}, csGameManager.GetString("RT000012"), csGameManager.GetString("RT000013"));
			}
			else
			{
				// HP covers the cost, so only a confirmation is shown before the result screen.
				csPopup.showFitPopupYESNO(string.Empty, csGameManager.GetString("RT000014"), csGameManager.GetString("RT000011").Replace("@d", needReinvestigationHp.ToString()), delegate(string key)
				{
					csStoryResultSwapData sceneSwapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
					sceneSwapData.DetectData.setReinvestigationStageId(stageID);
					C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, sceneSwapData);
				}, delegate(string key)
				{
					if (evCancel != null)
					{
						evCancel();
					}
				}, csGameManager.GetString("RT000012"), csGameManager.GetString("RT000013"));
			}
		}
		else if (isLast)
		{
			// The last stage skips every HP check.
			csStoryResultSwapData _sceneSwapData = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars);
			_sceneSwapData.DetectData.setLiartStageId(stageID);
			GameHandler.GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, _sceneSwapData);
		}
		else
		{
			// useTicket returns true once it has started the load or shown its own confirm popup.
			// The two callbacks are the same, so the auto-use and manual-confirm paths load the
			// same way. Passing a null moveBack makes a "no" in that popup go to home.
			bool flag = GameHandlerDetect.useTicket(needHp, gameInfo.StatusInfo.HP, gameInfo.AutoUseTicket, gameInfo.StatusInfo.Coin, isHead, delegate
			{
				GameHandlerDetect.moveNextStory(csGameManager.SceneState.STORY_MAP, StoryType.MAINSTORY, stageID, isHead, needHp);
			}, delegate
			{
				GameHandlerDetect.moveNextStory(csGameManager.SceneState.STORY_MAP, StoryType.MAINSTORY, stageID, isHead, needHp);
			}, null);
			// When the stage did not start and CheckTutorial returns true, the method stops here;
			// the tutorial callback retries moveToStory later.
			if (!flag && csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.HPZero, Application.loadedLevelName, delegate(csTutorialMasterInfo tutorialMasterInfo)
			{
				moveToStory(stageID, needHp, isHead, isReinvestigaion, isLast, needReinvestigationHp, evCancel);
			}))
			{
				return;
			}
			// With HP short and no coins, a coin recommendation popup is shown. Inside this else
			// branch isReinvestigaion is false, so the tag passed is "_99_START".
			if (!flag && gameInfo.StatusInfo.Coin <= 0)
			{
				csRecommandCoinDetectInfo csRecommandCoinDetectInfo = GameHandler.GM.StrMgr.SceSubAttribute.getRecomandCoinNoTicket(stageID, string.Empty, GameHandler.GM.GameInfo.StatusInfo.isHavepurchaseHistory, GameHandler.GM.GameInfo.StatusInfo.isHavePurchaseHistoryToday);
				csRecommandCoinDetectPopup csRecommandCoinDetectPopup = csRecommandCoinDetectPopup.createInstanceFromPrefab();
				csRecommandCoinDetectPopup.setData(csRecommandCoinDetectInfo, stageID, (!isReinvestigaion) ? "_99_START" : "_99_SUSPECT");
				csRecommandCoinDetectPopup.evCancel += delegate()
				{
					if (evCancel != null)
					{
						evCancel();
					}
				};
				// Buying coins retries the whole start check.
				csRecommandCoinDetectPopup.evFinishedBuyCoin += delegate()
				{
					moveToStory(stageID, needHp, isHead, isReinvestigaion, isLast, needReinvestigationHp, evCancel);
				};
			}
			else if (!flag)
			{
				// With coins but not enough HP, the cancel and share callbacks are empty. Only the
				// second callback retries moveToStory, and evCancel is not called on this path.
				csHpChargePopupBase.showHpChargePopup(csHpChargePopupBase.Scene.Top, gameInfo.StatusInfo.Coin, needHp, gameInfo.AutoUseTicket, stageID, delegate
				{
				}, delegate
				{
					moveToStory(stageID, needHp, isHead, isReinvestigaion, isLast, needReinvestigationHp, evCancel);
				}, delegate
				{
					GameHandlerDetect.chargeFree(delegate(SocialTypes socialType)
					{
					}, delegate
					{
					});
				});
			}
		}
	}

	/// <summary>
	/// Returns true when needsHp is zero or less, or when curHp reaches needsHp. Example: needsHp 3
	/// and curHp 5 give true; needsHp 3 and curHp 2 give false, and no callback runs. When a
	/// confirm popup is shown, true is returned before the player answers.
	/// </summary>
	public static bool useTicket(int needsHp, int curHp, bool isAutoUseHP, int curCoin, bool isHead, GameHandler.Proc moveNext, GameHandler.Proc useTicketAndMoveNext, GameHandler.Proc moveBack)
	{
		bool flag = false;
		if (needsHp <= 0)
		{
			flag = true;
			if (moveNext != null)
			{
				moveNext();
			}
			else
			{
				Debug.LogError("SET Proc moveNext!!!");
			}
		}
		else if (curHp >= needsHp)
		{
			flag = true;
			if (isAutoUseHP)
			{
				if (useTicketAndMoveNext != null)
				{
					useTicketAndMoveNext();
				}
				else
				{
					Debug.LogError("SET Proc useTicketAndMoveNext!!!");
				}
			}
			else
			{
				string descr = csGameManager.GetString("CM000060").Replace("@d", needsHp.ToString());
				// "Yes" runs useTicketAndMoveNext. "No" runs moveBack, or goes to home when
				// moveBack is null.
				csPopup.showPopupYESNO("key", csGameManager.GetString("CM000005"), descr, delegate(string key)
				{
					if (useTicketAndMoveNext != null)
					{
						useTicketAndMoveNext();
					}
					else
					{
						Debug.LogError("SET Proc useTicketAndMoveNext!!!");
					}
				}, delegate(string KeyCode)
				{
					if (moveBack != null)
					{
						moveBack();
					}
					else
					{
						GameHandler.GM.MoveSceneHome();
					}
				}, null, null);
			}
		}
		return flag;
	}

	/// <summary>
	/// Shows the share popup and subscribes the caller's handlers to its complete and cancel
	/// events.
	/// </summary>
	public static void chargeFree(csSharePopup.ShareActionComplete evComplete, csSharePopup.ShareActionCancel evCancel)
	{
		bool isOpenSocialInfo = true;
		csSharePopup csSharePopup = csSharePopup.showPopup(string.Empty, 19, isOpenSocialInfo);
		csSharePopup.evShareActionComplete += evComplete;
		csSharePopup.evShareActionCancel += evCancel;
	}
}
