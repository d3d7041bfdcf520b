/*
 * While enabled, this object is registered as NGUI's fall-through receiver and times how long each
 * press lasts. On release it checks for a short, nearly vertical downward swipe, and when it finds
 * one it sends OnHistory to its own GameObject.
 */
using UnityEngine;

public class csNGUIFallThroughCatcher : MonoBehaviour {
	private float playTime = 0.0f;
	private bool isPress = false;
	private Vector2 startPos;
	private Vector2 endPos;
	private float endTime;
	
	void OnEnable() {
		UICamera.fallThrough = gameObject;
	}
	
	void OnDisable() {
		UICamera.fallThrough = null;
	}
	void OnHover (bool isOver) {
	}
	
	void Update () {
		if(isPress) {
			playTime += Time.deltaTime;
		}
	}
	
	void OnPress (bool pressed) {
		if (pressed) {
			isPress = true;
			startPos = UICamera.currentTouch.pos;
			playTime = 0.0f;
		}
		if (!pressed && isPress) {
			isPress = false;
			endPos = UICamera.currentTouch.pos;
			endTime = playTime;
			// For example, a press at (100,300) released at (110,200) within 0.8 s qualifies. The
			// x drift is 10, under 20, and y drops 100, over 50.
			if (startPos.x < endPos.x + 20 && startPos.x > endPos.x - 20 && startPos.y > endPos.y + 50 && endTime < 1.0f) {
				gameObject.SendMessage ("OnHistory");
			}
		}
	}
	
	void OnClick () {
	}
	
	void OnDoubleClick () {
	}
	
	void OnSelect (bool selected) {
	}
	
	void OnDrag (Vector2 delta) {
	}
	
	void OnDrop (GameObject go) {
	}
	
	void OnInput (string text) {
	}
	
	void OnSubmit () {
	}
	
	void OnScroll (float delta) {
	}
}
