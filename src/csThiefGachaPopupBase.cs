/*
 * Base component for gacha presentation popups, providing a tutorial message sequence and a fading
 * close. createInstanceFromPrefab loads the prefab and calls the virtual Init, which places the
 * tutorial panel two depths above the main panel. Subclasses call InitHowTo with colon-separated
 * string keys and then PlayGacha, which runs GachaLoop; by default that only plays RoundHowTo.
 * RoundHowTo steps through the HowToPhase values, and OnTouchUpHowTo and OnSkipHowTo change the
 * phase from outside to advance messages or end early. EndGacha backs out of the popup and then
 * raises evGachaComplete.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// ガシャ演出必須コンポーネント
/// </summary>
public class csThiefGachaPopupBase : csPopupComponentBase
{
	//--------------------------------------------------
	// チュートリアル
	//--------------------------------------------------	
	enum HowToPhase
	{
		Krista,
		Frame,
		NextMessage,
		End,
	}
	
	//--------------------------------------------------
	// メンバ
	//--------------------------------------------------	
	[SerializeField] private UIPanel _panelHowTo;
	[SerializeField] private UISprite _spriteHowToCharacter;
	[SerializeField] private UISprite _spriteHowToMessageFrame;
	[SerializeField] private TypeEffect _howToTypeEffect;
	
	private HowToPhase _howToPhase;
	private int _howToMessageIndex;
	
	[SerializeField] private UIWidget _widget;
	[SerializeField] private UIPanel _panel;
	
	public UIPanel PanelHowTo { get { return _panelHowTo; } }
	public UIWidget Widget { get { return _widget; } }
	public UIPanel Panel { get { return _panel; } }
	
	private UIPanel _closePanel;
	
	//--------------------------------------------------
	// 初期値
	//--------------------------------------------------		
	private Vector3 _baseHowToCharacterPosition = Vector3.zero;
	private Vector3 _baseHowToMessageFramePosition = Vector3.zero;
	
	private List<string> _howToMessageList = new List<string>();
	//--------------------------------------------------
	// 通知
	//--------------------------------------------------		
	public delegate void GachaComplete();
	public event GachaComplete evGachaComplete;
	
	//--------------------------------------------------
	// 作成
	//--------------------------------------------------	
	protected static csThiefGachaPopupBase createInstanceFromPrefab( string prefabName )
	{
		// The generic loader returns the derived component on the prefab, so the virtual Init call
		// dispatches to its override.
		var popup = csAssistFunc.LoadTargetProjectPrefab<csThiefGachaPopupBase>(C.MAINROOT(),"Common", prefabName);
		popup.Init();
		return popup;
	}
	
	private static GameObject getPopup( string prefabName )
	{
		var mainRootGO = GameObject.FindWithTag( "MainRoot" );
		var path = "Project/Thief/Prefabs/Common/" + prefabName;
		return createInstance( mainRootGO, path, -300 );
	}
	
	//--------------------------------------------------
	// 初期化
	//--------------------------------------------------
	protected virtual void Init()
	{
		// Together with csThiefGachaRoulette's Init, the roulette panel sits at +1, this tutorial
		// panel at +2 and the single-result panel at +3 relative to _panel.
		_panelHowTo.depth = _panel.depth + 2;
	}
	protected virtual void Reset()
	{
	}

	void OnDestroy()
	{
		evGachaComplete = null;
	}
	
	
	//--------------------------------------------------
	// 開始
	//--------------------------------------------------
	protected void PlayGacha()
	{
		StartCoroutine ( GachaLoop() );
	}
	
	protected virtual void EndGacha()
	{		
		// Subscribers to evGachaComplete are called only after OnBack returns.
		OnBack();
		
		if ( evGachaComplete != null )
		{
			evGachaComplete();
		}
	}
	
	protected virtual IEnumerator GachaLoop()
	{
		yield return StartCoroutine( RoundHowTo() );
	}
	
#region HowTo
	//--------------------
	// チュートリアル初期化
	//--------------------
	protected void InitHowTo( string keys )
	{
		// Hides the panel and the frame and clears the text, so that RoundHowTo fades them in from
		// nothing.
		_panelHowTo.alpha = 0;
		
		// メッセージリスト
		_howToMessageList.Clear();
		
		// For example "A:B" yields two messages, the strings looked up for A and for B, shown in
		// that order.
		string[] splitKeys = keys.Split(':');
		
		foreach( string key in splitKeys )
		{
			string msg = csGameManager.GetString(key);
			_howToMessageList.Add( msg );
		}
		
		_howToMessageIndex = 0;
		
		// メッセージ枠
		_spriteHowToMessageFrame.alpha = 0;
		
		// メッセージ
		_howToTypeEffect.SetText(string.Empty, 0);
		
		_howToPhase = HowToPhase.Krista;
	}
	
	//--------------------
	// チュートリアルリセット
	//--------------------
	protected void ResetHowTo()
	{

	}
	
	//--------------------
	// 最初のメッセージ
	//--------------------
	private bool PlayFirstMessage()
	{
		// Returns false for an empty message list, which makes RoundHowTo skip the frame stage and
		// go straight to the fade-out.
		int messageIndex = 0;
		if ( messageIndex < _howToMessageList.Count )
		{ 
			_howToTypeEffect.SetText( _howToMessageList[messageIndex], 0);
			_howToMessageIndex = messageIndex;
			return true;
		}
		
		return false;
	}
	
	//--------------------
	// 次のメッセージ
	//--------------------
	private bool PlayNextMessage()
	{
		// Returns false past the last message and leaves _howToMessageIndex unchanged.
		int messageIndex = _howToMessageIndex + 1;
		if ( messageIndex < _howToMessageList.Count )
		{ 
			_howToTypeEffect.SetText( _howToMessageList[messageIndex], 0);
			_howToMessageIndex = messageIndex;
			return true;
		}
		
		return false;
	}
	
	//--------------------
	// チュートリアル
	//--------------------
	protected IEnumerator RoundHowTo()
	{
		_howToPhase = HowToPhase.Krista;
		//-------------------- 
		// チュートリアル表示
		//--------------------
		{
			float progress = 0.0f;
			
			// The base position is captured only while the field is still zero, shifted 25 units
			// left; the loop then slides the character from there back to its original spot, so
			// repeated runs start from the same point.
			if ( Vector3.Equals( _baseHowToCharacterPosition, Vector3.zero ) )
			{
				_baseHowToCharacterPosition = _spriteHowToCharacter.transform.localPosition;
				
				float newX = _baseHowToCharacterPosition.x - 25;
				
				_baseHowToCharacterPosition = new Vector3( newX, _baseHowToCharacterPosition.y, _baseHowToCharacterPosition.z );
			}
			
			while( progress < 1.0f )
			{
				// Advances 2.5 per second, so the fade and slide take 0.4 seconds.
				progress = Mathf.Clamp01( progress + 2.5f * Time.deltaTime);
				
				float ease = Easing.easeOutCubic( 0.0f, 1.0f, progress);
				{
					float alpha = ease;
					_panelHowTo.alpha = alpha;
				}
				{
					float newX = _baseHowToCharacterPosition.x + 25f * ease;
					_spriteHowToCharacter.transform.localPosition = new Vector3( newX, _baseHowToCharacterPosition.y, _baseHowToCharacterPosition.z );
				}
				
				yield return null;
			}
		}
		
		//-------------------- 
		// チュートリアル枠
		//--------------------
		_howToPhase = HowToPhase.Frame;
		{
			float progress = 0.0f;
			
			if ( Vector3.Equals( _baseHowToMessageFramePosition, Vector3.zero ) )
			{
				_baseHowToMessageFramePosition = _spriteHowToMessageFrame.transform.localPosition;

				// Same pattern as the character: the frame starts 12 units left and slides back to
				// its original position.
				float newX = _baseHowToMessageFramePosition.x - 12;

				_baseHowToMessageFramePosition = new Vector3(newX, _baseHowToMessageFramePosition.y, _baseHowToMessageFramePosition.z );
			}

			if ( PlayFirstMessage() )
			{
			}
			else
			{
				_howToPhase = HowToPhase.End;
			}
			
			// The loop keeps running after the fade completes, because progress clamps at 1, and
			// exits only when OnTouchUpHowTo or OnSkipHowTo sets End.
			while( _howToPhase == HowToPhase.Frame || _howToPhase == HowToPhase.NextMessage )
			{
				if ( _howToPhase == HowToPhase.NextMessage )
				{
					// NextMessage restarts the frame fade and slide from zero for each new
					// message.
					progress = 0.0f;

					_howToPhase = HowToPhase.Frame;
				}
				
				// Advances at 1/0.35 per second, so the frame reaches full alpha in 0.35 seconds.
				progress = Mathf.Clamp01( progress + 1/0.35f * Time.deltaTime );
				
				float ease = Easing.easeOutQuad( 0.0f, 1.0f, progress);
				{
					float alpha = ease;
					_spriteHowToMessageFrame.alpha = alpha;
				}
				{
					float newX = _baseHowToMessageFramePosition.x + 12f * ease;
					_spriteHowToMessageFrame.transform.localPosition = new Vector3( newX, _baseHowToMessageFramePosition.y, _baseHowToMessageFramePosition.z ) ;
				}

				yield return null;
			}
			
		}
		
		//-------------------- 
		// チュートリアル非表示
		//--------------------
		_howToPhase = HowToPhase.End;
		{
			float progress = 0.0f;
			
			while( progress < 1.0f )
			{
				// Fades out over 0.2 seconds; the frame alpha is capped by the panel alpha so the
				// frame never stays brighter than the fading panel.
				progress = Mathf.Clamp01( progress + 1/0.2f * Time.deltaTime);
				
				float ease = Easing.easeOutCubic( 0.0f, 1.0f, progress);
				{
					float alpha = 1.0f - ease;
					_panelHowTo.alpha = alpha;
					
					_spriteHowToMessageFrame.alpha = Mathf.Min( alpha, _spriteHowToMessageFrame.alpha );
				}
				
				yield return null;
			}
		}
	}
	
	//--------------------
	// スキップ
	//--------------------
	public void OnSkipHowTo()
	{
		Debug.Log ( "OnSkipHowTo" );
		_howToPhase = HowToPhase.End;
	}
	
	public void OnTouchUpHowTo()
	{
		// Taps count only during Frame. While _howToTypeEffect.boolDon is false a tap calls Stop
		// on the type effect; otherwise it moves to the next message, or to End after the last
		// one.
		if ( _howToPhase == HowToPhase.Frame )
		{
			if ( _howToTypeEffect.boolDon )
			{
				_howToPhase = HowToPhase.NextMessage;
				
				if ( !PlayNextMessage() )
				{
					_howToPhase = HowToPhase.End;
				}
			}
			else
			{
				_howToTypeEffect.Stop ();
			}
		}
	}
#endregion

	//-------------------- 
	// 終了した時になぜか暗くなるっバグのために
	//--------------------
	protected override void startCloseAnimation()
	{
		// Fades the root panel out over 0.3 seconds before closing; a missing or already
		// transparent panel closes at once.
		_closePanel = gameObject.GetComponent<UIPanel>();
		if( _closePanel != null && _closePanel.alpha > 0.0f )
		{
			iTweenManager.PlayWithHashTable(0, 1, 0.3f, 0.0f, "evUpdate", iTween.EaseType.linear.ToString(), iTween.LoopType.none, this.gameObject, "evEnd", this.gameObject);
		}
		else
		{
			evEnd();
		}
	}

	override protected void evUpdate(float v)
	{
		// v runs from 0 to 1, so alpha goes from 1 to 0.
		float alpha = 1.0f - v;
		
		if( _closePanel != null )
		{
			_closePanel.alpha = alpha;
		}
	}
	
	override protected void evEnd()
	{
		close();
	}
}
