/*
 * Drives the question display for the doubt gimmick and the hint blink on its two door sprites.
 * ShowQuestion sets the numbered title sprite and the question text, then fades the question in.
 * Its end callback immediately runs HideQuestion, which fades the question out, fades the door
 * message and both door sprites in, unfolds the message panel and raises evDoubtPartMessageHide.
 * Separately, StartHintBlink makes Update pulse one door sprite's alpha until StopHintBlink or
 * Reset.
 */
using UnityEngine;

public class csDoubtPartMessage : MonoBehaviour
{
	public delegate void DoubtPartMessage();
	public event DoubtPartMessage	evDoubtPartMessageHide;

	static string kSPRITENAME_QUESTION_NUMBER = "txt_doubt_question";					// [ScriptConst] [UI] [Text] 疑い [ギミックの最初に表示される文言]
	static float kVALUE_MESSAGEFRAME_WIDTH = 640f;										// [ScriptConst] [UI] [Value] 問題文お幅
	static float kVALUE_MESSAGEFRAME_HEIGHT = 159f;										// [ScriptConst] [UI] [Value] 問題文の高さ
	
	// -----------------------------------------------
	// member variables
	[SerializeField]
	private UIWidget			_widgetQuestion;
	[SerializeField]
	private UIWidget			_widgetDoorMessage;
	[SerializeField]
	private UIPanel				_panelMessage;
	[SerializeField]
	private UILabel				_labelMessage;
	[SerializeField]
	private UISprite			_spriteTrue;
	[SerializeField]
	private UISprite			_spriteDoubt;
	[SerializeField]
	private UIButton			_buttonNext;
	[SerializeField]
	private UIWidget			_widgetNext;
	[SerializeField]
	private ParticleSystem		_particleRing;
	[SerializeField]
	private UISprite			_spriteQuestionNumber;


	private bool				_isBlinkLeft;
	private bool				_blinkEnable;
	private float				_blinkProgress;

	// -----------------------------------------------
	// properties
	
	public UISprite	SpriteTrue {get{return _spriteTrue;}}
	public UISprite	SpriteDoubt {get{return _spriteDoubt;}}

	public bool IsBlink { get{ return _blinkEnable;} }
	public float BlinkProgress { get{ return _blinkProgress; } }
	public float alphaQuestion
	{
		get { return _widgetQuestion.alpha; }
		// The next-button widget fades together with the question.
		set { _widgetQuestion.alpha = _widgetNext.alpha = value; }
	}
	public float alphaDoorMessage
	{
		get { return _widgetDoorMessage.alpha; }
		set { _widgetDoorMessage.alpha = value; }
	}
	public float alphaMessage
	{
		get { return _panelMessage.alpha; }
		set { _panelMessage.alpha = value; }
	}
	
	// -----------------------------------------------
	// Unityイベント
	void Update()
	{
		if( _blinkEnable ) {
			// Progress runs from 0 to 2 and wraps by subtracting 2, keeping any overshoot.
			_blinkProgress += 1f * Time.deltaTime;
			if( 2f < _blinkProgress ) {
				_blinkProgress -= 2f;
			}
			
			// Alpha follows a triangle between 1 and 0.4: progress 0 gives 1, 1 gives 0.4 and 1.5
			// gives 0.7, so one pulse takes two seconds.
			float v = 0.4f + 0.6f * Mathf.Clamp01( Mathf.Abs( 1f - _blinkProgress ));
			// True pulses the true-door sprite and false pulses the doubt-door sprite; the other
			// sprite keeps its last alpha.
			if( _isBlinkLeft ) {
				_spriteTrue.alpha = v;
			}
			if( !_isBlinkLeft ) {
				_spriteDoubt.alpha = v;
			}
		}
	}

	/// <summary>
	/// 終了.
	/// </summary>
	void OnDestroy()
	{
		this.evDoubtPartMessageHide = null;
	}
	
	
	// -----------------------------------------------
	// other


	/// <summary>
	/// 初期化.
	/// </summary>
	public void Reset()
	{
		_widgetQuestion.alpha = 0;
		_widgetDoorMessage.alpha = 0;
		_widgetNext.alpha = 0;
		_spriteTrue.alpha = 0;
		_spriteDoubt.alpha = 0;
		StopHintBlink();
		_panelMessage.alpha = 0;
		// The ring particle plays while the question is up; HideQuestion stops it.
		_particleRing.Play();
	}

	/// <summary>
	/// ヒントのブリンクを消す　
	/// </summary>
	public void StopHintBlink()
	{
		_blinkProgress = 0;
		_blinkEnable = false;
	}
	
	/// <summary>
	/// ヒントを光らせる
	/// </summary>
	/// <param name="isBlinkLeft">左か右</param>
	public void StartHintBlink( bool isBlinkLeft )
	{
		_blinkProgress = 0;
		_blinkEnable = true;
		_isBlinkLeft = isBlinkLeft;
	}

	/// <summary>
	/// ディスプレイに問題文を表示させる
	/// </summary>
	/// <param name="doubtPartInfo">doubtPartの情報</param>
	public void ShowQuestion( csDoubtPartInfo doubtPartInfo )
	{
		// The question number is appended to the constant sprite name, and MakePixelPerfect
		// resizes the sprite to match the new image.
		_spriteQuestionNumber.spriteName = kSPRITENAME_QUESTION_NUMBER + doubtPartInfo.CurrentNumber;
		_spriteQuestionNumber.MakePixelPerfect();
		_labelMessage.text = doubtPartInfo.Question;
		iTweenManager.PlayWithHashTable(
			0,
			1.0f,
			1.0f,
			0,
			"evShowQuestionUpdate",
			iTween.EaseType.easeOutQuad.ToString(),
			iTween.LoopType.none,
			gameObject,
			"evShowQuestionEnd",
			gameObject
			);
	}

	private void evShowQuestionUpdate( float v )
	{
		float value = v ;
		_widgetQuestion.alpha = value;
		_widgetNext.alpha = value;
	}
	
	/// <summary>
	/// アニメーション結果戻し
	/// </summary>
	private void evShowQuestionEnd()
	{
		HideQuestion();
	}

	/// <summary>
	/// 問題文をdoorMessageに移動させる演出
	/// </summary>
	public void HideQuestion()
	{
		_particleRing.Stop();
		// Keeps the next button from being pressed again while the transition runs.
		_buttonNext.enabled = false;
		iTweenManager.PlayWithHashTable(
			0f,
			1f,
			0.7f,
			0.2f,
			"evHideQuestionUpdate",
			iTween.EaseType.easeOutQuad.ToString(),
			iTween.LoopType.none,
			gameObject,
			"evHideQuestionEnd",
			gameObject
			);
	}
	
	private void evHideQuestionUpdate( float v )
	{
		// The question and next widgets fade out while the door message and both door sprites fade
		// in.
		float alpha = 1f - v ;
		_widgetQuestion.alpha = alpha;
		_widgetNext.alpha = alpha;

		float alpha2 = v ;
		_widgetDoorMessage.alpha = alpha2;
		_spriteTrue.alpha = alpha2;
		_spriteDoubt.alpha = alpha2;

		_panelMessage.alpha = 1f;
		// Over the first 60% of progress the panel widens at a fixed height of 5, so v = 0.3 gives
		// width 320. After that it keeps width 640 and grows in height, so v = 0.8 gives 5 + 159 ×
		// 0.5 = 84.5.
		if( v < 0.6f ) {
			// 縦
			float _x = v / 0.6f;
			float width = kVALUE_MESSAGEFRAME_WIDTH * _x;
			float height = 5f;
			_panelMessage.SetRect( 0, 0, width, height );
		} else {
			// 横
			float _y = ( v - 0.6f ) / 0.4f;
			float width = kVALUE_MESSAGEFRAME_WIDTH;
			float height = 5 + kVALUE_MESSAGEFRAME_HEIGHT * _y;
			_panelMessage.SetRect( 0, 0, width, height );
		
			// In this phase the label stays at alpha 0 until v = 0.9 and fades in over the last
			// tenth, so v = 0.95 gives 0.5.
			float alpha3 = Mathf.Clamp01( ( v - 0.9f ) / 0.1f );
			_labelMessage.alpha = alpha3;
		}
	}
	
	/// <summary>
	/// アニメーション結果戻し
	/// </summary>
	private void evHideQuestionEnd()
	{
		// Raised once the panel has fully unfolded; OnDestroy clears all subscribers.
		if( evDoubtPartMessageHide != null ) {
			evDoubtPartMessageHide();
		}
	}
}
