using UnityEngine;

/// <summary>
/// ストーリーメニュー コントローラークラス
/// </summary>
public class csTestStoryMenuController : MonoBehaviour {

	/// <summary>
	/// Looks up iTween events "Show" and "Hidden" on this object in Awake. OnShowActionMenu plays
	/// whichever matches the current state. _isAnimating blocks further toggles until
	/// OnEndTweenAnimation is called.
	/// </summary>
	private iTweenEvent _tweShow ;
	private iTweenEvent _tweHidden ;
	
	private bool _isShowing = false ;
	private bool _isAnimating = false ;

	/// <summary>
	/// Awake this instance.
	/// </summary>
	void Awake () {
		
		this._tweShow 	= iTweenEvent.GetEvent( gameObject, "Show" ) ;
		this._tweHidden = iTweenEvent.GetEvent( gameObject, "Hidden" ) ;
	}

	// Use this for initialization
	void Start () {

	}

	void OnDestroy() {
	}
	
	public void OnShowActionMenu() {

		if( this._isAnimating == true ) {
			return ;
		}
		
		// The flag is set even when the matching tween is null, so toggles stay blocked until
		// OnEndTweenAnimation runs.
		this._isAnimating = true;

		if( ! this._isShowing && this._tweShow != null ) {
			this._isShowing = true ;
			this._tweShow.Play();
		}
		else if( this._isShowing && this._tweHidden != null ) {
			this._isShowing = false ;
			this._tweHidden.Play();
		}
	}

	public void OnEndTweenAnimation() {

		this._isAnimating = false ;
	}


	/// <summary>
	/// The value handlers have empty bodies, so they ignore their input.
	/// </summary>
	public void OnValueBGM( float val ) {
	}

	public void OnValueSE( float val ) {
	}
}
