/*
 * Shows one action thumbnail that zooms in and fades in, then bobs up and down for as long as it
 * lives. createInstanceFromPrefab loads the prefab under a parent and calls Init at once, so the
 * info is in place before Unity calls Start, which needs it for the image path and the entry
 * delay. Start then runs two independent tweens that call back into this object by method name.
 */
using UnityEngine;

public class csDoubtPartActionItem : MonoBehaviour {

	[SerializeField]	UITexture			_texture;	
	[SerializeField]	GameObject			_objScaleAnimation;				
	[SerializeField]	GameObject			_objUpDownAnimation;
	
	csDoubtPartActionInfo				_currentActionInfo;
	
	public static csDoubtPartActionItem createInstanceFromPrefab(GameObject parent, csDoubtPartActionInfo info)
	{
		csDoubtPartActionItem	instance = csAssistFunc.LoadTargetProjectPrefab<csDoubtPartActionItem>(parent,"DoubtPart","DoubtPartActionItem");
		instance.Init(info);
		return instance;
	}
	
	void Init(csDoubtPartActionInfo info)
	{
		_currentActionInfo = info;
	}
	
	// Use this for initialization
	void Start () {
		_texture.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _currentActionInfo.Image);
		_texture.MakePixelPerfect();
		
		ScaleAnimation();
		UpDownAnimation();
	}	
	
	void ScaleAnimation()
	{
		// Hidden until the first scale update, so the item stays invisible through the info's
		// Delay.
		_texture.alpha = 0;
			
		iTweenManager.PlayWithHashTable(0,1,0.2f,_currentActionInfo.Delay,
			"evScaleAnimationUpdate",iTween.EaseType.easeOutCubic.ToString(),iTween.LoopType.none,
			this.gameObject,"evScaleAnimationEnd",this.gameObject);
	}
	
	void evScaleAnimationUpdate(float v)
	{
		// Scale runs from 2 down to 1 as v goes 0 to 1: at v=0.5 it is 1.5, so the item shrinks
		// into place while fading in.
		float s = 1 + (1 - v);
		_objScaleAnimation.transform.localScale = new Vector3(s,s,1.0f);
		
		_texture.alpha = v;
	}
	
	void evScaleAnimationEnd()
	{
	}
	
			
	void UpDownAnimation()
	{
		// Random.Range with ints returns 0 to 9, so each item's cycle is 1.1 to 2.0 seconds and
		// items bob out of step with each other.
		iTweenManager.PlayWithHashTable(0,1,1.1f + Random.Range(0,10) * 0.1f,0,
			"evUpDownAnimationUpdate",iTween.EaseType.easeInOutCubic.ToString(),iTween.LoopType.pingPong,
			this.gameObject,"evUpDownAnimationEnd",this.gameObject);
	}
	
	void evUpDownAnimationUpdate(float v)
	{
		Vector3 p = _objUpDownAnimation.transform.localPosition;
			
		// Maps v from 0..1 to y from -5..+5 and keeps x and z, so the ping-pong loop swings the
		// item 5 units each way.
		p.y = 10 * v - 5;
		
		_objUpDownAnimation.transform.localPosition = p;
	}	
	
	void evUpDownAnimationEnd()
	{
	}	
	
	
}
