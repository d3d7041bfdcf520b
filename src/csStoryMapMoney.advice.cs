/*
 * Shows a full-screen advice page: an effect animation with a sound, followed by a typed message
 * and an image. createInstanceFromPrefab loads the page, and Init must set the ClearInfo before
 * Start runs. Start loads the sound and the sprite animation asynchronously. Each completion
 * callback sets its flag, and playAniAndSe starts both only once both flags are set, in whatever
 * order the loads finish. When the animation ends, or at once if none loaded, delayNextProc waits
 * 1.5 seconds, shows an optional popup message and then the advice. The next button appears when
 * typing finishes.
 */
using System.Collections;
using UnityEngine;

public class csStoryMapMoneyAdvice : csFullSCComponentBase
{
	#region properties
	[SerializeField]
	protected SsSprite _spriteAniEnding;	// アニメーションさせるスプライト
	[SerializeField]
	protected UITexture _texAdvice;	// アドバイスのテクスチャ
	[SerializeField]
	protected TypeEffect _typeEffect;		// 会話用効果
	[SerializeField]
	protected GameObject _objBtn;		// 次に進むボタンオブジェクト
	[SerializeField]
	protected GameObject _objFocus;		// フォーカス中のオブジェクト
	protected csStoryMapMoneySwapData.ClearInfo _data;
	public static csStoryMapMoneyAdvice createInstanceFromPrefab()
	{
		var zRoot = C.MAINROOT();
		var instance = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneyAdvice>(zRoot, "StoryMap", "MapAdvicePage");
		return instance;
	}
	private AudioClip _se;	// アニメーションと会話boxが出る時に再生するsound
	private SsAnimation _ani;	// エフェクトアニメーション
	private bool _isSeLoad = false;	// 効果sound loadしたかどうかFlag
	private bool _isAniLoad = false;	// 効果animation loadしたかどうかFlag
	/// <summary>
	/// This is set only by setFocusPosition; while it is false, showAdviceMessage leaves the focus
	/// object hidden.
	/// </summary>
	private bool _isSetFocusPos;	// focus位置をセットしたかどうか
	private Vector3 _posFocus = Vector3.zero;	// focus位置
	#endregion
	#region Unity functions
	protected override void Awake ()
	{
		base.Awake();
		// Typing speed is 30 characters per second. The next button and focus marker stay hidden
		// until the advice is shown.
		_typeEffect.charsPerSecond = 30;
		_objBtn.SetActive(false);
		_objFocus.SetActive(false);
	}

	protected override void Start()
	{
		base.Start();
		// Without Init data, Start loads nothing, so playAniAndSe is never reached from here.
		if(_data != null)
		{	// 最初のstep、sound、animation読込み
			// DrawLoading is called once per load, and each completion callback calls StopLoading
			// once to match it.
			GM.DrawLoading();
			// 読込む
			GM.SoundMgr.loadSeFile("Sound/" + _data.MapAniSe, new csSoundManager.FinishedLoadSe(evFinishedLoadSE));
			GM.DrawLoading();
			// 読込む
			var resLoader = base.gameObject.AddComponent<ResourcesLoadFromLocal>();
			resLoader.LoadFile("STEND/", _data.MapAniFile, typeof(SsAnimation), new ResourcesLoadFromLocal.FinishLoadWithBundle(evFinishLoadAni));   // 読込開始
		}
	}
	#endregion

	#region procedure functions
	// animation load完了
	private void evFinishLoadAni(object obj, AssetBundle bundle)
	{
		// The loader may hand back the asset directly. If it does not, the asset is looked up in
		// the bundle by the MapAni name.
		if((obj == null) && bundle != null && !string.IsNullOrEmpty(_data.MapAni))
		{	// objがnull、bundleが取得できて、MapAni名取得できれば 
			// objを作る
			obj = bundle.Load(_data.MapAni, typeof(SsAnimation));		// 効果animation取得
		}
		if(obj != null)
		{	// objが取得出来たら、
			// animation得る
			_ani = obj as SsAnimation;
		}
		if(bundle != null)
		{	// bundleが取得出来たら、
			// bundle解放
			bundle.Unload(false);
			bundle = null;
		}
		
		GM.StopLoading();
		// animation load完了記録
		_isAniLoad = true;
		// 効果	
		playAniAndSe();
	}

	// sound load完了
	private void evFinishedLoadSE(AudioClip audio)
	{
		_se = audio;
		GM.StopLoading();
		// sound load完了記録
		_isSeLoad = true;
		// 効果
		playAniAndSe();
	}

	// 効果 : animationとsoundが両方loadされたとき
	private void playAniAndSe()
	{
		// Either load can finish first; only the second callback passes this check and starts
		// sound and animation together.
		if (_isSeLoad && _isAniLoad)
		{	// soundとanimationが両方loadされたら、再生開始
			// sound再生
			GM.SoundMgr.play(_se);
			// animation開始
			startAnimation(_ani);
		}
	}

	// 初期data作り
	public void Init(csStoryMapMoneySwapData.ClearInfo data)
	{
		_data = data;
	}
	public void setFocusPosition(Vector3 vec)
	{
		_isSetFocusPos = true;
		_posFocus = vec;
	}
	#endregion
	
	// クリアアニメ
	#region clear animation functions
	private void OnDestroy()
	{
		if(_spriteAniEnding != null)
		{	// animation終了イベント解除
			_spriteAniEnding.AnimationFinished -= evFinishAnimation;
		}
	}

	// animation開始
	private void startAnimation(SsAnimation spriteAnimation)
	{
		if(spriteAnimation != null)
		{
			UIUnityRenderer ren = _spriteAniEnding.GetComponent<UIUnityRenderer>();
			ren.customShaderName = "Unlit/Transparent Colored";
			ren.customShader = Shader.Find("Unlit/Transparent Colored");

			// 描画を有効にする
			_spriteAniEnding.enabled = true;
			_spriteAniEnding.gameObject.SetActive(true);
			_spriteAniEnding.Animation = spriteAnimation;
			// A play count of 1 runs the animation once, so AnimationFinished fires and leads on
			// to delayNextProc.
			_spriteAniEnding.PlayCount = 1;
			_spriteAniEnding.Play();
			// The handler added here is removed in OnDestroy.
			_spriteAniEnding.AnimationFinished += evFinishAnimation;

			if(ren != null)
			{
				ren.resetDrawCall();
			}
		}
		else
		{
			// animation終了
			evFinishAnimation(null);
		}
	}

	// 次に進む
	public void OnNextProc()
	{
		// This starts the same delayed sequence that the end of the animation starts.
		StartCoroutine(delayNextProc());
	}
	#endregion

	// 会話
	#region Advice functions
	// advice story display
	private void showAdviceMessage()
	{
		if (_isSetFocusPos)
		{
			_objFocus.transform.position = _posFocus;
			_objFocus.SetActive(true);
		}
		// エフェクト表示を非表示にする
		_spriteAniEnding.gameObject.SetActive(false);
		// The message and the image are each placed at coordinates taken from the ClearInfo data.
		csAssistFunc.LocalTransformSetXAndY(_typeEffect.transform, _data.MapContentPosX, _data.MapContentPosY);
		_typeEffect.SetText(_data.MapContent, 0);
		_typeEffect.evFinishTypeEffect += delegate { 
			// 次に進むボタンを表示する
			_objBtn.SetActive(true); 
		};
		// 表示image.、load
		_texAdvice.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("STEND/" + _data.MapImg);
		// 表示位置設定
		csAssistFunc.LocalTransformSetXAndY(_texAdvice.transform, _data.MapImgPosX, _data.MapImgPosY);
		_texAdvice.MakePixelPerfect();
	}
	#endregion

	// 次の手順へ行く。
	#region next step functions
	// animation終了後、次の手順へ
	private void evFinishAnimation(SsSprite sprite)
	{
		StartCoroutine(delayNextProc());
	}

	private void moveMapPage()
	{
		// The swap data is built for the current story's master id and carries this page's
		// ClearInfo back. The scene then changes without being pushed on the scene stack.
		var socMap = new csStoryMapMoneySwapData(csGameManager.SceneState.NONE, 1, 0);
		socMap.setData(GM.GameInfo.CurrentStoryInfo.SceMasterId);
		socMap.ClearInfoData.copyData(_data);
		GM.MoveSceneNoStack(csGameManager.SceneState.STORY_MAP, socMap);
	}

	private IEnumerator delayNextProc()
	{
		yield return new WaitForSeconds(1.5f);
		if(!string.IsNullOrEmpty(_data.MapPopMessage))
		{
			// Both callbacks given to the popup call showAdviceMessage, so either response goes on
			// to the advice.
			csPopup.showFitPopupOK(string.Empty, string.Empty, _data.MapPopMessage,
				(key)=> {
					// 解説文表示
	                showAdviceMessage();
	        		} , (key)=> { 
					// 解説文表示
	                showAdviceMessage();
	        		}, null);
		}
		else
		{	// 解説文表示
			showAdviceMessage();
		}
	}
	#endregion

	// advice pageからの close閉じ処理
	public void OnCloaseAdvice()
	{
		// 戻るprocess OnBack呼び出し
		OnBack(); 
	}
}
