/*
 * Each frame, moves this UI widget to the camera's x and y and resizes it from its z distance to
 * the camera, so it keeps covering the view.
 */
using UnityEngine;

///////////////////////////////////////////////////////////////////
//方  法：csCameraFitUpdater
//目  的：カメラの画角にUIを合わせ続けてくれるやつ
//备忘录：
///////////////////////////////////////////////////////////////////
public class csCameraFitUpdater : MonoBehaviour
{
	[SerializeField] private UIWidget _widget;
	[SerializeField] private Camera _camera;
	private float _fovRad;
	
	private void Awake()
	{
		if(_widget == null){
			_widget = gameObject.GetComponent<UIWidget>();
		}
		// Converted only once, so later fieldOfView changes are not picked up.
		_fovRad = _camera.fieldOfView * Mathf.PI / 180;
	}
	
	private void Update()
	{
		if(_widget != null && _camera != null){
			Vector3 uiPos = gameObject.transform.localPosition;
			uiPos.x = _camera.transform.localPosition.x;
			uiPos.y = _camera.transform.localPosition.y;
			gameObject.transform.localPosition = uiPos;
		
			float camZ = _camera.transform.localPosition.z - uiPos.z;
			// With camZ = -100 and a 60° field of view, sin ≈ 0.866. Width = 100·0.866·2·2 + 5 ≈
			// 351 and height ≈ 178, where the 5 adds a margin.
			float w = Mathf.Abs(camZ * Mathf.Sin(_fovRad) * 2) * 2 + 5;
			float h = Mathf.Abs(camZ * Mathf.Sin(_fovRad) * 1) * 2 + 5;
			
			_widget.width = (int)w;
			_widget.height = (int)h;
		}
	}
}
