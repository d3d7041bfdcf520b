/*
 * Drives a siori menu whose buttons fly out to target points and fade in, then send the choice to
 * the story as OnUseSiori with siori01–03 or as OnShop. Opening turns on the sprites and collider
 * and starts move, spin and fade tweens, with evUpdateOpen applying each fade step and evEndOpen
 * ending the animating state. Closing runs the reverse toward this object's position and finishes
 * in evEndClose, which clears _isOpen and hides everything. While a tween runs, open, close and
 * select requests are ignored.
 */
using UnityEngine;
using System;

//栞メニュー
public class csStorySioriMenu : csStoryUserStatusPartsBase
{
	private enum BtnState
	{
		Gold,
		Silver,
		Paper,
		Shop
	}

	[SerializeField]
	private BoxCollider _collider;

	[SerializeField]
	private GameObject[] _objTargets; //!< 栞メニュー移動ターゲット位置

	[SerializeField]
	private UISprite[] _spriteSioriMenus; //!< 栞メニューのスプライト

	[SerializeField]
	private UISprite _spriteBG; //!< 栞メニューのスプライト背景

	[SerializeField]
	private UISprite _spriteBtnDammy;

	//メニュー開いているかどうかフラグ
	private bool _isOpen;
	//メニューアニメーション中フラグ
	private bool _isAnimating;

	[SerializeField]
	private float _duration = 0.4f;

	[SerializeField]
	private float _delay = 0.05f;

	[SerializeField]
	private float _shadow = 70;

	[SerializeField]
	private iTween.EaseType _easeTypeOpen = iTween.EaseType.easeOutBack;

	[SerializeField]
	private iTween.EaseType _easeTypeClose = iTween.EaseType.easeInBack;

	/// <summary>
	/// 栞メニューが開いているかどうか
	/// </summary>
	public bool IsOpen
	{
		get { return _isOpen; }
	}

	public bool IsAnimating
	{
		get { return _isAnimating; }
	}

	private void Update()
	{
		// Every mouse button release requests a close, and the guard in CloseMenu drops it when
		// the menu is closed or still moving.
		if (Input.GetMouseButtonUp(0))
		{
			CloseMenu(true);
		}
	}

	//ボタンを動作状態にするかどうか
	private void SetBtnsActive(bool isActive)
	{
		for (int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			_spriteSioriMenus[i].gameObject.SetActive(isActive);
		}
	}

	/// <summary>
	/// 各種栞メニューボタンを選択時の処理
	/// </summary>
	public void OnSelected()
	{
		//アニメーション中か未だ開かれていなかったら処理行かない
		if (_isAnimating || !_isOpen) return;

		//選択された栞メニューによる処理
		BtnState state = (BtnState)Enum.Parse(typeof(BtnState), UIButton.current.name); //クリックされた透明ボタンの名前と栞メニューステイトの名前は一緒、Enumのパースを利用して、UIButtonの名前から栞メニューステイトの値を取得。
		// Enum.Parse needs the UIButton's name to equal a BtnState name and throws otherwise; the
		// three siori buttons pass siori01, siori02 and siori03.
		switch (state)
		{
			case BtnState.Gold:
			{
				Parent.Story.OnUseSiori("siori01");
				break;
			}
			case BtnState.Silver:
			{
				Parent.Story.OnUseSiori("siori02");
				break;
			}
			case BtnState.Paper:
			{
				Parent.Story.OnUseSiori("siori03");
				break;
			}
			// The Shop button, like any unmatched state, calls OnShop.
			case BtnState.Shop:
			default:
			{
				Parent.Story.OnShop();
				break;
			}
		}
	}

	/// <summary>
	/// 栞メニュー開く
	/// </summary>
	public void OpenMenu(bool isAnimating)
	{
		//アニメーション中か既に開かれていたら処理行かない
		if (_isAnimating || _isOpen) return;
		//選択されていないボタンはとりあえずアクティブにして、処理する
		SetBtnsActive(true);
		_collider.enabled = true;
		// Target i belongs to sprite i, so _objTargets must be at least as long as
		// _spriteSioriMenus.
		for (int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			GameObject target = _objTargets[i];
			//栞メニューをターゲットの位置へアニメーション出来るように
			iTweenManager.MoveToXY(target.transform.position.x, target.transform.position.y, _duration, _delay, _spriteSioriMenus[i].gameObject, _easeTypeOpen.ToString());
			iTweenManager.RotateToZ(720, _duration, _spriteSioriMenus[i].gameObject);
		}
		_isAnimating = true;
		// The menu counts as open from the start of its animation, while it counts as closed only
		// once the closing animation finishes.
		_isOpen = true;
		// Calling the update with 0 first sets everything transparent, so nothing flashes before
		// the tween begins.
		evUpdateOpen(0.0f);
		//栞メニューの移動間の時間を一括処理
		iTweenManager.PlayWithHashTable(0.0f, 1.0f, _duration, _delay, "evUpdateOpen", _easeTypeOpen.ToString(), iTween.LoopType.none, gameObject, "evEndOpen", gameObject);
	}

	//栞メニュー開く処理更新
	private void evUpdateOpen(float v)
	{
		// The shadow scales with 1.6·v and caps at _shadow from v = 0.625, and button alpha equals
		// v. At v = 0.25 the background alpha is 28 / 255 ≈ 0.11 and the buttons are at 0.25.
		float shadow = this._shadow * Mathf.Clamp01(v * 1.6f);
		float alpha = Mathf.Clamp01(v);

		this._spriteBG.alpha = shadow / 255f;
		this._spriteBtnDammy.alpha = alpha;

		for(int i=0; i<this._spriteSioriMenus.Length; i++) {
			this._spriteSioriMenus[i].alpha = alpha;
		}
	}

	//栞メニィを開いた時の終了段階
	private void evEndOpen()
	{
		this._isAnimating = false;
	}

	//栞メニューを閉じる
	public void CloseMenu(bool isAnimating)
	{
		//アニメーション中か未だ開かれていなかったら処理行かない
		if (_isAnimating || !_isOpen) return;
		for (int i = 0; i < _spriteSioriMenus.Length; i++)
		{
			// The closing target is this object's position, so the sprites converge on the menu's
			// own origin.
			GameObject target = gameObject;
			//栞メニューを元の位置へアニメーション出来るように
			iTweenManager.MoveToXY(target.transform.position.x, target.transform.position.y, _duration, _delay, _spriteSioriMenus[i].gameObject, _easeTypeClose.ToString());
			iTweenManager.RotateToZ(-720, _duration, _spriteSioriMenus[i].gameObject);
		}
		_isAnimating = true;
		evUpdateClose(0.0f);
		//栞メニューの移動間の時間を一括処理
		iTweenManager.PlayWithHashTable(0.0f, 1.0f, _duration, _delay, "evUpdateClose", _easeTypeClose.ToString(), iTween.LoopType.none, gameObject, "evEndClose", gameObject);
	}
	private void evUpdateClose(float v){
		// The shadow drops to zero by v = 0.625 and the buttons vanish from v = 0.7. At v = 0.5
		// the background is 14 / 255 ≈ 0.05 and the buttons are at 0.2.
		float shadow = this._shadow - this._shadow * Mathf.Clamp01 (v * 1.6f);
		float alpha = Mathf.Clamp01 (1.0f - v - 0.3f);

		this._spriteBG.alpha = shadow / 255f;
		this._spriteBtnDammy.alpha = alpha;

		for (int i = 0; i < this._spriteSioriMenus.Length; i++) {
			this._spriteSioriMenus [i].alpha = alpha;
		}
	}

	//メニィを閉じた時の終了段階
	private void evEndClose()
	{
		// Hiding the sprites and collider waits for the close tween to end, so the fade-out
		// remains visible.
		_isAnimating = false;
		_isOpen = false;
		SetBtnsActive(false);
		_collider.enabled = false;
	}

}
