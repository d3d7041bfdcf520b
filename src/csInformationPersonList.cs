/*
 * Shows one character's profile full-screen with a grid of that profile's side entries.
 * createInstanceFromPrefab loads the prefab, stores the profile and lifts its panel above the
 * foreground; Start then renders the profile, fills the grid on the next frame and maps swipes to
 * the arrows. Arrow and swipe input does not change the profile itself: it raises the left or
 * right event, and the subscriber picks the next profile and calls UpdateView back. The favorite
 * button toggles the user's favorite through the server, and closing fades out, destroys the view
 * and fades back in.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csInformationPersonList : MonoBehaviour
{
    [SerializeField] private UIScrollView _scrollView;
    [SerializeField] private UIGrid _grid;

    [SerializeField] private UILabel _labelNameLast;
    [SerializeField] private UILabel _labelNameFirst;
    [SerializeField] private UILabel _labelFuriganaLast;
    [SerializeField] private UILabel _labelFuriganaFirst;
    [SerializeField] private UILabel _labelCodename;
    [SerializeField] private UILabel _labelProfile;
    [SerializeField] private UITexture _textureImage;
    [SerializeField] private UITexture _textureImageBackground;
    [SerializeField] private UITexture _textureImageName;
    [SerializeField] private GameObject _objFavoriteSpriteOn;

    [SerializeField] private csStoryTranslate[] _translateItems;

    [SerializeField] private UISprite _spriteScrollFrame;
    [SerializeField] private UIWidget _widgetScroll;

    [SerializeField]private csStoryMapThiefArrowAnimation _arrowAnimation;
    [SerializeField] private csSwipeManager _swipeManager;

    private csCharProfileInfo _charProfileInfo;

    /// <summary>
    /// This class never reads it; the subscriber of the left and right events sets it and uses it
    /// as a position in its own list.
    /// </summary>
    public int PersonIndex;

    public event InformationPersonListOnTouch evInformationPersonListOnLeft;
    public event InformationPersonListOnTouch evInformationPersonListOnRight;

    public csStoryMapThiefArrowAnimation ArrowAnimation
    {
        get { return _arrowAnimation; }
    }

    public csCharProfileInfo CharProfileInfo
    {
        get { return _charProfileInfo; }
    }

    public static csInformationPersonList createInstanceFromPrefab(csCharProfileInfo charProfileInfo)
    {
        csInformationPersonList comp = csAssistFunc.LoadTargetProjectPrefab<csInformationPersonList>(C.MAINROOT(), "Information", "InformationPersonList");
        // Init sets the profile before Start, which Unity runs later and which renders it.
        comp.Init(charProfileInfo);

        UIPanel panel = comp.gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            int depth = csAssistFunc.getForegroundDepth();
            panel.depth = ++depth;
        }

        return comp;
    }

    private void Start()
    {
        UpdateView(_charProfileInfo);
        StartCoroutine(delayAddItems());

        // Swiping left goes to the next person and swiping right to the previous, as the right and
        // left arrows do.
        _swipeManager.evSwipeLeft += OnArrowRight;
        _swipeManager.evSwipeRight += OnArrowLeft;

        // In the story scene the scroll area and its frame are made fully transparent rather than
        // removed.
        if (C.GM().eSceneState == csGameManager.SceneState.STORY)
        {
            _widgetScroll.alpha = 0;
            _spriteScrollFrame.alpha = 0;
        }
    }

    private void Init(csCharProfileInfo charProfileInfo)
    {
        _charProfileInfo = charProfileInfo;
    }

    public void UpdateView(csCharProfileInfo info, bool isAnimate = false)
    {
        // Only labels, textures and the star change here; the grid of side entries is built once,
        // from the profile given at creation, in delayAddItems.
        _charProfileInfo = info;

        // Replayed only when paging, so the first display from Start does not animate these items.
        if (isAnimate)
            foreach (var item in _translateItems)
                item.Replay();


        _labelNameLast.text = _charProfileInfo.NameLast;
        _labelNameFirst.text = _charProfileInfo.NameFirst;

        _labelFuriganaLast.text = _charProfileInfo.FuriganaLast;
        _labelFuriganaFirst.text = _charProfileInfo.FuriganaFirst;

        _labelCodename.text = _charProfileInfo.Codename;
        _labelProfile.text = _charProfileInfo.Profile;

        // Sized to their text first because their widths set the name and furigana positions
        // below.
        _labelNameLast.MakePixelPerfect();
        _labelNameFirst.MakePixelPerfect();
        _labelFuriganaLast.MakePixelPerfect();
        _labelFuriganaFirst.MakePixelPerfect();

        //姓の右に名が来るように移動
        csAssistFunc.LocalTransformSetX(_labelNameFirst.transform, _labelNameLast.gameObject.transform.localPosition.x + _labelNameLast.width + 20);

        //姓のフリガナが姓の中心に来るようにずらす
        csAssistFunc.LocalTransformSetX(_labelFuriganaLast.transform, _labelNameLast.transform.localPosition.x + (_labelNameLast.width * 0.5f));
        //名のフリガナが名の中心に来るようにずらす
        csAssistFunc.LocalTransformSetX(_labelFuriganaFirst.transform, _labelNameFirst.transform.localPosition.x + (_labelNameFirst.width * 0.5f));

        _textureImage.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _charProfileInfo.Image);
        _textureImage.MakePixelPerfect();

        _textureImageBackground.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _charProfileInfo.ImageBackground);
        _textureImageBackground.MakePixelPerfect();

        _textureImageName.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _charProfileInfo.ImageName);
        _textureImageName.MakePixelPerfect();

        int currCharNo = C.GM().GameInfo.StatusInfo.FavoCharNo;
        _objFavoriteSpriteOn.SetActive(_charProfileInfo.CharNo == currCharNo);

        // Lets textures replaced by this call be freed once nothing references them.
        Resources.UnloadUnusedAssets();
    }

    private System.Collections.IEnumerator delayAddItems()
    {
        yield return null;

        int idx = 0;
        foreach (ThiefSideMasterData sideMasterData in _charProfileInfo.SideMasterDataList)
        {
            csInformationPersonListItem item = csInformationPersonListItem.createInstanceFromPrefab(sideMasterData);
            // The four-digit index keeps names in index order when compared as text: item 7
            // becomes InformationPersonListItem0007.
            item.gameObject.name = "InformationPersonListItem" + idx.ToString("0000");
            // 0.1 s per item, capped at 0.6 s: item 3 waits 0.3 s, item 6 and later 0.6 s.
            float delay = Mathf.Clamp((float)idx * 0.1f, 0f, 0.6f);
            item.MoveInDelay = Mathf.Clamp01(delay);

            _grid.AddChild(item.transform);

            ++idx;
        }
        // Laid out and scrolled back to the start once, after all items are in the grid.
        _grid.Reposition();

        _scrollView.ResetPosition();
    }

    private void OnDestroy()
    {
        // Drops the subscribers' handlers along with the object.
        evInformationPersonListOnLeft = null;
        evInformationPersonListOnRight = null;
    }

    public void OnClose()
    {
        // After the fade out, the object is destroyed, the screen fades back in, and the animation
        // object is removed when one was passed.
        csMoveSceneAnimation.FadeOutAlpha((anim) =>
        {
            GameObject.Destroy(gameObject);
            csMoveSceneAnimation.FadeInAlpha(null);

            if (anim != null)
            {
                anim.Remove();
            }
            return;
        });
    }

    public void OnFavorite()
    {
        // Unlike the detail popup, ignored while the close animation runs.
        if (csThiefCloseButton.IsAnimating)
            return;

        int favoCharNo = _charProfileInfo.CharNo;
        // Same toggle: pressing on the current favorite sends 0.
        if (C.GM().GameInfo.StatusInfo.FavoCharNo == favoCharNo)
            favoCharNo = 0;

        sendNoticeList(favoCharNo);
    }


    public void OnArrowLeft()
    {
        if (csThiefCloseButton.IsAnimating)
            return;

        // Only raises the event; the subscriber moves PersonIndex and calls UpdateView back, and
        // with no subscriber nothing happens.
        if (evInformationPersonListOnLeft != null)
            evInformationPersonListOnLeft(this);
    }

    public void OnArrowRight()
    {
        if (csThiefCloseButton.IsAnimating)
            return;

        if (evInformationPersonListOnRight != null)
            evInformationPersonListOnRight(this);
    }

    private void sendNoticeList(int favoCharNo)
    {
        string[] trans = new string[]{
            "favo_char_no" , favoCharNo.ToString()
        };

        C.GM().NetMgr.SendPacket(trans, csNetManager.Url_Type.MyRegistFavoCharNo, gameObject, receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // Only a null or empty body returns false.
        if ((jsonStr != null) && (!jsonStr.Equals(string.Empty)))
        {
            JSONObject jso = new JSONObject(jsonStr);
            if (jsoUtil.jsoResultCheck(jso))
            {
                switch (type)
                {
                    case csNetManager.Url_Type.MyRegistFavoCharNo:
                        // The number the server returns sets both the stored favorite and the
                        // star.
                        int favoCharNo = jsoUtil.jsoIntRead(jso, "res_data", "favo_char_no");
                        C.GM().GameInfo.StatusInfo.FavoCharNo = favoCharNo;
                        _objFavoriteSpriteOn.SetActive(_charProfileInfo.CharNo == favoCharNo);
                        break;
                }
            }
        }
        else
        {
            return false;
        }

        return true;
    }

    /// <summary>
    /// Handler type for both paging events; it receives the list that raised the event.
    /// </summary>
    public delegate void InformationPersonListOnTouch(csInformationPersonList personList);
}
