/*
 * One touchable side-stage entry showing a title and a thumbnail; a touch forwards its stage data
 * to evToushItem.
 */
using UnityEngine;

// Project/Thief/Scene/StageResult/StoryResult_Thief_Side
public class csStoryResultThiefSideItem : MonoBehaviour
{
	public delegate void TouchSideItem(ThiefStageData data);
	public TouchSideItem evToushItem = null;

	[SerializeField] private UILabel		_label = null;
	[SerializeField] private UITexture		_tex = null;

	private ThiefStageData _data = null;

	public void setData(ThiefStageData data)
	{
		// A null stage keeps the earlier data, and an item never given data ignores touches.
		if (data == null) {
			return;
		}
		_data = data;

		_label.text = _data.StageTitle;
		_tex.mainTexture = (Texture)ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _data.Thumbnail);
	}

	public void OnTouchItem()
	{
		if (_data == null) {
			return;
		}

		if (evToushItem != null) {
			evToushItem(_data);
		}
	}
}
