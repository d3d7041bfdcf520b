/*
 * Shows a share popup whose visible buttons are chosen by a bit mask. It sends an invite text to
 * Twitter, LINE or mail through Application.OpenURL; the Facebook handler only logs its text, and
 * the review handler only closes. In free mode a button calls its Proc method directly. With
 * isCharge set, a button first sends a MyShareCharge request tagged with a one-letter social key,
 * and receiveData stores the returned HP and recovery times before running the same Proc for
 * _currentSocialType. Each Proc raises evShareActionComplete in charge mode and ends with OnBack.
 * OnCancel raises evShareActionCancel only in charge mode, and OnDestroy drops the subscribers of
 * both events.
 */
using UnityEngine;

public class csSharePopup : csPopupComponentBase
{
    public delegate void ShareActionComplete(SocialTypes socialType);
    /// <summary>
    /// Raised with the chosen type only when the popup was opened with isCharge, and only after the
    /// server has accepted the charge request.
    /// </summary>
    public event ShareActionComplete evShareActionComplete;

    public delegate void ShareActionCancel();
    public event ShareActionCancel evShareActionCancel;

    //---------------
    const string kKEY_SHARE_TWITTER = "T";
    const string kKEY_SHARE_FACEBOOK = "F";
    const string kKEY_SHARE_LINE = "L";
    const string kKEY_SHARE_MAIL = "M";
	const string kKEY_SHARE_REVIEW = "R";
	
    [SerializeField]
    private GameObject[] _objBtns;
	
    [SerializeField]
    private UIGrid _gridBtn;

    //---------------
	private string _inviteCode = string.Empty;

    //---------------
    private string _key = string.Empty;
    private int _socialTypes;
    private bool _isCharge;
    /// <summary>
    /// Remembers which button started the pending charge request so that receiveData can run the
    /// matching Proc. sendMyShareCharge sets it before the request goes out.
    /// </summary>
    private SocialTypes _currentSocialType = SocialTypes.Twitter;

    //----------------------------------
    static string SocialKey(SocialTypes socialType)
    {
        // Twitter, Facebook, Line and Mail map to T, F, L and M. Review and any other value fall
        // through to R.
        if (socialType == SocialTypes.Twitter) return kKEY_SHARE_TWITTER;
        else if (socialType == SocialTypes.Facebook) return kKEY_SHARE_FACEBOOK;
        else if (socialType == SocialTypes.Line) return kKEY_SHARE_LINE;
        else if (socialType == SocialTypes.Mail) return kKEY_SHARE_MAIL;

		return kKEY_SHARE_REVIEW;
    }

    //----------------------------------
    public static csSharePopup showPopup(string key, int socialTypes, bool isCharge)
    {
        GameObject popup = getPopup();
        if (null != popup)
        {
            csSharePopup cls = popup.GetComponent<csSharePopup>();
            cls.Init(key, socialTypes, isCharge);
        }

        return popup.GetComponent<csSharePopup>();
    }

    //----------------------------------
    private static GameObject getPopup()
    {
        GameObject mainroot = GameObject.FindWithTag("MainRoot");

        string path = "Project/Thief/Prefabs/Common/SharePopup";
        // Passes the main root and the prefab path to the base createInstance, with -300 as its
        // third argument.
        return createInstance(mainroot, path, -300);
    }

    //----------------------------------
    void OnDestroy()
    {
        evShareActionComplete = null;
        evShareActionCancel = null;
    }

    //----------------------------------
    protected override void Start()
    {
        base.Start();

        for (int i = 0; i < _objBtns.Length; ++i)
            _objBtns[i].SetActive((_socialTypes & (1 << i)) != 0);

        _gridBtn.Reposition();
    }

    //----------------------------------
    public void Init(string key, int socialTypes, bool isCharge)
    {
        _key = key;
        _socialTypes = socialTypes;
        _isCharge = isCharge;
    }

    //----------------------------------
    void TwitterProc()
    {
        if (true == _isCharge && null != evShareActionComplete)
            evShareActionComplete(_currentSocialType);

        // The invite code replaces the @s1 marker in the template, and csSchemeCreater turns that
        // text into the URL that OpenURL launches.
        string msg = csGameManager.GetString("ETC000012").Replace("@s1", _inviteCode);
        string url = csSchemeCreater.createTwitterUrl(msg);
        msg = msg.Replace("@n", "\n");

        MyDebug.Log("url = " + url);

        // OnBack closes the popup right after OpenURL is called, without waiting for the share to
        // finish.
        Application.OpenURL(url);

        OnBack();
    }

    //----------------------------------
    void FacebookProc()
    {
        if (true == _isCharge && null != evShareActionComplete)
            evShareActionComplete(_currentSocialType);

        string msg = string.Empty;
        string subject = string.Empty;

        subject = string.Empty;
        msg = csGameManager.GetString("ETC000011").Replace("@s1", _inviteCode);
        msg = msg.Replace("@n", "\n");

        Debug.Log(msg);
        Debug.Log(subject);

        OnBack();
    }

    //----------------------------------
    void LINEProc()
    {
        if (true == _isCharge && null != evShareActionComplete)
            evShareActionComplete(_currentSocialType);

        string msg = csGameManager.GetString("ETC000013").Replace("@s1", _inviteCode);
        string url = csSchemeCreater.createLineUrl(msg);
        msg = msg.Replace("@n", "\n");
		
        Debug.Log("url = " + url);

        Application.OpenURL(url);
	
        OnBack();
    }

    //----------------------------------
    void MailProc()
    {
        if (true == _isCharge && null != evShareActionComplete)
            evShareActionComplete(_currentSocialType);

		string subject = csGameManager.GetString("ETC000035");
		// The mail subject takes the player's nickname in place of @s1, and the body takes the
		// invite code.
		subject = subject.Replace("@s1", C.GM().GameInfo.UserInfo.NickName );

        string msg = csGameManager.GetString("ETC000010").Replace("@s1", _inviteCode);
        string url = csSchemeCreater.createMailUrl( subject , msg);
        msg = msg.Replace("@n", "\n");

        Debug.Log("url = " + url);

        Application.OpenURL(url);

        OnBack();
    }
	
	//----------------------------------
	void ReviewProc()
	{
		if (true == _isCharge && null != evShareActionComplete)
			evShareActionComplete(_currentSocialType);
		
		OnBack();
	}

    //----------------------------------
    public void OnTwitter()
    {
        // With isCharge, the share waits for the server reply in receiveData; without it, the
        // share happens at once.
        if (true == _isCharge)
            sendMyShareCharge(SocialTypes.Twitter);
        else
            TwitterProc();
    }

    //----------------------------------
    public void OnFacebook()
    {
        if (true == _isCharge)
            sendMyShareCharge(SocialTypes.Facebook);
        else
            FacebookProc();
    }

    //----------------------------------
    public void OnLINE()
    {
        if (true == _isCharge)
            sendMyShareCharge(SocialTypes.Line);
        else
            LINEProc();
    }

    //----------------------------------
    public void OnMail()
    {
        if (true == _isCharge)
            sendMyShareCharge(SocialTypes.Mail);
        else
            MailProc();
    }

	public void OnReview()
	{
		if (true == _isCharge)
			sendMyShareCharge(SocialTypes.Review);
		else
			ReviewProc();
	}
	
    //----------------------------------
    public void OnCancel()
    {
        // Without isCharge, cancel only closes the popup and no subscriber is told.
        if (true == _isCharge && null != evShareActionCancel)
            evShareActionCancel();

        OnBack();
    }
	
    //---------------------------------
    void sendMyShareCharge(SocialTypes socialType)
    {
        _currentSocialType = socialType;

        string key = SocialKey(socialType);
        // The social key goes out as the social_type argument, so Line is sent as "L". Only a
        // success handler is passed with the request, and that handler picks which Proc runs.
        string[] args = { "social_type", key };

        // callback function !
        GM.NetMgr.SendPacket(args, csNetManager.Url_Type.MyShareCharge, gameObject, receiveData);
    }

    //---------------------------------
    bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // A null or empty reply returns false and runs no Proc. A reply that fails jsoResultCheck
        // returns true but also runs no Proc, so the popup stays open.
        if (null == jsonStr || jsonStr.Equals(string.Empty))
            return false;

        JSONObject jso = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(jso) == true)
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyShareCharge:
                    {
                        // Daily Ticket Update
                        int hp = jsoUtil.jsoIntRead(jso, "res_data", "hp");
                        // HP and both recovery times from res_data overwrite the player's status
                        // before the share runs.
                        GM.GameInfo.StatusInfo.HP = hp;

						string updateTime = jsoUtil.jsoStringRead(jso, "res_data" , "ticket_update_time");
						GM.GameInfo.StatusInfo.NextHPRecoveryDateTime = updateTime;

						string updateMaxTime = jsoUtil.jsoStringRead(jso, "res_data" , "ticket_update_max_time");
						GM.GameInfo.StatusInfo.FullHPRecoveryDateTime = updateMaxTime;
						
                        // The type stored by sendMyShareCharge selects the Proc that runs. It is
                        // always one of the five values set by the On* buttons.
                        if(_currentSocialType == SocialTypes.Twitter) TwitterProc();
                        if(_currentSocialType == SocialTypes.Facebook) FacebookProc();
                        if(_currentSocialType == SocialTypes.Line) LINEProc();
                        if(_currentSocialType == SocialTypes.Mail) MailProc();
						if(_currentSocialType == SocialTypes.Review) ReviewProc();
					}
                    break;
            }
        }

        return true;
    }
}
