/*
 * Lets the user drag or tap a side panel open and closed along x, between its starting local x and
 * that value plus W_OPTION_OPEN. Update tracks a mouse press that starts on this object's
 * BoxCollider and moves the target after the pointer while the button is held. On release it
 * toggles the panel if total movement is under 0.1, and otherwise opens or closes by the last drag
 * direction. evOpen and evClose tween a 0 to 1 amount through iTweenManager, which calls evUpdate
 * to place the target and evEnd when done. Opening switches BGM to Option mode and closing
 * switches it back to Default.
 */
using UnityEngine;

public class csStoryOptionTouch : MonoBehaviour
{
	public delegate void OptionChangeMode(csSoundManager.BGMVolumeMode mode);
	public event OptionChangeMode evOptionChangeMode;
	/// <summary>
	/// True while the panel is open or a drag is in progress.
	/// </summary>
	public bool IsOpen{get{return _isOpen || _isTouch;}}

	[SerializeField] csStoryOptionMenu _optionMenu;
	[SerializeField] Camera _camera;
	[SerializeField] GameObject _objTarget;
	/// <summary>
	/// The time for a full 0 to 1 travel. Partial moves scale it by the distance left.
	/// </summary>
	[SerializeField] float ANIM_DURATION = 0.8f;
	[SerializeField] float W_OPTION_OPEN = 912f;

	enum TouchDirection
	{
		Left,
		Right,
	}

	BoxCollider _colider;
	Vector2 _offset;
	Vector2 _position;

	Vector2 _startTouchPos;
	Vector2 _touchPos;
	Vector2 _touchLastPos;
	bool _isTouch;
	TouchDirection _touchDir;
	float _totalMove;
	bool _isOpen = false;
	
	void Start ()
	{
		_colider = gameObject.GetComponent<BoxCollider>();
		// The target's local position at Start; amount 0 means the target sits here.
		_offset = _objTarget.transform.localPosition;
		_touchLastPos = Vector2.zero;
		
		_isOpen = false;
	}
	
	void Update ()
	{
		// This runs every frame while the story is busy. When the panel is already closed, evClose
		// only clears the flag.
		if(_optionMenu != null && _optionMenu.TouchEnabled() == false)
		{
			evClose();
			return;
		}

		if (_camera == null)
			_camera = C.MAINCAMERA();

		if( Input.GetMouseButtonDown(0) )
		{
			// A drag only starts if the press hits this object's collider. _totalMove resets so
			// the release can tell a tap from a drag.
			_startTouchPos = _touchLastPos = csAssistFunc.ConvertMouseToNGUI(_camera);
			_position = _objTarget.transform.localPosition;
			_isTouch = csTouchManager.checkHitCheckAtCollider(_colider);
			_totalMove = 0f;
		}

		if( _isTouch )
		{
			if( Input.GetMouseButton(0) )
			{
				var touchPos = csAssistFunc.ConvertMouseToNGUI(_camera);
				_touchPos = touchPos;
				UpdateTouchDirection(_touchLastPos, touchPos);
				_touchLastPos = touchPos;

				// Dragging a closed panel already switches BGM to Option mode.
				if( _isOpen == false )
				{
					if( evOptionChangeMode != null )
						evOptionChangeMode(csSoundManager.BGMVolumeMode.Option);
				}
			}
			else if( Input.GetMouseButtonUp(0) )
			{
				_startTouchPos = Vector2.zero;
				_isTouch = false;

				// A release counts as a tap when total movement is below 0.1 world units.
				if( _totalMove < 0.1f )
				{
					evTouch();
				}
				else
				{
					switch( _touchDir )
					{
						case TouchDirection.Left:
							evClose();
							break;
						case TouchDirection.Right:
							evOpen();
							break;
					}
				}
			}
		}

		UpdateTransform();
		UpdatePosAmount();
	}

	void UpdateTouchDirection(Vector2 last, Vector2 now)
	{
		// Compares x of successive pointer samples, scaled by a third of the screen width. Changes
		// under 2 keep the previous direction. Example: on a 1200-wide screen, a 0.01 leftward
		// move gives d = 4, which sets Left, and Left closes the panel.
		var d = (last.x - now.x) * (Screen.width/3f);
		if( Mathf.Abs(d) < 2f )
			return;
		if( 0 < d )
		{
			_touchDir = TouchDirection.Left;
		}
		else
		{
			_touchDir = TouchDirection.Right;
		}
	}

	float _lastPosAmount = -1f;
	void UpdatePosAmount()
	{
		// The fraction open: 0 at _offset.x and 1 at _offset.x + W_OPTION_OPEN. It is forwarded to
		// the menu only when it changes.
		var amount = (_objTarget.transform.localPosition.x - _offset.x) / W_OPTION_OPEN;
		if( _lastPosAmount != amount )
		{
			if(_optionMenu != null)
			{
				_optionMenu.UpdatePosAmount( amount );
			}
			_lastPosAmount = amount;
		}
	}
	
	void UpdateTransform()
	{
		// Sets the world x to the pointer, then clamps it in local space to the open range.
		// _totalMove adds the world distance actually moved after clamping.
		if( _isTouch )
		{
			var posPrev = _objTarget.transform.position;
			float xPrev = posPrev.x;
			posPrev.x = _touchPos.x;
			_objTarget.transform.position = posPrev;

			Vector3 position = _objTarget.transform.localPosition;
			if( position.x < _offset.x )
				position.x = _offset.x;
			if( _offset.x + W_OPTION_OPEN < position.x )
				position.x = _offset.x + W_OPTION_OPEN;
			_objTarget.transform.localPosition = position;

			_totalMove += Mathf.Abs(xPrev - _objTarget.transform.position.x);
		}
	}

	public void evTouch()
	{
		if( _isOpen )
			evClose();
		else
			evOpen();
	}
	
	public void evClose()
	{
		_isOpen = false;
		float amountCheck = (_objTarget.transform.localPosition.x - _offset.x) / W_OPTION_OPEN;

		// Skips the tween when the panel is already closed. Example: at amount 0.5, the close
		// takes 0.8 × 0.5 = 0.4 seconds.
		if(0 < amountCheck)
		{
			float time = (ANIM_DURATION * amountCheck);
			iTweenManager.PlayWithHashTable(amountCheck,
			                    0f,
			                    time, 
			                    0f, 
			                    "evUpdate", 
			                    "easeOutExpo", 
			                    gameObject, 
			                    "evEnd", 
			                    gameObject);

			if(evOptionChangeMode != null)
			{
				evOptionChangeMode(csSoundManager.BGMVolumeMode.Default );
			}

			UpdatePosAmount();
		}
	}
	
	public void evOpen()
	{
		_isOpen = true;
		float amountCheck = (_objTarget.transform.localPosition.x - _offset.x) / W_OPTION_OPEN;
		// Example: from amount 0.25, time = 0.8 × 0.75 = 0.6 seconds.
		float time = ANIM_DURATION * (1f - amountCheck);
		iTweenManager.PlayWithHashTable(amountCheck,
		                    1f,
		                    time, 
		                    0f, 
		                    "evUpdate", 
		                    "easeOutExpo", 
		                    gameObject, 
		                    "evEnd", 
		                    gameObject);

		if(evOptionChangeMode != null)
		{
			evOptionChangeMode(csSoundManager.BGMVolumeMode.Option  );
		}

		UpdatePosAmount();
	}
	
	void evUpdate( float v )
	{
		Vector3 position = _objTarget.transform.localPosition;
		// Also updates _position so the cached drag start matches the tween.
		_position.x = position.x = _offset.x + W_OPTION_OPEN * v;
		_objTarget.transform.localPosition = position;
	}
	
	void evEnd()
	{
		// The tutorial is checked only after an opening tween finishes.
		if(_isOpen == true)
		{
			csTutorialManager.CheckTutorial(csTutorialMasterInfo.StartType.Option, string.Empty );
		}
	}
}
