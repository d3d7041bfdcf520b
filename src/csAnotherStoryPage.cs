using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The another-story list opened over the story map (prefab "AnotherStoryListPage"): one row
/// per side story of the data source, each headed by the chapter marker of its season when the
/// season changes. SetDataSource and Initialize are called right after loading.
/// </summary>
public class csAnotherStoryPage : csFullSCComponentBase
{
	#region Assets
	[SerializeField] private UIScrollView	_scrollView;
	[SerializeField] private UIGrid			_grid;
	#endregion

	#region Public Field
	/// <summary>
	/// Called when the page closes, before it is destroyed at the end of the frame.
	/// </summary>
	public Action OnClosedPopup;
	#endregion

	#region Private Field
	private csThiefAnotherStorySwapData		_dataSource;
	private List<csAnotherStoryListItem>	_items = new List<csAnotherStoryListItem>();
	#endregion

	#region Public Method
	public void SetDataSource(csThiefAnotherStorySwapData dataSource) {

		this._dataSource = dataSource;
	}

	/// <summary>
	/// Builds the rows in the data source's order. Only the row of the focused side story starts
	/// with its information open.
	/// </summary>
	public void Initialize() {

		string prevSeasonId = null;
		List<ThiefSideMasterData> list = this._dataSource.AnotherMasterDataList;
		for (int i = 0; i < list.Count; ++i) {

			ThiefSideMasterData data = list[i];
			csAnotherStoryListItem item = csAssistFunc.LoadTargetProjectPrefab<csAnotherStoryListItem>(this._grid.gameObject, string.Empty, "AnotherStoryListItem");
			item.name = "AnotherStoryListItem " + i.ToString("000");
			item.Index = i;
			item.AnotherMasterData = data;
			item.BackgroundFileName = data.ThumbnailForSeasonMap;
			item.ThumbnailFileName = data.ThumbnailForSeasonMap;
			item.StoryLabel.text = data.StageTitle;
			item.ThumbnailLabel.text = data.StageSubTitle;
			item.OnClickedStoryButton = this.OnClickedStoryButton;
			item.OnClickedThumbNailPlayButton = this.OnClickedPlayButton;

			if (data.SeasonId != prevSeasonId) {
				prevSeasonId = data.SeasonId;
				ThiefStageData mainStory = this._dataSource.StoryList.Find(stage => stage.SeasonIdNoStr == data.SeasonId);
				if (mainStory != null) {
					item.ChapterIndicator = csAssistFunc.LoadTargetProjectPrefab<csAnotherStoryChapterItem>(item.ChapterTransform.gameObject, string.Empty, "AnotherStoryChapterItem");
					item.ChapterIndicator.Initialize(mainStory);
				}
			}

			// Locked wins over the other states; a new story also counts as unread.
			if (data.IsLocked) {
				item.SetLockStatus();
			} else if (data.IsNew) {
				item.SetNewStatus();
				item.SetUnReadStatus();
			} else if (data.IsUnRead) {
				item.SetUnReadStatus();
			} else {
				item.SetReadStatus();
			}

			item.InitializeImageTexture();
			item.Show();
			if (data.StageId == this._dataSource.FocusAnotherStageId) {
				item.ShowAnotherStoryInfo();
			} else {
				item.HideAnotherStoryInfo();
			}
			this._items.Add(item);
		}

		this._grid.Reposition();
		this._scrollView.ResetPosition();
	}

	public void OnClose() {

		if (this.OnClosedPopup != null) {
			this.OnClosedPopup();
		}
		this.close();
	}
	#endregion

	#region Private Method
	/// <summary>
	/// A row's button opens its information and closes that of every other row.
	/// </summary>
	private void OnClickedStoryButton(int index) {

		for (int i = 0; i < this._items.Count; ++i) {
			if (i == index) {
				this._items[i].ShowAnotherStoryInfo();
			} else {
				this._items[i].HideAnotherStoryInfo();
			}
		}
	}

	/// <summary>
	/// Same flow as a side tile on the map: the introduction popup, if the story has one, then
	/// the coin check and the move into the side story.
	/// </summary>
	private void OnClickedPlayButton(ThiefSideMasterData data) {

		if (data.IsLocked) {
			return;
		}
		csStoryIntroductionPopup popup = csStoryIntroductionPopup.showPopup(data.StageId, data.IsUnRead, data.NeedCoin, data.SideType, data.StageTitle);
		if (popup != null) {
			popup.evIntroductionRead += delegate(csStoryIntroductionPopup readPopup) {
				this.readStory(data, readPopup);
			};
		} else {
			this.readStory(data, null);
		}
	}

	/// <summary>
	/// Both the free and the paid path move into the side story; both ways back close the popup.
	/// </summary>
	private void readStory(ThiefSideMasterData data, csStoryIntroductionPopup popup) {

		GameHandler.Proc moveNext = delegate {
			if (popup != null) {
				popup.moveSideStory(data.StageId, data.NeedCoin);
			} else {
				GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, false);
			}
		};
		GameHandler.Proc moveBack = delegate {
			if (popup != null) {
				popup.OnClose();
			}
		};
		GameHandlerThief.useCoinForStory(data.NeedCoin, data.StageId, moveNext, moveNext, moveBack, moveBack, false);
	}
	#endregion
}
