/*
 * Handles the buttons of a story result screen, and each button moves to another scene. Replay
 * either reloads the last played story in mock mode or asks the server to restart the scenario.
 * After a restart it refreshes the user state and goes to the top page, and the two requests are
 * chained through receiveData.
 */
using UnityEngine;

public class csStoryResultPage : csStoryResultBase {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UILabel _labelLevelAfter = null;
	[SerializeField]
	private UILabel _labelLevelBefore = null;
	[SerializeField]
	private UILabel _labelKitaPoint = null;
	[SerializeField]
	private UILabel _labelHP = null;
	[SerializeField]
	private UILabel _labelDoubtSuccess = null;
	[SerializeField]
	private UILabel _labelDoubtFail = null;
	[SerializeField]
	private csStoryResultPageSubList _subList = null;
	[SerializeField]
	private UILabel _labelMessage01 = null;
	[SerializeField]
	private UILabel _labelResult = null;
	[SerializeField]
	private UILabel _labelExp = null;
	[SerializeField]
	private UILabel _labelExpPlus = null;
	[SerializeField]
	private UILabel _labelUnlockStoryMessage = null;

	// METHOD ---------------------------------------------

	// PUBLIC -------------------------
	public override void Init(csStoryResultSwapData data) {
		if (data != null) {
		}
	}

	// Unity Inspector ----------------
	public void OnThiefNextStory() {
		GM.MoveSceneHome();
	}

	public void OnThiefSubList() {
		GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, new csSceneSwapData(csGameManager.SceneState.TOPPAGE, 0, 0));
	}

	public void OnReplay() {
		if (GM.bMockMode) {
			// In mock mode the last played id from the debug info is replayed through the
			// load-story scene without contacting the server.
			string scid = GM.GameInfo._debugLastPlayIdx;
			csLoadStorySwapData swp = new csLoadStorySwapData(
				csGameManager.SceneState.TEST_MOCK, 5, 0, scid
			);
			GM.MoveScene(csGameManager.SceneState.LOAD_STORY, swp);
		} else {
			sendRetry();
		}
	}

	public void OnOK() {
		string mess = csGameManager.GetLocalString("TE000003");
		// @1s and @2s in the localized text are replaced with the current stage number and scene
		// number.
		mess = mess.Replace("@1s", GM.GameInfo.CurrentStoryInfo.StageNo).Replace("@2s", GM.GameInfo.CurrentStoryInfo.SceneNo);
		csPopup.showPopupYESNO(
			string.Empty,
			string.Empty,
			mess,
			(key) => {
				GM.MoveScene(csGameManager.SceneState.READY_STORY, new csSceneSwapData());
			},
			(key2) => {
				GM.MoveSceneHome();
			},
			csGameManager.GetLocalString("TE000004"),
			csGameManager.GetLocalString("TE000005")
		);
	}

	//시나리오 다시하기
	private void sendRetry() {
		string[] param = new string[] {};
		// The empty parameter array sends the request with no extra fields, and the reply comes
		// back through receiveData.
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.STDoOverAgain, gameObject, receiveData);
	}

	private void sendGetUserStates() {
		string[] param = new string[] {};
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.MyGetUserState, gameObject, receiveData);
	}

	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		// A null or empty response returns false. Any other response returns true, but only a
		// response that passes jsoResultCheck triggers the next step.
		if (jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}

		JSONObject json = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(json)) {
			switch (type) {
				case csNetManager.Url_Type.STDoOverAgain:
					// A successful retry is followed by a user-state request, so the local status
					// is refreshed before the top page opens.
					sendGetUserStates();
					break;
				case csNetManager.Url_Type.MyGetUserState:
					csGameManager.jsoParsingUserStatus(json);
					GM.MoveScene(csGameManager.SceneState.TOPPAGE, new csSceneSwapData());
					break;
			}
		}
		return true;
	}
}
