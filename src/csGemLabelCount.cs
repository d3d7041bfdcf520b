/*
 * Shows the status Coin value, floored at zero, through a count-up effect. Start plays from 0, and
 * Update replays from the last shown value whenever the value changes.
 */
using UnityEngine;

public class csGemLabelCount : MonoBehaviour {

	[SerializeField]
	private csLabelCountupEffect _countupEffect;
	private int _gem;

	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) {
				_gm = C.GM ();
			}
			return _gm;
		}
	}

	public int Gem {
		get {
			int result = GM.GameInfo.StatusInfo.Coin;
			if (result < 0) {
				result = 0;
			}
			return result;
		}
	}

	// Use this for initialization
	void Start () {
		// _gem is still 0 here, so the first play counts up from zero.
		_countupEffect.Play ((float)_gem, (float)Gem, 0.0f, iTween.EaseType.linear, iTween.LoopType.none);
		_gem = Gem;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateView ();
	}

	private void UpdateView()
	{
		if (_gem != Gem) {
			_countupEffect.Play ((float)_gem, (float)Gem);
			_gem = Gem;
		}
	}
}
