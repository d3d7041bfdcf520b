/*
 * Dropdown list: AddItem and AddItems build csPulldownItem rows in a grid and route each row's
 * selection event into evPulldownItem. That handler updates the title label, raises evPulldown
 * only when the index changes, and closes the list if it is open. OnPulldown toggles open and
 * closed by tweening a value from 0 to 1 over 0.3 s or from 1 to 0 over 0.2 s. The evUpdate
 * callback sizes the background and fades the rows, and evEnd clears the animating flag. Start
 * records the default sizes that closing restores.
 */
using UnityEngine;
using System.Collections.Generic;

public class csPulldown : MonoBehaviour {

	public delegate void Pulldown(int index);
	public event Pulldown evPulldown; 
	
	[SerializeField]
	private UIPanel _panel;
	
	[SerializeField]
	private UIWidget _widget;

	[SerializeField]
	private UILabel _labelTitle;

	[SerializeField]
	private UISprite _spriteBG;

	[SerializeField]
	private UIGrid _gridItems;

	[SerializeField]
	private UIWidget _widgetItems;


	public float cellWidth = 150;
	public float cellHeight = 60;
	
	private List<csPulldownItem> _pulldownItemList;
	private int _currentIndex = -1;
	/// <summary>
	/// Setting the index takes the same path as a tap: it updates the title, fires evPulldown if
	/// the index differs, and closes an open list. The index must be valid for the item list.
	/// </summary>
	public int CurrentIndex{
		get{
			return _currentIndex;
		}
		set{
			int i = value;
			evPulldownItem(_pulldownItemList[i], i);
			_currentIndex = i;
		}
	}

	public static csPulldown getPulldown(){
		csPulldown t = csAssistFunc.LoadTargetProjectPrefab<csPulldown>(C.MAINROOT(), "Common", "Pulldown");
		return t;
	}

	private int _defaultWidgetWidth;
	private int _defaultWidgetHeight;
	private int _defaultSpriteBGWidth;
	private int _defaultSpriteBGHeight;
	private void Start()
	{
		_gridItems.cellWidth = _spriteBG.width;
		_gridItems.cellHeight = cellHeight;
		_defaultWidgetWidth = _widget.width;
		_defaultWidgetHeight = _widget.height;
		_defaultSpriteBGWidth = _spriteBG.width;
		_defaultSpriteBGHeight = _spriteBG.height;
		_widgetItems.alpha = 0f;
		_panel.depth = csAssistFunc.getForegroundDepth() + 1;
		_gridItems.Reposition();
	}

	private void OnDestroy()
	{
		evPulldown = null;
	}

	public void AddItem(string title){
		if(_pulldownItemList == null){
			_pulldownItemList = new List<csPulldownItem>();
		}
		int index = _pulldownItemList.Count;
		csPulldownItem item = csPulldownItem.getPulldownItem(title, index, (int)cellWidth, (int)cellHeight);
		// Rows are named by zero-padded index, so index 7 becomes PulldownItem007.
		item.name = "PulldownItem" + index.ToString("000");
		item.evPulldownItem += new csPulldownItem.PulldownItem(evPulldownItem);
		_gridItems.AddChild(item.transform);
		_pulldownItemList.Add(item);
		_gridItems.Reposition();
	}
	public void AddItems(List<string> titles){
		
		if(_pulldownItemList == null){
			_pulldownItemList = new List<csPulldownItem>();
		}
		foreach(string title in titles){
			int index = _pulldownItemList.Count;
			csPulldownItem item = csPulldownItem.getPulldownItem(title, index, (int)cellWidth, (int)cellHeight);
			item.name = "PulldownItem" + index.ToString("000");
			item.evPulldownItem += new csPulldownItem.PulldownItem(evPulldownItem);
			_gridItems.AddChild(item.transform);
			_pulldownItemList.Add(item);
		}
		_gridItems.Reposition();
	}
	private void evPulldownItem(csPulldownItem item, int index){
		_labelTitle.text = item.Title;
		if(_currentIndex != index){

		if(evPulldown != null){
			evPulldown(index);
		}
		}
		
	
		_currentIndex = index;
		if(_isOpen){
			OnPulldown();
		}
	}
	
	private bool _isOpen;
	private bool _isAnimating;
	public void OnPulldown(){
		// Toggles are ignored until evEnd clears _isAnimating, so a tap during a tween changes
		// nothing.
		if(_isAnimating){
			return;
		}
		_isOpen = !_isOpen;
		
		if(_isOpen){
			_spriteBG.width = _defaultSpriteBGWidth;
			if(PlayOpen()){
				// While open, the widget is stretched to twice C.kSC_WIDTH by twice C.kSC_HEIGHT.
				// Closing restores the sizes recorded in Start.
				_widget.width = (int)(C.kSC_WIDTH * 2);
				_widget.height = (int)(C.kSC_HEIGHT * 2);
				_panel.depth = csAssistFunc.getForegroundDepth() + 1;
			}
		}
		else{
			_spriteBG.width = _defaultSpriteBGWidth;
			if(PlayClose()){
				_widget.width = _defaultWidgetWidth;
				_widget.height = _defaultWidgetHeight;
				_panel.depth = csAssistFunc.getForegroundDepth() + 1;
			}
		}
	}
	
	private bool PlayOpen()
	{
		if(_isAnimating){
			return false;
		}
		_isAnimating = true;
		iTweenManager.PlayWithHashTable(0f, 1f, 0.3f, 0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject); 
		return true;
	}
	
	private bool PlayClose()
	{
		if(_isAnimating){
			return false;
		}
		_isAnimating = true;
		iTweenManager.PlayWithHashTable(1f, 0f, 0.2f, 0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject); 
		return true;
	}
	
	private void evUpdate(float v){
		// The first half of the tween grows the background and the second half fades the rows in.
		// With 4 rows of 60 at v = 0.75, the background is 240 taller than its default and the row
		// alpha is 0.5.
		float bgValue = Mathf.Clamp01(v / 0.5f);
		float itemValue = Mathf.Clamp01((v - 0.5f) / 0.5f); 
		
		_spriteBG.height = _defaultSpriteBGHeight + (int)(_pulldownItemList.Count * cellHeight * bgValue);
		float alpha = itemValue;
		_widgetItems.alpha = alpha;
	}
	
	private void evEnd(){
		_isAnimating = false;
	}
}
