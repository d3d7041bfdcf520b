/*
 * Runs the full-screen monologue mode. The caller creates it through createInstanceFromPrefab,
 * which stores the caller's callbacks. The caller then passes rows through startMonolog, monoLine,
 * endPageMonolog or endMonolog. Each of these goes through setRowData: content that starts with
 * "@title:" becomes the title, other content is added as a typed row item, and both backgrounds
 * are updated from row.Bg. Taps come from rows and from OnTap. A tap first finishes typing that is
 * still running. After that, the next tap requests the next row, clears the page when it has been
 * marked as ended, or reports that the mode has finished.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class csStoryMonolog : csStoryAnotherModeBase
{
	[SerializeField] UIScrollView _scroll;
	[SerializeField] csUIGrid _grid;
	
	[SerializeField] csStoryMonologBG _bg1;
	[SerializeField] csStoryMonologBG _bg2;
	
	[SerializeField] UILabel _labelTitle;
	[SerializeField] UILabel _labelSubTitle;
	
	
	[SerializeField] UISprite _spriteTouch;
	float _timeTouchStart;
	
	csStoryMonologRowItem _lastItem;
	
	bool _isEndPage;
	bool _isEnd;
	
	string[] _exceptContents = new string[]{
		"@title:",
	};
	
	public static csStoryMonolog createInstanceFromPrefab(
		csStoryAnimation storyAni,
		csStoryAnotherModeBase.FinishedAnotherMode ev,
		csStoryAnotherModeBase.NextRowAnotherMode evNext,
		csStoryAnotherModeBase.NeedResetMainStoryDraws evNeedReset,
		csStoryAnotherModeBase.MoveHome evMoveHome)
	{
		// Returns null if the prefab or the component is missing. The callbacks are stored only
		// when both are found.
		csStoryMonolog script = null;
		
		GameObject go = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Story", "Monolog");
		if (go != null)
		{
			script = go.GetComponent<csStoryMonolog>();
			if (script != null)
			{
				script._storyAni = storyAni;
				script._evFinishedAnotherMode = ev;
				script._evNextRow = evNext;
				script._evResetMainStory = evNeedReset;
				script._evMoveHome = evMoveHome;
			}
		}
		return script;
	}
	
	private void Start()
	{
		_spriteTouch.enabled = false;
		
		csSwipeManager swipe = gameObject.GetComponent<csSwipeManager>();
		
		if (swipe != null)
		{
			// An upward drag shows the full-screen scroll view's status unless the story animation
			// is in line mode.
			swipe.evDragUp += evTouchInside;
		}
	}

	private void Update()
	{
	}
	
	void addItems(csStory.RowData row)
	{
		GameObject go = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Story", "MonoRowItem");
		
		_lastItem = go.GetComponent<csStoryMonologRowItem>();
		_lastItem.setEvent(evTouchItem);
		_lastItem.setText(row.Content, row.FontSize);
		_grid.AddChild(go.transform, false);
		
		// The scroll position is reset only for the first row, so later rows keep the current
		// scroll.
		if (_grid.GetChildList().size == 1)
		{
			_scroll.ResetPosition();
		}
		
		_scroll.UpdateScrollbars(true);
	}
	
	void addLineBtnItem()
	{
		GameObject go = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Story", "MonoRowItemShowLine");
		
		_lastItem = go.GetComponent<csStoryMonologRowItem>();
		_lastItem.setEvent(evTouchItem);
		_lastItem.setLineIconFlag();
		_grid.AddChild(go.transform, false);

		_scroll.UpdateScrollbars(true);
	}
	
	void addCloseBtnItem()
	{
		GameObject go = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), "Story", "MonoRowItemShowClose");
		
		_lastItem = go.GetComponent<csStoryMonologRowItem>();
		_lastItem.setEvent(evTouchItem);
		_grid.AddChild(go.transform, false);
		
		_scroll.UpdateScrollbars(true);
	}
	
	void sendMessageNeedNextRow()
	{
		if (_evNextRow != null)
		{
			_evNextRow();
		}
	}
	
	public void OnTap()
	{
		// checkTypeEffectDone also stops typing that is still running. That makes the first tap on
		// unfinished text only complete it, and the next tap advances.
		if (_lastItem != null && _lastItem.checkTypeEffectDone())
		{
			// _isEndPage is checked before _isEnd. A page end empties the grid, requests the next
			// row and clears its own flag. _isEnd is never cleared.
			if (_isEndPage)
			{
				_lastItem = null;
				csAssistFunc.RemoveAllGridChildList(_grid);
				sendMessageNeedNextRow();
				_isEndPage = false;
			}
			else if (_isEnd)
			{
				_lastItem = null;
				// Unlike _evNextRow, this callback is called without a null check, so it must be
				// set.
				_evFinishedAnotherMode.Invoke();
			}
			else
			{
				sendMessageNeedNextRow();
			}
		}
	}
	
	public void OnMoveHome()
	{
		_evMoveHome.Invoke();
	}
	
	public void HideMonolog()
	{
		// Fades from 1 to 0 over 0.15 s, and then evFinishedHideTween destroys the whole object.
		iTweenManager.PlayWithHashTable(
			string.Empty, 
			1f, // from 
			0f, // to
			0.15f, // time
			0f, // delay
			"updateAlpha", // event name (OnUpdateAlpha)
			"linear", // ease type
			gameObject, // to object
			"evFinishedHideTween",
			gameObject
			);
	}
	
	void evFinishedHideTween()
	{
		GameObject.DestroyObject(gameObject);
	}
	
	public override bool isEnableNextRowData()
	{
		return true;
	}
	
	public override bool setRowData(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		bool isExcept = false;
		
		string exceptText = null;
		
		foreach (string text in _exceptContents)
		{
			if (row.Content.IndexOf(text) == 0)
			{
				exceptText = text;
				isExcept = true;
				
				break;
			}
		}
		
		if (isExcept)
		{
			// The subtitle is cleared whenever a title row arrives.
			_labelTitle.text = row.Content.Substring(exceptText.Length, row.Content.Length - exceptText.Length);
			_labelSubTitle.text = string.Empty;
		}
		else
		{
			addItems(row);
		}
		
		// Bg must have at least two entries. Each background handles a null entry itself.
		_bg1.setBG(row.Bg[0], dataManager);
		_bg2.setBG(row.Bg[1], dataManager);
		
		return true;
	}
	
	public void startMonolog(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		// The stage titles are set first, so a "@title:" first row replaces the title that was
		// just set.
		_labelSubTitle.text = storyDatas.StageSubTitle;
		_labelTitle.text = storyDatas.StageTitle;
		setRowData(row, dataManager, storyDatas);
		
		iTweenManager.PlayWithHashTable(
			string.Empty, 
			0f, // from 
			1f, // to
			0.5f, // time
			"updateAlpha", // event name (OnUpdateAlpha)
			"linear", // ease type
			gameObject); // to object
	}

	IEnumerator delay()
	{
		yield return new WaitForSeconds(0.5f);
		
		if (_evNextRow != null)
		{
			_evNextRow();
		}
		
		if (_evResetMainStory != null)
		{
			_evResetMainStory();
		}
	}
	
	public void endPageMonolog(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas, bool isShowLineBtn=false)
	{
		// The row comes first, and then a line button or a close button goes below it. _isEndPage
		// makes the next completed tap clear the page.
		setRowData(row, dataManager, storyDatas);
		
		if (isShowLineBtn)
            addLineBtnItem();
		else
            addCloseBtnItem();
		
		_isEndPage = true;
	}
	
	public void endMonolog(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		setRowData(row, dataManager, storyDatas);
		addCloseBtnItem();
		// The next completed tap finishes the mode, unless _isEndPage is still set from an earlier
		// page.
		_isEnd = true;
	}
	
	public void monoLine(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		setRowData(row, dataManager, storyDatas);
        // No flag is set, so a completed tap on this line button just requests the next row.
        addLineBtnItem();
	}
	
	void evTouchItem(csStoryMonologRowItem item)
	{
		OnTap();
	}
	
	void evTouchInside()
	{
		if (_storyAni != null && _storyAni.currentSTAniInfo.isLineMode)
		{
			return;
		}
		
		csScrollViewFullScreen scroll = _scroll.GetComponent<csScrollViewFullScreen>();
		if (scroll != null)
		{
			scroll.OnViewStatusShow();
		}
	}
}
