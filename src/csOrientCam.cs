/*
 * Moves this object along local Z when the screen orientation changes, using focal lengths derived
 * from the camera's field of view. Awake records the landscape Z and subscribes to the static
 * orientation event, and the first Update applies the current orientation once. OnDestroy
 * unsubscribes so the static event keeps no reference to this instance.
 */
using UnityEngine;

public class csOrientCam : MonoBehaviour
{
	[SerializeField] Camera _cam;
	
	bool isFirstUpdate = true;
	float landscapeZ;
	public float aaaa = 1.0f;
	
	private void Awake()
	{
		landscapeZ = transform.localPosition.z;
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
		float defaultAperture = 2304.0f;
		float landScapeF = focalLength(_cam.fieldOfView, defaultAperture, false);
		float portraitF = focalLength(_cam.fieldOfView, defaultAperture, true);
		
		if (csOrientChekcer.IsPortrait)
		{
			// Portrait Z is the difference between the two focal lengths, scaled by 0.944574. With
			// fov 60 on a 1080×1920 screen, F ≈ 1995; the ratio 1.778 gives 3547 and the portrait
			// ratio of about 0.667 gives 1330, so Z ≈ -(2217 × 0.944574) ≈ -2094.
			csAssistFunc.LocalTransformSetZ(transform, -((landScapeF-portraitF)*0.944574f));
		}
		else
		{
			csAssistFunc.LocalTransformSetZ(transform, landscapeZ);
		}
	}
	
	private float focalLength(float fov, float aperture, bool isAspect)
	{
		float fovRad = (fov/2.0f) * Mathf.Deg2Rad;
		float F = 0.5f / (Mathf.Tan(fovRad) / aperture);
		
		float aspect = 0.0f;
		if (isAspect)
		{
			if (!csOrientChekcer.IsPortrait)
			{
				if (csOrientChekcer.isNarrowView())
				{
					aspect = csOrientChekcer.SCHeight / ((csOrientChekcer.SCHeight / 2.0f) * 3);
					
					aspect = (csOrientChekcer.SCHeight / (csOrientChekcer.SCWidth));
					
					aspect = C.MAINCAMERA().orthographicSize;
					Debug.Log(aspect);
					
					aspect = aaaa;
				}
				else
				{
					aspect = csOrientChekcer.SCHeight / csOrientChekcer.SCWidth;
				}
			}
			else
			{
				if (csOrientChekcer.isNarrowView())
				{
					aspect = csOrientChekcer.SCWidth / ((csOrientChekcer.SCWidth / 2.0f) * 3);
				}
				else
				{
					aspect = 0.6666f;
				}
			}
		}
		else
		{
			aspect = csOrientChekcer.SCHeight / csOrientChekcer.SCWidth;
		}
		
		F *= aspect;

		return F;
	}
}
