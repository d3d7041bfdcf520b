/*
 * Runs the reinvestigation screen of a story result. Start asks the server for the stage's
 * reinvestigation info, and receiveData then sets the agent portrait and typed speech line,
 * rebuilds one grid item per suspect and stores the limit and unread counts. Touching an item, or
 * pressing Done, sends an end request; its reply refreshes the player's status and moves to the
 * story through GameHandlerDetect. When the limit is used up, popups offer to use an owned item,
 * buy one with coin, or go to the shop, and _directMoveNextSceneData chains buy, use and end
 * requests for a touched item. Every reply goes through receiveData, while buy and use requests
 * also send errors to receiveErrorData.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryResultDetectReinvestigation : csStoryResultBase
{
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	
	//----------------------------------------------------------
	
	[SerializeField]
	private UIScrollView _scrollView = null;
	
	[SerializeField]
	private	UIGrid 				_grid 					= null;
	
	[SerializeField]
	private	UICenterOnChild		_centerOnChild			= null;
	
	[SerializeField]
	private UITexture _texChar = null;
	
	[SerializeField]
	private TypeEffect _typeEffect = null;
	
	[SerializeField]
	private UITexture _textureFukidashi = null;
	
	[SerializeField]
	private GameObject _objectBtnNext = null;
		
	[SerializeField]
	private UILabel 	_labelRupe		= null;
	
	[SerializeField]
	private UILabel 	_labelMyRupe	= null;
	
	/// <summary>
	/// Shown by refreshLabel and checked first by OnBtnAdd and evTouchedItem; above zero, they
	/// offer to use an item instead of buying one.
	/// </summary>
	private int _myRupe	= 0;
	
	private List<GameObject> _listItems = new List<GameObject>();
	
	private int _curNumCnt		= 0;
	/// <summary>
	/// Remaining limit from the server's "limit" field. It is set by the info reply and again by
	/// each use-item reply, and an unread item can only be opened while it is above zero.
	/// </summary>
	private int _curLimitNum	= 0;
	/// <summary>
	/// Unread suspects counted by the info reply, which resets it to zero before the loop. The
	/// tutorial check needs it above zero while the limit is zero.
	/// </summary>
	private int _curLeftNum 	= 0;
	private int _limitNum 		= 0;
	/// <summary>
	/// Taken from the last info reply and sent by OnDone to end the whole stage.
	/// </summary>
	private string 	_nextSceMasterId;
	private int 	_needNextHp			= 0;
	
	private string 	_StageNo;
	/// <summary>
	/// Copied in Init and sent as "from_badend" Y or N in the info request.
	/// </summary>
	private bool	_isReinvestigationFromBad = false;
	
	[SerializeField]
	private csUIVerticalLabel _labelNormal = null;
	
	[SerializeField]
	private csUIVerticalLabel _labelForCheck = null;
	
	/// <summary>
	/// Set only when a popup raised by touching an unread item is confirmed. While it is non-null,
	/// a buy reply turns into a use request and a use reply turns into an end request for this
	/// item.
	/// </summary>
	private ReinvestigationData _directMoveNextSceneData = null;
	
	//----------------------------------------------------------
	//##########################################################
	//----------------------------------------------------------
	
	protected override void Awake()
	{
		base.Awake();
		
	}
	
	/// <summary>
	/// The info request uses _StageNo and _isReinvestigationFromBad, so Init must have run before
	/// Start.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		
		sendGetReinvestigation(_StageNo, _isReinvestigationFromBad);
		
		GM.SoundMgr.playBGM( "Project/Detect/Sound/bgm_thinkingtime" );
	}
	
	public override void Init( csStoryResultSwapData data )
	{
		base.Init( data );
		
		_StageNo			= data.DetectData.StageID;
		_isReinvestigationFromBad = data.DetectData.IsReinvestigationFromBad;
	}
	
	/// <summary>
	/// The labels are rewritten every frame, so they follow _curLimitNum and _myRupe after any
	/// reply without an explicit refresh call.
	/// </summary>
	void Update()
	{
		refreshLabel();
	}
	
	//----------------------------------------------------------
	
	private void refreshLabel()
	{
		// The "@d" placeholder in the localized text is replaced with the current limit.
		_labelRupe.text = csGameManager.GetString("RT000003") .Replace("@d", _curLimitNum.ToString());
		_labelMyRupe.text = _myRupe.ToString();
	}
	
	//----------------------------------------------------------
	// Designer Event
	
	private void addItem(ReinvestigationData data)
	{
		// The loaded item gets its data and the touch handler, and is added to _listItems and the
		// grid in the same order, so the prev and next buttons can index items by list position.
		var comp = csAssistFunc.LoadTargetProjectPrefab<csStoryResultDetectReinvestigationItem>(C.MAINROOT(),"StoryResult", "DetectReinvestigationItem");
		
		comp.setData(data);
		
		comp.evTouchItem += evTouchedItem;
		
		_listItems.Add(comp.gameObject);
		_grid.AddChild(comp.gameObject.transform, false);
	}
		
	
	//----------------------------------------------------------
	
	public void OnClose()
	{
		GM.MoveSceneHome();
	}
	
	/// <summary>
	/// The reply is handled together with DTEndReinvestigation, so it also ends in a move to the
	/// story.
	/// </summary>
	public void OnDone()
	{
		sendEndReinvestigationStage(_nextSceMasterId);
	}
	
	/// <summary>
	/// Three-way choice. With owned items, it confirms using one. Without items but with coin, it
	/// offers to buy the "sale_rupe" item. Otherwise it offers the shop. No item is remembered
	/// here, so a purchase reply shows a message instead of chaining into a use.
	/// </summary>
	public void OnBtnAdd()
	{
		if( _myRupe > 0 ){
			
			
			csPopup.showPopupYESNO(
				string.Empty,
				string.Empty,
				csGameManager.GetString("RT000021"),
			    (string key)=>{
					sendUseARItem(_StageNo, 1);
				},
				null,
				csGameManager.GetString("CM000002"),
				csGameManager.GetString("CM000003")
			);
			
		}
		else if( GM.GameInfo.StatusInfo.Coin > 0 ){
			
			// If the key does not resolve to an item, no popup appears and only a debug line is
			// written.
			var saleRupeId = GM.StrMgr.KeyItems.getString("sale_rupe");
			var itemInfo = GM.StrMgr.Items.getItemInfo(saleRupeId);
			
			if( itemInfo != null )
			{
				string text1 = csGameManager.GetString("RT000026");
				string text2 = csGameManager.GetString("SH000017");
				string text3 = csGameManager.GetString("SH000018");
				csPopup.showPopupYESNO(
					string.Empty,
					string.Empty,
					text1,
				    (string key)=>{
						sendBuyGeneralItem(itemInfo);
					},
					null,
					text2,
					text3
				);
			}
			else
			{
				Debug.Log("FFFFFFFFFFFFF");	
			}
		}
		else
		{
			csPopup.showPopupYESNO(
				string.Empty,
				string.Empty,
				csGameManager.GetString("RT000022"),
			    (string key)=>{
					// Swap data for this same screen, with the stage id, is attached as
					// PrevInitSwapData of the shop move.
					csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
					swapData.DetectData.setReinvestigationStageId(_StageNo);
			
					// Prev
					csSceneSwapData prevData = new csSceneSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0 );
					prevData.PrevInitSwapData = swapData;
					GM.MoveScene(csGameManager.SceneState.SHOP, prevData);
			
					
				},
				null,
				csGameManager.GetString("CM000002"),
				csGameManager.GetString("CM000003")
			);
		}
	}
	
	public void OnBuyRupe()
	{
		var saleRupeId = GM.StrMgr.KeyItems.getString("sale_rupe");
		var itemInfo = GM.StrMgr.Items.getItemInfo(saleRupeId);
		
		if( itemInfo != null )
		{
			// Placeholders are filled in turn: "@s" with the item name, "@d1" with the current
			// coin, and "@d2" with the coin left after paying. For example, 50 coin and a price of
			// 10 give 50 and 40.
			string text1 = csGameManager.GetString("SH000016").Replace("@s", itemInfo.Name);
			text1 = text1.Replace("@d1", GM.GameInfo.StatusInfo.Coin.ToString());
			text1 = text1.Replace("@d2", (GM.GameInfo.StatusInfo.Coin - itemInfo.Coin).ToString());
			string text2  = csGameManager.GetString("SH000017");
			string text3  = csGameManager.GetString("SH000018");
			csPopup.showPopupYESNO(
				string.Empty,
				string.Empty,
				text1,
			    (string key)=>{
					sendBuyGeneralItem(itemInfo);
				},
				null,
				text2,
				text3
			);
		}
		else
		{
			Debug.Log("FFFFFFFFFFFFF");	
		}
		
	}
	
	public void OnBtnPrev()
	{
		// With nothing centered the index stays 0, so Prev does nothing. If the centered object is
		// not in the list, IndexOf gives -1 and next is -2, which also does nothing.
		int centerIdx = 0;
		
		if( _centerOnChild.centeredObject != null )
		{
			centerIdx = _listItems.IndexOf( _centerOnChild.centeredObject );
		}
		
		int next = centerIdx - 1;
		
		if( next >= 0 )
		{
			// Example: with item 2 of 5 centered, this centers item 1.
			_centerOnChild.CenterOn( _listItems[next].transform );
		}
		
	}
	
	public void OnBtnNext()
	{
		// With nothing centered, or an object that is not in the list (IndexOf -1), next becomes 1
		// or 0 respectively. The last case recenters on the first item.
		int centerIdx = 0;
		
		if( _centerOnChild.centeredObject != null )
		{
			centerIdx = _listItems.IndexOf( _centerOnChild.centeredObject );
		}
		
		int next = centerIdx + 1;
		
		if( next < _listItems.Count )
		{
			_centerOnChild.CenterOn( _listItems[next].transform );
		}
	}
	
	
	#region Event
	
	
	
	/// <summary>
	/// Read items are replayed at once with no limit check. Unread items need _curLimitNum above
	/// zero. Otherwise the same three choices as OnBtnAdd appear, but a confirm first stores this
	/// item so the buy, use and end requests open it directly.
	/// </summary>
	private void evTouchedItem( ReinvestigationData data )
	{
		if( data.IsRead )
		{
			sendEndReinvestigation(data.SceMasterId);
		}
		else
		{
			
			if( _curLimitNum <= 0 )
			{
				if( _myRupe > 0 ){
					
					
					csPopup.showPopupYESNO(
						string.Empty,
						string.Empty,
						csGameManager.GetString("RT000023"),
					    (string key)=>{
							// Storing the item before the use request makes its reply send the end
							// request for this item.
							_directMoveNextSceneData = data;
							sendUseARItem(_StageNo, 1);
						},
						null,
						csGameManager.GetString("CM000002"),
						csGameManager.GetString("CM000003")
					);
					
				}
				else if( GM.GameInfo.StatusInfo.Coin > 0 ){
					
					
					var saleRupeId = GM.StrMgr.KeyItems.getString("sale_rupe");
					var itemInfo = GM.StrMgr.Items.getItemInfo(saleRupeId);
					
					if( itemInfo != null )
					{
						string text1 = csGameManager.GetString("RT000024");
						string text2 = csGameManager.GetString("RT000012");
						string text3 = csGameManager.GetString("SH000018");
						csPopup.showPopupYESNO(
							string.Empty,
							string.Empty,
							text1,
						    (string key)=>{
								// The buy reply sends a use request, and that reply then sends the
								// end request, so one confirm leads to three requests.
								_directMoveNextSceneData = data;
								sendBuyGeneralItem(itemInfo);
							},
							null,
							text2,
							text3
						);
					}
					else
					{
						Debug.Log("FFFFFFFFFFFFF");	
					}
					
				}
				else
				{
					csPopup.showPopupYESNO(
						string.Empty,
						string.Empty,
						csGameManager.GetString("RT000022"),
					    (string key)=>{
							csStoryResultSwapData swapData = new csStoryResultSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0, csStoryResult.StoryResultType.DetectReinvestigation);
							swapData.DetectData.setReinvestigationStageId(_StageNo);

							// Prev
							csSceneSwapData prevData = new csSceneSwapData(csGameManager.SceneState.STORY_RESULT, 0, 0 );
							prevData.PrevInitSwapData = swapData;
							GM.MoveScene(csGameManager.SceneState.SHOP, prevData);
					
							
						},
						null,
						csGameManager.GetString("CM000002"),
						csGameManager.GetString("CM000003")
					);
				}
			}
			else
			{
				sendEndReinvestigation(data.SceMasterId);
			}
		}
	}
	
	// メガネチュートリアル判定
	private IEnumerator CheckReinvestigationZeroTutorial()
	{
		// Waits one frame, so the tutorial check runs after the info reply handler has returned.
		yield return null;
		
		// メガネ所持数0でまだ取れるものがあるなら
		if( 0 == _curLimitNum && 0 < _curLeftNum)
		{
			// チュートリアル発動チェック
			csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.ReinvestigationZero, _StageNo);
		}
	}
	
	#endregion
	
	//----------------------------------------------------------
	// Send & Recv
	
	private void sendGetReinvestigation(string stageId, bool isFromBadend )
	{ 
		// Keys and values alternate in one flat array.
		string[] sendData = new string[] {
			"sce_stage_id",			stageId,
			"from_badend",			isFromBadend ? "Y" : "N",
		};
		GM.NetMgr.SendPacket(sendData, csNetManager.Url_Type.DTGetReinvestigationInfo, this.gameObject, receiveData);
	}
	
	//
	
	private void sendEndReinvestigation( string sceneMasterId )
	{ 
		string[] sendData = new string[] {
			"sce_master_id",			sceneMasterId,
		};
		GM.NetMgr.SendPacket(sendData, csNetManager.Url_Type.DTEndReinvestigation, this.gameObject, receiveData);
	}
	
	private void sendEndReinvestigationStage( string sceneMasterId )
	{ 
		string[] sendData = new string[] {
			"sce_master_id",			sceneMasterId,
		};
		GM.NetMgr.SendPacket(sendData, csNetManager.Url_Type.DTEndReinvestigationStage, this.gameObject, receiveData);
	}
	
	//------------------------------------------------------
	//
	
	void sendBuyGeneralItem( csItemInfo info )
	{
		string[] sendData = new string[]
		{
			"sale_id",	info.SaleId,
			"item_id", 	info.ItemId,
			"cnt",		"1",
		};
		// Unlike the reinvestigation requests, buy and use also register receiveErrorData, so a
		// server error shows its message in a popup.
		GM.NetMgr.SendPacket(sendData, csNetManager.Url_Type.ShopBuyGeneralItem, this.gameObject,receiveData, receiveErrorData);
	}
	
	void sendUseARItem( string stage, int cnt )
	{
		string[] sendData = new string[]
		{
			"sce_stage_id",	stage,
			"cnt", 	cnt.ToString(),
		};
		GM.NetMgr.SendPacket(sendData, csNetManager.Url_Type.ShopUseARItem, this.gameObject,receiveData, receiveErrorData);
	}
	
	
	//----------------------------------------------------------
	
	bool receiveData( csNetManager.Url_Type type, string jsonStr )
	{
		// Exception 0
		if( jsonStr == null || jsonStr.Equals(string.Empty) )
		{
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);

		// Exception 1
		if( false == jsoUtil.jsoResultCheck( jso ) )
		{
			return true;
		}
		
		switch(type)
		{
		// All three buy reply types share this path. A pending touched item goes straight to a use
		// request; otherwise the server's paid_message is shown, or a fallback string when it is
		// empty.
		case csNetManager.Url_Type.ShopBuyGeneralItem:
		case csNetManager.Url_Type.ShopBuyDirectItem:
		case csNetManager.Url_Type.ShopBuyPackageItem:
			{
				csGameManager.jsoParsingDirectItemCommonParameter(jso);
				
				var message = jsoUtil.jsoStringRead(jso, "res_data", "paid_message" );
				
				if( _directMoveNextSceneData != null )
				{
					sendUseARItem(_StageNo, 1);
				}
				else
				{
					if( string.IsNullOrEmpty( message ) )
					{
						message = csGameManager.GetString("SH000019");
					}
					
					csPopup.showPopupOK(
						string.Empty,
						string.Empty,
						message
					,null);
				}
			}
			break;
			
		case csNetManager.Url_Type.ShopUseARItem:
			{
				csGameManager.jsoParsingUserItem(jso);
				
				// The new limit from the use reply goes into _curLimitNum, which the per-frame
				// label then shows.
				_curLimitNum = jsoUtil.jsoIntRead(jso, "res_data", "limit" );
						
				if( _directMoveNextSceneData != null )
				{
					sendEndReinvestigation( _directMoveNextSceneData.SceMasterId );
				}
			}
			break;
			
		case csNetManager.Url_Type.DTGetReinvestigationInfo:
			{

				// 残りのスタミナ
				string nowHp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
				// HP and both recovery times are copied into the shared status the same way the
				// end reply does.
				GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(nowHp);

				// スタミナ回復残りの時間
				string nextHp = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHp;

				// スタミナ回復残りの時間(最大値)
				string fullHp = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHp;


				string imgStr = jsoUtil.jsoStringRead(jso, "res_data", "agent_img");
				_texChar.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + imgStr);
				_texChar.MakePixelPerfect();


				{
					string lineStr = jsoUtil.jsoStringRead(jso, "res_data", "agent_line");
				
					{
						
						
						// A plain copy of the line, without speed, color and the @d:@, @b:@, @/b:@
						// markers, is typed and measured. The ?? keeps a null result of the color
						// step from reaching Replace.
						string calcStr = lineStr;
						calcStr = csUIVerticalLabelSpriteFixer.strSubSpeedCode(calcStr);
						calcStr = csUIVerticalLabelSpriteFixer.strSubColorCode(calcStr) ?? string.Empty;
						calcStr = calcStr.Replace("@d:@", string.Empty);
						calcStr = calcStr.Replace("@b:@", string.Empty);
						calcStr = calcStr.Replace("@/b:@", string.Empty);
						_labelForCheck.text = calcStr;
						
						_typeEffect.SetText(calcStr);
						_typeEffect.charsPerSecond = 30;
						
						int labelWidth = 146;
						_labelForCheck.width = labelWidth;
						
						Vector2 checkSize = _labelForCheck.printedSize;
						
						// Lerp(a, 0, 0.5) is a / 2, so the offset is -(146 + printed width) / 2.
						// For example, a printed width of 54 gives -100.
						_labelNormal._offsetDrawPosX = -Mathf.Lerp(labelWidth + checkSize.x, 0f, 0.5f);
						
						_textureFukidashi.alpha = 1f;
						_objectBtnNext.SetActive(true);					
					}
				}
				
				_curLimitNum = jsoUtil.jsoIntRead(jso, "res_data", "limit" );
				_curLeftNum = 0;
				_curNumCnt = jsoUtil.jsoIntRead(jso, "res_data", "reinvestigation_read_cnt" );
				_nextSceMasterId = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_master_id" );
				_needNextHp = jsoUtil.jsoIntRead(jso, "res_data", "next_consume_hp" );
								
				// Cleared before rebuilding so that prev and next index only this reply's items.
				// The list holds the same GameObjects that were added to the grid.
				_listItems.Clear();
				
				_limitNum = jsoUtil.jsoIntRead(jso, "res_data", "suspect_cnt" );
				// "suspect_cnt" sets how many suspect entries are read. A status of "Y" marks an
				// item as read, and every other status adds to _curLeftNum.
				for( int i = 0; i < _limitNum; ++ i )
				{
					string charId = jsoUtil.jsoStringRead(jso, "res_data", "suspect", i, "char_no" );
					string sceMasterId = jsoUtil.jsoStringRead(jso, "res_data", "suspect", i, "sce_master_id" );
					string thumb = jsoUtil.jsoStringRead(jso, "res_data", "suspect", i, "card_img" );
					string status = jsoUtil.jsoStringRead(jso, "res_data", "suspect", i, "status" );
					int cosumeHp = jsoUtil.jsoIntRead(jso, "res_data", "suspect", i, "consume_hp");
					bool isRead = status.Equals( "Y" );
					
					ReinvestigationData data = new ReinvestigationData(charId,sceMasterId,thumb,isRead,cosumeHp);
					
					addItem(data);
					
					if( !isRead )
					{
						_curLeftNum++;
					}
				}
				
				// Resets the scroll view after the new items are in the grid.
				_scrollView.ResetPosition();
				
				// チュートリアル判定
				this.StartCoroutine(CheckReinvestigationZeroTutorial());
				
			}
			break;
			
		// Updates HP, recovery times, points, level, coins and scenario info. It then moves to the
		// story with the stage number and HP ticket need read from CurrentStoryInfo after those
		// parsing calls.
		case csNetManager.Url_Type.DTEndReinvestigation:
		case csNetManager.Url_Type.DTEndReinvestigationStage:
			{
				// 残りのスタミナ
				string nowHp = jsoUtil.jsoStringRead(jso, "res_data", "hp");
				GM.GameInfo.StatusInfo.HP = csAssistFunc.ToInt(nowHp);

				// スタミナ回復残りの時間
				string nextHp = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
				GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHp;

				// スタミナ回復残りの時間(最大値)
				string fullHp = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
				GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHp;


				int kitaPoint = jsoUtil.jsoIntRead(jso, "res_data", "pt");
				int level = jsoUtil.jsoIntRead(jso, "res_data", "level");
				GM.GameInfo.StatusInfo.KitaPoint = kitaPoint;
				GM.GameInfo.StatusInfo.Level = level;
				// 再捜査の消費、残り、上限のコインが更新される
				csGameManager.parsingCoin(jso);
				
				csGameManager.jsoParsingSenarioDefaultInfo(jso);
		
				string nextStageNo = GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
				int needHpTicket 	= GM.GameInfo.CurrentStoryInfo.NeedHPTicket;
				
				GameHandlerDetect.moveToStory(nextStageNo, needHpTicket, false, false, false, 0, null );
			}
			break;
			
		}
		
		
		
		return true;
	}
	
	/// <summary>
	/// Returns false on an empty body; otherwise it shows the response's res_message in an OK
	/// popup.
	/// </summary>
	bool receiveErrorData( csNetManager.Url_Type type, string jsonStr )
	{
		// Error 1
		if( string.IsNullOrEmpty(jsonStr) ) 
		{
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		
		var message = jsoUtil.jsoStringRead(jso,"res_message");
		
		csPopup.showPopupOK(
			string.Empty,
			string.Empty,
			message
		,null, string.Empty);
		
		
		return true;
	}
	
}
