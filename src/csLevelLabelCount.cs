/*
 * Shows the status Level, floored at zero, through a count-up effect. Start plays from 0, and
 * Update replays from the last shown level whenever the level changes.
 */
using UnityEngine;

public class csLevelLabelCount : MonoBehaviour {

	[SerializeField]
	private csLabelCountupEffect _countupEffect;
	private int _level;

	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) {
				_gm = C.GM ();
			}
			return _gm;
		}
	}

	public int UserLevel {
		get {
			int result = GM.GameInfo.StatusInfo.Level;
			// A negative level reads as 0, so the label never counts below zero.
			if (result < 0) {
				result = 0;
			}
			return result;
		}
	}

	// Use this for initialization
	void Start () {
		_countupEffect.Play ((float)_level, (float)UserLevel, 0.0f, iTween.EaseType.linear, iTween.LoopType.none);
		_level = UserLevel;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateView ();
	}

	private void UpdateView()
	{
		if (_level != UserLevel) {
			_countupEffect.Play ((float)_level, (float)UserLevel);
			_level = UserLevel;
		}
	}
}
