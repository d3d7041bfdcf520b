using UnityEngine;

public class csStoryMessageFrame : MonoBehaviour
{
    [SerializeField]
    private csStoryDraw _storyDraw;
    [SerializeField]
    private csBoubleFollowTarget _follow;
    [SerializeField]
    private csUIVerticalLabelSpriteFixer _spriteFixer;

    [SerializeField]
    private UISprite _spriteLabelFrame;

    [SerializeField]
    private csUIVerticalLabel _labelMessage;
    [SerializeField]
    private csUIVerticalLabel _labelMessage01;
    [SerializeField]
    private csUIVerticalLabel _labelMessage02;
    [SerializeField]
    private csUIHorizonLabel _labelHorizonMessage;

    [SerializeField]
    private TypeEffect _typeEffect;
    [SerializeField]
    private TypeEffect _typeEffect01;
    [SerializeField]
    private TypeEffect _typeEffect02;
    [SerializeField]
    private TypeEffect _typeEffectHorizon;



    /// <summary>
    /// Subscribes the same handlers to all four type effects, so whichever label is active reports
    /// finish and animation frames to the caller. Each call adds another subscription; pair it with
    /// unsetEvent.
    /// </summary>
    public void setEvent(TypeEffect.FinishTypeEffect evEf, TypeEffect.SetAnimationFrame evAniFrame)
    {
        _typeEffect.evFinishTypeEffect += evEf;
        _typeEffect01.evFinishTypeEffect += evEf;
        _typeEffect02.evFinishTypeEffect += evEf;
        _typeEffect.evSetAnimationFrame += evAniFrame;
        _typeEffect01.evSetAnimationFrame += evAniFrame;
        _typeEffect02.evSetAnimationFrame += evAniFrame;

        _typeEffectHorizon.evFinishTypeEffect += evEf;
        _typeEffectHorizon.evSetAnimationFrame += evAniFrame;
    }

    /// <summary>
    /// Must be given the same delegate instances passed to setEvent, or the handlers stay attached.
    /// </summary>
    public void unsetEvent(TypeEffect.FinishTypeEffect evEf, TypeEffect.SetAnimationFrame evAniFrame)
    {
        _typeEffect.evFinishTypeEffect -= evEf;
        _typeEffect01.evFinishTypeEffect -= evEf;
        _typeEffect02.evFinishTypeEffect -= evEf;
        _typeEffect.evSetAnimationFrame -= evAniFrame;
        _typeEffect01.evSetAnimationFrame -= evAniFrame;
        _typeEffect02.evSetAnimationFrame -= evAniFrame;

        _typeEffectHorizon.evFinishTypeEffect -= evEf;
        _typeEffectHorizon.evSetAnimationFrame -= evAniFrame;
    }

	public void setMessageSpeed(int speed)
	{
		_typeEffect.charsPerSecond = speed;
		_typeEffect01.charsPerSecond = speed;
		_typeEffect02.charsPerSecond = speed;
		_typeEffectHorizon.charsPerSecond = speed;
	}
	
    /// <summary>
    /// True only when every effect reports done, so an idle label left with an unfinished state
    /// keeps this false.
    /// </summary>
    public bool isTypeEffectDone()
    {
        return _typeEffect.boolDon && _typeEffect01.boolDon && _typeEffect02.boolDon && _typeEffectHorizon.boolDon;
    }

    /// <summary>
    /// Returns false when a tap was used to finish the typing of the label for the current frame
    /// type; true means nothing was mid-typing and the caller may advance. Only the label matching
    /// the frame type is checked, and only while the bubble object is active.
    /// </summary>
    public bool checkTypeEffect()
    {
        if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN01 ||
            _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
            _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN01 ||
            _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON)
        {
            if (_follow.gameObject.activeSelf && !_typeEffect01.boolDon && _typeEffect01.mText != null)
            {
                _typeEffect01.Stop();
                return false;
            }
        }
        else if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN02 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN02 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON)
        {
            if (_follow.gameObject.activeSelf && !_typeEffect02.boolDon && _typeEffect02.mText != null)
            {
                _typeEffect02.Stop();
                return false;
            }
        }
        else
        {
            // Normal frames check the vertical label first; if both were typing, only the vertical
            // one is stopped on this call.
            if (_follow.gameObject.activeSelf && !_typeEffect.boolDon && _typeEffect.mText != null)
            {
                _typeEffect.Stop();
                return false;
            }
            if (_follow.gameObject.activeSelf && !_typeEffectHorizon.boolDon && _typeEffectHorizon.mText != null)
            {
                _typeEffectHorizon.Stop();
                return false;
            }
        }
        return true;
    }

    public void setFontSize(int size)
    {
        _labelMessage.fontSize = size;
        _labelMessage01.fontSize = size;
        _labelMessage02.fontSize = size;
        _labelHorizonMessage.fontSize = size;
    }

    public void setObjActive(bool isActive)
    {
        _follow.gameObject.SetActive(isActive);
        _spriteFixer.gameObject.SetActive(isActive);
    }

    /// <summary>
    /// The parameter is not read; the decision always comes from the current story row. Returns
    /// false for no-target, narration, twin, phone and label-only frames, so only the remaining
    /// types get the flipped background.
    /// </summary>
    private bool checkIsFrameBgFlipOn(csStory.FrameType type)
    {
        if (_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NARRATION ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN01 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN02 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN01 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN02 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_PHONE ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_PHONE_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.PHONE ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.PHONE_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.ONLYLABEL ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL ||
		_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER||
		_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER_LEFT
		)
        {
            return false;
        }
		return true;
    }
    
    /// <summary>
    /// Frame types listed here place the bubble by its frame position, never on a character, even
    /// when UImgNo names one.
    /// </summary>
    private bool checkIsNoTarget()
    {
        if (_storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NARRATION ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_PHONE ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_PHONE_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.PHONE ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.PHONE_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.ONLYLABEL ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL ||
		_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER||
		_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER_LEFT
		)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Markup is rewritten before the isChanged check, but with isChanged false the method returns
    /// without touching any label, so the rewritten text is not used.
    /// </summary>
    public void setText(string text, int size, int uImgNo, bool isChanged,
                        int showImgCnt, csTalkChar[] talkChar, csStory.PageType pageType, bool isDoubtGlass = false)
    {
        // The black colour prefix sets the default colour for the text. Empty text hides the
        // bubble instead, and the later steps skip label work.
        if (!string.IsNullOrEmpty(text))
        {
            text = "[000000]" + text;
        }
        else
        {
            text = string.Empty;
            _follow.gameObject.SetActive(false);
        }

        // @d:@ turns red on a DOUBT page and blue on other pages when isDoubtGlass is set; without
        // it the marker becomes plain black, so it never shows as a highlight.
        if (isDoubtGlass)
        {
            if (pageType == csStory.PageType.DOUBT)
            {
                text = text.Replace("@d:@", "[FF0000]");        // 疑いステータスなら赤エフェクトはFF0000
            }
            else
            {
                text = text.Replace("@d:@", "[0000FF]");        // 徳が高いステータスなら水色エフェクトは0000FF

            }
        }
        else
        {
            text = text.Replace("@d:@", "[000000]");
        }

        text = text.Replace("@b:@", "[b]");
        text = text.Replace("@/b:@", "[/b]");
        if (!isChanged)
        {
            return;
        }

        
        setFontSize(size);

        // Defaults used when the frame type matches no case below; bounblePos is only read when
        // the bubble is placed for the heroine.
        Vector2 basePos = new Vector2(200.0f, 150.5f);
        Vector2 bounblePos = new Vector2(200.0f, 150.5f);

        // With 3 or more images shown, the offset drops to (100, 0); 0, 1 or 2 images keep the
        // default.
        if (_storyDraw.StoryRow.FrameType != csStory.FrameType.OPACITY_NORMAL)
        {
            switch (showImgCnt)
            {
                case 0:
                case 1:
                case 2:
                    basePos = new Vector2(200.0f, 150.5f);
                    break;

                default:
                    basePos = new Vector2(100.0f, 0.0f);
                    break;
            }
        }
        else
    {
    }

        GameObject go = GameObject.FindGameObjectWithTag("AncLeftBottom");

        // Falls back to C.PLAYER_POS when no object carries the tag. The offsets below are added
        // in world units, while basePos and bounblePos are in UI offset units.
        Vector3 playerPosition = go != null ? go.transform.position : C.PLAYER_POS;



        switch (_storyDraw.StoryRow.FrameType)
        {
            case csStory.FrameType.NORMAL:
            case csStory.FrameType.OPACITY_NORMAL:
            case csStory.FrameType.OPACITY_IMITATIVE:
                playerPosition = new Vector3(playerPosition.x + 0.2f, playerPosition.y + 0.05f);
                bounblePos = new Vector2(100.0f, 190.0f);
                break;

            case csStory.FrameType.H_NORMAL:
	    case csStory.FrameType.TUTO_DETECT:
                basePos = new Vector2(85.0f, 350.0f);
                playerPosition = new Vector3(playerPosition.x + 0.2f, playerPosition.y + 0.05f);
                break;

            case csStory.FrameType.OPACITY_BIG:
                playerPosition = new Vector3(playerPosition.x + 0.3f, playerPosition.y + 0.1f);
                break;

            case csStory.FrameType.TWIN01:
            case csStory.FrameType.TWIN02:
            case csStory.FrameType.OPACITY_TWIN01:
            case csStory.FrameType.OPACITY_TWIN02:
                switch (showImgCnt)
                {
                    case 0:
                    case 1:
                    case 2:
                        basePos = new Vector2(200.0f, 105.0f);
                        break;

                    default:
                        basePos = new Vector2(100.0f, 0.0f);
                        break;
                }
                bounblePos = basePos;
                break;

            case csStory.FrameType.MIND1:
            case csStory.FrameType.MIND2:
                switch (showImgCnt)
                {
                    case 0:
                    case 1:
                    case 2:
                        basePos = new Vector2(190.0f, 220.0f);
                        break;

                    default:
                        basePos = new Vector2(95.0f, 0.0f);
                        break;
                }
                // This assignment is overwritten two lines down; for MIND frames the heroine
                // bubble always uses (100, 190).
                bounblePos = basePos;
                playerPosition = new Vector3(playerPosition.x + 0.15f, playerPosition.y + 0.25f);
                bounblePos = new Vector2(100.0f, 190.0f);
                break;

            case csStory.FrameType.OPACITY_MIND1:
            case csStory.FrameType.OPACITY_MIND2:
            case csStory.FrameType.MIND3:
                switch (showImgCnt)
                {
                    case 0:
                    case 1:
                    case 2:
                        basePos = new Vector2(190.0f, 220.0f);
                        break;

                    default:
                        basePos = new Vector2(95.0f, 0.0f);
                        break;
                }
                bounblePos = basePos;
                playerPosition = new Vector3(playerPosition.x + 0.25f, playerPosition.y - 0.15f);
                bounblePos = new Vector2(100.0f, 190.0f);
                break;

            case csStory.FrameType.MIND6:
            case csStory.FrameType.OPACITY_MIND6:
                basePos = new Vector2(150.0f, 404.0f);
                bounblePos = new Vector2(130.0f, 404.0f);
                break;

            case csStory.FrameType.OPACITY_LONG_ARROW_UP:
                basePos = new Vector2(0.0f, -320.0f);
                bounblePos = basePos;
                break;

            case csStory.FrameType.OPACITY_LONG_ARROW_DOWN:
                basePos = new Vector2(0.0f, 300.0f);
                bounblePos = basePos;
                break;
        }



        // During the tutorial every frame type uses the same offset, overriding the frame-type
        // placement above.
        if (csTutorialManager.IsTutorial())
        {
		basePos = new Vector2(67.5f, 119.7f);
		if (_storyDraw.StoryRow.FrameType != csStory.FrameType.H_NORMAL)
		{
			if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TUTO_DETECT)
			{

			}
		}
	}

        // The offset has to be set before the setFor calls below, which place the bubble using it.
        _follow.Offset = basePos;


        if (!string.IsNullOrEmpty(text))
        {
            _spriteFixer.setText(text, size);
        }
        _spriteFixer.setSpriteImg(_storyDraw.StoryRow);

        bool isFliped = checkIsFrameBgFlipOn(_storyDraw.StoryRow.FrameType);
        if (!string.IsNullOrEmpty(text))
        {
            
            _follow.gameObject.SetActive(true);

            // UImgNo 100 anchors the bubble at the player position; an index anchors it to that
            // talking character; anything else, or a no-target frame, uses the row's frame
            // position.
            if (_storyDraw.StoryRow.UImgNo == 100 && checkIsNoTarget() == false)
            {
                _follow.setForHeroine(bounblePos, playerPosition, isFliped);
            }
            else if (_storyDraw.StoryRow.IsUImgNoIsIndex && checkIsNoTarget() == false)
            {
                if (_storyDraw.StoryRow.IsHaveFramePosition)
                {
                    if (_storyDraw.StoryRow.IsRelativePosition == false)
                    {
                        // talkChar must have an entry at UImgNoToIndex, or this throws.
                        _follow.setForOnTargetAndPosition(talkChar[_storyDraw.StoryRow.UImgNoToIndex].gameObject,
                            new Vector2(_storyDraw.StoryRow.FramePosition.x, _storyDraw.StoryRow.FramePosition.y),
                            isFliped);
                    }
                    else
                    {
                        // With no image in that slot, fH stays 0 and the relative position is
                        // measured from the character without an eye offset.
                        float fH = 0;
                        if (_storyDraw.StoryRow.Img[_storyDraw.StoryRow.UImgNoToIndex] != null)
                        {
                            string pose_name = _storyDraw.StoryRow.Img[_storyDraw.StoryRow.UImgNoToIndex].imgPoseName;
                            Vector2 offset = C.GM().StrMgr.EyeOffset.getOffset(pose_name);
                            fH = offset.y;
                        }

                        _follow.setForOnTargetAndRelativePosition(talkChar[_storyDraw.StoryRow.UImgNoToIndex].gameObject,
                            new Vector2(_storyDraw.StoryRow.FramePosition.x, _storyDraw.StoryRow.FramePosition.y),
                            fH,
                            isFliped);
                    }
                }
                else
                {
                    _follow.setForOnTarget(talkChar[_storyDraw.StoryRow.UImgNoToIndex].gameObject,
                        isFliped);
                }
            }
            else
            {
                _follow.setForFramePosition(
                    new Vector2(_storyDraw.StoryRow.FramePosition.x, _storyDraw.StoryRow.FramePosition.y),
                    isFliped);
            }
        }

        
        if (!string.IsNullOrEmpty(text))
        {
            if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN01 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN01_ICON ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN01 ||
                _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON)
            {

                setTwin01Text(text, uImgNo);

            }
            else if (_storyDraw.StoryRow.FrameType == csStory.FrameType.TWIN02 ||
                     _storyDraw.StoryRow.FrameType == csStory.FrameType.NOTARGET_TWIN02_ICON ||
                     _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_TWIN02 ||
                     _storyDraw.StoryRow.FrameType == csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON)
            {
                setTwin02Text(text, uImgNo);
            }
            else if (_storyDraw.StoryRow.FrameType == csStory.FrameType.H_NORMAL ||
		    _storyDraw.StoryRow.FrameType == csStory.FrameType.TUTO_DETECT ||
		_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL ||
		_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER)
		{
			setNormalHorizonText(text, uImgNo);
		}
		else if(_storyDraw.StoryRow.FrameType == csStory.FrameType.H_ONLYLABEL_CENTER_LEFT)
		{
			setNormalHorizonStaticCenteringText(text, uImgNo);
		}
		else
            {
                setNormalText(text, uImgNo);
	    }
	}
}

    /// <summary>
    /// Each setter blanks the other labels and type effects before typing, so text from an earlier
    /// frame type does not stay on screen or keep counting as unfinished.
    /// </summary>
    private void setTwin01Text(string text, int uImgNo)
    {
        _labelMessage.text = string.Empty;
        _labelMessage01.text = string.Empty;
        _labelMessage02.text = string.Empty;
        _labelHorizonMessage.text = string.Empty;

        _typeEffect.SetText(string.Empty, uImgNo);
        _typeEffect02.SetText(string.Empty, uImgNo);
        _typeEffectHorizon.isCenteringStaticPosition = false;
        _typeEffectHorizon.SetText(string.Empty, uImgNo);

        _labelMessage.enabled = false;
        _labelMessage01.enabled = true;
        _labelMessage02.enabled = false;
        _labelHorizonMessage.enabled = false;

        _typeEffect01.SetText(text, uImgNo);

        //TypeEffectの方も放り込んでやらないと昔の情報が残るぜ
    }

    /// <summary>
    /// Twin 02 keeps label 01 enabled and visible with its old text, so the first twin line stays
    /// beside the second.
    /// </summary>
    private void setTwin02Text(string text, int uImgNo)
    {
        _labelMessage.text = string.Empty;
        _labelHorizonMessage.text = string.Empty;

        _typeEffect.SetText(string.Empty, uImgNo);


        _typeEffectHorizon.isCenteringStaticPosition = false;
        _typeEffectHorizon.SetText(string.Empty, uImgNo);
        
        _labelMessage.enabled = false;
        _labelMessage01.enabled = true;
        _labelMessage02.enabled = true;
        _labelHorizonMessage.enabled = false;

        _typeEffect02.SetText(text, uImgNo);
        //TypeEffectの方も放り込んでやらないと昔の情報が残るぜ
    }

    private void setNormalText(string text, int uImgNo)
    {
        _labelMessage.text = string.Empty;
        _labelHorizonMessage.text = string.Empty;
        
        _typeEffectHorizon.isCenteringStaticPosition = false;
        _typeEffectHorizon.SetText(string.Empty, uImgNo);
        _labelMessage.enabled = true;
        _labelMessage01.enabled = false;
        _labelMessage02.enabled = false;
        _labelHorizonMessage.enabled = false;

        _typeEffect.SetText(text, uImgNo);
        //TypeEffectの方も放り込んでやらないと昔の情報が残るぜ

    }

    private void setNormalHorizonText(string text, int uImgNo)
    {
        _labelMessage.text = string.Empty;
        _labelHorizonMessage.text = string.Empty;

        _typeEffect.SetText(string.Empty, uImgNo);

        _labelMessage.enabled = false;
        _labelMessage01.enabled = false;
        _labelMessage02.enabled = false;
        _labelHorizonMessage.enabled = true;

        _typeEffectHorizon.isCenteringStaticPosition = false;
        _typeEffectHorizon.SetText(text, uImgNo);
        //TypeEffectの方も放り込んでやらないと昔の情報が残るぜ

    }
	/// <summary>
	/// Same as setNormalHorizonText except the horizontal effect uses static centering; the flag
	/// has to be set before SetText.
	/// </summary>
	private void setNormalHorizonStaticCenteringText(string text, int uImgNo)
	{
		_labelMessage.text = string.Empty;
        _labelHorizonMessage.text = string.Empty;

        _typeEffect.SetText(string.Empty, uImgNo);

        _labelMessage.enabled = false;
        _labelMessage01.enabled = false;
        _labelMessage02.enabled = false;
        _labelHorizonMessage.enabled = true;

        _typeEffectHorizon.isCenteringStaticPosition = true;
        _typeEffectHorizon.SetText(text, uImgNo);
	}
	

}
