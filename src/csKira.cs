/*
 * Fades, and in some modes scales or moves, whichever NGUI sprite, texture, panel and label are
 * set on this object, using one of several animation modes chosen by type. Start picks up those
 * components from the same GameObject. OnEnable stops any running tweens and, when isAutoStart is
 * set, starts the chosen mode. The looping modes chain themselves: each step starts a tween and
 * names the next private step method by string, so two steps keep alternating until the tweens are
 * stopped. ChangeAlpha is the one place where an alpha value reaches the targets.
 */
using UnityEngine;

public class csKira : MonoBehaviour
{
	private enum AniType
	{
		kira,
		Blink,
		Fadeout,
		FadeIn,
		BlinkOnly,
		BlinkOnlyOnetime
	};

	/// <summary>
	/// Selects the mode that OnEnable starts. A change here takes effect only on the next enable,
	/// and only when isAutoStart is set.
	/// </summary>
	[SerializeField]	private AniType type;

	[SerializeField]	private float delay;
	[SerializeField]	private float duration;  //一回点滅にかかる時間
	[SerializeField]	private float keepTime;
	[SerializeField]	private float keepTimeOff;
	[SerializeField]	private float moveOffsetY;	// 0=移動無効/Blinkのとき
	/// <summary>
	/// Full-size scale, read from localScale on the first StartAnimation and then kept.
	/// StartAnimation shrinks localScale, so reading it again would compound the shrink. A zero x
	/// or y counts as not yet captured.
	/// </summary>
	private Rect recSize;
	private float startAlpha;
	[SerializeField]	private float targetAlpha;

	[SerializeField]	private bool isAutoStart;

	[SerializeField]	private UISprite sprite;
	[SerializeField]	private UITexture tex;
	[SerializeField]	private UIPanel panel;

	[SerializeField]	private UILabel label;


	
	[SerializeField]	private float originAlpha; // 2015.01.07 顔アイコンの表情変更
	[SerializeField]	private bool isUseOriginAlpha; // 2015.01.23 ゲーム中の人物フェード時に使用

	void Awake()
	{
	}

	/// <summary>
	/// Unity calls OnEnable before the first Start, so the first auto-start uses only references
	/// assigned in the inspector. Start then replaces each reference whose component exists on this
	/// object.
	/// </summary>
	void Start()
	{
		if(gameObject.GetComponent<UISprite>()!=null)
		{
			sprite = gameObject.GetComponent<UISprite>();
		}

		if(gameObject.GetComponent<UITexture>()!=null)
		{
			tex = gameObject.GetComponent<UITexture>();
		}

		if(gameObject.GetComponent<UIPanel>()!=null)
		{
			panel = gameObject.GetComponent<UIPanel>();
		}

		if(gameObject.GetComponent<UILabel>()!=null)
		{
			label = gameObject.GetComponent<UILabel>();
		}
	}

		void OnEnable()
		{
			// Stops tweens from an earlier enable so an old chain does not keep running alongside
			// the new one.
			iTween.Stop(gameObject);

			if(isAutoStart)
			{
				// BlinkOnlyOnetime has no case here and starts only through its public method.
				switch(type)
				{
				case AniType.kira:
					StartAnimation();
					break;

				case AniType.Blink:
					StartAnimationBlink();
					break;

				case AniType.BlinkOnly:
					StartAnimationBlinkOnly();
					break;

				case AniType.Fadeout:
					StartAnimationFadeout();
					break;

				case AniType.FadeIn:
					StartAnimationFadeIn();
					break;
				}
			}
		}

	/// <summary>
	/// Sets the duration.
	/// </summary>
	/// <param name="dura">Dura.</param>
	public void setDuration(float dura)
	{
		// Every step reads duration when it starts, so calling this during a loop changes the next
		// leg.
		duration = dura;
	}

	/// <summary>
	/// Writes the same value to every target that is set. It is passed by name to all the alpha
	/// tweens below.
	/// </summary>
	private void ChangeAlpha(float v)
	{
		if(sprite != null)
		{
			sprite.alpha = v;
		}

		if(tex != null)
		{
			tex.alpha = v;
		}

		if(panel != null)
		{
			panel.alpha = v;
		}

		if(label != null)
		{
			label.alpha = v;
		}
	}

	public void stopAnimation()
	{
		iTween.Stop(gameObject);
	}



	// キラキラアニメーション

	public void StartAnimation()
	{
		if(recSize.x == 0)
		{
			recSize.x = (float)gameObject.transform.localScale.x;
		}
		
		if(recSize.y == 0)
		{
			recSize.y = (float)gameObject.transform.localScale.y;
		}
		
		// The start factor is (delay mod 1) + 0.3, and the resulting scale is capped at 1. For
		// example, delay 1.4 gives 0.7: a scale of 2 becomes 1.4 and is capped to 1, while a scale
		// of 0.5 becomes 0.35. C# % keeps the sign, so delay -0.5 gives -0.2.
		float valToStartX = recSize.x * ((delay%1f)+0.3f);
		float valToStartY = recSize.y * ((delay%1f)+0.3f);
	
		if(valToStartX>1f)
			valToStartX=1f;
		
		if(valToStartY>1f)
			valToStartY=1f;

		gameObject.transform.localScale = new Vector3(valToStartX, valToStartY, 1f);
		
		
		// The same factor, capped at 1, becomes the starting alpha. Items with different delays
		// therefore begin the twinkle at different points.
		float valToStart = (delay%1f)+0.3f;
		
		if(valToStart>1f)
			valToStart=1f;

		
		startAlpha = valToStart;
		
		ChangeAlpha(startAlpha);
		
		StartKira();
	}
	
	private void StartKira()
	{
		// The first leg lasts duration - delay + 0.01 (duration 1 and delay 0.4 give 0.61) and
		// grows back to full scale and alpha 1, then names Kira01. The 0.01 keeps the time above
		// zero when delay equals duration.
		iTweenManager.ScaleTo(recSize.x, recSize.y, duration-delay+0.01f, gameObject, "Kira01", gameObject);

		iTweenManager.PlayWithHashTable(startAlpha, 1f, duration-delay+0.01f, "ChangeAlpha", "linear", gameObject);
	}
	
	private void Kira01()
	{
		// Kira01 and Kira02 call each other, alternating between 30% scale at alpha 0.3 and full
		// scale at alpha 1, each over duration.
		iTweenManager.ScaleTo(recSize.x * 0.3f, recSize.y * 0.3f, duration, gameObject, "Kira02", gameObject);

		iTweenManager.PlayWithHashTable(1f, 0.3f, duration, "ChangeAlpha", "linear", gameObject);
	}

	private void Kira02()
	{
		iTweenManager.ScaleTo(recSize.x, recSize.y, duration, gameObject, "Kira01", gameObject);

		iTweenManager.PlayWithHashTable(0.3f, 1f, duration, "ChangeAlpha", "linear", gameObject);
	}
	
	// ==================================================================================
	
	// 点滅アニメーション fade in & out

	public void StartAnimationBlink()
	{
		startAlpha = 0.0f;
		
		ChangeAlpha(startAlpha);
		
		StartBlink();
	}
	
	private void StartBlink()
	{
		// Waits delay, fades from 0 to 1 over duration, then hands over to Blink01.
		iTweenManager.PlayWithHashTable(startAlpha, 1f, duration, delay, "ChangeAlpha", "linear", gameObject, "Blink01", gameObject);
	}
	
	private void Blink01()
	{
		// 移動開始
		iTweenManager.MoveTo(gameObject.transform.position.y + moveOffsetY, keepTime, gameObject);
		
		iTweenManager.PlayWithHashTable(1f, targetAlpha, duration, keepTime, "ChangeAlpha", "linear", gameObject, "Blink02", gameObject);
	}
	
	private void Blink02()
	{
		// 移動開始
		iTweenManager.MoveTo(gameObject.transform.position.y - moveOffsetY, 0.1f, gameObject);
		
		iTweenManager.PlayWithHashTable(targetAlpha, 1f, duration, keepTimeOff, "ChangeAlpha", "linear", gameObject, "Blink01", gameObject);
	}
	
	
	
	
	// fade out
	
	public void StartAnimationFadeout()
	{
		float alpha = 0f;
		
		// When several targets are set, the last non-null one checked supplies the start alpha:
		// label over panel over texture over sprite. With none set, the start alpha stays 0.
		if(sprite!=null)
		{
			alpha = sprite.alpha;
		}
		if(tex!=null)
		{
			alpha = tex.alpha;
		}
		if(panel!=null)
		{
			alpha = panel.alpha;
		}
		if(label!=null)
		{
			alpha = label.alpha;
		}
		
		// isUseOriginAlpha replaces the value read from the targets with originAlpha as the fade's
		// start.
		if(isUseOriginAlpha)// 2015.01.23
		{
			alpha = originAlpha;
		}
		
		StartFadeout(alpha);
	}
	
	private void StartFadeout(float alpha)
	{
		// A single tween with no next step, so the object remains at alpha 0 afterwards.
		iTweenManager.PlayWithHashTable(alpha, 0f, duration, delay, "ChangeAlpha", "linear", gameObject);
	}
	
	
	
	
	
	
	
	
	
	// fade in
	
	public void StartAnimationFadeIn()
	{
		float alpha = 0f;
		
		if(sprite!=null)
		{
			alpha = sprite.alpha;
		}
		if(tex!=null)
		{
			alpha = tex.alpha;
		}
		if(panel!=null)
		{
			alpha = panel.alpha;
		}
		if(label!=null)
		{
			alpha = label.alpha;
		}
		
		// The start alpha is chosen as in StartAnimationFadeout, but without the originAlpha
		// override.
		StartFadeIn(alpha);
	}
	
	private void StartFadeIn(float alpha)
	{
		iTweenManager.PlayWithHashTable(alpha, 1f, duration, delay, "ChangeAlpha", "linear", gameObject);
	}
	
	
	
	// ==================================================================================
	
	// 点滅アニメーション -Only
	
	public void StartAnimationBlinkOnly()
	{
		startAlpha = 0.0f;
		
		ChangeAlpha(startAlpha);
		
		StartBlinkOnly();
	}
	
	private void StartBlinkOnly()
	{
		iTweenManager.PlayWithHashTable(startAlpha, 1f, duration, delay, "ChangeAlpha", "linear", gameObject, "BlinkOnly01", gameObject);
	}
	
	/// <summary>
	/// The same loop as Blink01 and Blink02, without any movement.
	/// </summary>
	private void BlinkOnly01()
	{
		iTweenManager.PlayWithHashTable(1f, targetAlpha, duration, keepTime, "ChangeAlpha", "linear", gameObject, "BlinkOnly02", gameObject);
	}
	
	private void BlinkOnly02()
	{
		iTweenManager.PlayWithHashTable(targetAlpha, 1f, duration, keepTimeOff, "ChangeAlpha", "linear", gameObject, "BlinkOnly01", gameObject);
	}
	
	// ==================================================================================
	
	// 点滅アニメーション -Only Onetime
	
	public void StartAnimationBlinkOnlyOnetime()
	{
		startAlpha = 0.0f;
		
		ChangeAlpha(startAlpha);
		
		StartBlinkOnlyOnetime();
	}
	
	private void StartBlinkOnlyOnetime()
	{
		iTweenManager.PlayWithHashTable(startAlpha, 1f, duration, delay, "ChangeAlpha", "linear", gameObject, "BlinkOnlyOnetime01", gameObject);
	}
	
	private void BlinkOnlyOnetime01()
	{
		// No next step is named, so the object rests at targetAlpha after one blink.
		iTweenManager.PlayWithHashTable(1f, targetAlpha, duration, keepTime, "ChangeAlpha", "linear", gameObject);
	}

	// ==================================================================================
	
	// 透明
	
	public void setAlphaZero()
	{
		ChangeAlpha (0f);
	}

	// 不透明
	public void setAlphaOne()
	{
		ChangeAlpha (1f);
	}
}
