/*
 * Displays web pages through WebMediator. Static helpers for the terms and legal pages install the
 * mediator and reset the margins to zero. They then load a URL whose key gets a "_dev" suffix in
 * debug mode. A component instance instead loads its own Url through InitProc and ActivateWebView.
 * Update or OnClose destroy that instance, and the escape path also hides the view and blanks the
 * page.
 */
using UnityEngine;
using System;  //String classを含みます
using System.Collections; //Textファイルを読み込むために必要
using System.Collections.Generic; //Listを使うために必要　

public class csWebView : MonoBehaviour
{
	public string Url;
	private float scale  = 0f;

	public bool boolOnClick = false;
	private float drawX = 0f;
	private float drawY = 0f;
	private float drawRight = 0f;
	private float drawBottom = 0f;
	public int manualWidth	= (int)C.kSC_WIDTH;
	public int manualHeight	= (int)C.kSC_HEIGHT;
	private float fButtonWidth = 0f;
	private float fButtonHeight = 0f;

	// Use this for initialization
	void Start ()
	{
	}
	
	private void InitProc()
	{
		float fNativeW = Screen.width;
		float fNativeH = Screen.height;
		
		// Swapping makes the width the longer side, so the maths below assumes landscape.
		if(Screen.width < Screen.height){
			fNativeW = Screen.height;
			fNativeH = Screen.width;
		}
		
		float fRate = fNativeW/fNativeH;
		
		// 4:3よりスマホが正方形に近いならば上下に黒帯
		float fundanMau = 0f;
		scale = fNativeH / manualHeight;
		if(fRate > ((float)(manualWidth)/(float)(manualHeight))) {	// ワイド
			// Bars appear only when the screen is wider than the manual size. For example, native
			// 2000×1000 against 1000×750 gives scale 1.333 and bars of (2000 − 1333)/2 ≈ 333 on
			// each side.
			fundanMau = (fNativeW - ((float)(manualWidth)*scale))/2f;
		}
		
		//大幅に削ります
		drawX = 130 + (fundanMau);
		drawY = 100;
		drawRight = 130 + (fundanMau);
		drawBottom = 100;

		//ナチュラルサイズ/実機サイズで調整比率を計算
		float fRatio = fNativeH * (float)manualWidth / (fNativeW * (float)manualHeight);
		// The ratio exceeds 1 on screens narrower than the manual aspect, and the margins are
		// shrunk by it.
		if(fRatio > 1f) {
			drawX /= fRatio;
			drawY /= fRatio;
			drawRight /= fRatio;
			drawBottom /= fRatio;
		}

		SetSkin ();

		// Margins are zeroed after SetSkin, so ActivateWebView passes 0 for all four sides.
		drawX = 0;
		drawY = 0;
		drawRight = 0;
		drawBottom = 0;

		WebMediator.Install("GameManager","WebviewEvent");
		ActivateWebView();
	}

	// Update is called once per frame
	void Update ()
	{
		// Unity reports the Android back button as escape, so this also closes the view there.
		if (Input.GetKeyUp("escape"))
		{
			// The view is hidden and set to about:blank before Destroy, so the page is not left on
			// screen once the object is gone.
			DeactivateWebView();
			Destroy(gameObject);
		}
	}
	
	public static void setEventClose (GameObject target, string method)
	{
		WebMediator.setWebCloseEvent(target, method);
	}

	static private csWebView ShowWebView() {
		string pstrPath = "Prefabs/Notice/SupportMain";
		GameObject go = Instantiate(Resources.Load(pstrPath), new Vector3(0, 0, 0), Quaternion.identity) as GameObject;
		// The object is parented under the object tagged MainRoot and given a local z of -450.
		go.transform.parent = GameObject.FindGameObjectWithTag("MainRoot").transform;
		go.transform.localScale = new Vector3(1f,1f,1f);
		//深度のオフセット
		csAssistFunc.LocalTransformSetZ(go.transform, -450f);
		csWebView wv = go.GetComponent<csWebView>();

		WebMediator.Install("GameManager","WebviewEvent");

		return wv;
	}
	static private void InitWebView() {

		WebMediator.Install("GameManager","WebviewEvent");
		// With all margins at zero, the static pages fill the whole view.
		WebMediator.SetMargin(0, 0, 0, 0); 	// 左、上、右、下
	}

	static public void ShowInformation()
	{
		//インフォメーションパネル呼び出し
		csWebInquiry.createInstanceFromPrefab();
	}

	/** 利用規約 */
	static public void ShowTerms() {
		csGameManager GM = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		InitWebView();

		string tempUrl = string.Empty;
		// GMかDEVサーバかで参照を変更
		if(C.isDEBUGMODE){
			tempUrl = GM.StrMgr.KeyItems.getString("terms_dev");
		}else{
			// リリースの場合は必ずこっち
			tempUrl = GM.StrMgr.KeyItems.getString("terms");
		}

		// ShowTokusho, ShowShikin and ShowPrivacy repeat this same install, key choice, load and
		// show sequence with their own keys.
		WebMediator.LoadUrl(tempUrl);
		WebMediator.Show();
	}

	/** 特定商取引法に基づく表記 */
	static public void ShowTokusho() {
		csGameManager GM = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		InitWebView();

		string tempUrl = string.Empty;
		// GMかDEVサーバかで参照を変更
		if(C.isDEBUGMODE){
			tempUrl = GM.StrMgr.KeyItems.getString("tokusho_dev");
		}else{
			// リリースの場合は必ずこっち
			tempUrl = GM.StrMgr.KeyItems.getString("tokusho");
		}

		WebMediator.LoadUrl(tempUrl);
		WebMediator.Show();
	}
	
	/** 資金決済法に基づく表記 */
	static public void ShowShikin() {
		csGameManager GM = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		InitWebView();

		string tempUrl = string.Empty;
		// GMかDEVサーバかで参照を変更
		if(C.isDEBUGMODE){
			tempUrl = GM.StrMgr.KeyItems.getString("shikin_dev");
		}else{
			// リリースの場合は必ずこっち
			tempUrl = GM.StrMgr.KeyItems.getString("shikin");
		}

		WebMediator.LoadUrl(tempUrl);
		WebMediator.Show();
	}
	
	/** プライバシーポリシー */
	static public void ShowPrivacy() {
		csGameManager GM = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
		InitWebView();
		
		string tempUrl = string.Empty;
		// GMかDEVサーバかで参照を変更
		if(C.isDEBUGMODE){
			tempUrl = GM.StrMgr.KeyItems.getString("privacy_dev");
		}else{
			// リリースの場合は必ずこっち
			tempUrl = GM.StrMgr.KeyItems.getString("privacy");
		}
		
		WebMediator.LoadUrl(tempUrl);
		WebMediator.Show();
	}

	void SetSkin() {
	}
	
	private void ActivateWebView()
	{
		Debug.Log("TESTURL"+ Url);
		WebMediator.SetMargin((int)drawX, (int)drawY, (int)drawRight, (int)drawBottom);
		
		WebMediator.LoadUrl(Url);
		WebMediator.Show();
	}
	
	private void DeactivateWebView() {
		WebMediator.Hide();
		WebMediator.LoadUrl("about:blank");
	}

	private void OnClose() {
		// A coroutine delays the destroy by 0.1 seconds instead of destroying at once.
		StartCoroutine(delayClose());
	}
	
	private IEnumerator delayClose() {
		yield return new WaitForSeconds(0.1f);
		Destroy(gameObject);
	}
}
