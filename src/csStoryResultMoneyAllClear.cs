/*
 * Plays the all-clear ending animation and then returns home. Start shows the loading indicator
 * and loads the animation file from the STEND/ folder. The load callback hides the indicator and
 * passes the result to startAnimation. If no animation is obtained, the finish handler runs at
 * once, so home is reached either way.
 */
using UnityEngine;


public class csStoryResultMoneyAllClear : csStoryResultBase {
	// PROPERTY -------------------------------------------
	// protected ----------------------
	[SerializeField]
	protected SsSprite _spriteAniEnding = null;

	protected csStoryResultSwapData.Money _data = null;
	// METHOD ---------------------------------------------
	// PUBLIC -------------------------
	// Unity Function -----------------
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();

		GM.DrawLoading();
		// _data is set only by Init, so Init has to run before Start for the animation to load.
		if (_data != null) {
			ResourcesLoadFromLocal loader = gameObject.AddComponent<ResourcesLoadFromLocal>();
			loader.LoadFile(("STEND/"), _data.AllEndAnimationFile, typeof(SsAnimation), (obj, bundle) => {
				SsAnimation anim = null;
				// If the loader returned only a bundle, the asset named by AllEndAnimation is
				// loaded from that bundle by name.
				if (obj == null && bundle != null && string.IsNullOrEmpty(_data.AllEndAnimation) == false) {
					obj = bundle.Load(_data.AllEndAnimation, typeof(SsAnimation));
				}
				if (obj != null) {
					anim = obj as SsAnimation;
				}

				if (bundle != null) {
					// Unload(false) frees the bundle but keeps the already loaded animation
					// usable.
					bundle.Unload(false);
					bundle = null;
				}

				GM.StopLoading();
				startAnimation(anim);
			});
		}
	}

	public override void Init(csStoryResultSwapData data) {
		_data = data.MoneyData;
	}

	void OnDestroy() {
		if (_spriteAniEnding != null) {
			_spriteAniEnding.AnimationFinished -= evFinishAnimation;
		}
	}

	private void startAnimation(SsAnimation spriteAnimation) {
		if (spriteAnimation != null) {
			UIUnityRenderer renderer = _spriteAniEnding.GetComponent<UIUnityRenderer>();
			renderer.customShaderName = ("Unlit/Transparent Colored");
			renderer.customShader = Shader.Find("Unlit/Transparent Colored");

			_spriteAniEnding.enabled = true;
			_spriteAniEnding.gameObject.SetActive(true);
			_spriteAniEnding.Animation = spriteAnimation;
			_spriteAniEnding.PlayCount = 1;
			_spriteAniEnding.Play();
			_spriteAniEnding.AnimationFinished += evFinishAnimation;

			if (renderer != null) {
				renderer.resetDrawCall();
			}
		} else {
			evFinishAnimation(null);
		}
	}

	public void OnNextProc() {
		GM.MoveSceneHome();
	}

	private void evFinishAnimation(SsSprite sprite) {
		OnNextProc();
	}
}
