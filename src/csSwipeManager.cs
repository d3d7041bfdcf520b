/*
 * Turns a single touch into swipe or drag events, polled every Update. A touch that moves
 * swipeRadius within swipeFixedTime of its start fires one swipe event by direction, then nothing
 * more until release. A touch held longer fires evDragDown every frame and evDragUp once after
 * release. A quick tap that moves less than the radius fires neither.
 */
using UnityEngine;

public class csSwipeManager : MonoBehaviour
{
	public delegate void OnDrag();
	public delegate void OnSwipe();
	
	public event OnDrag				evDragDown;
	public event OnDrag				evDragUp;
	public event OnSwipe			evSwipeRight;
	public event OnSwipe			evSwipeUp;
	public event OnSwipe			evSwipeLeft;
	public event OnSwipe			evSwipeDown;
	
	float touchBeganTime;
	Vector2 swipeBeganPosition;
	Vector2 swipeMovedPosition;
	bool isSwiped;
	bool isTouchDown;
	
	public float swipeFixedTime = 0.2f;
	public float swipeRadius = 25f;
	
	void OnDestroy()
	{
		evDragDown = null;
		evDragUp = null;
		evSwipeLeft = null;
		evSwipeUp = null;
		evSwipeRight = null;
		evSwipeDown = null;
	}
	
	void Update()
	{
		bool isPrevTouchDown = false;
		// 단말기의 경우
		if (Input.touchCount == 1)
		{
			Touch t = Input.touches[0];
			
			if (t.phase == TouchPhase.Began)
			{
				isTouchDown = true;
				touchBeganTime = Time.time;
				swipeBeganPosition = Input.mousePosition;
				swipeMovedPosition = Input.mousePosition;
			}
			
			if (t.phase == TouchPhase.Moved)
			{
				isTouchDown = true;
				swipeMovedPosition = Input.mousePosition;
			}
		}
		else
		{
			// Any touch count other than one counts as a release: positions reset, the swipe lock
			// clears and the previous down state is kept for evDragUp.
			swipeBeganPosition = Vector2.zero;
			swipeMovedPosition = Vector2.zero;
			
			isSwiped = false;
			isPrevTouchDown = isTouchDown;
			isTouchDown = false;
		}
		
		if (!isSwiped)
		{
			float t = Time.time - touchBeganTime;
			
			if (swipeFixedTime < t)
			{
				if (isTouchDown)
				{
					if (evDragDown != null) evDragDown();
				}
				else if (isPrevTouchDown)
				{
					if (evDragUp != null) evDragUp();
				}
			}
			else
			{
				float dst = Vector2.Distance(swipeBeganPosition, swipeMovedPosition);
				
				if (swipeRadius <= dst)
				{
					float angl = Mathf.Atan2(swipeMovedPosition.y - swipeBeganPosition.y, swipeMovedPosition.x - swipeBeganPosition.x);
					
					if (angl < 0)
					{
						angl = angl + 2.0f * Mathf.PI;
					}
					
					float angle = angl * 180.0f / Mathf.PI;
					
					// Atan2 is mapped to 0 to 360 degrees, counterclockwise from right. Example: a
					// move of (10, 30) is 31.6 long, past the default radius of 25, at about 71.6
					// degrees, so evSwipeUp fires.
					if (45 <= angle && angle < 135)
					{
						if (evSwipeUp != null) evSwipeUp();
					}
					else if (135 <= angle && angle < 225)
					{
						if (evSwipeLeft != null) evSwipeLeft();
					}
					else if (225 <= angle && angle < 315)
					{
						if (evSwipeDown != null) evSwipeDown();
					}
					else
					{
						if (evSwipeRight != null) evSwipeRight();
					}
				
					isSwiped = true;
				}
			}
		}
	}
}
