/*
 * Shows one season entry as a title sprite plus a highlight. The factory loads the prefab and
 * leaves it unselected. ToEnable and ToDisable swap the sprite and highlight together, and a
 * selection call passes the item to subscribers.
 */
using UnityEngine;

public class csInformationMemoSeasonItem : MonoBehaviour
{
    public delegate void InformationMemoSeasonItem(csInformationMemoSeasonItem item);
    public event InformationMemoSeasonItem evInformationMemoSeasonItem;

    [SerializeField] private UISprite _spriteTitle = null;
    [SerializeField] private UISprite _spriteSelected = null;

    private static string kSPRITENAME_SEASONITEM_ON = "_on";
    private static string kSPRITENAME_SEASONITEM = "txt_memo_story";

    private bool _isSelected = false;
    public bool IsSelected
    {
        get { return _isSelected; }
    }

    private string _seasonNum = string.Empty;
    public string SeasonNum
    {
        get { return _seasonNum; }
    }

    public static csInformationMemoSeasonItem createInstanceFromPrefab(string seasonNum)
    {
        csInformationMemoSeasonItem ret = csAssistFunc.LoadTargetProjectPrefab<csInformationMemoSeasonItem>(C.MAINROOT(), "Information", "InformationMemoSeasonItem");
        ret.Init(seasonNum);
        return ret;
    }


    private void Init(string seasonNum)
    {
        _seasonNum = seasonNum;

        // Every new item starts in the unselected look.
        ToDisable();
    }

    private void OnDestroy()
    {
        // Drops this item's references to its subscribers.
        evInformationMemoSeasonItem = null;
    }

    public void ToEnable()
    {
        _isSelected = true;
        _spriteSelected.alpha = 1f;
        // The sprite name is the prefix plus the season number, plus the suffix when selected;
        // season "2" gives "txt_memo_story2_on" here and "txt_memo_story2" in ToDisable.
        _spriteTitle.spriteName = kSPRITENAME_SEASONITEM + _seasonNum + kSPRITENAME_SEASONITEM_ON;
        // The on and off sprites may differ in size, so the widget is resized to match.
        _spriteTitle.MakePixelPerfect();
    }

    public void ToDisable()
    {
        _isSelected = false;
        _spriteSelected.alpha = 0f;
        _spriteTitle.spriteName = kSPRITENAME_SEASONITEM + _seasonNum;
        _spriteTitle.MakePixelPerfect();
    }

    public void OnSeasonItemSelected()
    {
        // The event is null when nothing has subscribed.
        if (evInformationMemoSeasonItem != null)
        {
            evInformationMemoSeasonItem(this);
        }
    }

}
