/*
 * Number picker popup that works like the coin picker, but its range and starting value come from
 * createInstanceFromPrefab rather than game state. Awake wires the six-item recycling wheel, hides
 * the grid and stacks three panels above the popup foreground. The item handler maps realIndex to
 * values from 1 to _max. OnSelected closes the popup and reports the item with the smallest
 * absolute world y, or 0 if there is none.
 */
using UnityEngine;

public class csSelectNumberPopup : csPopupComponentBase {
	
	[SerializeField]
	private UIScrollView _scrollView;
	
	[SerializeField]
	private UIPanel _frontPanel;
	
	[SerializeField]
	private UIGrid _grid;
	
	[SerializeField]
	private UIWrapContent _wrap;
	[SerializeField]
	private UICenterOnChild _centerOnChild;
	
	[SerializeField]
	private GameObject _centerObj;
	
	public delegate void Cancel();
	public event Cancel evCancel;
	
	public delegate void Selected(int num);
	public event Selected evSelected;
	
	private int _initIndex;
	private int _max = 1;
	private string _str;

	/// <summary>
	/// max is used as a modulus in evInitializeItem, so it must be positive; _max defaults to 1.
	/// </summary>
	public static csSelectNumberPopup createInstanceFromPrefab(int initIndex, int max, string str = null){
		csSelectNumberPopup popup = csAssistFunc.LoadTargetProjectPrefab<csSelectNumberPopup>(C.MAINROOT(), "Common", "SelectNumberPopup");
		popup._max = max;
		popup._initIndex = initIndex;
		popup._str = str;
		return popup;
	}
	
	protected override void Awake()
	{
		base.Awake();
		
		_wrap.onInitializeItem += evInitializeItem;
		_wrap.onStartProcFinished += delegate() {
			_centerOnChild.Recenter();
		};
		
		for(int i = 0; i < 6; i++){
			addItem(i+1, false);
		}
		_grid.gameObject.SetActive(false);
		
		int depth = csPopupComponentBase.getForegroundDepth();
		
		UIPanel panel = this.gameObject.GetComponent<UIPanel>();
		if(panel != null){
			panel.depth = depth + 1;
		}
		
		panel = _scrollView.gameObject.GetComponent<UIPanel>();
		if(panel != null){
			panel.depth = depth + 2;
		}
		if(_frontPanel != null){
			_frontPanel.depth = depth + 3;
		}
	}
	
	private csPickerItem addItem(int coinNum, bool isGrid)
	{
		csPickerItem coin = csAssistFunc.LoadProjectPrefab<csPickerItem>("Common", "PickerItem");
		coin.Init(coinNum, _centerObj);
		coin.transform.parent = _wrap.transform;
		
		return coin;
	}
	
	public void OnCancel(){
		OnBack();
		if(evCancel != null){
			evCancel();
		}
	}
	
	public void OnSelected()
	{
		OnBack();
		
		csPickerItem[] items = _wrap.transform.GetComponentsInChildren<csPickerItem>();
		csPickerItem closestItem = null;
		// When two children have the same absolute y, the earlier one is kept.
		foreach(var item in items){
			if(closestItem == null){
				closestItem = item;
			}
			else{
				float y = item.transform.position.y;
				float y2 = closestItem.transform.position.y;
				
				if(y < 0){
					y *= -1;
				}
				if(y2 < 0){
					y2 *= -1;
				}
				
				if(y < y2){
					closestItem = item;
				}
			}
		}
		
		if(evSelected != null){
			if(closestItem != null){
				
				evSelected(closestItem.Number);
			}
			else{
				evSelected(0);
			}
		}
	}
	
	private void evInitializeItem(GameObject go, int wrapIndex, int realIndex){
		// realIndex 0 always shows initIndex + 1. With initIndex 2 and max 5, realIndex 0 shows 3.
		// realIndex 3 gives -1, which folds to 4 and shows 5.
		int num = realIndex - _initIndex;
		num *= -1;
		num %= _max;
		if(num < 0){
			num = _max + num;
		}
		
		csPickerItem coin = go.GetComponent<csPickerItem>();
		coin.resetNumber(num + 1);
	}
}
