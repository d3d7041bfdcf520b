/*
 * Shows a popup with SNS share buttons and a message that includes the reward count for a mission
 * id. show loads the prefab under the main root and stores the mission id and two callbacks. Each
 * share button logs an analytics tag and passes its text to a csShareSNSManager. The manager
 * reports back through evResponse, which runs the do-action callback only on success and closes
 * the popup in every case.
 */
using UnityEngine;
using System;

public class csShareSnsPopup : csPopupComponentBase
{
    public delegate void FinishedAction();

    //---------
    [SerializeField]
    UILabel _labelMessage;

    //---------
    string _missionIdx = null;


    event FinishedAction _evDoAction;
    event FinishedAction _evDontShow;


    //
    public static csShareSnsPopup show(string missionIds, FinishedAction evDoAction, FinishedAction evDontShow)
    {
		csShareSnsPopup popup = csAssistFunc.LoadProjectPrefab<csShareSnsPopup>("Common","ShareSnsPopup");
		// The prefab is reparented under the main root and reset to unit scale before its fields
		// are filled.
		popup.transform.parent = C.MAINROOT().transform;
		popup.transform.localScale = new Vector3( 1f , 1f , 1f );
        if ( null != popup )
        {
            //
            popup._missionIdx = missionIds;
            //
            popup._evDoAction = evDoAction;
            popup._evDontShow = evDontShow;

            UIPanel panel = popup.GetComponent<UIPanel>();
            panel.depth = csPopup.getForegroundDepth() + 1;

        }
        return popup;
    }

    protected override void Awake()
    {
        base.Awake();
    }


    // Use this for initialization
    protected override void Start()
    {
        base.Start();


        // The mission id stored by show selects the reward count, which replaces @d in the string
        // for key CM000123.
        int reward_cnt = (int)( GM.StrMgr.GachaMission.getRewardCnt(_missionIdx));

        string str = csGameManager.GetString("CM000123");
        str = str.Replace("@d", reward_cnt.ToString());

        _labelMessage.text = str;

    }

    public void OnTwitter()
    {
        GM.sendMyAnalyticsLog("SP_TWIT");

        csShareSNSManager mgr = csShareSNSManager.createManager(new csShareSNSManager.ShareResult(evResponse));


        string msg = C.GM().StrMgr.KeyItems.getString("share_twitter_text");
        mgr.sendTwitter(msg);


    }

    public void OnFacebook()
    {
        GM.sendMyAnalyticsLog("SP_FACE");

        csShareSNSManager mgr = csShareSNSManager.createManager(new csShareSNSManager.ShareResult(evResponse));

        string msg = C.GM().StrMgr.KeyItems.getString("share_facebook_text");
        string url = C.GM().StrMgr.KeyItems.getString("share_facebook_url");

        mgr.sendFacebook(msg, url);

    }

    public void OnLine()
    {
        GM.sendMyAnalyticsLog("SP_LINE");

        csShareSNSManager mgr = csShareSNSManager.createManager(new csShareSNSManager.ShareResult(evResponse));

        string msg = C.GM().StrMgr.KeyItems.getString("share_line_text");

        mgr.sendLine(msg);


    }

    public void OnCancel()
    {
        GM.sendMyAnalyticsLog("SP_CLOS");

        // Cancel counts as a failed share, so evResponse closes the popup without running
        // _evDoAction.
        evResponse(false);
    }

    public void OnDontShow()
    {
        GM.sendMyAnalyticsLog("SP_DONT");

        // Unlike cancel, this closes the popup and then runs the don't-show callback.
        closePopup();

        if (null != _evDontShow)
            _evDontShow();
    }


    void evResponse(bool isSuccess)
    {
        // Only a successful share runs the do-action callback; a failure just closes the popup.
        if ( isSuccess && null != _evDoAction )
            _evDoAction();

        closePopup();
    }

    void closePopup()
    {
        OnBack();
    }
}
