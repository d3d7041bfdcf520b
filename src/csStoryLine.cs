/*
 * Presents story rows as a phone chat that opens, collects one message per row and closes.
 * startLine parses the header row into shared initialize info, plays the open animation forward
 * and asks the main story to reset its drawing. When the animation's end event fires, status moves
 * from Open to Talk and OnTap requests the next row. Each row arrives through setRowData, which
 * marks the previous message read and appends a new item. endLine flags that no more rows follow
 * and adds the last one; the next tap plays the animation backwards, and its start event then
 * returns status to Wait and reports the mode finished.
 */
using UnityEngine;

/// <summary>
/// Story line.
/// </summary>
public class csStoryLine : csStoryAnotherModeBase {

	/// <summary>
	/// Story line status.
	/// </summary>
	private enum StoryLineStatus : int {
		/// <summary>
		/// Wait is idle, Open is the opening animation, Talk accepts rows, and Close is the reverse
		/// animation.
		/// </summary>
		Wait = 0,
		Open = 1,
		Talk = 2,
		Close = 3
	}

	#region フィールド
	[SerializeField] private UnityEngine.Animation _anim;
	[SerializeField] private UIScrollView _scrollView;
	[SerializeField] private UIPanel _panelNextScenario;
	[SerializeField] private csMoePhoneGrid _grid;
	[SerializeField] private UIWidget _widgetDammy;
	[SerializeField] private UILabel _labelGroupTitle;
	[SerializeField] private UILabel _labelInputLabel;
	[SerializeField] private UISprite _spriteTapIcon;
	private StoryLineStatus _status;
	private csStoryLineItem _currentLineItem;
	private csStoryLineInitializeInfo _initializeInfo;
	/// <summary>
	/// Set by endLine so the next tap closes the phone instead of asking for a row.
	/// </summary>
	private bool _isNextRowNotFound;
	#endregion

	#region STATIC
	public static readonly float kVALUE_PHONE_WIDTH = 705f;
	public static readonly float kVALUE_INPUTLABEL_WIDTH = 400f;
	/// <summary>
	/// Floor for the filler widget height; reaching it turns scrolling on.
	/// </summary>
	public static readonly int kVALUE_SCROLL_MINIMUM_HEIGHT = 2;

	public static csStoryLine createInstanceFromPrefab(csStoryAnimation storyAni, FinishedAnotherMode ev, NextRowAnotherMode evNext, NeedResetMainStoryDraws evNeedReset, MoveHome evMoveHome) {
		csStoryLine line = null;
		GameObject prefab = csAssistFunc.LoadTargetProjectPrefab( C.MAINROOT(), "Story", "Line" );
		if ( prefab != null ) {
			line = prefab.GetComponent<csStoryLine>();
			if ( line != null ) {
				line._storyAni = storyAni;
				line._evFinishedAnotherMode = ev;
				line._evNextRow = evNext;
				line._evResetMainStory = evNeedReset;
				line._evMoveHome = evMoveHome;
			}
		}
		// Null when the prefab or its component is missing, and the callbacks are then not stored.
		return line;
	}
	#endregion

	#region プライベートメソッド群
	/// <summary>
	/// Sets the phone view.
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="dataManager">Data manager.</param>
	private void setPhoneView (csStory.RowData row, csStoryDataManager dataManager) {
		if (0 < row.Bg.Length && row.Bg[0] != null) {
			string imageName = row.Bg[0].Org;
		}
	}
	#endregion

	#region パブリックメソッド群
	public override bool isEnableNextRowData() {
		bool ret = false;
		// Rows are accepted only between the open and close animations.
		if (_status == StoryLineStatus.Talk) {
			ret = true;
		}
		return ret;
	}

	public override bool setRowData(csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas) {

		// ヘッダ情報を設定する
		this.setPhoneView(row, dataManager);

		// 旧ラインを完了済みにする
		if (_currentLineItem != null) {
			_currentLineItem.SetAlreadyRead();
		}

		// 情報を追加する！
		csStoryLineItem item = csStoryLineItem.createInstanceFromPrefab(row.getDirectCurrentRow(), dataManager, _initializeInfo);
		// Each new item starts 4.5 item heights below the grid origin.
		item.transform.localPosition = new Vector3( 0, -(item.height*4.5f), 0 );
		// Example: a filler of 600 with items 100 high shrinks to 450, 300, 150 and then clamps at
		// 2, which enables scrolling; the clamp's upper bound is the current height, so the filler
		// never grows.
		_widgetDammy.height = Mathf.Clamp((int)(_widgetDammy.height - item.height*1.5f), kVALUE_SCROLL_MINIMUM_HEIGHT, _widgetDammy.height);
		if (_widgetDammy.height == kVALUE_SCROLL_MINIMUM_HEIGHT) {
			_scrollView.enabled = true;
		}
		_grid.AddChild(item.transform);
		// Rows with a second character number put their text in the input label, hidden at alpha
		// 0.
		string inputLabelText = (row.UCharNo2 != 0) ? row.Content : string.Empty;
		_labelInputLabel.text = inputLabelText;
		_labelInputLabel.alpha = 0f;
		_currentLineItem = item;
		return true;
	}

	/// <summary>
	/// Starts the line.
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="dataManager">Data manager.</param>
	/// <param name="storyDatas">Story datas.</param>
	public void startLine (csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas) {
		_isNextRowNotFound = false;
		_status = StoryLineStatus.Open;
		_spriteTapIcon.gameObject.SetActive(true);

		// The row content here is the header string; every item created afterwards shares this
		// parsed instance.
		_initializeInfo = new csStoryLineInitializeInfo(row.Content);
		// Speed 1 from time 0 plays the opening forward from the start.
		_anim.animation["Anim_MoePhoneOpen"].speed = 1;
		_anim.animation["Anim_MoePhoneOpen"].time = 0;
		_anim.Play();
		this.setPhoneView(row, dataManager);

		_labelGroupTitle.text = _initializeInfo.GroupName;

		if (_evResetMainStory != null) {
			_evResetMainStory();
		}
	}

	/// <summary>
	/// Ends the line.
	/// </summary>
	/// <param name="row">Row.</param>
	/// <param name="dataManager">Data manager.</param>
	/// <param name="storyDatas">Story datas.</param>
	public void endLine (csStory.RowData row, csStoryDataManager dataManager, csStoryDatas storyDatas) {
		// The flag is set first, so the item added next is treated as the last one.
		_isNextRowNotFound = true;
		this.setRowData(row, dataManager, storyDatas);
	}
	#endregion

	#region ボタンアクション
	public void OnTap () {
		if (_isNextRowNotFound) {
			_spriteTapIcon.gameObject.SetActive(false);
			if (_status != StoryLineStatus.Close) {
				// Speed -1 from the full length plays the opening backwards as the close.
				_anim.animation["Anim_MoePhoneOpen"].speed = -1;
				_anim.animation["Anim_MoePhoneOpen"].time = _anim.animation["Anim_MoePhoneOpen"].length;
				_anim.Play();
				_status = StoryLineStatus.Close;
			}
		} else {
			if (_evNextRow != null) {
				_evNextRow();
			}
		}
	}

	/// <summary>
	/// Raises the move home event.
	/// </summary>
	public void OnMoveHome () {
		_evMoveHome();
	}
	#endregion

	#region アニメイベント
	public void evMoePhoneOpenStart () {
		// The start event also fires when opening, but status is Open then, so only the reverse
		// run finishes the mode.
		if (_status == StoryLineStatus.Close) {
			_status = StoryLineStatus.Wait;
			if (_evFinishedAnotherMode != null) {
				_evFinishedAnotherMode();
			}
		}
	}

	public void evMoePhoneOpenEnd () {
		// Talk is entered before OnTap, which then requests the first row.
		if (_status == StoryLineStatus.Open) {
			_status = StoryLineStatus.Talk;
			this.OnTap();
		}
	}
	#endregion
}
