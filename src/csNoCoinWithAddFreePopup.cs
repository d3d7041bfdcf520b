/*
 * Offers a player who is short of coins either a rewarded movie or the coin shop. show loads the
 * prefab under the main root, sets its depth above every active panel, and stores the needed
 * amount, the season-pack flag and both callbacks. Start reads these to build the message and to
 * choose which button group to show. The movie path asks the server for the reward first, then
 * plays the movie and, if it finishes, offers to reopen the gacha screen with a refresh. The shop
 * path opens the coin list, and closing without a purchase passes false to the cancel callback.
 */
using UnityEngine;
using System.Collections;

public class csNoCoinWithAddFreePopup : csPopupComponentBase
{
    public delegate void ChargedCoin();
    /// <summary>
    /// Every call in this class passes false for isNeedRefresh.
    /// </summary>
    public delegate void Cancel(bool isNeedRefresh);

    internal ChargedCoin _evChargedCoin;
    internal Cancel _evCancel;

    [SerializeField] private GameObject _objMovie = null;
    [SerializeField] private GameObject _objShop = null;
    [SerializeField] private UILabel[] _labelNeedCoins = null;
    private int _needCoin;
    private bool _isSeasonPack;

    public static csNoCoinWithAddFreePopup show(int needCoin, bool isSeasonPack, ChargedCoin evChargedCoin, Cancel evCancel)
    {
        var popup = csAssistFunc.LoadProjectPrefab<csNoCoinWithAddFreePopup>("Common", "NoCoinWithAddFreePopup");
        popup.transform.parent = C.MAINROOT().transform;
        popup.transform.localScale = Vector3.one;
        if (popup != null) {
            var panel = popup.GetComponent<UIPanel> ();
            panel.depth = csPopup.getForegroundDepth () + 1;
            // Set within show, before Start runs, so Start sees them.
            popup._needCoin = needCoin;
            popup._isSeasonPack = isSeasonPack;
            popup._evChargedCoin = evChargedCoin;
            popup._evCancel = evCancel;
        }
        return popup;
    }

    protected override void Awake()
    {
        base.Awake();

        // Marks the object to survive scene loads, then forces a garbage collection and unloads
        // unused assets.
        DontDestroyOnLoad(gameObject);
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }

    protected override void Start()
    {
        base.Start();

        string text = null;

        if (_isSeasonPack)
        {
            text = csGameManager.GetString("ST000050");
        }
        else
        {
            // Exactly 100 needed coins picks CM000125; any other amount picks CM000128.
            if (_needCoin == 100)
            {
                text = csGameManager.GetString("CM000125");
            }
            else
            {
                text = csGameManager.GetString("CM000128");
            }
        }

        // @d receives needCoin / 100 using integer division: 250 gives 2 and 99 gives 0. Both
        // labels get the same text, so the array needs at least two entries.
        text = text.Replace("@d", (_needCoin / 100).ToString());
        _labelNeedCoins[0].text = text;
        _labelNeedCoins[1].text = text;

        csAdfuriManager adf = SingletonMonoBehaviour<csAdfuriManager>.ShareInstance<csAdfuriManager>();
        bool isMovieWaiting = adf.isEnableMoviePlay() && adf.isPreprePlay();

        int m_RewardLimitCount = GM.GameInfo.MovieRewardLimitCount;

        // The movie group shows only when the reward limit count is above 0 and the ad manager
        // reports it can play; otherwise the shop group shows.
        if (m_RewardLimitCount > 0 && isMovieWaiting)
        {
            // 見る
            _objMovie.SetActive(true);
            _objShop.SetActive(false);
        }
        else
        {
            // ショップ
            _objMovie.SetActive(false);
            _objShop.SetActive(true);
        }
    }

    public void OnPlayMovie()
    {
        csAdfuriManager adf = SingletonMonoBehaviour<csAdfuriManager>.ShareInstance<csAdfuriManager>();
        if (adf == null)
        {
            OnClose();
            return;
        }

        // If the movie is ready, the reward is requested from the server before anything plays; if
        // not, the view falls back to the shop buttons.
        if (adf.isPreprePlay() == true)
        {
            sendGetMoveReward();
        }
        else
        {
            _objMovie.SetActive(false);
            _objShop.SetActive(true);
        }
    }

    /// <summary>
    /// Stops the loading indicator, drawn in receiveData, 0.2 s later.
    /// </summary>
    IEnumerator delayStopLoading()
    {
        yield return new WaitForSeconds(0.2f);

        GM.StopLoading();
    }

    public void OnShowCoinList()
    {
        csCoinListPopup.createInstanceFromPrefab(
                (isBought) =>
                {
                    // A purchase runs the charged callback and closes without calling the cancel
                    // callback; closing the list without buying goes through OnClose.
                    if (isBought)
                    {
                        if (_evChargedCoin != null)
                        {
                            _evChargedCoin();
                        }
                        OnBack();
                    }
                    else
                    {
                        OnClose();
                    }
                }
            );

    }


    public void OnClose()
    {
        if (_evCancel != null)
        {
            _evCancel(false);
        }
        OnBack();
    }

    /// <summary>
    /// ガチャ画面を閉じて、リフレッシュ
    /// </summary>
    public void closeNeedRefresh()
    {
        // Moves straight to the gacha scene with swap data naming STORY_MAP; neither callback runs
        // and OnBack is not called here.
        csThiefGachaSwapData swap_data =
            new csThiefGachaSwapData(csGameManager.SceneState.STORY_MAP, 0, 0, 0, 0, 0);

        swap_data.isNeedCallStatusApi = true;	// ガチャ画面を 閉じた 後 Status API を呼ぶ指示

        GM.MoveSceneNoStack(csGameManager.SceneState.GACHA, swap_data);
    }

    private void finishedGachaGetMovieReward(int addCount)
    {
        UIPanel panel = base.gameObject.GetComponent<UIPanel>();
        if (panel != null)
        {
            // The panel is made invisible rather than closed, so the object is still there for the
            // YES/NO handlers that call closeNeedRefresh or OnClose.
            panel.alpha = 0;
        }

        string body = csGameManager.GetString("CM000153");

        body = body.Replace("@d", addCount.ToString());

        // YES reloads the gacha scene; both the NO handler and the third handler close through
        // OnClose.
        csPopup.showPopupYESNO(string.Empty, csGameManager.GetString("CM000152"), body,
                (string key) =>
                {
                    //ガチャを閉じて、リフレッシュする。
                    closeNeedRefresh();
                },
                (string key) =>
                {
                    // No
                    OnClose();
                },
                (string key) =>
                {
                    // No
                    OnClose();
                }, null, null
            );
    }

    //------------------------------------------------

    private void sendGetMoveReward()
    {
        string[] arrParams = new string[]{
		};
        // Sends no parameters and passes no error handler, so only receiveData handles the reply.
        GM.NetMgr.SendPacket(arrParams, csNetManager.Url_Type.GachaGetMovieReward, this.gameObject, receiveData);

    }

    /// <summary>
    /// Returns false only for an empty reply. A reply failing jsoResultCheck returns true and
    /// leaves the popup as it is.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty)) return false;

        JSONObject jso = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.GachaGetMovieReward:
                    {
                        // ガチャの余りアイテムを追加する
                        csGameManager.jsoParsingUserItem(jso);

                        // The added count and the new view limit come from res_data; the limit
                        // replaces the cached MovieRewardLimitCount that Start checks.
                        int addCount = jsoUtil.jsoIntRead(jso, "res_data", "added_reward_item_cnt");

                        int	m_RewardLimitCount = jsoUtil.jsoIntRead(jso, "res_data", "moviereward_view_limit");
                        GM.GameInfo.MovieRewardLimitCount = m_RewardLimitCount;

                        csAdfuriManager adf = SingletonMonoBehaviour<csAdfuriManager>.ShareInstance<csAdfuriManager>();

                        if (adf != null)
                        {
                            // Items from the reply are applied before the movie plays. A
                            // successful play leads to the refresh prompt, and a failed one to
                            // OnClose.
                            adf.playMovie(
                                        (isSuccess) =>
                                        {
                                            if (isSuccess)
                                            {
                                                finishedGachaGetMovieReward(addCount);
                                            }
                                            else
                                            {
                                                OnClose();
                                            }
                                        }
                               );
                            // The loading indicator is drawn here and stopped by delayStopLoading
                            // after 0.2 s.
                            GM.DrawLoading();
                            StartCoroutine(delayStopLoading());
                        }
                        else
                        {
                            // With no ad manager, the reward prompt appears straight away.
                            finishedGachaGetMovieReward(addCount);
                        }

                        break;
                    }
                default:
                    break;
            }
        }
        else
        {

        }
        return true;
    }
    //------------------------------------------------
}
