/*
 * Title screen handlers that move to other scenes through the game manager, passing swap data for
 * the new scene.
 */
using UnityEngine;


public class csTitlePage : csFullSCComponentBase
{
    [SerializeField]
    UILabel[] _labels = null;
    [SerializeField]
    bool aaaaa;
    [SerializeField]
    Vector3 vvvv;

    protected override void Awake()
    {
        base.Awake();
    }

	public void OnMoveShop()
	{
		// Passes TITLE as the first swap-data value, with both numbers zero.
		GM.MoveScene(csGameManager.SceneState.SHOP, new csSceneSwapData(csGameManager.SceneState.TITLE, 0, 0));
	}

	public void OnMoveAlbum()
	{
	}

	public void OnMoveOption()
	{
	}

	public void OnMoveStory()
	{
		// Loads the story scene for the current story's master id.
		string lastStoryData = GM.GameInfo.CurrentStoryInfo.SceMasterId;

		csLoadStorySwapData pushstorySwapData = new csLoadStorySwapData(
			csGameManager.SceneState.TOPPAGE, 1, 0, lastStoryData
			);

		pushstorySwapData.setData(false, false);

		base.GM.MoveScene(csGameManager.SceneState.LOAD_STORY, pushstorySwapData);
	}
}
