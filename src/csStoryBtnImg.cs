/*
 * Displays a story choice button either as a UITexture or as an atlas UISprite, each with its own
 * title label, and reports clicks to a configured object. Content is set with setTexture or
 * setSprite and sized with the matching size method; showTexture or showSprite then makes one
 * visible and fades it in when the inherited fade flag is on. Hiding uses the same _isHide and
 * tween-complete scheme as the background image. A click sends _messageUpdateToStory with BtnEvent
 * as its argument to _noticeTarget.
 */
using UnityEngine;

public class csStoryBtnImg : csStoryViewObjBase 
{
    [SerializeField]
    private GameObject _noticeTarget;
    [SerializeField]
    private string _messageUpdateToStory;

	[SerializeField] private UITexture _tex;
	public UITexture Tex { get{ return _tex; } }
	
	[SerializeField] private UILabel _labelTextureTitle;
	public UILabel LabelTextureTitle { get{ return _labelTextureTitle; } }
	
	[SerializeField] private UISprite _sprite;
	public UISprite Sprite { get{ return _sprite; } }
	
	[SerializeField] private UILabel _labelSpriteTitle;
	public UILabel LabelSpriteTitle { get{ return _labelSpriteTitle; } }

    /// <summary>
    /// Event string passed on click; empty until a caller sets it.
    /// </summary>
    private string _btnEvent = string.Empty;
    public string BtnEvent { get{ return _btnEvent; } set{ _btnEvent = value; } }

	
	public Texture Texture()
    {
		return _tex.mainTexture;
	}
	
	public UIAtlas Atlas()
    {
		return _sprite.atlas;
	}
	
	public string SpriteName()
    {
		return _sprite.spriteName;
	}
	
	
	/// <summary>
	/// Sets the texture at native size and tints the title with r, g and b in the 0 to 1 range;
	/// alpha starts at 0 when fades are on so showTexProc can fade it in.
	/// </summary>
	public void setTexture(Texture tex, string btnTitle, float r, float g, float b)
    {
		_tex.mainTexture = tex;
		_tex.MakePixelPerfect();
		
		_labelTextureTitle.text = btnTitle;
		_labelTextureTitle.color = new Color(r, g, b);
		
		if(!IsAlphaAnimation) {
			_tex.alpha = 1f;
		} else {
			_tex.alpha = 0f;
		}
	}
	
	/// <summary>
	/// Only 0 for both w and h means native size; a single 0, as in (0, 40), is applied as a width
	/// of 0. The label then takes the texture's final size.
	/// </summary>
	public void setTextureSize(int w, int h)
    {
		if(w == 0 && h == 0) {
			_tex.MakePixelPerfect();
		} else {
			_tex.width = w;
			_tex.height = h;
		}
		_labelTextureTitle.width = _tex.width;
		_labelTextureTitle.height = _tex.height;
		
		// The collider is looked up on the sprite's object, not the texture's, and sized to the
		// texture's width and height.
		GameObject obj = _sprite.gameObject;
		if(obj != null) 
        {
			BoxCollider collider = obj.GetComponent<BoxCollider>();
			if(collider != null) {
				collider.size = new Vector3(_tex.width, _tex.height, 0);
				
				Debug.Log("collider:" + obj.name + ",boxcollidersize:" + collider.size +
					",_sprite w:" + _tex.width + ",_sprite.h:" + _tex.height);
			}
		}	
	}
	
	
	public void setSprite(UIAtlas atlas, string spriteName, string btnTitle, float r, float g, float b)
    {
		_sprite.atlas = atlas;
		_sprite.spriteName = spriteName;
		
		_labelSpriteTitle.text = btnTitle;
		_labelSpriteTitle.color = new Color(r, g, b);
		
		if(!IsAlphaAnimation) {
			_sprite.alpha = 1f;
		} else {
			_sprite.alpha = 0f;
		}
	}
	

	
	/// <summary>
	/// Same rules as setTextureSize, using the sprite's dimensions for the label and collider.
	/// </summary>
	public void setSpriteSize(int w, int h)
    {
		if(w == 0 && h == 0) {
			_sprite.MakePixelPerfect();
		} else {
			_sprite.width = w;
			_sprite.height = h;
		}
		_labelSpriteTitle.width = _sprite.width;
		_labelSpriteTitle.height = _sprite.height;
		
		GameObject obj = _sprite.gameObject;
		if(obj != null) 
        {
			BoxCollider collider = obj.GetComponent<BoxCollider>();
			if(collider != null) {
				collider.size = new Vector3(_sprite.width, _sprite.height, 0);
			}
		}	
	}
	
	public override void setDepth(int depth)
    {
	}
	
	/// <summary>
	/// Hides at once without a fade and clears the inherited previous-data field.
	/// </summary>
	public void resetObjs()
    {
		hideProc(false);
		_prevOrgData = string.Empty;
	}
	
	public void hideObjs()
    {
		hideProc(_isAlphaAnimation);
	}
	public void showTexture()
    {
		showTexProc(_isAlphaAnimation);
	}
	public void showSprite()
    {
		showSpriteProc(_isAlphaAnimation);
	}
	public void hideAnimation()
    {
		hideProc(_isAlphaAnimation);
	}
	public void showAnimationTexture()
    {
		showTexProc(_isAlphaAnimation);
	}
	public void showAnimationSprite()
    {
		showSpriteProc(_isAlphaAnimation);
	}
	private void showTexProc(bool isAnimation)
    {
		Tex.enabled = true;
		Tex.gameObject.SetActive(true);
		
		Sprite.enabled = false;
		Sprite.gameObject.SetActive(false);
		
		gameObject.SetActive(true);
		
		_isHide = false;
		
		if(isAnimation) {
			iTweenManager.PlayWithHashTable(0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", gameObject);
			
		} else {
			updateAlpha(1f);
		}	
	}

	
	private void showSpriteProc(bool isAnimation)
    {
		Tex.enabled = false;
		Tex.gameObject.SetActive(false);
		
		Sprite.enabled = true;
		Sprite.gameObject.SetActive(true);
		
		gameObject.SetActive(true);
		_isHide = false;
		if(isAnimation) {
			iTweenManager.PlayWithHashTable(0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", gameObject);
			
		} else {
			updateAlpha(1f);
		}
	}
	
	/// <summary>
	/// Marks the button hidden first, then fades out and calls completeHideUpdate when the tween
	/// ends, or calls it directly without fades.
	/// </summary>
	private void hideProc(bool isAnimation)
    {
		_isHide = true;
        if(isAnimation) {
		    iTweenManager.PlayWithHashTable(1f, 0f, _timeAlphaAnimation, "updateAlpha", 
				"linear", gameObject, "completeHideUpdate", gameObject);
        } else {
          	completeHideUpdate();  
        }	
	}
	
	/// <summary>
	/// Pushes the tween value to both widgets when fades are on, including the one that is
	/// inactive.
	/// </summary>
	protected override void updateAlpha(float val)
    {
        base.updateAlpha(val);
        
		if(_isAlphaAnimation) {
			Tex.alpha = val;
			Sprite.alpha = val;
		}
	}
	
	private void completeHideUpdate()
    {
		// Does nothing if a show ran after the hide started.
		if(_isHide) {
			Tex.enabled = false;
			Tex.gameObject.SetActive(false);

			Sprite.enabled = false;
			Sprite.gameObject.SetActive(false);
			
			gameObject.SetActive(false);
		}
	}

    public void OnBtnClick()
    {
        // Without a target the click is ignored.
        if(_noticeTarget != null) {
            _noticeTarget.SendMessage(_messageUpdateToStory, BtnEvent);
        }
    }
}
