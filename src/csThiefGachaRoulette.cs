/*
 * Roulette gacha presentation with 22 slots, plus a single-image result panel. Init layers the
 * roulette, tutorial and result panels over the main panel. InitRoulette and ResetRoulette prepare
 * the selector and the result card. A coroutine then plays RoundRoulette, a spin that slows with
 * every turn, or RoundRouletteStop, which spins until OnStopRoulette and then decelerates so the
 * selector lands on _targetIndex. RoundResultSingle fades in the result panel and waits for
 * OnOKResultSingle. _roulettePhase and _resultSinglePhase are shared with the button handlers,
 * which move the coroutines on by changing the phase.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガシャ演出解説キャラクター
/// ガシャ演出ルーレット
/// </summary>
public class csThiefGachaRoulette : csThiefGachaPopupBase
{
	const string kSPRITENAME_ROULETTE_STOP_BUTTON_BG_ON = "btn_roulette_on";
	const string kSPRITENAME_ROULETTE_STOP_BUTTON_BG_OFF = "btn_roulette_off";
	const string kSPRITENAME_ROULETTE_STOP_BUTTON_TXT_ON = "txt_roulette_stop_";
	const string kSPRITENAME_ROULETTE_STOP_BUTTON_TXT_OFF = "txt_roulette_stop_off";
	const string kTEXTURENAME_ROULETTE_CARD = "img_roulette_card_";
	
	//--------------------------------------------------
	// 一枚絵の結果
	//--------------------------------------------------	
	enum ResultSinglePhase
	{
		Krista,
		Frame,
		End,
	}
	
	//--------------------------------------------------
	// メンバ
	//--------------------------------------------------	
	[SerializeField] private UIPanel _panelResultSingle;
	[SerializeField] private UISprite _spriteResultSingleCharacter;
	[SerializeField] private UIWidget _widgetResultSingleMessageFrame;
	[SerializeField] private UILabel _labelResultSingleTitle;
	[SerializeField] private UILabel _labelResultSingleMessage;
	[SerializeField] private UITexture _textureResultSingleResult;
	
	private ResultSinglePhase _resultSinglePhase;
	
	
	
	public UIPanel PanelResultSingle { get { return _panelResultSingle; } }
	
	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------		
	protected void InitResultSingle()
	{
		// Hides the panel and the frame so RoundResultSingle fades them in from zero.
		_panelResultSingle.alpha = 0;
		_widgetResultSingleMessageFrame.alpha = 0;
		
		_resultSinglePhase = ResultSinglePhase.Krista;
	}
	
	//--------------------
	// 結果リセット
	//--------------------
	protected void ResetResultSingle( string title, string msg, int targetIndex )
	{
		_labelResultSingleTitle.text = title;
		_labelResultSingleMessage.text = msg;
		// Builds the texture name from the _targetIndex field, so ResetRoulette must run first to
		// set it; an index of 7 gives "THUMB/img_roulette_card_07".
		string tmpfileName = "THUMB/" + kTEXTURENAME_ROULETTE_CARD + _targetIndex.ToString("00") ;
		_textureResultSingleResult.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( tmpfileName );
		_textureResultSingleResult.MakePixelPerfect();
	}
	
	//--------------------
	// 結果
	//--------------------
	private Vector3 _baseResultSingleCharacterPosition = Vector3.zero;
	private Vector3 _baseResultSingleMessageFramePosition = Vector3.zero;
	protected IEnumerator RoundResultSingle()
	{
		_resultSinglePhase = ResultSinglePhase.Krista;
		//-------------------- 
		// 結果表示
		//--------------------
		{
			float progress = 0.0f;
			
			// Captured only once, 25 units left of the original position, in the same way as the
			// tutorial character.
			if ( Vector3.Equals( _baseResultSingleCharacterPosition, Vector3.zero ) )
			{
				_baseResultSingleCharacterPosition = _spriteResultSingleCharacter.transform.localPosition;
				
				float newX = _baseResultSingleCharacterPosition.x - 25;
				
				_baseResultSingleCharacterPosition = new Vector3( newX, _baseResultSingleCharacterPosition.y, _baseResultSingleCharacterPosition.z );
			}
			
			while( progress < 1.0f )
			{
				// Advances 2.5 per second, so the result panel fades in over 0.4 seconds.
				progress = Mathf.Clamp01( progress + 2.5f * Time.deltaTime);
				
				float ease = Easing.easeOutCubic( 0.0f, 1.0f, progress);
				{
					float alpha = ease;
					_panelResultSingle.alpha = alpha;
				}
				{
					float newX = _baseResultSingleCharacterPosition.x + 25f * ease;
					_spriteResultSingleCharacter.transform.localPosition = new Vector3( newX, _baseResultSingleCharacterPosition.y, _baseResultSingleCharacterPosition.z );
				}
				
				yield return null;
			}
		}
		
		//-------------------- 
		// 結果枠
		//--------------------
		_resultSinglePhase = ResultSinglePhase.Frame;
		{
			float progress = 0.0f;
			
			if ( Vector3.Equals( _baseResultSingleMessageFramePosition, Vector3.zero ) )
			{
				_baseResultSingleMessageFramePosition = _widgetResultSingleMessageFrame.transform.localPosition;

				float newX = _baseResultSingleMessageFramePosition.x - 12;

				_baseResultSingleMessageFramePosition = new Vector3(newX, _baseResultSingleMessageFramePosition.y, _baseResultSingleMessageFramePosition.z );
			}

			// Holds the frame at full alpha after 0.35 seconds and stays in the loop until
			// OnOKResultSingle sets End.
			while( _resultSinglePhase == ResultSinglePhase.Frame )
			{
				progress = Mathf.Clamp01( progress + 1/0.35f * Time.deltaTime );
				
				float ease = Easing.easeOutQuad( 0.0f, 1.0f, progress);
				{
					float alpha = ease;
					_widgetResultSingleMessageFrame.alpha = alpha;
				}
				{
					float newX = _baseResultSingleMessageFramePosition.x + 12f * ease;
					_widgetResultSingleMessageFrame.transform.localPosition = new Vector3( newX, _baseResultSingleMessageFramePosition.y, _baseResultSingleMessageFramePosition.z ) ;
				}

				yield return null;
			}
			
		}
		
		//-------------------- 
		// 結果パネル非表示
		//--------------------
		_resultSinglePhase = ResultSinglePhase.End;
		{
			float progress = 0.0f;
			
			while( progress < 1.0f )
			{
				// Fades out over 0.2 seconds, with the frame alpha capped by the panel alpha.
				progress = Mathf.Clamp01( progress + 1/0.2f * Time.deltaTime);
				
				float ease = Easing.easeOutCubic( 0.0f, 1.0f, progress);
				{
					float alpha = 1.0f - ease;
					_panelResultSingle.alpha = alpha;
					
					_widgetResultSingleMessageFrame.alpha = Mathf.Min( alpha, _widgetResultSingleMessageFrame.alpha );
				}
				
				yield return null;
			}
		}
	}
	
	//--------------------
	// 終了処理
	//--------------------
	public void OnOKResultSingle()
	{		
		// Acts only while the frame is waiting, so taps during the fade-in or fade-out are
		// ignored.
		if ( _resultSinglePhase == ResultSinglePhase.Frame )
		{
			_resultSinglePhase = ResultSinglePhase.End;
		}
	}
	
	//--------------------------------------------------
	// ガシャ演出ルーレット
	//--------------------------------------------------		
	protected enum RoulettePhase
	{
		Blink,
		Rotate,
		RotateSlow,
		Stop,
		Skip,
		Result,
		End,
	}
	
	//--------------------------------------------------
	// メンバ
	//--------------------------------------------------	
	[SerializeField] private UIPanel _panelRoulette;
	[SerializeField] private UIWidget _widgetRouletteSelect;
	[SerializeField] private UISprite _spriteRouletteSelect;
	[SerializeField] private UIButton _buttonRouletteStopButton;
	[SerializeField] private UIWidget _widgetRouletteStopButton;
	[SerializeField] private UISprite _spriteRouletteStopButtonBG;
	[SerializeField] private UISprite _spriteRouletteStopButtonTxt;
	[SerializeField] private UIButton _buttonRouletteSkipButton;
	[SerializeField] private UITexture _textureRouletteResult;
	
	protected RoulettePhase _roulettePhase;
	protected int _targetIndex;
	
	public UIPanel PanelRoulette { get { return _panelRoulette; } }
	
	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	protected override void Init()
	{
		base.Init();
		// Roulette at +1 and single result at +3, with the tutorial panel at +2 from the base
		// Init.
		_panelRoulette.depth = Panel.depth + 1;
		_panelResultSingle.depth = Panel.depth + 3;
	}
	
	//--------------------
	// 初期化
	//--------------------
	protected void InitRoulette()
	{
		_spriteRouletteSelect.alpha = 0;
		// Resets the selector to slot 0 and hides it. The stop button starts hidden but enabled,
		// and the skip button stays disabled until the deceleration begins.
		csAssistFunc.RotationformSetZ( _widgetRouletteSelect.transform, 0 );
		
		_widgetRouletteStopButton.alpha = 0;
		_widgetRouletteStopButton.gameObject.SetActive(false);
		_buttonRouletteStopButton.isEnabled = true;
		
		_buttonRouletteSkipButton.isEnabled = false;
		
		_roulettePhase = RoulettePhase.Blink;
	}
	
	//--------------------
	// リセット
	//--------------------
	protected void ResetRoulette( int targetIndex )
	{
		// Stored for the landing calculation in RoundRouletteStop and for ResetResultSingle's
		// texture name.
		_targetIndex = targetIndex;
		
		string tmpfileName = "THUMB/" + kTEXTURENAME_ROULETTE_CARD + _targetIndex.ToString("00") ;
		_textureRouletteResult.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile( tmpfileName );
		_textureRouletteResult.MakePixelPerfect();
		
		_textureRouletteResult.alpha = 0;
		_textureRouletteResult.transform.localScale = Vector3.one;
	}
	
	//--------------------
	// 明滅
	//--------------------
	protected IEnumerator RoundRoulette()
	{
		_roulettePhase = RoulettePhase.Blink;
		{
			float progress = 0.0f;
			while( progress < 1.0f )
			{
				progress = Mathf.Clamp01( progress + 1/0.8f * Time.deltaTime );
				
				float ease = Easing.linear( 0.0f, 1.0f, progress );
				// Over 0.8 seconds alpha is the fractional part of 2p − 0.001, a sawtooth that
				// blinks twice: p = 0.25 gives 0.499, p = 0.5 gives 0.999, p = 0.75 gives 0.499
				// again and p = 1 ends at 0.999. The 0.001 keeps whole values from wrapping to 0.
				float alpha = ease * 2.0f - 0.001f;
				_spriteRouletteSelect.alpha = alpha - (int)alpha;
				
				yield return null;
			}
		}
		
		//--------------------
		// 回転
		//--------------------
		_roulettePhase = RoulettePhase.Rotate;
		float rotateDuration = 1.0f;
		{
			float progress = 0.0f;
			int rotateIndex = 0;
			
			int rotateCount = 0;
			// Exits only when _roulettePhase becomes something other than Rotate or RotateSlow;
			// OnStopRoulette acts only in Rotate.
			while( _roulettePhase == RoulettePhase.Rotate || _roulettePhase == RoulettePhase.RotateSlow )
			{
				progress = Mathf.Clamp01( progress + 1/rotateDuration * Time.deltaTime );
				
				// Each completed turn wraps progress to 0 and lengthens the next turn by 0.5
				// seconds (1.0, 1.5, 2.0, and so on). After the third turn the phase becomes
				// RotateSlow, which the loop still accepts.
				if ( progress == 1.0f )
				{
					progress = 0.0f;
					rotateCount++;
					rotateDuration += 0.5f;
					if ( 2 < rotateCount )
					{
						_roulettePhase = RoulettePhase.RotateSlow;
					}
				}
				
				float ease = Easing.linear( 0.0f, 1.0f, progress );

				// Snaps progress to the nearest of 22 slots, each 360/22 ≈ 16.36 degrees; for
				// example ease 0.5 gives index 11 and a Z angle of −180.
				rotateIndex = (int)(ease / ( 1.0f / 22.0f ) + 0.5f ) ;
				float rotateZ = -(rotateIndex * ( 360.0f / 22.0f ));
				
				csAssistFunc.RotationformSetZ( _widgetRouletteSelect.transform, rotateZ );
				
				yield return null;
			}
		}
		
		//-------------------- 
		// 回転終了
		//--------------------
		_roulettePhase = RoulettePhase.End;
	}
	
	//--------------------
	// 停止
	//--------------------
	protected IEnumerator RoundRouletteStop()
	{
		_roulettePhase = RoulettePhase.Blink;
		{
			float progress = 0.0f;
			while( progress < 1.0f )
			{
				progress = Mathf.Clamp01( progress + 1/0.8f * Time.deltaTime );
				
				float ease = Easing.linear( 0.0f, 1.0f, progress );
				float alpha = ease * 2.0f - 0.001f;
				_spriteRouletteSelect.alpha = alpha - (int)alpha;
				
				yield return null;
			}
		}
		
		_roulettePhase = RoulettePhase.Rotate;
		{
			float progress = 0.0f;

			// The stop button appears only once the spin starts.
			_widgetRouletteStopButton.gameObject.SetActive(true);

			int rotateIndex = 0;
			// Spins at one turn per second until OnStopRoulette sets Stop.
			while( _roulettePhase == RoulettePhase.Rotate )
			{
				progress = Mathf.Clamp01( progress + 1/1.0f * Time.deltaTime );
				
				if ( progress == 1.0f )
				{
					progress = 0.0f;
				}
				
				float ease = Easing.linear( 0.0f, 1.0f, progress );
				{
					// Fades the stop button in during the first quarter of the first turn;
					// Mathf.Max keeps it visible after progress wraps back to 0.
					float alpha = Mathf.Clamp01( progress * 4.0f );
					_widgetRouletteStopButton.alpha = Mathf.Max( _widgetRouletteStopButton.alpha, alpha );
				}
				rotateIndex = (int)(ease / ( 1.0f / 22.0f ) + 0.5f ) ;
				float rotateZ = -(rotateIndex * ( 360.0f / 22.0f ));
				
				csAssistFunc.RotationformSetZ( _widgetRouletteSelect.transform, rotateZ );
				
				yield return null;
			}
			
			
			float stopDuration = 2.8f;
			progress = 0.0f;
			
			// With integer arguments Random.Range excludes the maximum, so this adds 1 or 2 extra
			// turns.
			int randomRotateCount = UnityEngine.Random.Range( 1, 3 );
			// The total travel ends on _targetIndex. For example, rotateIndex 5, one extra turn
			// and target 3 give 22 − 5 + 22 + 3 = 42, so the final index is 47 = 2 × 22 + 3, which
			// is slot 3.
			int stopRouletteLeftIndexCount = 22 - rotateIndex + randomRotateCount * 22 + _targetIndex ;
			// 2.8 seconds plus 2.8 per extra turn, so 5.6 or 8.4 seconds.
			stopDuration += stopDuration * randomRotateCount ;
			_widgetRouletteStopButton.alpha = 0;
			_widgetRouletteStopButton.gameObject.SetActive(false);
			// During the deceleration the stop button is hidden and disabled and the skip button
			// is enabled.
			_buttonRouletteStopButton.isEnabled = false;
			_buttonRouletteSkipButton.isEnabled = true;
			
			while( progress < 1.0f )
			{
				if ( _roulettePhase == RoulettePhase.Skip )
				{
					// In Skip, progress jumps to at least 0.6, so only the last 40 percent of the
					// stop time remains.
					progress = Mathf.Max( progress, 0.6f );
				}
				
				progress = Mathf.Clamp01( progress + 1/stopDuration * Time.deltaTime );
				
				float ease = Easing.easeOutCubic( 0.0f, 1.0f, progress );
				
				// At ease 1 this reaches 22 + n × 22 + _targetIndex, the same angle as the target
				// slot.
				int resultIndex = rotateIndex + (int)(stopRouletteLeftIndexCount * ease + 0.5f ) ;
				float rotateZ = -(resultIndex * ( 360.0f / 22.0f ));

				csAssistFunc.RotationformSetZ( _widgetRouletteSelect.transform, rotateZ );
				
				yield return null;
			}
			
		}
		
		_buttonRouletteSkipButton.isEnabled = false;
		_roulettePhase = RoulettePhase.End;
	}
	
	//--------------------
	// 停止するとき
	//--------------------
	public virtual void OnStopRoulette()
	{
		// Ignored outside Rotate, for example during the blink or the deceleration.
		if ( _roulettePhase == RoulettePhase.Rotate )
		{
			_roulettePhase = RoulettePhase.Stop;
		}
	}
	
	//--------------------
	// スキップするとき
	//--------------------
	public void OnSkipRoulette()
	{
	}
}
