/*
 * Runs one selectable door: the caller's pointer hover grows it and builds up an open timer, a
 * hint can blink on it, and Open plays a two-stage opening. Stage one swings both doors to
 * _doorRotate1 while fading the shadow; its end callback starts stage two, which plays the right
 * or wrong sound, slides and swings the doors further, enlarges the result background, and
 * brightens the light for a good door or dims it for a bad one. IsGood and DoubtPartSound must be
 * set before Open, since both stages read them. ResetDoorRotate puts every animated value back so
 * the door can be played again.
 */
using UnityEngine;

public class csDoubtPartDoor : MonoBehaviour {

	[SerializeField]	float				_doorRotate1 = 50f;
	[SerializeField]	float				_doorRotate2 = 50f;
	[SerializeField]	float				_doorDistance = 0.46f;
	[SerializeField]	Light				_light;
	[SerializeField]	csColorUpdater		_colorBackgroundShadow;
	[SerializeField]	csColorUpdater		_colorBackgroundHintWhite;
	[SerializeField]	GameObject			_objLeftDoor;
	[SerializeField]	GameObject			_objRightDoor;
	[SerializeField]	GameObject			_objBGResult;
	[SerializeField]	GameObject			_objGoodBG;
	[SerializeField]	GameObject			_objBadBG;
	
	[SerializeField]	float				_scaleSize = 0.1f;
	[SerializeField]	float				_scaleSpeed = 1f;	
	
	/// <summary>
	/// Hit area checked by InRect, in the same space as the positions the caller passes.
	/// </summary>
	[SerializeField]	Rect		 		_doorArea;
	
	const float							kVALUE_RANGE = 8f;
	const float							kVALUE_INTENSITY = 4f;
	
	/// <summary>
	/// Hover grow amount in 0..1; it rises and falls gradually.
	/// </summary>
	float								_scaleProgress;	
	bool								_isSelecting;
	/// <summary>
	/// Seconds spent inside the area, capped at 1; it is reset to 0 the moment the pointer leaves.
	/// </summary>
	float								_openProgress;
	
	bool								_blinkEnable;
	float								_blinkProgress;
		
	csDoubtPartSound					_doubtPartSound;
	
	bool								_isGood;
	
	public Rect DoorArea
	{
		get	{ return _doorArea; }
	}		
	
	public bool IsSelected
	{
		get { return _isSelecting; }
	}
	
	public float OpenProgress
	{
		get { return _openProgress; }
	}
	
	public bool IsBlink
	{
		get { return _blinkEnable; }
	}
	
	public float BlinkProgress
	{
		get { return _blinkProgress; }
	}
	
	public csDoubtPartSound DoubtPartSound
	{
		set { _doubtPartSound = value; }
		get	{ return _doubtPartSound; }
	}
	
	public bool IsGood
	{
		set { _isGood = value; }
		get	{ return _isGood; }
	}	
	
	// Use this for initialization
	void Start () 
	{
		_colorBackgroundShadow.updateAlpha(1);		
		StopHintBlink();

		_isSelecting = false;
	}
	
	// Update is called once per frame
	void Update () {
		
		if(_blinkEnable){
			// One progress unit per second over a two-second cycle; subtracting 2 instead of
			// zeroing keeps the overshoot, so the cycle does not drift.
			_blinkProgress += 1.0f * Time.deltaTime;
			if(_blinkProgress > 2f) _blinkProgress += -2f;
			
			// Alpha dips from 1 at progress 0 to 0.4 at progress 1 and back: at 0.5 it is 1 - 0.6
			// * 0.5 = 0.7.
			float a = 1 - 0.6f * Mathf.Clamp01(1-Mathf.Abs(1-_blinkProgress));
			
			_colorBackgroundHintWhite.updateAlpha(a);
		}else{
			// Hint overlay is fully hidden whenever blinking is off.
			_colorBackgroundHintWhite.updateAlpha(0);			
		}
	}
	
	public void StopHintBlink()
	{
		_blinkProgress = 0;
		_blinkEnable = false;		
	}	
	
	public void StartHintBlink()
	{
		_blinkProgress = 0;
		_blinkEnable = true;
	}
	
	public void Open()
	{
		_objGoodBG.SetActive(_isGood);
		_objBadBG.SetActive(!_isGood);		
		
		iTweenManager.PlayWithHashTable(0,1,0.4f,0f,
			"evOpenUpdate",iTween.EaseType.easeOutCubic.ToString(),iTween.LoopType.none,
		
		this.gameObject,"evOpenEnd",this.gameObject);		
	}
			
	void evOpenUpdate(float v)
	{
		// Left and right doors turn by mirrored angles, 0 to _doorRotate1 degrees, while the
		// shadow fades from 1 to 0.
		float y = _doorRotate1 * v;
		_objLeftDoor.transform.localRotation = Quaternion.Euler(0, y ,0);
		_objRightDoor.transform.localRotation = Quaternion.Euler(0,-y,0);
		
		float vv = 1 - v;
		_colorBackgroundShadow.updateAlpha(vv);
	}
	
	void evOpenEnd()
	{
		// Chains stage two only after stage one ends, so the swing continues from where stage one
		// stopped.
		Open2();
	}
	
	void Open2()
	{
		_doubtPartSound.Play(_isGood ? csDoubtPartSound.SoundTypeKind.DoorCorrect : csDoubtPartSound.SoundTypeKind.DoorInCorrect,0.0f);
		
		iTweenManager.PlayWithHashTable(0,1,0.6f,0f,
			"evOpen2Update",iTween.EaseType.easeInSine.ToString(),iTween.LoopType.none,
		
		this.gameObject,"evOpen2End",this.gameObject);		
	}
	
	void evOpen2Update(float v)
	{
		// Doors slide outward from _doorDistance by up to 0.2, from 0.46 to 0.66 with the
		// defaults.
		float x = _doorDistance + 0.2f * v;
		_objLeftDoor.transform.localPosition = new Vector3(-x,0,0);
		_objRightDoor.transform.localPosition = new Vector3(x,0,0);		
		
		// Continues the swing from _doorRotate1 to _doorRotate1 + _doorRotate2, 50 to 100 degrees
		// with the defaults.
		float y = _doorRotate1 + _doorRotate2 * v;
		_objLeftDoor.transform.localRotation = Quaternion.Euler(0, y ,0);
		_objRightDoor.transform.localRotation = Quaternion.Euler(0,-y,0);
		
		// Starts at 1.23 and hits the cap of 3 at about v=0.74, so the result background stops
		// growing early.
		float s = Mathf.Clamp(1.23f + v * 2.4f, 1, 3);
		
		_objBGResult.transform.localScale = new Vector3(s,s,1);
		
		if(_isGood){		
			// Good door: range 8 to 16 and intensity 4 to 8; bad door: both fall to 0, leaving the
			// room dark.
			_light.range = kVALUE_RANGE + kVALUE_RANGE * v;
			_light.intensity = kVALUE_INTENSITY + kVALUE_INTENSITY * v;	
		}else{
			_light.range = kVALUE_RANGE - kVALUE_RANGE * v;
			_light.intensity = kVALUE_INTENSITY - kVALUE_INTENSITY * v;						
		}			
	}
	
	void evOpen2End()
	{
	}		
	
	public void ResetDoorRotate()
	{
		// Restores the stage-one starting pose, since stage two moved the doors along x as well as
		// rotating them.
		_objLeftDoor.transform.localPosition = new Vector3(-_doorDistance,0,0);
		_objRightDoor.transform.localPosition = new Vector3(_doorDistance,0,0);	
			
		_objLeftDoor.transform.localRotation = Quaternion.Euler(0,0,0);
		_objRightDoor.transform.localRotation = Quaternion.Euler(0,0,0);
		
		_objBGResult.transform.localScale = Vector3.one;
		
		_objGoodBG.SetActive(false);
		_objBadBG.SetActive(false);
		
		_colorBackgroundShadow.updateAlpha(1);
		StopHintBlink();
		
		_light.range = kVALUE_RANGE;
		_light.intensity = kVALUE_INTENSITY;
		
		_isSelecting = false;
	}
		
	public void FixSelected()
	{	
		// Only this sets the selected flag; Start and ResetDoorRotate clear it.
		_isSelecting = true;
	}
	
	public bool InRect(Vector2 position)
	{
		// Meant to be called every frame with the pointer position, because both progress values
		// advance by Time.deltaTime.
		bool b = _doorArea.Contains(position);
		
		if(b){
			_scaleProgress = Mathf.Clamp01(_scaleProgress + _scaleSpeed * Time.deltaTime);		
			_openProgress = Mathf.Clamp01(_openProgress + Time.deltaTime);
		}else{
			_scaleProgress = Mathf.Clamp01(_scaleProgress - _scaleSpeed * Time.deltaTime);					
			_openProgress = 0;
		}
		
		// Hover scale grows up to 1 + _scaleSize, so 1.1 with the defaults.
		float s = 1 + _scaleProgress * _scaleSize;
		
		gameObject.transform.localScale = new Vector3(s,s,s);		
		
		return b;
	}
}
