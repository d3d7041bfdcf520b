/*
 * A story line entry that shows a speech bubble. Init sets the label's font size, measures the
 * printed content, adds 6 to the width and caps it at 460. It then sets the label size, prefixes
 * the black color tag, measures again and derives the row height. Start picks the bubble sprite
 * and pivot for the speaker's side, sizes the bubble around the label and places it beside the
 * talk icon. On the right side only, it also places the read mark to the left of the bubble.
 */
using UnityEngine;

public class csStoryLineItemLabel : csStoryLineItem 
{
	[SerializeField] GameObject _objectTalk;
	[SerializeField] UISprite _talkSpriteBG;
	[SerializeField] csUIHorizonLabel _talkLabelMessage;
	[SerializeField] Color _talkColorLabelLeft = Color.gray;
	[SerializeField] Color _talkColorLabelRight = Color.white;
	
	private static int kVALUE_LABEL_MAX_WIDTH = 460;
	private static int kVALUE_MARGIN = 30;
	private static int kVALUE_ICON_BG_MARGIN = 20;
	private static int kVALUE_BG_MARGIN = 76;
	private static int kVALUE_BG_H_SIZE = 66;
	private static int kVALUE_BG_H_MARGIN = 42;
	private static int kVALUE_BG_POS_TALK_Y = 18;
	private static int kVALUE_BG_POS_TALK_LEFT_X = 44;
	private static int kVALUE_BG_POS_TALK_RIGHT_X = -44;
	private static int kVALUE_LABEL_WIDTH_MARGIN = 6;
	
	/// <summary>
	/// The color tag is added only to the displayed text. The measured string never contains it.
	/// </summary>
	private static string kVALUE_DEFAULT_MESSAGE_COLOR = "[000000]";
	
	private static string kSPRITENAME_BG_LEFT_X = "img_message_white";
	private static string kSPRITENAME_BG_RIGHT_X = "img_message_green";

	public static csStoryLineItemLabel createInstanceFromPrefab(
		csStory.RowData rowData,
		csStoryDataManager dataManager,
		csStoryLineInitializeInfo initializeInfo)
	{
		csStoryLineItemLabel item = csAssistFunc.LoadTargetProjectPrefab<csStoryLineItemLabel>(C.MAINROOT(), "Story", "StoryLineItemLabel");
		item.Init(rowData, dataManager, initializeInfo);
		return item;
	}
	
	protected override void Start ()
	{
		base.Start();
		
		_objectTalk.SetActive(true);
		
		if (!_isRight)
		{
			_talkLabelMessage.transform.localPosition = new Vector3(kVALUE_BG_POS_TALK_LEFT_X, kVALUE_BG_POS_TALK_Y, 0f);
			_talkSpriteBG.spriteName = kSPRITENAME_BG_LEFT_X;
			_talkSpriteBG.pivot = UIWidget.Pivot.BottomLeft;
			// The bubble is 76 wider and 42 taller than the label.
			_talkSpriteBG.width = _talkLabelMessage.width + kVALUE_BG_MARGIN;
			_talkSpriteBG.height = _talkLabelMessage.height + kVALUE_BG_H_MARGIN;
			// The bubble starts 20 past the icon's right edge and is vertically centered on the
			// icon for a 66-high bubble. For example, an icon at x 0 that is 80x80 gives localX 60
			// and localY 40 - 33 = 7.
			float localX = _textureTalkIcon.transform.localPosition.x + _textureTalkIcon.width * 0.5f + kVALUE_ICON_BG_MARGIN;
			float localY = _textureTalkIcon.height * 0.5f - kVALUE_BG_H_SIZE * 0.5f;
			_talkSpriteBG.transform.localPosition = new Vector3(localX, localY, 0f);
			
			_nameLabel.gameObject.SetActive(true);
			_textureTalkIcon.gameObject.SetActive(true);
		}
		else
		{
			// The position is set while the pivot is BottomRight, and the label ends with a
			// BottomLeft pivot.
			_talkLabelMessage.pivot = UIWidget.Pivot.BottomRight;
			_talkLabelMessage.transform.localPosition = new Vector3(kVALUE_BG_POS_TALK_RIGHT_X, kVALUE_BG_POS_TALK_Y, 0f);
			_talkLabelMessage.pivot = UIWidget.Pivot.BottomLeft;
			_talkSpriteBG.spriteName = kSPRITENAME_BG_RIGHT_X;
			_talkSpriteBG.pivot = UIWidget.Pivot.BottomRight;
			_talkSpriteBG.width = _talkLabelMessage.width + kVALUE_BG_MARGIN;
			_talkSpriteBG.height = _talkLabelMessage.height + kVALUE_BG_H_MARGIN;
			// This mirrors the left side: the bubble starts 20 before the icon's left edge.
			float localX = _textureTalkIcon.transform.localPosition.x - _textureTalkIcon.width * 0.5f - kVALUE_ICON_BG_MARGIN;
			float localY = _textureTalkIcon.height * 0.5f - kVALUE_BG_H_SIZE * 0.5f;
			_talkSpriteBG.transform.localPosition = new Vector3(localX, localY, 0f);

			_nameLabel.gameObject.SetActive(true);
			_textureTalkIcon.gameObject.SetActive(true);
			
			// The bubble's x position, minus its width, minus the margin, puts the read mark past
			// the bubble's outer edge.
			float readX = _talkSpriteBG.transform.localPosition.x - _talkSpriteBG.width - kVALUE_READ_MARGIN;
			float readY = 0f;
			
			_objectAlreadyRead.transform.localPosition = new Vector3(readX, readY, 0f);
		}
	}
	
	
	protected override void Init (csStory.RowData rowData, csStoryDataManager dataManager, csStoryLineInitializeInfo initializeInfo)
	{
		base.Init(rowData, dataManager, initializeInfo);
		
		string talk = rowData.Content;
		
		_talkLabelMessage.fontSize = rowData.FontSize;
		// The font size is applied before CalculatePrintedSize, so the measurement follows the
		// row's FontSize.
		_talkLabelMessage.UpdateNGUIText();
		
		Vector2 talkLabelSize = csNGUIHorizonText.CalculatePrintedSize(talk);
		talkLabelSize.x += kVALUE_LABEL_WIDTH_MARGIN;
		
		// _maxHeight and width both get the capped width. A 300-wide text gives 306, and a
		// 600-wide text gives 460.
		_talkLabelMessage._maxHeight = Mathf.Min((int)talkLabelSize.x, kVALUE_LABEL_MAX_WIDTH);
		_talkLabelMessage.width = Mathf.Min((int)talkLabelSize.x, kVALUE_LABEL_MAX_WIDTH);
		_talkLabelMessage.height = (int)talkLabelSize.y;
		
		_talkLabelMessage.text = kVALUE_DEFAULT_MESSAGE_COLOR + talk;
		
		// The content is measured again after the label's size and text have been set, and the
		// same cap is applied.
		talkLabelSize = csNGUIHorizonText.CalculatePrintedSize(talk);
		talkLabelSize.x += kVALUE_LABEL_WIDTH_MARGIN;
		
		_talkLabelMessage._maxHeight = Mathf.Min((int)talkLabelSize.x, kVALUE_LABEL_MAX_WIDTH);
		_talkLabelMessage.width = Mathf.Min((int)talkLabelSize.x, kVALUE_LABEL_MAX_WIDTH);
		_talkLabelMessage.height = (int)talkLabelSize.y;

		// 감정표현 위치설정
		csAssistFunc.LocalTransformSetY (_talkLabelMessage.mEmotion.gameObject.transform, _talkLabelMessage.height);

		// For a printed height of 50, this gives 50 - 30 = 20, which is clamped up to 25. The row
		// height is then 25 + 84 + 30 = 139. A printed height of 100 gives 70 + 84 + 30 = 184.
		talkLabelSize.y = Mathf.Clamp(talkLabelSize.y - 30f, 25f, float.MaxValue); // 젤리씨 대사 높이 칸안맞는 이슈로 인하여 미리 빼놓음..
		
		height = (int)(talkLabelSize.y + kVALUE_BG_H_MARGIN * 2f + kVALUE_MARGIN);
	}
}
