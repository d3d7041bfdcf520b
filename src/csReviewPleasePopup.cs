/*
 * Asks the player for a store review and reports the choice. show loads the prefab, parents it to
 * the main root at unit scale, stores the mission ids and two callbacks, and puts its panel above
 * all active panels. Each button sends its own analytics code and closes through the base class's
 * OnBack.
 */
using UnityEngine;

public class csReviewPleasePopup : csPopupComponentBase
{

    public delegate void FinishedAction();

    private string _missionIdx;

    private event FinishedAction _evDoAction;
    private event FinishedAction _evDontShow;

    public static csReviewPleasePopup show(string missionIds, FinishedAction evDoAction, FinishedAction evDontShow)
    {
        csReviewPleasePopup obj = csAssistFunc.LoadProjectPrefab<csReviewPleasePopup>("Common", "ReviewPleasePopup");
        obj.transform.parent = C.MAINROOT().transform;
        obj.transform.localScale = new Vector3(1, 1, 1);


        if (obj != null)
        {
            obj._missionIdx = missionIds;
            obj._evDoAction = evDoAction;
            obj._evDontShow = evDontShow;


            UIPanel panel = obj.GetComponent<UIPanel>();
            panel.depth = csPopup.getForegroundDepth() + 1;
        }
        return obj;
    }

    // Use this for initialization
    protected override void Awake()
    {
        // 親クラスのAwakeも呼んでおく
        base.Awake();
    }

    private void closePopup()
    {
        OnBack();
    }

    // レビューをして頂く
    public void OnReview()
    {
        GM.sendMyAnalyticsLog("RP_REVI");

        // レビューページを開く
        string url = C.GM().StrMgr.KeyItems.getReviewUrl();
        // The review URL opens before the popup closes, and the do-action callback runs last.
        Application.OpenURL(url);

        // ポップアップを閉じる
        closePopup();

        if (_evDoAction != null) {
            _evDoAction();
        }
    }

    // レビューはしない
    public void OnNoReview()
    {
        GM.sendMyAnalyticsLog("RP_CLOS");

        // ポップアップを閉じる
        closePopup();
    }

    // 二度と表示しない
    public void OnDontShow()
    {
        GM.sendMyAnalyticsLog("RP_DONT");

        // Here the callback runs before closing, the reverse of OnReview; OnNoReview calls no
        // callback at all.
        if (_evDontShow != null) {
            _evDontShow();
        }

        // ポップアップを閉じる
        closePopup();
    }
}
