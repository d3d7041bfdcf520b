/*
 * One tappable choice row. setData reads the row's type code from SelectData, sets the label and
 * collider, and plays a staggered drop-and-fade entrance. OnSelectItem ignores taps while the
 * entrance runs, when the owning csSelectObj is not waiting or has already selected, or before the
 * label is fully opaque. A first tap highlights the row and reports it; tapping a highlighted row
 * only reports it again. hideObj plays either the shared select effect or a plain fade. iTween
 * calls updateAlpha, finishedShowAni, FinishSelectEffectScale and FinishAnimation by their string
 * names, so renaming them breaks the animations.
 */
using UnityEngine;

public class csSelectItem : MonoBehaviour
{
	public const string kSELECT_TYPE_NORMAL = "N";
	public const string kSELECT_TYPE_SECRET = "S";
	public const string kSELECT_TYPE_DONTSELECT = "D";
	
	public enum Type{
		Normal,
		Secret,
		DontSelect,
		Hide,
	}
	
	[SerializeField]
	private csSelectObj _selectObj;
	[SerializeField]
	private UILabel _labelMessage;
	[SerializeField]
	private UISprite _spriteBG;
	[SerializeField]
	private byte _myIndex;
	
	/// <summary>
	/// Captured in Awake; each entrance snaps back here before moving, so repeated setData calls do
	/// not drift downward.
	/// </summary>
	private Vector3 _originPos = Vector3.zero;
	
	private Type _type = Type.Hide;

	/// <summary>
	/// The selectdata.
	/// </summary>
	private SelectData _selectData;

	/// <summary>
	/// すでに選択したとき、色変更用変数
	/// </summary>
	private bool _isHighlight;

	/// <summary>
	/// True from showObj until iTween calls finishedShowAni; while true, taps are ignored.
	/// </summary>
	private bool _isAnimationing;
	
	public string Link {
		get{
			return _selectData.link;
		}
	}
	
	public string LocalId {
		get {
			return _selectData.localId;
		}
	}
	
	public string MasterId {
		get {
			return _selectData.masterId;
		}
	}

	public bool IsHighlight {
		get {
			return _isHighlight;
		}
	}

	public bool IsAnimationing {
		get {
			return _isAnimationing;
		}
	}
	
	private void Awake()
	{
		_originPos = transform.position;
	}
	
	/// <summary>
	/// 選択肢の初期化
	/// </summary>
	private void InitItems(string message)
	{
		// Hide turns the children off, and the other three types turn them on.
		switch (_type) {
			case Type.Normal:
				setActive(true);
				break;
			case Type.Secret:
				setActive(true);
				break;
			case Type.DontSelect:
				setActive(true);
				break;
			case Type.Hide:
				setActive(false);
				break;
		}		
	}
	
	public void setData(SelectData data, int index)
	{
		_selectData = data;
		// Highlight and background are reset first, so a reused row never keeps an earlier
		// selection's tint.
		_isHighlight = false;
		setBgColor();
		// Null data hides the whole object and plays no entrance.
		if (data == null) {
			_type = Type.Hide;
			setLabel(string.Empty);
			NGUITools.SetActive(gameObject, false);
		} else {
			NGUITools.SetActive (gameObject, true);
			BoxCollider bCol = gameObject.GetComponent<BoxCollider> ();
			// "N" and "S" rows are tappable. "D" shows its text but disables the collider. Any
			// other code empties the label and disables the collider, yet the object stays active
			// and still animates in.
			switch(_selectData.type) {
				case kSELECT_TYPE_NORMAL:
					bCol.enabled = true;
					_type = Type.Normal;
					setLabel(_selectData.text);
					break;
				case kSELECT_TYPE_SECRET:
					bCol.enabled = true;
					_type = Type.Secret;
					setLabel(_selectData.text);
					break;
				case kSELECT_TYPE_DONTSELECT:
					bCol.enabled = false;
					_type = Type.DontSelect;
					setLabel (_selectData.text);
					break;
				default:
					bCol.enabled = false;
					_type = Type.Hide;
					setLabel(string.Empty);
					break;
			}
			showObj(index);
		}
	}
	
	private void setLabel(string message)
	{
		_labelMessage.text = message;
	}
	
	public void setBgColor()
	{
		// White when not highlighted, otherwise the same tan tint the select effect uses.
		if (!_isHighlight) {
			_spriteBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		} else {
			_spriteBG.color = new Color(0.878f, 0.756f, 0.631f, 1.0f);
		}
	}
	
	public void resetStatsAndColorAni()
	{
		// Rewrites the colour only when the row was highlighted, then clears the flag in every
		// case.
		if (_isHighlight) {
			_spriteBG.color = new Color(1.0f, 1.0f, 1.0f, 1.0f);
		}
		
		_isHighlight = false;
	}

	private void setActive(bool isActive)
	{
		NGUITools.SetActiveChildren(gameObject, isActive);
	}
	
	/// <summary>
	/// 選択肢を選んだとき
	/// </summary>
	public void OnSelectItem()
	{
		if (_isAnimationing) {
			return;
		}
		if (!_selectObj.IsWaitForSelect || _selectObj.IsSelected) {
			return;
		}
		// The label is below full opacity while a fade is running, so taps land only on a fully
		// shown row.
		if (_labelMessage.alpha < 1.0f) {
			return;
		}
		if (_isHighlight) { // 以前選択したもの
			// 一つ以前の選択肢に戻す
			_selectObj.OnSelectItem(this);
		} else {
			// このそれ以外のすべては戻す
			_selectObj.OnResetHighlightItems();
			_isHighlight = true;
			this.setBgColor();
			_selectObj.OnSetHighlightAnimation();
			// サーバーに送信
			_selectObj.OnSelectItem(this);
		}
	}
	
	/// <summary>
	/// 表示アニメーション開始
	/// </summary>
	private void showObj(int index)
	{
		_isAnimationing = true;
		updateBgAlpha(0.0f);
		updateLbAlpha(0.0f);
		float delay = 0.1f * _myIndex;

		Vector3 targetPos = this._originPos;
		targetPos.y += -0.015f;
		// The row jumps back to its origin and then moves down 0.015 over 0.2 s after the delay.
		// The alpha tweens from 0 to 1 over the same time through updateAlpha.
		transform.position = this._originPos;
		iTweenManager.MoveAddY(-0.015f, 0.2f, delay, gameObject, "linear");
		// finishedShowAni on this object is the completion callback that releases the tap lock.
		iTweenManager.PlayWithHashTable(0.0f, 1.0f, 0.2f, delay, "updateAlpha", "linear",
			gameObject, "finishedShowAni", gameObject);
	}

	/// <summary>
	/// 非表示
	/// </summary>
	public void hideObj(bool isSelected)
	{
		// The chosen row places the shared effect sprite at its own local y. Over 1 s with
		// easeOutQuad, the sprite scales to 1.7 × 1.3 and fades from 1 to 0.
		// FinishSelectEffectScale then continues the sequence.
		if (isSelected) {
			string ease = "easeOutQuad";
			float time = 1.0f;

			_selectObj.SpriteSelectEffect.transform.LocalTransformSetY(transform.localPosition.y);
			_selectObj.SpriteSelectEffect.transform.ScaleformSetXAndY(1.0f, 1.0f);
			_selectObj.SpriteSelectEffect.gameObject.SetActive(true);
			_selectObj.SpriteSelectEffect.color = new Color(0.878f, 0.756f, 0.631f, 0.5f);
			iTweenManager.ScaleTo(1.7f, 1.3f, time, ease, _selectObj.SpriteSelectEffect.gameObject,
			                      "FinishSelectEffectScale", this.gameObject);
			iTweenManager.PlayWithHashTable(1.0f, 0.0f, time, "updateAlpha", ease,
				_selectObj.SpriteSelectEffect.gameObject);
		} else {
			// Rows that were not chosen drop and fade out over 0.35 s with no completion callback.
			iTweenManager.MoveAddY(-0.015f, 0.35f, gameObject, "linear");
			iTweenManager.PlayWithHashTable(1.0f, 0.0f, 0.35f, "updateAlpha", "linear",
			                                gameObject
				);
		}
	}
	
	public void hideObjNoAni()
	{
		// Makes the row invisible at once, while it stays active and keeps its collider.
		updateAlpha(0.0f);
	}
	
	public void finishedShowAni()
	{
		_isAnimationing = false;
	}
	
	public void FinishSelectEffectScale()
	{
		_selectObj.SpriteSelectEffect.gameObject.SetActive(false);
		// After the effect, the row itself fades out over 0.2 s following a 0.2 s delay, then
		// FinishAnimation runs.
		iTweenManager.PlayWithHashTable(1.0f, 0.0f, 0.2f, 0.2f,
			"updateAlpha", "linear",
			this.gameObject, "FinishAnimation", this.gameObject);
	}
	
	public void FinishAnimation()
	{
		// Hands this row back to csSelectObj as the end of the select sequence.
		_selectObj.FinishSelectEffectScale(this);
	}

	/// <summary>
	/// 背景とテキストのアルファ値設定
	/// </summary>
	private void updateAlpha(float val)
	{
		updateBgAlpha(val);
		updateLbAlpha(val);
	}
	
	/// <summary>
	/// 背景のアルファ値設定
	/// </summary>
	private void updateBgAlpha(float val)
	{
		_spriteBG.alpha = val;
	}
	
	/// <summary>
	/// テキストのアルファ値設定
	/// </summary>
	private void updateLbAlpha(float val)
	{
		_labelMessage.alpha = val;
	}
}
