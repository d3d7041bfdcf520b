/*
 * One speech row. init shows the speech text, and its buttons raise evSelectSpeechItem or
 * evHintSpeechItem with the item itself. A tap does not change the selection; the owning list
 * decides and calls SetSelect, which also shows or hides the highlight object.
 */
using UnityEngine;

public class csStoryResultSpeechesSubListItem : MonoBehaviour {
	public delegate void SpeechItemDelegate(csStoryResultSpeechesSubListItem item);

	public event SpeechItemDelegate evSelectSpeechItem;
	public event SpeechItemDelegate evHintSpeechItem;

	// PROPERTY -------------------------------------------
	public bool IsSelect { get { return _isSelect; } }
	public csStoryResultSpeechInfo SpeechInfo { get { return _speechInfo; } }
	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UILabel _labelSpeech = null;
	[SerializeField]
	private GameObject _objSelected = null;
	// METHOD ---------------------------------------------
	private bool _isSelect = false;
	private csStoryResultSpeechInfo _speechInfo;

	// PUBLIC -------------------------
	void OnDestroy() {
		// Clearing both events releases the list's handlers when the row is destroyed.
		evSelectSpeechItem = null;
		evHintSpeechItem = null;
	}

	/// <summary>
	/// 데이터를 추가
	/// </summary>
	/// <param name="info"></param>
	public void init(csStoryResultSpeechInfo info) {
		// info must be non-null, because its Speech text is read right away.
		_speechInfo = info;
		_labelSpeech.text = _speechInfo.Speech;
	}

	// Unity Inspector ----------------
	public void OnSelectSpeech() {
		if (evSelectSpeechItem != null) {
			evSelectSpeechItem(this);
		}
	}

	public void SetSelect(bool isSelect) {
		_isSelect = isSelect;
		_objSelected.SetActive(_isSelect);
	}

	public void OnHint() {
		if (evHintSpeechItem != null) {
			evHintSpeechItem(this);
		}
	}
}
