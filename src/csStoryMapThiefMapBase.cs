/*
 * Base for full-screen story map pages: it plays Show and Hide clips on one Animation, tracks
 * whether the page is enabled, and reports the end of hiding and unread notice and gacha badge
 * counts through events. A neta id stored when showing or hiding is delivered to
 * evFinishedHideAniWithNetaId once the hide ends. Scroll and list-end members are empty defaults
 * for subclasses to override.
 */
using UnityEngine;

public class csStoryMapThiefMapBase : csFullSCComponentBase
{
    public delegate void FinishedHideAnimation();
    public event FinishedHideAnimation evFinishedHideAni;
    public delegate void FinishedHideAnimationWithNetaId(string netaId);
    public event FinishedHideAnimationWithNetaId evFinishedHideAniWithNetaId;

    public delegate void GetUnreadGachaCount(int login,int stardust,int mission);
    public event GetUnreadGachaCount evGetGachaCount;


    public delegate void GetUnreadNoticeCount(int count);
    public event GetUnreadNoticeCount evGetUnreadNoticeCount;

    [SerializeField]
    private Animation _anim;

    protected bool _isPageEnabled = false;
    public bool IsPageEnabled
    {
        get
        {
            return _isPageEnabled;
        }
    }
    
    protected string _strHideAniTemp; 

    protected virtual void Update()
    {

    }

    public virtual void showAnimation()
    {
        showAnimationWithNetaId(null);
    }

    public virtual void showAnimationWithNetaId(string netaId)
    {
        _strHideAniTemp = netaId;
        // On an already active page only the stored neta id changes; the Show clip plays only when
        // the object was inactive.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
            _anim.clip = _anim.GetClip("Show");
            _anim.Play();
        }
    }

    [SerializeField]
    private void evAniShow()
    {
        // _isPageEnabled is true only from this call until the next hide starts.
        _isPageEnabled = true;
    }

    public virtual void hideAnimationFinishEvent()
    {
        hideAnimationFinishEvent((string)null);
    }

    protected void hideAnimationFinishEvent(string netaId)
    {
        _strHideAniTemp = netaId;
        _isPageEnabled = false;
        _anim.clip = _anim.GetClip("Hide");
        _anim.Play();
    }

    [SerializeField]
    private void evAniHide()
    {
        gameObject.SetActive(false);
        // At most one event fires: the neta id event wins, and the plain event runs only when
        // nothing listens for the neta id.
        if (evFinishedHideAniWithNetaId != null)
        {
            evFinishedHideAniWithNetaId(_strHideAniTemp);
        }
        else if (evFinishedHideAni != null)
        {
            evFinishedHideAni();
        }
    }

    protected void sendNoticeCount(int count)
    {
        if (evGetUnreadNoticeCount != null)
        {
            evGetUnreadNoticeCount(count);
        }
    }

    protected void sendGachaCount(int login, int stardust, int mission)
    {
        if (evGetGachaCount != null)
        {
            evGetGachaCount(login, stardust, mission);
        }
    }

    public virtual void scrollRight()
    {

    }

    /// <summary>
    /// The defaults return false, so a base page reports neither list end.
    /// </summary>
    public virtual bool isListTail()
    {
        return false;
    }

    public virtual void scrollLeft()
    {

    }

    public virtual bool isListHead()
    {
        return false;
    }
}
