/*
 * Serves as the base for one chat bubble in the phone. createInstanceFromPrefab picks the label,
 * stamp or image subclass from the entry's content type. Init stores the entry and treats CharNo
 * 100 as the heroine. Start plays a sound and shows the icon only for non-heroine items, and
 * Update shows the read marker on heroine items once their ReadDelay has passed. width and height
 * read and write the root UIWidget, which is found on first use.
 */
using UnityEngine;



public class csMoePhoneItem : MonoBehaviour
{
	[SerializeField]
	protected UnityEngine.GameObject _objectAlreadyRead;
	
	[SerializeField]
	protected UISprite _talkSpriteIcon;

	/// <summary>
	/// If the object has no UIWidget, reads return 0 and writes do nothing.
	/// </summary>
	public int width{
		get
		{
			int result = 0;
			if( _widget == null)
			{
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if( _widget != null )
			{
				result = _widget.width;
			}
			return result;
		}
		set
		{
			if( _widget == null )
			{
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if( _widget != null )
			{
				_widget.width = value;
			}
		}
	}

	public int height{
		get
		{
			int result = 0;
			if( _widget == null)
			{
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if( _widget != null )
			{
				result = _widget.height;
			}
			return result;
		}
		set
		{
			if( _widget == null )
			{
				_widget = gameObject.GetComponent<UIWidget>();
			}
			if( _widget != null )
			{
				_widget.height = value;
			}
		}
	}
	protected UIWidget _widget;
	protected csMoePhoneInfo _moePhoneInfo;
	protected bool _isHeroine;

	protected float _currentProgress =  0.0f;
	protected float _readDelay = 0.0f;
	protected static readonly int kVALUE_READ_MARGIN = 30;

	public static csMoePhoneItem createInstanceFromPrefab( csMoePhoneInfo info )
	{
		switch( info.ContentType )
		{
		case csMoePhoneInfo.ContentTypeKind.talk:
		case csMoePhoneInfo.ContentTypeKind.send:
			return csMoePhoneItemLabel.createInstanceFromPrefab( info );
		case csMoePhoneInfo.ContentTypeKind.stamp:
		case csMoePhoneInfo.ContentTypeKind.investigating:
		case csMoePhoneInfo.ContentTypeKind.progress:
			return csMoePhoneItemStamp.createInstanceFromPrefab( info );
		case csMoePhoneInfo.ContentTypeKind.image:
			return csMoePhoneItemImage.createInstanceFromPrefab( info );
		default:
			// Content types with no bubble prefab yield null.
			return null;
		}
	}

	protected virtual void  Start()
	{	
		C.GM().SoundMgr.play( "Project/Thief/Sound/MoePhone/se_puyon1");
		_talkSpriteIcon.gameObject.SetActive( _isHeroine );
	}
	
	protected virtual void  Update()
	{	
		// Reaches 1 after one second and stays there.
		_currentProgress = Mathf.Clamp01( _currentProgress + Time.deltaTime );
		// With ReadDelay 1.0, time adds up until it exceeds 1.0 and the marker appears. The <=
		// test then stops the counting.
		if( _moePhoneInfo != null && _isHeroine && _readDelay <= _moePhoneInfo.ReadDelay )
		{
			_readDelay = _readDelay + Time.deltaTime;
			if( _moePhoneInfo.ReadDelay < _readDelay )
			{
				_objectAlreadyRead.SetActive( true );
			}
		}
	}

	/// <summary>
	/// Subclass factories call this right after loading the prefab, so it runs before Start.
	/// </summary>
	protected virtual void Init( csMoePhoneInfo info)
	{
		_moePhoneInfo = info;
		_isHeroine = _moePhoneInfo.CharNo.Equals(100);
	}
}
