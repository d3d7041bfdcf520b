/*
 * Drives a horizontal cover-flow of story stage cards and the menu badges around it.
 * CreateCoverFlowList builds one card per stage and focuses the requested one. From then on,
 * Update sorts every card by its distance from the centred card each frame, while a coroutine
 * refreshes the chapter label and the arrow buttons every 0.15 seconds. Card indices equal their
 * positions in _itemList, and the prev and next buttons rely on that. Badge counts arrive from the
 * page after each server reply, and the menu handlers either move to other scenes or fire the side
 * story callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csStoryMapThiefViaCoverFlowController : MonoBehaviour
{
	public GameObject viaCoverFlowItemPrefab;
	public UIScrollView _scrollView;
	public csCenterOnChildScale _centerOnChildScale;
	public csStoryMapThiefArrowAnimation _arrowAnimation;
	public UILabel _labelChapterNumber;
	public csStoryMapThiefMenuBadge _badgeSideStory;
	public csStoryMapThiefMenuBadge _badgeGacha;
	public csStoryMapThiefMenuBadge _badgeHelp;
	public csStoryMapThiefViaCoverFlowSidePickupList _sidePickupList;
	public csStoryMapThiefViaCoverFlowTutorialSide _tutorialSide;
	public csStoryMapThiefViaCoverFlowTutorialGacha _tutorialGacha;

	/// <summary>
	/// Assigned by the owning page in its Awake and invoked when the side story list is opened.
	/// </summary>
	public System.Action OnPressedAnotherStoryCallbackMethod;

	/// <summary>
	/// These three are kept non-negative and passed unchanged to the gacha scene; only the stardust
	/// count appears on the badge.
	/// </summary>
	private int _gachaLoginCount;
	private int _gachaStardustCount;
	private int _gachaMissionCount;

	/// <summary>
	/// Filled in creation order, so each card's index matches its position in this list.
	/// </summary>
	private List<csStoryMapThiefViaCoverFlowItem> _itemList = new List<csStoryMapThiefViaCoverFlowItem>();

	void OnEnable()
	{
		// Deactivating the GameObject stops its coroutines, so each enable starts a fresh refresh
		// loop for the label and arrows.
		StartCoroutine(centerStatusUpdate());
	}

	void Update()
	{
		// Bands cards by index distance from the centred card: with card 5 centred, card 5 is
		// Center, 4 and 6 are Both, 3 and 7 are Both2, and every other card is Other.
		if (0 < _itemList.Count && _centerOnChildScale.centeredObject != null)
		{
			var centerItem = _centerOnChildScale.centeredObject.GetComponent<csStoryMapThiefViaCoverFlowItem>();
			foreach (var item in _itemList)
			{
				var status = csStoryMapThiefViaCoverFlowItem.PositionStatusTypes.Other;
				if (item.index == centerItem.index)
				{
					status = csStoryMapThiefViaCoverFlowItem.PositionStatusTypes.Center;
				}
				else if (Mathf.Abs(centerItem.index - item.index) <= 1)
				{
					status = csStoryMapThiefViaCoverFlowItem.PositionStatusTypes.Both;
				}
				else if (Mathf.Abs(centerItem.index - item.index) <= 2)
				{
					status = csStoryMapThiefViaCoverFlowItem.PositionStatusTypes.Both2;
				}

				item.SetPositionStatus(status);
				if (status != csStoryMapThiefViaCoverFlowItem.PositionStatusTypes.Other)
				{
					// Cards disable themselves after resetting in the Other state, so cards that
					// come back near the centre are switched on again here; Other cards are left
					// as they are.
					item.enabled = true;
				}
			}
		}
	}

	private IEnumerator centerStatusUpdate()
	{
		while (true)
		{
			if (0 < _itemList.Count && _centerOnChildScale.centeredObject != null)
			{
				var center = _itemList.Find(x => x.gameObject == _centerOnChildScale.centeredObject);
				string seasonTitle = StoryInfo.convertThiefSeasonStage(center.StageData.StageSubTitle, center.StageData.SceMasterId);
				_labelChapterNumber.text = seasonTitle;
				SetArrowSprite();
			}
			// The label and arrows can lag the centred card by up to this interval.
			yield return new WaitForSeconds(0.15f);
		}
	}

	private void SetArrowSprite()
	{
		var center = _itemList.Find(x => x.gameObject == _centerOnChildScale.centeredObject);
		// With 10 cards, index 0 hides the left arrow and index 9 hides the right one.
		_arrowAnimation.LeftEnable = 0 < center.index;
		_arrowAnimation.RightEnable = center.index < _itemList.Count - 1;
	}

	public void setSideStoryCount(int count)
	{
		// The badge shows at most 99: a count of 150 becomes 99, and a negative count becomes 0.
		count = Mathf.Clamp(count, 0, 99);
		_badgeSideStory.setCount(count);
	}

	public void setNoticeCount(int count)
	{
		count = Mathf.Clamp(count, 0, 99);
		_badgeHelp.setCount(count);
	}

	public void setGachaCount(int login, int stardust, int mission)
	{
		// Only negatives are cut here; the full values travel on in the gacha swap data.
		_gachaLoginCount = Mathf.Clamp(login, 0, int.MaxValue);
		_gachaStardustCount = Mathf.Clamp(stardust, 0, int.MaxValue);
		_gachaMissionCount = Mathf.Clamp(mission, 0, int.MaxValue);

		int badgeCount = Mathf.Clamp(_gachaStardustCount, 0, 99);
		_badgeGacha.setCount(badgeCount);
	}

	public void CreateCoverFlowList(List<ThiefSeasonData> seasonList, Dictionary<string, List<ThiefSideMasterData>> seasonSideStatusDic, string focusStageId)
	{
		var grid = _scrollView.transform.Find("Grid").GetComponent<UIGrid>();

		// The index runs on across all seasons, so the first stage of the second season follows
		// the last stage of the first.
		int index = 0;
		foreach (var seasonData in seasonList)
		{
			foreach (var stageData in seasonData.StageList)
			{
				var obj = Instantiate(viaCoverFlowItemPrefab) as GameObject;
				// Zero-padded to four digits; for example, index 7 gives ViaCoverFlowItem0007.
				obj.name = "ViaCoverFlowItem" + index.ToString("0000");

				var item = obj.GetComponent<csStoryMapThiefViaCoverFlowItem>();
				item.index = index;
				item.SetStageData(stageData, seasonData.IsPublic);

				grid.AddChild(obj.transform);
				_itemList.Add(item);
				// Reset after parenting under the grid so the card keeps unit scale.
				obj.transform.localScale = Vector3.one;

				index++;
			}
		}

		var centerOnChild = grid.GetComponent<UICenterOnChild>();
		var focusItem = _itemList.Find(x => x.StageData.StageId.Equals(focusStageId));
		if (focusItem != null)
		{
			// A very stiff spring makes the first centring jump almost at once. The handler then
			// restores the normal strength of 8, and by nulling onFinished it removes itself, so
			// it runs only once.
			centerOnChild.springStrength = 9999f;
			centerOnChild.onFinished += () =>
			{
				centerOnChild.springStrength = 8f;
				centerOnChild.onFinished = null;
			};
			centerOnChild.CenterOn(focusItem.transform);
			// Marked Center right away so the focused card is set up before the next Update sorts
			// the cards.
			focusItem.SetPositionStatus(csStoryMapThiefViaCoverFlowItem.PositionStatusTypes.Center);
		}

		var centerOnChildScale = grid.GetComponent<csCenterOnChildScale>();
		// Called only after every card is in the grid and centring has started.
		centerOnChildScale.Retarget();
	}

	public void CreatePickupSideList(List<ThiefSideMasterData> sidePickupStatusList, bool isHaveNewSideStory)
	{
		bool isDataSet = _sidePickupList.setData(sidePickupStatusList, isHaveNewSideStory);
		// The side tutorial opens only when the pickup list took data, no gacha tutorial or login
		// popup is showing, and its save key is absent. Show writes that key, so later calls skip
		// the tutorial while the key stays saved.
		if (isDataSet && !_tutorialGacha.IsActive && !csThiefStarLoginPopop.IsActive && !PlayerPrefs.HasKey(_tutorialSide.KeySave))
		{
			_tutorialSide.Show();
		}
	}

	public void OnPrevItem()
	{
		// Steps by index into _itemList, which works because card indices equal list positions;
		// the bounds check stops at the first card.
		var centerItem = _centerOnChildScale.centeredObject.GetComponent<csStoryMapThiefViaCoverFlowItem>();
		if (centerItem != null && 0 <= centerItem.index - 1)
		{
			var centerOnChild = _centerOnChildScale.GetComponent<UICenterOnChild>();
			centerOnChild.CenterOn(_itemList[centerItem.index - 1].transform);
		}
	}

	public void OnNextItem()
	{
		var centerItem = _centerOnChildScale.centeredObject.GetComponent<csStoryMapThiefViaCoverFlowItem>();
		// The bounds check stops at the last card.
		if (centerItem != null && centerItem.index + 1 < _itemList.Count)
		{
			var centerOnChild = _centerOnChildScale.GetComponent<UICenterOnChild>();
			centerOnChild.CenterOn(_itemList[centerItem.index + 1].transform);
		}
	}

	public void OnMoveSideStoryList()
	{
		// Hides the side tutorial before handing control to the page's callback.
		_tutorialSide.Hide();
		if (OnPressedAnotherStoryCallbackMethod != null)
		{
			OnPressedAnotherStoryCallbackMethod();
		}
	}

	public void OnMoveGacha()
	{
		_tutorialGacha.Hide();
		var swapData = new csThiefGachaSwapData(csGameManager.SceneState.STORY_MAP, (byte)0, 8, _gachaLoginCount, _gachaStardustCount, _gachaMissionCount);
		C.GM().MoveScene(csGameManager.SceneState.GACHA, swapData);
	}

	public void OnMoveGachaMission()
	{
		_tutorialGacha.Hide();
		// Differs from OnMoveGacha only in the byte argument; both pass the stored gacha counts.
		var swapData = new csThiefGachaSwapData(csGameManager.SceneState.STORY_MAP, (byte)1, 8, _gachaLoginCount, _gachaStardustCount, _gachaMissionCount);
		C.GM().MoveScene(csGameManager.SceneState.GACHA, swapData);
	}

	public void OnMoveShop()
	{
		var swapData = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, (byte)0, (byte)8);
		C.GM().MoveScene(csGameManager.SceneState.SHOP, swapData);
	}

	public void OnSetting()
	{
		string title = csGameManager.GetString("OP000001");
		csThiefOptionPopup.GetPopupWithTitle(title);
	}

	public void OnHelp()
	{
		// The help scene loads only after the fade-out finishes.
		csMoveSceneAnimation.FadeOutAlpha(new csMoveSceneAnimation.MoveSceneAnimationEnd(
			(csMoveSceneAnimation anim) =>
			{
				var swapData = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 8);
				C.GM().MoveScene(csGameManager.SceneState.HELP, swapData);
			}
			));
	}
}
