/*
 * Grows the widget to fit the label once the label is taller than 185, moving the label up by half
 * the excess: a label of 245 makes the widget 245 and raises the label by 30. Otherwise it
 * restores a height of 185, the original Y, and the scroll position.
 */
using UnityEngine;

public class csWebInquiryContentWidget : MonoBehaviour {
	[SerializeField] private UIWidget _widget = null;
	[SerializeField] private UILabel _label = null;
	[SerializeField] private UIScrollView _scrollView = null;
	private float _originLabelY;

	void Awake() {
		_originLabelY = _label.transform.localPosition.y;
	}

	void Update() {
		if(_label.height > 185) {
			_widget.height = _label.height;
			_label.transform.LocalTransformSetY(_originLabelY + (_label.height - 185) * 0.5f);
		} else if(_widget.height != 185) {
			_widget.height = 185;
			_label.transform.LocalTransformSetY(_originLabelY);
			_scrollView.ResetPosition();
		}
	}
}
