/*
 * Builds a popup that lists the scene groups of the current detect story. Start reads the group
 * list from the game info and loads one StoryGroupItem prefab per group into the grid. Each item's
 * touch event is wired to evTouchSioriItem, which asks for a yes/no confirmation. Its yes callback
 * moves to READY_STORY carrying the chosen group's id and title.
 */
using UnityEngine;

public class csSelectStoryGroupPop : csPopupComponentBase
{
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIGrid _grid;

	public static csSelectStoryGroupPop createFromFrefab ()
	{
		string path = "Prefabs/TopPage/SelectStoryGroupPop";
		var root = GameObject.FindGameObjectWithTag ("MainRoot");
		// Depth value handed to the prefab loader; the scroll panel is later set to 111, above it.
		var depth = 100;
		var component = getComponentFromPrefab (path , root , depth);

		return component as csSelectStoryGroupPop;
	}

	protected override void Awake ()
	{
		base.Awake ();

		if (this._scrollView != null) {
			UIPanel scrollPanel = _scrollView.GetComponent<UIPanel> ();
			if(scrollPanel != null)
				scrollPanel.depth = 111;
			else
				Debug.Log("scroll panel no have uipanel");
		}

		
	}

	protected override void Start ()
	{
		base.Start();
		if (_scrollView != null)
		{
			_scrollView.ResetPosition();
		}

		var detectinfo = GM.GameInfo.getCurrentStoryInfo<StoryInfoDetect>();
		foreach ( var info in detectinfo.ListGroup)
		{
			addItems(info);
		}
		// Reset again after the items are added, since the first reset ran on an empty grid.
		_scrollView.ResetPosition();
	}

	private void addItems(StoryInfoDetect.SceneGroupInfo groupInfo)
	{
		var path = "Prefabs/TopPage/StoryGroupItem";
		var obj = csAssistFunc.LoadResObj(this.gameObject , path);
		_grid.AddChild(obj.transform , false);
		var item = obj.GetComponent<csStoryGroupItem>();
		// Subscribed before Init; the item only fills its label in its own Start.
		item.evTouchItem += evTouchSioriItem;
		item.Init(groupInfo);
	}

	private void evTouchSioriItem(StoryInfoDetect.SceneGroupInfo data)
	{
		var title = data.Title;
		var message = title;

		// Built before the popup opens so that the yes callback captures it with the group id and
		// title already set.
		var swapData = new csReadyStorySwapData(csGameManager.SceneState.TOPPAGE, 0 , 0);
		swapData.DetectData.setData(data.GroupId , title);

		// The group title is the only message text, the no callback is null, and the two button
		// labels come from localized string keys.
		csPopup.showPopupYESNO(
			string.Empty
			, string.Empty
			, message
			, (key) => 
			{
              GM.MoveScene(csGameManager.SceneState.READY_STORY, swapData);
			}
			, null  
			, csGameManager.GetLocalString("TE000004")
			, csGameManager.GetLocalString("TE000005")
			);
	}

}
