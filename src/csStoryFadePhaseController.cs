/*
 * Plays full-screen story transitions, either by animating a grid of atlas sprites or by running a
 * shader over a screenshot of the current screen. LoadAnimations turns a set of effect names into
 * csFadeInfo entries and builds a hidden sprite grid for each non-capture type. StartFadeIn or
 * StartFadeOut then makes one entry the current fade, and no other fade can start until evEnd
 * clears it. Sprite fades drive evUpdate through an iTween value tween. Capture fades first
 * request a screenshot, and its result callback starts a tween that drives evUpdateCapture
 * instead. preCapture can take that screenshot ahead of time, and evFadeEnd reports each finished
 * fade.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csStoryFadePhaseController : MonoBehaviour {

	/// <summary>
	/// Raised when a screenshot requested through preCapture has arrived and been stored for the
	/// next fade start.
	/// </summary>
	public delegate void CaptureEnd();
	public event CaptureEnd evCaptureEnd;

	/// <summary>
	/// Raised from evEnd with the finished fade's info, while CurrentFadeInfo still holds it.
	/// </summary>
	public delegate void FadeEnd(csFadeInfo info);
	public event FadeEnd evFadeEnd;

	public UIAtlas _atlasNormal;
	/// <summary>
	/// The static copies are filled in Awake because csFadeInfo builds its sprites without a
	/// reference to this component; they hold the values of the most recently awakened controller.
	/// </summary>
	public static UIAtlas sAtlasNormal = null;

	public static UIAtlas sAtlasFlash;
	public UIAtlas _atlasFlash;

	public static string sNameNormal;
	public string _nameNormal;
	
	public static string sNameFadeSpd;
	public string _nameFadeSpd;

	/// <summary>
	/// _isPreCapture marks a screenshot requested ahead of the fade; _preCapture keeps its texture
	/// until a fade start uses it or evEnd drops it.
	/// </summary>
	bool _isPreCapture;
	Texture2D _preCapture;

	#region SERIALIZED

	[SerializeField] UIPanel _panelCaptures;
	[SerializeField] UITexture _textureCaptures;
	[SerializeField] UITexture _textureCapturesFront;
	[SerializeField] csScreenCapture _screenCapture;

	#endregion

	/// <summary>
	/// Loaded effects by name; null until LoadAnimations runs and again after RemoveAnimations, and
	/// FadeInfoForKey, preCapture and the start methods read it without a null check.
	/// </summary>
	Dictionary<string, csFadeInfo> mFadeInfoDictionary;
	/// <summary>
	/// The fade in progress; while it is non-null, StartFadeIn, StartFadeOut and preCapture return
	/// false, until evEnd resets it.
	/// </summary>
	csFadeInfo mCurrentFadeInfo;
	public csFadeInfo CurrentFadeInfo { get { return mCurrentFadeInfo; } }

	void Awake()
	{
		sAtlasNormal = _atlasNormal;
		sAtlasFlash  = _atlasFlash;
		sNameNormal  = _nameNormal;
		sNameFadeSpd = _nameFadeSpd;

		// The capture panel stays hidden until a capture fade's screenshot arrives; screenshot
		// results are routed to evResultCapture.
		_panelCaptures.gameObject.SetActive(false);
		_screenCapture.evResultCapture += evResultCapture;
	}

	// 시나리오가 아닌 경우 (인연의시간)
	public void RemoveAnimations()
	{
		if (mFadeInfoDictionary != null)
		{
			// The parent of the first sprite is the root built by MakeSprites, so destroying it
			// removes the whole grid; entries without sprites are skipped.
			foreach (string key in mFadeInfoDictionary.Keys)
			{
				csFadeInfo info = mFadeInfoDictionary[key];
				if (info.Sprites != null)
					UnityEngine.Object.Destroy(info.Sprites[0][0].transform.parent.gameObject);
			}
			mFadeInfoDictionary.Clear();
			mFadeInfoDictionary = null;
		}
	}

	public void LoadAnimations(HashSet<string> animations)
	{
		// Starts from an empty table, so a null set leaves no effects loaded but later lookups
		// still work; grids from an earlier load are destroyed only by RemoveAnimations, so call
		// it first.
		mFadeInfoDictionary = null;
		mFadeInfoDictionary = new Dictionary<string, csFadeInfo>();

		if (animations == null)
			return;

		csGameManager gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		foreach (string ani in animations)
		{
			// Names with no matching entry are skipped; non-capture effects get their grid built
			// under this object, hidden until a fade starts.
			csFadeInfo info = gm.StrMgr.Fade.GetFadeInfo(ani);
			if (info != null)
			{
				if (!info.isCapture)
					info.MakeSprites(this.gameObject);
				mFadeInfoDictionary.Add(ani, info);
			}
		}
	}

	#region INFO

	public csFadeInfo FadeInfoForKey(string key)
	{
		if (string.IsNullOrEmpty(key) == false)
		{
			if (mFadeInfoDictionary.ContainsKey(key))
				return mFadeInfoDictionary[key];
		}
		return null;
	}

	#endregion

	#region ACTION

	/// <summary>
	/// Only a fade-in capture type can be pre-captured, and only while no fade runs and no earlier
	/// pre-capture is pending. The screenshot arrives in evResultCapture, which stores it and
	/// raises evCaptureEnd instead of starting the effect.
	/// </summary>
	public bool preCapture(string key)
	{
		if (string.IsNullOrEmpty(key) == false)
		{
			if (mCurrentFadeInfo == null)
			{
				if (mFadeInfoDictionary.ContainsKey(key))
				{
					if (_isPreCapture == false)
					{
						csFadeInfo info = mFadeInfoDictionary[key];
						if (info.isFadeInCapture)
						{
							_isPreCapture = true;
							_screenCapture.Take();
							return true;
						}
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Accepts any type between TYPE_FADEIN and TYPE_FADEOUT, sprite or capture. Returns true once
	/// the fade is set as current, even though a capture fade only starts animating when its
	/// screenshot arrives.
	/// </summary>
	public bool StartFadeIn(string key)
	{
		if (string.IsNullOrEmpty(key) == false)
		{
			if (mCurrentFadeInfo == null)
			{
				if (mFadeInfoDictionary.ContainsKey(key))
				{
					csFadeInfo info = mFadeInfoDictionary[key];
					if (info.isFadeIn)
					{
						mCurrentFadeInfo = info;

						if (!info.isCapture)
						{
							// The grid is shown before the tween so that the immediate evUpdate(1)
							// below draws it fully covering during the delay; the tween then runs
							// from 1 to 0 to uncover the screen.
							info.Sprites[0][0].transform.parent.gameObject.SetActive(true);
							iTweenManager.PlayWithHashTable(
								from: 1.0f, 
								to: 0.0f, 
								time: info.Duration, 
								delay: info.Delay, 
								onupdate: "evUpdate", 
								easetype: info.iTweenEaseType.ToString(), 
								loopType: iTween.LoopType.none, 
								target: gameObject, 
								oncomplete: "evEnd", 
								oncompletetarget: gameObject);
							evUpdate(1.0f);
						}
						else
						{
							// Without a stored screenshot, the old texture is cleared and a new
							// one is taken, and evResultCapture starts the tween later. With a
							// stored one, the flag is cleared first so that evResultCapture takes
							// its fade branch instead of storing the texture again.
							if (_isPreCapture == false)
							{
								_textureCaptures.material.mainTexture = null;
								_screenCapture.Take();
							}
							else
							{
								_isPreCapture = false;
								evResultCapture(_preCapture);
							}
						}

						return true;
					}
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Mirrors StartFadeIn for types after TYPE_FADEOUT, with the sprite tween running from 0 to 1
	/// so that the grid covers the screen by the end; evEnd leaves a fade-out grid active.
	/// </summary>
	public bool StartFadeOut(string key)
	{
		if (string.IsNullOrEmpty(key) == false)
		{
			if (mCurrentFadeInfo == null)
			{
				if (mFadeInfoDictionary.ContainsKey(key))
				{
					csFadeInfo info = mFadeInfoDictionary[key];
					if (info.isFadeOut)
					{
						mCurrentFadeInfo = info;

						if (!info.isCapture)
						{
							info.Sprites[0][0].transform.parent.gameObject.SetActive(true);
							iTweenManager.PlayWithHashTable(
								from: 0.0f,
								to: 1.0f,
								time: info.Duration,
								delay: info.Delay,
								onupdate: "evUpdate",
								easetype: info.iTweenEaseType.ToString(),
								loopType: iTween.LoopType.none,
								target: gameObject,
								oncomplete: "evEnd",
								oncompletetarget: gameObject);
							// Draws the uncovered starting state at once, before the tween's delay
							// runs out.
							evUpdate(0.0f);
						}
						else
						{
							if (_isPreCapture == false)
							{
								_textureCaptures.material.mainTexture = null;
								_screenCapture.Take();
							}
							else
							{
								_isPreCapture = false;
								evResultCapture(_preCapture);
							}
						}

						return true;
					}
				}
			}
		}

		return false;
	}

	public void HideAllFadeOutObjects()
	{
		// Fade-out grids stay visible after their fade ends; this hides them, and the capture
		// panel, after a short wait.
		StartCoroutine(DoHideAllFadeOutObjects());
	}

	System.Collections.IEnumerator DoHideAllFadeOutObjects()
	{
		// 하나가 페이드 아웃 중에 완료되는 타이밍에 다른 애가 페이드 아웃 시작하려고 하는 순간 숨겨진다
		// 0.0001초면 충분하기는 하지만.. 0.1초를 때려박기로.. (지워지지 않고 남아 있는 경우는 reload하면 로드되니까 문제는 없음)
		yield return new WaitForSeconds(0.1f);

		foreach (string key in mFadeInfoDictionary.Keys)
		{
			csFadeInfo info = mFadeInfoDictionary[key];
			if (info.isFadeOut && info.Sprites != null)
			{
				GameObject obj = info.Sprites[0][0].transform.parent.gameObject;
				if (obj.activeSelf)
				{
					obj.SetActive(false);
				}
			}
		}

		// The capture panel is hidden only when no screenshot is pending or stored for an upcoming
		// capture fade.
		if (_isPreCapture == false)
		{
			if (_preCapture == null)
				_panelCaptures.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Called with the tween value v in 0 to 1 and applies it to every cell of the current grid.
	/// Cells on the same diagonal share a wave index, and each wave plays in its own slice of v.
	/// With Waves 2 and v 0.75, cells with even x+y get (0.75-0)/0.5 = 1.5, clamped to 1, while odd
	/// ones get (0.75-0.5)/0.5 = 0.5.
	/// </summary>
	void evUpdate(float v)
	{
		for (int y = 0; y < (mCurrentFadeInfo.SplitV + 1); ++y)
		{
			for (int x = 0; x < (mCurrentFadeInfo.SplitH + 1); ++x)
			{
				UISprite sprite = mCurrentFadeInfo.Sprites[y][x];

				int waveIndex = (x + y) % mCurrentFadeInfo.Waves;
				float waveV = Mathf.Clamp01((v - (float)waveIndex * (1.0f / mCurrentFadeInfo.Waves)) / (1.0f / mCurrentFadeInfo.Waves));

				if (mCurrentFadeInfo.Dispersion)
				{
					// With dispersion, neighbouring cells alternate in a checkerboard between the
					// configured fill direction and its reverse.
					bool invert = ((x + y) % 2 == 0) ? mCurrentFadeInfo.InvertFill : !(mCurrentFadeInfo.InvertFill);
					if (mCurrentFadeInfo.FType == csFadeInfo.FadeType.fadein_spd || mCurrentFadeInfo.FType == csFadeInfo.FadeType.fadeout_spd)
					{
						if (invert)
						{
							// Speed types grow by width instead of fill, so flipping the pivot
							// makes alternate cells grow from the right edge.
							sprite.pivot = UIWidget.Pivot.TopRight;
						}
						else
						{
							sprite.pivot = UIWidget.Pivot.TopLeft;
						}
					}
					else
					{
						if (sprite.invert != invert)
							sprite.invert = invert;
					}
				}

				if (mCurrentFadeInfo.FType == csFadeInfo.FadeType.fadein_spd || mCurrentFadeInfo.FType == csFadeInfo.FadeType.fadeout_spd)
				{
					// Speed types widen from a fixed base width by up to one cell width as waveV
					// reaches 1.
					sprite.width = (int)(328.0f + (mCurrentFadeInfo.CellSize.x * waveV));
				}
				else
				{
					if (mCurrentFadeInfo.Direction != csFadeInfo.FillDirection.None)
					{
						sprite.fillAmount = waveV;
					}
					else
					{
						// FillDirection None draws every cell whole, so only the alpha below can
						// change it.
						sprite.fillAmount = 1.0f;
					}
				}

				if (mCurrentFadeInfo.IsUseAlpha)
				{
					sprite.alpha = waveV;
				}
			}
		}
	}

	/// <summary>
	/// Handles each finished screenshot. With the pre-capture flag clear, this is the start of a
	/// capture fade and uses mCurrentFadeInfo, which StartFadeIn or StartFadeOut has set. With the
	/// flag set, it only keeps the texture for a later start.
	/// </summary>
	void evResultCapture(Texture2D tex)
	{
		if (_isPreCapture == false)
		{
			_panelCaptures.gameObject.SetActive(true);
			_textureCaptures.material.mainTexture = tex;

			// 텍스쳐 크기 조절
			bool isW = ((float)Screen.height / (float)Screen.width) >= (C.kSC_HEIGHT / C.kSC_WIDTH);
			if (isW)
			{
				_textureCaptures.width = (int)C.kSC_WIDTH;
				_textureCaptures.height = (int)(Screen.height * (C.kSC_WIDTH / (float)Screen.width));
			}
			else
			{
				_textureCaptures.width = (int)(Screen.width * (C.kSC_HEIGHT / (float)Screen.height));
				_textureCaptures.height = (int)C.kSC_HEIGHT;
			}

			// The capture type picks the shader by its key; capturein and captureout map to an
			// empty key and have no parameter case in evUpdateCapture.
			Shader sh = C.GM().StrMgr.Shaders.getShader(mCurrentFadeInfo.ShaderKey);
			_textureCaptures.material.shader = sh;

			// The front texture is tinted with the effect colour and serves as the fade-out
			// overlay in evUpdateCapture.
			_textureCapturesFront.color = new Color(mCurrentFadeInfo.R, mCurrentFadeInfo.G, mCurrentFadeInfo.B);

			csFadeInfo info = mCurrentFadeInfo;
			iTweenManager.PlayWithHashTable(
						from:0.0f,
						to: 1.0f,
						time: info.Duration,
						delay: info.Delay,
						onupdate: "evUpdateCapture",
						easetype: info.iTweenEaseType.ToString(),
						loopType: iTween.LoopType.none,
						target: gameObject,
						oncomplete: "evEnd",
						oncompletetarget: gameObject);

			// Applies the starting parameters at once, before the tween's delay.
			evUpdateCapture(0.0f);
		}
		else
		{
			_preCapture = tex;

			if (evCaptureEnd != null)
			{
				evCaptureEnd();
			}
		}
	}

	/// <summary>
	/// Drives the capture effect with the tween value val running from 0 to 1.
	/// </summary>
	void evUpdateCapture(float val)
	{
		// fadein 에서 blur out 이런 모습을 방지
		if (mCurrentFadeInfo.isFadeIn)
		{
			_textureCapturesFront.alpha = 0.0f;
			// The screenshot stays fully opaque until 1.3*(1-val) drops below 1, at val of about
			// 0.23, then fades to 0 at val 1.
			_textureCaptures.alpha = (float)Mathf.Clamp(1.3f * (1.0f-val) ,0,1);
		}
		else
		{
			// When fading out, the tinted front layer rises over the unchanged screenshot.
			_textureCapturesFront.alpha = val;
			_textureCaptures.alpha = 1.0f;
		}

		switch (mCurrentFadeInfo.FType)
		{
			case csFadeInfo.FadeType.wavein:
			case csFadeInfo.FadeType.waveout:
				{
					_textureCaptures.material.SetFloat("_Frequency", 0.3f + (val*0.3f));
					_textureCaptures.material.SetFloat("_Amount", val*2);
				}
				break;
			case csFadeInfo.FadeType.twirlin:
			case csFadeInfo.FadeType.twirlout:
				{
					_textureCaptures.material.SetFloat("_Angle", val*8);
				}
				break;
			case csFadeInfo.FadeType.mosaicin:
			case csFadeInfo.FadeType.mosaicout:
				{
					// The mosaic size shrinks from 3.0 at val 0 to 0.1 at val 1.
					_textureCaptures.material.SetFloat("_Size", 3.0f - val*2.9f);
				}
				break;
			case csFadeInfo.FadeType.brightextractin:
			case csFadeInfo.FadeType.brightextractout:
				{
					_textureCaptures.material.SetFloat("_Threshold", val * 0.99f);
				}
				break;
			case csFadeInfo.FadeType.bluroutsidein:
			case csFadeInfo.FadeType.bluroutsideout:
				{
					_textureCaptures.material.SetFloat("_CircleBlurSize", val * 3.0f);
				}
				break;
			case csFadeInfo.FadeType.invertin:
			case csFadeInfo.FadeType.invertout:
				{
					// _T falls from 2.5 to 0 as val rises.
					_textureCaptures.material.SetFloat("_T", 2.5f * (1-val));
				}
				break;
			case csFadeInfo.FadeType.blurin:
			case csFadeInfo.FadeType.blurout:
				{
					_textureCaptures.material.SetFloat("_BlurSize", val * 0.1f);
				}
				break;
			case csFadeInfo.FadeType.tvnoisein:
			case csFadeInfo.FadeType.tvnoiseout:
				{
					_textureCaptures.material.SetFloat("_NoiseLevel", val*2);
					_textureCaptures.material.SetFloat("_Dark", 0.0f);
					_textureCaptures.material.SetFloat("_Light", 1f + val*0.1f);
				}
				break;
		}

		_panelCaptures.gameObject.SetActive(true);
		//옛날에 background, foreground때 화면전환을 위해 setActive(true/false)만 하니까
		//간헐적으로 background, foreground가 안보이는 버그가 있었다. panel을 강제로 끄도록 했는데,
		//그 이후로 생기는 갱신문제는 이렇게 하면 된다.
		_panelCaptures.RebuildAllDrawCalls();
	}

	/// <summary>
	/// Completion callback shared by every tween here. It drops any stored screenshot and hides a
	/// sprite fade-in grid a frame later. It reports the fade before clearing mCurrentFadeInfo, so
	/// a StartFadeIn or StartFadeOut called from an evFadeEnd handler returns false.
	/// </summary>
	void evEnd()
	{
		_preCapture = null;
		_isPreCapture = false;
		_screenCapture.ReleaseScreenshot();

		if (!mCurrentFadeInfo.isCapture)
		{
			if (mCurrentFadeInfo.isFadeIn)
			{
				StartCoroutine(HideFade(mCurrentFadeInfo.Sprites[0][0].transform.parent.gameObject));
			}
		}

		if (evFadeEnd != null)
		{
			evFadeEnd(mCurrentFadeInfo);
		}

		mCurrentFadeInfo = null;
	}

	/// <summary>
	/// Waits one frame before deactivating the grid.
	/// </summary>
	System.Collections.IEnumerator HideFade(GameObject obj)
	{
		yield return null;
		obj.SetActive(false);
	}

	#endregion

	/// <summary>
	/// Settings for one effect, read from a string dictionary, plus the sprite grid that
	/// MakeSprites builds for non-capture types.
	/// </summary>
	public class csFadeInfo
	{
		/// <summary>
		/// Members are compared by order. The TYPE_ markers split the list into sprite fade-in,
		/// capture fade-in, sprite fade-out and capture fade-out ranges, so a new type must sit
		/// inside its range for isFadeIn, isFadeOut and the capture checks to classify it.
		/// </summary>
		public enum FadeType
		{
			TYPE_FADEIN,
			fadein,
			fadein_spd,
			flashin,
			flashin_spd,
			TYPE_FADEIN_CAPTURE,
			capturein,
			wavein,
			twirlin,
			mosaicin,
			brightextractin,
			bluroutsidein,
			invertin,
			blurin,
			tvnoisein,
			TYPE_FADEOUT,
			fadeout,
			fadeout_spd,
			flashout,
			flashout_spd,
			TYPE_FADEOUT_CAPTURE,
			captureout,
			waveout,
			twirlout,
			mosaicout,
			brightextractout,
			bluroutsideout,
			invertout,
			blurout,
			tvnoiseout
		};

		/// <summary>
		/// MakeSprites casts these to UISprite.FillDirection by numeric value, so the first five
		/// must keep their positions; None is never cast.
		/// </summary>
		public enum FillDirection
		{
			Horizontal,
			Vertical,
			Radial90,
			Radial180,
			Radial360,
			None
		};

		int mIdx;
		string mKey;
		float mDuration;
		float mDelay;
		FadeType mFType;
		iTween.EaseType miTweenEaseType;
		float mOffsetX;
		float mOffsetY;
		float mRotateZ;
		float mR;
		float mG;
		float mB;
		bool mIsReverseH;
		bool mIsReverseV;
		bool mIsUseAlpha;
		int mSplitH;
		int mSplitV;
		bool mDispersion;
		int mWaves;
		FillDirection mFillDirection;
		bool mInvertFill;

		/// <summary>
		/// There are SplitV+1 rows and SplitH+1 columns; every sprite's parent is the root from
		/// MakeSprites, which the controller reaches through the first sprite.
		/// </summary>
		List<List<UISprite> > mSprites; // 2차원 Array[y][x]
		Vector2 mSize;
		Vector2 mCellSize;

		public int Idx { get { return mIdx; } }
		public string Key { get { return mKey; } }
		public float Duration { get { return mDuration; } }
		public float Delay { get { return mDelay; } }
		public FadeType FType { get { return mFType; } }
		public iTween.EaseType iTweenEaseType { get { return miTweenEaseType; } }
		public float OffsetX { get { return mOffsetX; } }
		public float OffsetY { get { return mOffsetY; } }
		public float RotateZ { get { return mRotateZ; } }
		public float R { get { return mR; } }
		public float G { get { return mG; } }
		public float B { get { return mB; } }
		public bool IsReverseH { get { return mIsReverseH; } }
		public bool IsReverseV { get { return mIsReverseV; } }
		public bool IsUseAlpha { get { return mIsUseAlpha; } }
		public int SplitH { get { return mSplitH; } }
		public int SplitV { get { return mSplitV; } }
		public bool Dispersion { get { return mDispersion; } }
		public int Waves { get { return mWaves; } }
		public FillDirection Direction { get { return mFillDirection; } }
		public bool InvertFill { get { return mInvertFill; } }
		public List<List<UISprite> > Sprites { get { return mSprites; } }
		public Vector2 Size { get { return mSize; } }
		public Vector2 CellSize { get { return mCellSize; } }

		/// <summary>
		/// isFadeIn also covers the capture fade-in types, so StartFadeIn handles both kinds.
		/// </summary>
		public bool isFadeIn { get { return (FadeType.TYPE_FADEIN < mFType && mFType < FadeType.TYPE_FADEOUT); } }
		public bool isFadeOut { get { return (FadeType.TYPE_FADEOUT < mFType); } }
		public bool isCapture { get { return (isFadeInCapture || isFadeOutCapture); } } 
		public bool isFadeInCapture { get { return (FadeType.TYPE_FADEIN_CAPTURE < mFType && mFType < FadeType.TYPE_FADEOUT); } }
		public bool isFadeOutCapture { get { return (FadeType.TYPE_FADEOUT_CAPTURE < mFType); } }

		public string ShaderKey
		{
			get
			{
				switch (mFType)
				{
				case FadeType.wavein:		return "Wave";
				case FadeType.waveout:		return "Wave";
				case FadeType.twirlin:		return "Twirl";
				case FadeType.twirlout:		return "Twirl";
				case FadeType.mosaicin:		return "Mosaic";
				case FadeType.mosaicout:	return "Mosaic";
				case FadeType.brightextractin:	return "BrightExtract";
				case FadeType.brightextractout: return "BrightExtract";
				case FadeType.bluroutsidein: 	return "BlurOutside";
				case FadeType.bluroutsideout: 	return "BlurOutside";
				case FadeType.invertin: 		return "Invert";
				case FadeType.invertout: 		return "Invert";
				case FadeType.blurin: 		return "Blur";
				case FadeType.blurout: 		return "Blur";
				case FadeType.tvnoisein: 		return "TVNoise";
				case FadeType.tvnoiseout: 		return "TVNoise";
				default:					return string.Empty;
				}
			}
		}

		public void Clear()
		{
			mKey = string.Empty;
			mDuration = 0.0f;
			mDelay = 0.0f;
			mFType = FadeType.fadein;
			miTweenEaseType = iTween.EaseType.linear;
			mOffsetX = 0.0f;
			mOffsetY = 0.0f;
			mRotateZ = 0.0f;
			mR = mG = mB = 1.0f;
			mIsReverseH = false;
			mIsReverseV = false;
			mIsUseAlpha = false ;
			mSplitH = 0;
			mSplitV = 0;
			mDispersion = false;
			// A single wave makes every cell follow the full tween value.
			mWaves = 1;
			mFillDirection = FillDirection.Horizontal;
			mInvertFill = false;
			mSprites = null;
		}

		public void InitWithDictionary(Dictionary<string, string> dic)
		{
			Clear();
			SetDictionary(dic);
		}

		/// <summary>
		/// Only keys present in dic overwrite fields, so InitWithDictionary resets the defaults
		/// first. Enum.Parse throws on a name that is not a member, and integer flags count as true
		/// when nonzero.
		/// </summary>
		public void SetDictionary(Dictionary<string, string> dic)
		{
			if (dic.ContainsKey("idx"))
			{
				mIdx = csAssistFunc.ToInt(dic["idx"]);
			}
			if (dic.ContainsKey("key"))
			{
				mKey = dic["key"];
			}
			if (dic.ContainsKey("duration"))
			{
				mDuration = csAssistFunc.ToFloat(dic["duration"]);
			}
			if (dic.ContainsKey("delay"))
			{
				mDelay = csAssistFunc.ToFloat(dic["delay"]);
			}
			if (dic.ContainsKey("fade_type"))
			{
				mFType = (FadeType)Enum.Parse(typeof(FadeType), dic["fade_type"]);
			}
			if (dic.ContainsKey("ease_type"))
			{
				miTweenEaseType = (iTween.EaseType)Enum.Parse(typeof(iTween.EaseType), dic["ease_type"]);
			}
			if (dic.ContainsKey("offset_x"))
			{
				mOffsetX = csAssistFunc.ToFloat(dic["offset_x"]);
			}
			if (dic.ContainsKey("offset_y"))
			{
				mOffsetY = csAssistFunc.ToFloat(dic["offset_y"]);
			}
			if (dic.ContainsKey("rotate_z"))
			{
				mRotateZ = csAssistFunc.ToFloat(dic["rotate_z"]);
			}
			if (dic.ContainsKey("r"))
			{
				mR = csAssistFunc.ToFloat(dic["r"]);
			}
			if (dic.ContainsKey("g"))
			{
				mG = csAssistFunc.ToFloat(dic["g"]);
			}
			if (dic.ContainsKey("b"))
			{
				mB = csAssistFunc.ToFloat(dic["b"]);
			}
			if (dic.ContainsKey("reverse_h"))
			{
				mIsReverseH = csAssistFunc.ToInt(dic["reverse_h"]) != 0;
			}
			if (dic.ContainsKey("reverse_v"))
			{
				mIsReverseV = csAssistFunc.ToInt(dic["reverse_v"]) != 0;
			}
			if (dic.ContainsKey("use_alpha"))
			{
				mIsUseAlpha = csAssistFunc.ToInt(dic["use_alpha"]) != 0;
			}
			if (dic.ContainsKey("split_h"))
			{
				mSplitH = csAssistFunc.ToInt(dic["split_h"]);
			}
			if (dic.ContainsKey("split_v"))
			{
				mSplitV = csAssistFunc.ToInt(dic["split_v"]);
			}
			if (dic.ContainsKey("dispersion"))
			{
				mDispersion = csAssistFunc.ToInt(dic["dispersion"]) != 0;
			}
			if (dic.ContainsKey("waves"))
			{
				mWaves = csAssistFunc.ToInt(dic["waves"]);
			}
			if (dic.ContainsKey("fill_direction"))
			{
				mFillDirection = (FillDirection)Enum.Parse(typeof(FillDirection), dic["fill_direction"]);
			}
			if (dic.ContainsKey("invert_fill"))
			{
				mInvertFill = csAssistFunc.ToInt(dic["invert_fill"]) != 0;
			}

			// Keeps the modulo and the divisions by Waves in evUpdate from using zero.
			if (mWaves < 1)
				mWaves = 1;
		}

		/// <summary>
		/// Speed types use a double-width sliced sprite; all other types add 14 to each reference
		/// dimension.
		/// </summary>
		public Vector2 GetSpriteSize()
		{
			if (mFType == FadeType.fadein_spd || mFType == FadeType.fadeout_spd 
			    || mFType == FadeType.flashin_spd || mFType == FadeType.flashout_spd)
			{
				return new Vector2(C.kSC_WIDTH * 2, C.kSC_HEIGHT + 14);
			}
			return new Vector2(C.kSC_WIDTH + 14, C.kSC_HEIGHT + 14);
		}

		/// <summary>
		/// Returns a sprite size large enough for the grid rotated by r degrees. Angles above 180
		/// become r-360 and are then made absolute, so 270 acts as 90. With d = size.x - size.y,
		/// the size is unchanged at 0, width and height swap at 90, and both are size.y + d/2 + 360
		/// at 45, since the sine term adds up to 360 at 45 and 135. Angles past 90 mirror through
		/// 180-r.
		/// </summary>
		public Vector2 GetRotateSpriteSize(float r)
		{
			Vector2 size = GetSpriteSize();
			Vector2 vec = new Vector2();

			if (180 < r)
				r = -180 + (r - 180);
			r = Mathf.Abs(r);

			float fix = 360;

			if (r <= 90)
			{
				vec.x = size.x - (size.x-size.y) + (size.x-size.y)*((90-r)/90) + (fix*Mathf.Sin((r*2)/180*Mathf.PI));
				vec.y = size.y + (size.x-size.y)*(r/90) + (fix*Mathf.Sin((r*2)/180*Mathf.PI));
			}
			else
			{
				vec.x = size.x - (size.x-size.y) + (size.x-size.y)*((90-(180-r))/90) + (fix*Mathf.Sin(((90-(180-r))*2)/180*Mathf.PI));
				vec.y = size.y + (size.x-size.y)*((180-r)/90) + (fix*Mathf.Sin(((180-r)*2)/180*Mathf.PI));
			}

			return vec;
		}

		/// <summary>
		/// GetAtlas, GetSpriteName and GetSpriteType read the statics set in Awake, so a controller
		/// must be awake before MakeSprites runs.
		/// </summary>
		UIAtlas GetAtlas()
		{
			if (mFType == FadeType.flashin || mFType == FadeType.flashout 
			    || mFType == FadeType.flashin_spd || mFType == FadeType.flashout_spd)
			{
				return sAtlasFlash;
			}
			return sAtlasNormal;
		}

		string GetSpriteName()
		{
			if (mFType == FadeType.fadein_spd || mFType == FadeType.fadeout_spd 
			    || mFType == FadeType.flashin_spd || mFType == FadeType.flashout_spd)
			{
				return sNameFadeSpd;
			}
			return sNameNormal;
		}

		UISprite.Type GetSpriteType()
		{
			if (mFType == FadeType.fadein_spd || mFType == FadeType.fadeout_spd 
			    || mFType == FadeType.flashin_spd || mFType == FadeType.flashout_spd)
			{
				return UISprite.Type.Sliced;
			}
			return UISprite.Type.Filled;
		}

		/// <summary>
		/// Builds the hidden grid and returns its root; an empty key builds nothing and returns
		/// null, leaving Sprites unset.
		/// </summary>
		public GameObject MakeSprites(GameObject parent)
		{
			if (string.IsNullOrEmpty(mKey))
				return null;

			int fgDepth = csAssistFunc.getForegroundDepth ();
			int targetDepth = fgDepth + 1; //캐릭터보다는 앞에 있어야 한다.],NowLoading, Fade등이 Foreground 폴더에 들어있어서.폴더째로 depth를 조절했다.
			GameObject root = C.MAINROOT();
			// Falls back to layer 5 when no main root exists.
			int layer = 5;
			if (root != null)
				layer = root.layer;

			GameObject parent_new = new GameObject();
			parent_new.layer = layer;
			parent_new.name = mKey;
			parent_new.transform.parent = parent.transform;
			parent_new.transform.localPosition = new Vector3(0, 0, 0);

			Vector2 rotSize = mSize = GetRotateSpriteSize(mRotateZ);
			// The area is widened by twice each offset, matching the offset applied to the root at
			// the end, so the shifted grid still spans the rotated size.
			int w = ((int)rotSize.x + (int)Mathf.Abs(mOffsetX*2.0f));
			int h = ((int)rotSize.y + (int)Mathf.Abs(mOffsetY*2.0f));
			int startX = -w/2;
			int startY = h/2;

			// w and h are divided as integers before rounding, so the cell size is floored: w 1000
			// with SplitH 2 gives 333.
			Vector2 cellSize = mCellSize = new Vector2((float)(Mathf.RoundToInt((float)(w / (mSplitH+1)))),
			                                           (float)(Mathf.RoundToInt((float)(h / (mSplitV+1)))));
			int cellW = (int)cellSize.x;
			int cellH = (int)cellSize.y;

			// Odd values are raised to even ones: startX -501 becomes -500, startY 501 becomes
			// 502, and cellW 333 becomes 334.
			startX += Mathf.Abs(startX%2);
			startY += Mathf.Abs(startY%2);
			cellW += Mathf.Abs(cellW%2);
			cellH += Mathf.Abs(cellH%2);

			mSprites = new List<List<UISprite> >() ;

			for (int yy=0; yy<(mSplitV+1); ++yy)
			{
				mSprites.Add(new List<UISprite>());

				for (int xx=0; xx<(mSplitH+1); ++xx)
				{
					GameObject obj = new GameObject();
					obj.layer = layer;
					// Sprites are numbered row by row: with SplitH 2, row 1 column 2 is Sprite5.
					obj.name = "Sprite" + (yy*(mSplitH+1) + xx);
					obj.transform.parent = parent_new.transform;

					UISprite sprite = obj.AddComponent<UISprite>();
					sprite.pivot = UIWidget.Pivot.TopLeft; 
					sprite.depth = targetDepth;
					sprite.type = GetSpriteType();
					sprite.color = new Color(mR, mG, mB);
					if (mFillDirection != FillDirection.None)
					{
						sprite.fillDirection = (UISprite.FillDirection)mFillDirection;
					}
					sprite.invert = mInvertFill;
					sprite.atlas = GetAtlas();
					sprite.spriteName = GetSpriteName();
					// Rows step downward from the top-left start, matching the TopLeft pivot.
					sprite.transform.localPosition = new Vector3(startX + (xx*cellW), startY - (yy*cellH), 0);
					sprite.width = cellW + 3;// calcul 오차 보정
					sprite.height = cellH + 3;// calcul 오차 보정

					mSprites[yy].Add(sprite);
				}
			}

			// Offset, rotation and mirroring are applied to the root after the cells are placed,
			// so the whole grid moves as one; a -1 scale flips it.
			parent_new.transform.localPosition = new Vector3(mOffsetX, mOffsetY, 0);
			csAssistFunc.RotationformSetZ(parent_new.transform, mRotateZ);
			csAssistFunc.ScaleformSetXAndY(parent_new.transform, mIsReverseH ? -1:1, mIsReverseV ? -1:1);
			csAssistFunc.ScaleformSetZ(parent_new.transform, 1);

			// The grid stays hidden until StartFadeIn or StartFadeOut activates it.
			parent_new.SetActive(false);
			return parent_new;
		}
	}
}
