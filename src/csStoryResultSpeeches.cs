/*
 * Shows the speeches of the selected liar and sends the final pick to the server. Init fills the
 * sub list and the character text and keeps the thumbnail name, which Start loads later, so Init
 * must run first. Committing a speech in the sub list sends DTEndLiarSelection. The reply updates
 * the current story info and then calls GameHandlerDetect.moveToStory.
 */
using UnityEngine;

public class csStoryResultSpeeches : csStoryResultBase {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UITexture _texChar = null;
	[SerializeField]
	private UISprite _spriteCharBG = null;
	[SerializeField]
	private UISprite _spriteChar = null;
	[SerializeField]
	private UILabel _labelCharInfo = null;
	[SerializeField]
	private csStoryResultSpeechesSubList _speechesSubList = null;

	// METHOD ---------------------------------------------

	private string _strThumbChar;
	// PUBLIC -------------------------
	// Unity Function ----------------
	protected override void Start() {
		base.Start();

		if (!string.IsNullOrEmpty(_strThumbChar)) {
			_texChar.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _strThumbChar);
		}
	}

	// Common -------------------------
	public override void Init(csStoryResultSwapData data) {
		_speechesSubList.init(data.SpeechList, data.SelectedLiar.CharNo);

		// Each call to Init adds another handler, so every commit sends the request once per
		// attached handler.
		_speechesSubList.evSpeechItemCommitDoubt += (speechInfo) => {
			sendEndLiarSelection(data.LiarId, data.SelectedLiar.CharNo, speechInfo.SpeechId);
		};

		_strThumbChar = data.SelectedLiar.ThumbMessage;

		_labelCharInfo.text = data.SelectedLiar.CharSurvey;
	}

	//엔딩 전 추리 끝낼때 call.
	private void sendEndLiarSelection(string liarId, int liarCharNo, string liarSpeechId) {
		// Parameters alternate key and value, and the character number is sent as its decimal
		// text.
		string[] param = new string[] {
			"sce_stage_id",liarId,"liar_char_no",liarCharNo.ToString(),"liar_speech_id",liarSpeechId
		};
		GM.NetMgr.SendPacket(param, csNetManager.Url_Type.DTEndLiarSelection, gameObject, receiveData);
	}

	//리플레이 스토리 받기
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		// Only a null or empty response returns false. A response that fails jsoResultCheck still
		// returns true without doing anything.
		if (jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}

		JSONObject json = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(json)) {
			switch (type) {
				case csNetManager.Url_Type.DTEndLiarSelection: {
						string newStatus = jsoUtil.jsoStringRead(json, "res_data", "u_sce_status");
						string sceMasterId = jsoUtil.jsoStringRead(json, "res_data", "sce_master_id");
						string stageTitle = jsoUtil.jsoStringRead(json, "res_data", "stage_title");
						int needHPTicket = jsoUtil.jsoIntRead(json, "res_data", "consumed_hp");
						GM.GameInfo.CurrentStoryInfo.setSceneMasterId(sceMasterId);
						GM.GameInfo.CurrentStoryInfo.StageTitle = stageTitle;
						GM.GameInfo.CurrentStoryInfo.NeedHPTicket = needHPTicket;

						//기본 데이터 갱신 ok.

						string result = jsoUtil.jsoStringRead(json, "res_data", "liar_result");
						int oldExp = jsoUtil.jsoIntRead(json, "res_data", "old_exp");
						int newExp = jsoUtil.jsoIntRead(json, "res_data", "exp");

						string curScid = string.Empty;
						// A 14-character master id keeps its first 8 characters, so
						// "02_03_01_04_05" becomes "02_03_01". Any other length leaves curScid
						// empty.
						if (string.IsNullOrEmpty(sceMasterId) == false && sceMasterId.Length == "01_01_01_01_01".Length) {
							curScid = sceMasterId.Substring(0, "01_01_01".Length);
						}

						GameHandlerDetect.moveToStory(curScid, needHPTicket, false, false, false, 0, () => {
							GM.MoveSceneHome();
						});
					}
					break;
			}
		}
		return true;
	}

	public void OnPrev() {
		// The view is destroyed while the screen is faded out. Then the fade-out object is removed
		// and the screen fades back in.
		csMoveSceneAnimation.FadeOutAlpha((animOut) => {
			DestroyView();
			if (animOut != null) {
				animOut.Remove();
			}
			csMoveSceneAnimation.FadeInAlpha(null);
		});
	}

	public void OnInvestigateFile() {
	}

	public void OnReminisce() {
		StoryResult.LoadReminisce();
	}
}
