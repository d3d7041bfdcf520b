/*
 * Lists loaded story textures and animations. CreateItems adds one numbered row per entry and
 * keeps both dictionaries plus the row data. Tapping a row opens a csStoryResourceDetail for the
 * scenes that use that key. That screen reads resources back through getTexDatas and getAnimDatas.
 * JumpToIdx forwards a chosen idx to evSuperJumpToIdx subscribers and closes the list.
 */
using System.Collections.Generic;
using UnityEngine;

public class csStoryResourceList : csFullSCComponentBase
{
	[SerializeField]
	private UIGrid _grid;

	public delegate void SuperJumpToIdx(int idx);
	public event SuperJumpToIdx evSuperJumpToIdx;

	private Dictionary<string, SsAnimation> _dictAnimDatas;
	private Dictionary<string, Texture> _dictTexDatas;
	private csStory.RowData _rowData;

    public void CreateItems (Dictionary<string, SsAnimation> dictAnimDatas, Dictionary<string, Texture> dictTexDatas, csStory.RowData rowData)
    {
		// Textures are numbered first and animations continue the count. With 2 textures and 3
		// animations, the textures get 1 and 2 and the animations get 3 to 5.
		int idx = 1;
		_dictAnimDatas = dictAnimDatas;
		_dictTexDatas = dictTexDatas;
		foreach (var item in dictTexDatas) {
			var data = new csStoryResourceListItem.ResourceListItemData();
			data.Init(idx++, item.Key, item.Value);
			AddItem(data);
		}
		foreach (var item in dictAnimDatas) {
			var data = new csStoryResourceListItem.ResourceListItemData();
			data.Init(idx++, item.Key, item.Value);
			AddItem(data);
		}
		_rowData = rowData;
	} 
	
	private void AddItem(csStoryResourceListItem.ResourceListItemData data)
	{
		string itemPath = "Prefabs/Story/StoryResourceListItem";
		GameObject itemObj = csAssistFunc.LoadResObj(gameObject, itemPath);
		_grid.AddChild(itemObj.transform, false);
		csStoryResourceListItem item = itemObj.GetComponent<csStoryResourceListItem>();
		item.evTouchItem += evTouchResourceItem;
		item.Init(data);
	}
	
	private void evTouchResourceItem(csStoryResourceListItem.ResourceListItemData data)
	{
		var listSceneData = new List<SceneData>();
		// The detail screen uses the scenes that row data links to this key; the new list built
		// above is replaced.
		listSceneData = _rowData.GetPrivySceneDatas(data.Key);
		// The detail screen is created under the object tagged MainRoot and receives this list as
		// its parent for lookups and jumps.
		csStoryResourceDetail detail = getComponentFromPrefab("Prefabs/Story/StoryResourceDetail", GameObject.FindGameObjectWithTag("MainRoot"), 600)
			as csStoryResourceDetail;
		detail.CreateItems(data.Key, listSceneData, this);
	}
	
	public void OnClose()
	{
		OnBack();
	}

	public Texture getTexDatas(string key)
	{
		var keyString = key;
		Texture data;
		// Returns null when the dictionary was never set or the key is absent; callers check for
		// null before use.
		if(_dictTexDatas != null && _dictTexDatas.TryGetValue (keyString, out data)) {
			return data;
		} else {
			return null;
		}
	}

	public SsAnimation getAnimDatas(string key)
	{
		var keyString = key;
		SsAnimation data;
		if(_dictAnimDatas != null && _dictAnimDatas.TryGetValue (keyString, out data)) {
			return data;
		} else {
			return null;
		}
	}

	public void JumpToIdx(int idx)
	{
		if (evSuperJumpToIdx != null) {
			// Subscribers are notified before the list closes.
			evSuperJumpToIdx(idx);
		}
		OnClose();
	}
}
