/*
 * Shows a popup that offers door key purchases for coins, with one, two or three choices depending
 * on how many stages remain. Show creates the prefab under the MainRoot object and hands over the
 * data with setData. Start then picks the layout, turns on its content and runs the coroutine
 * named after it to fill the price labels. The buy buttons pass a stored coin id to GM.BuyCoin.
 * The popup closes when that service reports completion, cancellation or an invalid purchase, and
 * it calls the caller's bought or cancel callback first.
 */
using UnityEngine;
using System;
using System.Collections;

// asLocalResources/GameResources/Prefabs/Thief/BuyDoorKeyItemPopup
public class csBuyDoorKeyItemPopup : csPopupComponentBase
{
	public delegate void BoughtDoorKey();
	public delegate void ClosePopup();

	/// <summary>
	/// Content roots indexed by the PopupType value: 0 is Single, 1 is Double and 2 is Triple.
	/// Start activates only the chosen one, so the inspector order must match the enum.
	/// </summary>
	[SerializeField] private GameObject[]	_objContents = null;
	[SerializeField] private UILabel		_labelSingleBtnTitle = null;
	[SerializeField] private UILabel		_labelSingleBtnPrice = null;
	[SerializeField] private UILabel		_labelDoubleBtn01Title = null;
	[SerializeField] private UILabel		_labelDoubleBtn01TitlePrice = null;
	[SerializeField] private UILabel		_labelDoubleBtn02Title = null;
	[SerializeField] private UILabel		_labelDoubleBtn02TitlePrice = null;
	[SerializeField] private UILabel		_labelTripleSubTitle = null;
	[SerializeField] private UILabel		_labelTripleBtn01Title = null;
	[SerializeField] private UILabel		_labelTripleBtn01TitlePrice = null;
	[SerializeField] private UILabel		_labelTripleBtn02Title = null;
	[SerializeField] private UILabel		_labelTripleBtn02TitlePrice = null;

	/// <summary>
	/// Member names double as coroutine names for StartCoroutine in Start, so an enum member and
	/// its method must be renamed together. Start never picks None.
	/// </summary>
	private enum PopupType
	{
		None = -1
		, Single
		, Double
		, Triple
	}

	private string _stageid;
	private int    _seasonNum;
	private int    _remainingStageNum;

	/// <summary>
	/// Coin ids are set by the layout coroutine and read by OnBuy and OnBuyAll. In the Single
	/// layout the buy-all id is empty.
	/// </summary>
	private string _buyOneCoinId;
	private string _buyAllCoinId;

	private BoughtDoorKey _evBoughtDoor;
	private ClosePopup    _evCancel;

	private PopupType _type = PopupType.None;


	/// <summary>
	/// setData runs right after the instance is created, so the data is in place before Unity runs
	/// Start on the new popup. Returns null if the prefab could not be created or has no such
	/// component, and then no callback is stored.
	/// </summary>
	public static csBuyDoorKeyItemPopup Show(string stageId, int seasonId, int remainingStageNum, BoughtDoorKey evBought, ClosePopup evCancel)
	{
		GameObject objPanelRoot = GameObject.FindWithTag("MainRoot");

		string prefabUrl = "Project/Thief/Prefabs/Ticket/BuyDoorKeyItemPopup";
		GameObject objPopup = createInstance(objPanelRoot, prefabUrl, 0);
		
		csBuyDoorKeyItemPopup popup = null;
		if (objPopup != null) {
			popup = objPopup.GetComponent<csBuyDoorKeyItemPopup>();
			if (popup != null) {
				popup.setData(stageId, seasonId, remainingStageNum, evBought, evCancel);
			}
		}

		return popup;
	}

	protected override void Start()
	{
		base.Start();

		// The service's close and invalid-purchase events both cancel the popup, and its
		// completion event finishes the purchase. OnDestroy removes the same three handlers.
		GM.BuyCoin.evClose += evBuyClose;
		GM.BuyCoin.evInvalidBuyPop += evBuyClose;
		GM.BuyCoin.evCompleteBuyPop += evBuyComplete;

		// Example: 4 remaining gives Triple and 2 gives Double. 1, 0 or a negative count gives
		// Single.
		if (this._remainingStageNum >= 3) { // 3カウントの時は3択
			this._type = PopupType.Triple;
		}
		else if (this._remainingStageNum == 2) { // 2カウントの時は2択
			this._type = PopupType.Double;
		}
		else {
			this._type = PopupType.Single;
		}

		this._objContents[(int)this._type].SetActive(true);

		// Starts the coroutine by its name, so "Triple" runs Triple().
		StartCoroutine(this._type.ToString());
	}

	/// <summary>
	/// Detaches from GM.BuyCoin so its events keep no handlers of this destroyed popup.
	/// </summary>
	private void OnDestroy()
	{
		GM.BuyCoin.evClose -= evBuyClose;
		GM.BuyCoin.evInvalidBuyPop -= evBuyClose;
		GM.BuyCoin.evCompleteBuyPop -= evBuyComplete;
	}
	
	public void setData(string stageId, int seasonId, int remainingStageNum, BoughtDoorKey evBought, ClosePopup evCancel)
	{
		this._stageid = stageId;
		this._seasonNum = seasonId;
		this._remainingStageNum = remainingStageNum;
		this._evBoughtDoor = evBought;
		this._evCancel = evCancel;
	}
	
	private IEnumerator None()
	{
		MyDebug.Log("csBuyDoorKeyItemPopup .... NOT FOUND popupType");
		yield return null;
	}

	private IEnumerator Single()
	{
		// The coin id comes from the key item string table. The price then replaces @s in the
		// SH000005 text, or the label shows "Not Found Item" if there is no coin info.
		_buyOneCoinId = GM.StrMgr.KeyItems.getString("doorkey_single");
		_buyAllCoinId = string.Empty;

		csCoinInfo coin = GM.StrMgr.Coin.getCoinInfoWithCoinId(_buyOneCoinId);
		if (coin != null) {
			string msg = csGameManager.GetString("SH000005");
			msg = msg.Replace("@s", coin.Price.ToString());
			_labelSingleBtnPrice.text = msg;
		}
		else {
			_labelSingleBtnPrice.text = "Not Found Item";
		}
		yield return null;
	}

	private IEnumerator Double()
	{
		_buyOneCoinId = GM.StrMgr.KeyItems.getString("doorkey_single");
		_buyAllCoinId = GM.StrMgr.KeyItems.getString("doorkey_double");

		// The first button shows the price of the double purchase and the second the single one.
		// OnBuyAll and OnBuy use the same two ids.
		csCoinInfo coin = GM.StrMgr.Coin.getCoinInfoWithCoinId(_buyAllCoinId);
		if (coin != null) {
			string msg = csGameManager.GetString("SH000005");
			msg = msg.Replace("@s", coin.Price.ToString());
			_labelDoubleBtn01TitlePrice.text = msg;
		}
		else {
			_labelDoubleBtn01TitlePrice.text = "Not Found Item";
		}

		coin = GM.StrMgr.Coin.getCoinInfoWithCoinId(_buyOneCoinId);
		if (coin != null) {
			string msg = csGameManager.GetString("SH000005");
			msg = msg.Replace("@s", coin.Price.ToString());
			_labelDoubleBtn02TitlePrice.text = msg;
		}
		else {
			_labelDoubleBtn02TitlePrice.text = "Not Found Item";
		}
		yield return null;
	}

	private IEnumerator Triple()
	{
		_buyOneCoinId = GM.StrMgr.KeyItems.getString("doorkey_single");
		_buyAllCoinId = GM.StrMgr.KeyItems.getString("doorkey_triple");

		// Triple also fills a subtitle, and its button prices follow the same order as Double.
		_labelTripleSubTitle.text = csGameManager.GetString("ST000035");

		csCoinInfo coin = GM.StrMgr.Coin.getCoinInfoWithCoinId(_buyAllCoinId);
		if (coin != null) {
			string msg = csGameManager.GetString("SH000005");
			msg = msg.Replace("@s", coin.Price.ToString());
			_labelTripleBtn01TitlePrice.text = msg;
		}
		else {
			_labelTripleBtn01TitlePrice.text = "Not Found Item";
		}

		coin = GM.StrMgr.Coin.getCoinInfoWithCoinId(_buyOneCoinId);
		if (coin != null) {
			string msg = csGameManager.GetString("SH000005");
			msg = msg.Replace("@s", coin.Price.ToString());
			_labelTripleBtn02TitlePrice.text = msg;
		}
		else {
			_labelTripleBtn02TitlePrice.text = "Not Found Item";
		}
		yield return null;
	}

	public void OnBuyAll()
	{
		buyDoorKeyId(this._buyAllCoinId); // 全て購入
	}

	public void OnBuy()
	{
		buyDoorKeyId(this._buyOneCoinId); // １枚購入
	}

	/// <summary>
	/// Used by the close button and by the BuyCoin close and invalid events. The cancel callback
	/// runs before OnBack.
	/// </summary>
	public void OnClose()
	{
		if (this._evCancel != null) {
			this._evCancel();
		}
		// BackPop.
		base.OnBack();
	}

	private void evBuyClose()
	{
		// キャンセル
		OnClose();
	}

	/// <summary>
	/// Runs when GM.BuyCoin reports a finished purchase. The bought callback runs first, then
	/// OnBack closes the popup.
	/// </summary>
	private void evBuyComplete()
	{
		// 購入成功
		if (this._evBoughtDoor != null) {
			this._evBoughtDoor();
		}
		// BackPop.
		base.OnBack();
	}

	/// <summary>
	/// Looks up the coin's price again by id and passes price and id to GM.BuyCoin.buyCoin. The
	/// result comes back later through the events hooked in Start.
	/// </summary>
	private void buyDoorKeyId(string coinId)
	{
		csCoinInfo info = GM.StrMgr.Coin.getCoinInfoWithCoinId(coinId);
		GM.BuyCoin.buyCoin(info.Price, info.CoinId);
	}
}
