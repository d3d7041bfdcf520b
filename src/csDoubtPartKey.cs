/*
 * Runs a draggable key that the player drops onto one of two doors. Init stores the true and doubt
 * doors and adds a selection handler, and Start subscribes to the csTouchFollow drag and release
 * events. While dragging, the key shrinks and mirrors with horizontal distance and records which
 * door rect it is over. On release the recorded door wins: the key snaps to that door's center,
 * touch is disabled and evDoubtPartKeySelected receives the door. ToEnable and ShowKeyAnimation
 * show the key with a fade-in.
 */
using UnityEngine;

public class csDoubtPartKey : MonoBehaviour
{
	// -----------------------------------------------
	// delegate

	public delegate void DoubtPartKeySelected( csDoubtPartDoor selectedDoor );
	public event DoubtPartKeySelected		evDoubtPartKeySelected;

	// -----------------------------------------------
	// member variables

	[SerializeField]
	private UIWidget		_widget;
	[SerializeField]
	private UISprite		_spriteKey;
	[SerializeField]
	private csTouchFollow	_touchFollow;
	[SerializeField]
	private ParticleSystem	_particle;

	[SerializeField]
	private AudioSource _audioKeyKira;

	private csDoubtPartDoor	_targetLeftTrueDoor;
	private csDoubtPartDoor _targetRightDoubtDoor;
	private bool			_isLeftInRect;						// 真の扉に入っている
	private bool			_isRightInRect;						// 疑いの扉に入っている
	
	public  float			radius	= 200;					// ドアの当たり判定(半径)

	// -----------------------------------------------
	// properties
	
	public float alpha
	{
		get { return _widget.alpha; }
		// Writing sets both the widget and the key sprite, while reading returns only the widget's
		// value.
		set { _widget.alpha = _spriteKey.alpha = value; }
	}
	
	public bool touchEnable
	{
		get { return _touchFollow.touchEnable; }
		set { _touchFollow.touchEnable = value; }
	}
	
	
	// -----------------------------------------------
	// Unityイベント


	void Start()
	{
		_touchFollow.evTouchFollowInRect += evTouchFollowInRect;
		_touchFollow.evTouchFollowTouchUp += evTouchFollowTouchUp;
		StopParticle();
	}

	/// <summary>
	/// 終了.
	/// </summary>
	void OnDestroy()
	{
		this.evDoubtPartKeySelected = null;
	}
	
	// -----------------------------------------------
	// other

	/// <summary>
	/// 初期化.
	/// </summary>
	/// <param name="left">真の扉</param>
	/// <param name="right">疑いの扉</param>
	/// <param name="doubtPartKeySelected">選ばれた後のイベント</param>
	public void Init( csDoubtPartDoor left, csDoubtPartDoor right, DoubtPartKeySelected doubtPartKeySelected )
	{
		_targetLeftTrueDoor = left;
		_targetRightDoubtDoor = right;
		// Each call adds another subscription, so calling Init twice runs the handler twice per
		// selection.
		evDoubtPartKeySelected += doubtPartKeySelected;
	}

	/// <summary>
	/// リセット
	/// </summary>
	public void Reset()
	{
		_widget.alpha = 0;											// 非表示
		_widget.transform.localScale = Vector3.one;					// 大きさ初期化
		_touchFollow.touchEnable = false;							// タッチ無効
		_touchFollow.ResetBasePosition();							// 初期位置に戻す
	}

	/// <summary>
	/// パーティクルを再生する
	/// </summary>
	public void PlayParticle()
	{
		_particle.Play();
	}

	/// <summary>
	/// パーティクルを停止する
	/// </summary>
	public void StopParticle()
	{
		_particle.Stop();
	}

	/// <summary>
	/// 気持ちのいいタイミングでアクティブにする為の処理
	/// </summary>
	public void ToEnable()
	{
		_widget.gameObject.SetActive(true);
		// The sound plays only when C.GM() returns an object; the widget is shown and animated
		// either way.
		if ( C.GM() != null ) {
			_audioKeyKira.Play();
		}
		
		ShowKeyAnimation();

	}
	
	
	/// <summary>
	/// カギが扉に従っている.
	/// </summary>
	/// <param name="position">位置</param>
	private void evTouchFollowInRect( Vector2 position )
	{
		// 小さくなる
		float sign = ( 0f >= position.x ) ? 1f : -1f;
		// Horizontal distance is capped at 250 and mapped to a shrink of 0 to 0.6, and positive x
		// flips the key horizontally. For example, x = 125 gives v = 0.3 and scale (-0.7, 0.7, 1),
		// while x = -300 gives v = 0.6 and scale (0.4, 0.4, 1).
		float v = Mathf.Clamp( Mathf.Abs( position.x ), 0, 250 ) / 250 * 0.6f;
		_widget.transform.localScale = new Vector3( sign * ( 1f - v), 1f - v, 1f );

		// 当たったら
		_isLeftInRect = false;
		_isRightInRect = false;
		if( _targetLeftTrueDoor.InRect( position ) ) {
			_isLeftInRect = true;
		}
		if( _targetRightDoubtDoor.InRect( position ) ) {
			_isRightInRect = true;
		}
	}

	/// <summary>
	/// カギが手を離れたとき.
	/// </summary>
	/// <param name="position">位置</param>
	private void evTouchFollowTouchUp( Vector2 position )
	{
		float sign = ( 0f >= position.x ) ? 1f : -1f;
		float v = Mathf.Clamp( Mathf.Abs( position.x ), 0, 250 ) / 250 * 0.6f;
		_widget.transform.localScale = new Vector3( sign * ( 1f - v), 1f - v, 1f );

		// 当たったら
		if( _targetLeftTrueDoor != null ) {
			_targetLeftTrueDoor.InRect( position );
		}
		if( _targetLeftTrueDoor != null ) {
			_targetRightDoubtDoor.InRect( position );
		}
		// The choice uses the flags from the last drag event, not the release position. If both
		// flags are set, both handlers run and the key ends at the right door's center.
		if( _isLeftInRect ) {
			_touchFollow.BasePos = _targetLeftTrueDoor.DoorArea.center;
			_touchFollow.touchEnable = false;
			if( evDoubtPartKeySelected != null ) {
				evDoubtPartKeySelected( _targetLeftTrueDoor );
			}
		}
		if( _isRightInRect ) {
			_touchFollow.BasePos = _targetRightDoubtDoor.DoorArea.center;
			_touchFollow.touchEnable = false;
			if( evDoubtPartKeySelected != null ) {
				evDoubtPartKeySelected( _targetRightDoubtDoor );
			}
		}
		// Cleared so a later release without a fresh drag event selects nothing.
		_isLeftInRect = false;
		_isRightInRect = false;
	}
	
	/// <summary>
	/// カギを出現させるアニメーション
	/// </summary>
	public void ShowKeyAnimation()
	{
		PlayParticle();

		// Touch is enabled as the fade-in starts, so the key can be dragged while still partly
		// transparent.
		_touchFollow.touchEnable = true;
		iTweenManager.PlayWithHashTable(
			0,
			1.0f,
			1.0f,
			0,
			"evUpdate",
			iTween.EaseType.easeOutQuad.ToString(),
			iTween.LoopType.none,
			gameObject,
			"evEnd",
			gameObject
			);
	}
	
	/// <summary>
	/// アニメーション更新.
	/// </summary>
	/// <param name="v">アニメーションの進捗値</param>
	private void evUpdate( float v )
	{
		float value = v ;
		alpha = value;
	}
	
	/// <summary>
	/// アニメーション結果戻し.
	/// </summary>
	private void evEnd()
	{
	}
}
