/*
 * Base for story history entries that resize themselves to fit their message. setData stores the
 * name and text and, if a content label exists, measures the printed text. It sets the label to
 * that height, grows the host widget by the same amount and re-centres both labels vertically.
 * Start later copies the stored strings into the labels, skipping empty ones.
 */
using UnityEngine;

//================================================================================
//	ストーリー履歴アイテム基本クラス
//================================================================================


//================================================================================
/**
 * 	ストーリー履歴アイテム基本クラス
 */
//================================================================================
public abstract class csStoryHistoryItemBase : MonoBehaviour {

	[SerializeField] protected UILabel _labelName;
	[SerializeField] protected UILabel _labelContent;
	protected string _strName;
	protected string _strContent;

	//--------------------------------------------------------------------------------
	//  プロパティ
	//--------------------------------------------------------------------------------
	protected UILabel labelName { get { return _labelName; } }
	protected UILabel labelContent { get { return _labelContent; } }

	//--------------------------------------------------------------------------------
	//  基底オーバーライド
	//--------------------------------------------------------------------------------
	protected virtual void Awake () {

	}

	//--------------------------------------------------------------------------------
	//  基底オーバーライド
	//--------------------------------------------------------------------------------
	protected virtual void Start () {
		if (_labelName != null && !string.IsNullOrEmpty(_strName)) {
			_labelName.text = _strName;
		}
		if (_labelContent != null && !string.IsNullOrEmpty(_strContent)) {
			_labelContent.text = _strContent;
		}
	}


	//--------------------------------------------------------------------------------
	//  viwewから呼ばれる
	//--------------------------------------------------------------------------------
	public virtual void setData (string charName, string message) {

		_strName = charName;
		_strContent = message;

		// Without a content label, only the strings are stored for Start to use.
		if (labelContent == null) {
			return;
		}

		//----------------------------------------
		// ウィジェット拡張処理
		//----------------------------------------
		UIWidget widget = GetComponent<UIWidget> ();

		//拡張前のHeight保持
		int defulatViewHeight = widget.height - labelContent.height;
		//----------------------------------
		//ラベルの調整
		//----------------------------------
		labelContent.text = message;
		// The label is refreshed first because CalculatePrintedSize measures with the settings
		// UpdateNGUIText has just loaded.
		labelContent.MakePixelPerfect ();
		labelContent.UpdateNGUIText ();
		Vector2 size = NGUIText.CalculatePrintedSize (message);

		if (labelName != null) {
			// Text shorter than one line is raised to font size plus one so the row never
			// collapses.
			if (size.y < labelName.fontSize) {
				size.y = (labelName.fontSize + 1);
			}
		}
		if (labelContent != null) {
			if (size.y < labelContent.fontSize) {
				size.y = (labelContent.fontSize + 1);
			}
		}
		labelContent.height = Mathf.RoundToInt (size.y);

		//背景の高さ調整
		widget.height =  labelContent.height + defulatViewHeight;

		// Example: a widget of 120 with a label of 40 keeps 80 of padding; text measuring 100
		// makes the widget 180 and places the label at 90 - 40 = 50.
		csAssistFunc.LocalTransformSetY( labelContent.transform, widget.height*0.5f - defulatViewHeight* 0.5f );

		if (labelName != null) {
			// The name label takes the same height and offset so both labels stay aligned.
			labelName.height = labelContent.height;
			csAssistFunc.LocalTransformSetY( labelName.transform, widget.height*0.5f - defulatViewHeight* 0.5f );
		}

	}

}
