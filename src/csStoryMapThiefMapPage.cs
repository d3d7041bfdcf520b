/*
 * Runs the story map screen. Awake hides the content on first play, and Start then asks the server
 * for the user's map state and goes straight into the main story. Otherwise Start shows the
 * side-story page or the main page, depending on the flag that setData stored. Both pages are
 * created lazily from prefabs and hand off to each other: when the main page finishes its hide
 * animation it opens the side page with a neta id, and when the side page finishes it reopens the
 * main page. Both pages report notice and gacha counts to the badge handlers here. Update and the
 * scroll buttons act on whichever page is active, checking the main page first.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStoryMapThiefMapPage : csFullSCComponentBase
{
    [SerializeField]
    private GameObject _objContent;

    [SerializeField]
    private csStoryMapThiefArrowAnimation _arrowAnimation;

    [SerializeField]
    private UISprite _spriteNoticeCountBG;
    [SerializeField]
    private UILabel _labelNoticeCount;

    [SerializeField]
    private UISprite _spriteGachaCountBG;
    [SerializeField]
    private UILabel _labelGachaCount;

    private csStoryMapThiefMapMainPage _mainPage;
    private csStoryMapThiefSideStoryPage _sidePage;

	//SIDE STORY 페이지 표시 여부
	private Boolean _isShowSideStory;

    //가챠 카운트
    private int _gachaLoginCnt;
    private int _gachaStardustCnt;
    private int _gachaMissionCnt;

    protected override void Awake()
    {
        base.Awake();

        // Content stays hidden on first play because Start sends the map-state request instead of
        // building a page.
        if (GM.GameInfo.UserInfo.IsFirstTimePlay)
        {
            _objContent.SetActive(false);
        }
        else
        {
            _objContent.SetActive(true);
        }
    }

    protected override void Start()
    {
        base.Start();

        // This is only a notice popup; loading goes on whatever the player answers.
        if (Extras.GetFreeSpaceAtMB() < 200)
        {
            csPopup.showFitPopup(ePOPUP_TYPE.OK,
                                                string.Empty,
                                                csGameManager.GetLocalString("ER000015"));
        }

        if (GM.GameInfo.UserInfo.IsFirstTimePlay)
        {
            sendGetMapUserState();
        }
        else
        {
            if (_isShowSideStory)
            {
                evShowSidePage();
            }
            else
            {
                evShowMainPage();
            }
        }
    }

	/// <summary>
	/// Must be called before Start, because Start reads the flag once to pick the first page; a
	/// later call changes nothing on screen.
	/// </summary>
	public void setData( Boolean isShowSideStory)
	{
	    _isShowSideStory = isShowSideStory;
	}

    void Update()
    {
        // The arrows are polled every frame rather than updated by callbacks from the pages.
        updateArrowSprite();
    }

    /// <summary>
    /// ReferenceEquals tests the plain reference and bypasses Unity's overloaded null check, so
    /// handlers are still removed even if the page objects were already destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (!ReferenceEquals(_mainPage, null))
        {
            _mainPage.evFinishedHideAni -= evShowSidePage;
            _mainPage.evGetUnreadNoticeCount -= evGetNoticeCount;
            _mainPage.evGetGachaCount -= evGetGachaCount;
        }
        if (!ReferenceEquals(_sidePage, null))
        {
            _sidePage.evFinishedHideAni -= evShowMainPage;
            _sidePage.evGetUnreadNoticeCount -= evGetNoticeCount;
            _sidePage.evGetGachaCount -= evGetGachaCount;
        }
    }

    /// <summary>
    /// The main page is built only on the first call, with the focus season from swap data, or null
    /// when there is none. It starts inactive so showAnimation decides when it appears, and later
    /// calls reuse the same instance.
    /// </summary>
    private void evShowMainPage()
    {
        if (ReferenceEquals(_mainPage, null))
        {
            csStoryMapThiefSwapData swap_data = GM.CheckSwapData<csStoryMapThiefSwapData>();
			string focus_season_id = (swap_data != null) ? swap_data.FocusSeasonId : null;
			_mainPage = csStoryMapThiefMapMainPage.createInstanceFromPrefab(focus_season_id);
			// When the main page's hide animation finishes, the side page opens with the neta id
			// the main page passes.
			_mainPage.evFinishedHideAniWithNetaId += evShowSidePageWithNeta;
            _mainPage.evGetUnreadNoticeCount += evGetNoticeCount;
            _mainPage.evGetGachaCount += evGetGachaCount;
            _mainPage.gameObject.SetActive(false);
        }

        _mainPage.showAnimation();
    }

    /// <summary>
    /// The side page is created lazily like the main page. Its hide completion leads back to
    /// evShowMainPage, so the two pages alternate.
    /// </summary>
    private void evShowSidePageWithNeta(string netaId)
    {
        if (ReferenceEquals(_sidePage, null))
        {
            _sidePage = csStoryMapThiefSideStoryPage.createInstanceFromPrefab();
            _sidePage.evFinishedHideAni += evShowMainPage;
            _sidePage.evGetUnreadNoticeCount += evGetNoticeCount;
            _sidePage.evGetGachaCount += evGetGachaCount;
            _sidePage.gameObject.SetActive(false);
        }

        _sidePage.showAnimationWithNetaId(netaId);
    }

    private void evShowSidePage()
    {
        // Opens the side page with no particular neta; Start uses this when the side story was
        // requested.
        evShowSidePageWithNeta(null);
    }

    private void updateArrowSprite()
    {
        // The main page wins when both are active. If neither exists or is active, the arrows keep
        // their last state. The left arrow is off at the head of the list and the right arrow at
        // the tail.
        if ((_mainPage != null) && _mainPage.gameObject.activeSelf)
        {
            _arrowAnimation.LeftEnable = !_mainPage.isListHead();
            _arrowAnimation.RightEnable = !_mainPage.isListTail();
        }
        else if ((_sidePage != null) && _sidePage.gameObject.activeSelf)
        {
            _arrowAnimation.LeftEnable = !_sidePage.isListHead();
            _arrowAnimation.RightEnable = !_sidePage.isListTail();
        }
    }

    #region 버튼 콜백

    public void OnScrollRight()
    {
        // If neither page is active the tap does nothing.
        if ((_mainPage != null) && _mainPage.gameObject.activeSelf)
        {
            _mainPage.scrollRight();
        }
        else if ((_sidePage != null) && _sidePage.gameObject.activeSelf)
        {
            _sidePage.scrollRight();
        }
    }

    public void OnScrollLeft()
    {
        if ((_mainPage != null) && _mainPage.gameObject.activeSelf)
        {
            _mainPage.scrollLeft();
        }
        else if ((_sidePage != null) && _sidePage.gameObject.activeSelf)
        {
            _sidePage.scrollLeft();
        }
    }

    #endregion

    #region 메뉴 버튼

    public void OnSetting()
    {
		string title = csGameManager.GetString("OP000001");
		csThiefOptionPopup.GetPopupWithTitle(title);

    }

    /// <summary>
    /// Side statuses come from the main page; before it is built, the page opens with none.
    /// </summary>
    public void OnCharaInfo()
    {
		csMoveSceneAnimation.FadeOutAlpha((anim) =>
		{

			// Built inside the fade-out callback, so the information page appears only once the
			// fade has run.
			csInformationPage.createInstanceFromPrefab((_mainPage != null) ? _mainPage.SideStatusList : null);
			anim.Remove();
		});
    }

    public void OnMoveShop()
    {
		csSceneSwapData swap_data = new csSceneSwapData( csGameManager.SceneState.STORY_MAP, 0, 8 );
		GM.MoveScene( csGameManager.SceneState.SHOP, swap_data );
    }

    public void OnMoveGacha()
    {
		int type = 0;
		// Passes the last counts stored by evGetGachaCount; they stay 0 until a page has reported
		// them.
		csThiefGachaSwapData swap_data = new csThiefGachaSwapData(csGameManager.SceneState.STORY_MAP, (byte)type, 0, _gachaLoginCnt, _gachaStardustCnt, _gachaMissionCnt);
		GM.MoveScene(csGameManager.SceneState.GACHA, swap_data);
    }

    public void OnHelp()
    {
		csMoveSceneAnimation.FadeOutAlpha((anim) =>
		{
			csStoryMapMoneySwapData swap_data = new csStoryMapMoneySwapData(csGameManager.SceneState.STORY_MAP, 0, 8);
			GM.MoveScene(csGameManager.SceneState.HELP, swap_data);
		});
    }

    public void OnETC()
    {
		csMoveSceneAnimation.FadeOutAlpha((anim) =>
		{
			csOptionMainPage.createFromFrefab();
			anim.Remove();
		});
    }

    #endregion

    #region 상단 버튼

    public void OnMoveBack()
    {
        GM.MoveSceneTop();
    }

    //상단 미열람 카운트 얻기
    private void evGetNoticeCount(int count)
    {
        // Clamped so the badge shows at most two digits, for example 150 shows "99". A count of
        // zero or below hides the sprite and the label, though the text is still set.
        if (count > 99)
        {
            count = 99;
        }

        _spriteNoticeCountBG.gameObject.SetActive((0 < count));
        _labelNoticeCount.gameObject.SetActive((0 < count));

        _labelNoticeCount.text = count.ToString();
    }

    //가챠 뱃지 카운트 처리
    private void evGetGachaCount(int login, int stardust, int mission)
    {
        // For example login 40, stardust 50 and mission 30 make 120, which displays as 99, while
        // the three raw counts are stored unclamped for the gacha scene.
        int cnt = login + stardust + mission;
        if (cnt > 99) { cnt = 99; }

        _gachaLoginCnt = login;
        _gachaStardustCnt = stardust;
        _gachaMissionCnt = mission;

        _spriteGachaCountBG.gameObject.SetActive((cnt > 0));
        _labelGachaCount.gameObject.SetActive((cnt > 0));
        _labelGachaCount.text = cnt.ToString();
    }
    #endregion 버튼 콜백

    #region 서버통신 관련
    /// <summary>
    /// Called only on first play, from Start. The request has no parameters, and the reply goes to
    /// receiveData on this game object.
    /// </summary>
    private void sendGetMapUserState()
    {
        string[] _params = { };
        C.GM().NetMgr.SendPacket(_params,
                                        csNetManager.Url_Type.MyGetMapUserState,
                                        base.gameObject,
                                        receiveData);
    }
    public bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // An empty or null reply returns false. Every other reply returns true, even when the
        // result check fails or the type is not handled.
        if (jsonStr == null || jsonStr.Equals(string.Empty)) { return false; }

        JSONObject jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyGetMapUserState:
                    {
                        csGameManager.jsoParsingUserStatus(jso);

                        string focus_sce_id = GM.GameInfo.CurrentStoryInfo.SceMasterId;
                        // The scenario id must be exactly 14 characters, the length of
                        // "00_00_00_00_00", and its first 8 characters form the season id:
                        // "01_02_03_04_05" gives "01_02_03".
                        if (!string.IsNullOrEmpty(focus_sce_id) && (focus_sce_id.Length == "00_00_00_00_00".Length))
                        {
                            string focus_season_id = focus_sce_id.Substring(0, "00_00_00".Length);
                            int need_hp_ticket = GM.GameInfo.CurrentStoryInfo.NeedHPTicket;
                            GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, focus_season_id, need_hp_ticket);
                        }
                        else
                        {
                            // Otherwise the player stays on this screen, with the content still
                            // hidden from Awake.
                            csPopup.showPopup(ePOPUP_TYPE.OK, "ERROR", "Not found user status data");
                        }
                    }
                    break;
            }
        }
        return true;
    }
    #endregion 서버통신 관련
}
