/*
 * Builds one season card on the story map. After initData hands it a ThiefSeasonData, Start shows
 * one of two views: a "not public" panel with the season thumbnail and title, or the main content
 * with a stage button strip, a stage thumbnail with play button, and a grid of side-story entries.
 * The strip style follows the stage count. Strip touches flow through evTouchStageBtn into
 * _currentIndex, which OnPlayCurrent later reads to start the chosen main story. Side entries
 * raise evTouchSideItem, which may open an introduction popup before coins are spent through
 * GameHandlerThief. _isWaitKeyAnimation, set when a delayed story move begins, makes stage touches
 * and play requests return early.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csStoryMapThiefItem : MonoBehaviour
{
    /// <summary>
    /// How the stage buttons are laid out. Single covers fewer than three stages (zero included),
    /// Triple exactly three, and Multiple more than three, where the strip gives way to a selection
    /// popup. None stays until Start picks one, and it is kept for non-public seasons.
    /// </summary>
    private enum StageBtnType
    {
        None,
        Single,
        Triple,
        Multiple
    }

    /// <summary>
    /// _btnSingleStage and _btnTripleStage are both of the triple button type and share one touch
    /// handler; Start activates at most one of them.
    /// </summary>
    [SerializeField]
    private csStoryMapThiefItemBtnTriple _btnSingleStage;

    [SerializeField]
    private csStoryMapThiefItemBtnTriple _btnTripleStage;

    [SerializeField]
    private GameObject _objMultiStage;

    [SerializeField]
    private GameObject _objMainContent;

    [SerializeField]
    private GameObject _objNotPublic;

    [SerializeField]
    private UITexture _texSeasonThumbnail;

    [SerializeField]
    private UILabel _labelSeasonTitle;

    [SerializeField]
    private UIWidget _widget;

    [SerializeField]
    private UITexture _texStageThumbnail;

    [SerializeField]
    private UILabel _labelStageTitle;

    [SerializeField]
    private UISprite _spriteSpecialTitle;

    [SerializeField]
    private csStoryMapThiefPlayBtn _playBtn;

    [SerializeField]
    private GameObject _objDontRead;

    [SerializeField]
    private UISprite _spriteSelectStageBtn;

    [SerializeField]
    private Animation _animStageThumbnail;

    [SerializeField]
    private UIScrollView _scroll;

    [SerializeField]
    private UIGrid _grid;

    private csStoryMapThiefItem.StageBtnType _btnType;

    private ThiefSeasonData _data;

    /// <summary>
    /// Index into StageList of the selected stage, or -1 when no stage is current and the first
    /// stage cannot be read.
    /// </summary>
    private int _currentIndex;

    /// <summary>
    /// Once true, evTouchStageBtn and OnPlayCurrent return without doing anything.
    /// </summary>
    private bool _isWaitKeyAnimation;

    /// <summary>
    /// Seconds before the fade-in starts; initData overwrites it, and the one-argument overload
    /// sets it to 0.
    /// </summary>
    private float _delay = 0.1f;

    /// <summary>
    /// Popup opened by OnPlayCurrent for Multiple seasons; moveStoryProc's callbacks remove it and
    /// clear this reference.
    /// </summary>
    private csStoryMapThiefSelectLastPopup _selectPopup;

    public ThiefSeasonData Data
    {
        get
        {
            return this._data;
        }
    }

    /// <summary>
    /// Subscribes in Awake so both strips are wired before any touch. OnDestroy removes the same
    /// handler, which works because a new delegate to the same method and target compares equal.
    /// </summary>
    private void Awake()
    {
        this._btnSingleStage._evTouchStageButton += new csStoryMapThiefItemBtnTriple.TouchStageButton(this.evTouchStageBtn);
        this._btnTripleStage._evTouchStageButton += new csStoryMapThiefItemBtnTriple.TouchStageButton(this.evTouchStageBtn);
    }

    /// <summary>
    /// Reads _data, so initData must be called right after instantiation, before Start runs; with
    /// no data the card is left as authored.
    /// </summary>
    private void Start()
    {
        if (this._data == null)
        {
            MyDebug.Log("NO SEASON DATA !!! ");
            return;
        }
        this._btnSingleStage.initData(this._data);
        this._btnTripleStage.initData(this._data);
        int count = this._data.StageList.Count;
        this._objNotPublic.SetActive(!this._data.IsPublic);
        this._objMainContent.SetActive(this._data.IsPublic);
        if (this._data.IsPublic)
        {
            // Example: two stages gives Single, three gives Triple, five gives Multiple.
            if (count < 3)
            {
                this._btnType = csStoryMapThiefItem.StageBtnType.Single;
            }
            else if (count == 3)
            {
                this._btnType = csStoryMapThiefItem.StageBtnType.Triple;
            }
            else
            {
                this._btnType = csStoryMapThiefItem.StageBtnType.Multiple;
            }
            this._btnSingleStage.gameObject.SetActive(this._btnType == csStoryMapThiefItem.StageBtnType.Single);
            this._btnTripleStage.gameObject.SetActive(this._btnType == csStoryMapThiefItem.StageBtnType.Triple);
            this._objMultiStage.SetActive(this._btnType == csStoryMapThiefItem.StageBtnType.Multiple);
        }
        if (this._data.IsPublic)
        {
            this._spriteSpecialTitle.spriteName = "txt_home_spesial";
            this._spriteSpecialTitle.MakePixelPerfect();
            if (this._btnType == csStoryMapThiefItem.StageBtnType.Multiple)
            {
                // The Multiple layout has no strip, so the thumbnail, play button and "not read"
                // marker are moved to different fixed local heights.
                this._texStageThumbnail.transform.LocalTransformSetY(-8f);
                this._playBtn.transform.LocalTransformSetY(-11f);
                this._objDontRead.transform.LocalTransformSetY(-55f);
            }
            else
            {
                this._texStageThumbnail.transform.LocalTransformSetY(47f);
                this._playBtn.transform.LocalTransformSetY(39f);
                this._objDontRead.transform.LocalTransformSetY(0f);
            }
            // Picks the first stage flagged IsCurrent; failing that, stage 0 if it can be read,
            // else -1. Example: IsCurrent flags false, true, true give 1.
            this._currentIndex = -1;
            for (int i = 0; i < this._data.StageList.Count; i++)
            {
                ThiefStageData thiefStageData = this._data.StageList[i];
                if (this._currentIndex < 0 && thiefStageData.IsCurrent)
                {
                    this._currentIndex = i;
                }
            }
            if (this._currentIndex < 0 && this._data.StageList.Count > 0 && this._data.StageList[0].IsCanRead)
            {
                this._currentIndex = 0;
            }
            // Multiple has no strip to set up. With -1, setBtn greys every button and hides the
            // selector.
            switch (this._btnType)
            {
                case csStoryMapThiefItem.StageBtnType.Single:
                    this._btnSingleStage.setBtn(this._currentIndex);
                    break;
                case csStoryMapThiefItem.StageBtnType.Triple:
                    this._btnTripleStage.setBtn(this._currentIndex);
                    break;
            }
            foreach (ThiefSideMasterData current in this._data.SideList)
            {
                this.addItem(current);
            }
            // Runs after all side entries are added, so the scroll view resets with the full
            // content in place.
            this._scroll.ResetPosition();
            this.refreshCurrentStage(this._currentIndex, true);
        }
        else
        {
            // Non-public branch: only the season thumbnail and title are shown, and a failed load
            // only logs and leaves the texture null.
            string text = "THUMB/" + this._data.Thumbnail;
            this._texSeasonThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(text);
            if (this._texSeasonThumbnail.mainTexture == null)
            {
                MyDebug.Log("LOAD FAILED SEASON THUMBNAIL path = " + text);
            }
            this._labelSeasonTitle.text = this._data.Title;
        }
    }

    /// <summary>
    /// Same as initData(data, 0f), so the fade-in then starts with no wait.
    /// </summary>
    public void initData(ThiefSeasonData data)
    {
        this.initData(data, 0f);
    }

    public void initData(ThiefSeasonData data, float delay)
    {
        this._data = data;
        this._delay = delay;
    }

    private void OnDestroy()
    {
        this._btnTripleStage._evTouchStageButton -= new csStoryMapThiefItemBtnTriple.TouchStageButton(this.evTouchStageBtn);
        this._btnSingleStage._evTouchStageButton -= new csStoryMapThiefItemBtnTriple.TouchStageButton(this.evTouchStageBtn);
    }

    /// <summary>
    /// Fades the card in. Alpha starts at 0.01, then iTweenManager feeds evUpdate values from 0.01
    /// to 1 over 0.1 seconds after _delay, and calls evEnd when done.
    /// </summary>
    private void ShowAnimation()
    {
        this._widget.alpha = 0.01f;
        iTweenManager.PlayWithHashTable(0.01f, 1f, 0.1f, this._delay, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, base.gameObject, "evEnd", base.gameObject);
    }

    private void evUpdate(float v)
    {
        this._widget.alpha = v;
    }

    private void evEnd()
    {
    }

    /// <summary>
    /// Parameterless entry that reloads the thumbnail area for the stored _currentIndex.
    /// </summary>
    public void evChangeStageThumbnail()
    {
        this.changeStageThumbnail(this._currentIndex);
    }

    /// <summary>
    /// Fills the play button, progress and thumbnail for one stage. An empty list does nothing, a
    /// negative index falls back to stage 0, and an index past the end returns before anything else
    /// changes.
    /// </summary>
    public void changeStageThumbnail(int index)
    {
        if (this._data.StageList.Count == 0)
        {
            return;
        }
        if (index < 0)
        {
            index = 0;
            this._playBtn.setStatus(this._data.StageList[0]);
        }
        if (index >= this._data.StageList.Count)
        {
            return;
        }
        ThiefStageData thiefStageData = this._data.StageList[index];
        this._playBtn.setStatus(thiefStageData);
        if (this._btnType == csStoryMapThiefItem.StageBtnType.Multiple)
        {
            // Multiple shows the share of stages played at least once; for example, 2 of 5 played
            // gives 0.4. Other layouts show the season's own Progress value.
            float num = (float)this._data.StageList.Count;
            float num2 = 0f;
            foreach (ThiefStageData current in this._data.StageList)
            {
                if (current.PlayCount > 0)
                {
                    num2 += 1f;
                }
            }
            this._playBtn.setProgress(num2 / num);
        }
        else
        {
            this._playBtn.setProgress(this._data.Progress);
        }
        // Thumbnails load from "THUMB/" plus the file name. A failed load logs and leaves the
        // texture empty, while the title and shader are still set.
        string text = "THUMB/" + thiefStageData.Thumbnail;
        this._texStageThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(text);
        if (this._texStageThumbnail.mainTexture == null)
        {
            MyDebug.Log("FAIL LOAD NETA THUMBNAIL FILENAME = " + text);
        }
        this._labelStageTitle.text = thiefStageData.StageTitle;
        // The None, locked and mission stages are drawn in monotone with the "not read" marker
        // shown. Every other status is drawn normally.
        if (thiefStageData.Status == ThiefStageData.StageStatus.None || thiefStageData.Status == ThiefStageData.StageStatus.locked || thiefStageData.Status == ThiefStageData.StageStatus.mission)
        {
            this._texStageThumbnail.shader = Shader.Find("EvteNor/Story/Monotone");
            this._objDontRead.SetActive(true);
        }
        else
        {
            this._texStageThumbnail.shader = Shader.Find("Unlit/Transparent Colored");
            this._objDontRead.SetActive(false);
        }
    }

    /// <summary>
    /// True only when the season is not purchased, is public, and has at least one stage with
    /// PlayCount 0. An empty StageList gives false, since no such stage is found.
    /// </summary>
    public bool isEnableBuySeasonBtn()
    {
        bool result = true;
        if (this._data.IsPurchased)
        {
            result = false;
        }
        if (!this._data.IsPublic)
        {
            result = false;
        }
        if (result)
        {
            bool flag = false;
            foreach (ThiefStageData current in this._data.StageList)
            {
                if (current.PlayCount == 0)
                {
                    flag = true;
                    break;
                }
            }
            if (!flag)
            {
                result = false;
            }
        }
        return result;
    }

    /// <summary>
    /// A side entry was tapped. If showPopup returns a popup, coins are spent only after its
    /// evIntroductionRead fires; a null popup means the spend starts at once.
    /// </summary>
    private void evTouchSideItem(ThiefSideMasterData data)
    {
        csStoryIntroductionPopup csStoryIntroductionPopup = csStoryIntroductionPopup.showPopup(data.StageId, data.IsUnRead, data.NeedCoin, data.SideType, data.StageTitle);
        if (csStoryIntroductionPopup != null)
        {
            csStoryIntroductionPopup.evIntroductionRead += delegate(csStoryIntroductionPopup popup)
            {
                this.evReadStoryProg(data, popup);
            };
        }
        else
        {
            this.evReadStoryProg(data, null);
        }
    }

    /// <summary>
    /// Spends data.NeedCoin for the side story. The first two callbacks both move to the side
    /// story: through the popup when there is one, else through GameHandlerThief, with
    /// isFromSituStory true when the current scene is the story map. The third closes the popup,
    /// and the fourth reloads the story map scene without stacking it.
    /// </summary>
    private void evReadStoryProg(ThiefSideMasterData data, csStoryIntroductionPopup popup)
    {
        GameHandlerThief.useCoinForStory(data.NeedCoin, data.StageId, delegate
        {
            if (popup != null)
            {
                popup.moveSideStory(data.StageId, data.NeedCoin);
            }
            else
            {
                bool isFromSituStory = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
                GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isFromSituStory);
            }
        }, delegate
        {
            if (popup != null)
            {
                popup.moveSideStory(data.StageId, data.NeedCoin);
            }
            else
            {
                bool isFromSituStory = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
                GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isFromSituStory);
            }
        }, delegate
        {
            if (popup != null)
            {
                popup.OnClose();
            }
        }, delegate
        {
            csSceneSwapData data2 = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, 8, 0);
            C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, data2);
        }, false);
    }

    /// <summary>
    /// Moves the selection to a tapped stage. It is ignored while a story move is pending, when the
    /// stage is already selected, when the index is past the end of StageList, or when the stage
    /// cannot be read. Otherwise the active strip and the thumbnail animation are refreshed.
    /// </summary>
    private void evTouchStageBtn(int index)
    {
        if (this._isWaitKeyAnimation)
        {
            return;
        }
        if (this._currentIndex == index)
        {
            return;
        }
        if (index >= this._data.StageList.Count)
        {
            return;
        }
        ThiefStageData thiefStageData = this._data.StageList[index];
        if (!thiefStageData.IsCanRead)
        {
            return;
        }
        this._currentIndex = index;
        switch (this._btnType)
        {
            case csStoryMapThiefItem.StageBtnType.Single:
                this._btnSingleStage.refreshCurrentStage(this._currentIndex, false);
                break;
            case csStoryMapThiefItem.StageBtnType.Triple:
                this._btnTripleStage.refreshCurrentStage(this._currentIndex, false);
                break;
        }
        this.refreshCurrentStage(this._currentIndex, false);
    }

    /// <summary>
    /// Creates one side-story entry from the prefab. setData runs before the entry's own Start,
    /// which reads it, and the scale is reset to 1 after the entry joins the grid.
    /// </summary>
    private void addItem(ThiefSideMasterData data)
    {
        csStoryMapThiefMainSideItem csStoryMapThiefMainSideItem = csAssistFunc.LoadProjectPrefab<csStoryMapThiefMainSideItem>("StoryMap", "StoryMapThiefMainSideItem");
        csStoryMapThiefMainSideItem.setData(data);
        csStoryMapThiefMainSideItem.evTouchSideItem += new csStoryMapThiefMainSideItem.TouchSideItem(this.evTouchSideItem);
        this._grid.AddChild(csStoryMapThiefMainSideItem.transform);
        csStoryMapThiefMainSideItem.transform.localScale = new Vector3(1f, 1f, 1f);
    }

    /// <summary>
    /// Stops and replays the stage thumbnail animation; neither argument changes what it does.
    /// </summary>
    private void refreshCurrentStage(int currentIndex, bool isFirstTime = false)
    {
        this._animStageThumbnail.Stop();
        this._animStageThumbnail.clip.frameRate = 0;
        this._animStageThumbnail.Play();
    }

    /// <summary>
    /// Starts the selected main story. Multiple seasons open a popup listing every stage, whose
    /// selection calls moveStoryProc; other layouts go straight to the current stage. With no valid
    /// selection it only logs.
    /// </summary>
    public void OnPlayCurrent()
    {
        if (this._isWaitKeyAnimation)
        {
            return;
        }
        if (this._currentIndex >= 0 && this._currentIndex < this._data.StageList.Count)
        {
            ThiefStageData thiefStageData = this._data.StageList[this._currentIndex];
            if (this._btnType == csStoryMapThiefItem.StageBtnType.Multiple)
            {
                this._selectPopup = csStoryMapThiefSelectLastPopup.show(this._data.StageList, new csStoryMapThiefSelectLastPopup.SelectedData(this.moveStoryProc), delegate
                {
                });
            }
            else
            {
                this.moveStoryProc(thiefStageData);
            }
        }
        else
        {
            Debug.Log("WHAT!?!? ERROR!!");
        }
    }

    /// <summary>
    /// Spends NeedCoin for a main story. The first callback moves straight to it. The second also
    /// subtracts the coins from the local status and moves through delayMoveMainStory. The third
    /// removes the select popup, and the fourth removes it and reloads the story map scene.
    /// </summary>
    private void moveStoryProc(ThiefStageData data)
    {
        GameHandlerThief.useCoinForStory(data.NeedCoin, data.StageId, delegate
        {
            GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin);
        }, delegate
        {
            C.GM().GameInfo.StatusInfo.subCoinForThief(data.NeedCoin);
            base.StartCoroutine(this.delayMoveMainStory(data));
        }, delegate
        {
            if (this._selectPopup != null)
            {
                this._selectPopup.removePopup();
                this._selectPopup = null;
            }
        }, delegate
        {
            if (this._selectPopup != null)
            {
                this._selectPopup.removePopup();
                this._selectPopup = null;
            }
            csSceneSwapData data2 = new csSceneSwapData(csGameManager.SceneState.STORY_MAP, 8, 0);
            C.GM().MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, data2);
        }, false);
    }

    /// <summary>
    /// Sets _isWaitKeyAnimation before moving, so later stage touches and play requests on this
    /// card return early.
    /// </summary>
    private IEnumerator delayMoveMainStory(ThiefStageData data)
    {
        this._isWaitKeyAnimation = true;
        GameHandlerThief.moveMainStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin);
        yield return null;
    }

    /// <summary>
    /// Side-story counterpart of delayMoveMainStory, with isFromSituStory taken from whether the
    /// current scene is the story map.
    /// </summary>
    private IEnumerator delayMoveSideStory(ThiefSideMasterData data)
    {
        this._isWaitKeyAnimation = true;
        bool isFromSituStory = C.GM().eSceneState == csGameManager.SceneState.STORY_MAP;
        GameHandlerThief.moveSideStory(csGameManager.SceneState.STORY_MAP, data.StageId, data.NeedCoin, isFromSituStory);
        yield return null;
    }

    /// <summary>
    /// Public wrapper around ShowAnimation.
    /// </summary>
    public void showAnimation()
    {
        this.ShowAnimation();
    }
}
