using UnityEngine;

/// <summary>
/// ストーリーマップシーン.
/// Loads the map page that the swap data asks for: money swap data gives the money map (init type 4
/// the one-screen map, otherwise the season, stage or scene page of InitType), detect swap data the
/// detect map, anything else the thief map (init type 9 opens on the side story to focus); with no title's
/// swap data (home), the map of the title the build is.
/// </summary>
public class csStoryMap : csSceneBase
{
	/// <summary>
	/// Money map page to open (csStoryMapMoneyMapPage.setData: 1, 2, 3).
	/// </summary>
	public enum InitType
	{
		MoneyStoryMapPage = 1,
		MoneyStoryMapPageStage = 2,
		MoneyStoryMapPageScene = 3,
	}

	private const string kSTORYMAP_FOLDERNAME = "StoryMap";
	// Init types of the other maps, as the callers pass them.
	private const byte kINIT_MONEY_ONE_SCREEN = 4;
	private const byte kINIT_DETECT = 5;
	private const byte kINIT_THIEF_SIDE_STORY = 9;

	protected override void Awake()
	{
		base.Awake();
		// Left for the GameManager's scene: nothing to load.
		if (GM == null) {
			return;
		}

		csSceneSwapData swapData = GM.SwapData;
		csStoryMapMoneySwapData moneyData = swapData as csStoryMapMoneySwapData;
		csStoryMapDetectSwapData detectData = swapData as csStoryMapDetectSwapData;

		// Home (no title's swap data) is the map of the title this build is, told by its story info.
		if (moneyData == null && detectData == null) {
			if (GM.GameInfo.CurrentStoryInfo is StoryInfoMoney) {
				moneyData = new csStoryMapMoneySwapData(csGameManager.SceneState.NONE, kINIT_MONEY_ONE_SCREEN, 0);
			}
			else if (GM.GameInfo.CurrentStoryInfo is StoryInfoDetect) {
				detectData = new csStoryMapDetectSwapData(csGameManager.SceneState.NONE, kINIT_DETECT, 0);
			}
		}

		if (moneyData != null) {
			if (moneyData.SceneInitType == kINIT_MONEY_ONE_SCREEN) {
				csStoryMapMoneyMapPageOneScreen page = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneyMapPageOneScreen>(C.MAINROOT(), kSTORYMAP_FOLDERNAME, "StoryMapMoneyMapPageOneScreen");
				page.setData(moneyData.JumpSceneId);
			}
			else {
				csStoryMapMoneyMapPage page = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneyMapPage>(C.MAINROOT(), kSTORYMAP_FOLDERNAME, "StoryMapMoneyMapPage");
				page.setData(moneyData.SceneInitType, moneyData.JumpSceneId);
			}
		}
		else if (detectData != null) {
			csStoryMapDetectMapPage page = csAssistFunc.LoadTargetProjectPrefab<csStoryMapDetectMapPage>(C.MAINROOT(), kSTORYMAP_FOLDERNAME, "StoryMapDetectMapPage");
			page.setData(detectData.JumpSceneId);
		}
		else {
			csStoryMapThiefViaCoverFlowPage page = csAssistFunc.LoadTargetProjectPrefab<csStoryMapThiefViaCoverFlowPage>(C.MAINROOT(), kSTORYMAP_FOLDERNAME, "StoryMapThiefViaCoverFlowPage");
			if (swapData != null && swapData.SceneInitType == kINIT_THIEF_SIDE_STORY) {
				csStoryMapThiefSwapData thiefData = swapData as csStoryMapThiefSwapData;
				page.setSideView(thiefData != null ? thiefData.FocusSideStageId : null);
			}
			else {
				page.setMainView();
			}
		}
	}
}
