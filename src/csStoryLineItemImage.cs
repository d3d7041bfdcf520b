/*
 * A story line entry that shows a single image. Init takes the texture for rowData.Img[0] from the
 * data manager and sets the row height to the image's fitted height. Start then shows the image,
 * anchors it to the left or right side according to _isRight, applies the fitted size and places
 * the already-read mark to the left of the image. GetResizeSize fits the texture inside 350x350
 * and keeps its aspect ratio.
 */
using UnityEngine;

public class csStoryLineItemImage : csStoryLineItem 
{
	[SerializeField] GameObject _objectImage;
	[SerializeField] UITexture _textureImage;
	Texture mainTexture;
	
	private static float kVALUE_IMAGE_WIDTH_MAX = 350;
	private static float kVALUE_IMAGE_HEIGHT_MAX = 350;
	
	private static int kVALUE_IMAGE_POS_LEFT_X = -263;
	private static int kVALUE_IMAGE_POS_RIGHT_X = 281;
	
	public static csStoryLineItemImage createInstanceFromPrefab(
		csStory.RowData rowData,
		csStoryDataManager dataManager,
		csStoryLineInitializeInfo initializeInfo)
	{
		csStoryLineItemImage item = csAssistFunc.LoadTargetProjectPrefab<csStoryLineItemImage>(C.MAINROOT(), "Story", "StoryLineItemImage");
		item.Init(rowData, dataManager, initializeInfo);
		return item;
	}
	
	protected override void Start ()
	{
		base.Start();
		
		_objectImage.SetActive(true);
		_textureImage.mainTexture = mainTexture;
		
		if (!_isRight)
		{
			_textureImage.pivot = UIWidget.Pivot.BottomLeft;
			float x = kVALUE_IMAGE_POS_LEFT_X;
			_textureImage.transform.localPosition = new Vector3(x, _textureImage.transform.localPosition.y, 0f);
		}
		else
		{
			_textureImage.pivot = UIWidget.Pivot.BottomRight;
			// On the right side, the x position is moved left by the talk icon's width.
			float x = kVALUE_IMAGE_POS_RIGHT_X - _textureTalkIcon.width;
			_textureImage.transform.localPosition = new Vector3(x, _textureImage.transform.localPosition.y, 0f);
		}
		
		Vector2 resizeSize = GetResizeSize(mainTexture);
		_textureImage.width = (int)resizeSize.x;
		_textureImage.height = (int)resizeSize.y;
		
		// The image's x position, minus its width, minus the margin, puts the read mark just past
		// the image's left edge.
		float readX = _textureImage.transform.localPosition.x - _textureImage.width - kVALUE_READ_MARGIN;
		float readY = 0f;
		_objectAlreadyRead.transform.localPosition = new Vector3(readX, readY, 0f);
	}
	
	protected override void Init (csStory.RowData rowData, csStoryDataManager dataManager, csStoryLineInitializeInfo initializeInfo)
	{
		base.Init(rowData, dataManager, initializeInfo);
		
		// Img must have at least one entry. If the filename is empty, the height set by the base
		// Init is kept.
		if (!string.IsNullOrEmpty(rowData.Img[0].filename))
		{
			mainTexture = dataManager.getTexDatas(rowData.Img[0].filename);
			Vector2 resizeSize = GetResizeSize(mainTexture);
			
			height = (int)resizeSize.y;
		}
	}
	
	private Vector2 GetResizeSize(Texture tex)
	{
		// If the filename is set but no texture is found, this returns zero, so Init sets the
		// height to 0 and Start sets the widget to 0x0.
		if (tex == null)
		{
			return Vector2.zero;
		}
		
		float width = tex.width;
		float height = tex.height;
		
		// 가로 조절
		if (kVALUE_IMAGE_WIDTH_MAX < width)
		{
			width = kVALUE_IMAGE_WIDTH_MAX;
			height = tex.height * (kVALUE_IMAGE_WIDTH_MAX / tex.width);
		}
		
		// 세로 조절
		if (kVALUE_IMAGE_HEIGHT_MAX < height)
		{
			width = tex.width * (kVALUE_IMAGE_HEIGHT_MAX / tex.height);
			height = kVALUE_IMAGE_HEIGHT_MAX;
		}
		
		return new Vector2(width, height);
	}

	public void OnOpen() 
	{ 
		Debug.Log("OnOpen");
	}
}
