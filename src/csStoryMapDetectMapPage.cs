/*
 * Runs the detect-stage map screen, with the stages split into a Main tab and a Sub tab. setData
 * loads the master stage list and requests the user's state from the server. receiveData merges
 * the reply into each stage and picks the tab holding the focused stage. It may also show the
 * login bonus, then builds the cards through evShowPage and sets the New marks on the tabs.
 * Switching tabs fades the scroll panel and rebuilds the grid in evEnd; any panel alpha other than
 * 1 counts as "animating" and blocks both switching and rebuilding. Tapping a card opens the play
 * menu, whose start, continue and purchase events lead into the story or into a coin purchase.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// 推理パック マップページ.
/// </summary>
public class csStoryMapDetectMapPage : csFullSCComponentBase
{
	/// <summary>
	/// ページ情報.
	/// </summary>
	public class PageInfo
	{
		/// <summary>
		/// 着目先データ.
		/// </summary>
		string _focusSceMasterId = null;

		/// <summary>
		/// 着目先データ.
		/// </summary>
		DetectStageData _focusStoryData = null;
		
		/// <summary>
		/// 着目先.
		/// </summary>
		int _focusSceSeasonIdNum = -1;

		/// <summary>
		/// 着目先.
		/// </summary>
		int _focusSceRouteIdNum = -1;

		/// <summary>
		/// 着目先.
		/// </summary>
		int _focusSceStageIdNum = -1;

		/// <summary>
		/// 着目先.
		/// </summary>
		int _focusSceSceneIdNum = -1;

		/// <summary>
		/// 着目先.
		/// </summary>
		int _focusScePartIdNum = -1;

		/// <summary>
		/// 初期化
		/// </summary>
		public PageInfo( string focusSceMasterId )
		{
			// 内部変数の初期化.
			_focusSceMasterId = focusSceMasterId;

			// With fewer than five underscore-separated parts, or a null or empty id, all five
			// numbers stay at -1. For example, "2_1_3_4_1" gives season 2, route 1, stage 3, scene
			// 4 and part 1.
			if ( !string.IsNullOrEmpty( _focusSceMasterId ) )
			{
				// sce_sceneのIDを分割する.
				string[] focusSceMasterIds = _focusSceMasterId.Split( '_' );
				
				// Extra parts beyond the fifth are ignored. Each part goes through
				// csAssistFunc.ToInt.
				if ( 5 <= focusSceMasterIds.Length )
				{
					_focusSceSeasonIdNum = csAssistFunc.ToInt( focusSceMasterIds[0] );
					_focusSceRouteIdNum = csAssistFunc.ToInt( focusSceMasterIds[1] );
					_focusSceStageIdNum = csAssistFunc.ToInt( focusSceMasterIds[2] );
					_focusSceSceneIdNum = csAssistFunc.ToInt( focusSceMasterIds[3] );
					_focusScePartIdNum = csAssistFunc.ToInt( focusSceMasterIds[4] );
				}
			}
		}

		/// <summary>
		/// 着目先シーンID.
		/// </summary>
		public string FocusSceMasterId
		{
			get { return _focusSceMasterId; }
		}

		/// <summary>
		/// 着目先SeasonID.
		/// </summary>
		public int FocusSeasonIdNum
		{
			get { return _focusSceSeasonIdNum; }
		}

		/// <summary>
		/// 着目先RouteID.
		/// </summary>
		public int FocusRouteIdNum
		{
			get { return _focusSceRouteIdNum; }
		}

		/// <summary>
		/// 着目先StageID.
		/// </summary>
		public int FocusStageIdNum
		{
			get { return _focusSceStageIdNum; }
		}

		/// <summary>
		/// 着目先SceneID.
		/// </summary>
		public int FocusSceneIdNum
		{
			get { return _focusSceSceneIdNum; }
		}

		/// <summary>
		/// 着目先PartID.
		/// </summary>
		public int FocusPartIdNum
		{
			get { return _focusScePartIdNum; }
		}

		/// <summary>
		/// 着目先ストーリーデータ.
		/// </summary>
		public DetectStageData  FocusStoryData
		{
			// setData fills this from the stage list. It stays null when no stage matches the id.
			set { _focusStoryData = value; }
			get { return _focusStoryData; }
		}
	}

	/// <summary>
	/// 操作対象.
	/// </summary>
	private PageInfo _currentPageInfo;

	/// <summary>
	/// 操作対象.
	/// </summary>
	public PageInfo CurrentPageInfo { get { return _currentPageInfo; } }

	/// <summary>
	/// Holds the card objects. evShowPage destroys the old cards and refills the grid on each
	/// rebuild.
	/// </summary>
	[SerializeField]
	private UIGrid _grid;

	/// <summary>
	/// Its panel alpha serves both as the tab-switch fade and as the flag that IsPanelAnimating
	/// reads.
	/// </summary>
	[SerializeField]
	private UIScrollView _scrollView;

	/// <summary>
	/// The HP recovery countdown. evFinishedHPCount restarts it each time it reaches zero.
	/// </summary>
	[SerializeField]
	private csStoryHPLabelCount _labelHPCount;

	/// <summary>
	/// Opened by evItemSelect. Awake subscribes its start, continue and purchase events.
	/// </summary>
	[SerializeField]
	private csStoryMapDetectPlayMenu _playMenu;

	[SerializeField]
	private csNoticeController _noticeController;

	/// <summary>
	/// 表示切替メインオン.
	/// </summary>
	[SerializeField]
	private GameObject _objTabMainOn;

	/// <summary>
	/// 表示切替メインオフ.
	/// </summary>
	[SerializeField]
	private GameObject _objTabMainOff;

	/// <summary>
	/// 表示切替メインNew.
	/// </summary>
	[SerializeField]
	private GameObject _objTabNewMain;
	
	/// <summary>
	/// 表示切替サブオン.
	/// </summary>
	[SerializeField]
	private GameObject _objTabSubOn;
	
	/// <summary>
	/// 表示切替サブオフ.
	/// </summary>
	[SerializeField]
	private GameObject _objTabSubOff;
	
	/// <summary>
	/// 表示切替サブNew.
	/// </summary>
	[SerializeField]
	private GameObject _objTabNewSub;

	/// <summary>
	/// 現在表示しているページ.
	/// </summary>
	private DetectPageGroupKind _pageGroup;

	/// <summary>
	/// オール.
	/// </summary>
	private List<DetectStageData> _stageDataList = new List<DetectStageData>();

	/// <summary>
	/// グッドエンドをクリアしたストーリーリスト.
	/// </summary>
	private List<string> _goodStageIdList = new List<string>();

	/// <summary>
	/// evFinishedHPCount runs once before subscribing, so the label shows the correct target time
	/// from the first frame.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();

		evFinishedHPCount();

		// 時間が経過した際、こちらを呼び出す.
		_labelHPCount.evFinishedCount += evFinishedHPCount;

		// These three handlers are the only way the play menu leads into the story or a purchase.
		_playMenu.evPlayStart += evPlayStart;
		_playMenu.evPlayContinue += evPlayContinue;
		_playMenu.evPurchase += evPurchase;
	}

	protected override void Start()
	{
		base.Start();

		// When GetFreeSpaceAtMB reports less than 200, an OK popup with the localized ER000015
		// text is shown. The screen continues loading anyway.
		if ( Extras.GetFreeSpaceAtMB() < 200 )
		{
			csPopup.showFitPopup( ePOPUP_TYPE.OK, String.Empty, csGameManager.GetLocalString( "ER000015" ) );
		}

		// Both New marks start hidden. Only receiveData turns them on.
		_objTabNewMain.SetActive( false );
		_objTabNewSub.SetActive( false );
	}

	private void Update()
	{
		// Runs every frame, so any change to _pageGroup, by a tab button or by receiveData, shows
		// on the tab buttons by the next frame.
		bool isMainView = ( _pageGroup == DetectPageGroupKind.Main );
		
		_objTabMainOn.SetActive( isMainView == true );
		_objTabMainOff.SetActive( isMainView == false );
		
		_objTabSubOn.SetActive( isMainView == false );
		_objTabSubOff.SetActive( isMainView == true );
	}

	private void OnDestroy()
	{
		// Only the label subscription is removed here.
		_labelHPCount.evFinishedCount -= evFinishedHPCount;
	}

	/// <summary>
	/// ストーリーデータの設定.
	/// </summary>
	/// <param name="jumpSceneId">着目先 scesce_sce_scene_m.id</param>
	public void setData(string jumpSceneId)
	{
		// The reply is handled by receiveData. That method walks _stageDataList, which the lines
		// below fill.
		sendGetMapUserState();

		// おーるリスト.
		this._stageDataList.Clear();
		// The cleared list is then replaced outright by the one getDetectStageList returns.
		this._stageDataList = GM.StrMgr.SceStage.getDetectStageList();

		// カテゴリーを設定する.
		if ( !String.IsNullOrEmpty( jumpSceneId ) )
		{
			// A new PageInfo is built only for a non-empty id. Otherwise the previous PageInfo,
			// which starts as null, is kept.
			this._currentPageInfo = new PageInfo( jumpSceneId );

			// Returns the first stage whose season, route and stage numbers match; scene and part
			// are ignored. For "2_1_3_4_1", that is the first stage with numbers 2, 1 and 3. If
			// nothing matches, _pageGroup keeps its current value.
			this._currentPageInfo.FocusStoryData = this._stageDataList.Find(
				delegate( DetectStageData x ) {
					return x.SeasonIdNum == _currentPageInfo.FocusSeasonIdNum &&
						x.RouteIdNum == _currentPageInfo.FocusRouteIdNum &&
						x.StageIdNum == _currentPageInfo.FocusStageIdNum;
				} );

			// ページ設定を行う.
			if ( ( this._currentPageInfo != null ) &&
				 ( this._currentPageInfo.FocusStoryData != null ) )
			{
				// ページ設定.
				this._pageGroup = this._currentPageInfo.FocusStoryData.PageGroup;
			}
		}
	}

	/// <summary>
	/// focus_stage_id の季節ID.
	/// </summary>
	/// <returns>focus_stage_id の季節ID.</returns>
	public int GetFocusSeasonIdNum()
	{
		// Requires an earlier setData call with a non-empty id, because _currentPageInfo is null
		// until then. The two getters below share this rule.
		return this._currentPageInfo.FocusSeasonIdNum;
	}

	/// <summary>
	/// focus_stage_id のルートID.
	/// </summary>
	/// <returns>focus_stage_id のルートID.</returns>
	public int GetFocusRouteIdNum()
	{
		return this._currentPageInfo.FocusRouteIdNum;
	}

	/// <summary>
	/// focus_stage_id のステージID.
	/// </summary>
	/// <returns>0 : focus_stage_id のステージID.</returns>
	public int GetFocusStageIdNum()
	{
		return this._currentPageInfo.FocusStageIdNum;
	}

	/// <summary>
	/// ページ移動中かどうか.
	/// </summary>
	/// <returns>ページ移動中かどうか.</returns>
	public bool IsPanelAnimating()
	{
		bool result = false;
		
		// 存在を確認.
		if ( this._scrollView != null )
		{
			// Any alpha other than exactly 1 counts as moving. That is why evEnd and evShowPage
			// both set the alpha back to 1.
			result = ( this._scrollView.panel.alpha != 1.0f );
		}

		return result;
	}

	/// <summary>
	/// アニメーションの更新.
	/// </summary>
	/// <param name="v">V.</param>
	private void evUpdate( float v )
	{
		// As v goes from 0 to 0.99, the alpha falls from 1 to 0.01.
		_scrollView.panel.alpha = 1f - v;
	}
	
	/// <summary>
	/// evUpdate
	/// </summary>
	private void evEnd()
	{
		// Restores full alpha first, because evShowPage refuses to run while IsPanelAnimating is
		// true.
		_scrollView.panel.alpha = 1;
		evShowPage();
	}

	#region Click Event

	/// <summary>
	/// メインストリーのボタン押したら.
	/// </summary>
	public void OnMainStory()
	{
		// The New mark is cleared on every press, even when the switch below is skipped.
		this._objTabNewMain.SetActive( false );

		// The switch is ignored during a fade or when Main is already shown. _pageGroup changes
		// before the tween, so Update switches the tab visuals at once, and evEnd's rebuild shows
		// only Main cards.
		if ( ( IsPanelAnimating() == false ) &&
			( this._pageGroup != DetectPageGroupKind.Main ) )
		{
			_pageGroup = DetectPageGroupKind.Main;

			iTweenManager.PlayWithHashTable(
				from:0.0f,
				to:0.99f, // 0.99fじゃないと、ストーリ選択画面に戻る時に何故か前の画面が上に出る.
				time:0.15f,
				delay:0.0f,
				onupdate:"evUpdate",
				easetype: iTween.EaseType.linear.ToString(),
				loopType: iTween.LoopType.none,
				target: gameObject,
				oncomplete: "evEnd",
				oncompletetarget: gameObject);
		}
	}

	
	/// <summary>
	/// サブストーリーボタン押したら.
	/// </summary>
	public void OnSubStory()
	{
		// The same pattern as OnMainStory, but for the Sub group.
		this._objTabNewSub.SetActive( false );

		if ( ( IsPanelAnimating() == false ) &&
		     ( this._pageGroup != DetectPageGroupKind.Sub ) )
		{
			_pageGroup = DetectPageGroupKind.Sub;

			iTweenManager.PlayWithHashTable(
				from:0.0f,
				to:0.99f, // 0.99fじゃないと、ストーリ選択画面に戻る時に何故か前の画面が上に出る.
				time:0.15f,
				delay:0.0f,
				onupdate:"evUpdate",
				easetype: iTween.EaseType.linear.ToString(),
				loopType: iTween.LoopType.none,
				target: gameObject,
				oncomplete: "evEnd",
				oncompletetarget: gameObject);
		}
	}

	/// <summary>
	/// 閉じる.
	/// </summary>
	public void OnClose()
	{
		// Goes straight to the home scene, with no fade.
		GM.MoveSceneHome();
	}

	/// <summary>
	/// 回復所.
	/// </summary>
	public void OnHeaderRepairHp()
	{
		// The first callback refreshes the HP countdown after a recovery. The second opens the
		// shop with swap data that leads back to the story map.
		GameHandlerMoney.repairHp(
			true,
			delegate() {
				// HP回復ポップアップを表示した後 時間の更新を行う.
				_labelHPCount.setTargetTime( this.GM.GameInfo.StatusInfo.NextHPRecoveryDateTime );
				_labelHPCount.resetLabelStats();
			},
			delegate() {
				// お店へ行く.
				csStoryMapMoneySwapData nextScene =
					new csStoryMapMoneySwapData(
						csGameManager.SceneState.STORY_MAP,
						0,
						5 );
				this.GM.MoveScene( csGameManager.SceneState.SHOP, nextScene );
			} );
	}

	/// <summary>
	/// ヘルプ.
	/// </summary>
	public void OnHelp()
	{
		// The scene change happens only after the fade-out completes.
		csMoveSceneAnimation.FadeOutAlpha(
			delegate( csMoveSceneAnimation a ) { 
				csStoryMapMoneySwapData nextScene =
					new csStoryMapMoneySwapData(
						csGameManager.SceneState.STORY_MAP,
						0,
						5 );
				this.GM.MoveScene( csGameManager.SceneState.HELP, nextScene ); } );
	}

	/// <summary>
	/// プロフィール.
	/// </summary>
	public void OnProfile()
	{
		// Shows the profile over this screen with the good-end list from the last receiveData,
		// then removes the fade so the map stays usable.
		csMoveSceneAnimation.FadeOutAlpha(
			delegate( csMoveSceneAnimation anim ) {
				csStoryMapDetectProfile.showProfile( _goodStageIdList );

				if ( anim != null ) { anim.Remove(); }
			} );
	}

	/// <summary>
	/// ショップ.
	/// </summary>
	public void OnShop()
	{
		// Same fade-then-move pattern as OnHelp, targeting the shop.
		csMoveSceneAnimation.FadeOutAlpha(
			delegate( csMoveSceneAnimation a ) {
				csStoryMapMoneySwapData nextScene =
					new csStoryMapMoneySwapData(
						csGameManager.SceneState.STORY_MAP,
						0,
						5 );
				this.GM.MoveScene( csGameManager.SceneState.SHOP, nextScene ); } );
	}

	/// <summary>
	/// 設定.
	/// </summary>
	public void OnEtc()
	{
		// Opens the settings menu under the main root object.
		csStoryOptionMenu option = csStoryOptionMenu.createSettingInOption(
			C.MAINROOT() );
	}

	/// <summary>
	/// トップページへ戻る.
	/// </summary>
	public void OnBreak()
	{
		csMoveSceneAnimation.FadeOutAlpha(
			delegate( csMoveSceneAnimation a ) {
				// Uses MoveSceneNoStack instead of the MoveScene call used by the other buttons.
				this.GM.MoveSceneNoStack(
					csGameManager.SceneState.TOPPAGE,
					new csSceneSwapData() ); } );
	}

	#endregion

	/// <summary>
	/// プレイスタート.
	/// </summary>
	/// <param name="playMenu">Play menu.</param>
	/// <param name="data">Data.</param>
	private void evPlayStart( csStoryMapDetectPlayMenu playMenu, DetectStageData data )
	{
		// 機械式アナリティクス
		if ( data != null )
		{
			// ゲーム分析用ログ /* PL_STRT_<stage_id>_<coin_id> : 推理パック・プレイスタート */
			GM.sendMyAnalyticsLog( "PL_STRT_"
				+ ( ( String.IsNullOrEmpty( data.StageID ) ) ? string.Empty : data.StageID )
				+ "_"
				+ ( ( String.IsNullOrEmpty( data.CoinId ) ) ? string.Empty : data.CoinId ) );
		}

		// A null or empty StageID or CoinId adds nothing to the log line above. For example,
		// StageID "02_01_03" with no CoinId gives "PL_STRT_02_01_03_". Any save already stored for
		// this stage is loaded and then reset, so Start begins from the beginning.
		csStorySaveManager manager = csStorySaveManager.createSaveManager();
		manager.SceneMasterId = data.StageID;

		if ( manager.load() )
		{
			manager.reset();
		}

		// Start passes NeedInitHp. The continue path passes NeedHp and leaves the save untouched.
		GameHandlerDetect.moveToStory(
			data.StageID,
			data.NeedInitHp,
			true,
			false,
			false,
			data.NeedReinvestigationHp,
			null );
	}

	/// <summary>
	/// プレイコンティニュー.
	/// </summary>
	/// <param name="playMenu">Play menu.</param>
	/// <param name="data">Data.</param>
	private void evPlayContinue( csStoryMapDetectPlayMenu playMenu, DetectStageData data )
	{
		// 機械式アナリティクス
		if ( data != null )
		{
			// ゲーム分析用ログ /* PL_CONT_<stage_id>_<coin_id> : 推理パック・プレイコンティニュー */
			GM.sendMyAnalyticsLog( "PL_CONT_"
			                     + ( ( String.IsNullOrEmpty( data.StageID ) ) ? string.Empty : data.StageID )
			                     + "_"
			                     + ( ( String.IsNullOrEmpty( data.CoinId ) ) ? string.Empty : data.CoinId ) );
		}

		// The two flags come from NextType: Suspect sets the first, Liar sets the second.
		GameHandlerDetect.moveToStory(
			data.StageID,
			data.NeedHp,
			false,
			( data.NextType == DetectNextType.Suspect ),
			( data.NextType == DetectNextType.Liar ), // 犯人は誰だ.
			data.NeedReinvestigationHp,
			null );
	}

	/// <summary>
	/// 購入.
	/// </summary>
	/// <param name="playMenu">Play menu.</param>
	/// <param name="data">Data.</param>
	private void evPurchase( csStoryMapDetectPlayMenu playMenu, DetectStageData data )
	{
		// 機械式アナリティクス
		if ( data != null )
		{
			// ゲーム分析用ログ /* PL_PURC_<stage_id>_<coin_id> : 推理パック・プレイ購入 */
			GM.sendMyAnalyticsLog( "PL_PURC_"
				+ ( ( String.IsNullOrEmpty( data.StageID ) ) ? string.Empty : data.StageID )
				+ "_"
				+ ( ( String.IsNullOrEmpty( data.CoinId ) ) ? string.Empty : data.CoinId ) );
		}

		// 購入ポップ.
		csCoinInfo coinInfo = C.GM().StrMgr.Coin.getCoinInfoWithCoinId(
			data.CoinId );

		// The handlers are attached after buyCoin. Each handler detaches both when it fires, so
		// one purchase never leaves handlers behind for the next.
		GM.BuyCoin.buyCoin( coinInfo.Price, coinInfo.CoinId );
		GM.BuyCoin.evCompleteBuyPop += evCompleteBuy;
		GM.BuyCoin.evInvalidBuyPop += evInvalidBuy;
	}

	/// <summary>
	/// 購入完了後.
	/// </summary>
	private void evCompleteBuy()
	{
		// Marks the menu's stage as bought. It then resumes the flow the menu offers: continue if
		// enabled, otherwise start.
		_playMenu.StageData.BuyComplete();

		// This decides whether the bought stage resumes its saved run or starts over.
		if ( _playMenu.IsContinueEnabled )
		{
			evPlayContinue( _playMenu, _playMenu.StageData );
		}
		else
		{
			evPlayStart( _playMenu, _playMenu.StageData );
		}

		// 解除.
		GM.BuyCoin.evCompleteBuyPop -= evCompleteBuy;
		// Detaching both handlers means a later purchase from another screen cannot trigger this
		// page's handlers.
		GM.BuyCoin.evInvalidBuyPop -= evInvalidBuy;
	}

	/// <summary>
	/// 購入失敗後
	/// </summary>
	private void evInvalidBuy()
	{
		// A failed or cancelled purchase only detaches the handlers and leaves the play menu as it
		// is.
		GM.BuyCoin.evCompleteBuyPop -= evCompleteBuy;
		GM.BuyCoin.evInvalidBuyPop -= evInvalidBuy;
	}

	/// <summary>
	/// ページを表示する.
	/// </summary>
	public bool evShowPage()
	{
		// ページ移動中は次以降のページに映らない.
		if ( this.IsPanelAnimating() )
		{
			// While the panel fades, no rebuild happens. receiveData ignores this result.
			return false;
		}

		// 子の数をカウントする.
		int i = 0;

		// 表記されている子供を削除
		foreach ( csStoryMapDetectItem child in _grid.GetComponentsInChildren<csStoryMapDetectItem>() )
		{
			// Destroy only takes effect at the end of the frame, so the card is deactivated first
			// and stops showing in this frame.
			child.gameObject.SetActive(false);
			GameObject.Destroy( child.gameObject );
			// i counts the removed cards. Zero means this is the first build since the screen
			// opened.
			i += 1;
		}
		_grid.Reposition();
		_scrollView.ResetPosition();

		// 着目先ストーリのアイテム.
		csStoryMapDetectItem focusStoryItem = null;

		// Counts only the cards of the shown group. It sets the staggered fade order on a rebuild.
		int imgIdx = 0;
		
		// オールから処理.
		foreach ( DetectStageData data in _stageDataList )
		{
			// 早めたくないときは 0.08f変更でで調整できる.
			float delay = 0.08f;
			// On the first build every card waits 0.15 + 0.08 = 0.23 s. On a rebuild the n-th card
			// waits 0.15 + 0.08·n, giving 0.15, 0.23, 0.31 and so on.
			if ( i != 0 ) delay *= imgIdx;

			// グループで分ける.
			if ( _pageGroup == data.PageGroup )
			{
				// The card is created under this page and then moved into the grid by AddChild.
				csStoryMapDetectItem item = csStoryMapDetectItem.getItem(
					this.gameObject,
					data,
					0.15f + delay );
				// Each new card reports taps here. The card's OnDestroy clears this subscription.
				item.evItemSelect += this.evItemSelect;
				
				// 再配置.
				_grid.AddChild( item.gameObject.transform );

				// 着目先ストーリを検索する.
				if ( data.IsFocus == true )
				{
					// 着目先.
					focusStoryItem = item;
				}

				// Counts only the cards that are kept, so stages from the other group leave no
				// gaps in the delays.
				imgIdx++;
			}
		}
		
		// 再配置.
		_grid.Reposition();
		_scrollView.ResetPosition();
		// Full alpha makes sure IsPanelAnimating reports false after any rebuild.
		_scrollView.panel.alpha = 1;

		// 有効
		if ( ( i == 0 ) &&
			 ( focusStoryItem != null ) )
		{
			// Scrolling to the focused card happens only on the first build. For example, a card
			// at x = 1000 with width 200 gives a move of -800. RestrictWithinBounds then pulls the
			// view back inside the content.
			Vector3 movePos = new Vector3(
				-( focusStoryItem.gameObject.transform.localPosition.x - focusStoryItem.Widget.width ),
				0.0f );
			_scrollView.MoveRelative( movePos );
			_scrollView.RestrictWithinBounds( true );
		}
		
		return true;
	}

	/// <summary>
	/// アイテム選択.
	/// </summary>
	public void evItemSelect( DetectStageData data )
	{
		// A null stage is ignored, so evSelectFocus is harmless when no focus stage was found.
		if ( data != null )
		{
			// プレイメニュー起動.
			_playMenu.PlayOpenAnimation( data );

			// 機械式アナリティクス
			if ( data != null )
			{
				// ゲーム分析用ログ /* PL_OPEN_<stage_id>_<coin_id> : 推理パック・プレイクリック */
				GM.sendMyAnalyticsLog( "PL_OPEN_"
					+ ( ( String.IsNullOrEmpty( data.StageID ) ) ? string.Empty : data.StageID )
					+ "_"
					+ ( ( String.IsNullOrEmpty( data.CoinId ) ) ? string.Empty : data.CoinId ) );
			}
		}
	}

	/// <summary>
	/// アイテム選択.
	/// </summary>
	public void evSelectFocus()
	{
		if ( this._currentPageInfo != null )
		{
			// FocusStoryData can be null here. evItemSelect then does nothing.
			this.evItemSelect(this._currentPageInfo.FocusStoryData);
		}
	}

	/// <summary>
	/// HP回復時間終了時、呼ばれる.
	/// </summary>
	private void evFinishedHPCount()
	{
		// 時間の更新を行う.
		_labelHPCount.setTargetTime( this.GM.GameInfo.StatusInfo.NextHPRecoveryDateTime );
		// Re-reads NextHPRecoveryDateTime, so each finished countdown starts the next one.
		_labelHPCount.resetLabelStats();
	}

	#region Network

	/// <summary>
	/// 推理パックユーザーデータ取得.
	/// </summary>
	void sendGetMapUserState()
	{
		// This request sends no parameters.
		string[] sendDatas = new string[] {};
		C.GM().NetMgr.SendPacket(
			sendDatas,
			csNetManager.Url_Type.MyGetMapUserState,
			this.gameObject,
			receiveData );
	}

	/// <summary>
	/// 推理パックユーザーデータ取得後.
	/// </summary>
	/// <returns>The data.</returns>
	/// <param name="type">Type.</param>
	/// <param name="jsonStr">Json string.</param>
	public bool receiveData( csNetManager.Url_Type type, string jsonStr )
	{
		// Returns false only for a null or empty reply. A reply that fails the result check still
		// returns true and changes nothing.
		if ( ( jsonStr == null ) || ( jsonStr.Equals( string.Empty ) ) )
		{
			return false;
		}
		
		JSONObject jsonObj = new JSONObject( jsonStr );

		if( jsoUtil.jsoResultCheck( jsonObj ) )
		{
			switch( type )
			{
			case csNetManager.Url_Type.MyGetMapUserState:
				// 所持ポイント.
				int mosPoint = jsoUtil.jsoIntRead( jsonObj, "res_data", "pt" );

				// レベル.
				int capeLevel = jsoUtil.jsoIntRead( jsonObj, "res_data", "level" );

				// Gameinfo.
				GM.GameInfo.StatusInfo.KitaPoint = mosPoint;
				// The server's pt and level values overwrite the local status.
				GM.GameInfo.StatusInfo.Level = capeLevel;

				// ログインボーナス.
				string loginBonusId = jsoUtil.jsoStringRead( jsonObj, "res_data", "loginbonus_bonus_id" );
				float loginBonusDayDiff = jsoUtil.jsoFloatRead( jsonObj, "res_data", "loginbonus_daydiff" );
				int loginBonusDaysCount = jsoUtil.jsoIntRead( jsonObj, "res_data", "loginbonus_dayscount" );
				string loginBonusContent = jsoUtil.jsoStringRead( jsonObj, "res_data", "loginbonus_content" );
				string loginBonusThumbnail = jsoUtil.jsoStringRead( jsonObj, "res_data", "loginbonus_thumbnail" );
				// Only the exact string "Y" counts as complete. Any other value means not
				// complete.
				bool isLoginBonusComplete = jsoUtil.jsoStringRead( jsonObj, "res_data", "loginbonus_complete" ).Equals("Y");
				int loginBonusItemsCount = jsoUtil.jsoIntRead( jsonObj, "res_data", "loginbonus_itemscount" );
				int loginBonusItemsCountBefore = jsoUtil.jsoIntRead( jsonObj, "res_data", "loginbonus_itemscount_before" );

				// ガワだけ生成したバージョンのを上書きする.
				GM.GameInfo.LoginbonusInfo.BonusId = loginBonusId;
				// These fields overwrite whatever the login bonus info held before.
				GM.GameInfo.LoginbonusInfo.Daydiff = loginBonusDayDiff;
				GM.GameInfo.LoginbonusInfo.DaysCount = loginBonusDaysCount;
				GM.GameInfo.LoginbonusInfo.Content = loginBonusContent;
				GM.GameInfo.LoginbonusInfo.Thumbnail = loginBonusThumbnail;
				GM.GameInfo.LoginbonusInfo.IsComplete = isLoginBonusComplete;
				GM.GameInfo.LoginbonusInfo.ItemsCount = loginBonusItemsCount;
				GM.GameInfo.LoginbonusInfo.ItemsCountBefore = loginBonusItemsCountBefore;

				// 情報管理.
				string focusStageId = jsoUtil.jsoStringRead( jsonObj, "res_data", "focus_stage_id" );

				// 推理パックのリストを作成する.
				int countMapList = jsoUtil.jsoIntRead( jsonObj, "res_data", "map_user_list_cnt" );
				// Keyed by sce_stage_id. A repeated id in one reply would make Dictionary.Add
				// throw.
				Dictionary<string, List<string>> mapList = new Dictionary<string, List<string>>();
				// Cleared before refilling, so the profile only sees stages that this reply marks
				// as good-end cleared.
				this._goodStageIdList.Clear();

				// Loops over map_user_list_cnt entries. A count of 0 leaves every stage on the
				// not-played branch below.
				for ( int i = 0 ; i < countMapList ; i++ )
				{
					string sceStageId = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "sce_stage_id" );
					string edType = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "ed_type" );
					string nextType = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "next_type" );
					string consumedHp = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "consumed_hp" );
					string consumedSuspectHp = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "consumed_suspect_hp" );
					string initialConsumedHp = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "initial_consumed_hp" );
					string isPurchased = jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "is_purchased" );
					bool goodEndClear =  jsoUtil.jsoStringRead( jsonObj, "res_data", "map_user_list", i, "good_end_clear" ).Equals("Y");

					// ステージIDをキーにしたデータ配列を生成する.
					List<string> stageData = new List<string>();
					// The order of these six values is the index order that the merge below reads:
					// 0 ed_type, 1 next_type, 2 consumed_hp, 3 consumed_suspect_hp, 4
					// initial_consumed_hp, 5 is_purchased.
					stageData.Add( edType );
					stageData.Add( nextType );
					stageData.Add( consumedHp );
					stageData.Add( consumedSuspectHp );
					stageData.Add( initialConsumedHp );
					stageData.Add( isPurchased );

					// 指定キー.
					mapList.Add( sceStageId, stageData );

					// 管理用に追加.
					if ( goodEndClear ) { this._goodStageIdList.Add( sceStageId ); }
				}

				foreach ( DetectStageData stageData in this._stageDataList )
				{
					// Stages the server did not list take the else branch.
					if ( mapList.ContainsKey( stageData.StageID ) )
					{
						List<string> myStageData = mapList[ stageData.StageID ];

						// The three HP strings pass through ToInt, and is_purchased counts as true
						// only when it equals "Y".
						stageData.setStageUserState(
							focusStageId,
							this._goodStageIdList,
							myStageData[0],
							myStageData[1],
							csAssistFunc.ToInt( myStageData[2] ),
							csAssistFunc.ToInt( myStageData[3] ),
							false,
							csAssistFunc.ToInt( myStageData[4] ),
							( myStageData[5].Equals("Y") ) ? true : false );
					}
					else
					{
						// 未プレイのステージは初期状態を設定する.
						int needHp = stageData.ConsumedHp;
						// Both HP values come from the stage's ConsumedHp. A not-played stage is
						// passed null types, 0, true and not purchased.
						int neeReinvestigationHp = stageData.ConsumedHp;
						stageData.setStageUserState(
							focusStageId,
							this._goodStageIdList,
							null,
							null,
							needHp,
							0,
							true,
							neeReinvestigationHp,
							false );
					}

					// フォーカスの場合、ここのページを指定する.
					if ( stageData.IsFocus )
					{
						// If several stages are focused, the last one in list order sets the tab.
						// This overrides the tab chosen in setData.
						_pageGroup = stageData.PageGroup;
					}
				}
	
				// ログインボーナスを獲得可能になっていたらポップアップ.
				if ( C.GM().GameInfo.LoginbonusInfo.IsLoginBonus )
				{
					// The bonus is marked received right after the popup is shown, so it pops up
					// only once.
					csLoginBonusPopup popup = csLoginBonusPopup.showPopup( string.Empty );
					
					// 受け取り済みにする.
					C.GM().GameInfo.LoginbonusInfo.completeLoginBonus();
				}

				// ページを表示
				this.evShowPage();

				// New表示をさせるかチェック
				StoryInfoDetect storyInfo =
					this.GM.GameInfo.getCurrentStoryInfo<StoryInfoDetect>();

				foreach ( DetectStageData data in ( this._stageDataList ) )
				{
					if ( data.Status != DetectClearStatus.Lock )
					{
						// Locked stages never set a New mark or get recorded as checked.
						bool isCheckedItem = storyInfo.getCheckStageItem( data.StageID );

						// 未チェック.
						if( isCheckedItem == false )
						{
							// メイン.
							if ( data.PageGroup == DetectPageGroupKind.Main )
							{
								_objTabNewMain.SetActive( true );
							}
							// サブ.
							else if ( data.PageGroup == DetectPageGroupKind.Sub )
							{
								_objTabNewSub.SetActive( true );
							}

							// Recorded as checked right away, so each stage lights a New mark in
							// only one reply.
							storyInfo.setCheckStageItem( data.StageID );
						}
					}
				}

				// Only MyGetMapUserState is handled. Other types skip all of the above.
				break;
			}
		}
		
		// True is returned for any non-empty reply, whatever the result check said.
		return true;
	}
	
	#endregion
}
