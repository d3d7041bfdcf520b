/*
 * Eases its object's local position toward a target every frame. The target is the base position,
 * or the first touch's UI position while that touch is held inside touchArea. Any phase other than
 * Ended or Canceled counts as held. evTouchFollowInRect gets the touch position while inside the
 * area; otherwise evTouchFollowTouchUp gets the base position.
 */
using UnityEngine;

public class csTouchFollow : MonoBehaviour {
	public delegate void TouchFollowAction(Vector2 position);
	public event TouchFollowAction evTouchFollowInRect;
	public event TouchFollowAction evTouchFollowTouchUp;
	public bool isUpdateBasePosition = false;
	public Rect touchArea;
	public bool touchEnable = true;
	private Vector2 _touchDownPos = Vector2.zero;
	private Vector2 _startPos;
	private Vector2 _basePos;

	public Vector2 BasePos {
		get { return _basePos; }
		set { _basePos = value; }
	}

	void Start() {
		// The start position is kept for ResetBasePosition.
		_startPos = _basePos = this.gameObject.transform.localPosition;
	}

	void Update () {
		Vector3 touchPosition = Vector3.zero;
		bool isTouchDown = false;
		bool isTouchUp = false;

		if (Input.touches.Length > 0) {
			Touch touch = Input.touches [0];
			touchPosition = touch.position;
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				isTouchUp = true;
			} else {
				isTouchDown = true;
			}
		}

		Vector2 pos = _basePos;
		// Each frame closes 10 % of the gap to the base, or 16 % toward a touch, so the speed
		// depends on the frame rate.
		float lerp = 0.1f;
		if(isTouchDown && touchEnable) {
			touchPosition = Camera.main.ScreenToWorldPoint(touchPosition);
			_touchDownPos = new Vector2(touchPosition.x * (C.kSC_HEIGHT * 0.5f), touchPosition.y * (C.kSC_HEIGHT * 0.5f));
			// When set, the object and its base snap to the touch every held frame, so on release
			// it stays where the finger left it.
			if(isUpdateBasePosition) {
				_basePos = _touchDownPos;
				this.gameObject.transform.localPosition = _touchDownPos;
			}
			bool isInBoundsRect = touchArea.Contains(_touchDownPos);
			if(isInBoundsRect) {
				pos = _touchDownPos;
	            lerp = 0.16f;
	            if (evTouchFollowInRect != null) {
	                evTouchFollowInRect(pos);
	            }
			} else {
				if(evTouchFollowTouchUp != null) {
					evTouchFollowTouchUp(pos);
				}
			}
        } else {
            // Fires on every frame without a touch, not only on the frame of release.
            if (evTouchFollowTouchUp != null) {
                evTouchFollowTouchUp(pos);
            }
        }

		// pos is a Vector2, so z is lerped toward 0.
		this.gameObject.transform.localPosition = Vector3.Lerp(this.gameObject.transform.localPosition, pos, lerp);
	}

	void OnDestroy () {
		evTouchFollowInRect = null;
		evTouchFollowTouchUp = null;
	}

	/// <summary>
	/// Returns the base and the object to where they were in Start.
	/// </summary>
	public void ResetBasePosition() {
		_basePos = _startPos;
		this.gameObject.transform.localPosition = _basePos;
	}
}
