/*
 * Lists coin packs chosen by a colon-separated ID string and opens an info popup when a slot is
 * tapped. If the player confirms there, it buys the pack through GM.BuyCoin. Unity runs Awake
 * while the factory instantiates the prefab, before setData stores the IDs, so the list is built
 * in Start. A completed purchase passes true to the caller's ClosePopup delegate and closes this
 * popup after an OK message.
 */
using UnityEngine;

public class csPerfectItemListPopup : csPopupComponentBase {

	
	public delegate void ClosePopup(bool isBought);
	private ClosePopup _evClosePopup = null;
	[SerializeField] private csCoinListItem[] _items = null;

	private string _coinIds = null;
	
	public static csPerfectItemListPopup createInstanceFromPrefab(ClosePopup ev = null, string coinIds = null) {
		
		csPerfectItemListPopup ret = csAssistFunc.LoadTargetProjectPrefab<csPerfectItemListPopup>(C.MAINROOT(), "Shop", "PerfectItemListPopup");
		
		if(ret != null) {
			ret.setData(ev, coinIds);
		}
		
		int depth = csPopup.getForegroundDepth();
		UIPanel panel = ret.GetComponent<UIPanel>();
		panel.depth = depth + 1;
		
		return ret;
	}
	
	protected override void Awake () {
		base.Awake();
		
		
		GM.BuyCoin.evClose			+= evBuyCancel;
		GM.BuyCoin.evInvalidBuyPop  += evBuyCancel;
		GM.BuyCoin.evCompleteBuyPop	+= evBuyComplete;

		updateVal(0.01f);

	}
	
	protected override void Start () {

		// IDs passed to the factory win. When they are null or empty, the perfect_item_coin_ids
		// entry from GM.StrMgr.KeyItems is used; if that is empty too, no slot is filled and no
		// fade-in tween starts.
		string coinIds = string.IsNullOrEmpty(_coinIds) ? GM.StrMgr.KeyItems.getString("perfect_item_coin_ids") : _coinIds;
		if(string.IsNullOrEmpty(coinIds)) {
			return;
		}

		// "101:102:999" gives three IDs. Any ID that getCoinInfoWithCoinId cannot resolve is
		// dropped, so later packs move up a slot.
		var coinIdList = coinIds.Split(':');

		var showList = new System.Collections.Generic.List<csCoinInfo>();
		for(int i=0;i<coinIdList.Length;i++) {
			csCoinInfo coinInfo = GM.StrMgr.Coin.getCoinInfoWithCoinId(coinIdList[i]);
			if(coinInfo != null) {
				showList.Add(coinInfo);
			}
		}


		for(int k=0;k<_items.Length;k++) {
			var item = _items[k];
			if(k < showList.Count) {
				item.setCoinInfo(showList[k], evBuyCoin);
			}
			else {
				item.setCoinInfo(null, evBuyCoin);
			}
		}


		iTweenManager.PlayWithHashTable("alpha", 0.01f, 1.0f, 0.3f , "updateVal", iTween.EaseType.linear.ToString() , gameObject );
	}
	
	public void setData(ClosePopup ev, string coinIds) {
		_coinIds = coinIds;
		_evClosePopup = ev;
	}
	
	void OnDestroy() {
		GM.BuyCoin.evClose			-= evBuyCancel;
		GM.BuyCoin.evInvalidBuyPop  -= evBuyCancel;
		GM.BuyCoin.evCompleteBuyPop	-= evBuyComplete;
	}
	
	public void OnClose() {
		
		if(_evClosePopup != null) {
			_evClosePopup(false);
		}
		
		OnBack();
	}
	
	void evBuyCoin(csCoinInfo info) {

		csPerfectItemInfoPopup.createInstanceFromPrefab(info, delegate(bool isSelectBuy) {
			if(isSelectBuy) {
				// The age and spending check only happens after the player confirms in the info
				// popup, and failing it ends without buying.
				if(!GameHandler.checkAgeAndLimit(info.Price)) {
					return;
				}
				GM.BuyCoin.buyCoin(info.Price, info.CoinId);
			}
		});


	}
	
	void evBuyCancel() {
		
	}
	
	void evBuyComplete() {
		
		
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
