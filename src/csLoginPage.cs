/*
 * Runs the startup login sequence. Awake subscribes to the purchase-popup events and the resource
 * download event, loads the TopPage prefab and hides its tap-to-start prompt. Start then runs or
 * skips the download. When the download finishes, a user without a valid id first gets one from
 * UserLoginWithoutId, and both paths then declare the tutorial ended and request the user state.
 * That response calls evLoginFinished. It either shows a payment retry popup or shows
 * tap-to-start. receiveData parses both server responses and moves the chain forward.
 */
using System;
using UnityEngine;

//ゲーム起動時のloginページのマネージャー.
public class csLoginPage : csFullSCComponentBase
{

	/// <summary>
	/// Awake subscribes to this component's finish event and Start calls its download methods, so
	/// it has to be assigned in the inspector.
	/// </summary>
	[SerializeField]
	private csResourcesDownload _resoucesDownload;

    /// <summary>
    /// Filled in Awake from the TopPage prefab. ShowTapToStart on it ends each login path that
    /// finishes without a payment popup, and it also runs after a purchase completes or is invalid.
    /// </summary>
    private csTopProjectTopPage _topPage;


	//============================================================
	protected override void Awake ()
	{
		base.Awake();

		// event
		GM.BuyCoin.evCompleteBuyPop += new csBuyCoin2.CompleteBuyPop(evCompleteConsume);
		GM.BuyCoin.evInvalidBuyPop += new csBuyCoin2.InvalidBuyPop(evInvalidConsume);

		_resoucesDownload.evResourcesDownloadFinished += evResourcesDownloadFinished;

        var img = csAssistFunc.LoadTargetProjectPrefab(C.MAINROOT(), string.Empty, "TopPage");
        _topPage = img.GetComponent<csTopProjectTopPage>();
        if (_topPage != null)
        {
            _topPage.HideTapToStart();
        }
    }
	//============================================================
	
	protected override void Start() {
		base.Start();

		// ダウンロード開始
		if (C.IsResourceDownloadSkip)
		{
			_resoucesDownload.OnSkipDownload();
		}
		else
		{
			_resoucesDownload.StartDownload();
		}
	}
	//============================================================
	
	void OnDestroy()
	{
		// Delegate removal matches by target and method, so these new delegate instances remove
		// the handlers added in Awake.
		GM.BuyCoin.evCompleteBuyPop -= new csBuyCoin2.CompleteBuyPop(evCompleteConsume);
		GM.BuyCoin.evInvalidBuyPop -= new csBuyCoin2.InvalidBuyPop(evInvalidConsume);

		_resoucesDownload.evResourcesDownloadFinished -= evResourcesDownloadFinished;
	}

	//============================================================

    /// <summary>
    /// リソースダウンロードの状態を伝える.
    /// </summary>
    private void evResourcesDownloadFinished(csResourcesDownload resoucesDownload)
	{
        // Both branches reach sendMyEndTutorial. The id-less branch gets there only after the
        // login response has stored the new user id (see receiveData).
        if (GM.GameInfo.UserInfo.IsInvalidUserId()) {
            sendLoginWithoutId();
        } else {
			sendMyEndTutorial();
        }
    }

	private void evLoginFinished()
	{
		// かさなりを避けるため
		_resoucesDownload.ResourcesDownloadPage.isHideProgress = true;

		// A pending product-info check is tested before a suspended payment. Neither popup appears
		// while BuyCoin is already working. Both buttons of each popup use the same retry
		// callback.
		if (PaymentChacker.ProductInfoCheck() && !GM.BuyCoin.IsWorking)
		{
			MyDebug.Log("have payment info");
			csPopup.showFitPopupOK(string.Empty, string.Empty,
		                           csGameManager.GetLocalString("ER000014"),
		                           evSendRetry, evSendRetry);
		}
		else if (PaymentChacker.IsSuspendedPayment && !GM.BuyCoin.IsWorking)
		{
			MyDebug.Log("have payment");
			csPopup.showFitPopupOK(string.Empty, string.Empty,
		                           csGameManager.GetLocalString("ER000014"), evConsumeRetry, evConsumeRetry);
		}
		else
		{
			// Only reached when neither payment condition holds, letting the player tap to start.
			_topPage.ShowTapToStart();
		}
	}

	void evSendRetry (string key)
	{
		GM.BuyCoin.sendPopupRetry();
	}

	void evConsumeRetry (string key)
	{
		GM.BuyCoin.consumeRetry();
	}

	void evCompleteConsume() 
	{
		csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("IT000022"));
        _topPage.ShowTapToStart();
    }
	
	void evInvalidConsume () 
	{	
       _topPage.ShowTapToStart();
    }

    void evEndTutorialOK()
	{
		sendGetUserStates();
	}


    /// <summary>
    /// ログイン処理－－　IDが無くIDを割り振ってくれる
    /// </summary>
    private void sendLoginWithoutId()
	{
		// The request carries no parameters; the server assigns the id.
		string[] p = { };

		GM.NetMgr.SendPacket(p, csNetManager.Url_Type.UserLoginWithoutId, this.gameObject, receiveData);
	}

	/// <summary>
	/// チュートリアル終了宣言.
	/// </summary>
	private void sendMyEndTutorial()
	{
		// The success and second callbacks both lead to evEndTutorialOK. When the call returns
		// false, it is invoked directly so the chain still reaches sendGetUserStates.
		if(!csTutorialManager.sendMyEndTutorial((string[] s) => { evEndTutorialOK(); }, evEndTutorialOK)) {
			evEndTutorialOK();
		}
	}


	/// <summary>
	/// ユーザーの状態を取得（エリーゼルーレットの確認）.
	/// </summary>
	private void sendGetUserStates()
	{
		// とりあえず空データ送る
		string[] p = { };
		GM.NetMgr.SendPacket(p, csNetManager.Url_Type.MyGetUserState, this.gameObject, receiveData);
	}
	
	
	//============================================================
	//============================================================
	//============================================================

	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		// A null or empty response returns false without parsing. Any other response returns true,
		// even when the result check fails and the else branch does nothing.
		if (jsonStr == null || jsonStr.Equals(string.Empty))
		{
			return false;
		}
		
		var jsonObj = new JSONObject(jsonStr);
		// JSON形式でのデータ受信チェック
		if (jsoUtil.jsoResultCheck(jsonObj))
		{
			
			switch (type)
			{
			case csNetManager.Url_Type.UserLoginWithoutId:
			{
				
				csGameManager.parsingCoin(jsonObj);
				csGameManager.checkAdfuriAndReload();
				
				// user_id
				string user_id = jsoUtil.jsoStringRead(jsonObj, "res_data", "user_id");
				// Only the exact string "Y" gives true. For example, new_id "N" with unread_flag
				// "Y" makes IsFirstTimePlay true because the two flags are ORed.
				bool bNew = jsoUtil.jsoStringRead(jsonObj, "res_data", "new_id").Equals("Y") ? true : false;
				bool bUnread = jsoUtil.jsoStringRead(jsonObj, "res_data", "unread_flag").Equals("Y") ? true : false;
				// 初めてのストーリープレイ(8-5続きから)
				GM.GameInfo.UserInfo.IsFirstTimePlay = bNew | bUnread;
				
				GM.GameInfo.UserInfo.UserID = user_id;
				
				// push_status
				bool bPush = jsoUtil.jsoStringRead(jsonObj, "res_data", "push_status").Equals("1") ? true : false;
				GM.GameInfo.Push = bPush;
				
				// last_purchase_date	最終課金日時	"j.purchase_date" - NULLで返す
				string lastTime = jsoUtil.jsoStringRead(jsonObj, "res_data", "last_purchase_date");
				GM.GameInfo.StatusInfo.LastPurchaseDate = lastTime;
				
				// cantBillingCoin 非課金後コインを使った状態
				int cant = jsoUtil.jsoIntRead(jsonObj, "res_data", "can_billing_coin");
				GM.GameInfo.StatusInfo.canBillingCoin = cant;

				// googleanalytics
				Extras.sendGAUserId(user_id);


				// After the new user data is stored, this joins the same tutorial-end path that
				// existing users take.
				sendMyEndTutorial();
				
				break;
			}

			case csNetManager.Url_Type.MyGetUserState:
			{
				// ユーザーの状態を取得（エリーゼルーレットの確認）.
				csGameManager.jsoParsingUserStatus(jsonObj);
				
				// Runs after the status is parsed, using the UserID stored by the earlier login
				// response or already held.
				Extras.SetPushAppId(GM.GameInfo.UserInfo.UserID);
				
				// The user-state response is the last step before evLoginFinished decides between
				// a payment popup and tap-to-start.
				evLoginFinished();
				break;
			}
			}
			
		}
		else
        {
            // 異常.
		}
		
		return true;
	}
	//============================================================
}
