/*
 * Drives the stardust gacha main screen. It fades itself in from transparent, enables the single
 * and multi draw buttons from the stardust ticket count, shows a mission badge count, and opens
 * the mission page or the draw popups behind a scene fade. Start either fades in right away or,
 * when setNeedCallSatusApi was called first, asks the server for mission state and fades in only
 * once a successful reply arrives. GachaMissionCnt is shared with csGachaThiefMissionPage: each
 * time that page closes, its count is copied here and UpdateView redraws the buttons and the
 * badge. Each tap handler does nothing while csThiefCloseButton.IsAnimating is true.
 */
using System;
using System.Collections;
using UnityEngine;

public class csGachaThiefMainPage : csFullSCComponentBase
{
    #region SERIALIZE
    /// ボタン:MULTI
    [SerializeField]
    private UIButton _buttonMulti;
    /// ボタン:スプライトMULTI
    [SerializeField]
    private UISprite _spriteButtonMulti;
    /// ボタン:SINGLE
    [SerializeField]
    private UIButton _buttonSingle;
    /// ボタン:スプライトSINGLE
    [SerializeField]
    private UISprite _spriteButtonSingle;
    /// バッチ
    [SerializeField]
    private csStoryMapThiefMenuBadge _badge;
    #endregion SERIALIZE

    #region PROPERTY
    /// データ
    public int GachaMissionCnt
    {
        // Badge number drawn by UpdateView; it comes from the mission status reply or is copied
        // from the mission page when that page closes.
        get;
        set;
    }
    #endregion PROPERTY

    #region PRIVATE_VARIABLE
    /// <summary>
    /// UpdateView enables a button when the ticket count is at least its threshold, e.g. 5 tickets
    /// enable SINGLE (1 &lt;= 5) and leave MULTI disabled (10 &gt; 5).
    /// </summary>
    private const int kVALUE_MULTI_STARDUST = 10; // 一度にガチャガチャを回すために必要な量
    private const int kVALUE_SINGLE_STARDUST = 1; // 単回ガチャチケットを回すために必要な量

    /// ナビゲーションページとアニメーション、初期HIDE
    private bool _isFirstViewMissionPage;
    /// App û SatusAPI
    private bool _isNeedCallStatusApi;
    #endregion PRIVATE_VARIABLE

    #region UNITY_FUNCTION
    protected override void Awake()
    {
        base.Awake();
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        // The panel starts fully transparent. Only showAnimation brings it to full alpha, so the
        // page stays invisible until one of the fade paths runs.
        panel.alpha = 0f;
    }

    protected override void Start()
    {
        base.Start();

        this.UpdateView();

        // When a status request is pending, the fade moves to receiveData, so the page does not
        // appear before the mission state is known.
        if (!this._isFirstViewMissionPage && !this._isNeedCallStatusApi)
        {
            StartCoroutine(this.showAnimation());
        }

        if (this._isNeedCallStatusApi)
        {
            this.sendGetMissionStatus();
        }
    }

    /// <summary>
    /// Has effect only if called before Start, because Start reads the flag once.
    /// </summary>
    public void setNeedCallSatusApi()
    {
        _isNeedCallStatusApi = true;
    }

    /// <summary>
    /// 描画処理
    /// </summary>
    /// <returns></returns>
    private IEnumerator showAnimation()
    {
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        float alphaValue = panel.alpha;
        // Alpha rises by 3 per second, so from 0 it reaches 1 in about a third of a second,
        // roughly 20 frames at 60 fps.
        while (alphaValue < 1f)
        {
            alphaValue += (3f * Time.deltaTime);
            panel.alpha = alphaValue;
            yield return null;
        }

        // The last step can overshoot past 1, so the value is pinned at exactly 1.
        panel.alpha = 1f;
    }
	
    /// <summary>
    /// Reads the ticket count from the game info on every call, so calling it again after a draw or
    /// a mission claim picks up the new count.
    /// </summary>
    private void UpdateView()
    {
        // アイテムの取得
        int stardustTicketValue = C.GM().GameInfo.getItemInfo<ItemInfoThief>().StardustTicket;
        // ボタンの状態
        if (kVALUE_MULTI_STARDUST <= stardustTicketValue)
        {
            this._buttonMulti.isEnabled = true;
            this._spriteButtonMulti.color = Color.white;
        }
        else
        {
            this._buttonMulti.isEnabled = false;
            this._spriteButtonMulti.color = Color.gray;
        }
        // ボタンの状態
        if (kVALUE_SINGLE_STARDUST <= stardustTicketValue)
        {
            this._buttonSingle.isEnabled = true;
            this._spriteButtonSingle.color = Color.white;
        }
        else
        {
            this._buttonSingle.isEnabled = false;
            this._spriteButtonSingle.color = Color.gray;
        }

        // Draws whatever GachaMissionCnt holds now; this method makes no request of its own.
        this._badge.setCount(GachaMissionCnt);

    }
    #endregion UNITY_FUNCTION

    #region EVENT_FUNCTION
    /// <summary>
	/// ページを閉じる
    /// </summary>
    public void OnClose()
    {
        // ボタンのアニメーション中かどうか
        if (csThiefCloseButton.IsAnimating == true)
        {
            // Taps that arrive while the close button is animating are dropped.
            return;
        }

        // ホームへ移動
        GM.MoveSceneHome();
    }

	/// <summary>
	/// ミッションページを開く
	/// </summary>
    public void OnAddTicket()
    {
        if (csThiefCloseButton.IsAnimating == true)
        {
            return;
        }

        // シーンのフェードアウト
        csMoveSceneAnimation.MoveSceneAnimationEnd animationEnd = delegate(csMoveSceneAnimation anim) {
            // The mission page is created inside the fade-out callback, so it appears while the
            // screen is covered and is then revealed by the fade-in below.
            csGachaThiefMissionPage gachaThiefMissionPage = csGachaThiefMissionPage.createInstanceFromPrefab();
            gachaThiefMissionPage.evMissionClose += delegate(csGachaThiefMissionPage missionPage) {
                // The mission page recounts cleared missions on each list load, so copying its
                // count here keeps the badge in step after claims made there.
                this.GachaMissionCnt = missionPage.GachaMissionCnt;
                this.UpdateView();
            };

            // シーンのフェードイン
            csMoveSceneAnimation.FadeInAlpha(null);
            // The callback may be given a null animation object, and then there is nothing to
            // remove.
            if (anim != null)
            {
                anim.Remove();
            }
        };
        csMoveSceneAnimation.FadeOutAlpha(animationEnd);
    }
    #endregion EVENT_FUNCTION
    /// <summary>
    /// ミッションページを開く
    /// </summary>
    public void setFirstViewAddTicket()
    {
        // Opens the mission page at once with no scene fade, unlike OnAddTicket. This page is
        // redrawn and faded in again only after the mission page closes.
        csGachaThiefMissionPage page = csGachaThiefMissionPage.createInstanceFromPrefab();
        page.evMissionClose += delegate (csGachaThiefMissionPage missionPage) {
            this.GachaMissionCnt = missionPage.GachaMissionCnt;
            UIPanel panel = base.gameObject.GetComponent<UIPanel>();
            // Restarts this page's fade-in after the mission page closes.
            panel.alpha = 0;
            this.UpdateView();
            StartCoroutine(this.showAnimation());
        };
    }



    #region EVENT_FUNCTION
    /// <summary>
    /// 「」-MULTIを実行
    /// </summary>
    public void OnPlayStardustMulti()
    {
        if (csThiefCloseButton.IsAnimating == true)
        {
            return;
        }

        // Nothing happens until the player confirms. The Yes handler runs the fade-out, shows the
        // multi-ticket draw popup and redraws on completion, so the buttons match the reduced
        // ticket count.
        csPopup.PopupActionYes popupYes = delegate(string key) {
            
            // シーンのフェードアウト
            csMoveSceneAnimation.MoveSceneAnimationEnd animationEnd = delegate(csMoveSceneAnimation anim) {
                csThiefGachaStardustPopop gacha = csThiefGachaStardustPopop.showPopup(csThiefGachaStardustPopop.TicketTypes.Multi);
                gacha.evGachaComplete += delegate() {
                    this.UpdateView();
                };

                // シーンのフェードイン
                csMoveSceneAnimation.FadeInAlpha(null);
                if (anim != null)
                {
                    anim.Remove();
                }
            };
            csMoveSceneAnimation.FadeOutAlpha(animationEnd);
        };
        // Choosing No leaves the page unchanged.
        csPopup.PopupActionNo popupNo = delegate(string KeyCode) {
        };
        csPopup.showPopupYESNO("key", csGameManager.GetString("GH000037"), csGameManager.GetString("GH000034"), popupYes, popupNo);
    }

    public void OnPlayStardustSingle()
    {
        if (csThiefCloseButton.IsAnimating == true)
        {
            return;
        }

        // Same flow as OnPlayStardustMulti, but it opens the popup with the Single ticket type and
        // uses different message keys.
        csPopup.PopupActionYes popupYes = delegate(string key) {
            // シーンのフェードアウト
            csMoveSceneAnimation.MoveSceneAnimationEnd animationEnd = delegate(csMoveSceneAnimation anim) {
                csThiefGachaStardustPopop gacha = csThiefGachaStardustPopop.showPopup(csThiefGachaStardustPopop.TicketTypes.Single);
                gacha.evGachaComplete += delegate() {
                    this.UpdateView();
                };

                // シーンのフェードイン
                csMoveSceneAnimation.FadeInAlpha(null);
                if (anim != null)
                {
                    anim.Remove();
                }
            };
            csMoveSceneAnimation.FadeOutAlpha(animationEnd);
        };
        csPopup.PopupActionNo popupNo = delegate(string KeyCode) {
        };
        csPopup.showPopupYESNO("key", csGameManager.GetString("GH000036"), csGameManager.GetString("GH000033"), popupYes, popupNo);
    }
    #endregion EVENT_FUNCTION

    #region API
    private void sendGetMissionStatus()
    {
        // The mission status request takes no parameters; its reply is routed to receiveData, with
        // this GameObject passed along.
        string[] paramArray = new string[] { };

        GM.NetMgr.SendPacket(
            paramArray,
            csNetManager.Url_Type.MyGetMissionUserState,
            this.gameObject,
            this.receiveData);
    }

    /// <summary>
    /// API部みzzIの受信イベント
    /// </summary>
    /// <param name="type"></param>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // A missing or empty body returns false to mark a communication error. Any non-empty body
        // returns true, even when jsoResultCheck rejects it.
        if ((jsonStr == null) || jsonStr.Equals(string.Empty))
        {
            // フォールスを返して、通信エラーの示H
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        //===================================================================
        // Result Check
        //===================================================================
        if (jsoUtil.jsoResultCheck(jso) == true)
        {
            switch (type)
            {
                case csNetManager.Url_Type.MyGetMissionUserState:
                    // ビュー
                    StartCoroutine(this.showAnimation());

                    // The badge count comes from res_data.badge_gacha_mission_cnt and replaces
                    // whatever value was held before.
                    int badge_gacha_mission_cnt = jsoUtil.jsoIntRead(jso, "res_data", "badge_gacha_mission_cnt");

                    this.GachaMissionCnt = badge_gacha_mission_cnt;
                    this.UpdateView();

                    // ポップアップの表示
                    GameHandlerThief.showMissionPopup(jso, new GameHandler.Proc(this.OnAddTicket));
                    break;
            }
        }

        return true;
    }
    #endregion API
}
