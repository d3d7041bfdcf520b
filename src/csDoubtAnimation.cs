/*
 * Plays a doubt cut-in. An Animation on this object calls the ev* methods at keyframes. Those
 * calls show and play a separate character animation (_animDoubtChar), spawn a particle prefab,
 * and raise evDoubtStartOrb and evAnimationEnd for listeners. SetChar must run before
 * evCallDoubtChar, because the character animation is only shown once a csTalkChar is set. SetChar
 * also copies the background and rainbow flags, so BGActive and RainbowActive must be set before
 * it.
 */
using UnityEngine;

// 画像アップにてキャラ疑惑アニメーションを制御するクラス
public class csDoubtAnimation : MonoBehaviour {
	
	public delegate void DoubtAnimationEnd();
	public event DoubtAnimationEnd evAnimationEnd;
	public delegate void DoubtStartOrb();
	public event DoubtStartOrb evDoubtStartOrb;
	
	[SerializeField]
	private Animation 		_animation;
	
	[SerializeField]
	private GameObject		_objParticle;

	[SerializeField]
	private bool			_bgActive;

	[SerializeField]
	private bool			_rainbowActive;

	[SerializeField]
	private csDoubtCharAnimation	_animDoubtChar;

	private csTalkChar				_talkChar;


	// Getter/Setter
	public bool BGActive {
		set { _bgActive = value; }
		get { return _bgActive; }
	}

	public bool RainbowActive {
		set { _rainbowActive = value; }
		get { return _rainbowActive; }
	}

	private void Awake()
	{
		// はじめは非表示
		if (_animDoubtChar != null) {
			// Hidden until evCallDoubtChar activates it, so it stays invisible until the animation
			// reaches that keyframe.
			_animDoubtChar.gameObject.SetActive(false);
		}
	}
	
	public void DestoryObjs() {
		if (_animDoubtChar != null) {
			// Destroyed on its own because SetChar reparents it under the character's parent,
			// where it no longer goes away with this object.
			Destroy(_animDoubtChar.gameObject);
		}
		Destroy (this.gameObject);
	}
	
	public void SetEyeAnimation(SsAnimation anim) {
		if (_animDoubtChar != null) {
			_animDoubtChar.ChangeFaceEye = anim;
		}
	}
	
	public void SetMouthAnimation(SsAnimation anim) {
		if (_animDoubtChar != null) {
			_animDoubtChar.ChangeFaceMouth = anim;
		}
	}

	// Charを設定
	public void SetChar (csTalkChar talkChar) {
		_talkChar			= talkChar;
		if (_animDoubtChar != null && _talkChar != null) {
			// Putting it under the character's parent and then copying the character's
			// localPosition places it over the talking character in the same coordinate space.
			_animDoubtChar.transform.parent					= _talkChar.gameObject.transform.parent.gameObject.transform;
			_animDoubtChar.SetBGActive(_bgActive);
			_animDoubtChar.SetRainbowActive(_rainbowActive);
			_animDoubtChar.SetChar(_talkChar);
			_animDoubtChar.gameObject.transform.localPosition	= _talkChar.gameObject.transform.localPosition;		
		}
	}
	
	public void evDisableTexture() {
		if (_animDoubtChar != null) {
			_animDoubtChar.evDisableTexture();
		}
	}

	public void evStartAnimation () {
	}
	

	// アニメーションから呼び出し
	public void evCallDoubtChar() {
		if (_animDoubtChar != null && _talkChar != null) {
			_animDoubtChar.gameObject.SetActive(true);
			_animDoubtChar.animation.Play();
		}
	}
	
	// アニメーションから呼び出し
	private void evStartLightOrb() {
		if (evDoubtStartOrb != null) {
			evDoubtStartOrb();
		}
	}
	
	// アニメーションから呼び出し
	public void evCallParticle() {
		if (_objParticle != null) {
			GameObject particle				= NGUITools.AddChild(gameObject, _objParticle);
			particle.transform.localPosition	= new Vector3(0, 0, 0);
			UIUnityRenderer[] uiRenderers	= particle.GetComponents<UIUnityRenderer>();
			foreach(UIUnityRenderer uiRenderer in uiRenderers) {
				// Every UIUnityRenderer on the spawned root gets the fixed depth 200 so the
				// particles draw in front of lower-depth widgets.
				uiRenderer.depth				= 200;
			}
		}
	}
	
	// アニメーションから呼び出し
	public void evFinishAnimation() {    
		if (evAnimationEnd != null) {
			evAnimationEnd();
		}
	}
}
