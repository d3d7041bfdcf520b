/*
 * Runs the stardust gacha popup for one or ten tickets. GachaLoop sends one draw request and waits
 * until the reply has filled the result list through Reset. With one result it plays a roulette
 * stop and the result grid. With several it plays the spinning roulette, the full card grid, a
 * bonus banner and a final stop on the last result. The grid's card phase lasts until
 * OnOKResultMulti credits the summed coins. A failed request shows the server's message and ends
 * the popup on OK.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class csThiefGachaStardustPopop : csThiefGachaRoulette
{
    /// <summary>
    /// Single asks the server for one draw; any other value asks for ten.
    /// </summary>
    public enum TicketTypes
    {
        Single = 0,
        Multi = 1,
    }

    private const string kKEY_GACHA_STARDUST_TITLE = "GH000002";
    private const string kKEY_GACHA_STARDUST_HOWTO_MESSAGESKEYS = "GH000020";
    private const string kSPRITENAME_STARDUST_CARD = "img_hskz_card_";
    /// <summary>
    /// Stages of RoundResultMulti: fading the frame in, revealing cards until OK is pressed, then
    /// fading out.
    /// </summary>
    private enum ResultMultiPhase
    {
        Frame = 0,
        Cards,
        End,
    }

    /// <summary>
    /// Gives the three panels consecutive depths above the current foreground depth, bonus lowest
    /// and coin highest, so they draw in that order over other popups. The ticket type is stored
    /// here, before Start runs PlayGacha, so GachaLoop's request uses it.
    /// </summary>
    public static csThiefGachaStardustPopop showPopup(TicketTypes ticketType)
    {
        csThiefGachaStardustPopop popop = csThiefGachaPopupBase.createInstanceFromPrefab("ThiefGachaStardustPopup") as csThiefGachaStardustPopop;

        // depth 릴레이션이 좋지 않아 해둠
        int depth = csAssistFunc.getForegroundDepth();
        popop._panelStardustBonus.depth = ++depth;
        popop._panelStardustResultMultiPanel.depth = ++depth;
        popop._panelCoin.depth = ++depth;
        popop._ticketType = ticketType;

        return popop;
    }

    [SerializeField]
    private UIPanel _panelCoin;
    [SerializeField]
    private UIPanel _panelStardustBonus;
    [SerializeField]
    private UISprite _spriteStardustBonusBG;
    [SerializeField]
    private UISprite _spriteStardustBonusTxt;
    [SerializeField]
    private UIPanel _panelStardustResultMultiPanel;
    [SerializeField]
    private UILabel _labelStardustResultMultiTitle;
    [SerializeField]
    private UIWidget _widgetStardustResultMultiButton;
    [SerializeField]
    private UISprite[] _spriteStardustResultMultiCards;
    [SerializeField]
    private UIWidget _widgetStardustAllSkip;
    [SerializeField]
    private UIButton _buttonStardustAllSkip;
    [SerializeField]
    private GameObject _objectEffects;
    [SerializeField]
    private GameObject _prefabPlusEffect;
    [SerializeField]
    private GameObject _objectKira;
    [SerializeField]
    private GameObject _prefabKira;

    /// <summary>
    /// Results of the current draw in server order; card sprites are filled from it index by index.
    /// </summary>
    private List<csGachaResultInfo> _resultInfoList;
    /// <summary>
    /// Stays null until the reply's Reset sets it; GachaLoop and OnStopRoulette both treat a
    /// non-null value as the sign that the result has arrived.
    /// </summary>
    private csGachaResultInfo _currentResultInfo;
    private TicketTypes _ticketType = TicketTypes.Single;
    private ResultMultiPhase _resultMultiPhase;
    private bool _isAllSkip = false;
    /// <summary>
    /// Sum of the coins shown in the grid, added to FreeCoin by OnOKResultMulti.
    /// </summary>
    private int _totalCoin = 0;
    /// <summary>
    /// Set on the first request so only one draw is sent per popup.
    /// </summary>
    private bool _isRequestSent = false;

    protected override void Start()
    {
        base.Start();

        PlayGacha();
    }

    protected override void Init()
    {
        base.Init();

        string messageKeys = csGameManager.GetString(kKEY_GACHA_STARDUST_HOWTO_MESSAGESKEYS);
        InitHowTo(messageKeys);
        InitRoulette();
        InitResultSingle();

        // 알파가 0이 중요하지는 않지만, 기본으로 해두고 내부에서 Active true하면서 1로 바꾼다
        _panelStardustResultMultiPanel.alpha = 0.0f;
        _panelStardustBonus.alpha = 0.0f;
        // Starts the bonus background at full Y scale and its text at y 0; RoundBonus animates
        // both from there.
        csAssistFunc.ScaleformSetY(_spriteStardustBonusBG.transform, 1.0f);
        csAssistFunc.TransformSetY(_spriteStardustBonusTxt.transform, 0.0f);

        _widgetStardustAllSkip.alpha = 0.0f;
        _buttonStardustAllSkip.isEnabled = false;
    }

    /// <summary>
    /// Wraps a single result in a list so both overloads share one path.
    /// </summary>
    protected void Reset(csGachaResultInfo resultInfo)
    {
        List<csGachaResultInfo> resultInfoList = new List<csGachaResultInfo>();
        resultInfoList.Add (resultInfo);
        Reset(resultInfoList);
    }

    /// <summary>
    /// Hides the base Reset with a list overload. The list must hold at least one result, since its
    /// first entry is read directly, and the roulette and single result are set to that first
    /// entry.
    /// </summary>
    protected void Reset(List<csGachaResultInfo> resultInfoList)
    {
        base.Reset();

        _resultInfoList = resultInfoList;
        _currentResultInfo = _resultInfoList[0];

        int targetIndex = _currentResultInfo.TargetIndex;
        string title = csGameManager.GetString(kKEY_GACHA_STARDUST_TITLE);
        title = title.Replace("@d", _currentResultInfo.Coin.ToString());
        string text = _currentResultInfo.Text;
        ResetRoulette(targetIndex);
        ResetResultSingle(title, text, targetIndex);

        _labelStardustResultMultiTitle.alpha = 0.0f;
        _widgetStardustResultMultiButton.alpha = 0.0f;
        int i = 0;
        _totalCoin = 0;
        // Fills one card sprite per result in order and hides the spares; card number 3 selects
        // the prefix plus "03". Every shown card starts transparent for RoundResultMulti to
        // reveal.
        foreach (UISprite sprite in _spriteStardustResultMultiCards)
        {
            csGachaResultInfo info = null;
            if (i < _resultInfoList.Count)
            {
                info = _resultInfoList[i];
                _totalCoin += info.Coin;
                sprite.spriteName = kSPRITENAME_STARDUST_CARD + info.CardNumber.ToString("00");
                sprite.alpha = 0.0f;
                sprite.gameObject.SetActive(true);
            }
            else
            {
                sprite.alpha = 0.0f;
                sprite.gameObject.SetActive(false);
            }

            ++i;
        }
        // A lone result gets the first card centred and doubled in width and height.
        if (1 == _resultInfoList.Count)
        {
            UISprite sprite = _spriteStardustResultMultiCards[0];
            sprite.transform.localPosition = Vector3.zero;
            sprite.width = sprite.width * 2;
            sprite.height = sprite.height * 2;
        }

        // The grid title uses the summed coins, so results of 100, 200 and 300 show 600.
        string multiTitle = csGameManager.GetString(kKEY_GACHA_STARDUST_TITLE);
        multiTitle = multiTitle.Replace("@d", _totalCoin.ToString());
        _labelStardustResultMultiTitle.text = multiTitle;
        _resultMultiPhase = ResultMultiPhase.Frame;
    }

    private bool ResetNextTarot()
    {
        int currentIndex = _resultInfoList.IndexOf(_currentResultInfo) + 1;
        if (currentIndex < _resultInfoList.Count && false == _isAllSkip)
        {
            _currentResultInfo = _resultInfoList[currentIndex];

            int targetIndex = _currentResultInfo.TargetIndex;
            string title = csGameManager.GetString(kKEY_GACHA_STARDUST_TITLE);
            title = title.Replace("@d", _currentResultInfo.Coin.ToString());
            InitRoulette();
            ResetRoulette(targetIndex);

            return true;
        }
        else
        {
            return false;
        }
    }

    private bool IsLast()
    {
        int currentIndex = _resultInfoList.IndexOf(_currentResultInfo);
        return (_resultInfoList.Count <= currentIndex + 1);
    }

    protected override void EndGacha()
    {
        base.EndGacha();
    }

    protected override IEnumerator GachaLoop()
    {
        yield return StartCoroutine(base.GachaLoop());

        // 사용한 뽑기 횟수만큼 서버에 요청하고 결과값을 리턴 받는다
        sendGachaDoStardustGacha(_ticketType);

        // Polls the field instead of waiting on a callback, so the loop stays here until a reply
        // fills it; a failed reply leaves it null.
        while (null == _currentResultInfo)
        {
            // data 응답 대기
            yield return null;
        }

        // One result: stop the roulette on it and show the enlarged card. Several: let the
        // roulette spin until it slows, show the full grid, then play the bonus and the final
        // stop.
        bool isMullti = (1 < _resultInfoList.Count);
        if (false == isMullti)
        {
            yield return StartCoroutine(RoundRouletteStop());
            yield return StartCoroutine(RoundResultMulti());
        }
        else
        {
            // Not yielded: the roulette keeps running while this loop polls its phase.
            StartCoroutine(RoundRoulette());
            while (RoulettePhase.RotateSlow != _roulettePhase)
            {
                yield return null;
            }

            yield return StartCoroutine(RoundResultMulti());

            // Forces the background roulette round to its end state and points the wheel at the
            // last result for the bonus and the final stop.
            _roulettePhase = RoulettePhase.End;
            _currentResultInfo = _resultInfoList[_resultInfoList.Count - 1];
            int targetIndex = _currentResultInfo.TargetIndex;
            InitRoulette();
            ResetRoulette(targetIndex);

            yield return StartCoroutine(RoundBonus());
            yield return StartCoroutine(RoundRouletteStop());
            // Resets with the last result only, so the final grid shows one enlarged card; its
            // coins were credited with the others on the first OK, so nothing is added again.
            Reset(_currentResultInfo);
            _totalCoin = 0;
            yield return StartCoroutine(RoundResultMulti());
        }

        EndGacha();
    }

    /// <summary>
    /// Fades the bonus banner in over about 0.6 seconds (rate 10/6 per second). Meanwhile its
    /// background grows from half to full height and its text rises from -60 to 0. It then holds
    /// 0.8 seconds and fades out in 0.5 seconds.
    /// </summary>
    protected IEnumerator RoundBonus()
    {
        {
            float progress = 0.0f;
            while (progress < 1.0f)
            {
                progress = Mathf.Clamp01(progress + (10.0f / 6.0f) * Time.deltaTime);
                float ease = Easing.easeOutCubic(0.0f, 1.0f, progress);
                float alpha = ease;

                _panelStardustBonus.alpha = alpha;
                _spriteStardustBonusTxt.alpha = alpha;

                float newScaleY = 0.5f + 0.5f * ease;
                csAssistFunc.ScaleformSetY(_spriteStardustBonusBG.transform, newScaleY);

                float newMoveY = -60.0f + 60.0f * ease;
                csAssistFunc.LocalTransformSetY(_spriteStardustBonusTxt.transform, newMoveY);

                // Copies the final clip region and changes only its height, so the panel clips to
                // the growing background.
                Vector4 region = _panelStardustBonus.finalClipRegion;
                region.w = _spriteStardustBonusBG.height * newScaleY;
                _panelStardustBonus.baseClipRegion = region;

                yield return null;
            }
        }

        yield return new WaitForSeconds(0.80f);

        {
            float progress = 0.0f;
            while (progress < 1.0f)
            {
                progress = Mathf.Clamp01(progress + 2.0f * Time.deltaTime);
                float ease = Easing.easeOutCubic(0.0f, 1.0f, progress);
                float alpha = 1.0f - ease;
                _panelStardustBonus.alpha = alpha;

                yield return null;
            }
        }
    }

    /// <summary>
    /// Fades the grid in over 0.4 seconds, reveals cards until OnOKResultMulti changes the phase,
    /// then fades the grid out over 0.4 seconds.
    /// </summary>
    protected IEnumerator RoundResultMulti()
    {
        _resultMultiPhase = ResultMultiPhase.Frame;
        {
            float progress = 0.0f;
            while (progress < 1.0f)
            {
                progress = Mathf.Clamp01(progress + (5.0f / 2.0f) * Time.deltaTime);

                float ease = Easing.easeOutCubic(0.0f, 1.0f, progress);
                float alpha = ease;
                _panelStardustResultMultiPanel.alpha = alpha;

                yield return null;
            }
        }

        _resultMultiPhase = ResultMultiPhase.Cards;
        {
            float progress = 0.0f;
            while (ResultMultiPhase.Cards == _resultMultiPhase)
            {
                // Progress grows by 0.2 per second, reaching 1 after 5 seconds.
                progress = Mathf.Clamp01(progress + (1.0f / 5.0f) * Time.deltaTime);
                float ease = Easing.linear(0.0f, 1.0f, progress);

                int i = 0;
                bool showAll = true;
                foreach (UISprite sprite in _spriteStardustResultMultiCards)
                {
                    if (false == sprite.gameObject.activeSelf)
                    {
                        continue;
                    }

                    // Each card fades in over its own slice of progress, sized by the sprite array
                    // length rather than the result count. With 10 sprites, card 3 goes from 0 to
                    // 1 while progress moves from 0.3 to 0.4, half a second. Index i counts only
                    // active cards, which Reset places first.
                    float spriteProgress = Mathf.Clamp01(progress * _spriteStardustResultMultiCards.Length - i);
                    // On the frame a card first becomes fully visible it spawns its "+coin"
                    // effect; ShowEffect on the result stops it repeating, so the last result gets
                    // no second effect when shown again.
                    if (sprite.alpha < 1.0f && spriteProgress == 1.0f)
                    {
                        csGachaResultInfo info = _resultInfoList[i];
                        if (false == info.ShowEffect)
                        {
                            GameObject obj = Instantiate(_prefabPlusEffect) as GameObject;
                            csThiefGachaStardustPlusEffect effect = obj.GetComponent<csThiefGachaStardustPlusEffect>();
                            effect.Init(info.Coin);
                            effect.transform.parent = _objectEffects.transform;
                            Vector3 position = sprite.transform.localPosition;
                            // Shifts the effect down by a tenth of its height, rounded: a height
                            // of 40 moves it 4 units.
                            position.y += Mathf.RoundToInt(-effect.height * 0.1f);
                            effect.transform.localPosition = position;
                            effect.transform.localScale = Vector3.one;

                            info.ShowEffect = true;
                        }
                    }
                    sprite.alpha = spriteProgress;

                    ++i;
                    if (sprite.alpha < 1.0f)
                    {
                        showAll = false;
                    }
                }

                // Runs once, since the title alpha reaching 1 keeps the title, button and sparkle
                // effect from being shown again.
                if (showAll && _labelStardustResultMultiTitle.alpha < 1.0f)
                {
                    _labelStardustResultMultiTitle.alpha = 1.0f;
                    _widgetStardustResultMultiButton.alpha = 1.0f;

                    GameObject obj = Instantiate(_prefabKira) as GameObject;
                    obj.transform.parent = _objectKira.transform;
                    obj.transform.localPosition = Vector3.zero;
                    obj.transform.localScale = Vector3.one;
                }

                yield return null;
            }
        }

        _resultMultiPhase = ResultMultiPhase.End;
        {
            float progress = 0.0f;
            while (progress < 1.0f)
            {
                progress = Mathf.Clamp01(progress + (5.0f / 2.0f) * Time.deltaTime);

                float ease = Easing.easeOutCubic(0.0f, 1.0f, progress);
                float alpha = 1.0f - ease;
                _panelStardustResultMultiPanel.alpha = alpha;

                yield return null;
            }
        }
    }

    public override void OnStopRoulette()
    {
        // With no result yet, stopping the roulette asks the server for it unless already asked,
        // and the reply's Reset fills _currentResultInfo.
        if (null == _currentResultInfo)
        {
            sendGachaDoStardustGacha(_ticketType);
        }
        else
        {
            base.OnStopRoulette();
        }
    }

    public void OnOKResultMulti()
    {
        // Coins are credited locally on OK, once for the draw.
        GM.GameInfo.StatusInfo.FreeCoin += _totalCoin;

        // Ends the Cards phase so RoundResultMulti fades the grid out.
        _resultMultiPhase = ResultMultiPhase.End;
    }

    /// <summary>
    /// Hides and disables the skip control, then skips the roulette.
    /// </summary>
    public void OnAllSkip()
    {
        _widgetStardustAllSkip.alpha = 0.0f;
        _buttonStardustAllSkip.isEnabled = false;
        _isAllSkip = true;

        OnSkipRoulette();
    }

    private void sendGachaDoStardustGacha(TicketTypes ticketType)
    {
        if (_isRequestSent)
        {
            return;
        }
        _isRequestSent = true;

        // Single sends "1" and any other type sends "10", as the value paired with "bet".
        string getCount = ((int)ticketType == 0) ? "1" : "10";
        string[] sendArray = new string[] { "bet", getCount };
        C.GM().NetMgr.SendPacket(sendArray, csNetManager.Url_Type.GachaDoStardustGacha, gameObject, this.receiveData);
    }

    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // An empty reply returns false and leaves GachaLoop waiting; every other reply returns
        // true.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);
        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.GachaDoStardustGacha:
                    csGameManager.jsoParsingUserItem(jso);

                    List<csGachaResultInfo> resultInfoList = new List<csGachaResultInfo>();
                    // Reads gacha_results_cnt entries from res_data.gacha_results; Reset then
                    // needs that count to be at least one.
                    int count = jsoUtil.jsoIntRead(jso, "res_data", "gacha_results_cnt");
                    for (int i = 0; i < count; ++i)
                    {
                        string tarotId = jsoUtil.jsoStringRead(jso, "res_data", "gacha_results", i, "tarot_id");
                        string text = jsoUtil.jsoStringRead(jso, "res_data", "gacha_results", i, "text");
                        int coin = jsoUtil.jsoIntRead(jso, "res_data", "gacha_results", i, "coin");
                        csGachaResultInfo resultInfo = new csGachaResultInfo(tarotId, text, coin);
                        resultInfoList.Add(resultInfo);
                    }

                    Reset(resultInfoList);
                    break;
            }
        }
        else
        {
            switch (type)
            {
                case csNetManager.Url_Type.GachaDoStardustGacha:
                    // On a failed result the item and coin data are still applied and the server's
                    // message is shown; closing it ends the popup while _currentResultInfo stays
                    // null.
                    csGameManager.jsoParsingUserItem(jso);
                    csGameManager.parsingCoin(jso);

                    string msg = jsoUtil.jsoStringRead(jso, "res_data", "result_message");
                    csPopup.showFitPopupOK(string.Empty, string.Empty, msg, (key) => { EndGacha(); }, null);
                    break;
            }
        }

        return true;
    }
}
