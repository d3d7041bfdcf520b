/*
 * Runs the play-start menu for one detective stage. PlayOpenAnimation reads the stage data and its
 * coin entry, then sets up the start and continue buttons as enabled or greyed out. It shows
 * either the unpurchased layout or the purchased one, and fades the panel in through iTweenManager
 * with evUpdate as the step callback. The button handlers only raise events carrying the stage
 * data stored by PlayOpenAnimation, so that method must run before any handler. A separate tween
 * pair fades the bird caption in and then back out.
 */
using UnityEngine;

/// <summary name="csStoryMapDetectPlayMenu">
///  探偵事務所撤退のプレイスタートメニュー
/// </summary>
public class csStoryMapDetectPlayMenu : MonoBehaviour
{
	//ButtonSprite.name
	private const string kSPRITENAME_BTN_BLUE = "bg_btn_blue_big";
	/// <summary>
	/// Each button sprite switches between this gray sprite (disabled) and the blue one (enabled).
	/// </summary>
	private const string kSPRITENAME_BTN_GRAY = "bg_btn_gray_big";
	/// <summary>
	/// NR coins get this bird sprite; every other coin identity gets the sale sprite below.
	/// </summary>
	private const string kSPRITENAME_BIRD_NORMAL = "img_home_yomihodai01";
	private const string kSPRITENAME_BIRD_SALE = "img_home_yomihodai02";
	
	/// <summary>
	/// evUpdate writes its tween value into this panel's alpha, so open and close fade the whole
	/// menu.
	/// </summary>
	[SerializeField] private UIPanel _panel;
	
	//未課金モード時のボタン
	[SerializeField] private UIButton _buttonStart;
	[SerializeField] private UISprite _spriteButtonStart;
	
	[SerializeField] private UILabel _labelButtonStart;
	/// <summary>
	/// Both layouts have a continue button; the purchased copies always mirror the normal button's
	/// enabled state, sprite, colour and text.
	/// </summary>
	[SerializeField] private UIButton _buttonContinue;
	[SerializeField] private UIButton _buttonContinuePurchased;
	
	[SerializeField] private UISprite _spriteButtonContinue;
	[SerializeField] private UISprite _spriteButtonContinuePurchased;
	
	[SerializeField] private UILabel _labelButtonContinue;
	[SerializeField] private UILabel _labelButtonContinuePurchased;
	[SerializeField] private UILabel _labelButtonPurchase;
	/// <summary>
	/// Active only when the stage has a coin entry and is not purchased; _objMenuPurchased is
	/// active otherwise.
	/// </summary>
	[SerializeField] private UnityEngine.GameObject _objMenuNormal;
	
	//課金済みモード時のボタン
	[SerializeField] private UnityEngine.GameObject _objMenuPurchased;
	[SerializeField] private UISprite _spriteBird;
	[SerializeField] private UISprite _spriteBirdTxt;
	
	/// <summary>
	/// Every event passes this menu plus the stage data stored by PlayOpenAnimation.
	/// </summary>
	public delegate void PlayMenuSelected(csStoryMapDetectPlayMenu playMenu, DetectStageData data);
	public event csStoryMapDetectPlayMenu.PlayMenuSelected evPlayStart;
	public event csStoryMapDetectPlayMenu.PlayMenuSelected evPlayContinue;
	public event csStoryMapDetectPlayMenu.PlayMenuSelected evPurchase;
	
	/// <summary>
	/// delay, duration and easeType are shared by the open, close and bird-caption tweens.
	/// </summary>
	public float delay = 0;
	public float duration = 0.3f;
	public iTween.EaseType easeType = iTween.EaseType.linear;
	
	private DetectStageData _stageData;
	public DetectStageData StageData { get { return _stageData; } }
	
	/// <summary>
	/// Both flags are set by PlayOpenAnimation; OnPlayStart reads _isContinueEnabled to decide
	/// whether to confirm first.
	/// </summary>
	private bool _isStartEnabled;
	private bool _isContinueEnabled;
	public bool IsStartEnabled { get { return _isStartEnabled; } }
	public bool IsContinueEnabled { get { return _isContinueEnabled; } }
	
	private void OnDestroy(){
		evPlayStart = null;
		evPlayContinue = null;
	}
	
	//初期化
	public void PlayOpenAnimation(DetectStageData data)
	{
		// A null result means the stage has no coin entry, which counts as free: start is enabled
		// and the purchased layout is shown.
		csCoinInfo coinInfo = C.GM().StrMgr.Coin.getCoinInfoWithCoinId(data.CoinId);
		
		// スタートが有効か.
		_isStartEnabled = ((data.ProgressKind != DetectProgressKind.Package) || coinInfo == null || (data.ProgressKind == DetectProgressKind.Package && data.IsPurchased));
		
		// スタートボタン制御.
		_buttonStart.enabled = _isStartEnabled;
		// Start is disabled only for a Package stage that has a coin entry and is not purchased;
		// that case shows the gray sprite with a black label.
		_spriteButtonStart.spriteName = _isStartEnabled ? kSPRITENAME_BTN_BLUE : kSPRITENAME_BTN_GRAY ;
		_labelButtonStart.color = _isStartEnabled ? Color.white : Color.black ;
		
		// コンティニューが有効か.
		_isContinueEnabled = (data.Status == DetectClearStatus.Reading || data.Status == DetectClearStatus.Unsolving);
		
		// コンティニューボタン制御.
		_buttonContinue.enabled = _isContinueEnabled;
		// The purchased copy takes its state from the normal button so the two layouts always
		// agree.
		_buttonContinuePurchased.enabled = _buttonContinue.enabled;
		
		_spriteButtonContinue.spriteName = _isContinueEnabled ? kSPRITENAME_BTN_BLUE : kSPRITENAME_BTN_GRAY ;
		_spriteButtonContinuePurchased.spriteName = _spriteButtonContinue.spriteName;
		
		_labelButtonContinue.color = _isContinueEnabled ? Color.white : Color.black ;
		_labelButtonContinuePurchased.color = _labelButtonContinue.color;
		
		// This test also keeps coinInfo from being read when it is null, because the else branch
		// runs only when coinInfo is non-null.
		if(coinInfo == null || data.IsPurchased){
			_objMenuNormal.SetActive(false);
			_objMenuPurchased.SetActive(true);
		}else{
			_objMenuNormal.SetActive(true);
			_objMenuPurchased.SetActive(false);
			string s = null ;
			
			// 安価課金のボタン文言を属性毎に変更
			if (coinInfo.Identity == csCoinInfo.CoinIdentityKind.NR)
			{
				s = csGameManager.GetString("SM000024");
			}
			else if (coinInfo.Identity == csCoinInfo.CoinIdentityKind.NS)
			{
				s = csGameManager.GetString("SM000025");
			}
			else if (coinInfo.Identity == csCoinInfo.CoinIdentityKind.FL)
			{
				s = csGameManager.GetString("SM000026");
			}
			else if (coinInfo.Identity == csCoinInfo.CoinIdentityKind.DL)
			{
				s = csGameManager.GetString("SM000027");
			}
			
			// Every "@s" in the chosen string is replaced by the price as text; for example, a
			// price of 120 puts "120" in each place.
			_labelButtonPurchase.text = s.Replace("@s", coinInfo.Price.ToString());
			
			// 課金の属性で、電報画像を変更.
			_spriteBird.spriteName = (coinInfo.Identity == csCoinInfo.CoinIdentityKind.NR) ? kSPRITENAME_BIRD_NORMAL : kSPRITENAME_BIRD_SALE ;
		}
		
		// コンティニューボタンのテキストを変更.
		if(data.Status == DetectClearStatus.Reading){
			// Only Reading and Unsolving set the continue text; any other status keeps the old
			// text, but the button is disabled in that case.
			_labelButtonContinue.text = csGameManager.GetString("SM000017");
			_labelButtonContinuePurchased.text = _labelButtonContinue.text;
		}else if(data.Status == DetectClearStatus.Unsolving){
			_labelButtonContinue.text = csGameManager.GetString("SM000018");
			_labelButtonContinuePurchased.text = _labelButtonContinue.text;
		}
		
		// Stored after the UI setup; every later handler and event uses this value.
		_stageData = data;
		// Tweens from 0 to 1 over duration after delay, calling evUpdate with each value and evEnd
		// at the end.
		iTweenManager.PlayWithHashTable(0, 1, duration, delay, "evUpdate", easeType.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
	}
	
	public void PlayCloseAnimation()
	{
		// Fades the panel back to 0 only; nothing is deactivated and no event is raised.
		iTweenManager.PlayWithHashTable(1, 0, duration, delay, "evUpdate", easeType.ToString(), iTween.LoopType.none, gameObject, "evEnd", gameObject);
	}
	
	private void evUpdate(float v)
	{
		_panel.alpha = v;
	}
	
	/// <summary>
	/// Empty completion target; it exists so the tween has a callback name to call.
	/// </summary>
	private void evEnd(){}
	
	public void FadeInco()
	{
		// The fade starts only when the caption is fully hidden, so taps made while it is showing
		// or fading out are ignored.
		if (_spriteBirdTxt.alpha == 0) {
			iTweenManager.PlayWithHashTable(0, 1, duration, delay, "evUpdateInco", easeType.ToString(), iTween.LoopType.none, gameObject, "evEndInco", gameObject);
		}
	}
	
	private void evUpdateInco(float v)
	{
		_spriteBirdTxt.alpha = v;
	}
	
	private void evEndInco()
	{
		// After the fade-in reaches 1, waits 1.6 seconds and fades back to 0. That fade-out ends
		// at 0, so this check fails on its second call and FadeInco can run again.
		if (_spriteBirdTxt.alpha == 1) {
			_spriteBirdTxt.alpha = 0.99f; // なんかここで1にしちゃうともう一回演出してくれないぽいない(´；ω；｀)
			iTweenManager.PlayWithHashTable(1, 0, duration, 1.6f, "evUpdateInco", easeType.ToString(), iTween.LoopType.none, gameObject, "evEndInco", gameObject);
		}
	}
	
	// スタートボタン
	public void OnPlayStart()
	{
		// スタート時にコンテニューが存在する時
		if(_isContinueEnabled){
			// When continue progress exists, starting again needs confirmation. evPlayStart is
			// raised only from the callback given to the popup, and the yes label depends on
			// purchase state.
			string buttonYes = _stageData.IsPurchased ? csGameManager.GetString("SM000028") : csGameManager.GetString("SM000023") ;
			csPopup.showPopupYESNO(string.Empty, csGameManager.GetString("SM000022"), buttonYes, delegate(string key){
				if (evPlayStart != null)
				{
					evPlayStart(this, _stageData);
				}
			}, null, null, null);
		}else{
			// With no continue progress, the start event fires at once without a popup.
			if (evPlayStart != null)
			{
				evPlayStart(this, _stageData);
			}
		}
	}
	
	
	public void OnPlayContinue()
	{
		// The continue handler just forwards the stored stage data.
		if (evPlayContinue != null)
		{
			evPlayContinue(this, _stageData);
		}
	}
	
	public void OnPurchase()
	{
		// Whoever handles evPurchase performs the purchase; this menu does not change anything
		// itself.
		if (evPurchase != null)
		{
			evPurchase(this, _stageData);
		}
	}
	
	public void OnInco()
	{
		FadeInco();
	}
	
	public void OnClose()
	{
		// Closing only fades the panel out.
		PlayCloseAnimation();
	}
}
