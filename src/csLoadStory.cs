/*
 * Loads a story scenario over the network and then hands the loaded data to the story scene. Awake
 * picks the data container type, wires the load manager's progress events to the loading page and
 * copies settings out of the swap data. Start waits one frame and calls Init, which starts a
 * request chosen by story type and names CompleteLoad as the callback. CompleteLoad shows an error
 * popup when no data arrived; otherwise it builds csStorySwapData from the shared _dataManager and
 * _storyDatas and moves to the story or blur test scene without stacking. The static helpers build
 * key/value parameter arrays and start loads from other scenes.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

public class csLoadStory : csSceneBase {
		private enum InitType {
				None = 0 ,
				MoneyReadyPage = 1 ,
		}
		/// <summary>
		/// Awake and OnDestroy use this without a null check, so it has to be assigned in the
		/// inspector.
		/// </summary>
		[SerializeField]
		private csLoadStoryManager			_loadStoryManager = null;

		/// <summary>
		/// Both start empty and are filled from the swap data; _sceMasterId is sent as the stage
		/// id, or as the test stage number, in Init.
		/// </summary>
		private string _sceMasterId = string.Empty;
		private string _sioriNo = string.Empty;

		/// <summary>
		/// Both instances are given to the load manager in Awake and later passed on inside
		/// csStorySwapData, so the story scene receives the same objects the load filled.
		/// </summary>
		private csStoryDataManager _dataManager = new csStoryDataManager();
		private csStoryDatas _storyDatas;
		
		private csLoadStorySwapData _swapData;

		/// <summary>
		/// Taken from the swap data's SceneInitType cast to StoryType; it keeps the default
		/// StoryType value when there is no swap data.
		/// </summary>
		private StoryType _storyType;
		
		/// <summary>
		/// Copied from the swap data and passed forward unchanged: _isHead becomes the retry flag
		/// of the main story request, _isFromStoryMap goes to setFromStorySceneData, and the HP
		/// values go into csStorySwapData.
		/// </summary>
		private bool _isUsedHPTicket;
		private int _usedHp;
		private bool _isHead;
		private bool _isFromStoryMap;
		
		/// <summary>
		/// Stays null when ObjectPage is null or lacks the component; the progress handlers check
		/// for this before forwarding.
		/// </summary>
		private csLoadStoryPage _loadStoryPage;
		
		protected override void Awake() {
				base.Awake();
				// マネーのビルドではマネーのデータ
				_storyDatas = ( GM != null && GM.GameInfo.CurrentStoryInfo is StoryInfoMoney ) ? (csStoryDatas)new csStoryDatasMoney() : new csStoryDatasThief();
				
				// Without GM the data container is still chosen, but no events are wired, the load
				// manager is not initialised and no swap data is read.
				if(GM == null)
				{
						return;
				}
		
				if( ObjectPage != null ) {
						_loadStoryPage = ObjectPage.GetComponent<csLoadStoryPage>();
				}
				
				// OnDestroy removes these with newly built delegates, which works because delegate
				// removal matches on target and method rather than on instance.
				_loadStoryManager.evProcessName += new csLoadStoryManager.ProcessName( evProcName );
				_loadStoryManager.evProcessPersent += new csLoadStoryManager.ProcessPersent( evProcPer );
				_loadStoryManager.evProcessMemory += new csLoadStoryManager.ProcessMemory( evProcMem );
				
				_loadStoryManager.Init( _dataManager , _storyDatas );
				_swapData = GM.CheckSwapData<csLoadStorySwapData>();
				if(_swapData != null) {
						// SceneInitType is read two ways: it is cast to StoryType here and
						// compared with this class's InitType below. A value of 1 therefore also
						// counts as MoneyReadyPage.
						_storyType = (StoryType)_swapData.SceneInitType;
						_sceMasterId = _swapData.SceMasterId;
						_sioriNo = _swapData.SioriNo;
			
						_isUsedHPTicket = _swapData.IsUsedHPTicket;
						_usedHp = _swapData.UsedHp;
						_isHead = _swapData.IsHead;
						_isFromStoryMap = _swapData.IsFromStoryMap;
						switch( _storyType ) {
								case StoryType.MAINSTORY:
								case StoryType.SUBSTORY:
								case StoryType.REMIND:
								case StoryType.TESTSTORY:
								case StoryType.BlurStory:
								case StoryType.BlurStory2:
										break;
							default:
								break;
						}
						switch( _swapData.SceneInitType ) {
								case (int)csLoadStory.InitType.MoneyReadyPage:
										// The money ready page is only loaded when
										// MoneyReadySwapData is present; otherwise this case does
										// nothing.
										if( _swapData.MoneyReadySwapData != null ) {
												csReadyStoryMoneyPage prefab = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>( C.MAINROOT() , "ReadyStory" , "ReadyStoryPage" );
												prefab.Init( _swapData.MoneyReadySwapData );
										}
										break;
						}
				}
		}
		protected override void Start() {
				base.Start();
				// Init runs one frame after Start, through InitDelay.
				StartCoroutine( InitDelay() );
		}

		private void OnDestroy() {
				_loadStoryManager.evProcessName -= new csLoadStoryManager.ProcessName( evProcName );
				_loadStoryManager.evProcessPersent -= new csLoadStoryManager.ProcessPersent( evProcPer );
				_loadStoryManager.evProcessMemory -= new csLoadStoryManager.ProcessMemory( evProcMem );
		
				_storyDatas = null;
				_dataManager = null;
		}
		

		private IEnumerator InitDelay() {
				// Yielding null resumes on the next frame.
				yield return null;
				Init();
		}


		/// <summary>
		/// Only MAINSTORY, SIDESTORY and TESTSTORY start a request; any other type logs a message
		/// and no load is started from here.
		/// </summary>
		public void Init() {
				switch( _storyType ) {
						case StoryType.MAINSTORY:
								// Main story: image check on, no difference load, stage id from
								// _sceMasterId, retry flag from _isHead.
								loadMainStoryThief( _loadStoryManager , this.gameObject , "CompleteLoad" , true , false , _sceMasterId , _isHead );
								break;
							
						case StoryType.SIDESTORY:
								// Side story uses the thief parameter layout with the retry flag
								// fixed to false.
								loadSideStoryThief( _loadStoryManager , this.gameObject , "CompleteLoad" , true , false , _sceMasterId );
								break;
							
						case StoryType.TESTSTORY:
								// stage_no carries _sceMasterId; doubts and retry are both fixed
								// to N.
								var param = new string[] {
										"stage_no" , _sceMasterId ,
										"doubts" , "N",
										"retry" , "N",
								};
								loadTestStory( _loadStoryManager , param , this.gameObject , "CompleteLoad" );
								break;
							
								default:
										UnityEngine.Debug.Log( "NO STORYTYPE" );
										break;
				}
		}
		
		private void evProcMem( string mem ) {
				// Each progress handler forwards text from the load manager only when a loading
				// page was found.
				if( _loadStoryPage != null ) {
						_loadStoryPage.UpdateProcMem( mem );
				}
		}
		private void evProcPer( string per ) {
				if( _loadStoryPage != null ) {
						_loadStoryPage.UpdateProcPer( per );
				}
		}
		private void evProcName( string name ) {
				if( _loadStoryPage != null ) {
						_loadStoryPage.UpdateProcName( name );
				}
		}

		/// <summary>
		/// Destroys the load manager object, drops the data reference and returns to the previous
		/// scene. evErrorPop ignores its key and just calls this.
		/// </summary>
		private void evError() {
				if( _loadStoryManager != null ) {
						GameObject.Destroy( _loadStoryManager.gameObject );
				}
				if( _storyDatas != null ) {
						_storyDatas = null;
				}
				
				GM.MovePrevScene();
		}
		private void evErrorPop( string key ) {

				evError();
		}

		//通信ストーリーダウンロード
		public static void loadStory( csLoadStoryManager loadManager , string[] param , GameObject target , string messageFunc ) {
				// LoadScenario receives the flat key/value array, the endpoint type, the object
				// and method name to notify, and a difference-load flag, which is false here.
				loadManager.LoadScenario( param , csNetManager.Url_Type.STGetScenario , target , messageFunc , false );
		}

		//テスト
		public static void loadTestStory( csLoadStoryManager loadManager , string[] param , GameObject target , string messageFunc ) {
				loadManager.LoadScenario( param , csNetManager.Url_Type.TestGetScenario , target , messageFunc , false );
		}
		
		public static string[] getLoadstoryParamThief( bool isCheckImage , string stageId , bool isHead ) {
				// Keys and values alternate, and booleans become Y or N. Example: (true, "12",
				// false) gives is_check_imgs=Y, stage_id=12, retry=N.
				string[] param = {
						"is_check_imgs" , isCheckImage ? "Y" : "N" ,
						"stage_id" , stageId ,
						"retry" , isHead ? "Y" : "N"
				};
				return param;
				
		}
		public static string[] getLoadSideStoryParamThief( bool isCheckImage , string sceId ) {
				// Same layout without a retry pair; sceId is sent under the stage_id key.
				string[] param = {
						"is_check_imgs" , isCheckImage ? "Y" : "N" ,
						"stage_id" , sceId ,
				};
				return param;
				
		}
		public static string[] getLoadstoryParamMoney( bool isCheckImage , string sceneId ) {
				csStorySaveManager saveManager = csStorySaveManager.createSaveManager();
				// Money requests send the id under sce_master_id instead of stage_id and have no
				// retry pair.
				string[] param = {
						"is_check_imgs" , isCheckImage ? "Y" : "N" ,
						"sce_master_id" , sceneId ,
				};
				return param;
		}

		public static string[] getLoadstoryParamDetect( bool isCheckImage , string stageId , bool isHead ) {
				csStorySaveManager saveManager = csStorySaveManager.createSaveManager();
				// Produces the same key/value layout as getLoadstoryParamThief.
				string[] param = {
						"is_check_imgs" , isCheckImage ? "Y" : "N" ,
						"stage_id" , stageId ,
						"retry" , isHead ? "Y" : "N"
				};
				return param;
				
		}

		//================================Option値を直接入れるタイプ==================================

		public static void loadMainStoryThief( csLoadStoryManager loadManager , GameObject target , string messageFunc , bool isCheckImage , bool isDifferenceLoad , string stageId , bool isHead ) {
				// These wrappers all call STGetScenario and pass isDifferenceLoad through; they
				// differ only in the parameter builder they use.
				var param = getLoadstoryParamThief( isCheckImage , stageId , isHead );
				loadManager.LoadScenario( param , csNetManager.Url_Type.STGetScenario , target , messageFunc , isDifferenceLoad );
		}

		public static void loadSideStoryThief( csLoadStoryManager loadManager , GameObject target , string messageFunc , bool isCheckImage , bool isDifferenceLoad , string sceId ) {
				var param = getLoadstoryParamThief( isCheckImage , sceId , false );
				loadManager.LoadScenario( param , csNetManager.Url_Type.STGetScenario , target , messageFunc , isDifferenceLoad );
		}

		public static void loadMainStoryMoney( csLoadStoryManager loadManager , GameObject target , string messageFunc , bool isCheckImage , bool isDifferenceLoad , string sceId ) {
				var param = getLoadstoryParamMoney( isCheckImage , sceId );
				loadManager.LoadScenario( param , csNetManager.Url_Type.STGetScenario , target , messageFunc , isDifferenceLoad );
		}
		
		public static void loadMainStoryDetect( csLoadStoryManager loadManager , GameObject target , string messageFunc , bool isCheckImage , bool isDifferenceLoad , string stageId , bool isHead ) {
				var param = getLoadstoryParamDetect( isCheckImage , stageId , isHead );
				loadManager.LoadScenario( param , csNetManager.Url_Type.STGetScenario , target , messageFunc , isDifferenceLoad );
		}
		
		public static void loadTestStory( csLoadStoryManager loadManager , GameObject target , string messageFunc , string sceneId ) {
				// Builds the same parameters Init uses for TESTSTORY and delegates to the array
				// overload, which calls TestGetScenario.
				var param = new string[] {
						"stage_no" , sceneId ,
						"doubts" , "N",
						"retry" , "N",
				};
				loadTestStory( loadManager , param , target , messageFunc );
		}

		//siori読み込み
		private void loadMainSiory( string sioriNo ) {
				// Requests by siori_no against the STGetSiori endpoint, naming CompleteLoad as the
				// callback.
				var param = new string[] {
						"siori_no" , sioriNo
				};
				_loadStoryManager.LoadScenario( param , csNetManager.Url_Type.STGetSiori , this.gameObject , "CompleteLoad" , false );
		}
		
		private IEnumerator delayBack() {
				// Waits half a second before returning to the previous scene.
				yield return new WaitForSeconds( 0.5f );
				GM.MovePrevScene();
		}

		private void CompleteLoad() {
				// All work runs inside the callback passed to FadeOutAlpha.
				csMoveSceneAnimation.FadeOutAlpha( ( anim ) => {
						var datas = _storyDatas.getDataList();
						// An empty list shows an error popup whose OK and back actions both call
						// evErrorPop, which returns to the previous scene.
						if( datas.Count == 0 ) {
								csPopup.showPopupOK( string.Empty , "Error" , "NO DATA" , new csPopup.PopupActionOk( evErrorPop ) , new csPopup.PopupActionBack( evErrorPop ) , null );
								return;
						}
						// Story types without a case here, or any case with null _swapData, make
						// no scene move.
						switch( _storyType ) {
								case StoryType.SIDESTORY:
										if( _swapData != null ) {
												// csStorySwapData carries the previous scene and
												// init types from the incoming swap data, plus the
												// loaded data and the HP ticket usage.
												csStorySwapData swapData = new csStorySwapData( _swapData.PrevScene , _swapData.SceneInitType , _swapData.ScenePrevInitType , _dataManager , _storyDatas , _isUsedHPTicket , _usedHp );
												swapData.setFromStorySceneData( _isFromStoryMap );
												GM.MoveSceneNoStack( csGameManager.SceneState.STORY , swapData );
										}
										break;
								
								// MAINSTORY, MAINSTORY_RETRY, SUBSTORY and REMIND share the same
								// move to STORY as SIDESTORY.
								case StoryType.MAINSTORY:
							
								case StoryType.MAINSTORY_RETRY:
								case StoryType.SUBSTORY:
								case StoryType.REMIND:
										if( _swapData != null ) {
												csStorySwapData swapData = new csStorySwapData( _swapData.PrevScene , _swapData.SceneInitType , _swapData.ScenePrevInitType , _dataManager , _storyDatas , _isUsedHPTicket , _usedHp );
												swapData.setFromStorySceneData( _isFromStoryMap );
												GM.MoveSceneNoStack( csGameManager.SceneState.STORY , swapData );
										}
										break;
							
									
								case StoryType.TESTSTORY:
										if( _swapData != null ) {
												// Test data is set from _sceMasterId before the swap
												// data is built, and the from-story-map flag is not
												// set.
												_storyDatas.setTestData( _sceMasterId );
												csStorySwapData swapData = new csStorySwapData( _swapData.PrevScene , _swapData.SceneInitType , _swapData.ScenePrevInitType , _dataManager , _storyDatas , _isUsedHPTicket , _usedHp );
												GM.MoveSceneNoStack( csGameManager.SceneState.STORY , swapData );
										}
										break;
								case StoryType.BlurStory:
										// Both blur types go to their own test scenes without
										// setting the from-story-map flag.
										if (_swapData != null)
										{
												csStorySwapData swapData = new csStorySwapData(_swapData.PrevScene, _swapData.SceneInitType, _swapData.ScenePrevInitType, _dataManager, _storyDatas, _isUsedHPTicket, _usedHp);
												GM.MoveSceneNoStack(csGameManager.SceneState.TEST_BLUR_STORY, swapData);
										}
										break;
								case StoryType.BlurStory2:
										if (_swapData != null)
										{
												csStorySwapData swapData = new csStorySwapData(_swapData.PrevScene, _swapData.SceneInitType, _swapData.ScenePrevInitType, _dataManager, _storyDatas, _isUsedHPTicket, _usedHp);
												GM.MoveSceneNoStack(csGameManager.SceneState.TEST_BLUR_STORY2, swapData);
										}
										break;
						}
				} );
		}
}
