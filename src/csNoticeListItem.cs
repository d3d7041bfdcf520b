/*
 * Displays one row of the notice list. Init stores the notice, and Start renders title, date,
 * "new" badge and type icon from it, so Init must come before Start for the row to show data.
 * OnClick raises evTouchItem with the stored notice.
 */
using UnityEngine;

public class csNoticeListItem : csThiefListItemBase
{
    [SerializeField] UISprite _spriteNew;
    [SerializeField] UISprite _spriteIcon;
    [SerializeField] UILabel _labelTitle;
    [SerializeField] UILabel _labelDate;
    
    private csNoticeInfo _data = null;
	
    /// <summary>
    /// ParseExact with this pattern throws a FormatException for registration dates in any other
    /// layout.
    /// </summary>
    static string kDATE_FORMAT = "yyyy-MM-dd HH:mm:ss";
    static string kSPRITENAME_NOTICETYPE_N = "img_oshirase_info";
    static string kSPRITENAME_NOTICETYPE_U = "img_oshirase_update";
    static string kSPRITENAME_NOTICETYPE_C = "img_oshirase_campaign";
    static string kSPRITENAME_NOTICETYPE_I = "img_oshirase_campaign";

    public delegate void TouchItem(csNoticeInfo data);
    public event TouchItem evTouchItem = null;

    public static csNoticeListItem createInstanceFromPrefab()
    {
		csNoticeListItem obj = csAssistFunc.LoadTargetProjectPrefab<csNoticeListItem>(C.MAINROOT(), "Common", "NoticeListItem");
		return obj;
	}


    void Start()
    {
        UpdateView(_data);
    }

    public void Init(csNoticeInfo data){
        _data = data;
    }

    private void UpdateView(csNoticeInfo noticeInfo)
    {
        if(noticeInfo != null)
        {
            // Badge shows only for an unclaimed item, matching the list's claim check.
            _spriteNew.gameObject.SetActive(!string.IsNullOrEmpty(noticeInfo.ItemId) && !noticeInfo.IsReceived);
            
            _labelTitle.text = noticeInfo.Title;
            
            System.DateTime registDate = System.DateTime.ParseExact(noticeInfo.RegistDate, kDATE_FORMAT, System.Globalization.CultureInfo.InvariantCulture);
            // Re-displays only the date part, as year.month.day.
            _labelDate.text = registDate.ToString("yyyy.MM.dd");

            // Types outside these four leave the prefab's sprite name unchanged.
            switch(noticeInfo.NoticeType){
                case csNoticeInfo.NoticeTypes.N:
                _spriteIcon.spriteName = kSPRITENAME_NOTICETYPE_N;
                break;
                
                case csNoticeInfo.NoticeTypes.U:
                _spriteIcon.spriteName = kSPRITENAME_NOTICETYPE_U;
                break;
                
                case csNoticeInfo.NoticeTypes.C:
                _spriteIcon.spriteName = kSPRITENAME_NOTICETYPE_C;
                break;
                
                case csNoticeInfo.NoticeTypes.I:
                _spriteIcon.spriteName = kSPRITENAME_NOTICETYPE_I;
                break;
            }
            // Resizes the icon to the chosen sprite's native size.
            _spriteIcon.MakePixelPerfect();
        }
    }
	
    void OnClick() 
    {
		if(evTouchItem != null){
			evTouchItem(_data);
		}
    }
}
