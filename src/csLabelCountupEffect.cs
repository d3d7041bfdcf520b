/*
 * Animates a UILabel from one number to another. A 0-to-1 tween calls evUpdate on each step, and
 * evUpdate interpolates the value and rewrites the label. When the tween ends, evEnd raises
 * evFinishCountup. DispType picks the number of decimals, and an optional format string wraps the
 * number.
 */
using UnityEngine;

public class csLabelCountupEffect : MonoBehaviour {
	
	private const string kITWEEN_ANINAME = "csLabelCountupEffect";
	
	[SerializeField] private UILabel _label;
	[SerializeField] private DispType _dispType;
	[SerializeField] private string _format;
	[SerializeField] private float _duration = 1f;
	[SerializeField] private iTween.EaseType _easeType = iTween.EaseType.linear;
	[SerializeField] private iTween.LoopType _loopType;
	
	private float _toValue;
	private float _fromValue;
	private float _diffValue;
	private float _currentValue;
	
	public event FinishCountup evFinishCountup;
	public delegate void FinishCountup ();
	
	public enum DispType {
		INT,
		FLOAT,
		DOUBLE,
	}
	
	#region Getter/Setter
	
	public DispType DisplayType {
		get { return _dispType; }
		set { _dispType = value; }
	}
	
	public string DisplayTypeFormat {
		get {
			// INT shows no decimals, FLOAT one and DOUBLE two. With DOUBLE, 3.456 is shown as
			// "3.46".
			if (_dispType == DispType.INT)
				return "0";
			if (_dispType == DispType.FLOAT)
				return "0.0";
			if (_dispType == DispType.DOUBLE)
				return "0.00";
			return "0";
		}
	}
	
	public float Duration {
		get { return _duration; }
		set { _duration = value; }
	}
	public string Format {
		get { return _format; }
		set { _format = value; }
	}
	public iTween.EaseType EaseType {
		get { return _easeType; }
		set { _easeType = value; }
	}
	public iTween.LoopType LoopType {
		get { return _loopType; }
		set { _loopType = value; }
	}
	
	#endregion
	
	#region UnityEvent
	
	void Awake() {
		if (_label == null)
			_label = gameObject.GetComponent<UILabel>();
	}
	
	void OnDestroy() {
		// Dropping subscribers here keeps the destroyed component from holding on to their
		// delegates.
		evFinishCountup = null;
	}
	
	#endregion
	
	// ラベルの値を更新
	private void UpdateLabel() {
		if (_label != null) {
			string val = _currentValue.ToString (DisplayTypeFormat);
			if (string.IsNullOrEmpty (_format))
				_label.text = val;
			else
				_label.text = _format.Replace("@d", val);
		}
	}

	// 実行開始
	public void Play(float from, float to) {
		Play (from, to, _duration, _easeType, _loopType);
	}

	// 実行開始
	public void Play(float from, float to, float duration, iTween.EaseType easeType, iTween.LoopType loopType) {

		_toValue 		= to;
		_fromValue 		= from;
		_currentValue 	= _fromValue;
		_diffValue 		= to - from;

		// A zero or negative duration sets the end value and fires the finish event at once,
		// inside this call.
		if (duration <= 0f) {
			evUpdate (1f);
			evEnd ();
		} else {
			// evUpdate and evEnd are named here as strings, matching the private methods below.
			iTweenManager.PlayWithHashTable (kITWEEN_ANINAME, 0f, 1f, duration, 0f, "evUpdate", easeType.ToString (), loopType, gameObject, "evEnd", gameObject);
		}
	}
	
	/// 止める
	public void Stop() {
		// Every instance uses the same tween name.
		iTween.StopByName (kITWEEN_ANINAME);
	}
	
	public void Pause() {
		iTweenManager.Pause ();
	}
	
	/// 再開させてあげよう
	public void Resume() {
		iTweenManager.Resume ();
	}

	// Event
	private void evUpdate(float v) {
		// Counting from 10 to 20, v = 0.5 gives 15.
		_currentValue = _fromValue + _diffValue * v;
		UpdateLabel ();
	}

	// Event
	private void evEnd() {
		if (evFinishCountup != null) {
			evFinishCountup ();
		}
	}

}
