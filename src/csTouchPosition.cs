/*
 * Turns the first touch into a UI-scaled position relative to this object and raises down, move or
 * up events with it; TouchPosition keeps the last value. Stationary touches raise nothing and
 * leave TouchPosition unchanged.
 */
using UnityEngine;

public class csTouchPosition : MonoBehaviour {
	public delegate void TouchPositionAction(Vector2 position);
	public event TouchPositionAction evTouchDown;
	public event TouchPositionAction evTouchMove;
	public event TouchPositionAction evTouchUp;
	private Vector2 _touchPosition = Vector2.zero;

	public Vector2 TouchPosition {
		get { return _touchPosition; }
	}

	void OnDestroy () {
		evTouchUp = null;
		evTouchMove = null;
		evTouchDown = null;
    }

	void Update () {
		Vector3 touchPosition = Vector3.zero;
		bool isTouchDown = false;
		bool isTouchMove = false;
		bool isTouchUp = false;

		if (Input.touches.Length > 0) {
			Touch touch = Input.touches [0];
			touchPosition = touch.position;
			if (touch.phase == TouchPhase.Began) {
				isTouchDown = true;
			} else if (touch.phase == TouchPhase.Moved) {
				isTouchMove = true;
			}
			if (touch.phase == TouchPhase.Ended || touch.phase == TouchPhase.Canceled) {
				isTouchUp = true;
			}
		}
		
		if(isTouchDown || isTouchMove || isTouchUp) {
			touchPosition = Camera.main.ScreenToWorldPoint(touchPosition);
			// Subtracting the object's world position before scaling makes the result relative to
			// this object.
			touchPosition -= this.gameObject.transform.position;
			_touchPosition = new Vector2(touchPosition.x * (C.kSC_HEIGHT * 0.5f), touchPosition.y * (C.kSC_HEIGHT * 0.5f));
	        // At most one event fires per frame, checked in the order down, move, up.
	        if (isTouchDown) {
	            if (evTouchDown != null) {
	                evTouchDown(_touchPosition);
	            }
	        } else if (isTouchMove) {
	            if (evTouchMove != null) {
	                evTouchMove(_touchPosition);
	            }
	        } else if (isTouchUp) {
	            if (evTouchUp != null) {
	                evTouchUp(_touchPosition);
	            }
	        }
		}
	}
}
