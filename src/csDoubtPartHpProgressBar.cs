/*
 * Animates an HP bar in two chained stages. PlayMove snaps the slider to the previous HP ratio and
 * slides the bar down from its home position. Its end callback starts PlayHp, which eases the
 * slider to the current HP ratio and then raises evDoubtPartHpProgressBar. Callers set prevHp and
 * curHp as raw HP before calling PlayMove.
 */
using UnityEngine;

public class csDoubtPartHpProgressBar : MonoBehaviour
{
	// -----------------------------------------------
	// member variables

	[SerializeField]
	private UISlider				_slider;			// ProgressBarスライダーコントローラー
	public float					prevHp;
	public float					curHp;
	[SerializeField]
	private int						_maxHp = 100;
	Vector3							_homePos = Vector3.zero;				// 初期ポジション
	public float					_moveY = -140;							// 移動距離
	// -----------------------------------------------
	// delegate
	public delegate void DoubtPartHpProgressBar();
	public event DoubtPartHpProgressBar	evDoubtPartHpProgressBar;


	// -----------------------------------------------
	// properties

	public UISlider		Slider {get{return _slider;}}
	
	
	// -----------------------------------------------
	// Unityイベント


	/// <summary>
	/// 初期化.
	/// </summary>
	void Awake()
	{
		// Recorded once here; Reset and PlayMove return to it, and the move offset is measured
		// from it.
		_homePos = transform.localPosition;


		var max_hp = C.GM().StrMgr.KeyItems.getString ("max_hp");
		int temp = csAssistFunc.ToInt (max_hp);
		// Only a positive value replaces the serialized default; anything else leaves _maxHp as
		// set in the inspector.
		if( temp > 0 ){
			_maxHp = temp;
		}

	}

	/// <summary>
	/// 終了.
	/// </summary>
	void OnDestroy()
	{
		this.evDoubtPartHpProgressBar = null;
	}
	
	// -----------------------------------------------
	// other

	/// <summary>
	/// 初期化.
	/// </summary>
	public void Reset()
	{
		transform.localPosition = _homePos;
	}

	/// <summary>
	/// プログレスを回復させる.
	/// </summary>
	public void PlayMove()
	{
		float _prevHp = (float)prevHp / _maxHp;
		_slider.value = _prevHp;
		transform.localPosition = _homePos;
		// Stops any tween still running on this object so its callbacks no longer drive the
		// position or slider.
		iTween.Stop(gameObject);
		iTweenManager.PlayWithHashTable(
			0,
			1.0f,
			0.6f,
			0,
			"evPlayMoveUpdate",
			iTween.EaseType.easeOutCubic.ToString(),
			iTween.LoopType.none,
			gameObject,
			"evPlayMoveEnd",
			gameObject
			);
	}


	/// <summary>
	/// アニメーション更新.
	/// </summary>
	/// <param name="v">アニメーションの進捗値</param>
	private void evPlayMoveUpdate( float v )
	{
		// With the default _moveY of -140, v = 0.5 puts the bar 70 units below home. The bar keeps
		// the full offset until Reset or the next PlayMove.
		Vector3 pos = new Vector3( _homePos.x, _homePos.y + _moveY * v, _homePos.z );
		transform.localPosition = pos;
	}

	/// <summary>
	/// アニメーション結果戻し.
	/// </summary>
	private void evPlayMoveEnd()
	{
		PlayHp();
	}

	/// <summary>
	/// プログレスを回復させる.
	/// </summary>
	private void PlayHp()
	{
		float _prevHp = (float)prevHp / _maxHp;
		// With _maxHp 100, prevHp 30 and curHp 80, the slider runs from 0.3 to 0.8.
		float _curHp = (float)curHp / _maxHp;
		_slider.value = _prevHp;
		
		iTween.Stop(gameObject);
		iTweenManager.PlayWithHashTable(
			_prevHp,
			_curHp,
			1.0f,
			0.2f,
			"evPlayHpUpdate",
			iTween.EaseType.linear.ToString(),
			iTween.LoopType.none,
			gameObject,
			"evPlayHpEnd",
			gameObject
			);
	}
	
	
	/// <summary>
	/// アニメーション更新.
	/// </summary>
	/// <param name="v">アニメーションの進捗値</param>
	private void evPlayHpUpdate( float v )
	{
		_slider.value = v;
	}

	/// <summary>
	/// アニメーション結果戻し.
	/// </summary>
	private void evPlayHpEnd()
	{
		// Fires once the slider has reached the current ratio; OnDestroy clears all subscribers.
		if( evDoubtPartHpProgressBar != null ) {
			evDoubtPartHpProgressBar();
		}
	}
}
