/*
 * Failure screen of the detect result flow. Init copies stage id, added points, retry HP cost and
 * the reinvestigation flag from the swap data, and Start reads those fields, so Init has to run
 * first. Start fills the labels, plays BGM and opens a coin popup when recommend info is present.
 * OnRetry calls GameHandlerDetect.useTicket, whose callbacks both lead to moveRetryPoint; if it
 * returns false, a coin-purchase popup or an HP charge popup opens instead. OnCancel fades out to
 * the story map.
 */
using UnityEngine;

public class csStoryResultDetectFail : csStoryResultBase {
	
	[SerializeField]
	private UILabel _labelAddExp;
	[SerializeField]
	private UILabel _labelMessage;
	[SerializeField]
	private UILabel _labelMessageSub;
	
	private string _strAddExp;
	/// <summary>
	/// Retry HP cost; substituted into the sub message and passed to useTicket and the charge
	/// popup.
	/// </summary>
	private int	   _needRetryHp;

	private string _stageId;
	private bool _isRetryToReinvestigation;
	private csStoryResultSwapData.Detect	_data;

	protected override void Awake()
	{
		base.Awake();
	}
	
	// Use this for initialization
	protected override void Start () {
		base.Start();
		
		_labelAddExp.text = _strAddExp;
		// Reinvestigation and plain retry use different message pairs; both replace @d with the
		// cost, e.g. a cost of 3 shows as "3".
		if (_isRetryToReinvestigation) {
			_labelMessage.text 		= csGameManager.GetString("RT000004");	// reinvestigation message
			_labelMessageSub.text 	= csGameManager.GetString ("RT000010").Replace("@d", _needRetryHp.ToString() );
		} else {
			_labelMessage.text 		= csGameManager.GetString("RT000015");
			_labelMessageSub.text 	= csGameManager.GetString ("RT000016").Replace("@d", _needRetryHp.ToString() );
		} // if
		
		GM.SoundMgr.playBGM("Project/Detect/Sound/bg_main");

		// ReferenceEquals compares the reference directly, so no overloaded == operator takes part
		// in the null test.
		if (!object.ReferenceEquals(_data.RecommandInfo, null)) {
			csRecommandCoinDetectPopup info = csRecommandCoinDetectPopup.createInstanceFromPrefab ();
			info.setData (_data.RecommandInfo, _stageId, "_99_END");
		} // if
	}

	public override void Init(csStoryResultSwapData data)
	{
		base.Init(data);

		_data = data.DetectData;
		_stageId = data.DetectData.StageID;
		_strAddExp =  csGameManager.GetString("RT000005").Replace("@d", data.DetectData.AddPT.ToString());
		_needRetryHp = data.DetectData.NeedRetryHp;
		// A negative cost from the data is treated as 0, e.g. -2 becomes 0.
		if (_needRetryHp < 0) _needRetryHp = 0;
		_isRetryToReinvestigation = data.DetectData.IsRetryToReinvestigation;		
	}
	#region action
	#endregion

	public void OnRetry() {

		csGameInfo gmInfo = C.GM ().GameInfo;
		// Cost, current HP and coin go to useTicket; its return value decides whether the fallback
		// popups below open.
		bool ticketSuccess = GameHandlerDetect.useTicket(
			_needRetryHp,
			gmInfo.StatusInfo.HP,
			true,
			gmInfo.StatusInfo.Coin,
			false,
			delegate () {
				moveRetryPoint();
			},
			delegate () {
				moveRetryPoint();
			}, null
		);

		//----------------------------
		// ticket not enough
		if ( !ticketSuccess ) {

			// if first failure
			if ( gmInfo.StatusInfo.Coin <= 0 ) {
				// With no coin left, a coin-purchase recommendation for this stage is shown
				// instead of the charge popup.
				csRecommandCoinDetectInfo info = GM.StrMgr.SceSubAttribute.getRecomandCoinNoTicket ( _stageId, string.Empty, GM.GameInfo.StatusInfo.isHavepurchaseHistory, GM.GameInfo.StatusInfo.isHavePurchaseHistoryToday);
				csRecommandCoinDetectPopup popup = csRecommandCoinDetectPopup.createInstanceFromPrefab ();
				popup.setData ( info, _stageId, "_99_END" );
				// After a purchase OnRetry runs again and re-reads the status from C.GM(), so the
				// new coin balance reaches useTicket.
				popup.evFinishedBuyCoin += () => {
					OnRetry ();
				};
				
				return;
				
			} else {
				// free charge banner
				csHpChargePopupBase.showHpChargePopup(
					csHpChargePopupBase.Scene.Top,
					gmInfo.StatusInfo.Coin,
					_needRetryHp,
					gmInfo.AutoUseTicket,
					_stageId,
					delegate () {
					},
					delegate () {
						// The charge popup's second callback takes the same path as a successful
						// ticket use.
						moveRetryPoint();
					},
					delegate () {

						// The third callback starts a free charge with empty share handlers, so
						// neither completing nor cancelling the share does anything further here.
						csSharePopup.ShareActionComplete ActionComplete = delegate (SocialTypes socialType) {
						};
						
						csSharePopup.ShareActionCancel ActionCancel = delegate() {
						};
						
						GameHandlerDetect.chargeFree (ActionComplete, ActionCancel);

					}
				);
				
				return;
			}
		}
	}

	public void OnCancel() {
		csMoveSceneAnimation.FadeOutAlpha( (csMoveSceneAnimation animOut) => {
			// Returns to the story map once the fade-out finishes, with the same swap data the
			// perfect screen uses.
			csStoryMapDetectSwapData data = new csStoryMapDetectSwapData(csGameManager.SceneState.TOPPAGE, 5, 0);
			GM.MoveScene(csGameManager.SceneState.STORY_MAP, data);
		});
	}

	/// <summary>
	/// Both branches replace the result view without stacking; only the result type and the stage
	/// setter differ (reinvestigation from a bad end, or liar selection for this stage).
	/// </summary>
	private void moveRetryPoint() {

		// enough to change reinvestigation
		if (_isRetryToReinvestigation) {

			// go to reinvestigation
			csStoryResultSwapData data  = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
			data.DetectData.setReinvestigationFromBadend(_stageId);
			GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, data);
		} else {
		
			// goto selectPage
			csStoryResultSwapData data  = new csStoryResultSwapData(csGameManager.SceneState.NONE, 0, 0, csStoryResult.StoryResultType.DetectLiars);
			data.DetectData.setLiartStageId( _stageId );
			GM.MoveSceneNoStack(csGameManager.SceneState.STORY_RESULT, data);
		}
	}
	
	private void sendGetReinvestigation() {
		string[] str = {
		};
		
		GM.NetMgr.SendPacket(str, csNetManager.Url_Type.DTGetLiarSelection, gameObject, (csNetManager.Url_Type type, string jsonStr) => {
			return receiveData(type, jsonStr);
		});
	}
	
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		if(jsonStr == null || jsonStr.Equals(string.Empty)) { return false; }
		
		JSONObject jso = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jso)) {
			switch(type){
			case csNetManager.Url_Type.DTGetLiarSelection:
				{
				}
				break;
			}
		}
		return true;
	}

}
