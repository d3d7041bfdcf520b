/*
 * Plays the money story's end animation with its sound effect, then routes to the next view or
 * scene. Start begins two separate loads, a sound effect and an animation file, and each has its
 * own callback. Each callback sets a flag and calls playAniAndSe, which starts playback only once
 * both flags are set. When the animation finishes, an optional clear-item popup is shown, and then
 * delayNextProc picks the destination from the end type and the clear flag. Init has to supply
 * _data before Start runs.
 */
using UnityEngine;

using System.Collections;

public class csStoryResultMoneyPage : csStoryResultBase {
	// PROPERTY -------------------------------------------
	// protected ----------------------
	[SerializeField]
	protected SsSprite _spriteAniEnding = null;

	protected csStoryResultSwapData.Money _data = null;

	// private ------------------------
	private AudioClip _se = null;
	private SsAnimation _ani = null;

	/// <summary>
	/// Each flag is set by its own load callback, and together they gate playAniAndSe, whichever
	/// load finishes last.
	/// </summary>
	private bool isSeLoad = false;
	private bool isAniLoad = false;

	// METHOD ---------------------------------------------
	// PUBLIC -------------------------
	// Unity Function -----------------
	protected override void Awake() {
		base.Awake();
	}

	protected override void Start() {
		base.Start();

		if (_data != null) {
			GM.DrawLoading();
			GM.SoundMgr.loadSeFile("Sound/" + _data.EndAnimationSE, evFinishedLoadSE);
			// The two DrawLoading calls are matched by the StopLoading call in each of the two
			// load callbacks.
			GM.DrawLoading();

			// The background music is switched for every end type except Dobon.
			if (_data.SceEndType != csStoryDatasMoney.EndType.Dobon) {
				GM.SoundMgr.playBGM("Project/Money/Sound/bgm_home");
			}

			ResourcesLoadFromLocal loader = gameObject.AddComponent<ResourcesLoadFromLocal>();
			loader.LoadFile(("STEND/"), _data.EndAnimationFile, typeof(SsAnimation), evFinishLoadAni);
		}
	}

	private void evFinishLoadAni(object obj, AssetBundle bundle) {
		// If the loader gave no object directly, this falls back to loading the asset named by
		// EndAnimation from the bundle.
		if (obj == null && bundle != null && string.IsNullOrEmpty(_data.EndAnimation) == false) {
			obj = bundle.Load(_data.EndAnimation, typeof(SsAnimation));
		}
		if (obj != null) {
			_ani = obj as SsAnimation;
		}

		if (bundle != null) {
			bundle.Unload(false);
			bundle = null;
		}

		GM.StopLoading();

		isAniLoad = true;

		playAniAndSe();
	}

	private void evFinishedLoadSE(AudioClip audio) {
		_se = audio;
		GM.StopLoading();
		isSeLoad = true;

		playAniAndSe();
	}

	private void playAniAndSe() {
		if (isSeLoad == true && isAniLoad == true) {
			GM.SoundMgr.play(_se);
			// A null _ani makes startAnimation call evFinishAnimation directly, so the flow still
			// continues.
			startAnimation(_ani);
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
		StartCoroutine(delayNextProc());
	}

	private void evFinishAnimation(SsSprite sprite) {
		// Both popup callbacks lead to OnNextProc, so closing the popup by either route continues
		// the flow.
		if (_data.isClearItem) {
			csPopup.showFitPopupOK(
				string.Empty,
				_data.ClearItemTitle,
				_data.ClearItemMessage,
			(key) => {
				OnNextProc();
			},
			(key) => {
				OnNextProc();
			});
		} else {
			OnNextProc();
		}
	
	}

	private void moveMapPage() {
		csStoryMapMoneySwapData swapData = new csStoryMapMoneySwapData(
			csGameManager.SceneState.NONE, 1, 0);
		// The new swap data carries the current story's master id and a copy of this result's
		// clear info into the map scene.
		swapData.setData(GM.GameInfo.CurrentStoryInfo.SceMasterId);
		swapData.ClearInfoData.copyData(_data.ClearInfoData);

		GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, swapData);
	}

	IEnumerator delayNextProc() {
		yield return new WaitForSeconds(1.5f);

		gameObject.SetActive(false);

		// SceEndType is tested first, so a Dobon end goes to the Dobon advice view whatever
		// ClearFlag holds. GMGE and GOODALL go to the map, ALLEND and NOEF go home, and any other
		// flag shows the good/normal advice view.
		if (_data.SceEndType == csStoryDatasMoney.EndType.Dobon) {
			LoadViewWithType(csStoryResult.StoryResultType.MoneyDobonAdvice);

			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = DOBON");
			}
		} else if (_data.ClearFlag == csStoryResultSwapData.Money.ClearType.GMGE) {
			moveMapPage();

			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = GMGE");
			}
		} else if (_data.ClearFlag == csStoryResultSwapData.Money.ClearType.GOODALL) {
			moveMapPage();
			
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = GOODALL");
			}
		} else if (_data.ClearFlag == csStoryResultSwapData.Money.ClearType.ALLEND) {
			GM.MoveSceneHome();
			
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = ALL END");
			}
		} else if (_data.ClearFlag == csStoryResultSwapData.Money.ClearType.NOEF) {
			GM.MoveSceneHome();
			
			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = NO EFFECT");
			}
		} else { //normal
			LoadViewWithType(csStoryResult.StoryResultType.MoneyGoodNormalAdvice);

			if (C.IsCheckEndingFlagDebugLog) {
				MyDebug.Log("END FLOW = NORMAL");
			}
		}
	}

	// Common -------------------------
}
