/*
 * Shows a text chat bubble. TalkContent breaks the entry's Content into lines of 15 characters.
 * Init puts that text in the label and sets the item height from the line count. Start colours the
 * label, picks the left or right background, sizes it around the label, and on the heroine side
 * places the read marker.
 */
using UnityEngine;

public class csMoePhoneItemLabel : csMoePhoneItem
{
	[SerializeField]
	private UnityEngine.GameObject _objectTalk;
	
	[SerializeField]
	private UISprite _talkSpriteBG;
	
	[SerializeField]
	private UILabel _talkLabelMessage;
	[SerializeField]
	private Color _talkColorLabelLeft = Color.gray;
	[SerializeField]
	private Color _talkColorLabelRight = Color.white;

	private static readonly int kVALUE_LINE_MAX_LENGTH = 15;
	private static readonly int kVALUE_LINE_HEIGHT = 24;
	private static readonly int kVALUE_BG_MARGIN = 84;
	private static readonly int kVALUE_BG_H_MARGIN = 42;
	private static readonly int kVALUE_BG_POS_TALK_LEFT_X = -173;
	private static readonly int kVALUE_BG_POS_TALK_RIGHT_X = 261;

	private static readonly string kSPRITENAME_ICON = "img_request_icon_";
	private static readonly string kSPRITENAME_BG_LEFT_X = "img_message_white";
	private static readonly string kSPRITENAME_BG_RIGHT_X = "img_message_red";

	public string TalkContent
	{
		get{
			if( _moePhoneInfo != null )
			{
				string result = _moePhoneInfo.Content;
				int kVALUE_LENGTH = kVALUE_LINE_MAX_LENGTH;
				// Content of 15 characters or fewer is returned unchanged.
				if( kVALUE_LENGTH <  result.Length )
				{
					string tempStr = string.Empty;
					int ii = 0;
					for( ; ( ii + kVALUE_LENGTH ) < result.Length; ii += kVALUE_LENGTH  )
					{
						tempStr = tempStr + result.Substring( ii, kVALUE_LENGTH ) + "\n";
					}
					tempStr = tempStr + result.Substring( ii, result.Length - ii );
					result = tempStr;
				}
				return result;
			}
			return string.Empty;
		}
	}

	public static csMoePhoneItemLabel createInstanceFromPrefab( csMoePhoneInfo info )
	{
		csMoePhoneItemLabel instance = csAssistFunc.LoadTargetProjectPrefab<csMoePhoneItemLabel> ( C.MAINROOT (), "MoePhone", "MoePhoneItemLabel" );
		instance.Init( info );
		return instance;
	}
	
	protected override void  Start()
	{
		base.Start();
		if( _moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.talk
		   || _moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.send)
		{
			_objectTalk.SetActive( true );
			if( !_isHeroine )
			{
				_talkLabelMessage.transform.localPosition = new Vector3( kVALUE_BG_POS_TALK_LEFT_X, _talkLabelMessage.transform.localPosition.y, 0 );
				_talkLabelMessage.color = _talkColorLabelLeft;
				_talkSpriteBG.spriteName = kSPRITENAME_BG_LEFT_X;
				_talkSpriteBG.pivot = UIWidget.Pivot.BottomLeft;
				// The background adds 84 in width and 42 in height to the label's size.
				_talkSpriteBG.width = _talkLabelMessage.width + kVALUE_BG_MARGIN;
				_talkSpriteBG.height = _talkLabelMessage.height + kVALUE_BG_H_MARGIN;
				_talkSpriteIcon.gameObject.SetActive( true );
			}
			else
			{
				// Right-aligns the label so that its right edge sits at 261.
				_talkLabelMessage.transform.localPosition = new Vector3( kVALUE_BG_POS_TALK_RIGHT_X - _talkLabelMessage.width, _talkLabelMessage.transform.localPosition.y, 0 );
				_talkLabelMessage.color = _talkColorLabelRight;
				_talkSpriteBG.spriteName = kSPRITENAME_BG_RIGHT_X;
				_talkSpriteBG.pivot = UIWidget.Pivot.BottomRight;
				_talkSpriteBG.width = _talkLabelMessage.width + kVALUE_BG_MARGIN;
				_talkSpriteBG.height = _talkLabelMessage.height + kVALUE_BG_H_MARGIN;
				// The background's right pivot sits half the margin past the label's right edge,
				// e.g. 261 + 42 = 303.
				_talkSpriteBG.transform.localPosition = new Vector3( _talkLabelMessage.transform.localPosition.x + _talkLabelMessage.width + kVALUE_BG_MARGIN*0.5f, _talkSpriteBG.transform.localPosition.y, 0);
				_talkSpriteIcon.gameObject.SetActive( false );
				// The read marker goes left of the bubble, by the read margin.
				float posX = _talkSpriteBG.transform.localPosition.x - _talkSpriteBG.width - kVALUE_READ_MARGIN;
				float posY = _talkSpriteBG.transform.localPosition.y;
				_objectAlreadyRead.transform.localPosition = new Vector3( posX, posY, 0 );
			}
		}
	}
	
	protected override void  Init( csMoePhoneInfo info)
	{
		base.Init( info );
		string content = TalkContent;
		_talkLabelMessage.text = content;
		// Adds one spare line, so 3 lines give 24 * 4 + 42 = 138.
		height = kVALUE_LINE_HEIGHT * ( content.Split( new char[]{ '\n' } ).Length + 1) + kVALUE_BG_H_MARGIN;
	}
}
