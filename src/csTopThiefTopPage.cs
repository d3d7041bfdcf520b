/*
 * Thief top page that adds a move-device button and a banner to the base prompt. After the prompt
 * is shown, it goes to the story map: straight away on first play, or after the notice sequence
 * for returning players. In debug mode that automatic move is skipped, and an OnGUI overlay offers
 * buttons to open either story map variant, update test data, or load story play indices directly.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csTopThiefTopPage : csTopProjectTopPage {
		[SerializeField]
		protected UIButton			_buttonMoveDevice   = null;
		[SerializeField]
		protected UIWidget		_widgetMoveDevice   = null;
		[SerializeField] private csBannerManager _banner;

		protected override void Start() {
				base.Start();

				// On Start the banner is shown only when the scene state is TOPPAGE;
				// ShowTapToStart shows it again whenever a banner is set.
				if (GM.eSceneState == csGameManager.SceneState.TOPPAGE)
				{
						if (_banner != null)
						{
								_banner.showBanner();
						}
				}
		}
		

		private void OnGUI() {
				if( C.isDEBUGMODE ) {
						// No debug buttons are drawn while either login popup is active.
						if( csThiefGachaLoginPopop.IsActive || csThiefStarLoginPopop.IsActive ) {
								return;
						}
						
						float sw = Screen.width;
						float sh = Screen.height;
						float width = 200;
						float height = 100;
						// The MAP button is centred at (sw/2-100, sh/2-50), and MAP NEW sits one
						// button height below it. Example on a 1080x1920 screen: MAP at (440,
						// 910), MAP NEW at (440, 1010).
						if( GUI.Button( new Rect( sw * 0.5f - width * 0.5f , sh * 0.5f - height * 0.5f , width , height ) , "MAP" ) ) {
								// MAP and MAP NEW differ only in init type, 6 versus 8;
								// OnMoveStoryMap also uses 8.
								csSceneSwapData data = new csSceneSwapData(csGameManager.SceneState.TOPPAGE, 6, 0);
								GM.MoveScene( csGameManager.SceneState.STORY_MAP , data );
						}
						
						if( GUI.Button( new Rect( sw * 0.5f - width * 0.5f , sh * 0.5f - height * 0.5f + height , width , height ) , "MAP NEW" ) ) {
								csSceneSwapData data = new csSceneSwapData(csGameManager.SceneState.TOPPAGE, 8, 0);
								GM.MoveScene( csGameManager.SceneState.STORY_MAP , data );
						}
						
						if( GUI.Button( new Rect( 0 , 0 , 100, 100 ) , "XML" ) ) {
								// Adds a csTestDataUpdate to this object and shows a SUCCESS popup
								// when it reports completion.
								csTestDataUpdate update = this.gameObject.AddComponent<csTestDataUpdate>();
								update.InitSetOtherScene();
								update.evFinishedUpdate = () => {
									csPopup.showPopup(ePOPUP_TYPE.OK, "SUCCESS", string.Empty);
								};
						}
						
						if( GUI.Button( new Rect( 0 , 100, 100, 100 ) , "X_IKE" ) ) {
								// X_IKE and M A O load play indices 0 and -4 the same way sample
								// test mode does, storing the index in _debugLastPlayIdx first.
								GM.bCheckResourceMode = false;
								
								int _playNo = 0;
								GM.GameInfo._debugLastPlayIdx = _playNo.ToString();
								csLoadStorySwapData data = new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE , 5 , 0 , _playNo.ToString() );
								GM.MoveScene( csGameManager.SceneState.LOAD_STORY , data );
						}
				    
						if( GUI.Button( new Rect( 0 , 210, 100, 100 ) , "M A O" ) ) {
								GM.bCheckResourceMode = false;
								
								int _playNo = -4;
								GM.GameInfo._debugLastPlayIdx = _playNo.ToString();
								csLoadStorySwapData data = new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE , 5 , 0 , _playNo.ToString() );
								GM.MoveScene( csGameManager.SceneState.LOAD_STORY , data );
						}
						
						for( int i = 0 ; i < 6 ; i++ ) {
								// Button 0 uses -2 and buttons 1 to 5 use -4-i, giving -2, -5, -6,
								// -7, -8 and -9; the buttons are laid out 70 pixels apart starting
								// at x=100.
								int num = i == 0 ? -2 : -4 - i;
								if( GUI.Button( new Rect( 100 + 70 * i , 0 , 70 , 30 ) , "tester" + i ) ) {
										GM.GameInfo._debugLastPlayIdx = num.ToString();
										csLoadStorySwapData data = new csLoadStorySwapData( csGameManager.SceneState.TOPPAGE , 5 , 0 , num.ToString() );
										GM.MoveScene( csGameManager.SceneState.LOAD_STORY , data );
								}
						}
						
				}
		}

		public override void HideTapToStart() {
						base.HideTapToStart();
						// Hides the move-device controls along with the base prompt.
						if( _buttonMoveDevice != null ) _buttonMoveDevice.enabled = false;
						if( _widgetMoveDevice != null ) _widgetMoveDevice.alpha = 0.0f;
		}
		public override void ShowTapToStart() {
						base.ShowTapToStart();
						if( _buttonMoveDevice != null ) _buttonMoveDevice.enabled = true;
						if( _widgetMoveDevice != null ) _widgetMoveDevice.alpha = 1.0f;
						if (_banner != null)
						{
								_banner.showBanner();
						}
						// Each call starts a new TopPageLoop.
						StartCoroutine( TopPageLoop() );
		}
		private IEnumerator TopPageLoop() {
				MyDebug.Log( "TopPageLoop" );
				
				// First-time players go to the story map immediately, while others wait for the
				// notice sequence; in debug mode neither path moves, which leaves the overlay
				// usable.
				bool isFirstTimePlay = C.GM().GameInfo.UserInfo.IsFirstTimePlay;
				if( isFirstTimePlay ) {
					if (!C.isDEBUGMODE){
						OnMoveStoryMap();
					}
				}
				else {
					yield return StartCoroutine( RoundNotice() );
					if (!C.isDEBUGMODE){
						OnMoveStoryMap();
					}
			}
		}

		private IEnumerator RoundNotice() {
				MyDebug.Log("RoundNotice");
				bool isNoticeFinished = false;
				// A local flag set by evFinishedNotice is polled once per frame. Subscribing
				// before StartNotice means a finish raised during that call is still seen.
				_noticeController.evFinishedNotice += () => {
						isNoticeFinished = true;
				};
				_noticeController.StartNotice();
				
				while( !isNoticeFinished ) {
						yield return null;
				}
				
				// One more frame passes after the notice finishes before TopPageLoop continues.
				yield return null;
		}

		private IEnumerator RoundLoginGacha() {
				yield return null;
		}

		public void OnMoveStoryMap() {
				// Opens STORY_MAP from TOPPAGE with init type 8, the same data as the MAP NEW
				// debug button.
				csSceneSwapData data = new csSceneSwapData(csGameManager.SceneState.TOPPAGE, 8, 0);
				GM.MoveScene(csGameManager.SceneState.STORY_MAP, data);
				
		}
}
