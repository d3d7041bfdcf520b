/*
 * Shows an image chat bubble. Init loads the texture named by the entry's Content and sets the
 * item height to the scaled image height, so AddItem can space the item before Start runs. Start
 * then anchors the image left or right by speaker, sizes it, and places the read marker beside it.
 */
using UnityEngine;


public class csMoePhoneItemImage : csMoePhoneItem
{
	[SerializeField]
	private UnityEngine.GameObject _objectImage;
	
	[SerializeField]
	private UITexture _textureImage;
	private Texture mainTexture;

	private static readonly float kVALUE_IMAGE_WIDTH_MAX = 350.0f;
	private static readonly float kVALUE_IMAGE_HEIGHT_MAX = 350.0f;
	private static readonly int kVALUE_IMAGE_POS_LEFT_X = -263;
	private static readonly int kVALUE_IMAGE_POS_RIGHT_X = 281;
	public static csMoePhoneItemImage createInstanceFromPrefab( csMoePhoneInfo info )
	{
		csMoePhoneItemImage instance = csAssistFunc.LoadTargetProjectPrefab<csMoePhoneItemImage> ( C.MAINROOT (), "MoePhone", "MoePhoneItemImage" );
		instance.Init( info );
		return instance;
	}
	
	protected override void  Start()
	{
		base.Start();
		if( _moePhoneInfo.ContentType == csMoePhoneInfo.ContentTypeKind.image)
		{
			_objectImage.SetActive( true );
			_textureImage.mainTexture = mainTexture;
			if( !_isHeroine )
			{
				_textureImage.pivot = UIWidget.Pivot.BottomLeft;
				_textureImage.transform.localPosition = new Vector3( kVALUE_IMAGE_POS_LEFT_X, _textureImage.transform.localPosition.y, 0 );
			}
			else
			{
				_textureImage.pivot = UIWidget.Pivot.BottomRight;
				_textureImage.transform.localPosition = new Vector3( kVALUE_IMAGE_POS_RIGHT_X, _textureImage.transform.localPosition.y, 0 );
			}

			Vector2 size = GetResizeSize( mainTexture );
			_textureImage.width = (int)size.x;
			_textureImage.height = (int)size.y;
			// Puts the read marker left of the image by the margin, e.g. 281 - 350 - 30 = -99 for
			// a full-width image on the right.
			float posX = _textureImage.transform.localPosition.x - _textureImage.width - kVALUE_READ_MARGIN;
			float posY = _textureImage.transform.localPosition.y;
			_objectAlreadyRead.transform.localPosition = new Vector3( posX, posY, 0 );
		}
	}
	
	protected override void  Init( csMoePhoneInfo info)
	{
		base.Init( info );
		// A missing texture scales to zero, giving the item a height of 0.
		mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( _moePhoneInfo.Content );
		
		Vector2 size = GetResizeSize( mainTexture );
		height = (int)size.y;
	}

	private Vector2 GetResizeSize( Texture tex )
	{
		if( tex == null )
		{
			return Vector2.zero;
		}
		float rate = 1.0f;
		float width = tex.width;
		float height = tex.height;
		if( kVALUE_IMAGE_WIDTH_MAX < width )
		{
			// A 700x350 texture gives a rate of 0.5, so it becomes 350x175.
			rate =  kVALUE_IMAGE_WIDTH_MAX / tex.width;
			width = kVALUE_IMAGE_WIDTH_MAX;
			height = tex.height * rate;
		}
		
		if( kVALUE_IMAGE_HEIGHT_MAX < height )
		{
			// The height step works from the original size. A 1000x2000 texture first becomes
			// 350x700, then gets a rate of 0.175 and becomes 175x350.
			rate = kVALUE_IMAGE_HEIGHT_MAX / tex.height;
			width = tex.width * rate;
			height = kVALUE_IMAGE_HEIGHT_MAX;
		}
		
		return new Vector2( width, height );
	}

	public void OnOpen()
	{
		Debug.Log("OnOpen");
	}
}
