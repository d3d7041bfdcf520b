/*
 * Shows the player's HP as a slider fraction of a maximum and keeps it in step with server-side
 * recovery. Awake reads the maximum from the key-item table and sets the slider without animation.
 * Each Update asks the time checker about the next recovery time. When that returns false while a
 * time is set and a request is armed, it requests HP from the server once. The reply stores HP and
 * recovery times and re-arms the request while a recovery time is still pending. Every frame then
 * tweens the slider toward the current ratio.
 */
using UnityEngine;

public class csHpProgressBar : MonoBehaviour
{
    [SerializeField] UISlider _slider;
    [SerializeField] bool _isNeedRefreshSendApi;

    /// <summary>
    /// Fallback maximum, kept when the key-item value is not positive.
    /// </summary>
    [SerializeField] int _maxHp = 100;

    /// <summary>
    /// Starts at -1, so the first refresh is not skipped for any non-negative ratio.
    /// </summary>
    float _prevVal = -1f;

	private void Awake()
	{
        var tempMaxHp = csAssistFunc.ToInt(C.GM().StrMgr.KeyItems.getString("max_hp"));
        if (0 < tempMaxHp) _maxHp = tempMaxHp;
	    refresh(false);
	}
	private void Update()
    {
        long timeLeft = 0;
        string timeString = string.Empty;

        bool isHpFull = csTimeChecker.getInstance.getTimeLeft(C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime, out timeString, out timeLeft);

        // The flag limits this to one request per cycle; it is re-armed when the checker returns
        // true or when the reply still has a recovery time.
        if (!isHpFull && !string.IsNullOrEmpty(C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime) && _isNeedRefreshSendApi)
        {
            _isNeedRefreshSendApi = false;
            sendMyGetHp();
        }
        else if (isHpFull)
        {
            _isNeedRefreshSendApi = true; //こうしないと、残り時間を再計算したときに回収される
        }

        refresh();
    }

    void refresh()
    {
        refresh(true);
    }
    void refresh(bool animation)
    {
        // Example: HP 30 with max 100 gives 0.3; HP 150 gives 1.5, which is clamped to 1.
        float val = (float)C.GM().GameInfo.StatusInfo.HP / _maxHp;
        if (1f < val) val = 1f;

        // Skips unchanged ratios, so a running tween is not restarted every frame.
        if (_prevVal == val) return;

        iTween.Stop(gameObject);
        // Tweens from the slider's current value to the target over 4 seconds, feeding each step
        // to updateVal.
        if (animation) iTweenManager.PlayWithHashTable("alpha", _slider.value, val, 4f, "updateVal", iTween.EaseType.linear.ToString(), gameObject);
        else updateVal(val);

        _prevVal = val;
    }

    void updateVal(float val)
    {
        _slider.value = val;
    }

    ///========================================
    /// APIを自分から叩く
    void sendMyGetHp()
    {
        string[] param = new string[] { };

        C.GM().NetMgr.SendBackgroundPacket(param, csNetManager.Url_Type.MyGetHp, gameObject, this.receiveData, this.receiveError);
    }

    bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty))
            return false;

        JSONObject json = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(json))
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyGetHp:
                    {
                        csGameManager gm = C.GM();
                                        csGameManager.parsingCoin(json);
                        int hp = jsoUtil.jsoIntRead(json, "res_data", "hp");
                        string oneUpRemainTimeStr = jsoUtil.jsoStringRead(json, "res_data", "ticket_update_time");
                        string fullUpRemainTimeStr = jsoUtil.jsoStringRead(json, "res_data", "ticket_update_max_time");

                        //ゲームマネージャーのステータスに反映
                        gm.GameInfo.StatusInfo.HP = hp;
                        gm.GameInfo.StatusInfo.NextHPRecoveryDateTime = oneUpRemainTimeStr;
                        gm.GameInfo.StatusInfo.FullHPRecoveryDateTime = fullUpRemainTimeStr;

                        // Re-arms only for a non-empty time other than "0".
                        if (!string.IsNullOrEmpty(oneUpRemainTimeStr) && !oneUpRemainTimeStr.Equals("0"))
                        {
                            _isNeedRefreshSendApi = true;
                        }
                    }
                    break;
            }
        }

        return true;
    }

    bool receiveError(csNetManager.Url_Type type, string errorMessage)
    {
        MyDebug.Log("ERROR SEND MY DOOR KEY, message = " + errorMessage);
        // Resends straight away, so each failure triggers another request.
        sendMyGetHp();
        return true;
    }
}
