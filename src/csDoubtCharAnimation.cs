/*
 * Mirrors a source csTalkChar onto copies held by this object, so that they can be animated in its
 * place. SetChar moves this object under the source's parent. It then copies sprite animations,
 * textures, positions and sizes onto _talkChar and _talkCharAdd. The ev-prefixed methods apply
 * state chosen beforehand: background and rainbow visibility from SetBGActive and
 * SetRainbowActive, and face animations from ChangeFaceEye and ChangeFaceMouth. evFinishAnimation
 * reports completion through evAnimationEnd.
 */
using UnityEngine;

public class csDoubtCharAnimation : MonoBehaviour
{
	[SerializeField] private   Animation      _animation   = null;
	[SerializeField] private   GameObject     _objBG       = null;
	[SerializeField] private   GameObject     _objRainbow  = null;
	[SerializeField] private   GameObject     _objChar     = null;
	[SerializeField] private   csTalkChar     _talkChar    = null;
	[SerializeField] private   csTalkChar     _talkCharAdd = null;
	
	/// <summary>
	/// Replacement animations for evChangeFace; null means that part of the face keeps its current
	/// animation.
	/// </summary>
	private	SsAnimation _changeFaceEye   = null;
	private	SsAnimation _changeFaceMouth = null;
	/// <summary>
	/// Pending visibility for _objBG and _objRainbow. The setters only store it, and it reaches the
	/// objects when evSetBGActive or evSetRainbowActive runs, so set these first.
	/// </summary>
	private bool        _isBGActive      = false;
	private bool        _isRainbowActive = false;


	public	delegate void   DoubtCharAnimationEnd();
	public	event           DoubtCharAnimationEnd   evAnimationEnd;

	public	Animation  Anim         { get { return _animation;   } }
	public	csTalkChar TalkChar     { get { return _talkChar;    } }
	public	csTalkChar TalkCharAdd  { get { return _talkCharAdd; } }
	public	SsAnimation ChangeFaceEye
	{
		get { return _changeFaceEye; }
		set { _changeFaceEye = value; }
	}
	public	SsAnimation ChangeFaceMouth
	{
		get { return _changeFaceMouth; }
		set { _changeFaceMouth = value; }
	}
	public	void SetBGActive( bool isActive )
	{
		_isBGActive = isActive;
	}
	public	void SetRainbowActive( bool isActive )
	{
		_isRainbowActive = isActive;
	}
	public void SetChar( csTalkChar talkChar )
	{
		if ( talkChar == null )
		{
			return;
		}

		// A null source returns early and leaves everything unchanged. Otherwise this object takes
		// the source's parent, localPosition is zeroed so it sits at that parent's origin, and the
		// source's local scale is copied.
		gameObject.transform.parent        = talkChar.gameObject.transform.parent;
		gameObject.transform.localPosition = new Vector3( 0, 0, 0 );
		gameObject.transform.localScale    = talkChar.gameObject.transform.localScale;

		//アニメーション
		SetSsSprite( talkChar );

		//2Dテクスチャ
		Set2DTexture( talkChar );
	}

	private void SetSsSprite( csTalkChar talkChar )
	{
		// Each sprite is copied only when both the copy and the source have it: visibility,
		// current animation and local position.
		if ( _talkChar.AniSpriteE != null  &&  talkChar.AniSpriteE != null )
		{
			_talkChar.AniSpriteE.gameObject.SetActive( talkChar.AniSpriteE.gameObject.activeSelf );
			csAssistFunc.SetSsAnimation( _talkChar.AniSpriteE, talkChar.AniSpriteE.Animation );
			_talkChar.AniSpriteE.gameObject.transform.localPosition = talkChar.AniSpriteE.gameObject.transform.localPosition;
		}

		if ( _talkChar.AniSpriteM != null  &&  talkChar.AniSpriteM != null )
		{
			_talkChar.AniSpriteM.gameObject.SetActive( talkChar.AniSpriteM.gameObject.activeSelf );
			csAssistFunc.SetSsAnimation( _talkChar.AniSpriteM, talkChar.AniSpriteM.Animation );
			_talkChar.AniSpriteM.gameObject.transform.localPosition = talkChar.AniSpriteM.gameObject.transform.localPosition;
		}

		// Both copied sprites are paused and kept from auto-playing even when the source lacks
		// them, so they do not play on their own after the copy.
		if ( _talkChar.AniSpriteE != null )
		{
			_talkChar.AniSpriteE.PlayAtStart = false;
			_talkChar.AniSpriteE.Pause();
		}

		if ( _talkChar.AniSpriteM != null )
		{
			_talkChar.AniSpriteM.PlayAtStart = false;
			_talkChar.AniSpriteM.Pause();
		}
	}

	private void Set2DTexture( csTalkChar talkChar )
	{
		// Front and rear textures are copied to both _talkChar and _talkCharAdd: active state, the
		// texture from FrontTexture or RearTexture, local position, and the UIWidget width and
		// height.
		_talkChar.TexFront.gameObject.SetActive( talkChar.TexFront.gameObject.activeSelf );
		_talkChar.TexFront.mainTexture = talkChar.FrontTexture();
		_talkChar.TexFront.transform.localPosition = talkChar.TexFront.transform.localPosition;
		_talkChar.TexFront.gameObject.GetComponent<UIWidget>().SetDimensions( talkChar.TexFront.gameObject.GetComponent<UIWidget>().width, talkChar.TexFront.gameObject.GetComponent<UIWidget>().height );
		
		_talkChar.TexRear.gameObject.SetActive( talkChar.TexRear.gameObject.activeSelf );
		_talkChar.TexRear.mainTexture = talkChar.RearTexture();
		_talkChar.TexRear.transform.localPosition = talkChar.TexRear.transform.localPosition;
		_talkChar.TexRear.gameObject.GetComponent<UIWidget>().SetDimensions( talkChar.TexRear.gameObject.GetComponent<UIWidget>().width, talkChar.TexRear.gameObject.GetComponent<UIWidget>().height );

		_talkCharAdd.TexFront.gameObject.SetActive( talkChar.TexFront.gameObject.activeSelf );
		_talkCharAdd.TexFront.mainTexture = talkChar.FrontTexture();
		_talkCharAdd.TexFront.transform.localPosition = talkChar.TexFront.transform.localPosition;
		_talkCharAdd.TexFront.gameObject.GetComponent<UIWidget>().SetDimensions( talkChar.TexFront.gameObject.GetComponent<UIWidget>().width, talkChar.TexFront.gameObject.GetComponent<UIWidget>().height );

		_talkCharAdd.TexRear.gameObject.SetActive( talkChar.TexRear.gameObject.activeSelf );
		_talkCharAdd.TexRear.mainTexture = talkChar.RearTexture();
		_talkCharAdd.TexRear.transform.localPosition = talkChar.TexRear.transform.localPosition;
		_talkCharAdd.TexRear.gameObject.GetComponent<UIWidget>().SetDimensions( talkChar.TexRear.gameObject.GetComponent<UIWidget>().width, talkChar.TexRear.gameObject.GetComponent<UIWidget>().height );

		// Background and rainbow keep their x and y and take a z one greater than the rear
		// texture's; with the rear at z 5 they move to z 6.
		_objBG.transform.localPosition       = new Vector3( _objBG.transform.localPosition.x,       _objBG.transform.localPosition.y,       _talkChar.TexRear.gameObject.transform.localPosition.z + 1 );
		_objRainbow.transform.localPosition  = new Vector3( _objRainbow.transform.localPosition.x,  _objRainbow.transform.localPosition.y,  _talkChar.TexRear.gameObject.transform.localPosition.z + 1 );
	}

	public void evDisableTexture()
	{
		// Hides only the _talkChar textures; the _talkCharAdd copies keep their state.
		_talkChar.TexRear.gameObject.SetActive( false );
		_talkChar.TexFront.gameObject.SetActive( false );
	}

	public	void	evStartAnimation()
	{
	}

	public	void	evSetBGActive()
	{
		_objBG.SetActive( _isBGActive );
	}

	public	void	evSetRainbowActive()
	{
		_objRainbow.SetActive( _isRainbowActive );
	}

	public	void	evChangeFace()
	{
		// Each stored animation is applied to the matching _talkChar sprite; a null one is
		// skipped.
		if ( _changeFaceEye != null )
		{
			csAssistFunc.SetSsAnimation( _talkChar.AniSpriteE, _changeFaceEye );
		}
		
		if ( _changeFaceMouth != null )
		{
			csAssistFunc.SetSsAnimation( _talkChar.AniSpriteM, _changeFaceMouth );
		}
	}

	public	void	evFinishCharAnimation()
	{
	}

	public	void	evFinishAnimation()
	{
		// The event is raised only when there is a subscriber, so calling this with none does
		// nothing.
		if ( evAnimationEnd != null )
		{
			evAnimationEnd();
		}
	}
}
