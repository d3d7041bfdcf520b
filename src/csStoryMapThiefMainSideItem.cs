/*
 * Shows one side-story entry in a season card's grid. setData stores the entry, Start styles it as
 * locked or open, adds a new or unread badge and loads its thumbnail, and OnTapItem passes the
 * entry to evTouchSideItem unless it is locked.
 */
using UnityEngine;

public class csStoryMapThiefMainSideItem : MonoBehaviour
{
    public delegate void TouchSideItem(ThiefSideMasterData data);

    [SerializeField]
    private UILabel _labelSubTitle;

    [SerializeField]
    private UILabel _labelTitle;

    [SerializeField]
    private UISprite _spriteStatus;

    [SerializeField]
    private UISprite _spriteBG;

    [SerializeField]
    private GameObject _objLock;

    [SerializeField]
    private UITexture _texThumbnail;

    private ThiefSideMasterData _data;

    public event csStoryMapThiefMainSideItem.TouchSideItem evTouchSideItem;

    /// <summary>
    /// setData has to run before Start, or nothing is drawn. Locked entries hide the badge, use the
    /// second background, grey both labels and turn off the csButtonSound component on this object,
    /// so that component must be present.
    /// </summary>
    private void Start()
    {
        if (this._data != null)
        {
            if (this._data.IsLocked)
            {
                this._objLock.SetActive(true);
                this._spriteStatus.gameObject.SetActive(false);
                this._spriteBG.spriteName = "btn_home_ss2";
                this._labelTitle.color = C.kCOLOR_LABEL_BUTTON_OFF;
                this._labelSubTitle.color = C.kCOLOR_LABEL_BUTTON_OFF;
                base.GetComponent<csButtonSound>().enabled = false;
            }
            else
            {
                this._objLock.SetActive(false);
                this._spriteBG.spriteName = "btn_home_ss1";
                this._labelTitle.color = C.kCOLOR_LABEL_BUTTON_NORMAL;
                this._labelSubTitle.color = C.kCOLOR_LABEL_BUTTON_NORMAL;
                // New takes priority over unread; an entry that is neither shows no badge.
                if (this._data.IsNew)
                {
                    this._spriteStatus.spriteName = "img_home_ssbadge_new";
                    this._spriteStatus.gameObject.SetActive(true);
                }
                else if (this._data.IsUnRead)
                {
                    this._spriteStatus.spriteName = "img_home_ssbadge_non";
                    this._spriteStatus.gameObject.SetActive(true);
                }
                else
                {
                    this._spriteStatus.gameObject.SetActive(false);
                }
            }
            this._labelSubTitle.text = this._data.StageSubTitle;
            this._labelTitle.text = this._data.StageTitle;
            string text = "THUMB/" + this._data.ThumbnailForSeasonMap;
            this._texThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(text);
            // A failed thumbnail load only logs and leaves the texture object's active state as it
            // was. A loaded thumbnail is shown in monotone at half alpha when the entry is locked.
            if (this._texThumbnail.mainTexture == null)
            {
                MyDebug.Log("NO SIDE THUMBNAIL .... id = " + this._data.StageId + ", filename = " + text);
            }
            else
            {
                this._texThumbnail.gameObject.SetActive(true);
                if (this._data.IsLocked)
                {
                    this._texThumbnail.shader = Shader.Find("EvteNor/Story/Monotone");
                    this._texThumbnail.alpha = 0.5f;
                }
                else
                {
                    this._texThumbnail.shader = Shader.Find("Unlit/Transparent Colored");
                    this._texThumbnail.alpha = 1f;
                }
            }
        }
    }

    public void setData(ThiefSideMasterData data)
    {
        this._data = data;
    }

    /// <summary>
    /// Locked entries ignore taps; otherwise the stored data goes to subscribers, if any. Requires
    /// setData first.
    /// </summary>
    public void OnTapItem()
    {
        if (this._data.IsLocked)
        {
            return;
        }
        if (this.evTouchSideItem != null)
        {
            this.evTouchSideItem(this._data);
        }
    }
}
