/*
 * Liar-selection screen of the detect result flow, built on csStoryResultLiars. Start plays the
 * thinking BGM, and for stage 00_01_01 only it relabels the previous button so that it goes home
 * and hides the back button. Choosing a liar stores the choice in the shared swap data and fades
 * into the speeches view. sendGetLiarSelection and sendReturnReinvestigation post the stage id,
 * and receiveData either builds liar and speech lists for FinishLoad or reloads the result scene
 * as reinvestigation.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class csStoryResultDetectLiars : csStoryResultLiars {

	[SerializeField]
	private	UILabel			_labelPrevBtn;
	[SerializeField]
	private UnityEngine.GameObject	_objBackBtn;
	
	/// <summary>
	/// True only for stage 00_01_01; set in Start and read by OnReturnReinvestigation.
	/// </summary>
	private bool				_isNotReinvestigation = false;

	#region method
	#endregion
	
	// Use this for initialization
	protected override void Start () {

		base.Start();
		GM.SoundMgr.playBGM("Project/Detect/Sound/bgm_thinkingtime");

		// The stage id comes from the global swap data here, while the network methods read it
		// from _data.
		csStoryResultSwapData data = GM.SwapData as csStoryResultSwapData;
		string id = data.DetectData.StageID;
		if (id.Equals ("00_01_01")) {
			// first stage, skip reinvestigation and return to chapter select
			_isNotReinvestigation = true;
			_labelPrevBtn.text = csGameManager.GetString ("RT000018");	// back to chapter select			
		} else {
			_labelPrevBtn.text = csGameManager.GetString ("RT000017");	// reinvestigation			
		} // if
		// The back button is visible only when reinvestigation is allowed.
		_objBackBtn.SetActive(!_isNotReinvestigation);
	
	} // start()
	
	#region action
	public void OnReturnReinvestigation() {

		// Stage 00_01_01 goes home directly without a request; other stages ask the server first
		// and move on in receiveData.
		if (_isNotReinvestigation) {
			
			// first stage, to chapter select
			GM.MoveSceneHome ();

		} else {
			sendReturnReinvestigation();
		} // if
	}
	
	protected override void OnSelectLiar(int idx) {
		// Taps are ignored while IsPlaying() returns true.
		if(IsPlaying()) {
			return ;
		}
		
		csStoryResultSwapData data = GM.SwapData as csStoryResultSwapData;
		// Indices at or past the list count are ignored, e.g. with 3 liars idx 3 does nothing.
		if ( idx < data.LiarList.Count ) {
			csStoryResultLiarInfo liar = data.LiarList[idx];
			data.selectLiar( liar );
			
			// The speeches view loads while the screen is faded out, then the fade-out overlay is
			// removed and a fade-in starts.
			csMoveSceneAnimation.FadeOutAlpha( (csMoveSceneAnimation animOut) => {
				LoadViewWithType(csStoryResult.StoryResultType.DetectSpeeches);
				
				if(animOut != null) {
					animOut.Remove();
				}
				csMoveSceneAnimation.FadeInAlpha( null );
			});
		}
	}
	#endregion
	
	#region network
	/// <summary>
	/// The parameters alternate key and value; the response is routed to receiveData.
	/// </summary>
	protected override void sendGetLiarSelection() {
		string stageId = _data.DetectData.StageID;
		string[] str = {
				"sce_stage_id", stageId 
		};
		
		GM.NetMgr.SendPacket(str, csNetManager.Url_Type.DTGetLiarSelection, gameObject, (csNetManager.Url_Type type, string jsonStr) => {
			return receiveData(type, jsonStr);
		});
	}
	private void sendReturnReinvestigation() {
		string stageId = _data.DetectData.StageID;
		string[] str = {
			"sce_stage_id", stageId 
		};

		GM.NetMgr.SendPacket(str, csNetManager.Url_Type.DTReturnReinvestigation, gameObject, (csNetManager.Url_Type type, string jsonStr) => {
			return receiveData(type, jsonStr);
		});
	}

	/// <summary>
	/// Returns false only for a null or empty response; any other response returns true, and when
	/// jsoResultCheck fails nothing else happens.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		if(jsonStr == null || jsonStr.Equals(string.Empty)) { return false; }
		
		JSONObject jso = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jso)) {
			switch(type){
			case csNetManager.Url_Type.DTGetLiarSelection:
				{
					List<csStoryResultLiarInfo> lestLiar = new List<csStoryResultLiarInfo>();
					List<csStoryResultSpeechInfo> lestSpeech = new List<csStoryResultSpeechInfo>();

					string stageId 		= jsoUtil.jsoStringRead(jso, "res_data", "sce_stage_id");
					// The count field, not the array length, drives the loop: liar_char_cnt 2
					// reads liar_char entries 0 and 1.
					int liarCharCnt		= jsoUtil.jsoIntRead(jso, "res_data", "liar_char_cnt");					
					for( int i=0; i<liarCharCnt; i++ ) {
						int charNo = jsoUtil.jsoIntRead(jso, "res_data", "liar_char", i, "char_no");
						string liarSurvey = jsoUtil.jsoStringRead(jso, "res_data", "liar_char", i, "char_survey");
						string judge = jsoUtil.jsoStringRead(jso, "res_data", "liar_char", i, "judgement");
						string charImg = jsoUtil.jsoStringRead(jso, "res_data", "liar_char", i, "char_thumb_char");
						string speechImg = jsoUtil.jsoStringRead(jso, "res_data", "liar_char", i, "char_thumb_speech");
						
						csStoryResultLiarInfo liarInfo = new csStoryResultLiarInfo();
						liarInfo.Init(charNo, liarSurvey, judge, charImg, speechImg);
						
						lestLiar.Add(liarInfo);
					}
					
					// Speeches are read the same way, using liar_speech_cnt over
					// res_data.liar_speech.
					int liarSpeechCnt	= jsoUtil.jsoIntRead(jso, "res_data", "liar_speech_cnt");					
					for( int i=0; i<liarSpeechCnt; i++ ) {
						string speechId = jsoUtil.jsoStringRead(jso, "res_data", "liar_speech", i, "speech_id");
						int charNo = jsoUtil.jsoIntRead(jso, "res_data", "liar_speech", i, "char_no");
						string speech = jsoUtil.jsoStringRead(jso, "res_data", "liar_speech", i, "speech");
						string judge = jsoUtil.jsoStringRead(jso, "res_data", "liar_speech", i, "judgement");
						
						csStoryResultSpeechInfo spInfo = new csStoryResultSpeechInfo();
						spInfo.Init(speechId, charNo, speech, judge);
						
						lestSpeech.Add(spInfo);
					}
					
					// FinishLoad gets the stage id from the response, not from _data.
					FinishLoad( stageId, lestLiar, lestSpeech );
				}
				break;
				
			// Server accepted: STORY_RESULT reloads without stacking as DetectReinvestigation for
			// the current stage.
			case csNetManager.Url_Type.DTReturnReinvestigation:
				{
					// success
					csStoryResultSwapData data = GM.SwapData as csStoryResultSwapData;
					string stageId = data.DetectData.StageID;
					csStoryResultSwapData resultData  = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
					resultData.DetectData.setReinvestigationStageId(stageId);
					GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, resultData);
				}
				break;
			}
		}
		return true;
	}
	#endregion
	
	#region override
	/// <summary>
	/// Acts on the inherited _nextScene: Prev fades out and then goes back, Reminisce loads the
	/// reminisce view, and Speeches and None do nothing here.
	/// </summary>
	public override void evStartAnimation() {
		
		switch(_nextScene) {
		case NextSceneType.Prev:
			csMoveSceneAnimation.FadeOutAlpha(delegate(csMoveSceneAnimation anim) {
				GM.MovePrevScene();
			});
			break;
		case NextSceneType.Reminisce:
			StoryResult.LoadReminisce();
			break;
		case NextSceneType.Speeches:

			break;
		case NextSceneType.None:
		default:
			break;
		}
	}
	
	/// <summary>
	/// Every branch is empty, so nothing runs when the animation ends.
	/// </summary>
	public override void evEndAnimation() {
		switch(_nextScene) {
		case NextSceneType.Prev:
			break;
		case NextSceneType.Reminisce:
			break;
		case NextSceneType.Speeches:
			break;
		case NextSceneType.None:
		default:
			break;
		}
	}
	#endregion
}
