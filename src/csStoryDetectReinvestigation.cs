/*
 * Builds a swipeable card list for one stage and closes itself when a card is chosen. setData must
 * store the stage id before Start runs, and createInstanceFromPrefab does this right after loading
 * the prefab. Start reads the stage's rows from GM.StrMgr.SuspectData and adds one item per row
 * with a non-empty "card_img" value. If no card was added, it shows an OK popup and calls OnBack.
 * The prev/next buttons move the UICenterOnChild focus by index in _listItems. Touching a card
 * raises evDetectReinvestigationFinished with this instance and then calls OnBack.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csStoryDetectReinvestigation : csFullSCComponentBase
{
	public delegate void DetectReinvestigationFinished(csStoryDetectReinvestigation item);
	public event DetectReinvestigationFinished evDetectReinvestigationFinished;
	
	[SerializeField] UIScrollView _scrollView;
	[SerializeField] UIGrid _grid;
	[SerializeField] UICenterOnChild _centerOnChild;
	
	string _stageId;
	
	/// <summary>
	/// Kept in the same order as the grid children, so an index here matches the card's position in
	/// the list.
	/// </summary>
	List<GameObject> _listItems = new List<GameObject>();
	
	public static csStoryDetectReinvestigation createInstanceFromPrefab(string stageId)
	{
		csStoryDetectReinvestigation script = 
			csAssistFunc.LoadTargetProjectPrefab<csStoryDetectReinvestigation>(C.MAINROOT(), "Story", "StoryDetectReinvestigationCardList");
		
		script.setData(stageId);
		
		return script;
	}
	
	protected override void Start()
	{
		base.Start();
		
		// Stays true when the stage id is null or empty, when the list has no rows, or when every
		// row's card_img is empty.
		bool isNoItemBack = true;
		
		if (!string.IsNullOrEmpty(_stageId))
		{
			List<Dictionary<string, string>> list = GM.StrMgr.SuspectData.getListDic(_stageId);
			
			foreach (Dictionary<string, string> one in list)
			{
				// The Dictionary indexer throws KeyNotFoundException if a row has no "card_img"
				// key.
				bool result = addItem(one["card_img"]);
				
				if (result)
				{
					isNoItemBack = false;
				}
			}
		}
		
		if (isNoItemBack)
		{
			csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("ST000014"));
			OnBack();
		}
	}

    private void OnDestroy()
    {
		// Drops every subscriber so the destroyed list no longer keeps their handlers.
		evDetectReinvestigationFinished = null;
    }
    
	public void setData(string stageId)
	{
		_stageId = stageId;
	}
	
	private bool addItem(string filename)
	{
		if (string.IsNullOrEmpty(filename))
		{
			return false;
		}
		
		csStoryDetectReinvestigationItem item = 
			csAssistFunc.LoadTargetProjectPrefab<csStoryDetectReinvestigationItem>(C.MAINROOT(), "Story", "StoryDetectReinvestigationCardListItem");
		item.setData(filename);
		
		// The item raises evTouchItem only while it is centered, so only the focused card can
		// close the list.
		item.evTouchItem += evTouchClose;
		
		_listItems.Add(item.gameObject);
		_grid.AddChild(item.gameObject.transform, false);
		
		return true;
	}
	
	public void OnBtnPrev()
	{
		int curIndex = 0;
		
		if (_centerOnChild.centeredObject != null)
		{
			// With nothing centered, curIndex stays 0, so Prev does nothing and Next centers index
			// 1. If the centered object is not in the list, IndexOf gives -1, so Prev gets -2 and
			// does nothing, while Next centers index 0.
			curIndex = _listItems.IndexOf(_centerOnChild.centeredObject);
		}
		
		int prevIndex = curIndex - 1;
		
		if (0 <= prevIndex)
		{
			_centerOnChild.CenterOn(_listItems[prevIndex].transform);
		}
	}
	
	public void OnBtnNext()
	{
		int curIndex = 0;
		
		if (_centerOnChild.centeredObject != null)
		{
			curIndex = _listItems.IndexOf(_centerOnChild.centeredObject);
		}
		
		int nextIndex = curIndex + 1;
		
		if (nextIndex < _listItems.Count)
		{
			_centerOnChild.CenterOn(_listItems[nextIndex].transform);
		}
	}
	
	private void evTouchClose()
	{
		if (evDetectReinvestigationFinished != null)
		{
			evDetectReinvestigationFinished(this);
		}
		
		OnBack();
	}
}
