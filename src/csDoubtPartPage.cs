using System;
using System.Collections.Generic;
using UnityEngine;

public class csDoubtPartPage : MonoBehaviour
{
    private const string kKEY_END_BAD = "BB";
    private const string kKEY_END_PERFECT = "GG";
    private const string kKEY_END_NORMAL = "NN";

    [SerializeField]
    private csDoubtPart3DContent _doubtPart3DContent;

    [SerializeField]
    private csDoubtPartBackgroundPage _doubtPartBackgroundPage;

    [SerializeField]
    private UIWidget _widgetHeader;

    [SerializeField]
    private UIWidget _widgetBG;

    [SerializeField]
    private float _smokeEmissionRate = 20f;

    [SerializeField]
    private List<ParticleSystem> _particleSmokeList;

    [SerializeField]
    private csDoubtPartMessage _doubtPartMessage;

    [SerializeField]
    private csDoubtPartKey _doubtPartKey;

    [SerializeField]
    private csDoubtPartResult _doubtPartResult;

    [SerializeField]
    private csDoubtPartAction _doubtPartAction;

    [SerializeField]
    private csDoubtPartDoor _leftTrueDoor;

    [SerializeField]
    private csDoubtPartDoor _rightDoubtDoor;

    [SerializeField]
    private csDoubtPartSound _doubtPartSound;

    [SerializeField]
    private csDoubtPartRetry _doubtPartRetry;

    [SerializeField]
    private csPlayProgressBar _playProgressBar;

    [SerializeField]
    private UITexture _textureFadeIn;

    /// <summary>
    /// Stage id read from the swap data in Awake and sent as "sce_stage_id" with every request this
    /// page makes, including the item purchase.
    /// </summary>
    private string _sceStageId;

    /// <summary>
    /// Current question as built by SetDoubtPartInfo; it becomes null when the server's
    /// next_doubt_id is empty or "0", which EndDoubtPart reads as "no further question".
    /// </summary>
    private csDoubtPartInfo _doubtPartInfo;

    /// <summary>
    /// Raw "ed_type" string from the latest response; EndDoubtPart compares it with the three
    /// end-type constants above.
    /// </summary>
    private string _strEdType;

    /// <summary>
    /// Gate for ShowMessage: the question appears only after both the opening animation has
    /// finished and the start request has answered, in either order, since both evAnimOpeningEnd
    /// and (indirectly) the opening call check them.
    /// </summary>
    private bool _isPassOpening;

    private bool _isPassNetworking;

    /// <summary>
    /// Runs before Start, so every event handler is attached before the start request is sent and
    /// before any animation can raise an end event; the progress bar is reset to zero and hidden
    /// until the first PlayOpening.
    /// </summary>
    void Awake()
    {
        csDoubtPartKaitouSwapData param = (C.GM().SwapData as csDoubtPartKaitouSwapData);
        this._sceStageId = param.DoubtPartStageId;
        this._doubtPartMessage.evDoubtPartMessageHide += new csDoubtPartMessage.DoubtPartMessage(this.HideMessage);
        this._doubtPartKey.Init(this._leftTrueDoor, this._rightDoubtDoor, new csDoubtPartKey.DoubtPartKeySelected(this.evDoubtPartKeySelected));
        this._doubtPart3DContent.evDoubtPart3DContentOpeningEnd += new csDoubtPart3DContent.DoubtPart3DContent(this.evAnimOpeningEnd);
        this._doubtPart3DContent.evDoubtPart3DContentLeftTrueEnd += new csDoubtPart3DContent.DoubtPart3DContent(this.evAnimSelectEnd);
        this._doubtPart3DContent.evDoubtPart3DContentRightDoubtEnd += new csDoubtPart3DContent.DoubtPart3DContent(this.evAnimSelectEnd);
        this._doubtPartResult.evDoubtPartResultEnd += new csDoubtPartResult.DoubtPartResult(this.evPlayResultMessageEnd);
        this._doubtPartRetry.evDoubtPartRetry += new csDoubtPartRetry.DoubtPartRetry(this.evDoubtPartRetry);
        this._doubtPartAction.Reset();
        this._doubtPartAction.evDoubtPartActionFinish += new csDoubtPartAction.DoubtPartAction(this.evDoubtPartActionFinish);
        this._playProgressBar.Init(0, 0);
        this._playProgressBar.Widget.alpha = 0f;
    }

    /// <summary>
    /// Covers the screen with the overlay in the dark colour, then asks the server to start;
    /// receiveData continues the flow when the reply arrives.
    /// </summary>
    void Start()
    {
        this._textureFadeIn.alpha = 1f;
        this.SetFadeIn(false);
        this.sendStartDoubt();
    }

    /// <summary>
    /// Next round after a result message: fades the overlay away, clears the opening flag so
    /// ShowMessage waits for the new opening, replays the header slide-in and resets every
    /// sub-component before deciding between an ending and a new opening.
    /// </summary>
    public void ResetDoubtPart()
    {
        this.FadeIn();
        this._isPassOpening = false;
        this._widgetHeader.alpha = 1f;
        csStoryTranslate[] componentsInChildren = this._widgetHeader.GetComponentsInChildren<csStoryTranslate>();
        foreach (csStoryTranslate csStoryTranslate in componentsInChildren)
        {
            Vector3 localPosition = csStoryTranslate.transform.localPosition;
            // Each header translator is moved back by its own target offset before Play, so the
            // slide-in starts from the same place as on the first run.
            localPosition.y += -csStoryTranslate._toPos.y;
            csStoryTranslate.transform.localPosition = localPosition;
            csStoryTranslate.Play();
        }
        this._doubtPartResult.Reset();
        this._doubtPartMessage.Reset();
        this._doubtPartKey.Reset();
        this._doubtPart3DContent.ResetDoubtPart();
        // Unlike the first round, no ticket is spent here; evPlayResultMessageEnd has already
        // handled the HP check before calling this method.
        if (!this.EndDoubtPart())
        {
            this.PlayOpening(this._doubtPartInfo.TotalNumber, this._doubtPartInfo.CurrentNumber);
            this._doubtPart3DContent.PlayOpening(this._doubtPartInfo.TotalNumber, this._doubtPartInfo.CurrentNumber);
            this._doubtPartBackgroundPage.PlayOpening(this._doubtPartInfo.TotalNumber, this._doubtPartInfo.CurrentNumber);
        }
    }

    /// <summary>
    /// Smoke fades linearly with progress: with a rate of 20, current 3 of total 10 gives 20 - 20 *
    /// 0.3 = 14; current equal to total gives 0.
    /// </summary>
    private void PlayOpening(int totalNumber, int currentNumber)
    {
        foreach (ParticleSystem particleSystem in this._particleSmokeList)
        {
            particleSystem.emissionRate = this._smokeEmissionRate - this._smokeEmissionRate * ((float)currentNumber / (float)totalNumber);
        }
        // Init runs only while the bar is exactly transparent, as Awake leaves it; otherwise the
        // existing bar just has its value updated.
        if (this._playProgressBar.Widget.alpha == 0f)
        {
            this._playProgressBar.Init(currentNumber, totalNumber);
        }
        this._playProgressBar.setValue(currentNumber, totalNumber);
        this._playProgressBar.Widget.alpha = 1f;
    }

    public void evAnimOpeningEnd()
    {
        this._isPassOpening = true;
        this.ShowMessage();
    }

    /// <summary>
    /// Called from two places but acts only once both flags are set; the first time the player
    /// reaches this point a tutorial popup is shown and the question waits for that popup's event.
    /// </summary>
    private void ShowMessage()
    {
        if (this._isPassOpening && this._isPassNetworking)
        {
            // The key's presence alone marks the tutorial as seen; it is written immediately, so
            // closing the app before dismissing the popup still skips it next time.
            bool flag = !PlayerPrefs.HasKey("kuserkeythiefdoubtdoor");
            if (flag)
            {
                // Doors stay untouchable while the tutorial is open; the popup handler re-enables
                // them and only then shows the question.
                this._doubtPartKey.touchEnable = false;
                csDoubtPartDoorTutorialPopup csDoubtPartDoorTutorialPopup = csDoubtPartDoorTutorialPopup.showPopup();
                csDoubtPartDoorTutorialPopup.DoubtPartDoorTutorialPopup value = delegate (csDoubtPartDoorTutorialPopup popup)
                {
                    this._doubtPartKey.touchEnable = true;
                    this._doubtPartMessage.ShowQuestion(this._doubtPartInfo);
                };
                csDoubtPartDoorTutorialPopup.evDoubtPartDoorTutorialPopup += value;
                PlayerPrefs.SetString("kuserkeythiefdoubtdoor", "kuserkeythiefdoubtdoor");
            }
            else
            {
                this._doubtPartMessage.ShowQuestion(this._doubtPartInfo);
            }
        }
    }

    /// <summary>
    /// Only acts when the current question has a hint; the correct door and the matching side of
    /// the message blink, and any answer other than Left or Right shows nothing.
    /// </summary>
    private void ShowHintEffect()
    {
        if (this._doubtPartInfo.Hint)
        {
            if (this._doubtPartInfo.Answer == csDoubtPartInfo.DoorKind.Left)
            {
                this._leftTrueDoor.StartHintBlink();
                this._doubtPartMessage.StartHintBlink(true);
            }
            else if (this._doubtPartInfo.Answer == csDoubtPartInfo.DoorKind.Right)
            {
                this._rightDoubtDoor.StartHintBlink();
                this._doubtPartMessage.StartHintBlink(false);
            }
        }
    }

    /// <summary>
    /// Returns true only when there is no next question and an end type was received; callers then
    /// skip the opening. A non-empty but unknown end type still returns true, leaving the page
    /// without an opening or an ending.
    /// </summary>
    private bool EndDoubtPart()
    {
        if (this._doubtPartInfo == null && !string.IsNullOrEmpty(this._strEdType))
        {
            switch (this._strEdType)
            {
                case kKEY_END_BAD:
                    // Bad ending: touch is disabled and the retry panel is shown once; IsShow
                    // prevents showing it again on a repeated call.
                    if (!this._doubtPartRetry.IsShow)
                    {
                        this._doubtPartKey.touchEnable = false;
                        this._doubtPartRetry.ShowRetry();
                    }
                    break;
                case kKEY_END_PERFECT:
                    this.PlayDoubtPartAction();
                    break;
                case kKEY_END_NORMAL:
                    this.PlayDoubtPartAction();
                    break;
                default:
                    break;
            }
            bool result = true;
            return result;
        }
        return false;
    }

    /// <summary>
    /// Shared by the perfect and normal endings: hides the question UI, header and smoke, and hands
    /// over to the 3D content, background and action sequence, whose finish event leads to
    /// evDoubtPartActionFinish.
    /// </summary>
    private void PlayDoubtPartAction()
    {
        this._doubtPartKey.gameObject.SetActive(false);
        this._doubtPartMessage.gameObject.SetActive(false);
        this._doubtPartResult.gameObject.SetActive(false);
        this._doubtPart3DContent.PlayDoubtPartAction();
        this._widgetBG.alpha = 0f;
        this._widgetHeader.alpha = 0f;
        foreach (ParticleSystem particleSystem in this._particleSmokeList)
        {
            particleSystem.Stop();
            particleSystem.gameObject.SetActive(false);
        }
        this._doubtPartBackgroundPage.PlayDoubtPartAction();
        this._doubtPartAction.PlayDoubtPartAction(this._sceStageId);
        // Guards the manager here, although other methods call C.GM() without a check.
        if (C.GM() != null)
        {
            C.GM().SoundMgr.StopBGM(true);
        }
    }

    /// <summary>
    /// FixSelected must come before the request, because the DoubtGetDoubt reply checks IsSelected
    /// on each door to choose the animation.
    /// </summary>
    private void evDoubtPartKeySelected(csDoubtPartDoor selectedDoor)
    {
        selectedDoor.FixSelected();
        this.HideUI();
        if (selectedDoor == this._leftTrueDoor)
        {
            this.sendGetDoubt(csDoubtPartInfo.DoorKind.Left);
        }
        else if (selectedDoor == this._rightDoubtDoor)
        {
            this.sendGetDoubt(csDoubtPartInfo.DoorKind.Right);
        }
    }

    /// <summary>
    /// Either door's 3D selection animation ending leads here, so the combo plays once per answer.
    /// </summary>
    private void evAnimSelectEnd()
    {
        this._doubtPartResult.PlayCombo();
    }

    /// <summary>
    /// Before the next question, HP is compared with that question's cost; if too low, useTicket is
    /// given a success path that continues the round and a failure path that leaves for the story
    /// map. With no next question the reset goes straight to EndDoubtPart.
    /// </summary>
    private void evPlayResultMessageEnd()
    {
        if (this._doubtPartInfo != null)
        {
            if (C.GM().GameInfo.StatusInfo.HP < this._doubtPartInfo.ConsumedHp)
            {
                GameHandlerThief.useTicket(this._doubtPartInfo.ConsumedHp, delegate
                {
                    this.ResetDoubtPart();
                }, delegate
                {
                    C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
                });
            }
            else
            {
                this.ResetDoubtPart();
            }
        }
        else
        {
            this.ResetDoubtPart();
        }
    }

    /// <summary>
    /// Retry reloads the main story for the same stage rather than resetting this page in place.
    /// </summary>
    private void evDoubtPartRetry(csDoubtPartRetry doubtPartRetry)
    {
        this._doubtPartKey.touchEnable = true;
        GameHandlerThief.moveMainStory(csGameManager.SceneState.NONE, this._sceStageId, 0);
    }

    /// <summary>
    /// After the ending action: sound, switch the overlay to white and fade it in, and the fade's
    /// end sends the end request.
    /// </summary>
    private void evDoubtPartActionFinish()
    {
        this._doubtPartSound.Play(csDoubtPartSound.SoundTypeKind.DoubtAction, 0f);
        this.SetFadeIn(true);
        this.FadeOut();
    }

    /// <summary>
    /// Raised when the message hides: the doors become selectable and the hint blink, if any,
    /// starts.
    /// </summary>
    public void HideMessage()
    {
        this._doubtPartKey.ToEnable();
        this.ShowHintEffect();
    }

    /// <summary>
    /// Assigning a colour also sets its alpha (Color.white has alpha 1), so the current alpha is
    /// saved and restored to keep the fade level unchanged; white is used after a correct answer
    /// and the ending, otherwise a fixed dark colour.
    /// </summary>
    private void SetFadeIn(bool isWhite)
    {
        float alpha = this._textureFadeIn.alpha;
        this._textureFadeIn.color = (isWhite ? Color.white : new Color(0.090196079f, 0.090196079f, 0.090196079f));
        this._textureFadeIn.alpha = alpha;
    }

    /// <summary>
    /// Alpha is forced to 1 first so the overlay fully covers the screen before the tween clears
    /// it.
    /// </summary>
    public void FadeIn()
    {
        this._textureFadeIn.alpha = 1f;

        iTweenManager.PlayWithHashTable(
            0f,
            1f,
            0.8f,
            0f,
            "evFadeInUpdate",
            iTween.EaseType.easeInQuad.ToString(),
            iTween.LoopType.none,
            base.gameObject,
            "evFadeInEnd",
            base.gameObject);
    }

    /// <summary>
    /// The tween value rises, so the overlay fades out: v = 0.25 gives alpha 0.75.
    /// </summary>
    private void evFadeInUpdate(float v)
    {
        float alpha = 1f - v;
        this._textureFadeIn.alpha = alpha;
    }

    private void evFadeInEnd()
    {
    }

    /// <summary>
    /// Opposite of FadeIn: alpha starts at 0 and the tween value is used directly as alpha, so the
    /// overlay becomes visible; its end handler sends the end request.
    /// </summary>
    public void FadeOut()
    {
        this._textureFadeIn.alpha = 0f;
        iTweenManager.PlayWithHashTable(
            0f,
            1.5f,
            4.4f,
            1f,
            "evFadeOutUpdate",
            iTween.EaseType.easeInQuad.ToString(),
            iTween.LoopType.none,
            base.gameObject,
            "evFadeOutEnd",
            base.gameObject);
    }

    private void evFadeOutUpdate(float v)
    {
        float alpha = v;
        this._textureFadeIn.alpha = alpha;
    }

    private void evFadeOutEnd()
    {
        this.sendEndDoubt();
    }

    /// <summary>
    /// Called as soon as a door is chosen: smoke stops emitting, the key particles and message
    /// blink stop, and the UI fades over a short tween.
    /// </summary>
    public void HideUI()
    {
        foreach (ParticleSystem particleSystem in this._particleSmokeList)
        {
            particleSystem.emissionRate = 0f;
        }
        this._doubtPartKey.StopParticle();
        this._doubtPartMessage.StopHintBlink();
        iTweenManager.PlayWithHashTable(
            0f,
            1f,
            0.5f,
            0f,
            "evHideUIUpdate",
            iTween.EaseType.easeInQuad.ToString(),
            iTween.LoopType.none,
            base.gameObject,
            "evHideUIEnd",
            base.gameObject);
    }

    /// <summary>
    /// Each element is only ever lowered to 1 - v, never raised, so parts already dimmer than the
    /// tween value keep their own alpha.
    /// </summary>
    private void evHideUIUpdate(float v)
    {
        float num = 1f - v;
        if (num < this._widgetHeader.alpha)
        {
            this._widgetHeader.alpha = num;
        }
        if (num < this._doubtPartKey.alpha)
        {
            this._doubtPartKey.alpha = num;
        }
        if (num < this._doubtPartMessage.SpriteTrue.alpha)
        {
            this._doubtPartMessage.SpriteTrue.alpha = num;
        }
        if (num < this._doubtPartMessage.SpriteDoubt.alpha)
        {
            this._doubtPartMessage.SpriteDoubt.alpha = num;
        }
        if (num < this._doubtPartMessage.alphaMessage)
        {
            this._doubtPartMessage.alphaMessage = num;
        }
        if (num < this._doubtPartMessage.alphaDoorMessage)
        {
            this._doubtPartMessage.alphaDoorMessage = num;
        }
        if (num < this._playProgressBar.Widget.alpha)
        {
            this._playProgressBar.Widget.alpha = num;
        }
    }

    /// <summary>
    /// Snaps the UI to fully transparent at the end; the progress bar is not included and keeps
    /// whatever alpha the last update gave it.
    /// </summary>
    private void evHideUIEnd()
    {
        this._widgetHeader.alpha = 0f;
        this._doubtPartKey.alpha = 0f;
        this._doubtPartMessage.SpriteTrue.alpha = 0f;
        this._doubtPartMessage.SpriteDoubt.alpha = 0f;
        this._doubtPartMessage.alphaMessage = 0f;
        this._doubtPartMessage.alphaDoorMessage = 0f;
    }

    /// <summary>
    /// Two paths: with a hint already owned, a notice popup is shown and both buttons re-enable the
    /// doors; without one, the sale id is looked up and the player is offered a purchase.
    /// </summary>
    public void OnHint()
    {
        if (this._doubtPartInfo.Hint)
        {
            this._doubtPartKey.touchEnable = false;
            csPopup.showPopupOK(string.Empty, string.Empty, csGameManager.GetString("DP000001"), delegate (string key)
            {
                this._doubtPartKey.touchEnable = true;
            }, delegate (string key)
            {
                this._doubtPartKey.touchEnable = true;
            }, string.Empty);
        }
        else
        {
            string saleId = C.GM().StrMgr.KeyItems.getString("doubtpart_hint_sale_id");
            csItemInfo itemInfo = C.GM().StrMgr.Items.getItemInfo(saleId);
            // If the configured sale id has no item, only a log line is written and no popup
            // appears.
            if (itemInfo == null)
            {
                MyDebug.Log("NOT FOUND SALE ID. PLEASE SET TO MOE CAKE SALE ID TO t_keyitems");
            }
            else
            {
                string strBuff = csGameManager.GetString("IT000024");
                // The message template is filled by replacing "@d" with the coin price and "@s"
                // with the item name.
                strBuff = strBuff.Replace("@d", itemInfo.Coin.ToString());
                strBuff = strBuff.Replace("@s", itemInfo.Name);
                csPopup.showPopupYESNO(string.Empty, string.Empty, strBuff, delegate (string key)
                {
                    // Doors stay disabled until the purchase reply or error re-enables them.
                    this._doubtPartKey.touchEnable = false;
                    this.sendBuyDirectItem(this._sceStageId, itemInfo);
                }, null, null, null);
            }
        }
    }

    public void OnKioku()
    {
        Debug.Log("OnKioku");
    }

    public void OnNext()
    {
        Debug.Log("OnNext");
    }

    /// <summary>
    /// The confirm popup blocks the doors; yes leaves for the story map without stacking this
    /// scene, no re-enables them.
    /// </summary>
    public void OnStop()
    {
        this._doubtPartKey.touchEnable = false;
        csPopup.showFitPopupYESNO(string.Empty, string.Empty, csGameManager.GetString("DP000000"), delegate (string a)
        {
            C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
        }, delegate (string a)
        {
            this._doubtPartKey.touchEnable = true;
        }, null, null);
    }

    /// <summary>
    /// All four requests route replies to receiveData, which switches on the request type.
    /// </summary>
    private void sendStartDoubt()
    {
        string[] sendData = new string[]
        {
            "sce_stage_id",
            this._sceStageId
        };
        C.GM().NetMgr.SendPacket(sendData, csNetManager.Url_Type.DoubtStartDoubt, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
    }

    /// <summary>
    /// Left is sent as "T" and any other door kind as "D"; uses the current question's DoubtId, so
    /// _doubtPartInfo must not be null here.
    /// </summary>
    private void sendGetDoubt(csDoubtPartInfo.DoorKind selectDoorKind)
    {
        string[] sendData = new string[]
        {
            "sce_stage_id",
            this._sceStageId,
            "doubt_id",
            this._doubtPartInfo.DoubtId,
            "doubt_select",
            (selectDoorKind != csDoubtPartInfo.DoorKind.Left) ? "D" : "T"
        };
        C.GM().NetMgr.SendPacket(sendData, csNetManager.Url_Type.DoubtGetDoubt, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
    }

    private void sendEndDoubt()
    {
        string[] sendData = new string[]
        {
            "sce_stage_id",
            this._sceStageId
        };
        C.GM().NetMgr.SendPacket(sendData, csNetManager.Url_Type.DoubtEndDoubt, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData));
    }

    /// <summary>
    /// Only this request registers receiveErrorData, so a failed purchase shows the server message
    /// and re-enables the doors.
    /// </summary>
    private void sendBuyDirectItem(string sceStageId, csItemInfo info)
    {
        string[] sendData = new string[]
        {
            "sce_stage_id",
            sceStageId,
            "sale_id",
            info.SaleId,
            "item_id",
            info.ItemId,
            "cnt",
            "1"
        };
        C.GM().NetMgr.SendPacket(sendData, csNetManager.Url_Type.ShopBuyDirectItem, base.gameObject, new Func<csNetManager.Url_Type, string, bool>(this.receiveData), new Func<csNetManager.Url_Type, string, bool>(this.receiveErrorData), null);
    }

    /// <summary>
    /// Refreshes the question, end type, coins and HP fields from one response; the end type and
    /// status values are written whether or not a next question exists.
    /// </summary>
    private void SetDoubtPartInfo(JSONObject jso)
    {
        string value = jsoUtil.jsoStringRead(jso, "res_data", "next_doubt_id");
        if (string.IsNullOrEmpty(value) || value.Equals("0"))
        {
            this._doubtPartInfo = null;
        }
        else
        {
            string doubtContent = jsoUtil.jsoStringRead(jso, "res_data", "content");
            string correctMessage = jsoUtil.jsoStringRead(jso, "res_data", "correct_msg");
            string failureMessage = jsoUtil.jsoStringRead(jso, "res_data", "failure_msg");
            int chainCount = jsoUtil.jsoIntRead(jso, "res_data", "chain_count");
            int consumedHp = jsoUtil.jsoIntRead(jso, "res_data", "consumed_hp");
            int totalNumber = jsoUtil.jsoIntRead(jso, "res_data", "total_number");
            int currentNumber = jsoUtil.jsoIntRead(jso, "res_data", "current_number");
            string answer = jsoUtil.jsoStringRead(jso, "res_data", "answer");
            string hint = jsoUtil.jsoStringRead(jso, "res_data", "hint");
            this._doubtPartInfo = new csDoubtPartInfo(value, doubtContent, correctMessage, failureMessage, chainCount, consumedHp, totalNumber, currentNumber, answer, hint);
        }
        this._strEdType = jsoUtil.jsoStringRead(jso, "res_data", "ed_type");
        csGameManager.parsingCoin(jso);
        string str = jsoUtil.jsoStringRead(jso, "res_data", "hp");
        string next_ticket_recover_time = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
        string full_ticket_recover_time = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
        // HP arrives as a string and is converted with csAssistFunc.ToInt before being stored in
        // the shared status.
        C.GM().GameInfo.StatusInfo.HP = csAssistFunc.ToInt(str);
        C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = next_ticket_recover_time;
        C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime = full_ticket_recover_time;
    }

    /// <summary>
    /// A null or empty body returns false and changes nothing; any parsed body returns true,
    /// including request types with no case below.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }
        JSONObject jsonobject = new JSONObject(jsonStr);
        switch (type)
        {
            case csNetManager.Url_Type.DoubtStartDoubt:
                {
                    csGameManager csGameManager = C.GM();
                    // Marks the network half of the ShowMessage gate before parsing, so an opening
                    // that already ended can show the question.
                    this._isPassNetworking = true;
                    this.SetDoubtPartInfo(jsonobject);
                    if (!this.EndDoubtPart())
                    {
                        // First round only: the question's HP cost is spent through useTicket;
                        // success plays the opening on this page, the 3D content and the
                        // background and fades in, failure leaves for the story map.
                        GameHandlerThief.useTicket(this._doubtPartInfo.ConsumedHp, delegate
                        {
                            this.PlayOpening(this._doubtPartInfo.TotalNumber, this._doubtPartInfo.CurrentNumber);
                            this._doubtPart3DContent.PlayOpening(this._doubtPartInfo.TotalNumber, this._doubtPartInfo.CurrentNumber);
                            this._doubtPartBackgroundPage.PlayOpening(this._doubtPartInfo.TotalNumber, this._doubtPartInfo.CurrentNumber);
                            this.FadeIn();
                        }, delegate
                        {
                            C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
                        });
                    }
                    break;
                }
            case csNetManager.Url_Type.DoubtGetDoubt:
                {
                    csGameManager csGameManager = C.GM();
                    string text = jsoUtil.jsoStringRead(jsonobject, "res_data", "answer_result");
                    // Only the exact string "Y" counts as a correct answer; any other value is
                    // treated as wrong.
                    bool flag = text.Equals("Y");
                    if (this._leftTrueDoor.IsSelected)
                    {
                        this._doubtPart3DContent.SelectLeftTrue(flag);
                    }
                    else if (this._rightDoubtDoor.IsSelected)
                    {
                        this._doubtPart3DContent.SelectRightDoubt(flag);
                    }
                    if (flag)
                    {
                        this._doubtPartResult.PlayGood();
                    }
                    else
                    {
                        this._doubtPartResult.PlayBad();
                    }
                    this.SetFadeIn(flag);
                    // The result is given the question that was just answered, before
                    // SetDoubtPartInfo below replaces _doubtPartInfo with the next one.
                    this._doubtPartResult.SetPlayResultInfo(this._doubtPartInfo, flag);
                    this.SetDoubtPartInfo(jsonobject);
                    break;
                }
            case csNetManager.Url_Type.DoubtEndDoubt:
                {
                    csGameManager csGameManager = C.GM();
                    GameHandlerThief.moveMainStory(csGameManager.SceneState.NONE, this._sceStageId, 0);
                    break;
                }
            // A successful purchase marks the current question as hinted and starts the blink at
            // once, then applies the shared item parameters.
            case csNetManager.Url_Type.ShopBuyDirectItem:
                this._doubtPartInfo.Hint = true;
                this.ShowHintEffect();
                csGameManager.jsoParsingDirectItemCommonParameter(jsonobject);
                this._doubtPartKey.touchEnable = true;
                break;
        }
        return true;
    }

    /// <summary>
    /// Error path for the purchase only: an empty body returns false; otherwise the server's
    /// "res_message" is shown and either button re-enables the doors.
    /// </summary>
    private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
    {
        if (string.IsNullOrEmpty(jsonStr))
        {
            return false;
        }
        JSONObject jsonobject = new JSONObject(jsonStr);
        string text = jsoUtil.jsoStringRead(jsonobject, "res_message");
        csPopup.showPopupOK(string.Empty, string.Empty, text, delegate (string key)
        {
            this._doubtPartKey.touchEnable = true;
        }, delegate (string key)
        {
            this._doubtPartKey.touchEnable = true;
        }, null);
        return true;
    }
}
