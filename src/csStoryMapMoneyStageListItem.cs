/*
 * List row that shows a stage title and, on click, passes its stored stage data to subscribers.
 */
using UnityEngine;

public class csStoryMapMoneyStageListItem : MonoBehaviour
{
	public delegate void TouchItem(MoneyStageData data);

	public event TouchItem evTouchItem;

	[SerializeField]
	private UILabel _labelTitle;

	private MoneyStageData _data;

	private void Start()
	{
		// The title stays unchanged if initData was not called before Start.
		if (this._data != null)
		{
			this._labelTitle.text = this._data.Title;
		}
	}

	public void initData(MoneyStageData data)
	{
		this._data = data;
	}

	public void OnClick()
	{
		if (this.evTouchItem != null)
		{
			this.evTouchItem(this._data);
		}
	}
}
