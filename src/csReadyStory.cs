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
				// Without swap data no ready-story page is loaded.
				if( swapData != null ) {
						csReadyStoryThiefPage prefab = csAssistFunc.LoadTargetProjectPrefab<csReadyStoryThiefPage>( C.MAINROOT() , kREADYSTORY_FOLDERNAME , "ReadyStoryPage" );
						prefab.init( swapData.ThiefData );
				}
		}
}
