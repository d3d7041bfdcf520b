/*
 * Year and month picker popup built from two recycling wheels. Awake hooks each UIWrapContent's
 * item initialization to a handler that maps the item's realIndex to a cycling value. It also
 * recenters each wheel when onStartProcFinished fires and seeds each wheel with six picker items.
 * OnSelected closes the popup and reports the two centered values with day 1, and OnCancel closes
 * it and raises evCancel.
 */
using UnityEngine;

public class csSelectAgePopup : csPopupComponentBase {
	
	[SerializeField]
	private UIWrapContent _wrap01;
	[SerializeField]
	private UICenterOnChild _centerOnChild01;
	
	[SerializeField]
	private UIWrapContent _wrap02;
	[SerializeField]
	private UICenterOnChild _centerOnChild02;

	[SerializeField]
	private GameObject _centerObj;

	public delegate void Cancel();
	public event Cancel evCancel;

	public delegate void Selected(int year, int month, int day);
	public event Selected evSelected;

	[SerializeField]
	private UIPanel[] _panelDepthSorts;


	public static csSelectAgePopup createInstanceFromPrefab(){
		csSelectAgePopup popup = csAssistFunc.LoadTargetProjectPrefab<csSelectAgePopup>(C.MAINROOT(), "Common", "SelectAgePopup");
		// The listed panels are stacked on consecutive depths above the popup foreground, so
		// foreground 10 gives 11, 12 and 13 for three panels.
		if(popup._panelDepthSorts != null){
			int depth = csPopup.getForegroundDepth();
			for(int i = 0; i < popup._panelDepthSorts.Length; i++){
				popup._panelDepthSorts[i].depth = depth + 1 + i;
			}
		}
		return popup;
	}
	
	protected override void Awake()
	{
		base.Awake();

		_wrap01.onInitializeItem += evInitializeItem01;
		_wrap01.onStartProcFinished += delegate() {
			_centerOnChild01.Recenter();
		};
		
		_wrap02.onInitializeItem += evInitializeItem02;
		_wrap02.onStartProcFinished += delegate() {
			_centerOnChild02.Recenter();
		};
		
		// The numbers 1 to 6 given here are replaced through resetNumber whenever the wrap content
		// initializes an item.
		for(int i = 0; i < 6; i++){
			addItem01(i+1);
		}
		
		for(int i = 0; i < 6; i++){
			addItem02(i+1);
		}
	}
	
	private csPickerItem addItem01(int coinNum)
	{
		csPickerItem coin = csAssistFunc.LoadProjectPrefab<csPickerItem>("Common", "PickerItemYear");
		coin.Init(coinNum, _centerObj, csPickerItem.Type.Year);
		coin.transform.parent = _wrap01.transform;
		
		return coin;
	}
	
	private csPickerItem addItem02(int coinNum){
		csPickerItem coin = csAssistFunc.LoadProjectPrefab<csPickerItem>("Common", "PickerItemMonth");
		coin.Init(coinNum, _centerObj, csPickerItem.Type.Month);
		coin.transform.parent = _wrap02.transform;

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
		csPickerItem item01 = _centerOnChild01.centeredObject.GetComponent<csPickerItem>();
		csPickerItem item02 = _centerOnChild02.centeredObject.GetComponent<csPickerItem>();
		if(evSelected != null){
			if(item01 != null && item02 != null){
				// The day is always reported as 1. If either centered object lacks a csPickerItem,
				// the popup reports 0, 0, 1 instead.
				evSelected(item01.Number, item02.Number, 1);
			}
			else{
				evSelected(0, 0, 1);
			}
		}
	}

	private void evInitializeItem01(GameObject go, int wrapIndex, int realIndex){
		// Cycles through the 71 years 1945 to 2015. realIndex 0 gives 40, which is 1985, and 1
		// gives 1984. 40 gives 0, which is 1945. 41 gives -1, which folds to 70, which is 2015.
		int num = -realIndex + 40;
		num %= 71;
		if(num < 0){
			num *= -1;
			num = 71 - num;
		}
		
		csPickerItem coin = go.GetComponent<csPickerItem>();
		coin.resetNumber(num + 1945);
	}
	
	private void evInitializeItem02(GameObject go, int wrapIndex, int realIndex){
		// realIndex 0 shows month 1. realIndex 1 gives -1, which folds to 11 and shows 12.
		// realIndex -1 shows 2. Values therefore cycle through 1 to 12.
		int num = -realIndex;
		num %= 12;
		if(num < 0){
			num *= -1;
			num = 12 - num;
		}
		
		csPickerItem coin = go.GetComponent<csPickerItem>();
		coin.resetNumber(num + 1);
	}
}
