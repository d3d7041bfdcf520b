/*
 * Coin-count picker popup. Awake wires a recycling wheel of six picker items, hides the grid, and
 * stacks this panel, the scroll view and the front panel at foreground depth +1, +2 and +3. The
 * wheel's item handler maps realIndex to values from 1 to the player's coin count. OnSelected
 * closes the popup and reports the item whose world y is nearest zero, or 0 if there is none.
 */
using UnityEngine;

public class csSelectCoinPopup : csPopupComponentBase {
	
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

	public delegate void Selected(int coin);
	public event Selected evSelected;


	public static csSelectCoinPopup createInstanceFromPrefab(){
		csSelectCoinPopup popup = csAssistFunc.LoadTargetProjectPrefab<csSelectCoinPopup>(C.MAINROOT(), "Common", "SelectCoinPopup");
		
		return popup;
	}
	
	protected override void Awake()
	{
		base.Awake();

		_wrap.onInitializeItem += evInitializeItem;
		// Recenter runs once the wrap reports onStartProcFinished, so a value sits centered from
		// the start.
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
		// Compares absolute world y values; on a tie, the earlier item is kept.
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
		// Coin is the modulus, so it must be positive. With 10 coins, height is 4: realIndex 0
		// shows 5 and realIndex 4 shows 1. realIndex 5 gives -1, which folds to 9 and shows 10.
		int height = GM.GameInfo.StatusInfo.Coin - 1;
		if(height > 4){
			height = 4;
		}
		int num = realIndex - height;
		num *= -1;
		num %= GM.GameInfo.StatusInfo.Coin;
		if(num < 0){
			num = GM.GameInfo.StatusInfo.Coin + num;
		}
		
		csPickerItem coin = go.GetComponent<csPickerItem>();
		coin.resetNumber(num + 1);
	}
}
