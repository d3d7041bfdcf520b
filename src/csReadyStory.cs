/// <summary>
/// Loads the ReadyStoryPage prefab from the ReadyStory folder when ready-story swap data exists. A
/// thief story info gets csReadyStoryThiefPage initialised with the thief data; any other info gets
/// csReadyStoryMoneyPage initialised with the whole swap data. Without swap data nothing is loaded.
/// </summary>
public class csReadyStory : csSceneBase {
		private const string kREADYSTORY_FOLDERNAME = "ReadyStory";
		
		public enum InitType {
				None = 0 ,
				MoneySelectRetry = 1,
				ThiefPartTitle = 2,
		}
		
		protected override void Awake() {
				base.Awake();
				
				csReadyStorySwapData swapData = GM.CheckSwapData<csReadyStorySwapData>();
				if( swapData != null ) {
						// 泥棒以外のビルドではReadyStoryPageは金の戦士のページ
						if( GM.GameInfo.CurrentStoryInfo is StoryInfoThief ) {
								csReadyStoryThiefPage prefab = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryThiefPage>( C.MAINROOT() , kREADYSTORY_FOLDERNAME , "ReadyStoryPage" );
								prefab.init( swapData.ThiefData );
						}
						else {
								csReadyStoryMoneyPage moneyPage = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryMoneyPage>( C.MAINROOT() , kREADYSTORY_FOLDERNAME , "ReadyStoryPage" );
								moneyPage.Init( swapData );
						}
				}
		}
}
