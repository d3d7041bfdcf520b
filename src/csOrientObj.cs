/*
 * Shows or hides this object by screen orientation and can rescale it for portrait screens. It
 * subscribes to csOrientChekcer.evUpdateOrient in Awake and unsubscribes only in OnDestroy, so a
 * deactivated object still receives the event and can be switched back on. The first Update
 * applies the current orientation once.
 */
using UnityEngine;

public class csOrientObj : MonoBehaviour
{
	public enum OrientType {
		None,
		LandScape,
		Portrait
	}

	[SerializeField] bool isAutoResize;

	[SerializeField] Camera _camera;

	[SerializeField] private OrientType _activeType = OrientType.LandScape;

	public static float currentScale = 1.0f;

	bool isFirstUpdate = true;

	private void Awake()
	{
		if (!_camera)
		{
			_camera = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
		}
		
		csOrientChekcer.evUpdateOrient += evUpdateOrient;
	}
	
	private void Start()
	{
		
	}
	
	void Update()
	{
		if (isFirstUpdate)
		{
			isFirstUpdate = false;
			evUpdateOrient(csOrientChekcer.IsPortrait);
		}
	}
	
	void OnDestroy()
	{
		csOrientChekcer.evUpdateOrient -= evUpdateOrient;
	}
	
	void evUpdateOrient (bool isPortrait)
	{
		// OrientType.None leaves the active state alone.
		switch (_activeType)
		{
			case OrientType.Portrait:
				NGUITools.SetActive(gameObject, isPortrait);
				break;
			case OrientType.LandScape:
				NGUITools.SetActive(gameObject, !isPortrait);
				break;
		}
		
		if (isAutoResize) resize(isPortrait);
	}
	
	private void resize(bool isProtrait)
	{
		// Normal Default
		float scaleValue = 1.0f;

		if (isProtrait)
		{
			if(csOrientChekcer.isNarrowView())
			{
				// SCWidth / (SCWidth / 2 * 3) is 2/3 for any nonzero width, so this gives about
				// 0.7473. Landscape always uses 1.0.
				scaleValue = csOrientChekcer.SCWidth / ((csOrientChekcer.SCWidth / 2) * 3);
				scaleValue *= 1.12092f;
				csAssistFunc.ScaleformSetXAndY(transform, scaleValue, scaleValue);
			}
			else
			{
				scaleValue = 0.6666f;
				// Normal.
				csAssistFunc.ScaleformSetXAndY(gameObject.transform, scaleValue, scaleValue);
			}
			
		}
		else 
		{
			if(csOrientChekcer.isNarrowView())
			{
				csAssistFunc.ScaleformSetXAndY(transform, scaleValue, scaleValue);
			}
			else
			{
				// Normal.
				csAssistFunc.ScaleformSetXAndY(transform, scaleValue, scaleValue);
			}

		}
		// Static, so it holds the scale of whichever auto-resizing instance ran last.
		currentScale = scaleValue;
	}
}
