/*
 * Shows the scenes of one stage as a grid of selectable items and hands the chosen scene to the
 * parent map. ShowPage fades the page in and calls DrawItems. DrawItems builds items only when
 * none exist yet, and PrevPage destroys them so that the next stage builds a fresh set. Selecting
 * an item records it and forwards its data through NextPage. ZoomToCurrentItemAnimation can then
 * tween another object toward that item.
 */
using UnityEngine;
using System.Collections.Generic;

public class csStoryMapMoneyScene : csStoryMapMoneyBase {
	public float zoomScale = 2.5f;
	public float zoomDuration = 0.8f;
	public float zoomDelay = 0.2f;
	public iTween.EaseType zoomEaseType = iTween.EaseType.easeOutCubic;

    /// <summary>
    /// At most 8 scenes are drawn, laid out 4 per line, which gives at most two rows.
    /// </summary>
    private const int kITEM_MAX = 8;
    private const int kITEM_MAX_PER_LINE = 4;

    [SerializeField]
    private UIWidget _widgetItem;
    
    private Vector3 _zoomFromPos;
    private Vector3 _zoomToPos;
    private GameObject _moveObject;

    private csStoryMapMoneySceneItem _selectedSceneItem;
    public csStoryMapMoneySceneItem SelectedSceneItem { get { return _selectedSceneItem; } }

    private MoneySceneData _selectedSceneData;
    public MoneySceneData SelectedSceneData { get { return _selectedSceneData; } }

    #region Show/Hide
    public void ShowPage(MoneyStageData stageData) {
        fadeIn(null);

        DrawItems(stageData);
    }
    #endregion // Show/Hide

    #region Operation
    public void DrawItems(MoneyStageData stageData) {
        _selectedSceneData = null;

        // Existing children mean the grid was already built, so the call reuses them and leaves
        // them unchanged.
        var list = _widgetItem.gameObject.GetComponentsInChildren<csStoryMapMoneySceneItem>();
        if(0 == list.Length) {
            var items = new List<csStoryMapMoneySceneItem>();

            for(int i = 0; i < stageData.SceneDataList.Count && i < kITEM_MAX; i++) {
                var data = stageData.SceneDataList[i];

                // Skipped scenes keep their slot in the name suffix, which is built from the list
                // index plus one (index 0 gives "01"). They take no grid position, because
                // RepositionItems places items by their index in the built list.
                if(!data.IsDobon) {
                    csStoryMapMoneySceneItem item = csStoryMapMoneySceneItem.getItem(_widgetItem.gameObject, data);
                    item.name += (i + 1).ToString("00");
                    item.evSceneItemSelect += this.evSceneItemSelect;

                    items.Add(item);
                }
            }

            RepositionItems(items);
        }
    }

    /// <summary>
    /// Every item is placed using the first item's size. For example, with an 800x400 widget and
    /// 180x200 items, the base is (-310, 100) and the step is (200, 204), so item 5 lands in column
    /// 1, row 1 at (-110, -104).
    /// </summary>
    private void RepositionItems(List<csStoryMapMoneySceneItem> items) {
        if(0 < items.Count) {
            var basePos = new Vector2(-_widgetItem.width * 0.5f + items[0].Widget.width * 0.5f, _widgetItem.height * 0.5f - items[0].Widget.height * 0.5f);
            var diffPos = new Vector2(_widgetItem.width / (float)kITEM_MAX_PER_LINE, items[0].Widget.height + 4f);

            for(int i = 0; i < items.Count; i++) {
                var item = items[i];
                int xIndex = i % kITEM_MAX_PER_LINE;
                int yIndex = i / kITEM_MAX_PER_LINE;

                var pos = item.gameObject.transform.localPosition;
                pos.x = basePos.x + xIndex * diffPos.x;
                pos.y = basePos.y - yIndex * diffPos.y;
                item.gameObject.transform.localPosition = pos;
            }
        }
    }

    /// <summary>
    /// Items are destroyed only when the base class accepts the back step, so a refused step keeps
    /// the grid as it is.
    /// </summary>
    protected override bool PrevPage() {
        if(base.PrevPage()) {
            var items = _widgetItem.gameObject.GetComponentsInChildren<csStoryMapMoneySceneItem>();
            foreach(var item in items) {
                Destroy(item.gameObject);
            }

            _selectedSceneItem = null;
            _selectedSceneItem = null;

            return true;

        } else {
            return false;
        }
    }

    public override bool NextPage() {
        return Parent.evSelectScene(SelectedSceneData);
    }

    /// <summary>
    /// Does nothing when no scene has been selected. The target is the item's position inside the
    /// item widget plus the widget's own position.
    /// </summary>
    public void ZoomToCurrentItemAnimation(GameObject moveObject) {
        if(null != _selectedSceneItem) {
            _moveObject = moveObject;
            _zoomFromPos = _moveObject.transform.localPosition;
            _zoomToPos = _selectedSceneItem.gameObject.transform.localPosition + _widgetItem.transform.localPosition;
            iTweenManager.PlayWithHashTable(0f, 1f, zoomDuration, zoomDelay, "evZoomUpdate", zoomEaseType.ToString(), iTween.LoopType.none, this.gameObject, "evZoomEnd", this.gameObject);
        }
    }

    /// <summary>
    /// Called with v going from 0 to 1. The object scales up to zoomScale and moves toward
    /// -_zoomToPos * zoomScale, which carries the target point to the origin. With a target of
    /// (100, 50) and a scale of 2.5, the object ends at (-250, -125).
    /// </summary>
    private void evZoomUpdate(float v) {
        _moveObject.transform.localPosition = Vector3.Lerp(_zoomFromPos, -_zoomToPos * zoomScale, v);
        _moveObject.transform.localScale = Vector3.Lerp(Vector3.one, new Vector3(zoomScale, zoomScale, 1f), v);
    }

    private void evZoomEnd() {
    }

    #endregion // Operation

    #region Event
    /// <summary>
    /// The item and its data are stored before NextPage runs, because NextPage passes
    /// SelectedSceneData to the parent.
    /// </summary>
    private void evSceneItemSelect(csStoryMapMoneySceneItem item) {
        _selectedSceneItem = item;
        _selectedSceneData = item.CurrentData;

        NextPage();
    }
    #endregion // Event
}
