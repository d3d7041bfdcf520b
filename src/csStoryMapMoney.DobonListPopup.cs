/*
 * A popup that lists up to kDOBON_MAX MoneySceneData entries as DobonListItem buttons and passes a
 * chosen entry on to its own event. showPopup creates the popup under the object tagged MainRoot
 * and hands it the list through Init. Start then builds the items into the grid, subscribes
 * OnDobon to each one and repositions the grid. Subscribers are dropped on destroy.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 盗む場所一覧ポップアップ
/// </summary>
public class csStoryMapMoneyDobonListPopup : csPopupComponentBase
{
	#region declaration
	/// <summary>
	/// 盗む場所を選択したときのデリゲート
	/// </summary>
	/// <param name="sceneData">場所情報</param>
	public delegate void SelectedDobonSceneData(MoneySceneData sceneData);
	#endregion

	#region const.
	/// <summary>
	/// This is a static field, not a const, so its value can be changed at run time; Start caps the
	/// item count at whatever it holds then.
	/// </summary>
	public static int kDOBON_MAX = 6;
	#endregion

	#region field
	[SerializeField]
	private UIGrid _grid;		// listitemを入れるgrid
	public event SelectedDobonSceneData evSelectedDobonSceneData;
	private List<MoneySceneData> _listDobonSceneList;
	#endregion
	#region public functions
	/// <summary>
	/// 同階層で盗んだことない場所表示ポップアップ
	/// <br /> 同階層で盗んだことのない場所を最大6つ指定して渡すこと
	/// </summary>
	/// <param name="listDobonSceneList">場所情報</param>
	/// <returns></returns>
	public static csStoryMapMoneyDobonListPopup showPopup(List<MoneySceneData> listDobonSceneList)
	{
		GameObject popup = csStoryMapMoneyDobonListPopup.getPopup();
		if (popup != null)
		{
			var popupComponent = popup.GetComponent<csStoryMapMoneyDobonListPopup>();
			popupComponent.Init(listDobonSceneList);
		}
		return popup.GetComponent<csStoryMapMoneyDobonListPopup>();
	}
	#endregion

	#region private function
	/// <summary>
	/// ポップアップ表示
	/// </summary>
	/// <returns></returns>
	private static GameObject getPopup()
	{
		GameObject parent = GameObject.FindWithTag("MainRoot");
		const string kRESFILENAME_POPUP = "Project/Thief/Prefabs/StoryMap/StoryMapMoneyDobonListPopup";
		// The popup is parented to MainRoot, and -300 is passed to the base factory.
		return csPopupComponentBase.createInstance(parent, kRESFILENAME_POPUP, -300.0f);
	}
	#endregion
	#region unity event

	private void OnDestroy()
	{
		evSelectedDobonSceneData = null;
	}

	protected override void Start()
	{
		base.Start();
		// The loop stops at the smaller of the list size and kDOBON_MAX: with 8 entries and a cap
		// of 6, indices 0 to 5 are built and the last two are ignored.
		for (int i = 0; i < _listDobonSceneList.Count && i < kDOBON_MAX; i++)
		{	// DobonListItemprefab作る。
			MoneySceneData sceneData = _listDobonSceneList[i];
			csStoryMapMoneyDobonListItem item = csStoryMapMoneyDobonListItem.GetItem(_grid.gameObject, sceneData);

			if (item != null)
			{	// 最大6個表示する
				// The "0000" format gives fixed-width names, so index 3 becomes
				// StoryMapMoneyDobonListItem0003.
				item.name = "StoryMapMoneyDobonListItem" + i.ToString("0000");		// 元の名前が長すぎて。。

				// 選択するとき
				item.evSelectedDobonListItem += OnDobon;	// イベント登録
			}
		}
		// gridに配置する
		_grid.Reposition();
	}
	#endregion
	#region private function

	private void Init(List<MoneySceneData> listDobonSceneList)
	{	// 盗む場所初期list　登録
		_listDobonSceneList = listDobonSceneList;
	}
	#endregion
	/// <summary>
	/// Each item calls this with its own data, which is forwarded unchanged to
	/// evSelectedDobonSceneData.
	/// </summary>
	public void OnDobon(MoneySceneData sceneData)
	{
		if(evSelectedDobonSceneData != null)
		{	// 盗む場所を表示。
			evSelectedDobonSceneData(sceneData);
		}
	}
}
