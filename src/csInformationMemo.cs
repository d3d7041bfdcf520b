/*
 * Shows memo entries in two linked columns: a list of seasons, and the memos of the selected
 * season filtered by cleared stages. ShowInformationMemo chooses the memo kind, reuses or creates
 * one season item per season key, then sorts the season grid by name and selects the first item. A
 * season item's event repopulates the memo column, reusing pooled memo items by position and
 * creating more when needed. Memo data is fetched from the string manager on first use and cached.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csInformationMemo : MonoBehaviour
{
	public static string kSPRITENAME_EVIDENCE = "txt_memo_title_syogen";

	public static string kSPRITENAME_RECALL = "txt_memo_title_kioku";

	[SerializeField]
	private UIScrollView _seasonScrollView;

	[SerializeField]
	private UIGrid _seasonGrid;

	[SerializeField]
	private UIScrollView _memoScrollView;

	[SerializeField]
	private UIGrid _memoGrid;

	[SerializeField]
	private UISprite _spriteTitle;

	private List<string> _clearStageIdList;

	/// <summary>
	/// Maps memo kind, then season key, to the list of memos.
	/// </summary>
	private Dictionary<csMemoInfo.MemoKind, Dictionary<string, List<csMemoInfo>>> _memoDictionary;

	private csInformationMemoSeasonItem _currentSeasonItem;

	private csMemoInfo.MemoKind _currentMemoType;

	private Dictionary<string, csInformationMemoSeasonItem> _seasonItemDictionary = new Dictionary<string, csInformationMemoSeasonItem>();

	private List<csInformationMemoMemoItem> _memoItemList = new List<csInformationMemoMemoItem>();

	public Dictionary<csMemoInfo.MemoKind, Dictionary<string, List<csMemoInfo>>> MemoDictionary
	{
		get
		{
			if (this._memoDictionary == null)
			{
				this._memoDictionary = C.GM().StrMgr.Memo.GetAllMemo();
			}
			return this._memoDictionary;
		}
	}

	public Dictionary<string, List<csMemoInfo>> CurrentDictionary
	{
		get
		{
			switch (this._currentMemoType)
			{
			case csMemoInfo.MemoKind.Evidence:
				return this.EvidenceDictionary;
			case csMemoInfo.MemoKind.Recall:
				return this.RecallDictionary;
			}
			// Kinds other than Evidence and Recall give null.
			return null;
		}
	}

	public Dictionary<string, List<csMemoInfo>> EvidenceDictionary
	{
		get
		{
			if (this.MemoDictionary.ContainsKey(csMemoInfo.MemoKind.Evidence))
			{
				return this.MemoDictionary[csMemoInfo.MemoKind.Evidence];
			}
			return null;
		}
	}

	public Dictionary<string, List<csMemoInfo>> RecallDictionary
	{
		get
		{
			if (this.MemoDictionary.ContainsKey(csMemoInfo.MemoKind.Recall))
			{
				return this.MemoDictionary[csMemoInfo.MemoKind.Recall];
			}
			return null;
		}
	}

	public csInformationMemoSeasonItem CurrentSeasonItem
	{
		get
		{
			return this._currentSeasonItem;
		}
	}

	public void ShowInformationMemo(csMemoInfo.MemoKind memoType, List<string> clearStageIdList)
	{
		this._clearStageIdList = clearStageIdList;
		this._currentMemoType = memoType;
		this._spriteTitle.spriteName = ((this._currentMemoType != csMemoInfo.MemoKind.Evidence) ? csInformationMemo.kSPRITENAME_RECALL : csInformationMemo.kSPRITENAME_EVIDENCE);
		this._spriteTitle.MakePixelPerfect();
		int foregroundDepth = csAssistFunc.getForegroundDepth();
		// Pre-increment places the season list at foreground+1 and the memo list at foreground+2.
		this._seasonScrollView.panel.depth = ++foregroundDepth;
		this._memoScrollView.panel.depth = ++foregroundDepth;
		// Clears the previous selection and hides every pooled season item, so only the seasons
		// present for the new kind reappear.
		if (this._currentSeasonItem != null)
		{
			this._currentSeasonItem.ToDisable();
			this._currentSeasonItem = null;
		}
		foreach (string key in this._seasonItemDictionary.Keys)
		{
			this._seasonItemDictionary[key].gameObject.SetActive(false);
		}
		Dictionary<string, List<csMemoInfo>> currentDictionary = this.CurrentDictionary;
		foreach (string seasonKey in currentDictionary.Keys)
		{
			csInformationMemoSeasonItem seasonItem = null;
			if (this._seasonItemDictionary.ContainsKey(seasonKey))
			{
				seasonItem = this._seasonItemDictionary[seasonKey];
				seasonItem.gameObject.SetActive(true);
			}
			else
			{
				seasonItem = csInformationMemoSeasonItem.createInstanceFromPrefab(seasonKey);
				// Season keys are left-padded to four digits in the object name, so the name sort
				// places season 2 (...0002) before season 10 (...0010).
				seasonItem.name = "InformationMemoSeasonItem" + seasonKey.PadLeft(4, '0');
				seasonItem.evInformationMemoSeasonItem += new csInformationMemoSeasonItem.InformationMemoSeasonItem(this.evInformationMemoSeasonItem);
				this._seasonGrid.AddChild(seasonItem.transform);
				this._seasonItemDictionary.Add(seasonKey, seasonItem);
			}
		}
		this._seasonGrid.Reposition();
		this._seasonScrollView.ResetPosition();
		BetterList<Transform> childList = this._seasonGrid.GetChildList();
		if (childList != null && 0 < childList.size)
		{
			childList.Sort(new BetterList<Transform>.CompareFunc(UIGrid.SortByName));
			// The first item after sorting becomes current and is then told it was selected
			// through OnSeasonItemSelected.
			this._currentSeasonItem = childList[0].gameObject.GetComponent<csInformationMemoSeasonItem>();
			if (this._currentSeasonItem != null)
			{
				this._currentSeasonItem.OnSeasonItemSelected();
			}
		}
	}

	private void evInformationMemoSeasonItem(csInformationMemoSeasonItem item)
	{
		// Relies on _currentSeasonItem having been set by ShowInformationMemo before any season
		// event arrives.
		this._currentSeasonItem.ToDisable();
		item.ToEnable();
		this._currentSeasonItem = item;
		foreach (csInformationMemoMemoItem memoItem in this._memoItemList)
		{
			memoItem.gameObject.SetActive(false);
		}
		string seasonNum = item.SeasonNum;
		Dictionary<string, List<csMemoInfo>> currentDictionary = this.CurrentDictionary;
		if (currentDictionary.ContainsKey(seasonNum))
		{
			List<csMemoInfo> list = currentDictionary[seasonNum];
			int num = 0;
			for (int i = 0; i < list.Count; i++)
			{
				csMemoInfo memoInfo = list[i];
				// With a clear list, memos whose UnlockStageId is not in it are skipped. With a
				// null list, every memo is shown.
				if (!(this._clearStageIdList == null) && string.IsNullOrEmpty(this._clearStageIdList.Find((string x) => x.Equals(memoInfo.UnlockStageId))))
				{
					continue;
				}
				csInformationMemoMemoItem memoItem = null;
				// The pool slot is chosen by the memo's index in the season list, not by how many
				// memos are shown. Example: if only memos 0 and 2 pass the filter, slot 1 stays
				// hidden.
				if (i < this._memoItemList.Count)
				{
					memoItem = this._memoItemList[i];
					memoItem.gameObject.SetActive(true);
				}
				else
				{
					memoItem = csInformationMemoMemoItem.createInstanceFromPrefab();
					memoItem.name = "InformationMemoMemoItem" + this._memoItemList.Count.ToString("0000");
					this._memoGrid.AddChild(memoItem.transform);
					this._memoItemList.Add(memoItem);
				}
				memoItem.UpdateView(memoInfo);
				// num counts only the memos shown, so the stagger has no gaps (0, 0.1, 0.2…). This
				// delay is not clamped.
				memoItem.MoveInDelay = (float)num * 0.1f;
				memoItem.PlayMoveIn();
				num++;
			}
		}
		this._memoGrid.Reposition();
		this._memoScrollView.ResetPosition();
	}
}
