/*
 * Polls once a second, for as long as its object lives, whether the daily login gacha is due, and
 * if it is, opens its popup. Repeated opens reuse the one live popup. The check turns false once
 * today's date is stored under the encrypted key, which the popup's EndGacha writes. Until then it
 * turns true once the device time passes any configured time of day.
 */
using UnityEngine;
using System.Collections;

public class csThiefGachaLoginCount : MonoBehaviour
{
    void Awake ()
    {
        StartCoroutine(CheckLoginGacha());
    }

    private IEnumerator CheckLoginGacha()
    {
        while (true)
        {
            if (IsNeedLoginGacha())
            {
                csThiefGachaLoginPopop.showPopup();
            }

            yield return new WaitForSeconds(1.0f);
        }
    }

    public static bool IsNeedLoginGacha()
    {
        System.DateTime now = csTimeChecker.getInstance.getDeviceDate();

        // 이미 가챠를 했었는지
        string key = csAssistFunc.EncriptString("kuserkeythieflogingacha");
        if (PlayerPrefs.HasKey(key))
        {
            // Builds yyyyMMdd from the device date, the same form EndGacha stores, so the gacha is
            // not due again for the rest of that calendar day.
            string day = now.Year.ToString("0000") + now.Month.ToString("00") + now.Day.ToString("00");
            string str = PlayerPrefs.GetString(key);
            if (day.Equals(str))
            {
                return false;
            }
        }

        // 출석 시간이 되었는지
        string strTime = C.GM().StrMgr.KeyItems.getString("login_gacha_datetime");
        return IsNeedLoginGacha(now, strTime);
    }

    private static bool IsNeedLoginGacha(System.DateTime now, string strTime)
    {
        // A missing or empty schedule means the gacha never becomes due.
        if (string.IsNullOrEmpty(strTime))
        {
            return false;
        }

        // The schedule is a ';'-separated list of times, each needing three ':'-separated parts
        // (hour, minute, second). With "09:00:00;21:00:00" at 10:00, the first entry already lies
        // in the past, so the result is true.
        string[] times = strTime.Split(';');
        System.DateTime dateTime = new System.DateTime(now.Ticks);
        for (int i = 0; i < times.Length; ++i)
        {
            string[] t = times[i].Split(':');
            System.DateTime midTime = new System.DateTime(now.Year, now.Month, now.Day,
                                                            csAssistFunc.ToInt(t[0]), csAssistFunc.ToInt(t[1]), csAssistFunc.ToInt(t[2]), now.Kind);
            if (now.CompareTo(midTime) > 0)
            {
                return true;
            }
        }

        return false;
    }
}
