using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ストーリー結果シーン.
/// Shows the result view of the swap data's StoryResultType; a view can open further views over it
/// (kept in a stack, so destroying one goes back to the one below) or replace itself. The scene's
/// object is named "StoryResult", the name the views look it up by.
/// </summary>
public class csStoryResult : csSceneBase
{
	/// <summary>
	/// The view to show; its prefab is "StoryResult/StoryResult" + the name.
	/// </summary>
	public enum StoryResultType
	{
		None,
		MoneyPage,
		MoneyDobonAdvice,
		MoneyGoodNormalAdvice,
		DetectPerfect,
		DetectFail,
		DetectLiars,
		DetectSpeeches,
		DetectReinvestigation,
		KaitouLiars,
		ThiefSeason,
	}

	private const string kSTORYRESULT_FOLDERNAME = "StoryResult";

	private List<csStoryResultBase> _listView = new List<csStoryResultBase>();

	protected override void Awake()
	{
		base.Awake();
		// Left for the GameManager's scene: nothing to show.
		if (GM == null) {
			return;
		}
		csStoryResultSwapData swapData = GM.CheckSwapData<csStoryResultSwapData>();
		if (swapData != null) {
			LoadViewWithType(swapData.ResultType);
		}
	}

	/// <summary>
	/// Opens the view over the ones shown; DestroyView on it goes back to them.
	/// </summary>
	public GameObject LoadViewWithType(StoryResultType resultType)
	{
		csStoryResultBase view = loadView(resultType);
		_listView.Add(view);
		return view.gameObject;
	}

	/// <summary>
	/// Opens the view in place of the top one, which is destroyed, so going back skips it.
	/// </summary>
	public GameObject LoadViewNoStack(StoryResultType resultType)
	{
		if (_listView.Count > 0) {
			csStoryResultBase top = _listView[_listView.Count - 1];
			_listView.Remove(top);
			Destroy(top.gameObject);
		}
		return LoadViewWithType(resultType);
	}

	/// <summary>
	/// Closes the view; the one below it is shown again.
	/// </summary>
	public void DestroyView(csStoryResultBase view)
	{
		_listView.Remove(view);
		Destroy(view.gameObject);
	}

	/// <summary>
	/// Plays the stage again as a reminder (StoryType.REMIND) to look for the liar; this result stays on
	/// the back stack. The stage is the detect result's, else the current story's.
	/// </summary>
	public void LoadReminisce()
	{
		csStoryResultSwapData swapData = GM.CheckSwapData<csStoryResultSwapData>();
		string stageId = (swapData != null && swapData.DetectData != null) ? swapData.DetectData.StageID : GM.GameInfo.CurrentStoryInfo.SeasonRouteStageNo;
		// The stage id turned into the id of the stage's first scene.
		csLoadStorySwapData loadData = new csLoadStorySwapData(csGameManager.SceneState.STORY_RESULT, (byte)StoryType.REMIND, 0, stageId + "_01_01");
		GM.MoveScene(csGameManager.SceneState.LOAD_STORY, loadData);
	}

	/// <summary>
	/// The view gets the swap data before its Start.
	/// </summary>
	private csStoryResultBase loadView(StoryResultType resultType)
	{
		csStoryResultBase view = csAssistFunc.LoadTargetProjectPrefab<csStoryResultBase>(C.MAINROOT(), kSTORYRESULT_FOLDERNAME, "StoryResult" + resultType.ToString());
		view.Init(GM.SwapData as csStoryResultSwapData);
		return view;
	}
}
