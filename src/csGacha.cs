/// <summary>
/// If thief gacha swap data is present, this copies its mission count onto the page's
/// csGachaThiefMainPage. It then adds a ticket when the init type is MissionPage; for any other
/// init type it flags a status API call if the swap data asks for one.
/// </summary>
public class csGacha : csSceneBase {

		public enum InitType {
				None = 0 ,
				MissionPage = 1 ,
		}

		private csThiefGachaSwapData _swapData;

		protected override void Awake() {
				base.Awake();
				
				_swapData = GM.CheckSwapData<csThiefGachaSwapData>();
				if( _swapData != null ) {
						csGachaThiefMainPage prefab = ObjectPage.GetComponent<csGachaThiefMainPage>();
						prefab.GachaMissionCnt = _swapData.GachaMissionCnt;
						if( _swapData.SceneInitType == (int)csGacha.InitType.MissionPage ) {
								prefab.OnAddTicket();
						}
						else {
								if( _swapData.isNeedCallStatusApi ) {
										prefab.setNeedCallSatusApi();
								}
						}
				}
		}
}
