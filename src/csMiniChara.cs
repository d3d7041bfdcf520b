/*
 * Shows a draggable character overlay with one or two portrait textures, a typed message in a
 * single or twin speech bubble, and an optional button that opens a coin popup. setData picks the
 * solo or twin layout, flips portraits out and back in with rotate-and-fade tweens, and starts
 * timers that move _showStatus from ShowAnimation to Show and raise evFinishedShowMessage four
 * seconds later. hideChara stops that work, fades everything out, and after half a second clears
 * the portraits and sets Hide. press and Update together let a touch drag the overlay, fading the
 * message panel while it moves.
 */
using System.Collections;
using UnityEngine;

public class csMiniChara : MonoBehaviour
{
	private const string kAniShowBtn = "MiniCharaPopupBtnOpen";

	private const string kAniHideBtn = "MiniCharaPopupBtnClose";

	[SerializeField]
	private UITexture _tex01;

	[SerializeField]
	private UITexture _tex02;

	[SerializeField]
	private UITexture _texMessageBG;

	[SerializeField]
	private UITexture _texTwinMessageBG;

	[SerializeField]
	private UILabel _labelMessage;

	[SerializeField]
	private UILabel _labelTwinMessage;

	[SerializeField]
	private TypeEffect _typeEffect;

	[SerializeField]
	private TypeEffect _typeEffectTwin;

	[SerializeField]
	private Animation _aniOnceBtn;

	[SerializeField]
	private Animation _aniTwinBtn;

	[SerializeField]
	private GameObject _btnOnce;

	[SerializeField]
	private GameObject _btnTwin;

	[SerializeField]
	private UIPanel _messagePanel;

	private const float kShowDuration = 0.5f;

	/// <summary>
	/// True only between press(true) and press(false); Update moves the overlay only while it is
	/// set.
	/// </summary>
	private bool _isMoveEnable;

	/// <summary>
	/// Holds the converted touch position from the previous frame, which Update uses as this
	/// frame's target.
	/// </summary>
	private Vector3 _moveStartPos = Vector3.zero;

	/// <summary>
	/// Distance from the overlay's origin to the grab point, so the overlay keeps its place under
	/// the finger instead of jumping its origin to the touch.
	/// </summary>
	private Vector3 _moveOffsetPos = Vector3.zero;

	/// <summary>
	/// Moves ShowAnimation to Show via finishShowAnimation and HideAnimation to Hide via hideDelay;
	/// both coroutines check the value before changing it, so a newer call wins.
	/// </summary>
	private csMiniChara.ShowStatus _showStatus;

	/// <summary>
	/// evChangeCharImg01 and evChangeCharImg02 read image names from here when a fade ends, so a
	/// setData call before then changes which image loads.
	/// </summary>
	private csMapMiniParser.RowData _data;

	public event csMiniChara.FinishedShowMessage evFinishedShowMessage;

	public bool IsMoveEnable
	{
		get
		{
			return this._isMoveEnable;
		}
	}

	public csMiniChara.ShowStatus CharaShowStatus
	{
		get
		{
			return this._showStatus;
		}
	}

	/// <summary>
	/// On press, the start touch and grab offset are captured before the panel fades out; on
	/// release the panel fades back in.
	/// </summary>
	public void press(bool isDown)
	{
		this._isMoveEnable = isDown;
		if (isDown)
		{
			this._moveStartPos = this.convertMouse(this.getMousePos());
			this._moveOffsetPos = this._moveStartPos - base.transform.localPosition;
			this.hideAlphaAnimation(this._messagePanel.gameObject);
		}
		else
		{
			this.showAlphaAnimation(this._messagePanel.gameObject);
		}
	}

	private void Start()
	{
	}

	private void OnDestroy()
	{
	}

	private void Update()
	{
		Vector3 vector = this.getMousePos();
		if (this._isMoveEnable)
		{
			// This reduces to localPosition = _moveStartPos - _moveOffsetPos, using last frame's
			// touch: touch at (100,50) and offset (20,10) puts the overlay at (80,40), so it
			// trails the finger by one frame.
			base.transform.localPosition += this._moveStartPos - (base.transform.localPosition + this._moveOffsetPos);
			this._moveStartPos = this.convertMouse(vector);
		}
	}

	/// <summary>
	/// Opens the coin popup only when the row's PopupId resolves and the player lacks its
	/// recommended coin; a completed purchase reloads the STORY_MAP scene.
	/// </summary>
	public void OnShowPopup()
	{
		csSetPopupParser.csSetPopupInfo setPopupInfo = C.GM().StrMgr.SetPopup.getSetPopupInfo(this._data.PopupId);
		if (setPopupInfo != null && !csRecommandCoinMoneyPopup.IsHaveRecommandCoin(C.GM(), setPopupInfo))
		{
			csRecommandCoinMoneyPopup csRecommandCoinMoneyPopup = csRecommandCoinMoneyPopup.createInstanceFromPrefab();
			csRecommandCoinMoneyPopup.setData(setPopupInfo);
			csRecommandCoinMoneyPopup.evFinishedBuyCoin += delegate
			{
				C.GM().MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
			};
		}
	}

	/// <summary>
	/// Turning back to Y = 0 over 0.5 s completes the flip that starts edge-on at 90 degrees.
	/// </summary>
	private void showRotateAnimation(GameObject obj)
	{
		iTweenManager.RotateToY(0f, 0.5f, 0f, iTween.LoopType.none, obj, "linear");
	}

	/// <summary>
	/// Turning to 90 degrees leaves the texture edge-on, so a new image can be set while it is not
	/// visible.
	/// </summary>
	private void hideRotateAnimation(GameObject obj)
	{
		iTweenManager.RotateToY(90f, 0.5f, 0f, iTween.LoopType.none, obj, "linear");
	}

	private void showAlphaAnimation(GameObject obj)
	{
		this.showAlphaAnimation(obj, null, null);
	}

	/// <summary>
	/// Fades alpha from 0 to 1 over 0.5 s, with values delivered through the "updateAlpha" handler.
	/// </summary>
	private void showAlphaAnimation(GameObject obj, string message, GameObject callbackObj)
	{
		if (string.IsNullOrEmpty(message) || callbackObj == null)
		{
			iTweenManager.PlayWithHashTable("alpha", 0f, 1f, 0.5f, "updateAlpha", iTween.EaseType.linear.ToString(), obj);
		}
	}

	private void hideAlphaAnimation(GameObject obj)
	{
		this.hideAlphaAnimation(obj, null, null);
	}

	/// <summary>
	/// With a message and target, the fade-out also passes that message name and object;
	/// evChangeCharImg01 and evChangeCharImg02 are referenced in this class only by those strings.
	/// </summary>
	private void hideAlphaAnimation(GameObject obj, string message, GameObject callbackObj)
	{
		if (string.IsNullOrEmpty(message) || callbackObj == null)
		{
			iTweenManager.PlayWithHashTable("alpha", 1f, 0f, 0.5f, "updateAlpha", iTween.EaseType.linear.ToString(), obj);
		}
		else
		{
			iTweenManager.PlayWithHashTable(1f, 0f, 0.5f, "updateAlpha", iTween.EaseType.linear.ToString(), obj, message, callbackObj);
		}
	}

	/// <summary>
	/// Each call replaces _data and always starts a new finishTypeDelay, even when neither layout
	/// branch runs.
	/// </summary>
	public void setData(csMapMiniParser.RowData data)
	{
		this._data = data;
		// The show timer starts only from None, Hide or HideAnimation. A new row arriving while the
		// overlay is shown just replaces the content.
		if (this._showStatus == csMiniChara.ShowStatus.None || this._showStatus == csMiniChara.ShowStatus.Hide || this._showStatus == csMiniChara.ShowStatus.HideAnimation)
		{
			base.StartCoroutine(this.finishShowAnimation());
		}
		// Solo is chosen when the row is not twin and is either solo or only the first portrait is
		// filled; twin requires a non-solo row that is twin or has both portraits filled. A row
		// with neither flag and an empty first portrait matches neither, so text and images stay
		// unchanged.
		bool flag = !data.IsTwin && ((this._tex01.mainTexture != null && this._tex02.mainTexture == null) || data.IsSolo);
		bool flag2 = !data.IsSolo && ((this._tex01.mainTexture != null && this._tex02.mainTexture != null) || data.IsTwin);
		if (flag)
		{
			// An existing portrait with a new name flips out and reloads through the fade
			// callback; an empty portrait loads at once and flips in from 90 degrees; an existing
			// portrait with an empty name is kept.
			if (this._tex01.mainTexture == null || !string.IsNullOrEmpty(data.CharImg01))
			{
				if (this._tex01.mainTexture != null)
				{
					csAssistFunc.RotationformSetY(this._tex01.transform, 0f);
					this.hideRotateAnimation(this._tex01.gameObject);
					this.hideAlphaAnimation(this._tex01.gameObject, "evChangeCharImg01", base.gameObject);
				}
				else
				{
					csAssistFunc.RotationformSetY(this._tex01.transform, 90f);
					this.showRotateAnimation(this._tex01.gameObject);
					this.showAlphaAnimation(this._tex01.gameObject);
					this._tex01.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + data.CharImg01);
					this._tex01.MakePixelPerfect();
				}
			}
			// Alpha at or below zero counts as hidden, so a visible bubble is not faded in again,
			// and the other layout's bubble is faded out.
			if (this._texMessageBG.alpha <= 0f)
			{
				this.showAlphaAnimation(this._texMessageBG.gameObject);
				this.showAlphaAnimation(this._labelMessage.gameObject);
			}
			if (this._texTwinMessageBG.alpha > 0f)
			{
				this.hideAlphaAnimation(this._texTwinMessageBG.gameObject);
				this.hideAlphaAnimation(this._labelTwinMessage.gameObject);
			}
			this._typeEffect.SetText(data.Message, 0);
			this._labelMessage.fontSize = data.FontSize;
			// The button opens only if it is inactive and the player does not already have the
			// recommended coin for this PopupId; a row without a PopupId closes an active button.
			if (!string.IsNullOrEmpty(data.PopupId))
			{
				if (!this._btnOnce.activeSelf)
				{
					if (!csRecommandCoinMoneyPopup.IsHaveRecommandCoin(data.PopupId))
					{
						this._btnOnce.SetActive(true);
						this._aniOnceBtn.clip = this._aniOnceBtn.GetClip("MiniCharaPopupBtnOpen");
						this._aniOnceBtn.clip.frameRate = 0f;
						this._aniOnceBtn.Play();
					}
				}
			}
			else if (this._btnOnce.activeSelf)
			{
				// The close clip plays while the coroutine waits 0.5 s before deactivating the
				// button, so the clip is not cut off.
				base.StartCoroutine(this.gameObjectOffBtn());
				this._aniOnceBtn.clip = this._aniOnceBtn.GetClip("MiniCharaPopupBtnClose");
				this._aniOnceBtn.clip.frameRate = 0f;
				this._aniOnceBtn.Play();
			}
			if (this._btnTwin.activeSelf)
			{
				base.StartCoroutine(this.gameObjectOffBtnTwin());
				this._aniTwinBtn.clip = this._aniTwinBtn.GetClip("MiniCharaPopupBtnClose");
				this._aniTwinBtn.clip.frameRate = 0f;
				this._aniTwinBtn.Play();
			}
		}
		else if (flag2)
		{
			// Same portrait rule as the solo branch, applied to both portraits, each with its own
			// callback name.
			if (this._tex01.mainTexture == null || !string.IsNullOrEmpty(data.CharImg01))
			{
				if (this._tex01.mainTexture != null)
				{
					csAssistFunc.RotationformSetY(this._tex01.transform, 0f);
					this.hideRotateAnimation(this._tex01.gameObject);
					this.hideAlphaAnimation(this._tex01.gameObject, "evChangeCharImg01", base.gameObject);
				}
				else
				{
					csAssistFunc.RotationformSetY(this._tex01.transform, 90f);
					this.showRotateAnimation(this._tex01.gameObject);
					this.showAlphaAnimation(this._tex01.gameObject);
					this._tex01.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + data.CharImg01);
					this._tex01.MakePixelPerfect();
				}
			}
			if (this._tex02.mainTexture == null || !string.IsNullOrEmpty(data.CharImg02))
			{
				if (this._tex02.mainTexture != null)
				{
					csAssistFunc.RotationformSetY(this._tex02.transform, 0f);
					this.hideRotateAnimation(this._tex02.gameObject);
					this.hideAlphaAnimation(this._tex02.gameObject, "evChangeCharImg02", base.gameObject);
				}
				else
				{
					csAssistFunc.RotationformSetY(this._tex02.transform, 90f);
					this.showRotateAnimation(this._tex02.gameObject);
					this.showAlphaAnimation(this._tex02.gameObject);
					this._tex02.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + data.CharImg02);
					this._tex02.MakePixelPerfect();
				}
			}
			if (this._texTwinMessageBG.alpha <= 0f)
			{
				this.showAlphaAnimation(this._texTwinMessageBG.gameObject);
				this.showAlphaAnimation(this._labelTwinMessage.gameObject);
			}
			if (this._texMessageBG.alpha > 0f)
			{
				this.hideAlphaAnimation(this._texMessageBG.gameObject);
				this.hideAlphaAnimation(this._labelMessage.gameObject);
			}
			this._typeEffectTwin.SetText(data.Message, 0);
			this._labelTwinMessage.fontSize = data.FontSize;
			if (!string.IsNullOrEmpty(data.PopupId))
			{
				if (!this._btnTwin.activeSelf)
				{
					if (!csRecommandCoinMoneyPopup.IsHaveRecommandCoin(data.PopupId))
					{
						this._btnTwin.SetActive(true);
						this._aniTwinBtn.clip = this._aniTwinBtn.GetClip("MiniCharaPopupBtnOpen");
						this._aniTwinBtn.clip.frameRate = 0f;
						this._aniTwinBtn.Play();
					}
				}
			}
			else if (this._btnTwin.activeSelf)
			{
				base.StartCoroutine(this.gameObjectOffBtnTwin());
				this._aniTwinBtn.clip = this._aniTwinBtn.GetClip("MiniCharaPopupBtnClose");
				this._aniTwinBtn.clip.frameRate = 0f;
				this._aniTwinBtn.Play();
			}
			if (this._btnOnce.activeSelf)
			{
				base.StartCoroutine(this.gameObjectOffBtn());
				this._aniOnceBtn.clip = this._aniOnceBtn.GetClip("MiniCharaPopupBtnClose");
				this._aniOnceBtn.clip.frameRate = 0f;
				this._aniOnceBtn.Play();
			}
		}
		// Earlier finishTypeDelay runs are not stopped here, so calls at 0 s and 2 s raise the
		// event at 4 s and 6 s if the status is then Show.
		base.StartCoroutine(this.finishTypeDelay());
	}

	public void showChara(csMapMiniParser.RowData data)
	{
		this.setData(data);
	}

	public void hideChara()
	{
		// Only tweens on this object are stopped; child fades are then restarted as fade-outs
		// below.
		iTween.Stop(base.gameObject);
		// Stopping coroutines first cancels pending show and type timers, so evFinishedShowMessage
		// cannot fire after hiding. It must come before the button coroutines below start, or they
		// would be stopped too.
		base.StopAllCoroutines();
		if (this._tex01.alpha > 0f)
		{
			this.hideAlphaAnimation(this._tex01.gameObject);
			this.hideRotateAnimation(this._tex01.gameObject);
		}
		if (this._tex02.alpha > 0f)
		{
			this.hideAlphaAnimation(this._tex02.gameObject);
			this.hideRotateAnimation(this._tex02.gameObject);
		}
		if (this._texMessageBG.alpha > 0f)
		{
			this.hideAlphaAnimation(this._texMessageBG.gameObject);
			this.hideAlphaAnimation(this._labelMessage.gameObject);
		}
		if (this._texTwinMessageBG.alpha > 0f)
		{
			this.hideAlphaAnimation(this._texTwinMessageBG.gameObject);
			this.hideAlphaAnimation(this._labelTwinMessage.gameObject);
		}
		if (this._btnOnce.activeSelf)
		{
			base.StartCoroutine(this.gameObjectOffBtn());
			this._aniOnceBtn.clip = this._aniOnceBtn.GetClip("MiniCharaPopupBtnClose");
			this._aniOnceBtn.clip.frameRate = 0f;
			this._aniOnceBtn.Play();
		}
		if (this._btnTwin.activeSelf)
		{
			base.StartCoroutine(this.gameObjectOffBtnTwin());
			this._aniTwinBtn.clip = this._aniTwinBtn.GetClip("MiniCharaPopupBtnClose");
			this._aniTwinBtn.clip.frameRate = 0f;
			this._aniTwinBtn.Play();
		}
		// Set before hideDelay starts, so a setData within the next 0.5 s moves the status to
		// ShowAnimation and keeps hideDelay from clearing the textures.
		this._showStatus = csMiniChara.ShowStatus.HideAnimation;
		base.StartCoroutine(this.hideDelay());
	}

	/// <summary>
	/// Reached when the portrait's fade-out ends: loads the current row's image while edge-on, then
	/// rotates it back and fades it in.
	/// </summary>
	private void evChangeCharImg01()
	{
		this._tex01.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + this._data.CharImg01);
		this._tex01.MakePixelPerfect();
		csAssistFunc.RotationformSetY(this._tex01.transform, 90f);
		this.showRotateAnimation(this._tex01.gameObject);
		this.showAlphaAnimation(this._tex01.gameObject);
	}

	private void evChangeCharImg02()
	{
		this._tex02.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + this._data.CharImg02);
		this._tex02.MakePixelPerfect();
		csAssistFunc.RotationformSetY(this._tex02.transform, 90f);
		this.showRotateAnimation(this._tex02.gameObject);
		this.showAlphaAnimation(this._tex02.gameObject);
	}

	/// <summary>
	/// Reads only the first touch in screen pixels; with no touch it returns Vector3.zero.
	/// </summary>
	private Vector3 getMousePos()
	{
		Vector3 zero = Vector3.zero;
		if (Input.touches.Length > 0)
		{
			Touch touch = Input.touches[0];
			zero = touch.position;
		}
		return zero;
	}

	/// <summary>
	/// Converts through the main camera to world space, then scales x and y by half of C.kSC_HEIGHT
	/// so the result can be used with transform.localPosition.
	/// </summary>
	private Vector3 convertMouse(Vector3 cursor)
	{
		cursor = Camera.main.ScreenToWorldPoint(cursor);
		cursor.x *= C.kSC_HEIGHT * 0.5f;
		cursor.y *= C.kSC_HEIGHT * 0.5f;
		return cursor;
	}

	/// <summary>
	/// Waits the same 0.5 s as the close clip before deactivating, which keeps activeSelf true
	/// until then.
	/// </summary>
	private IEnumerator gameObjectOffBtn()
	{
		yield return new WaitForSeconds(0.5f);
		this._btnOnce.SetActive(false);
		yield break;
	}

	private IEnumerator gameObjectOffBtnTwin()
	{
		yield return new WaitForSeconds(0.5f);
		this._btnTwin.SetActive(false);
		yield break;
	}

	/// <summary>
	/// Clears both portraits only if no show has started meanwhile, so the next setData treats them
	/// as empty when choosing a layout.
	/// </summary>
	private IEnumerator hideDelay()
	{
		yield return new WaitForSeconds(0.5f);
		if (this._showStatus != csMiniChara.ShowStatus.HideAnimation)
		{
			yield break;
		}
		this._tex01.mainTexture = null;
		this._tex02.mainTexture = null;
		this._showStatus = csMiniChara.ShowStatus.Hide;
		yield break;
	}

	/// <summary>
	/// The status changes at once, so calls made during the 0.5 s see ShowAnimation.
	/// </summary>
	private IEnumerator finishShowAnimation()
	{
		this._showStatus = csMiniChara.ShowStatus.ShowAnimation;
		yield return new WaitForSeconds(0.5f);
		if (this._showStatus == csMiniChara.ShowStatus.ShowAnimation)
		{
			this._showStatus = csMiniChara.ShowStatus.Show;
		}
		yield break;
	}

	/// <summary>
	/// Fires four seconds after setData only if the overlay reached Show and is still there.
	/// </summary>
	private IEnumerator finishTypeDelay()
	{
		yield return new WaitForSeconds(4f);
		if (this._showStatus == csMiniChara.ShowStatus.Show && this.evFinishedShowMessage != null)
		{
			this.evFinishedShowMessage();
		}
		yield break;
	}

	/// <summary>
	/// None is the starting value and, like Hide and HideAnimation, lets setData start a new show
	/// timer.
	/// </summary>
	public enum ShowStatus
	{
		None,
		ShowAnimation,
		Show,
		HideAnimation,
		Hide
	}

	public delegate void FinishedShowMessage();
}
