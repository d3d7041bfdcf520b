/*
 * Moves this object each frame to sit beside a target object, in world or local space, and mirrors
 * a balloon sprite so its arrow faces the target. Update picks updateFromPosition or
 * updateFromLocalPosition. Both shift the target's position toward the side named in _targetPos
 * and decide whether the target lies left of a dividing line. They set _spriteBG.flip from that,
 * add the vertical offset and write the result back to this transform. In world mode the side
 * shift is _offset.x; in local mode it is half of _widget's width, with _offset.x added as a
 * further gap afterwards.
 */
using UnityEngine;

/// <summary>
/// Update also runs in the editor, so the balloon follows its target while a scene is being edited.
/// </summary>
[ExecuteInEditMode]
public class csFollowTarget : MonoBehaviour {
	[SerializeField] GameObject _targetObj;
	[SerializeField] UISprite _spriteBG;
	[SerializeField] UIWidget _widget;
	/// <summary>
	/// Only its transform's x is read, as the left/right dividing line when _isPerspective is set;
	/// otherwise x = 0 is used.
	/// </summary>
	[SerializeField] UICamera _camPerspective;
	[SerializeField] TargetPos _targetPos = TargetPos.Center;
	/// <summary>
	/// x is the sideways shift for Right and Left in world mode and an extra gap in local mode; y
	/// is added to the height in both modes.
	/// </summary>
	[SerializeField] Vector2 _offset = Vector2.zero;

	/// <summary>
	/// When set, the object keeps its own height and only x and z follow the target.
	/// </summary>
	[SerializeField] bool _isIgnorePosY = true;
	/// <summary>
	/// When off, Right always shifts toward negative x and Left toward positive x, and the sprite
	/// flip depends only on _isSpriteArrowRight.
	/// </summary>
	[SerializeField] bool _isAutoFlipOn = true;
	[SerializeField] bool _isSpriteArrowRight = true;
	[SerializeField] bool _isPerspective = true;

	enum TargetPos {
		Top,
		Right,
		Left,
		Bottom,
		Center
	}

	/// <summary>
	/// Chooses between localPosition and position, both for reading the target and for writing this
	/// object.
	/// </summary>
	[SerializeField] bool isLocalPosition = true;

	public GameObject TargetObj {
		set { _targetObj = value; }
		get { return _targetObj; }
	}

	//======================================================================
	// Life Cycle
	//======================================================================
	void Awake() {
		// The target may be assigned later through TargetObj, so the component stays in place and
		// Update waits until a target exists.
	}

	void Update() {
		if( _targetObj == null ) {
			return;
		}

		if( isLocalPosition ) {
			updateFromLocalPosition();
		} else {
			updateFromPosition();
		}
	}

	//======================================================================
	// Logic
	//======================================================================
	void updateFromPosition () {
		Vector3 targetPosition = _targetObj.transform.position;
		
		bool isLeftTarget = false;
		
		_spriteBG.flip = UISprite.Flip.Nothing;
		
		// Example with Right, auto flip on, a camera at x = 0 and _offset.x = 1: a target at x = 2
		// is not left of the line, so x becomes 1; a target at x = -2 is, so x becomes -1.
		switch( _targetPos ) {
		case TargetPos.Right :
			if( _isAutoFlipOn ) {
				if( _isPerspective ) {
					isLeftTarget = targetPosition.x < _camPerspective.transform.position.x;
				} else {
					isLeftTarget = targetPosition.x < 0f;
				}
				
				if( isLeftTarget ) {
					targetPosition.x += _offset.x;
				}
				else {
					targetPosition.x -= _offset.x;
				}
			}
			else {
				targetPosition.x -= _offset.x;
			}
			break;
			
		case TargetPos.Left :
			if( _isAutoFlipOn ) {
				if( _isPerspective ) {
					isLeftTarget = targetPosition.x < _camPerspective.transform.position.x;
				} else {
					isLeftTarget = targetPosition.x < 0f;
				}
				
				if( isLeftTarget ) {
					targetPosition.x -= _offset.x;
				}
				else {
					targetPosition.x += _offset.x;
				}
			}
			else {
				targetPosition.x += _offset.x;
			}
			break;
			
		case TargetPos.Top :
			targetPosition.y -= _offset.y;
			break;
			
		case TargetPos.Bottom :
			targetPosition.y += _offset.y;
			break;
			
		case TargetPos.Center :
			
			break;
			
		default :
			targetPosition = this.gameObject.transform.position;
			break;
		}
		
		// isLeftTarget stays false for Top, Bottom and Center and whenever auto flip is off, so
		// those cases always take the else branch.
		if( isLeftTarget ) {	// 우측에 풍선이 있는 경우
			if( _isSpriteArrowRight ) {
				_spriteBG.flip = UISprite.Flip.Horizontally;	
			} else {
				_spriteBG.flip = UISprite.Flip.Nothing;
			}
		}
		else {	// 좌측에 풍선이 있는 경우
			if( _isSpriteArrowRight ) {
				_spriteBG.flip = UISprite.Flip.Nothing;
			} else {
				_spriteBG.flip = UISprite.Flip.Horizontally;
			}
		}
		
		targetPosition.y += _offset.y;
		
		// This runs after the offset is added, so with the flag on neither _offset.y nor the Top
		// and Bottom shifts have any effect.
		if( _isIgnorePosY ) {
			targetPosition.y = this.gameObject.transform.position.y;
		}
		
		this.gameObject.transform.position = targetPosition;
	}

	void updateFromLocalPosition () {
		Vector3 targetPosition = _targetObj.transform.localPosition;
		
		bool isLeftTarget = false;
		
		_spriteBG.flip = UISprite.Flip.Nothing;
		
		switch( _targetPos ) {
		case TargetPos.Right :
			if( _isAutoFlipOn ) {
				if( _isPerspective ) {
					isLeftTarget = targetPosition.x < _camPerspective.transform.localPosition.x;
				} else {
					isLeftTarget = targetPosition.x < 0f;
				}
				
				if( isLeftTarget ) {
					// Example with width 200, a target at x = -50 and the camera at x = 0: the
					// target is left, so x becomes 50, and an _offset.x of 10 applied below then
					// gives 40.
					targetPosition.x += _widget.width * 0.5f;
				}
				else {
					targetPosition.x -= _widget.width * 0.5f;
				}
			}
			else {
				targetPosition.x -= _widget.width * 0.5f;;
			}
			break;
			
		case TargetPos.Left :
			if( _isAutoFlipOn ) {
				if( _isPerspective ) {
					isLeftTarget = targetPosition.x < _camPerspective.transform.localPosition.x;
				} else {
					isLeftTarget = targetPosition.x < 0f;
				}
				
				if( isLeftTarget ) {
					targetPosition.x -= _widget.width * 0.5f;
				}
				else {
					targetPosition.x += _widget.width * 0.5f;
				}
			}
			else {
				targetPosition.x += _widget.width * 0.5f;
			}
			break;
			
		case TargetPos.Top :
			targetPosition.y -= _widget.height * 0.5f;
			break;
			
		case TargetPos.Bottom :
			targetPosition.y += _widget.height * 0.5f;
			break;
			
		case TargetPos.Center :
			
			break;
			
		default :
			targetPosition = this.gameObject.transform.localPosition;
			break;
		}
		
		if( isLeftTarget ) {	// 우측에 풍선이 있는 경우
			// Here _offset.x is applied for every TargetPos, chosen by isLeftTarget alone, so Top,
			// Bottom and Center also move by +_offset.x.
			targetPosition.x -= _offset.x;
			if( _isSpriteArrowRight ) {
				_spriteBG.flip = UISprite.Flip.Horizontally;	
			} else {
				_spriteBG.flip = UISprite.Flip.Nothing;
			}
		}
		else {	// 좌측에 풍선이 있는 경우
			targetPosition.x += _offset.x;
			if( _isSpriteArrowRight ) {
				_spriteBG.flip = UISprite.Flip.Nothing;
			} else {
				_spriteBG.flip = UISprite.Flip.Horizontally;
			}
		}
		
		targetPosition.y += _offset.y;
		
		if( _isIgnorePosY ) {
			targetPosition.y = this.gameObject.transform.localPosition.y;
		}
		
		this.gameObject.transform.localPosition = targetPosition;
	}
}
