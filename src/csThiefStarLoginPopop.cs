/*
 * Runs the daily login card draw as a single popup instance. Start hides the panel and asks the
 * server for the draw status. receiveData closes the popup at once on a successful reply;
 * otherwise it shows the popup and calls PlayGacha. GachaLoop then plays the title, shows the
 * cards and waits for OnSelectCard, which sends the draw request; that reply gives the chosen card
 * its coin amount and animation. The loop waits again for OnReceiveStar before EndGacha stores
 * today's date. The coroutines and handlers share the selected card, two wait flags and the stored
 * draw reply.
 */
using UnityEngine;
using System.Collections;

public class csThiefStarLoginPopop : csThiefGachaPopupBase
{
	//----------------------------------------------------------------
	// 멤버변수
	//----------------------------------------------------------------
	private const string kKEY_GACHA_LOGIN_TITLE = "GH000001";
	private const string kKEY_GACHA_LOGIN_HOWTO_MESSAGESKEYS = "GH000010";
	
	[SerializeField]
	private UIPanel _panelCoin;
	[SerializeField]
	private UIPanel _panelTitle;

	[SerializeField]
	private UIPanel _panelCard;
	[SerializeField]
	private csThiefStarLoginCard[] _cards;
	[SerializeField]
	private UILabel _labelCardMessage;
	[SerializeField]
	private UIWidget _widgetCardResult;
	[SerializeField]
	private UITexture _textureCardResultBG;
	[SerializeField]
	private UILabel _labelCardResultTitle;
	[SerializeField]
	private UIButton _buttonCardResultReceive;
	[SerializeField]
	private GameObject _objectKira;
	[SerializeField]
	private GameObject _prefabKira;

	private csThiefStarLoginCard _selectedCard;
	private bool _isWaitForCardAnimation;
	private bool _isWaitForReceiveButton;
	private JSONObject _doLoginGachaResultJson;
	//----------------------------------------------------------------
	#region 설정
	
	/** 현재 활성화 여부 */
	private static csThiefStarLoginPopop _instance = null;
	/// <summary>
	/// True from showPopup until EndGacha or a failed draw clears _instance.
	/// </summary>
	public static bool IsActive
	{
		get { return _instance != null; }
	}

	
	public static csThiefStarLoginPopop showPopup()
	{
		if(_instance != null)
		{
			return _instance;
		}
		
		_instance = csThiefGachaPopupBase.createInstanceFromPrefab("ThiefStarLoginPopup") as csThiefStarLoginPopop;
		
		return _instance;
	}

	protected override void Start()
	{
		base.Start();

		// The popup stays invisible until the status reply decides whether to show it.
		this.Panel.alpha = 0;
		sendGachaGetLoginGachaStatus();
	}

	protected override void Init() 
	{
		base.Init();
		
		string messageForHowto = csGameManager.GetString(kKEY_GACHA_LOGIN_HOWTO_MESSAGESKEYS);
		this.InitCard();
		this.InitHowTo(messageForHowto);
	}
	
	protected void Reset(csGachaResultInfo resultInfo)
	{
		base.Reset();
		
		this.ResetHowTo();
	}
	
	private void InitCard()
	{
		// Depths stack the coin panel (+4) over the title (+3) over the cards (+1), all relative
		// to the base panel.
		this._panelCoin.depth = this.Panel.depth + 4;
		this._panelTitle.gameObject.SetActive(true);
		this._panelTitle.alpha = 0;
		this._panelTitle.depth = this.Panel.depth + 3;
		
		this._panelCard.alpha = 0;
		this._panelCard.depth = this.Panel.depth + 1;
		this._widgetCardResult.alpha = 0;
		this._textureCardResultBG.alpha = 0;
		this._labelCardMessage.alpha = 0;
		foreach(csThiefStarLoginCard card in this._cards)
		{
			card.evSelectCard += this.OnSelectCard;
			// This handler ends the wait loop in RoundCard when the card animation finishes.
			card.evAnimationFinished += (_) => { this._isWaitForCardAnimation = false; };
		}
		this._isWaitForCardAnimation = false;
		this._isWaitForReceiveButton = false;
	}
	
	protected override void EndGacha()
	{
		// 오늘 날짜 기록
		System.DateTime date = csTimeChecker.getInstance.getDeviceDate();
		string userKey = csAssistFunc.EncriptString("kuserkeythieflogingacha");
		// The value is the year padded to four digits, then the month and day padded to two, eight
		// digits in all, stored under the key returned by EncriptString.
		string today = date.Year.ToString("0000") + date.Month.ToString("00") + date.Day.ToString("00");
		PlayerPrefs.SetString(userKey, today);
		
		_instance = null;
		base.EndGacha();
	}
	#endregion
	//----------------------------------------------------------------
	#region 시퀀스	
	protected override IEnumerator GachaLoop()
	{
		yield return StartCoroutine(this.RoundTitle());
		// Started without yield, so the card fade-in runs alongside the base loop.
		StartCoroutine(this.RoundShowCard());
		yield return StartCoroutine(base.GachaLoop());
		this._labelCardMessage.alpha = 1;
		yield return StartCoroutine(this.RoundCard());
		yield return StartCoroutine(this.RoundResult());
		this.EndGacha();
		
		yield break;
	}
	
	protected IEnumerator RoundTitle()
	{
		{
			float progress = 0f;
			while(progress < 1f)
			{
				// At 1.25 per second the title fades in over 0.8 seconds; Clamp01 makes progress
				// land exactly on 1, so the loop ends.
				progress = Mathf.Clamp01(progress + 1.25f * Time.deltaTime);
				float ease = Easing.easeOutCubic(0f, 1f, progress);
				float alpha = ease;
				
				this._panelTitle.alpha = alpha;
				yield return null;
			}
		}
		
		yield return new WaitForSeconds(0.9f);
		{
			float progress = 0f;
			while(progress < 1f)
			{
				progress = Mathf.Clamp01(progress + 2.5f * Time.deltaTime);
				float ease = Easing.easeOutCubic(0f, 1f, progress);
				float alpha = 1f - ease;
				
				this._panelTitle.alpha = alpha;
				// The 2.5 rate gives a 0.4 second fade, and the title is switched off once alpha
				// falls below 0.4, before it reaches zero.
				if(alpha < 0.4f) { this._panelTitle.gameObject.SetActive(false); }
				yield return null;
			}
		}
		yield break;
	}

	protected IEnumerator RoundShowCard()
	{
		float progress = 0f;
		while(progress < 1f)
		{
			progress = Mathf.Clamp01(progress + 1f * Time.deltaTime);
			float ease = Easing.easeOutCubic(0f, 1f, progress);
			float alpha = ease;
			
			this._panelCard.alpha = alpha;
			yield return null;
		}
		yield break;
	}
	
	protected IEnumerator RoundCard()
	{
		while(this._selectedCard == null)
		{
			yield return null;
		}
		
		foreach(csThiefStarLoginCard card in this._cards)
		{
			// Card buttons are disabled so no other card can be chosen while the draw plays out.
			card.GetComponent<UIButton>().enabled = false;
		}
		this._labelCardMessage.alpha = 0;
		float fixAlpha = 0.6f;
		
		this._isWaitForCardAnimation = true;
		while(this._isWaitForCardAnimation)
		{
			// The result backdrop tracks the chosen card's animation progress and reaches 0.6 when
			// progress is 1.
			this._textureCardResultBG.alpha = Mathf.Lerp(0f, fixAlpha, 
			                                             this._selectedCard.AnimationProgress);
			yield return null;
		}
	}
	
	protected IEnumerator RoundResult()
	{
		float progress = 0f;
		// The receive button stays disabled during the 0.5 second fade, so OnReceiveStar cannot
		// run before the result is shown.
		this._buttonCardResultReceive.enabled = false;
		while(progress < 1f)
		{
			progress = Mathf.Clamp01(progress + 2f * Time.deltaTime);
			float ease = Easing.easeOutCubic(0f, 1f, progress);
			float alpha = ease;
			
			this._widgetCardResult.alpha = alpha;
			this._labelCardResultTitle.alpha = alpha;
			yield return null;
		}
		GameObject kira = Instantiate(this._prefabKira) as GameObject;
		kira.transform.parent = this._objectKira.transform;
		kira.transform.localPosition = Vector3.zero;
		kira.transform.localScale = Vector3.one;
		
		this._buttonCardResultReceive.enabled = true;
		this._isWaitForReceiveButton = true;
		// Held until OnReceiveStar clears the flag, followed by a one-second pause before
		// GachaLoop ends the popup.
		while(this._isWaitForReceiveButton)
		{
			yield return null;
		}
		
		yield return new WaitForSeconds(1f);
		yield break;
	}
	
	protected IEnumerator RoundHide()
	{
		float progress = 0f;
		while(progress < 1f)
		{
			progress = Mathf.Clamp01(progress + 1f * Time.deltaTime);
			float ease = Easing.easeOutCubic(0f, 1f, progress);
			float alpha = 1f - ease;
			
			this.Panel.alpha = alpha;
			yield return null;
		}
		yield break;
	}
	
	#endregion
	//----------------------------------------------------------------
	#region 이벤트
	
	public void OnSelectCard(csThiefStarLoginCard card)
	{
		foreach(csThiefStarLoginCard thisCard in this._cards)
		{
			// Blocking every card first stops a second tap from sending another draw request.
			thisCard.SetButtonEnable(false);
		}
		this._selectedCard = card;
		
		this.sendGachaDoLoginGacha();
	}
	
	public void OnReceiveStar()
	{
		// The coin amount comes from the stored draw reply and is added to FreeCoin locally.
		int coinVolume = jsoUtil.jsoIntRead(_doLoginGachaResultJson, "res_data", "coin");
		GM.GameInfo.StatusInfo.FreeCoin += coinVolume;
		
		this._isWaitForReceiveButton = false;
		this._buttonCardResultReceive.enabled = false;
	}
	
	#endregion
	//----------------------------------------------------------------
	#region 네트워크
	
	private void sendGachaGetLoginGachaStatus()
	{
		string[] param = new string[]{};
		
		C.GM().NetMgr.SendPacket(param, 
			csNetManager.Url_Type.GachaGetLoginGachaStatus, 
			this.gameObject, 
			this.receiveData
		);
	}
	
	private void sendGachaDoLoginGacha()
	{
		string[] param = new string[]{};
		
		C.GM().NetMgr.SendPacket(param, 
			csNetManager.Url_Type.GachaDoLoginGacha, 
			this.gameObject, 
			this.receiveData
		);
	}
	
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty reply returns false and changes no state.
		if(jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		
		JSONObject json = new JSONObject(jsonStr);
		if(jsoUtil.jsoResultCheck(json))
		{
			switch(type)
			{
				case csNetManager.Url_Type.GachaGetLoginGachaStatus:
				{
					// A successful status reply ends the popup at once, and EndGacha records
					// today's date.
					this.EndGacha();
				}
				break;
				
				case csNetManager.Url_Type.GachaDoLoginGacha:
				{
					this._doLoginGachaResultJson = json;
					int coinVolume = jsoUtil.jsoIntRead(json, "res_data", "coin");
					// The label shows the coin amount divided by 100 with integer division; for
					// example, 250 coins replace "@d" with "2".
					string stars = csGameManager.GetString("GH000032").Replace("@d", (coinVolume / 100).ToString());
					this._labelCardResultTitle.text = stars;
					
					// RoundCard keeps waiting on the flag that the card's evAnimationFinished
					// handler clears.
					this._selectedCard.SetCoin(coinVolume);
					this._selectedCard.PlayAnimation();
				}
				break;
			}
		}
		else
		{
			switch(type)
			{
				case csNetManager.Url_Type.GachaGetLoginGachaStatus:
				{
					// A non-success status reply makes the popup visible and calls PlayGacha.
					this.Panel.alpha = 1;
					PlayGacha();
				}
				break;
				
				// A failed draw closes the popup without recording today's date.
				case csNetManager.Url_Type.GachaDoLoginGacha:
				{
					// Stopping the coroutines ends GachaLoop while it waits in RoundCard, and
					// base.EndGacha is called directly, which bypasses this class's override.
					StopAllCoroutines();
					_instance = null;
					base.EndGacha();
				}
				break;
			}
		}
	
		return true;
	}
	#endregion
}
