/*
 * Shows the stages of one season on the money story map and records which stage the player picks.
 * DrawItems builds the field once from the season's episode file and scrolls to the focused stage.
 * The player picks a stage by tapping an item, or a scene through the dobon list popup. PrevPage
 * clears the field and the stored season so the next visit builds it again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 	
/// 	StoryMapMoney
/// 			シーン制御
/// </summary>
public class csStoryMapMoneyStage : csStoryMapMoneyBase
{

	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UILabel _labelTitle;

	[SerializeField]
	private UILabel _labelSubTitle;

	[SerializeField]
	private csStoryMapMoneyFieldGenerator _fieldGenerator;

	//===================================================================================================================

	private MoneySeasonData _seasonData;

	private MoneyStageData _selectedStageData;

	public MoneyStageData SelectedStageData { get { return _selectedStageData; } }


	public void ShowPage(MoneySeasonData seasonData)
	{
		this.fadeIn();

		DrawItems(seasonData);
	}

	public void DrawItems(MoneySeasonData seasonData)
	{
		_seasonData = seasonData;

		_selectedStageData = null;

		_labelTitle.text = seasonData.SeasonTitle;
		_labelSubTitle.text = seasonData.SeasonSubTitle;

		// The field is built only when it holds no items; after PrevPage's RemoveField it is built
		// again.
		if (_fieldGenerator.IsNoItems() == true) // 既に生成していない場合
		{
			string fileName = "Episode" + seasonData.SceSeasonNum + ".zxt";
			_fieldGenerator.GenerateField(fileName, seasonData, this.Parent.GetFocusSeasonIdNum(), this.Parent.GetFocusRouteIdNum(), this.Parent.GetFocusStageIdNum());

			_scrollView.ResetPosition();
			if (_fieldGenerator.FocusStageItem != null)
			{
				MoveScrollCenter(_scrollView, _fieldGenerator.FocusStageItem.Widget);
			}
		}
		else // 既に生成している場合
		{
		}

	}

	private static void MoveScrollCenter(UIScrollView scrollView, UIWidget target)
	{
		// 中央位置までの差分を算出
		float diffX = -(target.transform.localPosition.x - scrollView.panel.width * 0.5f + target.width * 0.8f) ;
		// 上記で算出した差分だけ強制移動
		scrollView.MoveRelative(new Vector3(diffX, 0.0f));
		// 強制位置をスクロール可能な範囲に戻す、
		// 逆を言えばスクロール限界を超えた移動なのでビジュアル的な動作はあまり気にせず移動する
		scrollView.RestrictWithinBounds(true);
	}

	public MoneyStageData GetFocus(int seasonIdNum, int routeIdNum, int stageIdNum, MoneySeasonData seasonData)
	{
		// A stage matches only when season, route and stage numbers all match; with no match the
		// stored selection becomes null.
		var data = seasonData.StageDataList.Find(x => (x.SeasonIdNum == seasonIdNum && x.RouteIdNum == routeIdNum && x.StageIdNum == stageIdNum));
		_selectedStageData = data;

		return data;
	}

	public csStoryMapMoneyStageItem GetFocusItem()
	{
		csStoryMapMoneyStageItem focusItem = null;

		var itemTable = _fieldGenerator.ObjPoints.GetComponentsInChildren<csStoryMapMoneyStageItem>();
		foreach (var item in itemTable)
		{
			// Each item on the field is subscribed as it is visited, not only the one returned.
			item.evStageItemSelect += evStageItemSelect;

			// Only the first item matching all three of the parent's focus ids is returned;
			// otherwise null.
			if ((focusItem == null) &&
				(item.CurrentData.SeasonIdNum == this.Parent.GetFocusSeasonIdNum()) &&
				(item.CurrentData.RouteIdNum == this.Parent.GetFocusRouteIdNum()) &&
				(item.CurrentData.StageIdNum == this.Parent.GetFocusStageIdNum()))
			{
				focusItem = item;
			}
		}

		return focusItem;
	}

	protected override bool PrevPage()
	{
		// The field and stored data are cleared only when the base class actually went back.
		if (base.PrevPage() == true)
		{
			_fieldGenerator.RemoveField();
			_seasonData = null;
			_selectedStageData = null;
			return true;
		}
		return false;
	}

	public void OnDobonList()
	{
		List<MoneySceneData> list = new List<MoneySceneData>();
		foreach (MoneyStageData stageData in this._seasonData.StageDataList)
		{
			foreach (MoneySceneData sceneData in stageData.SceneDataList)
			{
				if (sceneData.IsDobon == true)
				{
					list.Add(sceneData);
				}

				// Stages and their scenes are visited in list order, and collection stops at
				// kDOBON_MAX entries.
				if (csStoryMapMoneyDobonListPopup.kDOBON_MAX <= list.Count)
				{
					break;
				}
			}

			if (csStoryMapMoneyDobonListPopup.kDOBON_MAX <= list.Count)
			{
				break;
			}
		}

		var popup = csStoryMapMoneyDobonListPopup.showPopup(list);
		popup.evSelectedDobonSceneData += this.evSelectedDobonSceneData;
	}

	private void evStageItemSelect(csStoryMapMoneyStageItem item)
	{
		var data = item.CurrentData;

		// 保存しておく
		_selectedStageData = data;

		// 次の階層へ
		NextPage();
	}

	private void evSelectedDobonSceneData(MoneySceneData dobonSceneData)
	{
		MoneySceneData targetSceneData = null;

		// Finds the first scene whose next-scene ids include the chosen dobon scene, i.e. a scene
		// that leads to it.
		foreach (MoneyStageData stageData in this._seasonData.StageDataList)
		{
			foreach (MoneySceneData sceneData in stageData.SceneDataList)
			{
				foreach (string nextSceMasterId in sceneData.NextSceMasterIds)
				{
					if (nextSceMasterId.Equals(dobonSceneData.sceMasterId) == true)
					{
						targetSceneData = sceneData;
						break;
					}
				}

				if (targetSceneData != null)
				{
					break;
				}
			}

			if (targetSceneData != null)
			{
				break;
			}
		}

		// If no scene leads to the dobon scene, nothing is reported to the parent.
		if (targetSceneData != null)
		{
			this.Parent.evSelectScene(targetSceneData);
		}
	}
}
