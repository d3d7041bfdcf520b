/*
 * A memo list entry created from the Information prefab. UpdateView sets the title to the memo's
 * stage id and the body to its info text. It then loads a thumbnail from local files under THUMB/
 * and resizes it to pixel size. Init only forwards to UpdateView.
 */
using UnityEngine;

public class csInformationMemoMemoItem : csThiefListItemBase
{
	[SerializeField]
	private UILabel _labelTitle;

	[SerializeField]
	private UILabel _labelInfo;

	[SerializeField]
	private UITexture _textureThumbnail;

	public static csInformationMemoMemoItem createInstanceFromPrefab()
	{
		csInformationMemoMemoItem item = csAssistFunc.LoadTargetProjectPrefab<csInformationMemoMemoItem>(C.MAINROOT(), "Information", "InformationMemoMemoItem");
		return item;
	}

	private void Init(csMemoInfo memoInfo)
	{
		this.UpdateView(memoInfo);
	}

	public void UpdateView(csMemoInfo memoInfo)
	{
		this._labelTitle.text = memoInfo.SceStageId;
		this._labelInfo.text = memoInfo.InfoText;
		this._textureThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + memoInfo.Thumbnail);
		this._textureThumbnail.MakePixelPerfect();
	}
}
