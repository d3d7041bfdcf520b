/*
 * Builds one story introduction entry. It chooses a left or right prefab depending on which
 * character number is set, sizes the text and background to fit the content, and loads the
 * character icon and name. createInstanceFromPrefab picks the prefab and calls Init, which does
 * all the layout.
 */
using UnityEngine;

public class csStoryIntroductionItem : MonoBehaviour
{
    #region variable
    [SerializeField]
    private UISprite _spriteContentBG;
    [SerializeField]
    private UILabel _labelContent;
    [SerializeField]
    private UILabel _labelName;
    [SerializeField]
    private GameObject _objContent;
    [SerializeField]
    private UITexture _texIcon;

    private csStoryIntroductionInfo _introductionInfo;

    #endregion

    #region public

    public static csStoryIntroductionItem createInstanceFromPrefab(csStoryIntroductionInfo info)
    {
        csStoryIntroductionItem introductionItem = null;

        // Only UCharNo set gives the left prefab, and only UCharNo2 set gives the right one. When
        // both or neither are set, no prefab is loaded and null is returned.
        if (info.UCharNo != 0 && info.UCharNo2 == 0)
        {
            introductionItem = csAssistFunc.LoadTargetProjectPrefab<csStoryIntroductionItem>(C.MAINROOT(), "Common", "StoryIntroductionItemLeft");
            introductionItem.Init(info);
        }
        else if (info.UCharNo == 0 && info.UCharNo2 != 0)
        {
            introductionItem = csAssistFunc.LoadTargetProjectPrefab<csStoryIntroductionItem>(C.MAINROOT(), "Common", "StoryIntroductionItemRight");
            introductionItem.Init(info);
        }

        return introductionItem;
    }
    #endregion

    void Start()
    {
    }

    public void Init(csStoryIntroductionInfo info)
    {
        // The label's designed size is captured before the text changes and serves as the baseline
        // for all later growth.
        int dataWidth = _labelContent.width;
        int dataHeight = _labelContent.height;

        // data setting
        _introductionInfo = info;
        string content = _introductionInfo.Content;
        // The [000000] prefix is an NGUI colour tag. The USERNAME1 and USERNAME2 markers become
        // the player's last name and first name.
        content = "[000000]" + content;
        content = content.Replace("USERNAME1", C.GM().GameInfo.UserInfo.LastName);
        content = content.Replace("USERNAME2", C.GM().GameInfo.UserInfo.FirstName);

        _labelContent.text = content;
        _labelContent.MakePixelPerfect();
        _labelContent.UpdateNGUIText();
        // UpdateNGUIText loads this label's settings into NGUIText, so CalculatePrintedSize
        // measures the text as this label would print it.
        Vector2 contentSize = NGUIText.CalculatePrintedSize(content);
        // Only growth is handled; text shorter than the designed height leaves all heights
        // unchanged.
        int deltaHeight = (int)contentSize.y - dataHeight;

        if (deltaHeight > 0)
        {
            UIWidget parentWidget = gameObject.GetComponent<UIWidget>();
            int parentHeight = parentWidget.height;
            int curBgHeight = _spriteContentBG.height;
            // Example: designed height 40 and printed height 70 give deltaHeight 30. With parent
            // 200 and background 150, dataDeltaHeight is 50. The background becomes 180, so
            // afterDeltaHeight is 20 and newDeltaHeight is 30. The parent becomes 230 and
            // _objContent moves down 15.
            int dataDeltaHeight = parentHeight - curBgHeight;
            _spriteContentBG.height += deltaHeight;
            int afterDeltaHeight = parentHeight - _spriteContentBG.height;
            int newDeltaHeight = 0;

            if (afterDeltaHeight < dataDeltaHeight)
            {
                newDeltaHeight = dataDeltaHeight - afterDeltaHeight;
                parentWidget.height = parentHeight + newDeltaHeight;

            }
            if (newDeltaHeight > 0)
            {
                csAssistFunc.LocalTransformSetY(_objContent.transform, _objContent.transform.localPosition.y - newDeltaHeight * 0.5f);
            }
        }

        // plusWidth keeps the original padding between label and background. The label is set to
        // its printed width plus 3, and the background follows it.
        int plusWidth = _spriteContentBG.width - dataWidth;
        _labelContent.width = (int)contentSize.x + 3;
        _spriteContentBG.width = _labelContent.width + plusWidth;

        int charNo = 0;
        if (info.UCharNo != 0 && info.UCharNo2 == 0)
        {
            charNo = info.UCharNo;
        }
        else if (info.UCharNo == 0 && info.UCharNo2 != 0)
        {
            charNo = info.UCharNo2;

            // Right-side entries move the narrowed label right by the width it lost. For example,
            // a designed width of 300 and a new width of 200 move it 100.
            int width = dataWidth - _labelContent.width;

            csAssistFunc.LocalTransformSetX(_labelContent.transform, _labelContent.transform.localPosition.x + width);
        }

        // icon setting 
        string iconName = C.GM().StrMgr.CharInfo.getFileName(charNo.ToString());
        // The icon path is built from the file name that CharInfo returns for the selected
        // character number.
        _texIcon.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("CharIcon/img_line_icon_" + iconName);

        string charNoStr = charNo.ToString();
        if(string.IsNullOrEmpty(charNoStr) || charNo <=0 )
        {
            // none
            if (charNo == 100)
            {
                charNoStr = ((int)100).ToString();
            }
        }
        string charName = C.GM().StrMgr.CharInfo.getName(charNoStr);
        _labelName.text = charName;
    }
}
