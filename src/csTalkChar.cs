/*
 * Displays one talking character built from layered UI textures (rear, optional center, front) and
 * two SsSprite animations, the E sprite and the M sprite, and fades the whole set in and out.
 * Callers load images through the showAnimation methods. When fades are on and the character is
 * hidden, those methods leave each layer at alpha 0, so a later playFadeAnimation can tween it up
 * through updateAlpha. hideObjs tweens the other way, and completeHideUpdate then disables every
 * layer and drops its textures and animations. The _isHide flag, shared with the base class,
 * decides whether a finished tween really hides the character and whether forced alpha changes
 * apply.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class csTalkChar : csStoryViewObjBase {
	[SerializeField]
	private SsSprite _sSpriteE;
	[SerializeField]
	private SsSprite _sSpriteM;
	[SerializeField]
	private UITexture _texFront;
	[SerializeField]
	private UITexture _texCenter;
	[SerializeField]
	private UITexture _texRear;

	/// <summary>
	/// Frame the M sprite is parked on when its animation finishes; see evFinishMouthAnimation.
	/// </summary>
	private float _defaultMouthFrame;

	/// <summary>
	/// One tween name is used by both fade in and fade out, so iTween.StopByName on it cancels
	/// whichever fade is running before a new one starts.
	/// </summary>
	private const string kANIMATION_NAME = "csTalkChar";

	private SceneData.ImgNameData _imgNameData;
	[SerializeField]
	private byte _charNo;

    private string _doubtFailFaceId = string.Empty;
    
    public SsSprite AniSpriteE {
		get { return _sSpriteE; }
	}

	public SsSprite AniSpriteM {
		get { return _sSpriteM; }
	}

	public UITexture TexFront {
		get { return _texFront; }
	}

	public UITexture TexCenter {
		// The center layer is optional; every use of it in this class checks for null first.
		get {
			if(_texCenter != null) {
				return _texCenter;
			}
			return null;
		}
	}

	public UITexture TexRear {
		get { return _texRear; }
	}

	public float DefaultMouthFrame {
		get { return _defaultMouthFrame; }
		set { _defaultMouthFrame = value; }
	}

	public SceneData.ImgNameData ImgNameData{
		get { return _imgNameData; }
		set {_imgNameData = value;}
	}

    public string DoubtFailFaceId
    {
        get { return _doubtFailFaceId; }
        set { _doubtFailFaceId = value; }
    }

	public byte CharNo{
		get{ return _charNo; }
	}
	/// <summary>
	/// Returns false for null or empty input without converting; otherwise parses the string with
	/// csAssistFunc.ToByte and compares it, so "3" matches a _charNo of 3.
	/// </summary>
	public bool isEqualCharNo(string uCharNo){
		if(string.IsNullOrEmpty(uCharNo)){
			return false;
		}
		byte uChar_no = csAssistFunc.ToByte(uCharNo);
		return (_charNo == uChar_no);
	}
	/// <summary>
	/// Only charNo is stored; imgNum is not used here.
	/// </summary>
	public void setCharNo(byte imgNum, byte charNo){
		_charNo = charNo;
	}
	/// <summary>
	/// Reads the texture from the sprite's first material and returns null when the sprite has no
	/// materials.
	/// </summary>
	public Texture AniTextureE() {
		if(0 < _sSpriteE._materials.Length) {
			return _sSpriteE._materials[0].mainTexture;
		}

		return null;
	}

	public Texture AniTextureM() {
		if(0 < _sSpriteM._materials.Length) {
			return _sSpriteM._materials[0].mainTexture;
		}

		return null;
	}

	public Texture FrontTexture() {
		return _texFront.mainTexture;
	}

	public Texture CenterTexture() {
		if(_texCenter != null) {
			return _texCenter.mainTexture;
		}
		return null;
	}

	public Texture RearTexture() {
		return _texRear.mainTexture;
	}

	/// <summary>
	/// Depth and width of the character are taken from the rear layer, which setDepth uses as the
	/// base.
	/// </summary>
	public int getDepth() {
		return _texRear.depth;
	}

	/// <summary>
	/// Stacks the layers upward from the base depth. With depth 10 the rear is 10, both sprite
	/// renderers 11, the center 12 and the front 13; without a center the front takes 12. A sprite
	/// lacking a UIUnityRenderer is only logged.
	/// </summary>
	public override void setDepth(int depth) {
		_texRear.depth = depth;

		UIUnityRenderer render = _sSpriteM.GetComponent<UIUnityRenderer>();
		if (render != null) {
			render.depth = depth + 1;
		} else {
			Debug.Log("NO UIUNITYRENDERRER");
		}

		render = _sSpriteE.GetComponent<UIUnityRenderer>();
		if (render != null) {
			render.depth = depth + 1;
		} else {
			Debug.Log("NO UIUNITYRENDERRER");
		}

		if (_texCenter != null) {
			_texCenter.depth = depth + 2;
			_texFront.depth = depth + 3;
		}
		else {
			_texFront.depth = depth + 2;
		}
	
	}

	public float getWidth() {
		return _texRear.width;
	}

	/// <summary>
	/// Starts hidden at alpha 0 and hooks the M sprite's finish event; OnDestroy removes the same
	/// handler.
	/// </summary>
	protected override void Awake() {
		base.Awake();
		_isHide = true;
		updateAlpha(0);

		_sSpriteM.AnimationFinished += evFinishMouthAnimation;
	}

	private void OnDestroy() {
		_sSpriteM.AnimationFinished -= evFinishMouthAnimation;
	}

	/// <summary>
	/// 一文字ずつ再生するか、リミット以上文字数だと文字数合わせの必要あり
	/// </summary>
	public static bool checkMinStrCnt(int cnt) {
		// True below 10 characters: 9 gives true and 10 gives false. playAnimationM picks its
		// mouth mode from this.
		return cnt < 10;
	}

	/// <summary>
	/// Hides at once without a fade and clears _prevOrgData and _prevSpriteData held by the base
	/// class.
	/// </summary>
	public void resetObjs() {
		hideObjs(false);
		_prevOrgData = string.Empty;
		_prevSpriteData = null;
	}

	// シーンデータから渡される（通常の時はアルファ値で）
	public void hideObjs() {
		// Fades only when the base class's _isAlphaAnimation is set; otherwise it hides at once.
		hideObjs(_isAlphaAnimation);
	}

	public void hideObjs(bool isFadeAnimation) {
		// _isHide is set before the tween so that completeHideUpdate, run when the fade ends or
		// directly when there is no fade, tears down the layers. A playFadeAnimation during the
		// fade clears the flag and stops this tween.
		_isHide = true;
		iTween.StopByName(gameObject, kANIMATION_NAME);
		if(isFadeAnimation) {
			iTweenManager.PlayWithHashTable(kANIMATION_NAME,
				1.0f, 0.0f,
				_timeAlphaAnimation,
				"updateAlpha", "linear", gameObject, "completeHideUpdate", gameObject
			);
		} else {
			completeHideUpdate();
		}
	}

	public void hideAnimationRearTex() {
		TexRear.mainTexture = null;
		TexRear.enabled = false;
		TexRear.gameObject.SetActive(false);
	}

	public void hideAnimationCenterTex() {
		if(TexCenter != null) {
			TexCenter.mainTexture = null;
			TexCenter.enabled= false;
			TexCenter.gameObject.SetActive(false);
		}
	}

	public void hideAnimationFrontTex() {
		TexFront.mainTexture = null;
		TexFront.enabled = false;
		TexFront.gameObject.SetActive(false);
	}

	public void hideAnimationEye() {
		// StopCoroutine with a string only stops coroutines started by name, which is how
		// playAnimationE starts playAnimationEye; the method name and both strings must stay in
		// step.
		StopCoroutine("playAnimationEye");
		AniSpriteE.enabled = false;
		AniSpriteE.gameObject.SetActive(false);
	}

	public void hideAnimationMouth() {
		AniSpriteM.enabled = false;
		AniSpriteM.gameObject.SetActive(false);
	}

	/// <summary>
	/// Leaves only the rear layer showing: E, M, center and rear are switched off, then rear is
	/// switched back on; the front layer is left as it was.
	/// </summary>
	public void showTexture() {
		StopCoroutine("playAnimationEye");
		AniSpriteE.enabled = false;
		AniSpriteE.gameObject.SetActive(false);
		AniSpriteM.enabled = false;
		AniSpriteM.gameObject.SetActive(false);
		TexRear.enabled = false;
		TexRear.gameObject.SetActive(false);
		if(TexCenter != null) {
			TexCenter.enabled= false;
			TexCenter.gameObject.SetActive(false);
		}
		TexRear.enabled = true;
		TexRear.gameObject.SetActive(true);
	}

	public void playFadeAnimation(bool isAnimation) {
		// Clears _isHide first, so completeHideUpdate, still the tween's completion callback, does
		// nothing when the fade-in ends. Without animation alpha jumps straight to 1.
		_isHide= false;
		iTween.StopByName(gameObject, kANIMATION_NAME);
		if(isAnimation) {
			iTweenManager.PlayWithHashTable(kANIMATION_NAME,
				0.0f, 1.0f,
				_timeAlphaAnimation,
				"updateAlpha", "linear", gameObject, "completeHideUpdate", gameObject
			);
		} else {
			updateAlpha(1.0f);
		}
	}

	/// <summary>
	/// A texture layer changes only when the name is not empty, its material exists and has a
	/// texture, and the current shader name differs; the shader's stored values are then applied to
	/// that material. Sprites change only when they hold an animation, and an empty name clears
	/// their custom shader.
	/// </summary>
	public void setTextureShader(string shaderName){
		Shader newShader = C.GM().StrMgr.Shaders.getShader(shaderName);

		if(TexRear.material != null && !string.IsNullOrEmpty(shaderName) && TexRear.material.mainTexture != null) {
			if(!TexRear.material.shader.name.Equals(newShader.name)) {
				TexRear.material.shader = newShader;
				C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexRear.material);
			}
		}

		if(TexCenter != null &&TexCenter.material != null && !string.IsNullOrEmpty(shaderName) && TexCenter.material.mainTexture != null) {
			if(!TexCenter.material.shader.name.Equals(newShader.name)) {
				TexCenter.material.shader = newShader;
				C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexCenter.material);
			}
		}

		if(TexFront.material != null && !string.IsNullOrEmpty(shaderName) && TexFront.material.mainTexture != null) {
			if(!TexFront.material.shader.name.Equals(newShader.name)) {
				TexFront.material.shader = newShader;
				C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, TexFront.material);
			}
		}

		SsSprite ssS = AniSpriteE;
		UIUnityRenderer ssSR = ssS.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
		if(ssS.Animation != null) {
			ssSR.customShaderName = shaderName;
			ssSR.customShader = string.IsNullOrEmpty(shaderName) ? null : newShader;

			if(ssSR != null) {
				ssSR.resetDrawCall();
			}
		}

		ssS = AniSpriteM;
		ssSR = ssS.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
		if(ssS.Animation != null) {
			ssSR.customShaderName = shaderName;
			ssSR.customShader = string.IsNullOrEmpty(shaderName) ? null : newShader;

			if(ssSR != null) {
				ssSR.resetDrawCall();
			}
		}

	}

	public void showAniObjs() {

	}

	public void showAniMsgObjs() {

	}

	public void showAnimationRearTex(Texture tex, string shaderName) {
		// A null texture hides the rear layer instead of showing it.
		if(tex != null) {
			showAnimationTex(TexRear, tex, shaderName);
		} else {
			hideAnimationRearTex();
		}
	}
	

	/// <summary>
	/// With a material, the shader is looked up by name, or "Default" is used when the name is
	/// empty, and the texture goes on the material; without one it goes on the UITexture. The layer
	/// is then sized to the texture and enabled at alpha 0 when fades are used, or 1 otherwise. The
	/// texture must not be null; callers check it.
	/// </summary>
	void showAnimationTex(UITexture tex, Texture texture, string shaderName) {
		if(tex != null && tex.material != null) {
			if(!string.IsNullOrEmpty(shaderName)) {
				Shader newShader = (Shader)C.GM().StrMgr.Shaders.getShader(shaderName);

				if(!tex.material.shader.name.Equals(newShader)) {
					tex.material.shader = newShader;
					C.GM().StrMgr.ShaderValues.setMaterialValues(shaderName, tex.material);
				}
			}else {
				if(!tex.material.shader.name.Equals("Default")) {
					tex.material.shader = Shader.Find("Default");
				}
			}

			tex.material.mainTexture = texture;
		}
		else {
			tex.mainTexture = texture;
		}

		tex.width = texture.width;
		tex.height = texture.height;

		tex.enabled = true;
		tex.gameObject.SetActive(true);

		if(!IsAlphaAnimation) {
			tex.alpha = 1f;
		} else {
			tex.alpha = 0f;
		}
	}

	/// <summary>
	/// Shows the animation center tex.
	/// </summary>
	/// <param name="tex">Tex. もしnullだったらから定位と同じ動作　（中立用）</param>
	public void showAnimationCenterTex(Texture tex, string shaderName) {
		// The center is hidden when either the texture or the layer itself is missing.
		if(tex != null && TexCenter != null) {
			showAnimationTex(TexCenter, tex, shaderName);	
		} else{
			hideAnimationCenterTex();
		}
	}

	public void showAnimationFrontTex(Texture tex, string shaderName) {
		if(tex != null) {
			// Anchors the front layer by the rear's size: a 512 by 1024 rear puts it at (-256,
			// 512).
			csAssistFunc.LocalTransformSetXAndY(TexFront.transform, -(TexRear.width / 2), TexRear.height / 2);
			showAnimationTex(TexFront, tex, shaderName);
		}
		else {
			hideAnimationFrontTex();
		}
	}

	/// <summary>
	/// Shows the animation.
	/// [公開]キャラクターの表情などを変更する
	/// </summary>
	/// <param name="isResetTransform">false = EditMode</param>
	public void showAnimation(SsSprite ssSprite, SsAnimation anime, int cnt, bool isResetTransform, bool isPlay, string shader) {
		// A null animation leaves the sprite unchanged.
		if(anime != null) {
			Shader newShader = C.GM().StrMgr.Shaders.getShader(shader);
			// "IGNORE" keeps the animation's own materials and turns off shader override on the
			// renderer.
			bool isOverrideShader = !shader.Equals("IGNORE");
			if(isOverrideShader) {
				foreach(SsImageFile imageFile in anime.ImageList) {
					foreach(Material material in imageFile.materials) {
						// Each image material gets the looked-up shader. When none is found, a
						// material already on "Custom/SixDoubtsBlur" has its blur reset to 0
						// instead.
						if (material != null && newShader != null) {
							material.shader = newShader;
							C.GM().StrMgr.ShaderValues.setMaterialValues(shader, material);
						} else if (material != null && material.shader.name.Equals("Custom/SixDoubtsBlur") && material.HasProperty("_BlurSize")) {
							material.SetFloat("_BlurSize",0f);
						}
					}
				}
			}

			UIUnityRenderer uiUniRenderer = ssSprite.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
			uiUniRenderer.isOverrideShader = isOverrideShader;
			uiUniRenderer.customShaderName = shader;
			uiUniRenderer.customShader = newShader;

			// When hidden with fades on, the mesh renderer is off for this frame and delay turns
			// it back on the next. Alpha is also forced to 0 after Play below.
			if(_isAlphaAnimation) {
				if(_isHide) {
					StartCoroutine(delay(ssSprite));
					MeshRenderer ren =ssSprite.GetComponent<MeshRenderer>() as MeshRenderer;
					ren.enabled = false;
				}
			}else {
				// Without fades, a hidden character's sprite is made fully opaque right away.
				if(_isHide) {
					uiUniRenderer.alpha = 1f;
					setAniAlpha(ssSprite.GetParts(), 1);
				}
			}

			ssSprite.enabled = true;
			ssSprite.gameObject.SetActive(true);

			ssSprite.Animation = anime;
			ssSprite.PlayAtStart = false;
			// Negative counts become 1; 0 passes through, and showAnimationM always passes 0.
			if(cnt < 0) {
				cnt = 1;
			}
			ssSprite.PlayCount = cnt;
			if(isPlay) {
				ssSprite.Play();
			} else {
				ssSprite.Pause();
			}

			// Runs after Play, so any alpha set while starting is overwritten with 0.
			if(_isAlphaAnimation && _isHide) {
				uiUniRenderer.alpha = 0;
				setAniAlpha(ssSprite.GetParts(), 0);
			}

			if(uiUniRenderer != null) {
				uiUniRenderer.resetDrawCall();
			}

			// False keeps the sprite's current position (the EditMode case).
			if(isResetTransform) {
				csAssistFunc.LocalTransformSetXAndY(ssSprite.transform, 0, 0);
			}
		}
	}

	/// <summary>
	/// Waits one frame, then re-enables the mesh renderer that showAnimation switched off.
	/// </summary>
	IEnumerator delay(SsSprite ssSprite) {
		yield return null;
		MeshRenderer meshRen =ssSprite.GetComponent<MeshRenderer>() as MeshRenderer;
		meshRen.enabled = true;
	}

	public void showAnimationE(SsAnimation animeE, int cnt, bool isResetTransform, string shader, bool isPlay) {
		// Cancels a pending delayed start, which would otherwise restart the new animation from
		// frame 0.
		StopCoroutine("playAnimationEye");

		showAnimation(AniSpriteE, animeE, cnt, isResetTransform, isPlay, shader);
	}

	public void showAnimationE(SsAnimation animeE, int cnt, bool isResetTransform, string shader) {
		showAnimationE(animeE, cnt, isResetTransform, shader, true);
	}

	public void showAnimationM(SsAnimation animeM, bool isResetTransform, string shader, bool isPlay) {
		showAnimation(AniSpriteM, animeM, 0, isResetTransform, isPlay, shader);
	}

	public void resetFinishAnimationEDelegate() {
		// Assigning null drops every subscriber at once, including ones added through
		// setFinishAnimationEDelegate.
		AniSpriteE.AnimationFinished = null;
	}

	public void setFinishAnimationEDelegate(SsSprite.AnimationCallback callback) {
		AniSpriteE.AnimationFinished += callback;
	}

	public void unsetFinishAnimationEDelegate(SsSprite.AnimationCallback callback) {
		AniSpriteE.AnimationFinished -= callback;
	}

	public void setTransformAnimations(Vector2 vec) {
		csAssistFunc.LocalTransformSetXAndY(AniSpriteE.transform, vec.x , vec.y  );
		csAssistFunc.LocalTransformSetXAndY(AniSpriteM.transform, vec.x, vec.y);
		if(TexCenter != null) {
			csAssistFunc.LocalTransformSetXAndY(TexCenter.transform, vec.x, vec.y);
		}
	}

	/// <summary>
	/// Pauses the E sprite now and restarts it from frame 0 after delay seconds through
	/// playAnimationEye.
	/// </summary>
	public void playAnimationE(float speed, float delay) {
		AniSpriteE.Pause();
		AniSpriteE.Speed = speed;
		StartCoroutine("playAnimationEye", delay);
	}

	public void setAnimationFrameM(float frame) {
		if(AniSpriteM.Animation != null) {
			AniSpriteM.AnimFrame = frame;
		}
	}

	/// <summary>
	/// Restarts from frame 0. With fewer than 10 characters (say 6) the mouth plays once up to
	/// frame 15. At 10 or more it loops with PlayCount 0 over the animation's full range.
	/// </summary>
	public void playAnimationM(float speed, int strCnt) {
		AniSpriteM.Pause();
		AniSpriteM.AnimFrame = 0f;
		AniSpriteM.Speed = speed;
		if(checkMinStrCnt(strCnt)) {
			AniSpriteM.PlayCount = 1;
			AniSpriteM.EndFrame = 15; // DefaultMouthFrameに任せるとうまく動かなかった
		} else {
			AniSpriteM.PlayCount = 0;		// ループさせて無理やりあわせる
			if(AniSpriteM.Animation != null) {
				AniSpriteM.EndFrame = AniSpriteM.Animation.EndFrame;
			}
		}
		AniSpriteM.Play();
	}

	IEnumerator playAnimationEye(float delay) {
		yield return new WaitForSeconds(delay);
		AniSpriteE.AnimFrame = 0f;
		AniSpriteE.Play();
	}

	private void evFinishMouthAnimation(SsSprite sprite) {
		// When the M animation ends, it rests on _defaultMouthFrame if that lies within the
		// animation. With end frame 15, a default of 3 sets frame 3, while 20 leaves the frame
		// unchanged.
		if(_defaultMouthFrame <= sprite.Animation.EndFrame) {
			sprite.AnimFrame = _defaultMouthFrame;
		}	
	}

	public override void updateForcingAlpha(float val) {
		// Ignored while hidden. Unlike updateAlpha, it sets every layer and sprite part whether or
		// not fades are enabled.
		if(_isHide) {
			return;
		}
		TexRear.alpha = val;
		TexFront.alpha = val;
		if(TexCenter != null) {
			TexCenter.alpha = val;
		}

		UIUnityRenderer render = AniSpriteE.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
		if(render != null) {
			render.alpha = val;
		}

		render = AniSpriteM.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
		if(render != null) {
			render.alpha = val;
		}
		if(AniSpriteE.GetParts() != null) {
			foreach(SsPart p in AniSpriteE.GetParts()) {
				p.ForceAlpha(val);
			}
		}

		if(AniSpriteM.GetParts() != null) {
			foreach(SsPart p in AniSpriteM.GetParts()) {
				p.ForceAlpha(val);
			}
		}
	}

	/// <summary>
	/// Tween callback for both fades. The texture layers and sprite parts follow val only when
	/// fades are on, while the two renderers' alpha is always set.
	/// </summary>
	protected override void updateAlpha(float val) {
		base.updateAlpha(val);
		if(_isAlphaAnimation) {
			TexRear.alpha = val;
			TexFront.alpha = val;
			if(TexCenter != null) {
				TexCenter.alpha = val;
			}
		}

		UIUnityRenderer render = AniSpriteE.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
		if(render != null) {
			render.alpha = val;
		}

		render = AniSpriteM.GetComponent<UIUnityRenderer>() as UIUnityRenderer;
		if(render != null) {
			render.alpha = val;
		}


		if(_isAlphaAnimation) {
			setAniAlpha(AniSpriteE.GetParts(), val);
			setAniAlpha(AniSpriteM.GetParts(), val);

		}

	}

	void setAniAlpha(SsPart[] parts, float val) {
		// Null part arrays are skipped.
		if(parts != null) {
			foreach(SsPart p in parts) {
				p.ForceAlpha(val);
			}
		}
	}

	/// <summary>
	/// Completion callback of both fades and the direct path of hideObjs(false). It does nothing
	/// once playFadeAnimation has cleared _isHide. When hiding, it disables every layer, drops the
	/// E finish callbacks, clears animations and material textures, and sets alpha to 0.
	/// </summary>
	void completeHideUpdate() {
		if(_isHide) {
			StopCoroutine("playAnimationEye");
			AniSpriteE.enabled = false;
			AniSpriteE.gameObject.SetActive(false);
			resetFinishAnimationEDelegate();
			AniSpriteE.Animation = null;

			AniSpriteM.enabled = false;
			AniSpriteM.gameObject.SetActive(false);
			AniSpriteM.Animation = null;

			TexRear.enabled = false;
			TexRear.gameObject.SetActive(false);
			if(TexRear.material != null) {
				TexRear.material.mainTexture = null;
			}
			TexFront.enabled = false;
			TexFront.gameObject.SetActive(false);
			if(TexFront.material != null) {
				TexFront.material.mainTexture = null;
			}

			if(TexCenter != null) {
				TexCenter.enabled= false;
				TexCenter.gameObject.SetActive(false);
				if(TexCenter.material != null) {
					TexCenter.material.mainTexture = null;
				}
			}

			updateAlpha(0f);
		}
	}
}
