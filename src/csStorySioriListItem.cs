/*
 * List row that keeps one entry. Init must run before Start for the labels to be filled. A click
 * raises evTouchItem only when data is set.
 */
using UnityEngine;

public class csStorySioriListItem : MonoBehaviour {

	[SerializeField] private UILabel _labelNo;
	[SerializeField] private UILabel _labelTitle;
	[SerializeField] private UILabel _labelSceneMasterId;

	private SioriInfo.SioriData _data;

	public delegate void TouchItem(SioriInfo.SioriData data);
	public event TouchItem evTouchItem;

	void Start () {

		if (_data != null) {
			_labelNo.text = _data.No;
			_labelTitle.text = _data.Title;
			_labelSceneMasterId.text = _data.RegistDate;
		}
	}

	public void Init( SioriInfo.SioriData data )
	{
		_data = data;
	}

	private void OnClick()
	{
		if (evTouchItem != null && _data != null) {
			evTouchItem(_data);
		}
	}
}
