/*
 * Renders one row of a story or tutorial script: background layers, effect layers, talk
 * characters, the heroine, buttons and the stacked or single message frames. Each draw method
 * reads the current row through StoryRow. It returns early when that row's CurrentIndex matches
 * the index it last drew, and resetDrawObjs clears those cached indices so the next calls redraw.
 * Init must supply the data manager, and updatePositions must build the "POS_" anchor objects,
 * before any draw call, because textures, animations and parents come from them. Awake collects
 * most layers into one list, and setViews sorts that list into render depths. Update fades the
 * message panel, the button panel and the heroine toward a shared alpha every frame.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

public class csStoryDraw : MonoBehaviour
{
    /// <summary>
    /// Filled in Awake from the singleton. When it is null, Awake returns before any callbacks or
    /// view lists are set up.
    /// </summary>
    csGameManager _gm = null;
    public csGameManager GM
    {
        get
        {
            return _gm;
        }
    }

    /// <summary>
    /// Set in the inspector and only handed out through BlurMgr; nothing else in this class reads
    /// it.
    /// </summary>
    [SerializeField]
    private csBlurObjMgr _blurMgr;
    public csBlurObjMgr BlurMgr
    {
        get
        {
            return _blurMgr;
        }
    }

    /// <summary>
    /// Supplied by Init. Every texture, SsAnimation and atlas drawn here is fetched from it, so it
    /// must be set before the first draw call.
    /// </summary>
    private csStoryDataManager _storyDataManager;

    [SerializeField]
    private UIPanel _panelMessage;

    /// <summary>
    /// Fade rate per second for _panelAlpha. At 12 and a 60 fps frame (deltaTime about 0.0167) each
    /// step is about 0.2, so a full fade from 0 to 1 takes roughly five frames.
    /// </summary>
    [SerializeField]
    private float _panelAlphaAmount = 12.0f;
    /// <summary>
    /// Current shared alpha, clamped to 0..1. UpdateDraw copies it to the message panel, the button
    /// panel, the heroine and the heroine background.
    /// </summary>
    private float _panelAlpha;

    [SerializeField]
    private UIPanel _panelBtn;

    /// <summary>
    /// Stacked message frames. Frames 0 through currentMSGFrameIndex are shown, and later frames
    /// are blanked and hidden by setText.
    /// </summary>
    [SerializeField]
    private csStoryMessageFrame[] _messageFrame;

    /// <summary>
    /// Single frame used by the OLD_STYLE frame type. While it is null, setTextOldStyle and the
    /// old-style speed setup do nothing.
    /// </summary>
    [SerializeField]
    private GameObject _objOldMessageFrame;
    [SerializeField]
    private UILabel _labelOldMessage;

    [SerializeField]
    private TypeEffect _typeofOldMessage;
    [SerializeField]
    private TypeEffect _typeofOldName;

    /// <summary>
    /// Filled in Awake from the BG, effect BG, talk character, effect CG and button arrays, in that
    /// order. Front effects and the heroine are not in it, so setViews never changes their depth.
    /// </summary>
    private List<csStoryViewObjBase> _viewObjList = new List<csStoryViewObjBase>();
    [SerializeField]
    private csTalkChar[] _talkChar;
    public csTalkChar[] TalkChars
    {
        get
        {
            return _talkChar;
        }
    }

    /** ヒロインの差分 */
    [SerializeField]
    csTalkChar _heroine = null;

    /** ヒロインBG */
    [SerializeField]
    UISprite _spriteHeroineBG = null;

    //----------------------------

    [SerializeField]
    private csStoryBGImg[] _spriteBGs;
    public csStoryBGImg[] SpriteBGs
    {
        get
        {
            return _spriteBGs;
        }
    }

    [SerializeField]
    private csStoryBGImg[] _spriteEFCGs;
    public csStoryBGImg[] SpriteEFCGs
    {
        get
        {
            return _spriteEFCGs;
        }
    }

    [SerializeField]
    private csStoryBGImg[] _spriteEFBGs;
    public csStoryBGImg[] SpriteEFBGs
    {
        get
        {
            return _spriteEFBGs;
        }
    }

    [SerializeField]
    private csStoryBGImg[] _spriteFrontEFs;
    public csStoryBGImg[] SpriteFrontEFs
    {
        get
        {
            return _spriteFrontEFs;
        }
    }

    [SerializeField]
    private csStoryBtnImg[] _spriteBtns;

    //----------------------------

    [SerializeField]
    private Light _lightFront;
    [SerializeField]
    private Light _lightRear;

    //----------------------------

    [SerializeField]
    private GameObject[] _objAnimViews;
    [SerializeField]
    private GameObject _obj2DView;

    [SerializeField]
    private csStory _story;
    /// <summary>
    /// Prefers the story's row and falls back to the tutorial's. It is null when neither is set,
    /// and most methods below dereference it without checking, so one of them must be present
    /// before drawing.
    /// </summary>
    public csStory.RowData StoryRow
    {
        get
        {
            if (_story != null)
            {
                return _story.Row;
            }
            else if (_tutorial != null)
            {
                return _tutorial.Row;
            }
            return null;
        }
    }

    /// <summary>
    /// Assigned from outside through Tutorial and read only by StoryRow.
    /// </summary>
    private csTutorial _tutorial;
    public csTutorial Tutorial
    {
        get
        {
            return _tutorial;
        }
        set
        {
            _tutorial = value;
        }
    }

    //----------------------------

    Dictionary<string, GameObject> _posDic = null;
    /// <summary>
    /// Both dictionaries map "POS_&lt;key&gt;" to an anchor GameObject: _posDic under the first
    /// anim view, _posDic2D under _obj2DView. Both are null until updatePositions runs, and the
    /// draw methods index them directly.
    /// </summary>
    Dictionary<string, GameObject> _posDic2D = null;

    void Awake()
    {
        // If the manager cannot be obtained, none of the setup below runs, so the view list stays
        // empty and the frames get no callbacks.
        _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
        if (_gm == null) return;

        // Applies the saved text speed to every frame and to the old-style effects before any text
        // is shown.
        setMessageSpeed(GM.GameInfo.CurrentTextSpeed);

        foreach (csStoryMessageFrame frame in _messageFrame)
        {
            // Frames report a finished type effect and mouth animation frames back to this class.
            // OnDestroy removes the same two methods; delegate equality compares target and
            // method, so new delegate instances still match.
            frame.setEvent(new TypeEffect.FinishTypeEffect(this.evFinishTypeEffect), new TypeEffect.SetAnimationFrame(this.evSetAnimationFrame));
        }

        foreach (csStoryBGImg bg in _spriteBGs)
        {
			// Every BG texture is fixed at 3072 by 1536. drawAniAndTexture divides by these same
			// numbers when it scales ANI backgrounds, so an animation of exactly that size gets
			// scale 1.
			bg.Tex.width = 3072;
			bg.Tex.height = 1536;
        }

        // List order sets the starting order before sorting. List.Sort is not stable, so objects
        // with equal Priority may end up in any order.
        for (int i = 0; i < _spriteBGs.Length; ++i)
        {
            _viewObjList.Add(_spriteBGs[i] as csStoryViewObjBase);
        }

        for (int i = 0; i < _spriteEFBGs.Length; ++i)
        {
            _viewObjList.Add(_spriteEFBGs[i] as csStoryViewObjBase);
        }

        for (int i = 0; i < _talkChar.Length; ++i)
        {
            _viewObjList.Add(_talkChar[i] as csStoryViewObjBase);
        }

        for (int i = 0; i < _spriteEFCGs.Length; ++i)
        {
            _viewObjList.Add(_spriteEFCGs[i] as csStoryViewObjBase);
        }

        // Only the button array is checked for null here; the other four arrays must be assigned
        // in the inspector.
        if (_spriteBtns != null)
        {
            for (int i = 0; i < _spriteBtns.Length; ++i)
            {
                _viewObjList.Add(_spriteBtns[i] as csStoryViewObjBase);
            }
        }
    }

    public void Init(csStoryDataManager storyDataManager)
    {
        _storyDataManager = storyDataManager;
    }

    void Update()
    {
        // Values are computed before they are applied, so UpdateDraw always writes the alpha of
        // the current frame.
        UpdateDrawValues();

        UpdateDraw();
    }

    void UpdateDrawValues()
    {
        if (_story != null)
        {
            // The direction is +1 while the story allows a message and is not in its hide-label
            // mode, and -1 otherwise. Example: alpha 0.5, rate 12 and deltaTime 0.02 give 0.5 +
            // 0.24 = 0.74; the clamp keeps repeated steps inside 0..1.
            _panelAlpha += ((_story.checkMessageEnable() && !_story.StoryAni.isDontShowLabelMode()) ? 1.0f : -1.0f) * _panelAlphaAmount * Time.deltaTime;
            _panelAlpha = Mathf.Clamp01(_panelAlpha);
        }
    }

    void UpdateDraw()
    {
        if (_story != null)
        {
            if (_panelMessage != null)
            {
                // Writes only when the value differs, so a settled fade causes no repeated
                // assignments to the panel.
                if (_panelMessage.alpha != _panelAlpha)
                {
                    _panelMessage.alpha = _panelAlpha;
                }
            }

            if (_panelBtn != null)
            {
                if (_panelBtn.alpha != _panelAlpha)
				{
                    _panelBtn.alpha = _panelAlpha;
				}
			}

			// _heroine is used without a null check here and in resetDrawObjs, so it must be
			// assigned whenever a story is running.
			_heroine.updateForcingAlpha(_panelAlpha);

			// The heroine background follows the same alpha only when it exists and differs from
			// the current value.
			if (_spriteHeroineBG != null && _spriteHeroineBG.alpha != _panelAlpha)
			{
				_spriteHeroineBG.alpha = _panelAlpha;
			}
		}
	}

    public void updatePositions(List<string> listUsedPos)
    {
        // Created on first use, so anchors built by earlier calls survive, keep their identity and
        // only have their coordinates refreshed.
        if (_posDic == null)
        {
            _posDic = new Dictionary<string, GameObject>();
        }
        if (_posDic2D == null)
        {
            _posDic2D = new Dictionary<string, GameObject>();
        }

        GameObject parentObj = _objAnimViews[0];

        // Maps each position key to its string fields; only "x" and "y" are read here, and anchors
        // always get z 0.
        Dictionary<string, Dictionary<string, string>> dic = GM.StrMgr.ScenePosition.getObjPositionDicList();
        foreach (string key in dic.Keys)
        {
            // Keys the caller did not list are skipped entirely, neither created nor updated.
            // Anchors made for them earlier keep their old coordinates.
            if (!listUsedPos.Contains(key)) continue;

            string objName = "POS_" + key;

            // Pass 0 builds or refreshes the anchor under the first anim view in _posDic; pass 1
            // does the same under the 2D view in _posDic2D. Each key therefore ends up with one
            // anchor of the same name in each dictionary.
            for (int i = 0; i < 2; ++i)
            {
                if (i == 0)
                {
                    parentObj = _objAnimViews[0];
                }
                else
                {
                    parentObj = _obj2DView;
                }
                // An existing anchor only gets its local position from the table and its scale
                // reset to 1; it is not reparented.
                if (i == 0 && _posDic.ContainsKey(objName))
                {
                    //存在するので、座標更新して何もしない
                    float x = csAssistFunc.ToFloat(dic[key]["x"]);
                    float y = csAssistFunc.ToFloat(dic[key]["y"]);
                    _posDic[objName].transform.localPosition = new Vector3(x, y);
                    _posDic[objName].transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else if (i == 1 && _posDic2D.ContainsKey(objName))
                {
                    //存在するので、座標更新して何もしない
                    float x = csAssistFunc.ToFloat(dic[key]["x"]);
                    float y = csAssistFunc.ToFloat(dic[key]["y"]);
                    _posDic2D[objName].transform.localPosition = new Vector3(x, y);
                    _posDic2D[objName].transform.localScale = new Vector3(1f, 1f, 1f);
                }
                else
                {
                    //作成
                    GameObject obj = new GameObject();
                    obj.name = objName;
                    // Copying the parent's layer keeps the anchor and its reparented children on
                    // the same layer as the view they sit in.
                    obj.layer = parentObj.gameObject.layer;
                    obj.transform.parent = parentObj.gameObject.transform;
                    float x = csAssistFunc.ToFloat(dic[key]["x"]);
                    float y = csAssistFunc.ToFloat(dic[key]["y"]);
                    obj.transform.localPosition = new Vector3(x, y);
                    obj.transform.localScale = new Vector3(1f, 1f, 1f);

                    if (i == 0)
                    {
                        _posDic.Add(obj.name, obj);
                    }
                    else
                    {
                        _posDic2D.Add(obj.name, obj);
                    }
                }
            }
        }
    }

    void OnDestroy()
    {
        // Clearing _story makes UpdateDrawValues, UpdateDraw and isCharUseFade skip their
        // story-only work if they run during teardown.
        _story = null;

        // Removes the two callbacks that Awake added to each frame, so frames that outlive this
        // component stop calling back into it.
        foreach (csStoryMessageFrame frame in _messageFrame)
        {
            frame.unsetEvent(new TypeEffect.FinishTypeEffect(this.evFinishTypeEffect), new TypeEffect.SetAnimationFrame(this.evSetAnimationFrame));
        }
    }

    public void setCamDelay(csStoryCameraWork.CameraWorkInfo info)
    {
        // Objects get info.Delay only for a "stop" camera move; a null info or any other move type
        // writes -1 to every object.
        float delay = -1.0f;
        if (info != null && info.CamType == csStoryCameraWork.CameraWorkType.stop)
        {
            delay = info.Delay;
        }

        // Covers the same five groups as the view list. Front effects and the heroine are not
        // given a delay.
        for (int i = 0; i < _spriteBGs.Length; ++i)
        {
            _spriteBGs[i].TimeAlphaAnimation = delay;
        }

        for (int i = 0; i < _spriteEFBGs.Length; ++i)
        {
            _spriteEFBGs[i].TimeAlphaAnimation = delay;
        }

        for (int i = 0; i < _talkChar.Length; ++i)
        {
            _talkChar[i].TimeAlphaAnimation = delay;
        }

        for (int i = 0; i < _spriteEFCGs.Length; ++i)
        {
            _spriteEFCGs[i].TimeAlphaAnimation = delay;
        }

        if (_spriteBtns != null)
        {
            for (int i = 0; i < _spriteBtns.Length; ++i)
            {
                _spriteBtns[i].TimeAlphaAnimation = delay;
            }
        }
    }

    //------------------------------------

    int currentMSGFrameIndex = 0;

    //----

    public void setMessageFramesHidden()
    {
        // Inclusive, so the frame at the current index is hidden too. Frames past the frame
        // count are not visited.
        for (int i = 0; i <= currentMSGFrameIndex && i < _messageFrame.Length; ++i)
        {
            // Each frame's type effect is checked before its object is deactivated.
            _messageFrame[i].checkTypeEffect();
            _messageFrame[i].setObjActive(false);
        }
    }

    public void setMessageSpeed(int speed)
    {
        // The same speed goes to every stacked frame and, when the old frame exists, straight into
        // charsPerSecond of the old name and message effects.
        foreach (csStoryMessageFrame frame in _messageFrame)
        {
            frame.setMessageSpeed(speed);
        }
        // The guard checks only the old frame object, so both old TypeEffect fields must be
        // assigned whenever that frame is.
        if(_objOldMessageFrame != null)
        {
	        _typeofOldName.charsPerSecond = speed;
	        _typeofOldMessage.charsPerSecond = speed;
        }
    }

    //----

    public csTalkChar GetCurrentTalkChar()
    {
        // Returns the speaking character's slot when the row's UImgNo can be used as an index, and
        // null otherwise.
        if (StoryRow.IsUImgNoIsIndex)
        {
            return TalkChars[StoryRow.UImgNoToIndex];
        }
        return null;
    }

    //--------

    public bool isTypeEffectDone()
    {
        bool isDone = true;

        // True only when every frame reports done, and it stops at the first frame that does not.
        // An empty frame array gives true; the old-style frame is not checked.
        foreach (csStoryMessageFrame frame in _messageFrame)
        {
            if (!frame.isTypeEffectDone() && isDone)
            {
                isDone = false;
                break;
            }
        }
        return isDone;
    }

    public bool checkTypeEffect()
    {
        bool result = true;
        // Unlike isTypeEffectDone this does not break, so checkTypeEffect runs on every frame. The
        // result is false if any frame returned false.
        foreach(csStoryMessageFrame frame in _messageFrame)
        {
            if (!frame.checkTypeEffect() && result == true)
            {
                result = false;
            }
        }

        // The old-style message is stopped only when it is active, not yet done (boolDon) and
        // holding text. Its state does not affect the returned value.
        if (_typeofOldMessage != null && _typeofOldMessage.gameObject.activeSelf && !_typeofOldMessage.boolDon)
        {
            if (_typeofOldMessage.mText != null)
            {
                _typeofOldMessage.Stop();
            }
        }

        return result;
    }

    //--------

    bool isCharUseFade()
    {
        if (_story == null)
            return false;

        // Looks up the animation named by the current row. The returned info is dereferenced
        // directly, so every row animation key must resolve.
        csStoryAnimation.csSTAniInfo aniInfo = _story.StoryAni.getAniInfoForKey(StoryRow.AnimationStr);

        csStoryFadePhaseController.csFadeInfo fInfo = aniInfo.fadeInfo;

        // A row animation with a fade-in suppresses the fade on hide. No fade info, or a fade that
        // is not a fade-in, allows it.
        if (fInfo != null && fInfo.isFadeIn)
        {
            return false;
        }

        return true;
    }

    public bool isAnimaationingSsSprite(csStory.ControllType controllType)
    {
        //アニメーション中のを取得
        int index = 0;
        bool isTalkChar = false;
        bool isBG = false;
        bool isEFCG = false;
        bool isEFBG = false;
        bool isEFFront = false;

        // Maps each WAIT control type, with or without AUTOPLAY, to a layer and a zero-based slot.
        // Example: WAIT_EF_CG3_AUTOPLAY gives slot 2 of the effect CG array. Any other control
        // type sets no flag, and the method then returns false.
        switch (controllType)
        {
            case csStory.ControllType.WAIT_IMG1:
            case csStory.ControllType.WAIT_IMG1_AUTOPLAY:
                index = 0;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_IMG2:
            case csStory.ControllType.WAIT_IMG2_AUTOPLAY:
                index = 1;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_IMG3:
            case csStory.ControllType.WAIT_IMG3_AUTOPLAY:
                index = 2;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_IMG4:
            case csStory.ControllType.WAIT_IMG4_AUTOPLAY:
                index = 3;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_IMG5:
            case csStory.ControllType.WAIT_IMG5_AUTOPLAY:
                index = 4;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_IMG6:
            case csStory.ControllType.WAIT_IMG6_AUTOPLAY:
                index = 5;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_IMG7:
            case csStory.ControllType.WAIT_IMG7_AUTOPLAY:
                index = 6;
                isTalkChar = true;
                break;
            case csStory.ControllType.WAIT_BG1:
            case csStory.ControllType.WAIT_BG1_AUTOPLAY:
                index = 0;
                isBG = true;
                break;
            case csStory.ControllType.WAIT_BG2:
            case csStory.ControllType.WAIT_BG2_AUTOPLAY:
                index = 1;
                isBG = true;
                break;
            case csStory.ControllType.WAIT_EF_CG1:
            case csStory.ControllType.WAIT_EF_CG1_AUTOPLAY:
                index = 0;
                isEFCG = true;
                break;
            case csStory.ControllType.WAIT_EF_CG2:
            case csStory.ControllType.WAIT_EF_CG2_AUTOPLAY:
                index = 1;
                isEFCG = true;
                break;
            case csStory.ControllType.WAIT_EF_CG3:
            case csStory.ControllType.WAIT_EF_CG3_AUTOPLAY:
                index = 2;
                isEFCG = true;
                break;
            case csStory.ControllType.WAIT_EF_CG4:
            case csStory.ControllType.WAIT_EF_CG4_AUTOPLAY:
                index = 3;
                isEFCG = true;
                break;
            case csStory.ControllType.WAIT_EF_BG1:
            case csStory.ControllType.WAIT_EF_BG1_AUTOPLAY:
                index = 0;
                isEFBG = true;
                break;
            case csStory.ControllType.WAIT_EF_BG2:
            case csStory.ControllType.WAIT_EF_BG2_AUTOPLAY:
                index = 1;
                isEFBG = true;
                break;
            case csStory.ControllType.WAIT_EF_F1:
            case csStory.ControllType.WAIT_EF_F1_AUTOPLAY:
                index = 0;
                isEFFront = true;
                break;
            case csStory.ControllType.WAIT_EF_F2:
            case csStory.ControllType.WAIT_EF_F2_AUTOPLAY:
                index = 1;
                isEFFront = true;
                break;
            case csStory.ControllType.WAIT_EF_F3:
            case csStory.ControllType.WAIT_EF_F3_AUTOPLAY:
                index = 2;
                isEFFront = true;
                break;
        }

        // Talk characters report their eye animation (AniSpriteE); the other layers report
        // AniSprite. An inactive object or a disabled sprite counts as not animating.
        if (isTalkChar)
        {
            if (_talkChar[index].gameObject.activeSelf && _talkChar[index].AniSpriteE.enabled)
            {
                return _talkChar[index].AniSpriteE.IsPlaying();
            }
        }
        else if (isBG)
        {
            if (_spriteBGs[index].gameObject.activeSelf && _spriteBGs[index].AniSprite.enabled)
            {
                return _spriteBGs[index].AniSprite.IsPlaying();
            }
        }
        else if (isEFCG)
        {
            if (_spriteEFCGs[index].gameObject.activeSelf && _spriteEFCGs[index].AniSprite.enabled)
            {
                return _spriteEFCGs[index].AniSprite.IsPlaying();
            }
        }
        else if (isEFBG)
        {
            if (_spriteEFBGs[index].gameObject.activeSelf && _spriteEFBGs[index].AniSprite.enabled)
            {
                return _spriteEFBGs[index].AniSprite.IsPlaying();
            }
        }
        else if (isEFFront)
        {
            if (_spriteFrontEFs[index].gameObject.activeSelf && _spriteFrontEFs[index].AniSprite.enabled)
            {
                return _spriteFrontEFs[index].AniSprite.IsPlaying();
            }
        }

        return false;
    }

    //----

    public void setText(string text, int size, int uImgNo, bool isChanged, int showImgCnt, csStory.ControllType controllType, csStory.PageType pageType, bool isEffectWriter, int uCharNo, csStory.FrameType frameType)
    {
        // Old style: the stack index is reset, every stacked frame is blanked and hidden, and the
        // name looked up from uCharNo plus the text go into the single old frame. Without the
        // typewriter the effect is completed at once.
        if (frameType == csStory.FrameType.OLD_STYLE)
        {
            currentMSGFrameIndex = 0;

            for (int i = 0; i < _messageFrame.Length; ++i)
            {
                csStoryMessageFrame frame = _messageFrame[i];
                frame.setText(string.Empty, 40, uImgNo, true, 0, _talkChar, pageType);
                frame.setObjActive(false);
            }
            string name = GM.StrMgr.CharInfo.getName(uCharNo.ToString());
            setTextOldStyle(name, text, size);
            if (!isEffectWriter)
            {
                checkTypeEffect();
            }
        }
        else
        {
	        // Stacked styles always clear and hide the old frame first, even when the early return
	        // below follows.
	        setTextOldStyle(string.Empty, string.Empty, size);
	        
	        // Nothing else changes unless the content changed or the control type adds, skips or
	        // deletes messages; repeated draws of the same row leave the frames as they are.
	        if (!isChanged && controllType != csStory.ControllType.ADD_MESSAGE && controllType != csStory.ControllType.ADD_SKIP_MESSAGE_START && controllType != csStory.ControllType.ADD_SKIP_MESSAGE_END && controllType != csStory.ControllType.DELETE_PREV_MESSAGE) return;

            // Deleting the previous messages restarts the stack, so only frame 0 stays visible and
            // receives the text.
            if (controllType == csStory.ControllType.DELETE_PREV_MESSAGE)
            {
                currentMSGFrameIndex = 0;
            }

            bool isSetText = false;

            // Frames up to the index are shown; later frames are blanked with size 40 and hidden.
            // Example: three frames and index 1 leave frames 0 and 1 visible, frame 2 blank, and
            // put the text in frame 1.
            for (int i = 0; i < _messageFrame.Length; ++i)
            {
                if (i <= currentMSGFrameIndex)
                {
                    csStoryMessageFrame frame = _messageFrame[i];
                    frame.setObjActive(true);
                }
                else
                {
                    csStoryMessageFrame frame = _messageFrame[i];
                    frame.setText(string.Empty, 40, uImgNo, true, 0, _talkChar, pageType);
                    frame.setObjActive(false);
                }

                // Runs once, on the first pass, because i = 0 is always at or below the index. The
                // modulo wraps an index past the frame count: with three frames, index 4 writes to
                // frame 1 and all frames stay visible.
                if (i <= currentMSGFrameIndex && !isSetText)
                {
                    csStoryMessageFrame currentFrame = _messageFrame[currentMSGFrameIndex % _messageFrame.Length];
                    currentFrame.setText(text, size, uImgNo, isChanged, showImgCnt, _talkChar, pageType);
                    isSetText = true;
                }
            }
            // After writing, an add message moves the index on so the next line goes into the next
            // frame. The two TWIN01 frame types keep reusing the same frame.
            if (controllType == csStory.ControllType.ADD_MESSAGE || controllType == csStory.ControllType.ADD_SKIP_MESSAGE_START)
            {
                /** 特定タイプの場合、増やす必要のない */
                if (StoryRow.FrameType != csStory.FrameType.TWIN01 && StoryRow.FrameType != csStory.FrameType.NOTARGET_TWIN01_ICON)
                {
                    ++currentMSGFrameIndex;
                }
            }
            // Skip messages always complete the type effect at once, whatever isEffectWriter says.
            // The skip end also puts the stack back to frame 0.
            if (controllType == csStory.ControllType.ADD_SKIP_MESSAGE_START || controllType == csStory.ControllType.ADD_SKIP_MESSAGE_END)
            {
                checkTypeEffect();
                if (controllType == csStory.ControllType.ADD_SKIP_MESSAGE_END)
                {
                    /** 増やす必要ないため初期化 */
                    currentMSGFrameIndex = 0;
                }
            }
            else
            {
                // drawLabel passes true so the typewriter keeps running; drawLabelNoEffectWriter,
                // hideLabel and resetDrawObjs pass false so the text appears complete.
                if (!isEffectWriter)
                {
                    checkTypeEffect();
                }
            }
        }
    }

    void setTextOldStyle(string name, string message, int size)
    {
        if(_objOldMessageFrame == null)
        {
            return;
        }

        // Empty name and message clear both effects and hide the frame; the frame is toggled only
        // when its state actually differs.
        if (string.IsNullOrEmpty(name) && string.IsNullOrEmpty(message))
        {
            _typeofOldName.SetText(string.Empty, 0);
            _typeofOldMessage.SetText(string.Empty, 0);

            if (_objOldMessageFrame.activeSelf)
            {
                _objOldMessageFrame.SetActive(false);
            }
        }
        else
        {
            // Any non-empty name or message shows the frame and sets the label font size before
            // the text is written.
            if (!_objOldMessageFrame.activeSelf)
            {
                _objOldMessageFrame.SetActive(true);
            }
            _labelOldMessage.fontSize = size;

            // The name's effect is stopped right after it is set, while the message's effect is
            // left running for checkTypeEffect to stop later.
            _typeofOldName.SetText(name, 0);
            _typeofOldName.Stop();

            _typeofOldMessage.SetText(message, 0);
        }
    }

    //--------

    void hideSsSpriteS(SsSprite[] allSprite)
    {
        foreach (SsSprite sprite in allSprite)
        {
            sprite.enabled = false;
            sprite.gameObject.SetActive(false);
        }
    }

    void hideBGImg(csStoryBGImg bg)
    {
        bg.hideObjs();
    }

    void hideBGAlphaAnimation(csStoryBGImg bg)
    {
        bg.hideAnimation();
    }

    void hideBGImgs(csStoryBGImg[] allBG)
    {
        foreach (csStoryBGImg bg in allBG)
        {
            hideBGImg(bg);
        }
    }

    void hideTalkChar(csTalkChar[] allChar)
    {
        foreach (csTalkChar charObj in allChar)
        {
            // Clears the character's objects, then disables the component and deactivates its
            // GameObject.
            charObj.hideObjs();
            charObj.enabled = false;
            charObj.gameObject.SetActive(false);
        }
    }
    
    void hideHeroine()
    {
        // Same three steps as hideTalkChar, applied to the single heroine object.
        _heroine.hideObjs();
        _heroine.enabled = false;
        _heroine.gameObject.SetActive(false);
    }

    //--------

    int _drawBGPrevIndex = -1;
    /// <summary>
    /// Each of these fields holds the row CurrentIndex last handled by its draw method. A value of
    /// -1 never matches a row index, so the next call always draws; drawEffect keeps its own index
    /// apart from drawEfCg and drawEfBg.
    /// </summary>
    int _drawChPrevIndex = -1;
    int _drawHeroPrevIndex = -1;
    int _drawEfPrevIndex = -1;
    int _drawEfCgPrevIndex = -1;
    int _drawEfBgPrevIndex = -1;
    int _drawEfFrontPrevIndex = -1;
    int _drawBtnPrevIndex = -1;

    public void resetDrawObjs()
    {
        // Once all cached indices are cleared, every draw method repaints on its next call, even
        // for the same row.
        _drawBGPrevIndex = -1;
        _drawChPrevIndex = -1;
        _drawHeroPrevIndex = -1;
        _drawEfPrevIndex = -1;
        _drawEfCgPrevIndex = -1;
        _drawEfBgPrevIndex = -1;
        _drawEfFrontPrevIndex = -1;
        _drawBtnPrevIndex = -1;
        currentMSGFrameIndex = 0;

        // NORMAL frame type with isChanged true takes the stacked path: the old frame is cleared,
        // frame 0 gets empty text and later frames are blanked. This path does not read StoryRow,
        // so it also works when no row is present.
        setText(string.Empty, 40, 0, true, 0, csStory.ControllType.NORMAL, csStory.PageType.NONE, false, 0, csStory.FrameType.NORMAL);
        foreach (csStoryMessageFrame frame in _messageFrame)
        {
            frame.setObjActive(false);
        }

        // After the text is cleared, every layer and the heroine are reset through their own
        // resetObjs. _spriteBtns is iterated here without the null check Awake uses.
        resetBGImgs(_spriteBGs);
        resetTalkChar(_talkChar);
        resetBGImgs(_spriteEFCGs);
        resetBGImgs(_spriteEFBGs);
        resetBtnImgs(_spriteBtns);
        resetBGImgs(_spriteFrontEFs);
        resetHeroine();
    }

    void resetBGImgs(csStoryBGImg[] allBG)
    {
        foreach (csStoryBGImg bg in allBG)
        {
            bg.resetObjs();
        }
    }

    void resetBtnImgs(csStoryBtnImg[] allBtn)
    {
        foreach (csStoryBtnImg btn in allBtn)
        {
            btn.resetObjs();
        }
    }

    void resetTalkChar(csTalkChar[] allChar)
    {
        foreach (csTalkChar charObj in allChar)
        {
            charObj.resetObjs();
        }
    }
    
    void resetHeroine()
    {
        // The heroine background is only disabled here; its alpha is left to UpdateDraw.
        _heroine.resetObjs();

        if (_spriteHeroineBG != null)
        {
			_spriteHeroineBG.enabled = false;
		}
	}

    //--------

    public void stopMouseAnimation()
    {
        if (StoryRow.IsUImgNoIsIndex)
        {
            int index = StoryRow.UImgNoToIndex;
            // Only a playing mouth animation is touched. It is paused and set to the image's
            // resting mouth frame, or to 0 when the slot has no sprite data.
            if (_talkChar[index].AniSpriteM.IsPlaying())
            {
                _talkChar[index].AniSpriteM.Pause();

                // Img is indexed with the same slot as the talk character, so the row's image
                // array must be at least as long as that slot.
                SceneData.SpriteData data = StoryRow.Img[index];
                float frame = 0f;
                if (data != null)
                {
                    frame = GM.StrMgr.Imgs.getMouthFrame(data.imgKey);
                }
                _talkChar[index].AniSpriteM.AnimFrame = frame;
            }
        }
    }

    void evFinishTypeEffect()
    {
        if (_story != null)
        {
            _story.finishTypeEffect();
        }

        // The mouth keeps moving only while the row passes checkMinStrCnt; otherwise the speaker's
        // mouth is frozen on its resting frame.
        if (!StoryRow.checkMinStrCnt())
        {
            stopMouseAnimation();
        }
    }

    void evSetAnimationFrame(int uImgNo, float frame)
    {
        // 100 stands for the heroine. Any other value is a 1-based talk character number, so 3
        // drives _talkChar[2].
        if (uImgNo == 100)
        {
            _heroine.setAnimationFrameM(frame);
        }
        else
        {
            _talkChar[uImgNo - 1].setAnimationFrameM(frame);
        }
    }

    void evFinishCharEAnimation(SsSprite sprite)
    {
        // Matches on the sprite object's name, so the eye SsSprites must be named "Sprite
        // IMG_<n>_E"; any other name is ignored. IMG_100 maps to the heroine.
        switch (sprite.gameObject.name)
        {
            case "Sprite IMG_1_E":
                replayEyeAnimation(0);break;
            case "Sprite IMG_2_E":
                replayEyeAnimation(1);break;
            case "Sprite IMG_3_E":
                replayEyeAnimation(2);break;
            case "Sprite IMG_4_E":
                replayEyeAnimation(3);break;
            case "Sprite IMG_5_E":
                replayEyeAnimation(4);break;
            case "Sprite IMG_6_E":
                replayEyeAnimation(5);break;
            case "Sprite IMG_7_E":
                replayEyeAnimation(6);break;
            case "Sprite IMG_100_E":
                replayEyeAnimation(100);break;
        }
    }

    void replayEyeAnimation(int index)
    {
        int uCharNo;
        if (index == 100)
        {
            uCharNo = StoryRow.getImgUCharNoHero();
        }
        else
        {
            uCharNo = StoryRow.getImgUCharNo(index);
        }

        Dictionary<string, string> dic = GM.StrMgr.CharInfo.getDic(uCharNo.ToString());

        // Defaults when the character has no eye data: a random interval from 0.5 to 5.0 (both
        // ends inclusive for float Range) and speed 1.
        float intervalTime = UnityEngine.Random.Range(0.5f, 5.0f);
        float animSpeed = 1.0f;

        if (dic != null)
        {
            // All three keys must be present; with any one missing, the defaults above are kept.
            if (dic.ContainsKey("eye_interval") && dic.ContainsKey("eye_interval_range") && dic.ContainsKey("eye_speed"))
            {
                float interval = csAssistFunc.ToFloat(dic["eye_interval"]);
                float range = csAssistFunc.ToFloat(dic["eye_interval_range"]);

                intervalTime = csAssistFunc.genarateRandomValue(interval, range);
                animSpeed = csAssistFunc.ToFloat(dic["eye_speed"]);
            }
        }
        // The same slot mapping as the dispatcher: 100 restarts the heroine's eye, anything else
        // the talk character at that zero-based index.
        if (index == 100)
        {
            _heroine.playAnimationE(animSpeed, intervalTime);
        }
        else
        {
            _talkChar[index].playAnimationE(animSpeed, intervalTime);
        }
    }

    void evFinishCharEAnimation01(SsSprite sprite)
    {
        // The seven numbered variants skip the name lookup and map 01 through 07 to slots 0
        // through 6.
        replayEyeAnimation(0);
    }

    void evFinishCharEAnimation02(SsSprite sprite)
    {
        replayEyeAnimation(1);
    }

    void evFinishCharEAnimation03(SsSprite sprite)
    {
        replayEyeAnimation(2);
    }

    void evFinishCharEAnimation04(SsSprite sprite)
    {
        replayEyeAnimation(3);
    }

    void evFinishCharEAnimation05(SsSprite sprite)
    {
        replayEyeAnimation(4);
    }

    void evFinishCharEAnimation06(SsSprite sprite)
    {
        replayEyeAnimation(5);
    }

    void evFinishCharEAnimation07(SsSprite sprite)
    {
        replayEyeAnimation(6);
    }

    //------------

    class ComparerViewObjs : IComparer<csStoryViewObjBase>
    {
        public int Compare(csStoryViewObjBase x, csStoryViewObjBase y)
        {
            // Reversed comparison, so higher Priority sorts first and gets the lower depth.
            // Example: priorities 5 and 2 put 5 at depth 40 and 2 at depth 45.
            return y.Priority.CompareTo(x.Priority);
        }
    }

    public void setViews()
    {
        // ViewType is cast to an index, so its value must be a valid position in _objAnimViews.
        // Only that view stays active.
        GameObject aniView = _objAnimViews[(int)StoryRow.ViewType];

        foreach (GameObject gobj in _objAnimViews)
        {
            gobj.SetActive((gobj == aniView));
        }

        // Sorting first also undoes front/back moves from a previous row, except where priorities
        // are equal.
        _viewObjList.Sort(new ComparerViewObjs());

        // Depths start at 40 and step by 5, so ten objects get 40, 45, ..., 85.
        int depth = 40;

        for (int i = 0; i < _viewObjList.Count; ++i)
        {
            _viewObjList[i].setDepth(depth);
            depth += 5;
        }

        //-- もし有れば前後の重なりを交換する --//

        if (StoryRow.Priority.Count > 0)
        {
            // Each entry takes FrontColumn's object out of the list and puts it back just after
            // TargetColumn's object, so it gets the next depth above the target. Entries are
            // applied in order, and a later one can move an object placed by an earlier one.
            foreach (csStory.RowData.RowPriority item in StoryRow.Priority)
            {
                int frontIndex = 0;
                int targetIndex = 0;
                bool isSearchedTarget = false;

                csStoryViewObjBase frontSwapObj = null;

                for (int i = 0; i < _viewObjList.Count; ++i)
                {
                    if (_viewObjList[i].DBColumnName.Equals(item.FrontColumn))
                    {
                        frontIndex = i;
                        break;
                    }
                }

                // When no object matches FrontColumn, frontIndex is still 0, so the first object
                // in the list is the one moved.
                frontSwapObj = _viewObjList[frontIndex];
                _viewObjList.RemoveAt(frontIndex);

                for (int i = 0; i < _viewObjList.Count; ++i)
                {
                    if (_viewObjList[i].DBColumnName.Equals(item.TargetColumn))
                    {
                        targetIndex = i;
                        isSearchedTarget = true;
                        break;
                    }
                }

                if (isSearchedTarget)
                {
                    _viewObjList.Insert(targetIndex + 1, frontSwapObj);
                }
                else
                {
                    // With no target found, the moved object goes to the end of the list and gets
                    // the highest depth.
                    _viewObjList.Insert(_viewObjList.Count, frontSwapObj);
                }
            }

            // Depths are renumbered from 40 in the new list order; without a priority entry the
            // first numbering stands.
            depth = 40;

            for (int i = 0; i < _viewObjList.Count; ++i)
            {
                _viewObjList[i].setDepth(depth);
                depth += 5;
            }
        }
    }

    public void drawBG()
    {
        if (_drawBGPrevIndex == StoryRow.CurrentIndex)
        {
            return;
        }
        _drawBGPrevIndex = StoryRow.CurrentIndex;

        // Loops over the row's BG count and indexes _spriteBGs directly, so a row may not list
        // more backgrounds than there are BG objects.
        for (int i = 0; i < StoryRow.Bg.Length; ++i)
        {
            string dbColumn = _spriteBGs[i].DBColumnName;
            drawAniAndTexture(StoryRow.Bg[i], _spriteBGs, i, StoryRow.checkIsAlphaAnimation(dbColumn), StoryRow.checkIsTranslateAnimation(dbColumn), StoryRow.Shader);
        }
    }

    public void drawBtn()
    {
        if (_drawBtnPrevIndex == StoryRow.CurrentIndex)
        {
            return;
        }
        _drawBtnPrevIndex = StoryRow.CurrentIndex;

        // Every row button goes through the 2D button path; _spriteBtns must be non-null and long
        // enough here.
        for (int i = 0; i < StoryRow.Btn.Length; ++i)
        {
            drawBtnTextureAndSprite(StoryRow.Btn[i], _spriteBtns, i);
        }
    }

    public void drawPlayerName()
    {
    }

    public void drawLabel()
    {
        /** 選択肢の場合には、何か表示されてしまうため */
        string content = StoryRow.Content;
        if(StoryRow.Page == csStory.PageType.SELECT_DOUBT || StoryRow.Page == csStory.PageType.SELECT_ROUTE ||
           StoryRow.Page == csStory.PageType.DOUBT_GROUP_RESULT || StoryRow.Page == csStory.PageType.SELECT)
        {
            content = string.Empty;
        }
        // Uses the typewriter (isEffectWriter true). Selection and doubt pages send empty text, so
        // their frames are cleared rather than filled.
        setText(content, StoryRow.FontSize, StoryRow.UImgNo, StoryRow.IsChangedContent, StoryRow.CurrentShowImgCount(), StoryRow.ControllType, StoryRow.Page, true, StoryRow.UCharNo, StoryRow.FrameType);
    }

    public void drawLabelNoEffectWriter()
    {
        // Same call as drawLabel but without the selection-page filtering, and the type effect is
        // completed at once.
        setText(StoryRow.Content, StoryRow.FontSize, StoryRow.UImgNo, StoryRow.IsChangedContent, StoryRow.CurrentShowImgCount(), StoryRow.ControllType, StoryRow.Page, false, StoryRow.UCharNo, StoryRow.FrameType);
    }
    
    public void hideLabel()
    {
        // Every stacked frame is hidden first. setText then clears the old frame, and when the
        // row's control type gets past its early return it also writes empty text to frame 0.
        currentMSGFrameIndex = 0;
        foreach (csStoryMessageFrame frame in _messageFrame)
        {
            frame.setObjActive(false);
        }
        setText(string.Empty, StoryRow.FontSize, StoryRow.UImgNo, StoryRow.IsChangedContent, StoryRow.CurrentShowImgCount(), StoryRow.ControllType, StoryRow.Page, false, StoryRow.UCharNo, StoryRow.FrameType);
    }

    public void drawHeroine()
    {
        csStory.RowData data = StoryRow;

        if (_drawHeroPrevIndex == data.CurrentIndex)
        {
            return;
        }
        _drawHeroPrevIndex = data.CurrentIndex;

        // isSameContent is the inverse of IsChangedContent. A mouth frame of -1 means "no fixed
        // frame" and selects lip-sync in drawChar.
        drawHeroine(data.Heroine, _heroine, data.CntEnableContnetLength, !data.IsChangedContent, data.IsCustomMouseFrame ? data.MouthFrame : -1, data.checkIsAlphaAnimation(_heroine.DBColumnName), data.Shader);
    }

    public void drawCh()
    {
        csStory.RowData data = StoryRow;

        if (_drawChPrevIndex == data.CurrentIndex)
        {
            return;
        }
        _drawChPrevIndex = data.CurrentIndex;

        // Stops at whichever is shorter, the row's images or the talk characters. The loop index
        // is the slot number passed to drawChar.
        for (int i = 0; i < data.Img.Length && i < _talkChar.Length; ++i)
        {
            string dbColumn = _talkChar[i].DBColumnName;
            drawChar(data.Img[i], _talkChar[i], i, data.CntEnableContnetLength, !data.IsChangedContent, data.IsCustomMouseFrame ? data.MouthFrame : -1, data.checkIsAlphaAnimation(dbColumn), data.checkIsTranslateAnimation(dbColumn), data.Shader);
        }
    }

    public void drawEffect()
    {
        if (_drawEfPrevIndex == StoryRow.CurrentIndex)
        {
            return;
        }
        _drawEfPrevIndex = StoryRow.CurrentIndex;

        // drawEffect handles both effect layers under one cached index. Effect CGs get the fixed z
        // handling (isNeedFixZ true); effect BGs do not.
        for (int i = 0; i < StoryRow.EfCg.Length; ++i)
        {
            string dbColumn = _spriteEFCGs[i].DBColumnName;
            drawAniAndTexture(StoryRow.EfCg[i], _spriteEFCGs, i, StoryRow.checkIsAlphaAnimation(dbColumn), StoryRow.checkIsTranslateAnimation(dbColumn), StoryRow.Shader, true);
        }

        // Unlike drawEfCg, neither loop here is bounded by the array length, so the row's counts
        // must not exceed the effect arrays.
        for (int i = 0; i < StoryRow.EfBg.Length; ++i)
        {
            string dbColumn = _spriteEFBGs[i].DBColumnName;
            drawAniAndTexture(StoryRow.EfBg[i], _spriteEFBGs, i, StoryRow.checkIsAlphaAnimation(dbColumn), StoryRow.checkIsTranslateAnimation(dbColumn), StoryRow.Shader);
        }
    }

    public void drawEfCg()
    {
        if (_drawEfCgPrevIndex == StoryRow.CurrentIndex)
        {
            return;
        }
        _drawEfCgPrevIndex = StoryRow.CurrentIndex;

        // Same effect CG drawing as in drawEffect, but bounded by both lengths and cached by its
        // own index.
        for (int i = 0; i < StoryRow.EfCg.Length && i < _spriteEFCGs.Length; ++i)
        {
            string dbColumn = _spriteEFCGs[i].DBColumnName;
            drawAniAndTexture(StoryRow.EfCg[i], _spriteEFCGs, i, StoryRow.checkIsAlphaAnimation(dbColumn), StoryRow.checkIsTranslateAnimation(dbColumn), StoryRow.Shader, true);
        }
    }

    public void drawEfBg()
    {
        if (_drawEfBgPrevIndex == StoryRow.CurrentIndex)
        {
            return;
        }
        _drawEfBgPrevIndex = StoryRow.CurrentIndex;

        for (int i = 0; i < StoryRow.EfBg.Length; ++i)
        {
            string dbColumn = _spriteEFBGs[i].DBColumnName;
            drawAniAndTexture(StoryRow.EfBg[i], _spriteEFBGs, i, StoryRow.checkIsAlphaAnimation(dbColumn), StoryRow.checkIsTranslateAnimation(dbColumn), StoryRow.Shader, false);
        }
    }

    public void drawEffectFront()
    {
        if (_drawEfFrontPrevIndex == StoryRow.CurrentIndex)
        {
            return;
        }
        _drawEfFrontPrevIndex = StoryRow.CurrentIndex;

        // Front effects go through the 2D overload (is2D true): they are parented to _posDic2D
        // anchors, ANI sprites are scaled against C.kSC_WIDTH and C.kSC_HEIGHT, and z is fixed.
        for (int i = 0; i < StoryRow.EfFront.Length && i < _spriteFrontEFs.Length; ++i)
        {
            string dbColumn = _spriteFrontEFs[i].DBColumnName;
            drawAniAndTexture(StoryRow.EfFront[i], _spriteFrontEFs, i, true, StoryRow.checkIsAlphaAnimation(dbColumn), StoryRow.checkIsTranslateAnimation(dbColumn), StoryRow.Shader, true);
        }
    }

    public void drawLight()
    {
    }

    //--------


    void playAnimationMouth(int index, csTalkChar talkChar, int contentLength)
    {
        // The speaking slot with non-empty content gets lip-sync at the character's mouth speed
        // for contentLength. Any other slot is set to its image's resting mouth frame, or 0 when
        // it has no data; index 100 reads the heroine's data.
        if (StoryRow.IsUImgNoIsIndex && index == StoryRow.UImgNoToIndex && !string.IsNullOrEmpty(StoryRow.Content))
        {
            float speed = GM.StrMgr.CharInfo.getMouthSpeed(StoryRow.UCharNo.ToString());
            talkChar.playAnimationM(speed, contentLength);
        }
        else
        {
            SceneData.SpriteData data = null;
            if (index == 100)
            {
                data = StoryRow.Heroine;
            }
            else
            {
                data = StoryRow.Img[index];
            }
            float frame = 0f;
            if (data != null)
            {
                frame = GM.StrMgr.Imgs.getMouthFrame(data.imgKey);
            }
            talkChar.setAnimationFrameM(frame);
        }
    }

    void setAnimationFrameMouse(int index, csTalkChar talkChar, float frame)
    {
        // The speaking slot takes the given frame. Any other slot ignores it and gets its image's
        // resting mouth frame, or 0 when it has no data.
        if (StoryRow.IsUImgNoIsIndex && index == StoryRow.UImgNoToIndex && !string.IsNullOrEmpty(StoryRow.Content))
        {
            talkChar.setAnimationFrameM(frame);
        }
        else
        {
            SceneData.SpriteData data = null;
            if (index == 100)
            {
                data = StoryRow.Heroine;
            }
            else
            {
                data = StoryRow.Img[index];
            }
            float mframe = 0f;
            if (data != null)
            {
                mframe = GM.StrMgr.Imgs.getMouthFrame(data.imgKey);
            }
            talkChar.setAnimationFrameM(mframe);
        }
    }

    void setCharPositionProc(SceneData.SpriteData data, GameObject obj, string posKey)
    {
        setCharPositionProc(data, obj, posKey, Vector3.zero);
    }

    void setCharPositionProc(SceneData.SpriteData data, GameObject obj, string posKey, Vector3 customOffset)
    {
        // Indexes _posDic without checking, so posKey must name an existing anchor or the
        // Dictionary indexer throws.
        GameObject parentObj = _posDic[posKey];
        //親設定
        obj.transform.parent = parentObj.transform;
        
        float x = 0;
        float y = 0;
        float z = -202.0f;
        
        Vector2 eyeOffset = Vector2.zero;
        string imgPoseString = data.imgPoseName;
        if (GM.StrMgr.EyeOffset.isHaveKey(imgPoseString))
        {
            eyeOffset = GM.StrMgr.EyeOffset.getOffset(imgPoseString);
        }
        // Only the x part of the pose's eye offset is used, and it is subtracted.
        x -= eyeOffset.x;
        
        // The image offset shifts x the opposite way and y the same way.
        eyeOffset = GM.StrMgr.Imgs.getOffset(data.imgKey);
        x -= eyeOffset.x;
        y += eyeOffset.y;
        
        // Depth comes from the position table and replaces the -202 starting value.
        z = GM.StrMgr.ScenePosition.getPosition(data.position).z;
        
        // A SubValues x or y gives a position in the view, not an offset. Subtracting the anchor's
        // local position cancels it. Example: anchor x 300 and SubValues x "100" give local x
        // -200, so the object sits at 100, and both image offsets are dropped for that axis.
        if (data.SubValues != null && data.SubValues.ContainsKey("x"))
        {
            x = - parentObj.transform.localPosition.x + csAssistFunc.ToFloat(data.SubValues["x"]);
        }
        if (data.SubValues != null && data.SubValues.ContainsKey("y"))
        {
            y = - parentObj.transform.localPosition.y + csAssistFunc.ToFloat(data.SubValues["y"]);
        }
        if (data.SubValues != null && data.SubValues.ContainsKey("z"))
        {
            z = csAssistFunc.ToFloat(data.SubValues["z"]);
        }

        // The custom offset is added after any SubValues override, so it shifts even absolute
        // positions.
        x += customOffset.x;
        y += customOffset.y;
        z += customOffset.z;

        obj.transform.localPosition = new Vector3(x, y, z);
        
        // Positions marked as reversed turn the object 180 degrees around Y to mirror it; all
        // others are set back to 0.
        bool isReverseH = GM.StrMgr.ScenePosition.getReverseH(data.position);
        csAssistFunc.RotationformSetY(obj.gameObject.transform, isReverseH ? 180 : 0);
    }

    void drawHeroine(SceneData.SpriteData data, csTalkChar imgChar, int contentLength, bool isSameContent, float mouthFrame, bool isAlphaAniOn, string customShader)
    {
        string translateName = null;
        // Slot 100 marks the heroine for the mouth helpers. isSetPosition false leaves it where it
        // is, and a null translate name clears any movement.
        drawChar(data, imgChar, 100, contentLength, isSameContent, mouthFrame, isAlphaAniOn, translateName, customShader, false);

        if (imgChar == null)
        {
            if (_spriteHeroineBG != null)
            {
                _spriteHeroineBG.enabled = false;
            }
            return;
        }
        if (data == null)
        {
            if (_spriteHeroineBG != null)
            {
                _spriteHeroineBG.enabled = false;
            }
            return;
        }

        // Only a real image, neither empty nor "none", turns the background on; any other data
        // turns it off.
        if (_spriteHeroineBG != null)
        {
            /// 他の立ち絵状況に合わせる
            if (!data.IsNullOrEmpty() && !data.isNone())
            {
                _spriteHeroineBG.enabled = true;
            }
            else
            {
                _spriteHeroineBG.enabled = false;
            }
        }
    }

    void drawChar(SceneData.SpriteData data, csTalkChar imgChar, int index, int contentLength, bool isSameContent, float mouthFrame, bool isAlphaAniOn, string translateName, string customShader)
	{
        // The default overload always repositions the character at its anchor.
        drawChar(data, imgChar, index, contentLength, isSameContent, mouthFrame, isAlphaAniOn, translateName, customShader, true);
    }

    void drawChar(SceneData.SpriteData data, csTalkChar imgChar, int index, int contentLength, bool isSameContent, float mouthFrame, bool isAlphaAniOn, string translateName, string customShader, bool isSetPosition)
    {
        // A missing object or missing data leaves the character untouched, including its translate
        // animation.
        if (imgChar == null)
        {
            if (C.IsStoryDrawCharDebugLog)
            {
                MyDebug.Log("DRAWCHAR " + index + ", imgChar null");
            }
            return;
        }
		if (data == null)
		{
            if (C.IsStoryDrawCharDebugLog)
            {
                MyDebug.Log("DRAWCHAR " + index + ", data null");
            }
			return;
		}

        imgChar.DoubtFailFaceId = data.doubtFailFaceId;
		imgChar.ImgNameData = data.ImgNameData;

		// The slot number is stored 1-based, so slot 0 becomes 1 and the heroine's 100 becomes
		// 101; uCharNo is converted to a byte.
		imgChar.setCharNo((byte)(index + 1), csAssistFunc.ToByte(data.uCharNo));

        string namePos = "POS_" + data.position;

        // Characters are reparented only when their position has an anchor and the caller allows
        // it. Otherwise they keep their current parent and place.
        if (_posDic.ContainsKey(namePos) && isSetPosition)
        {
            setCharPositionProc(data, imgChar.gameObject, namePos);
            if (C.IsStoryDrawCharDebugLog)
            {
                MyDebug.Log("DRAWCHAR " + index + ", set position");
            }
        }
        else
        {
            if (C.IsStoryDrawCharDebugLog)
            {
                MyDebug.Log("DRAWCHAR " + index + ", no position");
            }
        }

			//-- 前と一緒の画像データを設定しようとしない --//
        if (!data.IsNullOrEmpty() && !imgChar.isSameToPrevSpriteData(data) || !string.IsNullOrEmpty(customShader))
        {
            // Reached when the data is non-empty and differs from the previous data, or whenever a
            // row shader is given, because && binds tighter than ||. So a row shader forces a full
            // redraw even for unchanged data.
            imgChar.IsAlphaAnimation = isAlphaAniOn;

            //-- 差分側にシェーダが設定されていたらシェーダ名を上書きする --//

            if (!string.IsNullOrEmpty(data.shader))
            {
                customShader = data.shader;
            }
            if (C.IsStoryDrawCharDebugLog)
            {
                MyDebug.Log("DRAWCHAR " + index + ", draw");
            }
            // Shader choice: the sprite's own shader, then the row shader, then "Default" when
            // both are empty or say "NONE".
            if (string.IsNullOrEmpty(customShader) || customShader.Equals("NONE"))
            {
                customShader = "Default";
            }

            // Taken before PrevOrgData is overwritten. It is true only when the character comes
            // from nothing (no previous data or "NONE"), and playFadeAnimation then forces the
            // fade.
            bool isAlphaAnimationForcing = (string.IsNullOrEmpty(imgChar.PrevOrgData) || imgChar.PrevOrgData.Equals("NONE"));

            imgChar.PrevOrgData = data.Org;
            imgChar.PrevSpriteData = data;

            // Any eye callback from the last image is removed first; only the full-character path
            // below registers a new one.
            imgChar.resetFinishAnimationEDelegate();

            if (data.isNone())
            {
                // Hiding fades only when alpha animation is on and the row animation has no
                // fade-in.
                imgChar.hideObjs(isCharUseFade() && isAlphaAniOn);
                if (C.IsStoryDrawCharDebugLog)
                {
                    MyDebug.Log("DRAWCHAR " + index + ",  none -> hideObjs");
                }
            }
            else
            {
                // Static texture: mouth and eye animations are hidden, and the rear texture comes
                // from filename. The texture is shown and the pose transform applied only when
                // that texture was found; front and center layers are optional.
                if (data.fileType == SceneData.SpriteData.FileType.ZMG)
                {
                    imgChar.hideAnimationMouth();
                    imgChar.hideAnimationEye();

                    Texture tex = _storyDataManager.getTexDatas(data.filename);
                    imgChar.showAnimationRearTex(tex, customShader);
                    if (tex != null)
                    {
                        imgChar.showTexture();
                        imgChar.setTransformAnimations(GM.StrMgr.EyeOffset.getOffset(data.imgPoseName));
                    }

                    if (!string.IsNullOrEmpty(data.frontImgFilename))
                    {
                        tex = _storyDataManager.getTexDatas(data.frontImgFilename);

                        imgChar.showAnimationFrontTex(tex, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationFrontTex();
                    }

                    if (!string.IsNullOrEmpty(data.centerImgFilename))
                    {
                        imgChar.setTransformAnimations(GM.StrMgr.EyeOffset.getOffset(data.imgPoseName));

                        tex = _storyDataManager.getTexDatas(data.centerImgFilename);

                        imgChar.showAnimationCenterTex(tex, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationCenterTex();
                    }
                }
                else if (data.fileType == SceneData.SpriteData.FileType.ANI)
                {
                    // Animated body without a mouth. The eye animation plays with its third
                    // argument true, unlike the full-character path, and no eye callback is
                    // registered.
                    imgChar.hideAnimationMouth();

                    if (!string.IsNullOrEmpty(data.rearImgFilename))
                    {
                        Texture test = _storyDataManager.getTexDatas(data.rearImgFilename);

                        imgChar.showAnimationRearTex(test, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationRearTex();
                    }

                    SsAnimation anim = _storyDataManager.getAnimDatas(data.Fullname);

                    if (anim != null)
                    {
                        imgChar.showAnimationE(anim, data.cnt, true, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationEye();
                    }

                    if (!string.IsNullOrEmpty(data.frontImgFilename))
                    {
                        Texture test = _storyDataManager.getTexDatas(data.frontImgFilename);
                        imgChar.showAnimationFrontTex(test, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationFrontTex();
                    }

                    if (!string.IsNullOrEmpty(data.centerImgFilename))
                    {
                        imgChar.setTransformAnimations(GM.StrMgr.EyeOffset.getOffset(data.imgPoseName));

                        Texture test = _storyDataManager.getTexDatas(data.centerImgFilename);
                        imgChar.showAnimationCenterTex(test, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationCenterTex();
                    }
                }
                else
                {
                    // Full character: optional rear texture, the pose transform, an eye animation
                    // named by Fullname and a mouth animation named by FullnameMouse.
                    if (!string.IsNullOrEmpty(data.rearImgFilename))
                    {
                        Texture test = _storyDataManager.getTexDatas(data.rearImgFilename);

                        imgChar.showAnimationRearTex(test, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationRearTex();
                    }

                    imgChar.setTransformAnimations(GM.StrMgr.EyeOffset.getOffset(data.imgPoseName));

                    SsAnimation anim = _storyDataManager.getAnimDatas(data.Fullname);
                    SsAnimation mAnim = _storyDataManager.getAnimDatas(data.FullnameMouse);

                    if (anim != null)
                    {
                        imgChar.showAnimationE(anim, data.cnt, false, customShader);
                        // Calling the finish handler at once starts the first blink with a random
                        // interval. The delegate then makes every finished blink schedule the next
                        // one, which depends on the eye sprite's object name.
                        evFinishCharEAnimation(imgChar.AniSpriteE);
                        imgChar.setFinishAnimationEDelegate(evFinishCharEAnimation);
                    }
                    else
                    {
                        imgChar.hideAnimationEye();
                    }

                    if (mAnim != null)
                    {
                        imgChar.showAnimationM(mAnim, false, customShader, false);
                        
                        // The mouth is set only when the content changed. A fixed frame (0 or
                        // more) is applied and saved as DefaultMouthFrame; otherwise lip-sync
                        // starts and the image's resting frame becomes the default.
                        if (!isSameContent)
                        {
                            if (mouthFrame >= 0f)
                            {
                                setAnimationFrameMouse(index, imgChar, mouthFrame);
                                imgChar.DefaultMouthFrame = mouthFrame;
                            }
                            else
                            {
                                playAnimationMouth(index, imgChar, contentLength);
                                float defFrame = GM.StrMgr.Imgs.getMouthFrame(data.imgKey);
                                imgChar.DefaultMouthFrame = defFrame;
                            }
                        }
                    }
                    else
                    {
                        imgChar.hideAnimationMouth();
                    }

                    if (!string.IsNullOrEmpty(data.frontImgFilename))
                    {
                        Texture test = _storyDataManager.getTexDatas(data.frontImgFilename);
                        imgChar.showAnimationFrontTex(test, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationFrontTex();
                    }

                    if (!string.IsNullOrEmpty(data.centerImgFilename))
                    {
                        Texture test = _storyDataManager.getTexDatas(data.centerImgFilename);
                        imgChar.showAnimationCenterTex(test, customShader);
                    }
                    else
                    {
                        imgChar.hideAnimationCenterTex();
                    }
                }

                // Fades in only when the character comes from nothing and alpha animation is on.
                imgChar.playFadeAnimation(isAlphaAnimationForcing && isAlphaAniOn);
            }
        }
        else if (!data.IsNullOrEmpty() && imgChar.isSameToPrevSpriteData(data))
        {
            if (!string.IsNullOrEmpty(data.shader))
            {
                customShader = data.shader;
            }
            if (string.IsNullOrEmpty(customShader) || customShader.Equals("NONE"))
            {
                customShader = "Default";
            }

            // Same image as before: lip-sync restarts only for new content without a fixed frame;
            // in every other case the mouth is set by setAnimationFrameMouse.
            if (!isSameContent && mouthFrame < 0f)
            {
                playAnimationMouth(index, imgChar, contentLength);
            }
            else
            {
                setAnimationFrameMouse(index, imgChar, mouthFrame);
            }
        }
        else if (!imgChar.IsHide)
        {
            // Reached when the data is empty and no row shader was given. A visible character only
            // has its texture shader reapplied.
            if (customShader.Equals("NONE"))
            {
                customShader = "Default";
            }
            imgChar.setTextureShader(customShader);
        }

        // Runs on every branch that gets past the null checks, so a null or empty translate name
        // always replaces any earlier one.
        imgChar.TranslateName = translateName;
        imgChar.PlayTranslate();
    }

    void drawAniAndTexture(SceneData.SpriteData data, csStoryBGImg[] imgs, int index, bool isAlphaAniOn, string translateName, string customShader)
    {
        // Defaults isNeedFixZ to false.
        drawAniAndTexture(data, imgs, index, isAlphaAniOn, translateName, customShader, false);
    }

    void drawAniAndTexture(SceneData.SpriteData data, csStoryBGImg[] imgs, int index, bool isAlphaAniOn, string translateName, string customShader, bool isNeedFixZ)
    {
        // Defaults is2D to false, so 3D anchors and the 2450 by 1225 scale base are used.
        drawAniAndTexture(data, imgs, index, false, isAlphaAniOn, translateName, customShader, isNeedFixZ);
    }

    SceneData.SpriteData findDatarAtUCharNo(string uCharNo)
    {
        SceneData.SpriteData result = null;

        // Returns the first row image whose uCharNo string matches, or null for empty input or no
        // match.
        if (!string.IsNullOrEmpty(uCharNo))
        {
            foreach (var item in StoryRow.Img)
            {
                if (item != null && item.uCharNo.Equals(uCharNo))
                {
                    result = item;
                    break;
                }
            }
        }

        return result;
    }

    void drawAniAndTexture(SceneData.SpriteData data, csStoryBGImg[] imgs, int index, bool is2D, bool isAlphaAniOn, string translateName, string customShader, bool isNeedFixZ)
    {
        //-- 文章にデータが無かったら処理を行わない --//
        if (data == null)
        {
            return;
        }

        // Size is written to Tex for ZMG and ANI data on every call, even when the image itself is
        // unchanged.
        if (data.fileType == SceneData.SpriteData.FileType.ZMG)
        {
            imgs[index].Tex.width = (int)data.size.x;
            imgs[index].Tex.height = (int)data.size.y;
        }
        else if (data.fileType == SceneData.SpriteData.FileType.ANI)
        {
            imgs[index].Tex.width = (int)data.size.x;
            imgs[index].Tex.height = (int)data.size.y;

            // Backgrounds and effect backgrounds scale against 3072 by 1536, so a 1536 by 768
            // animation gets 0.5 by 0.5. Other sprites scale against 2450 by 1225 in 3D, or
            // against C.kSC_WIDTH and C.kSC_HEIGHT in 2D.
            if (data.spriteType == SceneData.SpriteData.SpriteType.BG || data.spriteType == SceneData.SpriteData.SpriteType.EFFECT_BG)
            {
                Vector3 scale = new Vector3(1, 1, 1);
                scale.x = (data.size.x / 3072f);
                scale.y = (data.size.y / 1536f);
                imgs[index].AniSprite.transform.localScale = scale;
            }
            else
            {
                Vector3 scale = new Vector3(1, 1, 1);
                if (is2D)
                {
                    scale.x = (data.size.x / C.kSC_WIDTH);
                    scale.y = (data.size.y / C.kSC_HEIGHT);
                }
                else
                {
                    scale.x = (data.size.x / 2450f);
                    scale.y = (data.size.y / 1225f);
                }
                imgs[index].AniSprite.transform.localScale = scale;
            }
        }

        // Taken before PrevSpriteData is updated. Only a real change of image repositions the
        // object, so a redraw forced by a row shader alone leaves it in place.
        bool isShow = !data.IsNullOrEmpty() && !imgs[index].isSameToPrevSpriteData(data);

        if (!data.IsNullOrEmpty() && !imgs[index].isSameToPrevSpriteData(data) || !string.IsNullOrEmpty(customShader))
        {
            // Same precedence as in drawChar: new non-empty data, or any row shader, leads to a
            // full redraw.
            imgs[index].IsAlphaAnimation = isAlphaAniOn;

            //-- アニメーション差分側にシェーダが設定されていたらシェーダ名を上書きする --//

            if (!string.IsNullOrEmpty(data.shader))
            {
                customShader = data.shader;
            }

            if (string.IsNullOrEmpty(customShader) || customShader.Equals("NONE"))
            {
                customShader = "Default";
            }

            imgs[index].PrevOrgData = data.Org;
            imgs[index].PrevSpriteData = data;

            if (data.isNone())
            {
                imgs[index].hideAnimation();
            }
            else if (data.fileType == SceneData.SpriteData.FileType.ZMG)
            {
                imgs[index].setTexture(_storyDataManager.getTexDatas(data.filename), customShader);
                imgs[index].showTexture();
            }
            else
            {
                SsAnimation img = _storyDataManager.getAnimDatas(data.Fullname);

                // When the animation is missing, only the optional log runs and the previous
                // visuals stay.
                if (img != null)
                {
                    imgs[index].showAnimation(img, data.cnt, customShader);
                    imgs[index].showAniSprite();
                }
                else
                {
                    if (C.IsShowStoryDataManagerDebugLog)
                    {
                        MyDebug.Log("No SsAnimation = " + data.Org);
                    }
                }
            }
        }
        else if (!data.IsNullOrEmpty() && imgs[index].isSameToPrevSpriteData(data))
        {
        }
        else
        {
            // Empty data with no row shader: a visible object gets its shader reapplied, and the
            // renderer on AniSprite gets the same shader by name, with its draw call reset.
            if (!imgs[index].IsHide)
            {
                if (customShader.Equals("NONE"))
                {
                    customShader = "Default";
                }
                imgs[index].setTextureShader(customShader);
                
                SsSprite aniSprite = imgs[index].AniSprite;
                UIUnityRenderer renderer = aniSprite.GetComponent<UIUnityRenderer>();
                
                if (renderer != null)
                {
                    renderer.customShaderName = customShader;
                    renderer.customShader = GM.StrMgr.Shaders.getShader(customShader);
                    renderer.resetDrawCall();
                }
            }
        }

        //-- 位置決定 --//

        string posKey = "POS_" + data.position;
        
        // Objects are placed under the 2D or 3D anchor for their position; SubValues x and y
        // become absolute positions in the same way as in setCharPositionProc.
        if (isShow)
        {
            Dictionary<string, GameObject> m_posDic = (is2D) ? _posDic2D : _posDic;
            if (m_posDic.ContainsKey(posKey))
            {
                GameObject parentObj = m_posDic[posKey];

                imgs[index].gameObject.transform.parent = parentObj.transform;
                float x = 0.0f;
                float y = 0.0f;
                // With fixed z, the default -202 is replaced by SubValues z when present, and
                // otherwise by the position table's z; without it, z stays 0.
                float z = isNeedFixZ ? -202.0f : 0.0f;

                if (data.SubValues != null && data.SubValues.ContainsKey("x"))
                {
                    x = -parentObj.transform.localPosition.x + csAssistFunc.ToFloat(data.SubValues["x"]);
                }
                if (data.SubValues != null && data.SubValues.ContainsKey("y"))
                {
                    y = -parentObj.transform.localPosition.y + csAssistFunc.ToFloat(data.SubValues["y"]);
                }
                if (isNeedFixZ)
                {
                    if (data.SubValues != null && data.SubValues.ContainsKey("z"))
                    {
                        z = csAssistFunc.ToFloat(data.SubValues["z"]);
                    }
                    else
                    {
                        z = GM.StrMgr.ScenePosition.getPosition(data.position).z;
                    }
                }

                imgs[index].gameObject.transform.localPosition = new Vector3(x, y, z);

                bool isReverseH = GM.StrMgr.ScenePosition.getReverseH(data.position);
                csAssistFunc.RotationformSetY(imgs[index].gameObject.transform, isReverseH ? 180 : 0);
            }
            else
            {
                //存在しなかった場合で、対象位置designateだった時
                //対象座標から目座標調整込みで持ってくる
                int num = GM.StrMgr.ScenePosition.getTargetFaceImgNum(data.position);
                // No anchor, but the position names a character slot. The object is placed at that
                // character's anchor, shifted by the character's pose eye offset plus this
                // position's own coordinates. num must be a valid index into the row's images.
                if (num >= 0)
                {
                    if (StoryRow.Img[num] != null)
                    {
                        string targetPosKey = "POS_" + StoryRow.Img[num].position;
                        //複合処理
                        Vector2 v1 = GM.StrMgr.EyeOffset.getOffset(StoryRow.Img[num].imgPoseName);
                        Vector3 v2 = GM.StrMgr.ScenePosition.getPosition(data.position);
                        setCharPositionProc(StoryRow.Img[num], imgs[index].gameObject, targetPosKey, new Vector3(v1.x + v2.x, v1.y + v2.y, 0.0f + v2.z));
                    }
                }
                else
                {
                    //positionがなかったら設定しに行く感じで.
                    if (!string.IsNullOrEmpty(data.position) && !string.IsNullOrEmpty(data.uCharNo))
                    {
                        // Otherwise, an effect CG or effect BG that names a uCharNo follows the
                        // first row character with that number.
                        if (data.spriteType == SceneData.SpriteData.SpriteType.EFFECT_CG || data.spriteType == SceneData.SpriteData.SpriteType.EFFECT_BG)
                        {
                            SceneData.SpriteData charData = findDatarAtUCharNo(data.uCharNo);
                            if (charData != null)
                            {
                                string charPosKey = "POS_" + charData.position;
                                // The z shift is the depth times -0.000001, so depth 60 gives
                                // -0.00006 and objects with a higher depth sit slightly further
                                // toward negative z.
                                setCharPositionProc(charData, imgs[index].gameObject, charPosKey, new Vector3(0, 0, imgs[index].getDepth()* (-0.000001f)));
                            }
                        }
                    }
                }
            }
        }

        // The translate name is set and played on every call, whether or not the image changed.
        imgs[index].TranslateName = translateName;
        imgs[index].PlayTranslate();
    }
    
    void drawBtnTextureAndSprite(SceneData.SpriteData data, csStoryBtnImg[] btns, int index)
    {
        //-- 文章に名前が無かったら処理を行わない --//
        if (data == null)
        {
            return;
        }

        //-- 位置決定 --//
        string posKey = "POS_" + data.position;
        // Buttons always use the 2D anchors and never fade in.
        bool is2D = true;
        bool isAlphaAniOn = false;
        Dictionary<string, GameObject> m_posDic = (is2D) ? _posDic2D : _posDic;
        // Unlike the BG path, the position is reapplied on every call, even when the button image
        // is unchanged.
        if (m_posDic.ContainsKey(posKey))
        {
            GameObject parentObj = m_posDic[posKey];
            float x = 0.0f;
            float y = 0.0f;
            if (data.SubValues != null && data.SubValues.ContainsKey("x"))
            {
                x = -parentObj.transform.localPosition.x + csAssistFunc.ToFloat(data.SubValues["x"]);
            }
            if (data.SubValues != null && data.SubValues.ContainsKey("y"))
            {
                y = -parentObj.transform.localPosition.y + csAssistFunc.ToFloat(data.SubValues["y"]);
            }
            btns[index].gameObject.transform.parent = parentObj.transform;
            btns[index].gameObject.transform.localPosition = new Vector3(x, y, 0.0f);
        }

        btns[index].IsAlphaAnimation = isAlphaAniOn;

        // Changes are detected by comparing Org strings, so PrevOrgData must be non-null before
        // the first call. Other file types, including ANI, only record the new Org.
        if (!data.IsNullOrEmpty() && !btns[index].PrevOrgData.Equals(data.Org))
        {
            btns[index].PrevOrgData = data.Org;

            if (data.isNone())
            {
                btns[index].hideAnimation();
            }
            else if (data.fileType == SceneData.SpriteData.FileType.ZMG)
            {
                // A texture button gets its title and title colour, its size from the data and its
                // event string, and is then shown.
                btns[index].setTexture(_storyDataManager.getTexDatas(data.filename), data.btnTitle, data.btnTitleR, data.btnTitleG, data.btnTitleB);
                btns[index].setTextureSize((int)data.size.x, (int)data.size.y);
                btns[index].BtnEvent = data.btnEvent;
                btns[index].showTexture();
            }
            else if (data.fileType == SceneData.SpriteData.FileType.ATLAS)
            {
                // An atlas button gets its sprite by name from the atlas, plus the same title,
                // size and event set-up as a texture button.
                btns[index].setSprite(_storyDataManager.getAtlasDatas(data.filename), data.spriteName, data.btnTitle, data.btnTitleR, data.btnTitleG, data.btnTitleB);
                btns[index].setSpriteSize((int)data.size.x, (int)data.size.y);
                btns[index].BtnEvent = data.btnEvent;
                btns[index].showSprite();
            }
        }
    }
}
