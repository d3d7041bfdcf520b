/*
 * Starts the Adjust SDK on Start and immediately tracks a splash display event. The SDK runs in
 * the sandbox environment with verbose logging when any debug, develop or QA flag is set, and in
 * production otherwise. The public helpers build events for screen displays, button taps and
 * purchases. Every one of them goes through addEvent, which attaches identity, version and
 * environment partner parameters before tracking. Display and tap events share one event token,
 * while purchases use a separate token.
 */
using UnityEngine;

using System;

using com.adjust.sdk;

public class csAdjustManager : SingletonMonoBehaviour<csAdjustManager> {
	
	private const string kCLM_SCREEN = "screen";
	private const string kCLM_EVENT_CATEGORY = "event_category";
	private const string kCLM_EVENT_ACTION = "event_action";
	private const string kCLM_EVENT_VALUE = "event_value";
	private const string kCLM_EVENT_LABEL = "event_label";
	private const string kCLM_REFERER = "referer";
	private const string kCLM_PARAMS = "params";
	private const string kCLM_ENVIRONMENT = "environment";
	private const string kCLM_ADID = "adid";
	private const string kCLM_APP_VER = "app_ver";
	private const string kCLM_MEMBER_ID = "member_id";
	
	public enum EventActionName {
		display,
		tap,
		flick,
		swipe,
		scroll,
		signup,
	}

	public enum EventTapName {
		back,
		yes,
		no,
		ok,
		close,
		buy,
	}
	
	/// <summary>
	/// The same three flags decide Start's environment, so the reported environment label matches
	/// the SDK mode.
	/// </summary>
	private string kSTR_RELEASE_MODE { get { return (C.isDEBUGMODE || C.isDEVELOP_MODE || C.isQA_MODE) ? "sandbox" : "production"; } }
	
	private string appToken = string.Empty;
	private string startEventTest = string.Empty;

	private string coinToken = string.Empty;
	private string eventToken = string.Empty;

	//=====================================================================
	// MonoBehaviour functions
	//=====================================================================
	void Start() {
		
		appToken = C.kAdjustAppid_and;
		startEventTest = C.kAdjustApp_StartApp_and;

		// eventToken must be set before the splash event below, which builds its AdjustEvent from
		// it.
		eventToken = C.kAdjustApp_Event_and;
		coinToken = C.kAdjustApp_Coin_and;

		bool isSandbox = (C.isDEBUGMODE || C.isDEVELOP_MODE || C.isQA_MODE);

		AdjustConfig adjustConfig = new AdjustConfig (appToken, isSandbox ? AdjustEnvironment.Sandbox : AdjustEnvironment.Production);
		adjustConfig.setStartAutomatically (true);
		adjustConfig.setLogLevel (isSandbox ? AdjustLogLevel.Verbose : AdjustLogLevel.Assert);
		
		Adjust.start(adjustConfig);

		addEventAtDisplayName ("splash");
	}
	
	//=====================================================================
	// OriginalMethod
	//=====================================================================

	private void addEvent(AdjustEvent adjustEvent) {

		// Advertiser id, member id and app version are each attached only when non-empty. The
		// environment parameter is attached to every event.
		if (!string.IsNullOrEmpty (C.GM ().advertisersId)) {
			adjustEvent.addPartnerParameter (kCLM_ADID, C.GM ().advertisersId);
		}

		if (!string.IsNullOrEmpty (C.GM ().GameInfo.UserInfo.UserID)) {
			adjustEvent.addPartnerParameter (kCLM_MEMBER_ID, C.GM ().GameInfo.UserInfo.UserID);
		}

		if (!string.IsNullOrEmpty (Extras.GetAppVersion ())) {
			adjustEvent.addPartnerParameter (kCLM_APP_VER, Extras.GetAppVersion ());
		}

		adjustEvent.addPartnerParameter (kCLM_ENVIRONMENT, kSTR_RELEASE_MODE);

		Adjust.trackEvent (adjustEvent);
	}

	//追加したイベントトークン毎に呼び出す事！
	public void addEventAtDisplayName(string displayName, string detail = null) {

		AdjustEvent adjustEvent = new AdjustEvent (eventToken);

		adjustEvent.addPartnerParameter (kCLM_SCREEN, displayName);
		adjustEvent.addPartnerParameter (kCLM_EVENT_ACTION, EventActionName.display.ToString());
		
		if (!string.IsNullOrEmpty (detail)) {
			// The detail is percent-encoded, so "a b" is sent as "a%20b".
			detail = Uri.EscapeDataString(detail);
			adjustEvent.addPartnerParameter (kCLM_EVENT_LABEL, detail);
		} 
		
		addEvent (adjustEvent);
	}

	public void addEventAtButtonTap(string displayName, EventTapName tapType, string val = null) {

		AdjustEvent adjustEvent = new AdjustEvent (eventToken);

		adjustEvent.addPartnerParameter (kCLM_SCREEN, displayName);
		adjustEvent.addPartnerParameter (kCLM_EVENT_ACTION, EventActionName.tap.ToString());
		// The label is the enum name, so EventTapName.buy sends "buy". An optional val goes to
		// event_value, percent-encoded like the display detail.
		adjustEvent.addPartnerParameter (kCLM_EVENT_LABEL, tapType.ToString());

		if (!string.IsNullOrEmpty (val)) {
			val = Uri.EscapeDataString(val);
			adjustEvent.addPartnerParameter (kCLM_EVENT_VALUE, val);
		} 

		addEvent (adjustEvent);
	}

	public void addEventPurchase(string price, string itemId, string itemName, string productId) {
		// Add revenue event.
		AdjustEvent revenueEvent = new AdjustEvent (coinToken);
		
		// The revenue currency is fixed to JPY. The item and product parameters below are passed
		// without escaping.
		revenueEvent.setRevenue (csAssistFunc.ToDouble (price), "JPY");
		
		revenueEvent.addPartnerParameter ("item_id", itemId);
		revenueEvent.addPartnerParameter ("item_name", itemName);
		revenueEvent.addPartnerParameter ("product_id", productId);
		
		addEvent (revenueEvent);
	}
	
}
