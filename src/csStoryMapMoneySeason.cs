/*
 * Shows the list of seasons on the money story map and remembers which season the player picked.
 * The chosen season is stored in _selectedSeasonData by GetFocus or by one of the three event
 * handlers, and SelectedSeasonData exposes it. The item handlers then move on with NextPage or
 * ShowContinue.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// StoryMapMoney
/// 画面クラス
/// </summary>
public class csStoryMapMoneySeason : csStoryMapMoneyBase
{
	[SerializeField]
	private UIScrollView _scrollView;

	[SerializeField]
	private UIGrid _grid;


	private MoneySeasonData _selectedSeasonData;

	private List<MoneySeasonData> _seasonDataList = new List<MoneySeasonData>();

	public MoneySeasonData SelectedSeasonData { get { return _selectedSeasonData; } }

	public void ShowPage(List<MoneySeasonData> seasonDataList)
	{
		this.fadeIn();

		DrawItems(seasonDataList);
	}

	public void DrawItems(List<MoneySeasonData> seasonDataList)
	{
		// Clears any earlier choice, so SelectedSeasonData is null until an item is picked or
		// GetFocus runs.
		_selectedSeasonData = null;

		this._seasonDataList = seasonDataList;

		var itemTable = _grid.gameObject.GetComponentsInChildren<csStoryMapMoneySeasonItem>();
		// Items are built only when the grid has no season item children yet; an existing set is
		// left as it is.
		if (itemTable.Length == 0) // 既に生成していない場合
		{
			// フォーカスアイテム
			csStoryMapMoneySeasonItem focusItem = null;

			for (int i = 0; i < seasonDataList.Count; ++i)
			{
			}
			_grid.Reposition();

			// The view is reset before any centring, so the offset in MoveScrollCenter is measured
			// from the start position.
			_scrollView.ResetPosition();
			if (focusItem != null)
			{
				MoveScrollCenter(_scrollView, focusItem.Widget);
			}
		}
		else // 既に生成している場合
		{
		}
	}
	/// <summary>フォーカスアイテムをスクロールビューを中央に表示する追加処理</summary>
	private static void MoveScrollCenter(UIScrollView scrollView, UIWidget target)
	{
		// 中央位置までの差分を算出
		float diffX = -(target.transform.localPosition.x - target.width);
		// 上記で算出した差分だけ強制移動
		scrollView.MoveRelative(new Vector3(diffX, 0f));
		// 強制位置をスクロール可能な範囲に戻す、
		// 逆を言えばスクロール限界を超えた移動なのでビジュアル的な動作はあまり気にせず移動する
		scrollView.RestrictWithinBounds(true);
	}

	/// <summary>
	/// List.Find returns null when no season number matches, and that null also replaces the stored
	/// selection.
	/// </summary>
	public MoneySeasonData GetFocus(int seasonIdNum)
	{
		var data = _seasonDataList.Find(x => x.SceSeasonNum == seasonIdNum);
		_selectedSeasonData = data;

		return data;
	}

	private void evSeasonItemSelect(csStoryMapMoneySeasonItem item)
	{

		// The choice is stored before NextPage, so SelectedSeasonData already holds it when the
		// next page is reached.
		var data = item.CurrentData;

		// 保存しておく
		_selectedSeasonData = data;

		// 次の階層へ
		NextPage();
	}

	private void evSeasonItemSelectList(MoneySeasonData data)
	{
		// 保存しておく
		_selectedSeasonData = data;
	}

	private void evSeasonItemSelectContinue(MoneySeasonData data)
	{
		// 保存しておく
		_selectedSeasonData = data;

		// 次の階層へ
		ShowContinue();
	}

}
