/*
 * Holds money-mode stage helpers plus the back-key handler. The moveNextStory overloads build
 * LOAD_STORY payloads, with or without ready data. useTicket and chargeFree apply the same HP
 * rules as the detect versions, without a head flag. repairHp sends the player toward the shop or
 * a coin-to-HP popup depending on the coin balance. escapeAction shows an exit confirmation that
 * depends on the scene, unless a web view or another "ESCAPE" popup is already open.
 */
using System;
using UnityEngine;

public class GameHandlerMoney : GameHandler
{
	public GameHandlerMoney()
	{
	}

	/// <summary>
	/// The ticket flag is set only for a positive needHp; this overload attaches no ready data.
	/// </summary>
	public static void moveNextStory(csGameManager.SceneState prevStatus, StoryType storyType, string sceneId, int needHp)
	{
		csLoadStorySwapData sceneSwapData = new csLoadStorySwapData(prevStatus, (byte)storyType, 0, sceneId);
		sceneSwapData.setUseTicketFlag(needHp > 0, needHp);
		GameHandler.GM.MoveScene(csGameManager.SceneState.LOAD_STORY, sceneSwapData);
	}

	/// <summary>
	/// Returns true when the stage starts or when the confirm popup is shown. It returns false,
	/// without calling anything, when curHp is below a positive needsHp.
	/// </summary>
	public static bool useTicket(int needsHp, int curHp, bool isAutoUseHP, int curCoin, GameHandler.Proc moveNext, GameHandler.Proc useTicketAndMoveNext, GameHandler.Proc moveBack)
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
				// A null moveBack makes "no" go to home.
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

	public static void chargeFree(csSharePopup.ShareActionComplete evComplete, csSharePopup.ShareActionCancel evCancel)
	{
		bool isOpenSocialInfo = true;
		csSharePopup csSharePopup = csSharePopup.showPopup(string.Empty, 19, isOpenSocialInfo);
		csSharePopup.evShareActionComplete += evComplete;
		csSharePopup.evShareActionCancel += evCancel;
	}

	/// <summary>
	/// With fewer than 1 coin, isMoveShop picks either a yes/no popup that leads to the shop or a
	/// popup with OK only.
	/// </summary>
	public static void repairHp(bool isMoveShop, csHpChargePopupBase.FinishedProc evComplete, GameHandler.Proc moveShop = null)
	{
		if (GameHandler.GM.GameInfo.StatusInfo.Coin < 1)
		{
			if (isMoveShop)
			{
				csPopup.showFitPopupYESNO(string.Empty, csGameManager.GetString("IT000020"), csGameManager.GetString("IT000021"), delegate(string key)
				{
					if (moveShop != null)
					{
						moveShop();
					}
					else
					{
						// Used only when the caller passes no moveShop callback.
						GameHandler.GM.MoveScene(csGameManager.SceneState.SHOP);
					}
				}, delegate(string key)
				{
				}, null, null);
			}
			else
			{
				csPopup.showFitPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("IT000020"));
			}
		}
		else
		{
			// With at least one coin, the coin-to-HP popup opens and the caller's evComplete is
			// subscribed to its completion.
			csHpChargePopupBase csHpChargePopupBase = csHpChargePopupBase.createInstanceFromPrefab<csCoinToHpFromShopPopup>();
			csHpChargePopupBase.evComplete += evComplete;
		}
	}

	public static void escapeAction(csGameManager.SceneState state)
	{
		// Does nothing while a csWebView exists under the main root.
		csWebView componentInChildren = C.MAINROOT().GetComponentInChildren<csWebView>();
		if (componentInChildren != null)
		{
			return;
		}
		// Every popup this method opens uses the key "ESCAPE", so this loop stops a second exit
		// popup from stacking on an open one.
		csPopup[] componentsInChildren = C.MAINROOT().GetComponentsInChildren<csPopup>();
		foreach (csPopup csPopup in componentsInChildren)
		{
			if (csPopup.PopKey.Equals("ESCAPE"))
			{
				return;
			}
		}
		switch (state)
		{
		case csGameManager.SceneState.STORY:
		{
			csStory story = GameObject.Find("Story").GetComponent<csStory>();
			// The exit popup appears only when checkUpdateEnable is true. Answering yes saves
			// through the save manager before moving to the story map with the current story's
			// SceMasterId.
			if (story.checkUpdateEnable())
			{
				csPopup.showFitPopupYESNO("ESCAPE", string.Empty, csGameManager.GetString("CM000023"), delegate(string key)
				{
					story.GetSaveManager<csStorySaveManagerKaitou>().save();
					csStoryMapMoneySwapData sceneSwapData = new csStoryMapMoneySwapData(csGameManager.SceneState.NONE, 3, 0);
					sceneSwapData.setData(C.GM().GameInfo.CurrentStoryInfo.SceMasterId);
					C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, sceneSwapData);
				}, delegate(string key)
				{
				}, csGameManager.GetString("CM000014"), csGameManager.GetString("CM000018"));
			}
			break;
		}
		// On login and top page, "yes" quits the application.
		case csGameManager.SceneState.LOGIN:
		case csGameManager.SceneState.TOPPAGE:
			csPopup.showFitPopupYESNO("ESCAPE", string.Empty, csGameManager.GetString("CM000024"), delegate(string key)
			{
				Application.Quit();
				Debug.Log("QUIT");
			}, delegate(string key)
			{
			}, csGameManager.GetString("CM000014"), csGameManager.GetString("CM000018"));
			break;
		// These states show no exit popup.
		case csGameManager.SceneState.NONE:
		case csGameManager.SceneState.OPENING:
		case csGameManager.SceneState.LANNELIA:
		case csGameManager.SceneState.TITLE:
		case csGameManager.SceneState.REGIST:
		case csGameManager.SceneState.RESOURCE_DOWNLOAD:
			break;
		// The story map returns to the top page, without stacking, instead of going home.
		case csGameManager.SceneState.STORY_MAP:
			csPopup.showFitPopupYESNO("ESCAPE", string.Empty, csGameManager.GetString("CM000025"), delegate(string key)
			{
				C.GM().MoveSceneNoStack(csGameManager.SceneState.TOPPAGE, new csSceneSwapData());
			}, delegate(string key)
			{
			}, csGameManager.GetString("CM000014"), csGameManager.GetString("CM000018"));
			break;
		// Every other state returns home on "yes".
		default:
			csPopup.showFitPopupYESNO("ESCAPE", string.Empty, csGameManager.GetString("CM000025"), delegate(string key)
			{
				C.GM().MoveSceneHome();
			}, delegate(string key)
			{
			}, csGameManager.GetString("CM000014"), csGameManager.GetString("CM000018"));
			break;
		}
	}

	/// <summary>
	/// Same as the first overload, but also carries the ready data to the story loader.
	/// </summary>
	public static void moveNextStory(csGameManager.SceneState prevStatus, StoryType storyType, string sceneId, csReadyStorySwapData readyData, int needHp)
	{
		csLoadStorySwapData sceneSwapData = new csLoadStorySwapData(prevStatus, (byte)storyType, 0, sceneId);
		sceneSwapData.MoneyReadySwapData = readyData;
		sceneSwapData.setUseTicketFlag(needHp > 0, needHp);
		GameHandler.GM.MoveScene(csGameManager.SceneState.LOAD_STORY, sceneSwapData);
	}
}
