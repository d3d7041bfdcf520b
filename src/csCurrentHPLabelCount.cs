/*
 * Shows the player's HP through a count-up label. Whenever the clamped HP changes, a new count
 * starts from the last shown value.
 */
using UnityEngine;


///////////////////////////////////////////////////////////////////
//方  法：csCurrentHPLabelCount
//目  的：csCurrentHPLabelCount.cs
//备忘录：
///////////////////////////////////////////////////////////////////
public class csCurrentHPLabelCount : MonoBehaviour
{
	private const int CHP_MAX = 999;

	[SerializeField] private csLabelCountupEffect _countupEffect;

	private int _hp = 0;
	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) {
				_gm = C.GM ();
			}

			return _gm;
		}
	}

	public int HP {
		get { 
			int w = GM.GameInfo.StatusInfo.HP;
			// Keeps the shown value within 0–999, so an HP of 1200 shows 999 and a negative HP
			// shows 0.
			return Mathf.Clamp (w, 0, CHP_MAX); 
		}
	}

	private void Start ()
	{
		// The first play runs from 0 to the current HP with the extra arguments 0f, linear easing
		// and no looping. Later changes use Play's shorter overload.
		_countupEffect.Play ((float)_hp, (float)HP, 0f, iTween.EaseType.linear, iTween.LoopType.none);
		_hp = HP;
	}

	private void Update ()
	{
		UpdateView ();
	}

	private void UpdateView ()
	{
		if (_hp != HP) {
			_countupEffect.Play ((float)_hp, (float)HP);
			_hp = HP;
		}
	}
}
