/*
 * Shows the status KitaPoint value, floored at zero, through a count-up effect. Start plays from
 * 0, and each Update replays from the last shown value when the value has changed.
 */
using UnityEngine;

public class csKitaPointLabelCount : MonoBehaviour {

	[SerializeField]
	private csLabelCountupEffect _countupEffect;
	private int _kitaPoint;

	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) {
				_gm = C.GM ();
			}
			return _gm;
		}
	}

	public int KitaPoint {
		get {
			int result = GM.GameInfo.StatusInfo.KitaPoint;
			if (result < 0) {
				result = 0;
			}
			return result;
		}
	}

	// Use this for initialization
	void Start () {
		_countupEffect.Play ((float)_kitaPoint, (float)KitaPoint, 0.0f, iTween.EaseType.linear, iTween.LoopType.none);
		_kitaPoint = KitaPoint;
	}
	
	// Update is called once per frame
	void Update () {
		UpdateView ();
	}

	private void UpdateView()
	{
		// Only a change since the last recorded value triggers Play; e.g. a change from 40 to 55
		// plays 40 to 55 and records 55.
		if (_kitaPoint != KitaPoint) {
			_countupEffect.Play ((float)_kitaPoint, (float)KitaPoint);
			_kitaPoint = KitaPoint;
		}
	}
}
