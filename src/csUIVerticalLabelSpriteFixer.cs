/*
 * Lays out a story message bubble for one script row: it picks a frame image, sizes and places the
 * text labels and the optional character icon, then slides the bubble into place while fading it
 * in. setText strips inline markup and gives the text to the two hidden measuring labels, one
 * vertical and one horizontal. setSpriteImg then reads the row's FrameType, measures the text to
 * choose a small or a large frame, loads that frame into both bubble renderers, and starts the
 * slide-and-fade coroutine. For the TWIN01 and OPACITY_TWIN01 types, Update keeps swapping the
 * frame between its left and right images, following csBoubleFollowTarget. Awake must run before
 * either setSpriteImg or updatePosition, because it caches the rest position and the colour
 * updaters that both of them use.
 */
using System.Collections;
using UnityEngine;

#pragma warning disable 618

/// <summary>
/// Unity adds a csUIVerticalLabel to the GameObject whenever this component is attached, so at
/// least one vertical label is always present beside it.
/// </summary>
[RequireComponent(typeof(csUIVerticalLabel))]
public class csUIVerticalLabelSpriteFixer : MonoBehaviour
{
    const string _strSmall = "_s";
    /// <summary>
    /// Each name below is used twice: as the UISprite's spriteName and as the last part of the
    /// texture path "Common/MSGFrame/&lt;name&gt;". Names ending in "_s" are the small frames,
    /// chosen when the text fits under the limits kLimitHeightNormal or kHorizonLimitWidthNormal.
    /// </summary>
    const string _kSpriteNameNormal = "frame_msg_normal";
    const string _kSpriteNameNormalS = "frame_msg_normal_s";
    const string _kSpriteNameOpaNormal = "frame_msg_opa_normal";
    const string _kSpriteNameOpaNormalS = "frame_msg_opa_normal_s";
    const string _kSpriteNameHorNormal = "frame_msg_h_normal";
    const string _kSpriteNameHorNormalS = "frame_msg_h_normal_s";
    const string kSpriteNameOpaImitative = "frame_msg_opa_imitative";
    const string kSpriteNameOpaImitativeS = "frame_msg_opa_imitative_s";
    const string _kSpriteNameOpaBig = "frame_msg_opa_big";
    const string _kSpriteNameTwinL = "frame_msg_twin_l";
    const string _kSpriteNameTwinR = "frame_msg_twin_r";
    const string _kSpriteNameOpaTwinL = "frame_msg_opa_twin_l";
    const string _kSpriteNameOpaTwinR = "frame_msg_opa_twin_r";
    const string _kSpriteNameNotargetTwin = "frame_msg_notarget_twin";
    const string _kSpriteNameOpaNotargetTwin = "frame_msg_opa_notarget_twin";
    const string _kSpriteNameNotarget = "frame_msg_notarget";
    const string _kSpriteNameNotargetS = "frame_msg_notarget_s";
    const string _kSpriteNameOpaNotarget = "frame_msg_opa_notarget";
    const string _kSpriteNameOpaNotargetS = "frame_msg_opa_notarget_s";
    const string _kSpriteNameMind01 = "frame_msg_mind01";
    const string _kSpriteNameMind02 = "frame_msg_mind02";
    const string _kSpriteNameMind03 = "frame_msg_mind03";
    const string _kSpriteNameMind04 = "frame_msg_mind04";
    const string _kSpriteNameMind05 = "frame_msg_mind05";
    const string _kSpriteNameMind06 = "frame_msg_mind06";
    const string _kSpriteNamePhone = "frame_msg_notarget_phone";
    const string _kSpriteNamePhoneS = "frame_msg_notarget_phone_s";
    const string _kSpriteNameOpaMind01 = "frame_msg_opa_mind01";
    const string _kSpriteNameOpaMind05 = "frame_msg_opa_mind05";
    const string _kSpriteNameOpaMind06 = "frame_msg_opa_mind06";
    const string _kSpriteNameSurprise = "frame_msg_surprise";
    const string _kSpriteNameOpaSurprise = "frame_msg_opa_surprise";
    const string _kSpriteNameNarration = "frame_msg_narration";
    const string _kSpriteNameOpaBigNotarget = "frame_msg_opa_big_notarget";
    const string _kSpriteNameOpaPhone = "frame_msg_opa_notarget_phone";
    const string _kSpriteNameOpaPhoneS = "frame_msg_opa_notarget_phone_s";
    const string _kSpriteNameOpaLong = "frame_msg_opa_long";
    const string _kSpriteNameOpaDetectTutorial = "frame_msg_opa_detect_tutorial";
    /// <summary>
    /// This is the measured text height, in label units, at or below which a vertical frame type
    /// uses its small "_s" frame. Those same types also use it as the display label's _minHeight.
    /// </summary>
    const int kLimitHeightNormal = 140;
    /// <summary>
    /// This is the horizontal counterpart: the measured text width at or below which H_NORMAL uses
    /// its small frame. It is also written into the horizontal label's _minHeight.
    /// </summary>
    const int kHorizonLimitWidthNormal = 140;

    /// <summary>
    /// Update reads IsLeftNow from this field to choose the left or right twin frame while a twin
    /// row is active.
    /// </summary>
    [SerializeField]
    csBoubleFollowTarget _followTarget;

    /// <summary>
    /// The bubble is drawn by two renderers that always receive the same frame name, position and Y
    /// scale. Only the UISprite is enabled for NARRATION, and only this UITexture is enabled for
    /// every other type.
    /// </summary>
    [SerializeField]
    UISprite _spriteBouble;
    [SerializeField]
    UITexture _texBouble;
    /// <summary>
    /// This holds the character icon. It is loaded and enabled only for the *_ICON frame types;
    /// every other type clears it and disables it, except TWIN02, NOTARGET_TWIN02_ICON and their
    /// opacity variants, which leave it unchanged.
    /// </summary>
    [SerializeField]
    UITexture _texIcon;

    /// <summary>
    /// This hidden label measures text. setText gives it the cleaned text, and setSpriteImg sizes
    /// it to each type's limits before asking for the text height and printedSize.
    /// </summary>
    [SerializeField]
    csUIVerticalLabel _labelForCheck;
    /// <summary>
    /// This is the horizontal measuring label. Its _maxHeight field holds the width limit, so
    /// getTextWidth measures against a box of that width.
    /// </summary>
    [SerializeField]
    csUIHorizonLabel _labelForCheckHorizon;
    /// <summary>
    /// Both colour updaters are fetched in Awake from the two bubble renderers, and updatePosition
    /// drives their alpha.
    /// </summary>
    csColorUpdater _colorUpdater;
    csColorUpdater _colorUpdaterTex;
    /// <summary>
    /// This is the bubble's resting local position, captured in Awake from the sprite. It is
    /// written to both renderers, so the texture ends up at the sprite's starting position.
    /// </summary>
    Vector3 _originPosition = Vector3.zero;
    /// <summary>
    /// This is the start displacement for the slide-in. The bubble sits at _originPosition +
    /// _offset * val, where val runs from 1 to 0, so it travels from (+5,+5) back to the rest
    /// position.
    /// </summary>
    Vector2 _offset = new Vector2(5, 5);

    /// <summary>
    /// This label shows single-bubble text. Its width, _minHeight, _maxHeight, position and
    /// _offsetDrawPosX are rewritten on every setSpriteImg call for the types that use it.
    /// </summary>
    [SerializeField]
    csUIVerticalLabel _labelNormal;
    /// <summary>
    /// This label shows the text for TWIN01, NOTARGET_TWIN01_ICON and their opacity variants; it is
    /// fixed at 75 wide and 175 tall.
    /// </summary>
    [SerializeField]
    csUIVerticalLabel _labelTwin01;
    /// <summary>
    /// This label shows the text for TWIN02, NOTARGET_TWIN02_ICON and their opacity variants; it is
    /// fixed at 110 wide and 240 tall.
    /// </summary>
    [SerializeField]
    csUIVerticalLabel _labelTwin02;

    /// <summary>
    /// This display label is used by the horizontal types: H_NORMAL, the H_ONLYLABEL family and
    /// TUTO_DETECT.
    /// </summary>
    [SerializeField]
    csUIHorizonLabel _labelHorizonNormal;

    // =================================
    // 変数
    // =================================

    csStory.FrameType _frameType;
    /// <summary>
    /// This stays null until setSpriteImg runs, and Update does nothing before then. It keeps the
    /// last row so Update can read its frame-position flags every frame.
    /// </summary>
    csStory.RowData _currentRow;

    // =================================
    // コンポーネント
    // =================================

    private void Awake()
    {
        // The rest position must be read before setSpriteImg or updatePosition move the sprite;
        // otherwise the slide would settle at an already shifted spot.
        _originPosition = _spriteBouble.transform.localPosition;
        // updatePosition calls updateAlpha on both of these colour updaters on every step of the
        // fade.
        _colorUpdater = _spriteBouble.GetComponent<csColorUpdater>();
        _colorUpdaterTex = _texBouble.GetComponent<csColorUpdater>();
    }

    /// <summary>
    /// Runs every frame to keep the twin frames facing the follow target. Rows with a fixed,
    /// non-relative frame position skip the swap, so they keep the frame setSpriteImg chose.
    /// </summary>
    private void Update()
    {
        if (_currentRow == null)
        {
            return;
        }
        // && binds tighter than ||, so the swap runs when the row has no frame position, or when
        // its position is relative. The null check on the line above keeps the IsRelativePosition
        // read from failing.
        if (_currentRow != null && !_currentRow.IsHaveFramePosition || _currentRow.IsRelativePosition)
        {
            // TWIN02 and OPACITY_TWIN02 also pass this test, but they keep _frameType from the
            // last setSpriteImg call. The NOTARGET_TWIN icon types never reach the swap.
            if (_frameType == csStory.FrameType.TWIN01 || _frameType == csStory.FrameType.TWIN02 ||
                _frameType == csStory.FrameType.OPACITY_TWIN01 || _frameType == csStory.FrameType.OPACITY_TWIN02)
            {
                bool isOpa = _frameType == csStory.FrameType.OPACITY_TWIN01 ||
                    _frameType == csStory.FrameType.OPACITY_TWIN02;
                string sprName = string.Empty;
                // The left-facing frame is used while the follow target reports left, and the
                // right-facing frame otherwise. Each side has a plain version and an "_opa"
                // version.
                if (_followTarget.IsLeftNow)
                {
                    sprName = isOpa ? _kSpriteNameOpaTwinL : _kSpriteNameTwinL;
                }
                else
                {
                    sprName = isOpa ? _kSpriteNameOpaTwinR : _kSpriteNameTwinR;
                }
                // Comparing before assigning means MakePixelPerfect, which resizes the sprite to
                // the image's native size, runs only when the side actually changes, not on every
                // frame.
                if (!_spriteBouble.spriteName.Equals(sprName))
                {
                    _spriteBouble.spriteName = sprName;
                    _spriteBouble.MakePixelPerfect();
                }
                // The texture is reloaded only when its name differs from the wanted frame name.
                // This relies on the loaded texture carrying the frame name, so a steady side
                // costs no load per frame.
                if (!_texBouble.mainTexture.name.Equals(sprName))
                {
                    csAssistFunc.LoadResTexture(_texBouble, "Common/MSGFrame/" + sprName);
                    _texBouble.MakePixelPerfect();
                }
            }
        }
    }

    // =================================
    // 公開メソッド
    // =================================

    /// <summary>カラーコードを取り除いた文字列を返す</summary>
    public static string strSubColorCode(string text)
    {
        // Empty or null input gives null, not an empty string; setText turns a null result back
        // into an empty string before calling Replace on it.
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        text = csAssistFunc.strSubRegex(text, "\\[[0-9A-F]+\\]");
        text = csAssistFunc.strSubRegex(text, "\\[-\\]");
        return text;
    }

    /// <summary>速度コードを取り除いた文字列を返す</summary>
    public static string strSubSpeedCode(string text)
    {
        if (string.IsNullOrEmpty(text))
        {
            return null;
        }
        return csAssistFunc.strSubRegex(text, "@[f:][0-9]+@");
    }

    /// <summary>テキストを登録</summary>
    public void setText(string text, int size)
    {
        _labelForCheck.fontSize = size;
        _labelForCheckHorizon.fontSize = size;
        text = strSubSpeedCode(text);
        // strSubColorCode returns null for empty input, so ?? turns that into an empty string and
        // the Replace calls that follow cannot run on null.
        text = strSubColorCode(text) ?? string.Empty;
        text = text.Replace("@d:@", string.Empty);
        text = text.Replace("@b:@", string.Empty);
        text = text.Replace("@/b:@", string.Empty);
        _labelForCheck.text = text;
        _labelForCheckHorizon.text = text;
    }

    /// <summary>種類を判別して、画像とサイズ設定</summary>
    public void setSpriteImg(csStory.RowData row)
    {
        csStory.FrameType frameType = row.FrameType;
        // These two fields are kept for Update and updatePosition. updatePosition reads
        // _frameType, so it must be set before the first updatePosition call below.
        _currentRow = row;
        _frameType = frameType;
        // Only NARRATION clears this flag. NARRATION sets an explicit 181 by 295 bubble size,
        // which MakePixelPerfect would otherwise overwrite with the image's native size.
        bool isResizeForPixelPerfect = true;

        // These are the vertical defaults. The horizontal types never change them, so those types
        // leave the measuring label at 210 by 500 and use 210 in the draw-offset formula.
        int limitWidth = 210;
        int limitHeight = 500;

        // These are the horizontal defaults. The vertical types never change them, so the
        // horizontal measuring label ends up 500 wide and 100 tall for those rows.
        int horizonLimitWidth = 500;
        int horizonLimitHeight = 100;

        // For every type except the TWIN02 family, updatePosition(1f) places the bubble at the
        // start of its slide and sets its alpha to 0 at once, so the new frame never shows at full
        // alpha before the animation starts.
        if (_frameType != csStory.FrameType.TWIN02 && _frameType != csStory.FrameType.NOTARGET_TWIN02_ICON &&
            _frameType != csStory.FrameType.OPACITY_TWIN02 && _frameType != csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON)
        {
            updatePosition(1f);
        }

        // This value becomes the Y scale of both bubble renderers: 1 draws the frame as is and -1
        // mirrors it vertically. Several cases set it to -1 when row.UImgNo is 100, and
        // OPACITY_LONG_ARROW_DOWN and ONLYLABEL negate it.
        float yOffsetScale = 1;
        // If this stays empty, which happens for the TWIN02 family, the renderers keep their
        // current frame. The value "empty" clears both renderers instead.
        string sprName = string.Empty;

        switch (frameType)
        {
        // The measuring label gets a max height of 250, then the row text is measured. A height of
        // 140 or less picks the "_s" frame with a 110-wide label at (55,70). Anything taller picks
        // the full frame with a 145-wide label at (72,125). For example, a measured height of 120
        // gives the small frame, and 200 gives the large one.
        case csStory.FrameType.NORMAL:
        case csStory.FrameType.OPACITY_NORMAL:
            _labelNormal._minHeight = kLimitHeightNormal;
            _labelNormal._maxHeight = limitHeight = 250;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            // The measuring label's height is raised to the 250 limit before measuring, so the
            // text can flow into the full box when getTextHeight is called.
            _labelForCheck.height = (int)_labelNormal._maxHeight;

            // These frame types show no character icon, so any icon left by an earlier row is
            // cleared and hidden.
            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            if (_labelForCheck.getTextHeight(row.ContentSubCodes) <= kLimitHeightNormal)
            {
                if (frameType == csStory.FrameType.NORMAL)
                {
                    sprName = _kSpriteNameNormalS;
                }
                else if (frameType == csStory.FrameType.OPACITY_NORMAL)
                {
                    sprName = _kSpriteNameOpaNormalS;
                }
                _labelNormal.width = limitWidth = 110;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 55f, 70f);
            }
            else
            {
                if (frameType == csStory.FrameType.NORMAL)
                {
                    sprName = _kSpriteNameNormal;
                }
                else if (frameType == csStory.FrameType.OPACITY_NORMAL)
                {
                    sprName = _kSpriteNameOpaNormal;
                }
                _labelNormal.width = limitWidth = 145;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72f, 125f);
            }
            yOffsetScale = row.UImgNo == 100 ? -1 : 1;
            break;

        // This case uses the same measuring rule as NORMAL, with the same widths. Only the label's
        // X position shifts, to 69 or 89, to fit the imitative frame.
        case csStory.FrameType.OPACITY_IMITATIVE:
            _labelNormal._minHeight = kLimitHeightNormal;
            _labelNormal._maxHeight = limitHeight = 250;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            if (_labelForCheck.getTextHeight(row.ContentSubCodes) <= kLimitHeightNormal)
            {
                sprName = kSpriteNameOpaImitativeS;
                _labelNormal.width = limitWidth = 110;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 69f, 70f);
            }
            else
            {
                sprName = kSpriteNameOpaImitative;
                _labelNormal.width = limitWidth = 145;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 89f, 125f);
            }
            yOffsetScale = row.UImgNo == 100 ? -1 : 1;
            break;

        // This is the horizontal version of the small-or-large choice. The horizontal label's
        // _maxHeight holds a width limit of 230, and the text width is compared with 140. The
        // small frame gets a label 100 tall at (-72.5,50); the large one gets a label 130 tall at
        // (-113,65).
        case csStory.FrameType.H_NORMAL:
            _labelHorizonNormal.spacingY = 0; // 縦横では縦行の行間を取る
            _labelForCheckHorizon.spacingY = 0; // 縦横では縦行の行間を取る
            _labelHorizonNormal.IsAutoFixWidth = true;
            _labelForCheckHorizon.IsAutoFixWidth = true;
            _labelHorizonNormal.alignment = csNGUIHorizonText.Alignment.Left;
            _labelForCheckHorizon.alignment = csNGUIHorizonText.Alignment.Left;

            _labelHorizonNormal._minHeight = kHorizonLimitWidthNormal;
            _labelHorizonNormal._maxHeight = horizonLimitWidth = 230;
            _labelForCheckHorizon._maxHeight = _labelHorizonNormal._maxHeight;

            // The measuring label's width is set to the 230 limit before getTextWidth runs, so the
            // measurement wraps at the same width as the display label.
            _labelForCheckHorizon.width = (int)_labelHorizonNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            if (_labelForCheckHorizon.getTextWidth(row.ContentSubCodes) <= kHorizonLimitWidthNormal)
            {
                if (frameType == csStory.FrameType.H_NORMAL)
                {
                    sprName = _kSpriteNameHorNormalS;
                }
                _labelHorizonNormal.height = horizonLimitHeight = 100;

                csAssistFunc.LocalTransformSetXAndY(_labelHorizonNormal.transform, -72.5f, 50f);
            }
            else
            {
                if (frameType == csStory.FrameType.H_NORMAL)
                {
                    sprName = _kSpriteNameHorNormal;
                }
                _labelHorizonNormal.height = horizonLimitHeight = 130;

                csAssistFunc.LocalTransformSetXAndY(_labelHorizonNormal.transform, -131f + 18, 65f);
            }
            yOffsetScale = row.UImgNo == 100 ? -1 : 1;
            break;

        // There is no measuring here: the frame is always the big one, with the label 145 wide and
        // its max height 280. _minHeight is not written, so it keeps whatever value an earlier row
        // set.
        case csStory.FrameType.OPACITY_BIG:
            _labelNormal.width = limitWidth = 145;
            _labelNormal._maxHeight = limitHeight = 280;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            sprName = _kSpriteNameOpaBig;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 70f, 135f);
            yOffsetScale = row.UImgNo == 100 ? -1 : 1;
            break;

        // The label is fixed at 75 by 175 at (112,183), and the frame ends up as the notarget twin
        // image. For rows that meet Update's condition, Update then replaces that frame with the
        // left or right twin image.
        case csStory.FrameType.TWIN01:
        case csStory.FrameType.OPACITY_TWIN01:

            sprName = _kSpriteNameTwinR;
            _labelTwin01._minHeight = 175;
            _labelTwin01._maxHeight = limitHeight = 175;
            _labelTwin01.width = limitWidth = 75;
            _labelForCheck._maxHeight = _labelTwin01._maxHeight;

            _labelForCheck.height = (int)_labelTwin01._maxHeight;

            csAssistFunc.LocalTransformSetXAndY(_labelTwin01.transform, 112f, 183f);

            if (frameType == csStory.FrameType.TWIN01)
            {
                sprName = _kSpriteNameNotargetTwin;
            }
            else if (frameType == csStory.FrameType.OPACITY_TWIN01)
            {
                sprName = _kSpriteNameOpaNotargetTwin;
            }

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            break;

        // Only the second twin label is laid out here. sprName stays empty, so the bubble frame,
        // the icon, the position and the alpha are all left as the previous call set them.
        case csStory.FrameType.TWIN02:
        case csStory.FrameType.OPACITY_TWIN02:
            _labelTwin02._minHeight = 240;
            _labelTwin02._maxHeight = limitHeight = 240;
            _labelTwin02.width = limitWidth = 110;
            _labelForCheck._maxHeight = _labelTwin02._maxHeight;

            _labelForCheck.height = (int)_labelTwin02._maxHeight;

            csAssistFunc.LocalTransformSetXAndY(_labelTwin02.transform, 30f, 50f);
            break;

        // This case uses the same measuring rule as NORMAL. The icon position is also set for each
        // frame size, although the icon stays hidden for these types.
        case csStory.FrameType.NOTARGET:
        case csStory.FrameType.OPACITY_NOTARGET:
            _labelNormal._minHeight = kLimitHeightNormal;
            _labelNormal._maxHeight = limitHeight = 250;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            if (_labelForCheck.getTextHeight(row.ContentSubCodes) <= kLimitHeightNormal)
            {
                if (frameType == csStory.FrameType.NOTARGET)
                {
                    sprName = _kSpriteNameNotargetS;
                }
                else if (frameType == csStory.FrameType.OPACITY_NOTARGET)
                {
                    sprName = _kSpriteNameOpaNotargetS;
                }

                _labelNormal.width = limitWidth = 110;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 55f, 70f);
                // The small frame puts the icon at (55,110), and the large frame at (60,170).
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 55f, 110f);

            }
            else
            {
                if (frameType == csStory.FrameType.NOTARGET)
                {
                    sprName = _kSpriteNameNotarget;
                }
                else if (frameType == csStory.FrameType.OPACITY_NOTARGET)
                {
                    sprName = _kSpriteNameOpaNotarget;
                }
                _labelNormal.width = limitWidth = 145;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 125f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 60f, 170f);
            }
            break;

        // The phone frames allow up to 285 of height, but they still switch to the small frame
        // when the text measures 140 or less.
        case csStory.FrameType.OPACITY_PHONE:
        case csStory.FrameType.PHONE:
            _labelNormal._minHeight = kLimitHeightNormal;
            _labelNormal._maxHeight = limitHeight = 285;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            if (_labelForCheck.getTextHeight(row.ContentSubCodes) <= kLimitHeightNormal)
            {
                if (frameType == csStory.FrameType.OPACITY_PHONE)
                {
                    sprName = _kSpriteNameOpaPhoneS;
                }
                else if (frameType == csStory.FrameType.PHONE)
                {
                    sprName = _kSpriteNamePhoneS;
                }

                _labelNormal.width = limitWidth = 110;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 54, 65f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 62f, 115f);
            }
            else
            {
                if (frameType == csStory.FrameType.OPACITY_PHONE)
                {
                    sprName = _kSpriteNameOpaPhone;
                }
                else if (frameType == csStory.FrameType.PHONE)
                {
                    sprName = _kSpriteNamePhone;
                }
                _labelNormal.width = limitWidth = 145;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 136f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 89f, 167f);

            }
            break;

        // Like PHONE, but it shows the character's icon. The file name pads UCharNo to two digits,
        // so UCharNo 7 loads "CharIcon/frame_icon_07.zmg" from the documents path.
        case csStory.FrameType.OPACITY_PHONE_ICON:
        case csStory.FrameType.PHONE_ICON:
            _labelNormal._minHeight = kLimitHeightNormal;
            _labelNormal._maxHeight = limitHeight = 285;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;
            {
                string imgName = "frame_icon_" + row.UCharNo.ToString("00");
                string path = ResourcesLoadFromLocal.pathForDocumentsFile("CharIcon/" + imgName + ".zmg");
                _texIcon.mainTexture = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
                _texIcon.enabled = true;
            }
            if (_labelForCheck.getTextHeight(row.ContentSubCodes) <= kLimitHeightNormal)
            {
                if (frameType == csStory.FrameType.OPACITY_PHONE_ICON)
                {
                    sprName = _kSpriteNameOpaPhoneS;
                }
                else if (frameType == csStory.FrameType.PHONE_ICON)
                {
                    sprName = _kSpriteNamePhoneS;
                }

                _labelNormal.width = limitWidth = 110;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 54, 65f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 62f, 115f);
            }
            else
            {
                if (frameType == csStory.FrameType.OPACITY_PHONE_ICON)
                {
                    sprName = _kSpriteNameOpaPhone;
                }
                else if (frameType == csStory.FrameType.PHONE_ICON)
                {
                    sprName = _kSpriteNamePhone;
                }
                _labelNormal.width = limitWidth = 145;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 136f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 89f, 167f);

            }
            break;

        // Fixed big frame with no measuring: the label is 145 wide with a max height of 280. The
        // icon is placed at (60,170) but stays disabled.
        case csStory.FrameType.OPACITY_BIG_NOTARGET:
            _labelNormal._maxHeight = limitHeight = 280;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            sprName = _kSpriteNameOpaBigNotarget;
            _labelNormal.width = limitWidth = 145;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 135f);
            csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 60f, 170f);

            break;

        // This case uses the TWIN01 layout and the notarget twin frame, and adds the character
        // icon at (125,235). Update does not swap frames for these two types.
        case csStory.FrameType.NOTARGET_TWIN01_ICON:
        case csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON:
            {
                _labelTwin01._minHeight = 175;
                _labelTwin01._maxHeight = limitHeight = 175;
                _labelTwin01.width = limitWidth = 75;
                _labelForCheck._maxHeight = _labelTwin01._maxHeight;

                _labelForCheck.height = (int)_labelTwin01._maxHeight;

                csAssistFunc.LocalTransformSetXAndY(_labelTwin01.transform, 112f, 183f);

                if (frameType == csStory.FrameType.NOTARGET_TWIN01_ICON)
                {
                    sprName = _kSpriteNameNotargetTwin;
                }
                else if (frameType == csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON)
                {
                    sprName = _kSpriteNameOpaNotargetTwin;
                }
                {
                    string imgName = "frame_icon_" + row.UCharNo.ToString("00");
                    string path = ResourcesLoadFromLocal.pathForDocumentsFile("CharIcon/" + imgName + ".zmg");
                    _texIcon.mainTexture = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
                    csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 125f, 235f);
                    _texIcon.enabled = true;
                }
            }
            break;

        // Only the second twin label is laid out. As with TWIN02, the frame, the icon, the
        // position and the alpha are left unchanged.
        case csStory.FrameType.NOTARGET_TWIN02_ICON:
        case csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON:
            {
                _labelTwin02._minHeight = 240;
                _labelTwin02._maxHeight = limitHeight = 240;
                _labelTwin02.width = limitWidth = 110;
                _labelForCheck._maxHeight = _labelTwin02._maxHeight;

                _labelForCheck.height = (int)_labelTwin02._maxHeight;

                csAssistFunc.LocalTransformSetXAndY(_labelTwin02.transform, 30f, 50f);
            }
            break;

        // The MIND types set _minHeight and _maxHeight to the same value, so the label height is
        // fixed and there is no small-frame choice.
        case csStory.FrameType.MIND1:
            sprName = _kSpriteNameMind01;
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 250;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72f, 130f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        case csStory.FrameType.MIND2:
            sprName = _kSpriteNameMind02;
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 250;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72f, 130f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        case csStory.FrameType.MIND3:
            sprName = _kSpriteNameMind03;
            // MIND3 is taller than the other MIND types, at 285, and its label sits further right,
            // at x 90.
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 285;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 90f, 130f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        case csStory.FrameType.MIND4:
            sprName = _kSpriteNameMind04;
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 250;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72f, 130f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        // These four types share one layout. The inner switch only picks each type's frame name.
        case csStory.FrameType.MIND5:
        case csStory.FrameType.OPACITY_MIND5:
        case csStory.FrameType.MIND6:
        case csStory.FrameType.OPACITY_MIND6:
            switch (frameType)
            {
            case csStory.FrameType.MIND5:
                sprName = _kSpriteNameMind05;
                break;
            case csStory.FrameType.MIND6:
                sprName = _kSpriteNameMind06;
                break;
            case csStory.FrameType.OPACITY_MIND5:
                sprName = _kSpriteNameOpaMind05;
                break;
            case csStory.FrameType.OPACITY_MIND6:
                sprName = _kSpriteNameOpaMind06;
                break;
            }
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 250;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72f, 130f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            break;

        // Both opacity types share the opa mind01 frame and MIND3's larger 285 layout.
        case csStory.FrameType.OPACITY_MIND1:
        case csStory.FrameType.OPACITY_MIND2:
            sprName = _kSpriteNameOpaMind01;

            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 285;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 90f, 130f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        case csStory.FrameType.SURPRISE:
        case csStory.FrameType.OPACITY_SURPRISE:
            if (frameType == csStory.FrameType.SURPRISE)
            {
                sprName = _kSpriteNameSurprise;
            }
            else if (frameType == csStory.FrameType.OPACITY_SURPRISE)
            {
                sprName = _kSpriteNameOpaSurprise;
            }
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 250;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 70f, 135f);

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        // This is the only type drawn by the UISprite. It gets a fixed 181 by 295 bubble on both
        // renderers, which is kept by skipping MakePixelPerfect.
        case csStory.FrameType.NARRATION:
            isResizeForPixelPerfect = false;
            sprName = _kSpriteNameNarration;
            _labelNormal._minHeight = _labelNormal._maxHeight = limitHeight = 250;
            _labelNormal.width = limitWidth = 145;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;
            _labelForCheck.height = (int)_labelNormal._maxHeight;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 120f);

            _texBouble.width = _spriteBouble.width = 181;
            _texBouble.height = _spriteBouble.height = 295;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;
            break;

        // The same as NOTARGET, but the character icon is loaded and shown, placed for the small
        // or the large frame.
        case csStory.FrameType.NOTARGET_ICON:
        case csStory.FrameType.OPACITY_NOTARGET_ICON:
            _labelNormal._minHeight = kLimitHeightNormal;
            _labelNormal._maxHeight = limitHeight = 250;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            {
                string imgName = "frame_icon_" + row.UCharNo.ToString("00");
                string path = ResourcesLoadFromLocal.pathForDocumentsFile("CharIcon/" + imgName + ".zmg");
                _texIcon.mainTexture = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
                _texIcon.enabled = true;
            }
            if (_labelForCheck.getTextHeight(row.ContentSubCodes) <= kLimitHeightNormal)
            {
                if (frameType == csStory.FrameType.NOTARGET_ICON)
                {
                    sprName = _kSpriteNameNotargetS;
                }
                else if (frameType == csStory.FrameType.OPACITY_NOTARGET_ICON)
                {
                    sprName = _kSpriteNameOpaNotargetS;
                }

                _labelNormal.width = limitWidth = 110;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 55f, 70f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 55f, 110f);

            }
            else
            {
                if (frameType == csStory.FrameType.NOTARGET_ICON)
                {
                    sprName = _kSpriteNameNotarget;
                }
                else if (frameType == csStory.FrameType.OPACITY_NOTARGET_ICON)
                {
                    sprName = _kSpriteNameOpaNotarget;
                }
                _labelNormal.width = limitWidth = 145;

                csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 125f);
                csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 60f, 170f);
            }
            break;

        // The same as OPACITY_BIG_NOTARGET, but the icon is loaded and shown, and sits slightly
        // lower, at y 180.
        case csStory.FrameType.OPACITY_BIG_NOTARGET_ICON:
            _labelNormal._maxHeight = limitHeight = 280;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;

            {
                string imgName = "frame_icon_" + row.UCharNo.ToString("00");
                string path = ResourcesLoadFromLocal.pathForDocumentsFile("CharIcon/" + imgName + ".zmg");
                _texIcon.mainTexture = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
                _texIcon.enabled = true;
            }

            sprName = _kSpriteNameOpaBigNotarget;
            _labelNormal.width = limitWidth = 145;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 72.5f, 135f);
            csAssistFunc.LocalTransformSetXAndY(_texIcon.transform, 60f, 180f);

            break;

        // A long frame with a 150-wide label and a max height of 285, drawn upright.
        case csStory.FrameType.OPACITY_LONG_ARROW_UP:
            _labelNormal._maxHeight = limitHeight = 285;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;
            _labelNormal.width = limitWidth = 150;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 75, 140f);

            sprName = _kSpriteNameOpaLong;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            break;

        // The same layout and frame as the up arrow. Negating yOffsetScale from 1 to -1 mirrors
        // the frame vertically.
        case csStory.FrameType.OPACITY_LONG_ARROW_DOWN:
            _labelNormal._maxHeight = limitHeight = 285;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;
            _labelNormal.width = limitWidth = 150;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 75, 140f);

            sprName = _kSpriteNameOpaLong;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            yOffsetScale *= -1;
            break;

        #region SSCRIPT_COMMANDS
        // Text-only layout: a 1000 by 600 label area, with the "empty" frame name that clears both
        // bubble renderers.
        case csStory.FrameType.ONLYLABEL:
            _labelNormal._maxHeight = limitHeight = 600;
            _labelForCheck._maxHeight = _labelNormal._maxHeight;

            _labelForCheck.height = (int)_labelNormal._maxHeight;
            _labelNormal.width = limitWidth = 1000;
            csAssistFunc.LocalTransformSetXAndY(_labelNormal.transform, 500, 0f);

            sprName = "empty";

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            yOffsetScale *= -1;
            break;

        // Horizontal text-only layout with left alignment and automatic width fitting, inside a
        // 1000 by 600 area, and no frame.
        case csStory.FrameType.H_ONLYLABEL:
            _labelHorizonNormal.spacingY = 0;
            _labelForCheckHorizon.spacingY = 0;
            _labelHorizonNormal.IsAutoFixWidth = true;
            _labelForCheckHorizon.IsAutoFixWidth = true;
            _labelHorizonNormal.alignment = csNGUIHorizonText.Alignment.Left;
            _labelForCheckHorizon.alignment = csNGUIHorizonText.Alignment.Left;

            _labelHorizonNormal._minHeight = kHorizonLimitWidthNormal;
            _labelHorizonNormal._maxHeight = horizonLimitWidth = 1000;
            _labelForCheckHorizon._maxHeight = _labelHorizonNormal._maxHeight;

            _labelForCheckHorizon.width = (int)_labelHorizonNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            sprName = "empty";
            _labelHorizonNormal.height = horizonLimitHeight = 600;

            csAssistFunc.LocalTransformSetXAndY(_labelHorizonNormal.transform, -500f, 0f);
            break;

        // Like H_ONLYLABEL, but the text is centred, automatic width fitting is off, and the
        // display label is also set to the full 1000 width so that centring uses the whole area.
        case csStory.FrameType.H_ONLYLABEL_CENTER:
            _labelHorizonNormal.spacingY = 0;
            _labelForCheckHorizon.spacingY = 0;
            _labelHorizonNormal.IsAutoFixWidth = false;
            _labelForCheckHorizon.IsAutoFixWidth = false;
            _labelHorizonNormal.alignment = csNGUIHorizonText.Alignment.Center;
            _labelForCheckHorizon.alignment = csNGUIHorizonText.Alignment.Center;

            _labelHorizonNormal._minHeight = kHorizonLimitWidthNormal;
            _labelHorizonNormal._maxHeight = horizonLimitWidth = 1000;
            _labelForCheckHorizon._maxHeight = _labelHorizonNormal._maxHeight;

            _labelForCheckHorizon.width = (int)_labelHorizonNormal._maxHeight;
            _labelHorizonNormal.width = (int)_labelHorizonNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            sprName = "empty";
            _labelHorizonNormal.height = horizonLimitHeight = 600;

            csAssistFunc.LocalTransformSetXAndY(_labelHorizonNormal.transform, -500f, 0f);
            break;

        // The same as H_ONLYLABEL_CENTER, except that both horizontal labels use a line spacing of
        // 20 instead of 0.
        case csStory.FrameType.H_ONLYLABEL_CENTER_LEFT:
            _labelHorizonNormal.spacingY = 20; // 縦横では縦行の行間を取る
            _labelForCheckHorizon.spacingY = 20; // 縦横では縦行の行間を取る
            _labelHorizonNormal.IsAutoFixWidth = false;
            _labelForCheckHorizon.IsAutoFixWidth = false;
            _labelHorizonNormal.alignment = csNGUIHorizonText.Alignment.Center;
            _labelForCheckHorizon.alignment = csNGUIHorizonText.Alignment.Center;

            _labelHorizonNormal._minHeight = kHorizonLimitWidthNormal;
            _labelHorizonNormal._maxHeight = horizonLimitWidth = 1000;
            _labelForCheckHorizon._maxHeight = _labelHorizonNormal._maxHeight;

            _labelForCheckHorizon.width = (int)_labelHorizonNormal._maxHeight;
            _labelHorizonNormal.width = (int)_labelHorizonNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            sprName = "empty";
            _labelHorizonNormal.height = horizonLimitHeight = 600;

            csAssistFunc.LocalTransformSetXAndY(_labelHorizonNormal.transform, -500f, 0f);
            break;
        #endregion

        #region 画面重ね書き用
        // Horizontal layout for the detection tutorial frame. The width limit is 265, the label is
        // 150 tall and placed at (-132,64.5), and the same UImgNo rule decides the flip.
        case csStory.FrameType.TUTO_DETECT:
            _labelHorizonNormal.spacingY = 0; // 縦横では縦行の行間を取る
            _labelForCheckHorizon.spacingY = 0; // 縦横では縦行の行間を取る
            _labelHorizonNormal.IsAutoFixWidth = true;
            _labelForCheckHorizon.IsAutoFixWidth = true;
            _labelHorizonNormal.alignment = csNGUIHorizonText.Alignment.Left;
            _labelForCheckHorizon.alignment = csNGUIHorizonText.Alignment.Left;

            _labelHorizonNormal._minHeight = 140;
            _labelHorizonNormal._maxHeight = horizonLimitWidth = 265;
            _labelForCheckHorizon._maxHeight = _labelHorizonNormal._maxHeight;

            _labelForCheckHorizon.width = (int)_labelHorizonNormal._maxHeight;

            _texIcon.mainTexture = null;
            _texIcon.enabled = false;

            sprName = _kSpriteNameOpaDetectTutorial;
            _labelHorizonNormal.height = horizonLimitHeight = 150;

            csAssistFunc.LocalTransformSetXAndY(_labelHorizonNormal.transform, -132f, 65f - 0.5f);

            yOffsetScale = row.UImgNo == 100 ? -1 : 1;
            break;
        #endregion
        }

        // "empty" clears both renderers. An empty string skips this block and keeps the current
        // frame. Any other name goes to both the sprite and the texture.
        if (sprName.Equals("empty"))
        {
            _spriteBouble.spriteName = null;
            _texBouble.mainTexture = null;
        }
        else if (!string.IsNullOrEmpty(sprName))
        {
            _spriteBouble.spriteName = sprName;
            csAssistFunc.LoadResTexture(_texBouble, "Common/MSGFrame/" + sprName);
        }

        // MakePixelPerfect sizes both renderers to their image's native pixel size. This runs for
        // every type except NARRATION.
        if (isResizeForPixelPerfect)
        {
            _spriteBouble.MakePixelPerfect();
            _texBouble.MakePixelPerfect();
        }

        // Exactly one renderer is enabled: the sprite for NARRATION and the texture for every
        // other type. updatePosition then toggles that same renderer by alpha.
        bool isNarrationType = _frameType == csStory.FrameType.NARRATION ? true : false;
        _spriteBouble.enabled = isNarrationType;
        _texBouble.enabled = !isNarrationType;

        // The measuring labels take their final limits, from the case or from the defaults, so
        // that printedSize below reflects the layout that will be shown.
        _labelForCheck.width = limitWidth;
        _labelForCheck.height = limitHeight;
        _labelForCheckHorizon.height = horizonLimitHeight;
        _labelForCheckHorizon.width = horizonLimitWidth;

        // Each text label gets -Lerp(limitWidth + size.x, 0, 0.5), which is -(limitWidth + size.x)
        // / 2. For example, a limit of 145 and a printed width of 60 give an offset of -102.5.
        Vector2 size = _labelForCheck.printedSize;
        switch (_frameType)
        {
        case csStory.FrameType.NOTARGET_TWIN01_ICON:
        case csStory.FrameType.OPACITY_NOTARGET_TWIN01_ICON:
            _labelTwin01._offsetDrawPosX = -Mathf.Lerp(limitWidth + size.x, 0, 0.5f);
            break;

        case csStory.FrameType.NOTARGET_TWIN02_ICON:
        case csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON:
            _labelTwin02._offsetDrawPosX = -Mathf.Lerp(limitWidth + size.x, 0, 0.5f);
            break;

        case csStory.FrameType.TWIN01:
        case csStory.FrameType.OPACITY_TWIN01:
            _labelTwin01._offsetDrawPosX = -Mathf.Lerp(limitWidth + size.x, 0, 0.5f);
            break;

        case csStory.FrameType.TWIN02:
        case csStory.FrameType.OPACITY_TWIN02:
            _labelTwin02._offsetDrawPosX = -Mathf.Lerp(limitWidth + size.x, 0, 0.5f);
            break;

        // All single-label types land here, including the horizontal and label-only ones. Those
        // write _labelNormal's offset, using limitWidth's default of 210 for the horizontal types.
        default:
            _labelNormal._offsetDrawPosX = -Mathf.Lerp(limitWidth + size.x, 0, 0.5f);
            break;
        }

        // yOffsetScale, either 1 or -1, is passed to both renderers so that they flip together.
        csAssistFunc.ScaleformSetY(_spriteBouble.transform, yOffsetScale);
        csAssistFunc.ScaleformSetY(_texBouble.transform, yOffsetScale);

		// The TWIN02 family again skips repositioning and the animation. Every other type starts
		// at rest position + offset and then slides.
		if (_frameType != csStory.FrameType.TWIN02 && _frameType != csStory.FrameType.NOTARGET_TWIN02_ICON &&
            _frameType != csStory.FrameType.OPACITY_TWIN02 && _frameType != csStory.FrameType.OPACITY_NOTARGET_TWIN02_ICON)
        {
            csAssistFunc.LocalTransformSetXAndY(_spriteBouble.transform, _originPosition.x + _offset.x, _originPosition.y + _offset.y);
            csAssistFunc.LocalTransformSetXAndY(_texBouble.transform, _originPosition.x + _offset.x, _originPosition.y + _offset.y);

            // StartCoroutine cannot start a coroutine on an inactive GameObject. In that case the
            // bubble stays at its start position with alpha 0 from the earlier updatePosition(1f)
            // call.
            if (gameObject.activeSelf)
            {
                StartCoroutine(updatePositionAndAlpha());
            }
        }
    }

    /// <summary>
    /// Drives the slide-in and fade-in. val drops by 4 per second, so the animation lasts about
    /// 0.25 s; at 60 fps that is roughly 15 frames of about 0.067 each. The last loop step can
    /// leave val below zero.
    /// </summary>
    IEnumerator updatePositionAndAlpha()
    {
        float val = 1f;
        do
        {
            val -= 4.0f * Time.deltaTime;
            updatePosition(val);
            yield return null;
        } while (val > 0f);

        // Resets val to exactly 0 so that the final frame lands on the rest position at alpha 1. A
        // negative val would push the bubble past the origin and set the alpha above 1.
        val = 0;
        updatePosition(val);
    }

    /// <summary>
    /// Places both renderers at origin + offset * val, keeping the original z, and sets alpha to 1
    /// - val. For example, val 1 gives (+5,+5) at alpha 0, and val 0.5 gives (+2.5,+2.5) at alpha
    /// 0.5.
    /// </summary>
    void updatePosition(float val)
    {
        Vector3 position = new Vector3(
            _originPosition.x + _offset.x * val,
            _originPosition.y + _offset.y * val,
            _originPosition.z);
        _spriteBouble.transform.localPosition = position;
        _texBouble.transform.localPosition = position;

        float characterAlpha = 1f - val;
        _colorUpdater.updateAlpha(characterAlpha);
        _colorUpdaterTex.updateAlpha(characterAlpha);

        // The renderer that is visible for this type is disabled while its alpha is 0 and
        // re-enabled as soon as the alpha rises above 0. The other renderer is left as
        // setSpriteImg set it.
        bool isNarrationType = _frameType == csStory.FrameType.NARRATION ? true : false;
        if (isNarrationType)
        {
            _spriteBouble.enabled = characterAlpha > 0f;
        }
        else
        {
            _texBouble.enabled = characterAlpha > 0f;
        }
    }
}
