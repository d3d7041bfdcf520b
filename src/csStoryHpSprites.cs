/*
 * Shows HP as a row of sprites, giving the first HP entries one sprite name and the rest the
 * other. It redraws only when the status HP changes, and the -99 set in Start forces the first
 * draw.
 */
using UnityEngine;


public class csStoryHpSprites : MonoBehaviour {
	[SerializeField] UISprite[] _spritesHp;

	private int _hp;

	private csGameManager _gm;
	public csGameManager GM {
		get {
			if (_gm == null) {
				_gm = C.GM ();
			}
			return _gm;
		}
	}

	// Use this for initialization
	protected void Start () {
		int init = -99;
		_hp = init;
		UpdateView ();
	}
	
	// Update is called once per frame
	void Update () {
		UpdateView ();
	}

	private void UpdateView()
	{
		if (_hp != GM.GameInfo.StatusInfo.HP) {
			_hp = GM.GameInfo.StatusInfo.HP;

			for (int n = 0; n < _spritesHp.Length; n++) {
				_spritesHp[n].spriteName = (n < _hp) ? "img_header_tkcircle1" : "img_header_tkcircle2";
			}
		}
	}

}
