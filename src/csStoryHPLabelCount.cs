/*
 * Shows HP recovery either as a countdown label or as a gauge, with a cross-fade between the
 * widgets in _widgets. resetLabelStats picks a branch by HP and schedules itself or refresh every
 * half second. When the countdown runs out, refresh asks the server for fresh HP, and the reply
 * updates status and restarts the cycle.
 */
using UnityEngine;

public class csStoryHPLabelCount : MonoBehaviour {
	public delegate void FinishedCount();
	public event FinishedCount evFinishedCount;

	public enum HpCountKind : int {
		Gauge,
		Label,
		COUNT
	};

	[SerializeField]	UIWidget[]	_widgets;
	[SerializeField]	UILabel		_labelCountLabel;
	[SerializeField]	UISprite	_spriteCountGauge;

	static HpCountKind _hpCountMode = HpCountKind.Gauge;
	
	static float kWIDTH_GAUGE = 120.0f;

	[SerializeField]	UILabel		_labelStatus;
	[SerializeField] string _labelStringKey;
	[SerializeField] string _labelFullStringKey;

	[SerializeField] bool _isAutoSendRefreshApi = true;	// 回復APIを自動的にリクエストするか
	[SerializeField] bool _isOnceTimer = true;	// 1回カウントか毎回カウントか

	bool _isHpCountAnimating = false;

	string _targetTime = null;
	/// <summary>
	/// Fraction from getTimeLeft against a period of 10800, used to size the gauge.
	/// </summary>
	public float RepairPercent{get{return csTimeChecker.getInstance.getTimeLeft(_targetTime, 10800L);}}

	void Awake ()
	{
		string nextTime = _isOnceTimer ? C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime : C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime;

		setTargetTime(nextTime);
		// Passing 1 sets the widgets straight to the current mode without animating.
		evUpdateHpCountMode (1.0f);
	}
	public void setTargetTime(string time){
		_targetTime = time;
	}

	public void OnChangeHpCountMode ()
	{
		if (!_isHpCountAnimating) {
			// Cycles between the two shown kinds; e.g. Label (1) plus 1 is 2, and modulo 2 gives
			// Gauge (0), so COUNT is never reached.
			_hpCountMode = (HpCountKind)((int)(_hpCountMode + 1) % 2);
			updateHpCountMode();
		}
	}

	void OnEnable ()
	{
		resetLabelStats();
	}

	void OnDisable ()
	{
		CancelInvoke();
	}

	void updateHpCountMode ()
	{
		if (!_isHpCountAnimating) {
			bool isAnimatingLabel = false;

			// Animation starts only if some widget's alpha differs from its target, which is 1 for
			// the current mode and 0 for the others.
			for (int index = 0; index < _widgets.Length; ++index) {
				bool isMode = ((int)_hpCountMode == index);
				float targetValue = isMode ? 1.0f : 0.0f;
				UIWidget widget = _widgets[index];
				if (widget.alpha != targetValue) {
					isAnimatingLabel = true;
					break;
				}
			}

			if (isAnimatingLabel) {
				_isHpCountAnimating = true;
				// evEndHpCountMode clears _isHpCountAnimating, so toggles are ignored until it is
				// called.
				iTweenManager.PlayWithHashTable(0.0f, 1.0f, 0.25f, 0.0f, "evUpdateHpCountMode", iTween.EaseType.linear.ToString(), iTween.LoopType.none, this.gameObject, "evEndHpCountMode", this.gameObject);
			}
		}
	}
	void evUpdateHpCountMode(float v)
	{
		for (int index = 0; index < _widgets.Length; ++index) {

			bool isMode = ((int)_hpCountMode == index);

			UIWidget widget = _widgets[index];
			// The current mode's widget gets v and the others get 1-v, so they cross-fade; e.g. v
			// 0.25 gives alphas 0.25 and 0.75.
			float targetValue = isMode ? v : 1f-v;
			widget.alpha = targetValue;
		}
	}
	

	void evEndHpCountMode ()
	{
		_isHpCountAnimating = false;
	}

	void updateSelf(){
		string nextTime = _isOnceTimer ? C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime : C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime;
		setTargetTime(nextTime);
	}

	public void resetLabelStats ()
	{
		updateHpCountMode();

		// HP above 5 or an empty target time shows the fixed text and polls resetLabelStats. HP
		// below 5 counts down through refresh, and HP of exactly 5 also shows the fixed text.
		if (5 < C.GM().GameInfo.StatusInfo.HP) {
			_labelCountLabel.text = csGameManager.GetString ("CM000017");
			if (_labelStatus != null) {
				_labelStatus.text = csGameManager.GetString ("CM000083");
			}
			CancelInvoke();
			updateSelf();
			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
		}
		else if (string.IsNullOrEmpty(_targetTime)) {
		
			_labelCountLabel.text = csGameManager.GetString ("CM000017");
			CancelInvoke();
			updateSelf();
			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
		} 
		else if (C.GM().GameInfo.StatusInfo.HP < 5) {
			refresh();
			if (_labelStatus != null) {
				_labelStatus.text = csGameManager.GetString ("CM000084");
			}

			CancelInvoke();
			InvokeRepeating("refresh", 0.5f, 0.5f);
		} 
		else {
			_labelCountLabel.text = csGameManager.GetString ("CM000017");
			if (_labelStatus != null) {
				_labelStatus.text = csGameManager.GetString ("CM000083");
			}
			CancelInvoke();
			updateSelf();
			InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
		}


	}

	void refresh ()
	{
		long time = 0;
		string clock = string.Empty;
		bool isTimeUp = csTimeChecker.getInstance.getTimeLeft(_targetTime, out clock ,out time);

		// 残り時間あり
		if (isTimeUp) {
			if (_labelCountLabel != null) {
				// The once timer uses _labelStringKey and the full timer uses _labelFullStringKey,
				// each with "@s" replaced by clock; with no key, clock alone is shown.
				if (_isOnceTimer && !string.IsNullOrEmpty(_labelStringKey)) {
					_labelCountLabel.text = csGameManager.GetString (_labelStringKey).Replace ("@s", clock);
				} else if (!_isOnceTimer && !string.IsNullOrEmpty(_labelFullStringKey)) {
					_labelCountLabel.text = csGameManager.GetString (_labelFullStringKey).Replace ("@s", clock);
				} else {
					_labelCountLabel.text = clock;
				}
			}
		} else {
			// 残り時間なし
			if( _isOnceTimer && _isAutoSendRefreshApi ){
				// Only the once timer with auto-refresh enabled asks the server. The repeating
				// refresh keeps running until the reply's CancelInvoke stops it.
				sendMyGetHp ();
			}else{
				updateSelf();
				InvokeRepeating("resetLabelStats", 0.5f, 0.5f);
			}
		}

		// ReferenceEquals checks for a true null reference, bypassing Unity's overloaded == for
		// destroyed objects.
		if( object.ReferenceEquals(_spriteCountGauge, null) == false ){
			// Example: a RepairPercent of 0.5 gives a gauge width of 60.
			_spriteCountGauge.width = Mathf.RoundToInt(kWIDTH_GAUGE * RepairPercent);
		}

	}

	void sendMyGetHp ()
	{
		string[] keys = new string[] {
		};
		C.GM().NetMgr.SendPacket(keys, csNetManager.Url_Type.MyGetHp, this.gameObject,this.receiveData);
		
	}
	
	bool receiveData ( csNetManager.Url_Type type ,string jsonStr){
		// A null or empty reply returns false; a reply that fails the result check still returns
		// true.
		if( jsonStr == null || jsonStr.Equals(string.Empty) ){
			return false;
		}
		
		JSONObject json = new JSONObject(jsonStr);
		if( jsoUtil.jsoResultCheck (json) == true ){
			switch( type ){
			case csNetManager.Url_Type.MyGetHp:
			{
				CancelInvoke();

				csGameManager gm = C.GM();

				csGameManager.parsingCoin(json);

				int hp = jsoUtil.jsoIntRead(json, "res_data", "hp");
				string nextHPRecoveryDateTime = jsoUtil.jsoStringRead(json, "res_data", "ticket_update_time");
				string fullHPRecoveryDateTime = jsoUtil.jsoStringRead(json, "res_data", "ticket_update_max_time");

				gm.GameInfo.StatusInfo.HP = hp;
				gm.GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoveryDateTime;
				gm.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullHPRecoveryDateTime;
				
				// The reply's HP is stored before resetLabelStats, so that call picks its branch
				// by the new HP.
				resetLabelStats();
				if (evFinishedCount != null) {
					evFinishedCount();
				} else {
					updateSelf();
				}
			}
				break;
			default:
				break;
			}
		}
		
		return true;
	}
}
