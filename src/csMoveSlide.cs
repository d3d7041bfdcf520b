/*
 * Drags the object opposite to the mouse while the left button is held. In debug mode it also
 * draws two buttons that shift the object along z.
 */
using UnityEngine;

public class csMoveSlide : MonoBehaviour {

	[SerializeField] private float moveAmount = 30.0f;
	private Vector2 startPos = Vector2.zero;

	void Update () {
		float x = 0.0f;
		float y = 0.0f;
		if( Input.GetMouseButtonDown(0) ){
			// メソッドの説明：http://unity3d.com/support/documentation/ScriptReference/Input.GetMouseButtonDown.html
			startPos = Input.mousePosition;
		}
		else if( Input.GetMouseButton(0) ) {
			// startPos is reset after every move frame, so each frame uses only that frame's mouse
			// change: a 10 px drag to the right, with moveAmount 30 and deltaTime 0.02, moves x by
			// -6.
			x = -( Input.mousePosition.x - startPos.x ) * moveAmount * Time.deltaTime ;
			y = -( Input.mousePosition.y - startPos.y ) * moveAmount * Time.deltaTime ;
			startPos = Input.mousePosition;
		}
		else if( Input.GetMouseButtonUp(0) ) {
			startPos = Vector2.zero;
		}

		Vector3 iPos = gameObject.transform.localPosition;
		iPos.x += x;
		iPos.y += y;
		gameObject.transform.localPosition = iPos;
	}

	void OnGUI(){
		
		if (C.isDEBUGMODE) {
			
			float x, y, width, height;
			float screenW = Screen.width;
			float screenH = Screen.height;
			
			width = 140f;
			height = 120f;
			x = 0f;
			// The two buttons sit side by side, two button heights above the bottom edge.
			y = screenH - height - height;
			
			if( GUI.Button( new Rect( x, y, width, height ), "zoom" ) ){
				iTweenManager.MoveAddZ( 0.1f , 0.2f , gameObject , "linear" );
			}
			
			x += width;
			if( GUI.Button( new Rect( x, y, width, height ), "out" ) ){
				iTweenManager.MoveAddZ( -0.1f , 0.2f , gameObject , "linear" );
			}
			
		}
		
	}
}
