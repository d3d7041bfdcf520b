/*
 * Gates entry to story stages behind coin or ticket costs, then switches scenes. Each check picks
 * one branch from a balance and either runs a caller-supplied Proc at once or shows a popup whose
 * buttons run it later, so results arrive through callbacks. When the balance is short, the
 * success callback of the recharge or shop popup calls the same check again with the same
 * arguments, so the fresh balance is checked after a purchase. moveSideStory and moveMainStory
 * build the swap data for the story loading scene.
 */
using System;
using UnityEngine;

public class GameHandlerThief : GameHandler
{
	public GameHandlerThief()
	{
	}

	// 에피소드 화면으로
	public static void moveSideStory(csGameManager.SceneState prevStatus, string stageId, int needCoin, bool isFromHome)
	{
		csLoadStorySwapData data = new csLoadStorySwapData(prevStatus, 8, 8, stageId);
		// Only a positive cost turns the ticket flag on; the cost travels with the scene data.
		data.setUseTicketFlag(needCoin > 0 ? true : false, needCoin);
		data.setThiefFromSceneData(isFromHome);

		GameHandler.GM.MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}

	// 메인스토리 화면으로
	public static void moveMainStory(csGameManager.SceneState prevStatus, string stageId, int needCoin)
	{
		csLoadStorySwapData data = new csLoadStorySwapData(prevStatus, 1, 8, stageId);
		data.setUseTicketFlag(needCoin > 0 ? true : false, needCoin);

		GameHandler.GM.MoveScene(csGameManager.SceneState.LOAD_STORY, data);
	}

	// 일단 코인으로만 체크하는것으로 변경했음
	public static void useCoinForStory(int needCoin, string nextStageId, Proc moveNext, Proc useCoinAndMoveNext, Proc moveBack, Proc moveBackNeedRefresh, bool isSeasonPack = false)
	{
		// The balance is read on every call, including the retry after a recharge, so that path
		// sees the updated coins.
		int curCoin = C.GM().GameInfo.StatusInfo.Coin;

		// 무료입니다
		if (needCoin <= 0)
		{
			if (moveNext != null)
				moveNext();
			else
				Debug.Log("oooo SET DELEAGETE");
		}
		// 충전량이 사용량 보다 큽니다
		else if (needCoin <= curCoin)
		{
			// With auto-use on, the paid step runs without confirmation and the method returns at
			// once; otherwise the popup below asks first.
			if (C.GM().GameInfo.AutoUseTicket)
			{
				if (useCoinAndMoveNext != null)
					useCoinAndMoveNext();
				else
					Debug.Log("OOOOOO SET DELEGATE");

				return;
			}

			// Integer division turns the coin cost into the shown amount, e.g. needCoin 300 shows
			// 3 and 250 shows 2.
			string msg = csGameManager.GetString("ST000048").Replace("@d", (needCoin / 100).ToString());

			csPopup.showPopupYESNO(string.Empty, string.Empty, msg
									, delegate(string key)
									{
										if (useCoinAndMoveNext != null)
											useCoinAndMoveNext();
										else
											Debug.Log("OOOOOO SET DELEGATE");
									}
									, delegate(string key)
									{
										moveBack();
									}
									, delegate(string key)
									{
										moveBack();
									}
									, null, null);
		}
		// 충전량이 사용량 보다 부족합니다
		else
		{
			// 코인 충전 팝업으로 연결함
			csNoCoinWithAddFreePopup.show(needCoin, isSeasonPack,
										delegate()
										{
											// After a recharge the whole check reruns; if coins
											// are still short, the recharge popup opens again.
											useCoinForStory(needCoin, nextStageId, moveNext, useCoinAndMoveNext, moveBack, moveBackNeedRefresh, isSeasonPack);
										},
										delegate(bool isNeedRefresh)
										{
											if (isNeedRefresh)
												moveBackNeedRefresh();
											else
												moveBack();
										});
		}
	}

	/// <summary>
	/// 입장권(베이지/시즌) 사용 체크
	/// </summary>
	public static void useTicket(int needsHp, Proc moveNext, Proc moveBack)
	{
		// This version reads HP itself and has no separate free case: any cost not above current
		// HP passes.
		int curHp = C.GM().GameInfo.StatusInfo.HP;

		if (needsHp <= curHp)
		{
			if (moveNext != null)
				moveNext();
			else
				MyDebug.Log("useTicket - SET MOVENEXT EVENT FUNCTION");
		}
		else
		{
			// 부족하므로 상점으로 연결함
			csNoHpBuyItemPopup.Show(() => 
									{ 
										// The retry after the shop popup rereads HP, so a purchase
										// lets the next pass reach moveNext.
										useTicket(needsHp, moveNext, moveBack);
									},
									() =>
									{
										if (moveBack != null)
											moveBack();
										else
											MyDebug.Log("useTicket - SET MOVEBACK EVENT FUNCTION");
									});
		}
	}

	/// <summary>
	/// Order matters: free entry first, then enough tickets, then coins as fallback, then the shop
	/// offer. When tickets fall short but coins exist and auto-use is on, useTicketAndMoveNext is
	/// called without a popup.
	/// </summary>
	public static void useTicket(int needsHp, int curHp, bool isAutoUseHP, int curCoin,
								Proc moveNext, Proc useTicketAndMoveNext, Proc buyTicket, Proc moveBack)
	{
		{
			// 사용료(입장권)가 없는 경우 OK!!
			if (needsHp <= 0)
			{
				if (moveNext != null)
					moveNext();
				else
					UnityEngine.Debug.LogError("SET Proc moveNext!!!");
			}
			// 사용가능한 충분한 입장권을 보유중인 경우
			else if (curHp >= needsHp)
			{
				// This overload uses curHp and curCoin as passed and never rereads game state, so
				// the caller must supply current balances.
				if (isAutoUseHP == true)
				{
					if (useTicketAndMoveNext != null)
						useTicketAndMoveNext();
					else
						UnityEngine.Debug.LogError("SET Proc useTicketAndMoveNext!!!");
				}
				else
				{
					csPopup.showPopupYESNO("key", csGameManager.GetString("CM000005"), csGameManager.GetString("ST000006"),
											delegate(string key)
											{
												if (useTicketAndMoveNext != null)
													useTicketAndMoveNext();
												else
													UnityEngine.Debug.LogError("SET Proc useTicketAndMoveNext!!!");
											},
											delegate(string KeyCode)
											{
												// A null moveBack falls back to the home scene, here
												// and in the other popups of this overload.
												if (moveBack != null)
													moveBack();
												else
													GM.MoveSceneHome();
											});
				}
			}
			// 베이지는 충분치 못한 경우에 대한 대비
			else if (curCoin > 0)
			{
				// The coin fallback calls the same useTicketAndMoveNext as the ticket branch, so
				// that one callback covers both payments; e.g. needsHp 2, curHp 1, curCoin 50
				// lands here.
				if (isAutoUseHP == true)
				{
					if (useTicketAndMoveNext != null)
						useTicketAndMoveNext();
					else
						UnityEngine.Debug.LogError("SET Proc useTicketAndMoveNext!!!");
				}
				else
				{
					csPopup.showPopupYESNO("key", csGameManager.GetString("IT000001"), csGameManager.GetString("IT000002"),
											delegate(string key)
											{
												if (useTicketAndMoveNext != null)
													useTicketAndMoveNext();
												else
													UnityEngine.Debug.LogError("SET Proc useTicketAndMoveNext!!!");
											},
											delegate(string KeyCode)
											{
												if (moveBack != null)
													moveBack();
												else
													GM.MoveSceneHome();
											});
				}
			}
			// 입장권 및 베이지 모두 부족한 경우
			else
			{
				// Both the first and second buttons lead to buying tickets, and only the third
				// goes back. Without buyTicket the shop opens with READY_STORY passed as the
				// previous scene.
				csPopup.showPopupYESNO("key", string.Empty, csGameManager.GetString("ST000007"),
										delegate(string key)
										{
											if (buyTicket != null)
												buyTicket();
											else
												GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.READY_STORY, 0, 0));
										},
										delegate(string KeyCode)
										{
											if (buyTicket != null)
												buyTicket();
											else
												GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.READY_STORY, 0, 0));

										},
										delegate(string KeyCode)
										{
											if (moveBack != null)
												moveBack();
											else
												GM.MoveSceneHome();

										}, csGameManager.GetString("IT000010"), csGameManager.GetString("CM000001")
										);
			}
		}
	}

	public static bool useTicket(int needsHp, int curHp, bool isAutoUseHP, int curCoin, bool isHead,
										Proc moveNext,
										Proc useTicketAndMoveNext,
										Proc moveBack
										)
	{
		// Returns true only when entry is free or tickets suffice. When they fall short, no
		// callback runs and no popup opens, so the caller must handle false.
		bool ret = false;

		// 사용료(입장권)가 없는 경우 OK!!
		if (needsHp <= 0)
		{
			ret = true;

			if (moveNext != null)
				moveNext();
			else
				UnityEngine.Debug.LogError("SET Proc moveNext!!!");
		}
		// 사용가능한 충분한 입장권을 보유중인 경우
		else if (curHp >= needsHp)
		{
			ret = true;

			if (isAutoUseHP == true)
			{
				if (useTicketAndMoveNext != null)
					useTicketAndMoveNext();
				else
					UnityEngine.Debug.LogError("SET Proc useTicketAndMoveNext!!!");
			}
			else
			{
				// The confirm text gets the ticket cost in place of @d, e.g. needsHp 3 puts 3 in
				// the message.
				string msg = csGameManager.GetString("CM000060").Replace("@d", needsHp.ToString());

				csPopup.showPopupYESNO("key", csGameManager.GetString("CM000005"), msg,
										delegate(string key)
										{
											if (useTicketAndMoveNext != null)
												useTicketAndMoveNext();
											else
												UnityEngine.Debug.LogError("SET Proc useTicketAndMoveNext!!!");
										},
										delegate(string KeyCode)
										{
											if (moveBack != null)
												moveBack();
											else
												GM.MoveSceneHome();
										});
			}
		}

		return ret;
	}
	
	public static void chargeFree(csSharePopup.ShareActionComplete evComplete, csSharePopup.ShareActionCancel evCancel)
	{
		// The share type and friend flag are fixed; the result reaches the caller only through the
		// two handlers attached below.
		const int shareType = 19;
		bool isFriend = true;
		csSharePopup sharePending = csSharePopup.showPopup(string.Empty, shareType, isFriend);

		sharePending.evShareActionComplete += evComplete;
		sharePending.evShareActionCancel += evCancel;
	}
	
	// 회원가입 일주년 미션을 보여준다.
	public static void showMissionPopup(JSONObject jso, GameHandler.Proc moveMission)
	{
		// mission_cnt decides both the message template and whether a mission popup appears at
		// all.
		int mission_cnt = jsoUtil.jsoIntRead(jso, "res_data", "mission_cnt");

		string msg = (mission_cnt > 3) ? 
										csGameManager.GetString("MS000003") : csGameManager.GetString("MS000002");
		string title = string.Empty;

		for (int index = 0; index < mission_cnt; index++)
		{
			string _missionId = jsoUtil.jsoStringRead(jso, "res_data", "mission", index, "id");
			string missionTitle = jsoUtil.jsoStringRead(jso, "res_data", "mission", index, "title");

			// Titles are joined by newlines, and the break after index 2 caps the list at three,
			// e.g. five missions show the first three titles.
			if (index == 0)
				title += missionTitle;
			else
				title = title + "\n" + missionTitle;

			if (index >= 2)
				break;
		}

		if (mission_cnt > 0)
		{
			msg = msg.Replace("@s", title);
			// Only the longer template gets the count of hidden missions, e.g. mission_cnt 5 puts
			// 2 in place of @d.
			if (mission_cnt > 3)
				msg = msg.Replace("@d", (mission_cnt - 3).ToString());

			GameObject poObj = csPopup.showPopupL(ePOPUP_TYPE.YESNO, csGameManager.GetString("MS000001"), msg);
			if (poObj != null)
			{
				csPopup comp = poObj.GetComponent<csPopup>();
				if (comp != null)
				{
					// Only the YES button is wired, so no other button calls moveMission.
					comp.evActionYes += delegate(string key)
					{
						if (moveMission != null)
							moveMission();
					};
				}
			}
		}

		// With no missions, the response may name another popup instead. It opens only when both
		// pop_id and pop_kind are non-empty, and a pop_kind of SNS selects the SNS variant.
		if (mission_cnt == 0)
		{
			string pop_id = jsoUtil.jsoStringRead(jso, "res_data", "pop_id");
			string pop_kind = jsoUtil.jsoStringRead(jso, "res_data", "pop_kind");
			if (string.IsNullOrEmpty(pop_id) == false && string.IsNullOrEmpty(pop_kind) == false)
			{
				bool isSNS = (pop_kind.Equals("SNS") == true) ? true : false;
				csShowSNSorReview.showActionPopup(pop_id, isSNS);
			}
		}
	}

}
