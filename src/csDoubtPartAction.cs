/*
 * Runs a touch-drag step. PlayDoubtPartAction spawns items from the stage's action list and
 * enables touch after the longest item delay. On the first run, touch waits for a tutorial popup
 * instead. Drag callbacks from csTouchFollow start the lightning particles. When the finger moves
 * farther than doubtRadius from where the drag began, OnDoubt fires. OnDoubt fades in the glass,
 * shatters the glass and sprite rigidbodies with explosion forces, and raises the finish event.
 * Reset hides everything again and re-arms OnDoubt.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csDoubtPartAction : MonoBehaviour 
{

	public delegate void DoubtPartAction();
	public event DoubtPartAction evDoubtPartActionFinish;

	[SerializeField] UIWidget _widgetImages;
	[SerializeField] UIWidget _widgetTutorial;
	[SerializeField] csTouchFollow _touchFollow;
	[SerializeField] ParticleSystem _particleLightning;
	[SerializeField] Light _lightGlass;
	[SerializeField] csColorUpdater _colorGlass;

	[SerializeField] GameObject _objGlassbreak;
	[SerializeField] GameObject _objGlassParentLU;
	[SerializeField] GameObject _objGlassParentRU;
	[SerializeField] GameObject _objGlassParentLD;
	[SerializeField] GameObject _objGlassParentRD;
	[SerializeField] GameObject _objSpriteParent;
	[SerializeField] GameObject _objExplotionTarget;

	/// <summary>
	/// Added to the glassbreak x scale on a doubt, and also the peak glass alpha reached by the
	/// fade.
	/// </summary>
	const float kVALUE_GLASS_THICKNESS = 0.6f;
	/// <summary>
	/// Offset of each glass quadrant's explosion point from the target.
	/// </summary>
	const float kVALUE_GLASS_EXPLOSIONDISTANCE = 4f;

	/// <summary>
	/// True while a drag is in progress, so the particles start once per drag and stop on touch up.
	/// </summary>
	bool isFollow = false;
	bool isDoubted = false;
	public float explosionPower = 505f;
	public Vector3 explosionPosition = Vector3.zero;
	public float explosionRadius = 11f;

	public float doubtRadius = 300f;

	/// <summary>
	/// Zero means no drag start has been recorded yet.
	/// </summary>
	Vector2 doubtPosition = Vector2.zero;

	void Start()
	{
		_touchFollow.evTouchFollowInRect += evTouchFollowInRect;
		_touchFollow.evTouchFollowTouchUp += evTouchFollowTouchUp;
	}

	void OnDestroy()
	{
		evDoubtPartActionFinish = null;
	}

	public void Reset()
	{
		_widgetImages.gameObject.SetActive(false);
		_widgetImages.alpha = 0f;

		_widgetTutorial.gameObject.SetActive(false);
		_widgetTutorial.alpha = 0f;

		_particleLightning.Stop(true);

		_colorGlass.updateAlpha(0f);
		_colorGlass.gameObject.SetActive(false);

		_touchFollow.touchEnable = false;
		// Clearing this flag re-arms OnDoubt for the next round.
		isDoubted = false;
	}

	public void PlayDoubtPartAction(string sceStageId)
	{
		_widgetImages.gameObject.SetActive(true);
		_widgetImages.alpha = 1f;

		_colorGlass.updateAlpha(0f);

		_touchFollow.touchEnable = true;

		float actionDelayMax = 0f;
		List<csDoubtPartActionInfo> actionList = C.GM().StrMgr.DoubtAction.GetDoubtActionList(sceStageId);
		foreach(csDoubtPartActionInfo actionInfo in actionList)
		{
			var doubtPartActionItem = csDoubtPartActionItem.createInstanceFromPrefab(_widgetImages.gameObject, actionInfo);
			
			doubtPartActionItem.transform.localPosition = new Vector3(actionInfo.XPos, actionInfo.YPos, 0f);

			// Tracks the longest item delay, so touch waits until the last item has appeared.
			actionDelayMax = Mathf.Max(actionDelayMax, actionInfo.Delay);
		}

		// With no delays, touch is enabled at once, but the tutorial widget stays hidden in this
		// branch.
		if(0f < actionDelayMax)	//각 액션이 끝나는 시간 + 0.5초 후에
		{
			_touchFollow.touchEnable = false;

			StartCoroutine(DelayToEnable(actionDelayMax + 0.5f));
		}
		else
		{
			_touchFollow.touchEnable = true;
		}
	}

	IEnumerator DelayToEnable(float wait)
	{
		yield return new WaitForSeconds(wait);

		// A first run is detected by the absent preference key. The key is written right away, so
		// the popup appears only once, and touch is enabled only when the popup raises its event.
		bool isFirst = false == PlayerPrefs.HasKey("kuserkeythiefdoubtaction");
		if(isFirst)
		{
			csDoubtPartActionTutorialPopup p = csDoubtPartActionTutorialPopup.showPopup();
			p.evDoubtPartActionTutorialPopup += delegate(csDoubtPartActionTutorialPopup popup) 
			{
				_touchFollow.touchEnable = true;
				
				_widgetTutorial.gameObject.SetActive(true);
				_widgetTutorial.alpha = 1f;
			};
			PlayerPrefs.SetString("kuserkeythiefdoubtaction", "kuserkeythiefdoubtaction");
		}
		else
		{
			_touchFollow.touchEnable = true;
			
			_widgetTutorial.gameObject.SetActive(true);
			_widgetTutorial.alpha = 1f;
		}

		yield break;
	}

	//의심 파편 암전
	public void OnDoubt()
	{
		// The guard makes the doubt a one-shot until Reset clears the flag.
		if(isDoubted)
		{
			return;
		}

		isDoubted = true;

		_particleLightning.Stop(true);
		_touchFollow.touchEnable = false;

		DoubtAnimation();
		
		Vector3 scale = _objGlassbreak.transform.localScale;
		scale.x += kVALUE_GLASS_THICKNESS;
		_objGlassbreak.transform.localScale = scale;
		
		// The sprite pieces explode from this object's position plus the offset, at triple power
		// (505 * 3 = 1515 with the default value).
		Vector3 position = gameObject.transform.position + explosionPosition;
		
		Rigidbody[] rigidbodies01 = _objSpriteParent.GetComponentsInChildren<Rigidbody>();
		foreach(Rigidbody rigidbody in rigidbodies01)
		{
			rigidbody.AddExplosionForce(explosionPower * 3, position, explosionRadius);
		}
		
		position = _objExplotionTarget.transform.position + explosionPosition;
		
		Rigidbody[] rigidbodies = _objGlassParentLU.GetComponentsInChildren<Rigidbody>();
		// Each quadrant explodes from a point offset diagonally from the target, for example +4 x,
		// -4 y, -2 z here, so its pieces are pushed away from that point.
		Vector3 delta = position + new Vector3(kVALUE_GLASS_EXPLOSIONDISTANCE, -kVALUE_GLASS_EXPLOSIONDISTANCE, -2f);
		foreach(Rigidbody rigidbody in rigidbodies)
		{
			rigidbody.AddExplosionForce(explosionPower, delta, explosionRadius);
		}
		
		rigidbodies = _objGlassParentRU.GetComponentsInChildren<Rigidbody>();
		delta = position + new Vector3(-kVALUE_GLASS_EXPLOSIONDISTANCE, -kVALUE_GLASS_EXPLOSIONDISTANCE, -2f);
		foreach(Rigidbody rigidbody in rigidbodies)
		{
			rigidbody.AddExplosionForce(explosionPower, delta, explosionRadius);
		}
		
		rigidbodies = _objGlassParentLD.GetComponentsInChildren<Rigidbody>();
		delta = position + new Vector3(kVALUE_GLASS_EXPLOSIONDISTANCE, kVALUE_GLASS_EXPLOSIONDISTANCE, 2f);
		foreach(Rigidbody rigidbody in rigidbodies)
		{
			rigidbody.AddExplosionForce(explosionPower, delta, explosionRadius);
		}
		
		rigidbodies = _objGlassParentRD.GetComponentsInChildren<Rigidbody>();
		delta = position + new Vector3(-kVALUE_GLASS_EXPLOSIONDISTANCE, kVALUE_GLASS_EXPLOSIONDISTANCE, 2f);
		foreach(Rigidbody rigidbody in rigidbodies)
		{
			rigidbody.AddExplosionForce(explosionPower, delta, explosionRadius);
		}

		// The finish event is raised at once, before the 0.3 second fade has completed.
		if(evDoubtPartActionFinish != null)
		{
			evDoubtPartActionFinish();
		}
	}

	void DoubtAnimation()
	{
		_colorGlass.gameObject.SetActive(true);

		// Tweens a value from 0 to 1 over 0.3 seconds with easeOutQuad. It passes the update and
		// end callbacks by their method names as strings.
		iTweenManager.PlayWithHashTable(0f, 1f, 0.3f, 0f, 
		                                "evDoubtAnimationUpdate",
		                                iTween.EaseType.easeOutQuad.ToString(),
		                                iTween.LoopType.none,
		                                gameObject, 
		                                "evDoubtAnimationEnd", gameObject);
	}
	void evDoubtAnimationUpdate(float v)
	{
		// At v = 0.5, the tutorial alpha is 0.5, the light intensity is 4 and the glass alpha is
		// 0.3.
		float alpha = 1f - v;
		_widgetTutorial.alpha = alpha;

		_lightGlass.intensity = 8f * v;

		_colorGlass.updateAlpha(kVALUE_GLASS_THICKNESS * v);
	}
	void evDoubtAnimationEnd()
	{
		_widgetTutorial.gameObject.SetActive(false);
	}

	void evTouchFollowInRect(Vector2 position)
	{
		if(false == isFollow)
		{
			_particleLightning.Play(true);
		}
		isFollow = true;
		
		// The first position reported in a drag becomes its origin. A touch exactly at (0,0)
		// counts as unset and is replaced on the next call.
		if(doubtPosition.Equals(Vector2.zero))
		{
			doubtPosition = position;
		}
		// For example, starting at (100,100) and moving to (400,200) gives a distance of about
		// 316, which exceeds the default 300 and triggers the doubt.
		if(doubtRadius < Vector2.Distance(doubtPosition, position))
		{
			OnDoubt();
		}
	}

	void evTouchFollowTouchUp(Vector2 position)
	{
		if(isFollow)
		{
			_particleLightning.Stop(true);
		}
		isFollow = false;
		
		// Clearing the origin makes the next drag measure from its own start.
		doubtPosition = Vector2.zero;
	}
}
