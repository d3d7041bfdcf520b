/*
 * A story line entry that shows a stamp sprite. Init fixes the row height at 320. Start shows the
 * stamp, sets its sprite to the name in _rowData.EfFront[0].Org and anchors it left or right
 * according to _isRight. It then sizes the stamp with MakePixelPerfect and places the read mark to
 * the left of the stamp.
 */
using UnityEngine;

public class csStoryLineItemStamp : csStoryLineItem 
{
	[SerializeField] GameObject _objectStamp;
	[SerializeField] UISprite _stampSpriteStamp;
	
	private static int kVALUE_STAMP_POS_LEFT = -215;
	private static int kVALUE_STAMP_POS_RIGHT = 258;
	
	public static csStoryLineItemStamp createInstanceFromPrefab(
		csStory.RowData rowData,
		csStoryDataManager dataManager,
		csStoryLineInitializeInfo initializeInfo)
	{
		csStoryLineItemStamp item = csAssistFunc.LoadTargetProjectPrefab<csStoryLineItemStamp>(C.MAINROOT(), "Story", "StoryLineItemStamp");
		item.Init(rowData, dataManager, initializeInfo);
		return item;
	}
	
	protected override void Start ()
	{
		base.Start();
		
		_objectStamp.SetActive(true);
		
		// EfFront must have at least one entry, and its Org must name a sprite in the widget's
		// atlas.
		string spriteName = _rowData.EfFront[0].Org;
		_stampSpriteStamp.spriteName = spriteName;
		
		if (!_isRight)
		{
			_stampSpriteStamp.pivot = UIWidget.Pivot.BottomLeft;
			float x = kVALUE_STAMP_POS_LEFT;
			_stampSpriteStamp.transform.localPosition = new Vector3(x, _stampSpriteStamp.transform.localPosition.y, 0f);
		}
		else
		{
			_stampSpriteStamp.pivot = UIWidget.Pivot.BottomRight;
			// On the right side, the x position is moved left by the talk icon's width, as in the
			// image entry.
			float x = kVALUE_STAMP_POS_RIGHT - _textureTalkIcon.width;
			_stampSpriteStamp.transform.localPosition = new Vector3(x, _stampSpriteStamp.transform.localPosition.y, 0f);
		}
		
		// This runs before the read mark is placed, because that position uses the stamp's width
		// after resizing.
		_stampSpriteStamp.MakePixelPerfect();
		
		float readY = 0f;
		_objectAlreadyRead.transform.localPosition = new Vector3(_stampSpriteStamp.transform.localPosition.x - _stampSpriteStamp.width - kVALUE_READ_MARGIN, readY, 0f);
	}
	
	protected override void Init (csStory.RowData rowData, csStoryDataManager dataManager, csStoryLineInitializeInfo initializeInfo)
	{
		base.Init(rowData, dataManager, initializeInfo);
		
		// The row height does not depend on the sprite's size.
		height = 320;
	}
}
