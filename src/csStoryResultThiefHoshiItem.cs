/*
 * Shows one cleared or failed mark with an optional coin label. setData must run before Start,
 * which applies the stored values.
 */
using UnityEngine;

public class csStoryResultThiefHoshiItem : MonoBehaviour {
	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UISprite _sprite = null;
	[SerializeField]
	private UILabel _label = null;

	// METHOD ---------------------------------------------
	bool _isClear;
	int _addCoin;

	// PUBLIC -------------------------
	// Unity Function -----------------
	void Start() {
		// Negative coin amounts are clamped to 0, so -5 shows an empty label just as 0 does.
		if (_addCoin < 0) { _addCoin = 0; }

		if (_isClear) {
			_sprite.spriteName = "img_doubt_complete";
		} else {
			_sprite.spriteName = "img_doubt_failed";
		}

		if (_addCoin == 0) {
			_label.text = string.Empty;
		} else {
			// @d in the localized text is replaced with the coin count.
			_label.text = csGameManager.GetString("ST000046").Replace("@d", _addCoin.ToString()	);
		}
	}

	// Unity Inspector ----------------
	public void setData(bool isClear, int addCoin) {
		_isClear = isClear;
		_addCoin = addCoin;
	}

	void Update() { }
}
