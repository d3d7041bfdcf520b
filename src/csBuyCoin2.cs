using UnityEngine;
using System.Collections.Generic;
using Prime31;

/// <summary>
/// コイン購入（アプリ内課金）. A component of the GameManager: asks the store (Google Play) for the
/// product of a coin row, keeps the store's receipt through PaymentChacker until the server has
/// credited it, then consumes the purchase so that it can be bought again.
/// What a cut-off purchase leaves behind is finished at the next login: a stored receipt is sent again
/// (sendPopupRetry), a credited purchase not yet consumed is consumed (consumeRetry). Products that are
/// not consumed stay with the store and come back through restore.
/// </summary>
public class csBuyCoin2 : MonoBehaviour
{
	public delegate void CompleteBuyPop();
	public delegate void InvalidBuyPop();
	public delegate void ClosePop();

	/// <summary>購入完了 (also the end of a consume retry or a restore that gave something).</summary>
	public event CompleteBuyPop evCompleteBuyPop;
	/// <summary>購入失敗: refused by the store or the server, or nothing to finish.</summary>
	public event InvalidBuyPop evInvalidBuyPop;
	/// <summary>The player closed the store's dialog without buying.</summary>
	public event ClosePop evClose;

	// Google Play's response code when the player backs out of the purchase.
	private const int kRESPONSE_USER_CANCELED = 1;

	private csBuyCoinRestoreManager _restoreManager;
	private bool _isWorking = false;
	private bool _isRestore = false;
	private bool _isBuyFirst = false;
	// The receipt being sent and its store product id (cleared when the purchase ends).
	private PayInfo _payInfo = null;
	private string _productId = null;

	/// <summary>
	/// 購入処理中: from the request to the store until the purchase has ended.
	/// </summary>
	public bool IsWorking { get { return _isWorking; } }

	void Awake()
	{
		_restoreManager = new csBuyCoinRestoreManager(this);
	}

	void OnEnable()
	{
		GoogleIABManager.purchaseSucceededEvent += purchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent += purchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent += consumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent += consumeFailed;
		GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceeded;
	}

	void OnDisable()
	{
		GoogleIABManager.purchaseSucceededEvent -= purchaseSucceeded;
		GoogleIABManager.purchaseFailedEvent -= purchaseFailed;
		GoogleIABManager.consumePurchaseSucceededEvent -= consumeSucceeded;
		GoogleIABManager.consumePurchaseFailedEvent -= consumeFailed;
		GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceeded;
	}

	//============================================================
	// 購入
	//============================================================

	/// <summary>
	/// Buys the coin row coinId (the callers have checked the age and the purchase limit for price).
	/// </summary>
	public void buyCoin(int price, int coinId)
	{
		_isWorking = true;

		Dictionary<string, string> dic = null;
		foreach (Dictionary<string, string> row in C.GM().StrMgr.Coin.Dic.Values) {
			if (csAssistFunc.ToInt(row[csCoinParser.kCOIN_ID]) == coinId) {
				dic = row;
				break;
			}
		}
		if (dic == null) {
			finish(false);
			return;
		}

		_isBuyFirst = !C.GM().GameInfo.StatusInfo.isHavepurchaseHistory;
		GoogleIAB.purchaseProduct(dic[csCoinParser.kA_PAYMENT_ID]);
	}

	private void purchaseSucceeded(GooglePurchase purchase)
	{
		// The receipt is kept until the server has credited it, so that a purchase cut off from here
		// on is sent again at the next login.
		PaymentChacker.SetPaymentInfo(purchase.productId, purchase.orderId, purchase.signature, purchase.originalJson, _isBuyFirst);
		sendPayment(purchase.productId, purchase.orderId, purchase.signature, purchase.originalJson, _isBuyFirst);
	}

	private void purchaseFailed(string error, int response)
	{
		MyDebug.Log("purchase failed : " + error);
		if (response == kRESPONSE_USER_CANCELED) {
			_isWorking = false;
			if (evClose != null) {
				evClose();
			}
		}
		else {
			finish(false);
		}
	}

	/// <summary>
	/// ログイン時: sends the receipt left by a purchase that the server has not credited yet.
	/// </summary>
	public void sendPopupRetry()
	{
		_isWorking = true;
		sendPayment(PaymentChacker.StrProductIdentifier, PaymentChacker.StrTransactionId,
		            PaymentChacker.StrBase64Enc, PaymentChacker.StrOrigin, PaymentChacker.IsBuyFirst);
	}

	private void sendPayment(string productId, string transactionId, string base64enc, string origin, bool isBuyFirst)
	{
		var dic = C.GM().StrMgr.Coin.getDicWithPaymentId(productId);
		// A product no longer on sale cannot be sent; its receipt is dropped.
		if (dic == null) {
			PaymentChacker.RemovePaymentInto();
			finish(false);
			return;
		}
		_productId = productId;
		_payInfo = new PayInfo(origin, base64enc, transactionId, dic[csCoinParser.kCOIN_ID], dic[csCoinParser.kCNT],
		                       dic[csCoinParser.kPRICE], C.GM().GameInfo.MargetTypeStr, isBuyFirst);
		C.GM().NetMgr.SendPacket(_payInfo.getSendParams(), csNetManager.Url_Type.PaymentSendReceipt, gameObject,
		                         receivePayment, receivePaymentError);
	}

	private bool receivePayment(csNetManager.Url_Type type, string jsonStr)
	{
		if (string.IsNullOrEmpty(jsonStr)) {
			finish(false);
			return false;
		}

		JSONObject jso = new JSONObject(jsonStr);
		csGameManager.parsingCoin(jso);
		csGameManager.jsoParsingUserItem(jso);
		PaymentChacker.RemovePaymentInto();

		csCoinInfo info = C.GM().StrMgr.Coin.getCoinInfoWithPaymentId(_productId);
		csAdjustManager adjust = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
		if (adjust != null) {
			adjust.addEventPurchase(_payInfo.Price, _payInfo.PayItemId, info.Name, _productId);
		}

		if (info.IsConsumable) {
			// Credited but not consumed yet: consumeRetry finishes it at the next login if cut off here.
			PaymentChacker.IsSuspendedPayment = true;
			GoogleIAB.consumeProduct(_productId);
		}
		else {
			finish(true);
		}
		return true;
	}

	/// <summary>
	/// The server refused the receipt or could not be reached: the receipt stays for the next login.
	/// </summary>
	private bool receivePaymentError(csNetManager.Url_Type type, string jsonStr)
	{
		if (string.IsNullOrEmpty(jsonStr)) {
			finish(false);
			return false;
		}
		string message = jsoUtil.jsoStringRead(new JSONObject(jsonStr), "res_message");
		csPopup.showPopupOK(string.Empty, string.Empty, message, null);
		finish(false);
		return true;
	}

	//============================================================
	// 消費
	//============================================================

	/// <summary>
	/// ログイン時: consumes the credited purchase that the store still holds.
	/// </summary>
	public void consumeRetry()
	{
		_isWorking = true;
		_isRestore = false;
		GoogleIAB.queryInventory(getPaymentIds());
	}

	private void consumeSucceeded(GooglePurchase purchase)
	{
		PaymentChacker.IsSuspendedPayment = false;
		finish(true);
	}

	/// <summary>
	/// Coins credited in this purchase still count as bought; the consume is tried again at the next
	/// login.
	/// </summary>
	private void consumeFailed(string error)
	{
		MyDebug.Log("consume failed : " + error);
		finish(_payInfo != null);
	}

	//============================================================
	// リストア
	//============================================================

	/// <summary>
	/// 購入の復元: sends the receipts of the products that the store still holds and that are not
	/// consumed, one at a time through csBuyCoinRestoreManager.
	/// </summary>
	public void restore()
	{
		_isWorking = true;
		_isRestore = true;
		C.GM().DrawLoading();
		GoogleIAB.queryInventory(getPaymentIds());
	}

	private void queryInventorySucceeded(List<GooglePurchase> purchases)
	{
		csCoinParser coin = C.GM().StrMgr.Coin;
		if (_isRestore) {
			foreach (GooglePurchase purchase in purchases) {
				csCoinInfo info = coin.getCoinInfoWithPaymentId(purchase.productId);
				if (info != null && !info.IsConsumable) {
					_restoreManager.addList(purchase.productId, purchase.orderId, purchase.signature, purchase.originalJson, false);
				}
			}
			_restoreManager.startRestoreSend();
			return;
		}

		// One purchase runs at a time, so at most one waits to be consumed.
		foreach (GooglePurchase purchase in purchases) {
			csCoinInfo info = coin.getCoinInfoWithPaymentId(purchase.productId);
			if (info != null && info.IsConsumable) {
				GoogleIAB.consumeProduct(purchase.productId);
				return;
			}
		}
		PaymentChacker.IsSuspendedPayment = false;
		finish(false);
	}

	/// <summary>
	/// One restore receipt; the reply, whatever it is, moves the restore manager on.
	/// </summary>
	public void sendPaymentNonConsumable(csBuyCoin2.PayInfo info)
	{
		C.GM().NetMgr.SendPacket(info.getSendParams(), csNetManager.Url_Type.PaymentSendReceipt, gameObject,
		                         receiveRestore, receiveRestore);
	}

	private bool receiveRestore(csNetManager.Url_Type type, string jsonStr)
	{
		bool isSuccess = !string.IsNullOrEmpty(jsonStr) && jsoUtil.jsoResultCheck(new JSONObject(jsonStr));
		if (isSuccess) {
			JSONObject jso = new JSONObject(jsonStr);
			csGameManager.parsingCoin(jso);
			csGameManager.jsoParsingUserItem(jso);
		}
		_restoreManager.SuccessOrError(isSuccess);
		return true;
	}

	/// <summary>
	/// Called by the restore manager when every receipt has been sent.
	/// </summary>
	public void endRestoreProc(bool hadSuccess)
	{
		C.GM().StopLoading();
		_isRestore = false;
		finish(hadSuccess);
	}

	//============================================================

	private string[] getPaymentIds()
	{
		List<string> ids = new List<string>();
		foreach (Dictionary<string, string> row in C.GM().StrMgr.Coin.Dic.Values) {
			ids.Add(row[csCoinParser.kA_PAYMENT_ID]);
		}
		return ids.ToArray();
	}

	private void finish(bool isSuccess)
	{
		_isWorking = false;
		_payInfo = null;
		_productId = null;
		if (isSuccess) {
			if (evCompleteBuyPop != null) {
				evCompleteBuyPop();
			}
		}
		else {
			if (evInvalidBuyPop != null) {
				evInvalidBuyPop();
			}
		}
	}

	/// <summary>
	/// A receipt as the server takes it (PaymentSendReceipt).
	/// </summary>
	public class PayInfo
	{
		private string _origin;
		private string _base64enc;
		private string _transactionId;
		private string _coinId;
		private string _cnt;
		private string _price;
		private string _marketTypeStr;
		private bool _isBuyFirst;

		public PayInfo(string origin, string base64enc, string transactionId, string coinId, string cnt, string price, string marketTypeStr, bool isBuyFirst)
		{
			_origin = origin;
			_base64enc = base64enc;
			_transactionId = transactionId;
			_coinId = coinId;
			_cnt = cnt;
			_price = price;
			_marketTypeStr = marketTypeStr;
			_isBuyFirst = isBuyFirst;
		}

		/// <summary>The coin_id of the row bought.</summary>
		public string PayItemId { get { return _coinId; } }

		public string Price { get { return _price; } }

		public string[] getSendParams()
		{
			return new string[] {
				"coin_id", _coinId,
				"cnt", _cnt,
				"price", _price,
				"transaction_id", _transactionId,
				"receipt", _base64enc,
				"origin", _origin,
				"market", _marketTypeStr,
				"buy_first", _isBuyFirst ? "Y" : "N",
			};
		}
	}
}
