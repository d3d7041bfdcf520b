/*
 * Shows a story background either as a still UITexture or as an SsSprite animation, with at most
 * one of the two active at a time. Callers load content with setTexture or showAnimation, then
 * choose what to display through the public show and hide wrappers, which route to showTexProc,
 * showAniProc or hideProc with the inherited fade flag. When that flag is set, fades run through
 * iTweenManager, which calls updateAlpha on each step and completeHideUpdate once a hide ends;
 * otherwise both are called directly. The inherited _isHide flag makes completeHideUpdate and
 * updateForcingAlpha ignore calls that arrive after the object was shown again.
 */
using UnityEngine;
public class csStoryBGImg : csStoryViewObjBase
{
	private const string kANIMATION_NAME = "csStoryBGImg";
	
	[SerializeField] private SsSprite _sSprite;
	public SsSprite AniSprite { get{ return _sSprite; } }
	
	[SerializeField] private UITexture _tex;
	public UITexture Tex { get{ return _tex; } }

	/// <summary>
	/// Returns the main texture of the animation's first material, or null when the sprite has no
	/// materials.
	/// </summary>
	public Texture AniTexture()
    {
        if(0 < _sSprite._materials.Length) {
            return _sSprite._materials[0].mainTexture;
        }
		
		return null;
	}
	
	public Texture Texture()
    {
		return _tex.mainTexture;
	}

    public float getWidth()
    {
        return _tex.width;
    }

    // 現在登録しているテクスチャにシェーダーを登録
	public void setTextureShader(string shaderName)
    {
        // Acts only when the texture already has a material with a texture and a shader name is
        // given; the shader is swapped and its preset values applied only when the name differs,
        // so repeating the same name leaves the material values untouched.
        if(_tex.material != null && !string.IsNullOrEmpty(shaderName) && _tex.material.mainTexture != null) {
            Shader shader = C.GM().StrMgr.Shaders.getShader(shaderName);
            if(!_tex.material.shader.name.Equals(shader.name))
            {
                _tex.material.shader = shader;
                C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, _tex.material);
            }
        }
    }
    
    /// <summary>
    /// Loads anime into the sprite, sets PlayCount to cnt and starts it; a null anime leaves
    /// everything unchanged. The shader name "IGNORE" skips the material loop and turns off the
    /// renderer's shader override.
    /// </summary>
    public void showAnimation(SsAnimation anime, int cnt, string shader)
    {
		SsSprite aniSprite = AniSprite;
		
		if(anime != null) {
            Shader shd = C.GM().StrMgr.Shaders.getShader(shader);
			bool customShader = anime != null && !shader.Equals("IGNORE");
            if (customShader) {
                foreach (SsImageFile ssImg in anime.ImageList) {
                    foreach (Material material in ssImg.materials) {
                        // Each non-null material gets the looked-up shader and its preset values;
                        // when the lookup returned null, materials still on the Default shader get
                        // _BlurSize set to 0 if they have that property.
                        if(null != material && null != shd) {
                            material.shader = shd;
                            C.GM().StrMgr.ShaderValues.setMaterialValues(shader, material);
                        } else if(null != material && material.shader.name.Equals("Default")) { // シェーダーの指定がなかったらブラーを消す

                            if(material.HasProperty("_BlurSize")) {
                                material.SetFloat("_BlurSize", 0f);
                            }
                        }
                    }
                }
            }
            
			UIUnityRenderer renderer = aniSprite.GetComponent<UIUnityRenderer>();
            renderer.isOverrideShader = customShader;
            renderer.customShaderName = shader;
            renderer.customShader = string.IsNullOrEmpty(shader) ? null : shd;
           
			
			aniSprite.enabled = true;
			aniSprite.gameObject.SetActive(true);
			aniSprite.Animation = anime;
			aniSprite.PlayCount = cnt;
            
			
			aniSprite.Play();
			
			if(renderer != null) renderer.resetDrawCall();
		}
	}
	
	/// <summary>
	/// With a material, the shader is set by name, or reset to Default when shaderName is empty,
	/// before the texture goes on the material; without a material the texture is set on the widget
	/// directly. Alpha starts at 0 when fades are on, matching the 0 to 1 tween a later show plays.
	/// </summary>
	public void setTexture(Texture tex, string shaderName)
    {
        if (_tex.material != null) {
            if (!string.IsNullOrEmpty(shaderName)) {
                Shader shd = C.GM().StrMgr.Shaders.getShader(shaderName);
                if (!_tex.material.shader.name.Equals(shd.name)) {
                    _tex.material.shader = shd;
                    C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, _tex.material);
                }
            } else {
                if(!_tex.material.shader.name.Equals("Default")) {
                    _tex.material.shader = Shader.Find("Default");
                }
            }
            
            _tex.material.mainTexture = tex;
		} else {
			_tex.mainTexture = tex;
		}
		
		if(!IsAlphaAnimation) {
			_tex.alpha = 1f;
		} else {
			_tex.alpha = 0f;
		}
	}
	
	public int getDepth()
    {
		return _tex.depth;
	}
    
	/// <summary>
	/// Gives the texture widget and the animation's renderer the same depth.
	/// </summary>
	public override void setDepth(int depth)
    {
		_tex.depth = depth;
		UIUnityRenderer renderer = _sSprite.GetComponent<UIUnityRenderer>();
		if(renderer != null) {
			renderer.depth = depth;
		} else {
			Debug.Log ("NO UIUNITYRENDERRER");
		}
	}
	
	/// <summary>
	/// Hides at once without a fade and clears the inherited previous-data fields.
	/// </summary>
	public void resetObjs()
    {
		hideProc(false);
        _prevOrgData = string.Empty;
        _prevSpriteData = null;
	}
	
	/// <summary>
	/// The public show and hide methods below come in pairs that route to the same procs with the
	/// inherited fade flag.
	/// </summary>
	public void hideObjs()
    {
		hideProc(_isAlphaAnimation);
	}
	public void showTexture()
    {
		showTexProc(_isAlphaAnimation);
	}
	public void showAniSprite()
    {
		showAniProc(_isAlphaAnimation);
	}
	public void hideAnimation()
    {
		hideProc(_isAlphaAnimation);
	}
	public void showAnimationTexture()
    {
		showTexProc(_isAlphaAnimation);
	}
	public void showAnimationAniSprite()
    {
		showAniProc(_isAlphaAnimation);
	}
	/// <summary>
	/// Activates the texture, deactivates the sprite and activates this object, then fades alpha
	/// from 0 to 1 over _timeAlphaAnimation or sets it to 1 at once.
	/// </summary>
	private void showTexProc(bool isAnimation)
    {
		Tex.enabled = true;
		Tex.gameObject.SetActive(true);
		
		AniSprite.enabled = false;
		AniSprite.gameObject.SetActive(false);
		
		gameObject.SetActive(true);
		
		_isHide = false;

	    if (isAnimation) {

			iTweenManager.PlayWithHashTable (kANIMATION_NAME, 0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", gameObject);
			
		} else {
			updateAlpha(1f);
		}	
	}

	
	private void showAniProc(bool isAnimation)
    {
		Tex.enabled = false;
		Tex.gameObject.SetActive(false);
		
		AniSprite.enabled = true;
		AniSprite.gameObject.SetActive(true);
		
		gameObject.SetActive(true);
		
		_isHide = false;
		if(isAnimation) {
			iTweenManager.PlayWithHashTable (kANIMATION_NAME, 0f, 1f, _timeAlphaAnimation, "updateAlpha", "linear", gameObject);
			
		} else {
			updateAlpha(1f);
		}
	}
	
	// 表示を続けて隠す(アニメーション)

	private void hideProc(bool isAnimation)
    {
		// Set before the tween starts, so a show during the fade clears it and the pending
		// completeHideUpdate then does nothing.
		_isHide = true;
	    if (isAnimation) {
	        // Fades from 1 to 0 and calls completeHideUpdate on this object when the tween ends.
	        iTweenManager.PlayWithHashTable(kANIMATION_NAME, 1f, 0, _timeAlphaAnimation, "updateAlpha", 
				"linear", gameObject, "completeHideUpdate", gameObject);
	    } else {
	        completeHideUpdate();
	    }
	}
	
	/// <summary>
	/// Sets alpha on the texture, the renderer and every sprite part whatever the fade flag is, but
	/// does nothing while hidden.
	/// </summary>
	public override void updateForcingAlpha(float val)
    {
		if(_isHide) {
			return;
		}
		
		Tex.alpha = val;
		UIUnityRenderer renderer = AniSprite.GetComponent<UIUnityRenderer>();
		if(renderer != null) {
			renderer.alpha = val;
		}

		if(null != AniSprite.GetParts()) {
			foreach(SsPart part in AniSprite.GetParts()) {
				part.ForceAlpha(val);
			}
		}
	}
	
	/// <summary>
	/// Tween callback: after the base method runs, the value reaches the texture and sprite parts
	/// only when fades are on.
	/// </summary>
	protected override void updateAlpha(float val)
    {
        base.updateAlpha(val);
        
		if(_isAlphaAnimation) {
			Tex.alpha = val;
		}
		
		if(_isAlphaAnimation) {
			SsPart[] parts = AniSprite.GetParts();
			if(null != parts) {
				foreach(SsPart part in parts) {
					part.ForceAlpha(val);
				}
			}
		}
	}
	
	private void completeHideUpdate()
    {
		// Skips everything if a show ran after the hide began; otherwise it also drops the
		// material's texture and the sprite's animation.
		if(_isHide) {
			Tex.enabled = false;
			Tex.gameObject.SetActive(false);
            if(Tex.material != null) {
                Tex.material.mainTexture = null;
            }
			
			AniSprite.Animation = null;
			AniSprite.enabled = false;
			AniSprite.gameObject.SetActive(false);
			
			gameObject.SetActive(false);
		}
	}
}
