/*
 * Shows the coin-pack shop as a fading popup or, with _isPage set, as a static page. It fills its
 * item slots from GM.StrMgr.Coin's list and starts purchases through GM.BuyCoin. Handlers added to
 * GM.BuyCoin in Awake are removed in OnDestroy. In popup mode a completed purchase passes true to
 * the caller's ClosePopup delegate and a manual close passes false; in page mode neither happens.
 */
using UnityEngine;

public class csCoinListPopup : csPopupComponentBase {

	public delegate void ClosePopup(bool isBought);
	private ClosePopup _evClosePopup = null;
	[SerializeField] private csCoinListItem[] _items = null;

	[SerializeField] private bool _isPage = false;

	/// <summary>
	/// Puts the new popup's UIPanel one depth above the current foreground popup so it draws on top
	/// of it.
	/// </summary>
	public static csCoinListPopup createInstanceFromPrefab(ClosePopup ev = null) {

		csCoinListPopup ret = csAssistFunc.LoadTargetProjectPrefab<csCoinListPopup>(C.MAINROOT(), "Shop", "CoinListPopup");
		
		if(ret != null) {
			ret.setData(ev);
		}

		int depth = csPopup.getForegroundDepth();
		UIPanel panel = ret.GetComponent<UIPanel>();
		panel.depth = depth + 1;

		return ret;
	}

	protected override void Awake () {

		if(_isPage) {
			setGM();
		}
		else {
			base.Awake();
		}


		GM.BuyCoin.evClose			+= evBuyCancel;
		GM.BuyCoin.evInvalidBuyPop  += evBuyCancel;
		GM.BuyCoin.evCompleteBuyPop	+= evBuyComplete;

		var coinList = GM.StrMgr.Coin.getCoinList();

		for(int k=0;k<_items.Length;k++) {
			var item = _items[k];
			// Slot k shows coin k, and slots beyond the list get null: with 6 slots and 4 coins,
			// slots 4 and 5 receive null.
			if(k < coinList.Count) {
				item.setCoinInfo(coinList[k], evBuyCoin);
			}
			else {
				item.setCoinInfo(null, evBuyCoin);
			}
		}

		if( !_isPage ) {
		// Alpha and scale both start at 0.01, and the tween then drives them from 0.01 to 1.0 over
		// 0.3 seconds, with updateVal passed as the update callback.
		updateVal(0.01f);
		iTweenManager.PlayWithHashTable("alpha", 0.01f, 1.0f, 0.3f , "updateVal", iTween.EaseType.linear.ToString() , gameObject );
		}
	}

	protected override void Start () {
	}

	public void setData(ClosePopup ev) {
		_evClosePopup = ev;
	}

	void OnDestroy() {
		GM.BuyCoin.evClose			-= evBuyCancel;
		GM.BuyCoin.evInvalidBuyPop  -= evBuyCancel;
		GM.BuyCoin.evCompleteBuyPop	-= evBuyComplete;
	}

	public void OnClose() {

		if( _isPage ) {
			return;
		}


		if(_evClosePopup != null) {
			_evClosePopup(false);
		}

		OnBack();
	}



	void evBuyCoin(csCoinInfo info) {

		if (csThiefCloseButton.IsAnimating) {
			return;
		}

		if(!GameHandler.checkAgeAndLimit(info.Price)) {
			return;
		}

		var adjust = SingletonMonoBehaviour<csAdjustManager>.ShareInstance<csAdjustManager>();
		adjust.addEventAtButtonTap(GetType().ToString(),
		                           csAdjustManager.EventTapName.buy,
		                           info.CoinId.ToString());

		// A negative canBillingCoin lets any pack through; otherwise the pack's CoinCnt must not
		// exceed it, so with 10 allowed, a 30-coin pack shows the SH000026 message instead of
		// buying.
		if(GM.GameInfo.StatusInfo.canBillingCoin < 0 || GM.GameInfo.StatusInfo.canBillingCoin >= info.CoinCnt) {
			GM.BuyCoin.buyCoin(info.Price, info.CoinId);
		}
		else {
			csPopup.showPopup(ePOPUP_TYPE.OK, string.Empty, csGameManager.GetString("SH000026"));
		}
	}

	void evBuyCancel() {

	}

	void evBuyComplete() {

		if( _isPage ) {
			return;
		}

		
		if(_evClosePopup != null) {
			_evClosePopup(true);
		}


		csPopup.showPopupOK(	string.Empty,
		                    	string.Empty,
		                    	csGameManager.GetString("SH000019"),
		                   		(string key)		=> {
			                         OnBack();
		                    },
		                   		(string key)		=> {
			                         OnBack();
		                    }, null);
	}


	void updateVal(float val) {
		UIPanel panel = gameObject.GetComponent<UIPanel>();
		panel.alpha = val;
		csAssistFunc.ScaleformSetXAndY(gameObject.transform, val, val);
	}

}
