/*
 * Shows one scene title in a list and forwards the stored scene data to its listener on click. The
 * title is drawn in Start only when initData has already supplied data.
 */
using UnityEngine;

public class csStoryMapMoneySceneListItem : MonoBehaviour {

    public delegate void TouchItem(MoneySceneData data);
    public event TouchItem evTouchItem;

    [SerializeField]
    private UILabel _labelTitle;

    private MoneySceneData _data;

    private void Start() {
        if(null != _data) {
            _labelTitle.text = _data.Title;
        }
    }

    public void initData(MoneySceneData data) {
        _data = data;
    }

    public void OnClick() {
        if(null != evTouchItem) {
            evTouchItem(_data);
        }
    }
}
