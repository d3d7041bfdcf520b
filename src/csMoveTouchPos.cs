/*
 * On each left click, moves the object to the click converted to centred coordinates, keeping its
 * own z.
 */
using UnityEngine;

public class csMoveTouchPos : MonoBehaviour {

	[SerializeField] private Camera _touchTarget ;

	void Awake () {
		if( _touchTarget == null ){
			_touchTarget = Camera.main;
		}
	}

	void Update () {
		if( Input.GetMouseButtonDown(0) ){
			Vector3 iPos = Input.mousePosition;
			
			float aspect = (float)_touchTarget.pixelWidth / _touchTarget.pixelHeight;
			if( aspect < 0 ){ aspect *= -1; }
			float z = base.gameObject.transform.position.z;
			
			// For a full-screen 1920x1080 camera, a click at (1920, 540) gives 960 here, 0.5 in
			// viewport space, 1 after doubling, then about 1.78 after scaling by aspect.
			iPos.x -= _touchTarget.pixelWidth / 2;
			iPos.y -= _touchTarget.pixelHeight / 2;
			iPos = _touchTarget.ScreenToViewportPoint( iPos );
			iPos.x *= 2;
			iPos.y *= 2;
			
			if( _touchTarget.pixelWidth > _touchTarget.pixelHeight ){
				iPos.x *= aspect;
			}else if( _touchTarget.pixelHeight > _touchTarget.pixelWidth ){
				iPos.y *= aspect;
			}
			iPos.z = z;
			
			base.gameObject.transform.position = iPos;
		}
	}

}
