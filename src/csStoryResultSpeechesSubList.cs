/*
 * Lists the speeches of one character and reports when the player commits to one. init fills item
 * slots that are already placed, while addItem creates new items from a prefab. Both wire the same
 * two-step selection: the first tap on an item selects it and clears the others, and a tap on the
 * already selected item raises evSpeechItemCommitDoubt with its speech info.
 */
using UnityEngine;

using System.Collections.Generic;

public class csStoryResultSpeechesSubList : MonoBehaviour {
	public delegate void SpeechItemCommitDoubt(csStoryResultSpeechInfo speechInfo);

	public event SpeechItemCommitDoubt evSpeechItemCommitDoubt;

	// PROPERTY -------------------------------------------

	// protected ----------------------
	// private ------------------------
	// Unity Inspector ----------------
	[SerializeField]
	private UIGrid _grid = null;
	[SerializeField]
	private UIScrollView _scrollView = null;
	[SerializeField]
	private GameObject _emptyObjectBottom = null;
	[SerializeField]
	private csStoryResultSpeechesSubListItem[] _speechItems = null;

	// METHOD ---------------------------------------------
	private List<csStoryResultSpeechesSubListItem> _listItems = new List<csStoryResultSpeechesSubListItem>();

	// PUBLIC -------------------------
	void OnDestroy() {
		// Clearing the event drops outside handlers when this object is destroyed.
		evSpeechItemCommitDoubt = null;
	}

	/// <summary>
	/// 컴포넌트의 데이터 초기화
	/// </summary>
	/// <param name="speechList">리스트에 표시할 데이터</param>
	/// <param name="charNo">범인 캐릭터 번호</param>
	public void init(List<csStoryResultSpeechInfo> speechList, int charNo) {
		int speechPos = 0;
		// Only speeches with a matching CharNo are placed, in list order, into consecutive slots.
		// For charNo 3 and CharNos 1, 3, 3, 2, 3, the entries at positions 1, 2 and 4 fill slots
		// 0, 1 and 2, so _speechItems needs at least as many slots as there are matches.
		foreach (csStoryResultSpeechInfo info in speechList) {
			if (charNo == info.CharNo) {
				csStoryResultSpeechesSubListItem item = _speechItems[speechPos];
				item.init(info);
				_listItems.Add(item);
				item.evSelectSpeechItem += (item2) => {
					if (item2.IsSelect) {
						if (evSpeechItemCommitDoubt != null) {
							evSpeechItemCommitDoubt(item2.SpeechInfo);
						}
					} else {
						// This loop runs over every slot, including slots init never filled, and
						// selects only the tapped item.
						foreach (csStoryResultSpeechesSubListItem item_ in _speechItems) {
							item_.SetSelect(item_ == item2);
						}
					}
				};
				item.evHintSpeechItem += (item3) => {
					csPopup.showPopupOK(
						string.Empty,
						"hint",
						item3.SpeechInfo.Judgement,
						(key) => { }
					);
				};
				speechPos++;
			}
		}
	}

	/// <summary>
	/// 데이터를 기반으로 리스트에 표시할 아이템 보여줌
	/// </summary>
	/// <param name="info"></param>
	private void addItem(csStoryResultSpeechInfo info) {
		string prefabUri = "Project/Thief/Prefabs/StoryResult/StoryResultSpeechesSubListItem";
		csStoryResultSpeechesSubListItem item = csAssistFunc.LoadResObj(gameObject, prefabUri).GetComponent<csStoryResultSpeechesSubListItem>();
		item.init(info);
		item.evSelectSpeechItem += (item2) => {
			if (item2.IsSelect) {
				if (evSpeechItemCommitDoubt != null) {
					evSpeechItemCommitDoubt(item2.SpeechInfo);
				}
			} else {
				// Here deselection covers only the items in _listItems.
				foreach (csStoryResultSpeechesSubListItem item_ in _listItems) {
					item_.SetSelect(item_ == item2);
				}
			}
		};
		item.evHintSpeechItem += (item3) => {
			csPopup.showPopupOK(
				string.Empty,
				"hint",
				item3.SpeechInfo.Judgement,
				(key) => { }
			);
		};
		_grid.AddChild(item.gameObject.transform, false);
		_listItems.Add(item);
	}

	/// <summary>
	/// 선택된 아이템을 정보를 반환함
	/// </summary>
	/// <returns></returns>
	public csStoryResultSpeechesSubListItem GetSelectedItem() {
		// This searches _listItems, which addItem fills and which also holds the slots set up by
		// init.
		return _listItems.Find((x) => { return x.IsSelect; });
	}
}
