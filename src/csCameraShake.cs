/*
 * Wanders this object's local position to produce a camera shake. It picks a random target point
 * on a circle and accelerates toward it on a swaying heading. When the object comes within CATCH_R
 * of the target, it rolls new random settings and a new target. Disabling the shake snaps the
 * position back to zero every frame.
 */
using UnityEngine;

public class csCameraShake : MonoBehaviour {

	private const float CATCH_R = 10;
	private const float USERECOIL_PER = 0.04f;

	[SerializeField] private bool _shakeEnabled = false;
	[SerializeField] private float _r = 13;
	[SerializeField] private float _recoilR = 19;
	[SerializeField] private float _spd = 11;
	[SerializeField] private float _recoilSpd = 59;
	[SerializeField] private float _rockAmount = 1.6f;
	[SerializeField] private float _recoilRockAmount = 3.2f;

	/// <summary>
	/// Paired angle ranges in degrees; a target is drawn from one pair, so targets lie near
	/// straight up or straight down.
	/// </summary>
	private float[] _degMins = { 85, 265 };
	private float[] _degMaxs = { 95, 275 };

	private bool _isAnimating = false;
	private Vector2 _targetPos = Vector2.zero;
	private float _deg = 0;
	private int _resetCnt = 0;
	private float _moveSpeed;
	private bool _isClockwise;
	private bool _isRecoil;


	public float R
	{
		get{ return _r; }
	}
	public float RecoilR
	{
		get{ return _recoilR; }
	}
	public float Spd
	{
		get{ return _spd; }
	}
	public float RecoilSpd
	{
		get{ return _recoilSpd; }
	}
	public float RockAmount
	{
		get{ return _rockAmount; }
	}
	public float RecoilRockAmount
	{
		get{ return _recoilRockAmount; }
	}
	public bool ShakeEnabled
	{
		get{ return _shakeEnabled; }
		set{ _shakeEnabled = value; }
	}	



	void Start()
	{
		_resetCnt = 0;
		ResetRandoms();
		_targetPos = GetTargetPos ();
		_deg = GetTargetDeg ();
	}



	void Update()
	{
		if( !_shakeEnabled )
		{
			gameObject.transform.localPosition = Vector3.zero;
			return;
		}


		// Speed grows by 1 unit per second up to the current limit. With _spd 11 and a start of
		// 3.3 to 5.5, the limit is reached after about 5.5 to 7.7 seconds.
		_moveSpeed += 1 * Time.deltaTime;
		if( GetSpd() < _moveSpeed ){
			_moveSpeed = GetSpd();
		}

		float targetDeg = GetTargetDeg();
		// A recoil snaps the heading onto the target. Otherwise the heading turns at a rate
		// proportional to its angular gap, in the randomly chosen direction, and is wrapped into
		// the -180 to 180 range.
		if( _isRecoil ){
			_deg = targetDeg;
		}else{
			float offset = Mathf.Abs( targetDeg - _deg ) * _rockAmount;

			_deg += ( _isClockwise ? -offset : offset ) * Time.deltaTime;
			if( _deg < -180 ){
				_deg += 360;
			}
			if( 180 < _deg ){
				_deg += -360;
			}
		}

		float rad = _deg * Mathf.PI / 180;

		float vx = Mathf.Cos( rad ) * _moveSpeed * Time.deltaTime;
		float vy = Mathf.Sin( rad ) * _moveSpeed * Time.deltaTime;

		Vector3 pos = gameObject.transform.localPosition;
		pos.x += vx;
		pos.y += vy;
		gameObject.transform.localPosition = pos;

		if( CheckCatch() )
		{
			// ResetRandoms runs first so the new target's radius matches the newly drawn recoil
			// state.
			ResetRandoms();
			_targetPos = GetTargetPos();
		}
	}



	private bool CheckCatch()
	{
		float vx = _targetPos.x - gameObject.transform.localPosition.x;
		float vy = _targetPos.y - gameObject.transform.localPosition.y;
		
		float d2 = vx * vx + vy * vy;
		return d2 < CATCH_R * CATCH_R;
	}

	private void ResetRandoms()
	{
		// A recoil is drawn with a 4% chance and never twice in a row, because a current recoil
		// forces false.
		_isRecoil = ( !_isRecoil && Random.Range( 0, 1.0f ) < USERECOIL_PER );
		_isClockwise = ( Random.Range( 0, 1.0f ) < 0.5f );
		// Each leg starts at 30% to 50% of its speed limit.
		_moveSpeed = GetSpd() * Random.Range( 0.3f, 0.5f );
	}

	private float GetSpd()
	{
		return ( (_isRecoil) ? _recoilSpd : _spd );
	}

	private Vector2 GetTargetPos()
	{
		bool isRecoilNow = false;


		_resetCnt++;
		isRecoilNow = false;


		if( !isRecoilNow )
		{
			float r = ( (_isRecoil) ? _recoilR : _r );

			float deg = 0;
			if( 0 < _degMins.Length && 0 < _degMaxs.Length )
			{
				// The integer Random.Range excludes its upper bound, so the index is 0 or 1 here.
				int index = Random.Range( 0, Mathf.Min( _degMins.Length , _degMaxs.Length ) );
				float rndDeg = Random.Range( _degMins[index], _degMaxs[index] );
				deg = rndDeg * Mathf.PI / 180;
			}else{
				deg = csAssistFunc.genarateRandomValue (0 , 1f , (Mathf.PI*2));
			}

			return new Vector2( Mathf.Cos( deg ) * r , Mathf.Sin( deg ) * r );
		}
		return Vector2.zero;
	}

	private float GetTargetDeg()
	{
		float rad = Mathf.Atan2( _targetPos.y - gameObject.transform.localPosition.y, _targetPos.x - gameObject.transform.localPosition.x );
		return rad * 180 / Mathf.PI;
	}


}
