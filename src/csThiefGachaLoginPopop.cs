/*
 * Shows the login gacha as a single popup held in a static field, so at most one exists until it
 * ends. On start it stays invisible and asks the server for the login gacha status. A reply that
 * passes the result check ends the popup at once, and one that fails it shows the panel and runs
 * the roulette. Stopping the roulette requests the draw, and its reply fills the result before the
 * roulette is let stop. Ending records today's date so IsNeedLoginGacha stays false for the day.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csThiefGachaLoginPopop : csThiefGachaRoulette
{
    private const string kKEY_GACHA_LOGIN_TITLE = "GH000001";
    private const string kKEY_GACHA_LOGIN_HOWTO_MESSAGESKEYS = "GH000010";
    private static csThiefGachaLoginPopop _instance = null;
    public static bool IsActive { get { return _instance != null; } }

    public static csThiefGachaLoginPopop showPopup()
    {
        if(null != _instance)
        {
            return _instance;
        }

        _instance = csThiefGachaPopupBase.createInstanceFromPrefab("ThiefGachaLoginPopup") as csThiefGachaLoginPopop;
        return _instance;
    }

    protected override void Start()
    {
        base.Start();
        // Kept hidden until the status reply decides whether the gacha is played at all.
        Panel.alpha = 0.0f;

        sendGachaGetLoginGachaStatus();
    }

    protected override void Init()
    {
        base.Init();

        string messageKeys = csGameManager.GetString(kKEY_GACHA_LOGIN_HOWTO_MESSAGESKEYS);
        InitHowTo(messageKeys);
        InitRoulette();
        InitResultSingle();
    }

    protected void Reset(csGachaResultInfo resultInfo)
    {
        base.Reset();
        ResetHowTo();

        string title = csGameManager.GetString(kKEY_GACHA_LOGIN_TITLE);
        title = title.Replace("@d", (resultInfo.Coin / 100).ToString());
        ResetRoulette(resultInfo.TargetIndex);
        ResetResultSingle(title, resultInfo.Text, resultInfo.TargetIndex);
    }

    /// <summary>
    /// Writes the date in the yyyyMMdd form IsNeedLoginGacha compares, and clears the static
    /// instance before the base closes the popup, so the next showPopup builds a new one.
    /// </summary>
    protected override void EndGacha()
    {
        // 완료시 기록 남김
        System.DateTime now = csTimeChecker.getInstance.getDeviceDate();
        string key = csAssistFunc.EncriptString("kuserkeythieflogingacha");
        string value = now.Year.ToString("0000") + now.Month.ToString("00") + now.Day.ToString("00");
        PlayerPrefs.SetString(key, value);
        _instance = null;

        base.EndGacha();
    }

    /// <summary>
    /// Runs the rounds in sequence; the roulette round only finishes after OnStopRoulette's draw
    /// request is answered and passed on to the base.
    /// </summary>
    protected override IEnumerator GachaLoop()
    {
        yield return StartCoroutine(base.GachaLoop());
        yield return StartCoroutine(RoundRoulette());
        yield return StartCoroutine(RoundResultSingle());

        EndGacha();
    }

    /// <summary>
    /// Defers the real stop: the base OnStopRoulette is called from receiveData once the draw
    /// result has arrived.
    /// </summary>
    public override void OnStopRoulette()
    {
        sendGachaDoLoginGacha();
    }

    private void sendGachaGetLoginGachaStatus()
    {
        string[] sendArray = new string[] { };
        C.GM().NetMgr.SendPacket(sendArray, csNetManager.Url_Type.GachaGetLoginGachaStatus, gameObject, this.receiveData);
    }

    private void sendGachaDoLoginGacha()
    {
        string[] sendArray = new string[] { };
        C.GM().NetMgr.SendPacket(sendArray, csNetManager.Url_Type.GachaDoLoginGacha, gameObject, this.receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // An empty reply returns false and changes nothing; every other reply returns true.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(jso))
        {
            switch(type)
            {
                case csNetManager.Url_Type.GachaGetLoginGachaStatus:
                    EndGacha();
                    break;

                case csNetManager.Url_Type.GachaDoLoginGacha:
                    // Applies the coin data first, then builds the result so Reset can set the
                    // roulette target before the base stops the wheel on it.
                    csGameManager.parsingCoin(jso);

                    string tarotId = jsoUtil.jsoStringRead(jso, "res_data", "tarot_id");
                    string text = jsoUtil.jsoStringRead(jso, "res_data", "text");
                    int coin = jsoUtil.jsoIntRead(jso, "res_data", "coin");
                    csGachaResultInfo resultInfo = new csGachaResultInfo(tarotId, text, coin);
                    Reset(resultInfo);
                    base.OnStopRoulette();
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case csNetManager.Url_Type.GachaGetLoginGachaStatus:
                    Panel.alpha = 1.0f;
                    PlayGacha();
                    break;

                // A failed draw closes the popup without recording today's date.
                case csNetManager.Url_Type.GachaDoLoginGacha:
                    StopAllCoroutines();
                    _instance = null;
                    base.EndGacha();
                    break;
            }
        }

        return true;
    }
}
