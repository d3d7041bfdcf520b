/*
 * Close button that can slide in from above when it starts and slide back up before performing its
 * click. Both slides are iTween value tweens from 0 to 1. The per-frame handler offsets the y
 * position by up to 150 units from the starting position, and the completion handler clears the
 * static _animatingCloseButton, so IsAnimating reports whether any close button is mid-slide. When
 * isEnableAnimation is false, Start does nothing and OnClick behaves as a plain button click.
 */
using UnityEngine;
using System;


public class csThiefCloseButton : UIButton
{
static private csThiefCloseButton _animatingCloseButton = null;
	/// <summary>
	/// csThiefCloseButtonのアニメーション中かどうか
	/// </summary>
	public static bool IsAnimating { get { return _animatingCloseButton != null; } }

	private const float kVALUE_MOVE_DISTANCE = 150.0f;
	private const float kVALUE_MOVE_OPEN_DURATION = 0.38f;
	private const iTween.EaseType kVALUE_MOVE_OPEN_EASETYPE = iTween.EaseType.easeOutCubic;
	
	private const float kVALUE_MOVE_CLOSE_DURATION = 0.3f;
	private const iTween.EaseType kVALUE_MOVE_CLOSE_EASETYPE = iTween.EaseType.easeInCubic;
 private Vector3 _basePosition = Vector3.zero; 
#region MonoBehaviour functions

    private bool isEnableAnimation = false;

    void Start ()
    {
		if ( !isEnableAnimation ) return;

		if ( !isEnabled )
			SetState( UIButtonColor.State.Disabled, true );
		
		_basePosition = gameObject.transform.localPosition;

		_animatingCloseButton = this;

		iTweenManager.Stop ( gameObject );

		evUpdateOpen( 0.0f );
		// The update and completion handlers are passed by name as strings, so renaming
		// evUpdateOpen or evEndOpen breaks the callbacks.
		iTweenManager.PlayWithHashTable(0, 1, kVALUE_MOVE_OPEN_DURATION, 0.0f, "evUpdateOpen", kVALUE_MOVE_OPEN_EASETYPE.ToString(), iTween.LoopType.none, this.gameObject, "evEndOpen", this.gameObject);
	}

	protected override void OnClick()
	{
		if ( !isEnableAnimation )
		{
			base.OnClick();
			return;
		}
		
		_animatingCloseButton = this;

		iTweenManager.Stop ( gameObject );

		evUpdateClose( 0.0f );
		iTweenManager.PlayWithHashTable(0, 1, kVALUE_MOVE_CLOSE_DURATION, 0.0f, "evUpdateClose", kVALUE_MOVE_CLOSE_EASETYPE.ToString(), iTween.LoopType.none, this.gameObject, "evEndClose", this.gameObject);
	}

    void evUpdateOpen( float v )
	{
		Vector3 positon = _basePosition;
		// v = 0 places the button 150 units above its base and v = 1 puts it back on the base;
		// evUpdateClose runs the same path in reverse.
		positon.y = _basePosition.y + kVALUE_MOVE_DISTANCE * ( 1.0f - v );
		this.gameObject.transform.localPosition = positon;
	}
    void evEndOpen()
	{
		_animatingCloseButton = null;
	}

    void evUpdateClose( float v )
	{
		Vector3 positon = _basePosition;
		positon.y = _basePosition.y + kVALUE_MOVE_DISTANCE * v;
		this.gameObject.transform.localPosition = positon;
	}
    void evEndClose()
	{
		_animatingCloseButton = null;
		// The real click is deferred until the slide-out has finished.
		base.OnClick();
		
	    System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
#endregion
}
