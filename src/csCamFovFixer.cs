/*
 * Keeps the camera's field of view matched to the screen's width-to-height ratio in narrow
 * landscape views. It is driven by csOrientChekcer's orientation event and also applied once on
 * the first Update.
 */
using UnityEngine;

public class csCamFovFixer : MonoBehaviour
{
	private const float TATIO_FOV_ADJUSTER_A = 8.4f;
	private const float TATIO_BASE_FOV = 90f;

	private Camera _cam;

	private void Awake ()
	{
		_cam = gameObject.GetComponent<Camera> ();
		csOrientChekcer.evUpdateOrient += evUpdateOrient;
	}

	private bool isFirstUpdate = true;
	
	private void Update ()
	{
		if (isFirstUpdate) {
			isFirstUpdate = false;
			evUpdateOrient (csOrientChekcer.IsPortrait);
		}
	}

	/// <summary>
	/// 後片付け
	/// </summary>
	private void OnDestroy ()
	{
		// The event is static, so unsubscribing stops it from calling into a destroyed component.
		csOrientChekcer.evUpdateOrient -= evUpdateOrient;
	}

	/// <summary>
	/// 縦横更新処理
	/// </summary>
	/// <param name="isPortrait">縦フラグ</param>
	private void evUpdateOrient (bool isPortrait)
	{
		// Portrait leaves the field of view unchanged.
		if (isPortrait) {
			
		}
		else {
			//横の場合は、スマホ機種依存で画面の縦横比が少し変わるとそれにより見栄えが崩れるのを防止する
			//9:16をベースにしてFOV調整
			if(csOrientChekcer.isNarrowView()){
				float SC_W = csOrientChekcer.SCWidth;
				float SC_H = csOrientChekcer.SCHeight;
				
				// The result is FOV = 90 + 8.4 × (1.775 − W/H) / 0.2398648. A ratio of 1.775 gives
				// 90, 2.0 gives about 82.1, and 1.5 gives about 99.6.
				float SC_WH = SC_W/SC_H;// X/Y
				float targetWH = 1.775f;//16:9
				float diffWH = targetWH - SC_WH;
				float RATE = diffWH / 0.2398648f;//iPhone5xの時に0になるように。それが基準
				_cam.fieldOfView = RATE * TATIO_FOV_ADJUSTER_A + TATIO_BASE_FOV;
			}
		}
	}
}
