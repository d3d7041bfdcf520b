/*
 * Runs the gem tab of the shop. Reload asks the server for the coin and item list, receiveData
 * turns each coin entry into a csShopGemListItem on the grid, and a tapped item buys its pack
 * through GM.BuyCoin. When GM.BuyCoin reports a completed or invalid purchase while the tab is
 * active, the grid is emptied and reloaded after a short delay. Server errors show the response's
 * res_message in an OK popup.
 */
using UnityEngine;
using System.Collections;

public class csShopGem : csShopTabBase {
	
	[SerializeField] protected UIScrollView _scroll;
	[SerializeField] protected UIGrid _grid;
	
	protected override void Start () {
		base.Start();
		
		// Both handlers are removed again in OnDestroy, so GM.BuyCoin keeps no reference to a
		// destroyed tab.
		GM.BuyCoin.evCompleteBuyPop += evCompleteBuy;
		GM.BuyCoin.evInvalidBuyPop	+= evInvalidBuy;
	}
	
	void OnDestroy() {
		
		GM.BuyCoin.evCompleteBuyPop -= evCompleteBuy;
		GM.BuyCoin.evInvalidBuyPop	-= evInvalidBuy;
		
	}
	
	public override void Remove() {
		base.Remove();
		csShopListItemBase[] items = _grid.GetComponentsInChildren<csShopListItemBase>();
		foreach(csShopListItemBase tmp in items) {
			Destroy(tmp.gameObject);
		}
	}
	
	public override void Reload() {
		base.Reload();
		
		if(GM == null) {
			return;
		}
		
		sendGetCoinList();
	}
	
	public void OnSelectedGem() {
		// UIButton.current is only set while NGUI dispatches a click, so this works only as the
		// click callback registered through GetItem.
		UIButton select = UIButton.current;
		csShopGemListItem item = select.gameObject.GetComponent<csShopGemListItem>();
		
		if(!GameHandler.checkAgeAndLimit(item.CoinInfo.Price)) {
			return;
		}

		// A purchase already in progress makes further taps do nothing.
		if(GM.BuyCoin.IsWorking) {
			return;
		}
		
		GM.BuyCoin.buyCoin(item.CoinInfo.Price, item.CoinInfo.CoinId);
		
	}
	
	/// <summary>
	/// Objects passed to Destroy vanish only at the end of the frame; the 0.2-second wait lets the
	/// removed rows go before Reload adds the new list.
	/// </summary>
	IEnumerator LateReload () {
		yield return new WaitForSeconds(0.2f);
		
		Reload();
	}
	
	public void OnRepairHp() {
		ShopPage.RepairHp();
	}
	
	private void evCompleteBuy() {
		
		// An inactive tab leaves its list as it is.
		if(!gameObject.activeSelf) {
			return;
		}
		
		Remove();
		StartCoroutine(LateReload());

		
		
		csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("IT000022"));
	}
	private void evInvalidBuy() {
		
		if(!gameObject.activeSelf) {
			return;
		}
		
		Remove();
		StartCoroutine(LateReload());
				
	}
	
	// 코인 리스트 요청
	private void sendGetCoinList() {
		string[] keyList = new string[0];
		GM.NetMgr.SendPacket(keyList, 
		                     csNetManager.Url_Type.ShopGetCoinAndGeneralItemList, 
		                     gameObject, 
		                     receiveData, receiveErrorData);
	}
	
	
	
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		
		// Null or empty responses return false. Any other response returns true, even when the
		// result check fails and nothing is built.
		if(jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		if(jsoUtil.jsoResultCheck(jso)) {
			
			switch(type) {
			case csNetManager.Url_Type.ShopGetCoinAndGeneralItemList : {
					int coinCnt = jsoUtil.jsoIntRead(jso, "res_data","coin_cnt");
					for( int i = 0; i <  coinCnt; i++  ) {
						string coinId = jsoUtil.jsoStringRead(jso, "res_data",
						                                    "coin_list",i,"coin_id");
						string coinName = jsoUtil.jsoStringRead(jso, "res_data",
						                                      "coin_list",i,"name");
						string price = jsoUtil.jsoStringRead(jso, "res_data",
						                                   "coin_list",i,"price");
						string contents = jsoUtil.jsoStringRead(jso, "res_data",
						                                      "coin_list",i,"contents");
						int sort = jsoUtil.jsoIntRead(jso, "res_data",
						                            "coin_list",i,"sort");
						string paymentId = jsoUtil.jsoStringRead(jso, "res_data",
						                                       "coin_list",i,"payment_id");
						// Only the exact string "Y" marks a discount.
						bool discountFlag = jsoUtil.jsoStringRead(jso, "res_data",
						                                        "coin_list", i,"discount_flag").Equals("Y");
						int coinCnt2 = jsoUtil.jsoIntRead(jso, "res_data",
						                                "coin_list", i, "cnt");
						string type2 = jsoUtil.jsoStringRead(jso, "res_data",
						                                   "coin_list", i, "type");
						string identity = jsoUtil.jsoStringRead(jso, "res_data",
						                                      "coin_list", i, "identity");
						string thumbnail = jsoUtil.jsoStringRead(jso, "res_data",
						                                       "coin_list", i, "thumbnail");
						string buyingLimit = jsoUtil.jsoStringRead(jso, "res_data",
						                                         "coin_list", i, "buying_limits");
						csCoinInfo info = new csCoinInfo(coinId,coinName,price,contents,
						                                 paymentId,discountFlag,coinCnt2,type2,identity,thumbnail,buyingLimit);
						csShopGemListItem gemItem = csShopGemListItem.GetItem(_grid.gameObject, info, OnSelectedGem);
						// Zero padding keeps name order equal to sort order. Sort 9 gives
						// GemItem0009, which precedes GemItem0010, while unpadded names would put
						// 10 before 9.
						gemItem.name = "GemItem" + sort.ToString( "0000" );
						_grid.AddChild( gemItem.gameObject.transform ,false);
					}
					// Reposition lays out all added children at once, and ResetPosition returns
					// the scroll view to its start for the new content.
					_grid.Reposition();
					if(_scroll != null) {
						_scroll.ResetPosition();
					}
				}
				break;
			default : break;
			}
		}
		else {
			
		}
		return true;
	}
	
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr) {
		if(string.IsNullOrEmpty(jsonStr)) {
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		
		string message = jsoUtil.jsoStringRead(jso, "res_message");

		csPopup.showPopupOK (string.Empty, string.Empty, message, null);

		return true;
	}
}
