/*
 * Shows one suspect's name in a list item and reports that suspect when the item is chosen.
 */
using UnityEngine;

public class csStorySuspectSelectItem : MonoBehaviour {
	public delegate void TouchItem(SuspectData data);
	public event TouchItem evTouchItem;
	
	#region SERIALIZED
	
	[SerializeField] private UILabel	_labelTitle;
	
	#endregion

	private SuspectData _data;
	
	/// <summary>
	/// Init must run before Start, or the title label keeps its default text.
	/// </summary>
	void Start () {
		if (_data != null) {
			csStringManager strMgr = C.GM().StrMgr;
			_labelTitle.text = strMgr.CharProfile.getName(_data.CharNo.ToString());
		}
	}

	public void Init(SuspectData info) {
		_data = info;
	}

	public void OnMoveStory(){
		if(evTouchItem != null) {
			evTouchItem(_data);
		}
	}
}
