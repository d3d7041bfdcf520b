/*
 * Slides the header up and the footer down from their default positions and grows the scroll panel
 * toward full canvas height while content scrolls one way, then reverses this when scrolling back.
 * A single hide progress, from 0 for shown to 1 for hidden, drives everything: Update moves it
 * toward the target status, and UpdateView maps it onto positions and the clip region from
 * defaults cached in Start.
 */
using UnityEngine;

public class csScrollViewFullScreen : MonoBehaviour
{
	public enum ViewStatusTypes { Show, Hide }
	
	[SerializeField] UIScrollView _scrollViewTarget;
	[SerializeField] UIWidget _widgetHeader;
	[SerializeField] UIWidget _widgetFooter;
	
	[SerializeField] ViewStatusTypes _initViewStatus;
	public float _duration = 0.15f;
	ViewStatusTypes _viewStatus;
	public ViewStatusTypes ViewStatus
	{
		set { _viewStatus = value; }
		get { return _viewStatus; }
	}
	
	float _hideProgress;
	float _lastFrameHideProgress;
	float _lastFrameScrollViewPositionY;
	
	Vector3 _posHeaderDefault = Vector3.zero;
	Vector3 _posFooterDefault = Vector3.zero;
	Vector3 _posParentDefault = Vector3.zero;
	Vector4 _regionScrollPanelDefault = Vector4.zero;
	
	void Start() {
		if (_scrollViewTarget == null) {
			_scrollViewTarget = gameObject.GetComponent<UIScrollView>();
		}
		if (_scrollViewTarget != null) {
			_lastFrameScrollViewPositionY = _scrollViewTarget.transform.localPosition.y;
			_posParentDefault = _scrollViewTarget.transform.parent.localPosition;
			_regionScrollPanelDefault = _scrollViewTarget.panel.baseClipRegion;
		}
		if (_widgetHeader != null) {
			_posHeaderDefault = _widgetHeader.gameObject.transform.localPosition;
		}
		if (_widgetFooter != null) {
			_posFooterDefault = _widgetFooter.gameObject.transform.localPosition;
		}
		_viewStatus = _initViewStatus;
		if (_viewStatus == ViewStatusTypes.Show) {
			_lastFrameHideProgress = _hideProgress = 0.0f;
		} else {
			_lastFrameHideProgress = _hideProgress = 1.0f;
		}
		UpdateView(_hideProgress);
	}
	
	void Update() {
		// Momentum picks the status while the view moves. At zero momentum the last status stays,
		// including one set through OnViewStatusShow or OnViewStatusHide.
		if (_scrollViewTarget.currentMomentum.y < 0) {
			_viewStatus = ViewStatusTypes.Show;
		} else if (0 < _scrollViewTarget.currentMomentum.y) {
			_viewStatus = ViewStatusTypes.Hide;
		}
		// With _duration 0.15 the progress changes by 6.67 per second, so a full transition takes
		// 0.15 s, about 0.11 per frame at 60 fps.
		float incrementRate = (1.0f / _duration) * (_viewStatus == ViewStatusTypes.Hide ? 1 : -1);
		_hideProgress = Mathf.Clamp01(_hideProgress + incrementRate * Time.deltaTime);
		if (_lastFrameHideProgress != _hideProgress) {
			UpdateView(_hideProgress);
		}
		_lastFrameScrollViewPositionY = _scrollViewTarget.transform.localPosition.y;
		_lastFrameHideProgress = _hideProgress;
	}
	
	void UpdateView(float hideProgress) {
		if (_widgetHeader != null) {
			Vector3 localPos = _posHeaderDefault;
			localPos.y += ((float)_widgetHeader.height * hideProgress);
			_widgetHeader.gameObject.transform.localPosition = localPos;
		}
		if (_widgetFooter != null) {
			Vector3 localPos = _posFooterDefault;
			localPos.y += -((float)_widgetFooter.height * hideProgress);
			_widgetFooter.gameObject.transform.localPosition = localPos;
		}
		Vector3 localPosParent = _posParentDefault;
		// Moves the parent's y toward zero: a default y of -50 at progress 0.5 gives -25. The
		// default is read from the scroll view's parent but written to this object's parent, and
		// the two are the same transform when the scroll view sits on this object.
		localPosParent.y += (-_posParentDefault.y) * hideProgress;
		gameObject.transform.parent.localPosition = localPosParent;
		Vector4 region = _regionScrollPanelDefault;
		// w is the clip region height, stretched toward C.kSC_HEIGHT.
		region.w += (C.kSC_HEIGHT - region.w) * hideProgress;
		_scrollViewTarget.panel.baseClipRegion = region;
	}
	
	public void OnViewStatusShow() {
		_viewStatus = ViewStatusTypes.Show;
	}
	public void OnViewStatusHide() {
		_viewStatus = ViewStatusTypes.Hide;
	}
}
