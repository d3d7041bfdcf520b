/*
 * One pulldown row: getPulldownItem loads the row prefab and sets its title, index and widget
 * size. OnSelectItem reports the row and its index through evPulldownItem.
 */
using UnityEngine;

public class csPulldownItem : MonoBehaviour {

	public delegate void PulldownItem(csPulldownItem item, int index);
	public event PulldownItem evPulldownItem;

	[SerializeField]
	private UILabel _labelTitle;
	public UILabel LabelTitle{
		get{
			return _labelTitle;
		}
	}

	[SerializeField]
	private UIWidget _widget;
	public UIWidget Widget{
		get{
			return _widget;
		}
	}

	private string _title;
	public string Title{
		get{
			return _title;
		}
	}

	public static csPulldownItem getPulldownItem(string title, int index, int width, int height){
		csPulldownItem t = csAssistFunc.LoadTargetProjectPrefab<csPulldownItem>(C.MAINROOT(), "Common", "PulldownItem");
		t._title = title;
		t._itemIndex = index;
		t._widget.width = width;
		t._widget.height = height;
		t.LabelTitle.text = title;
		return t;
	}

	private int _itemIndex;
	public int ItemIndex{
		get{
			return _itemIndex;
		}
	}

	private void Start()
	{
		// Start writes the stored title to the label again, so after the first frame the label
		// shows _title.
		_labelTitle.text = _title;
	}

	private void OnDestroy()
	{
		// Drops all subscribers when the row is destroyed.
		evPulldownItem = null;
	}

	public void OnSelectItem(){
		if(evPulldownItem != null){
			evPulldownItem(this, _itemIndex);
		}
	}
}
