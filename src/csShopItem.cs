/*
 * Runs the item tab of the shop. Reload requests the coin and item list from the server, and
 * receiveData hands a successful response to parsingListThief, which turns every entry under
 * res_data.items into a csShopItemListItem on the grid. Tapping a row passes its csItemInfo to
 * ShopPage.BuyItem. parsingListDetect and parsingListMoney build the same rows from the same
 * response but read different ID fields, and parsingListMoney rewrites each item's status. Server
 * errors show the response's res_message in an OK popup.
 */
using UnityEngine;
using System.Collections;

public class csShopItem : csShopTabBase {
	
	[SerializeField] protected UIScrollView _scroll;
	[SerializeField] protected UIGrid _grid;
	
	protected override void Start () {
		base.Start();
		// The handler is removed in OnDestroy, so GM.BuyCoin keeps no reference to a destroyed
		// tab.
		GM.BuyCoin.evCompleteBuyPop += evBuyedCoin;
	}
	
	void OnDestroy() {
		GM.BuyCoin.evCompleteBuyPop -= evBuyedCoin;
	}
	
	public override void Remove() {
		base.Remove();
		// Only children carrying csShopListItemBase are destroyed; other grid children stay.
		csShopListItemBase[] items = _grid.GetComponentsInChildren<csShopListItemBase>();
		foreach(csShopListItemBase tmp in items) {
			Destroy(tmp.gameObject);
		}
	}
	
	public override void Reload() {
		// Without GM no request can be sent, so Reload does nothing.
		if(GM == null) {
			return;
		}
		
		sendGetGeneralItemList();
	}
	
	public void OnSelectedItem() {
		// UIButton.current is only set while NGUI dispatches a click, so this works only as the
		// callback added with AddOnclick in the parsers.
		UIButton select = UIButton.current;
		csShopItemListItem item = select.gameObject.GetComponent<csShopItemListItem>();
		
		csItemInfo info = item.ItemInfo;
		ShopPage.BuyItem(info);
		
	}
	
	private void evBuyedCoin() {
	}
	
	private IEnumerator test() {
		// Waits 1.5 seconds, then moves to the STORY_MAP scene with a new csSceneSwapData.
		yield return new WaitForSeconds(1.5f);
		GM.MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData());
	}
	
	// 코인 리스트 요청
	private void sendGetGeneralItemList() {
		string[] keyList = new string[0];
		GM.NetMgr.SendPacket(keyList, 
		                     csNetManager.Url_Type.ShopGetCoinAndGeneralItemList, 
		                     gameObject, 
		                     receiveData, receiveErrorData);
	}
	
	
	
	private bool receiveData(csNetManager.Url_Type type, string jsonStr) {
		
		// Null or empty responses return false. Any other response returns true, even when the
		// result check fails and no rows are built.
		if(jsonStr == null || jsonStr.Equals(string.Empty)) {
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		// jsoResultCheck gates all parsing, and a failed result leaves the grid as it was.
		if(jsoUtil.jsoResultCheck(jso)) {
			
			switch(type) {
			case csNetManager.Url_Type.ShopGetCoinAndGeneralItemList : {
					parsingListThief(jso);
				}
				break;
			default : break;
			}
		}
		else {
			
		}
		return true;
	}

	/// <summary>
	/// Reads sale_id and item_id separately and keeps the server's item_status.
	/// </summary>
	private void parsingListDetect(JSONObject jso) {

		string itemPrefabPath = "Project/Thief/Prefabs/Shop/ShopItemListItem";

		
		// items_cnt decides how many entries are read, so a count of 0 builds no rows but still
		// repositions the grid.
		int itemCnt = jsoUtil.jsoIntRead(jso, "res_data","items_cnt");
		for( int i = 0; i <  itemCnt; i++  ) {
			string saleId = jsoUtil.jsoStringRead(jso, "res_data",
			                                      "items",i,"sale_id");
			string itemId = jsoUtil.jsoStringRead(jso, "res_data",
			                                      "items",i,"item_id");
			string kind = jsoUtil.jsoStringRead(jso, "res_data",
			                                    "items",i,"kind");
			string category = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items",i,"category");
			string name = jsoUtil.jsoStringRead(jso, "res_data",
			                                    "items",i,"name");
			string contents = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items",i,"contents");
			int cnt = jsoUtil.jsoIntRead(jso, "res_data",
			                             "items", i, "cnt");
			string thumbnail = jsoUtil.jsoStringRead(jso, "res_data",
			                                         "items", i, "thumbnail");
			int coin = jsoUtil.jsoIntRead(jso, "res_data",
			                              "items", i, "coin");
			bool discountFlag = jsoUtil.jsoStringRead(jso, "res_data",
			                                          "items", i,"discount_flag").Equals("Y");
			string itemStatus = jsoUtil.jsoStringRead(jso, "res_data",
			                                          "items", i,"item_status");
			string identity = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items", i,"identity");
			// Argument order must match the csItemInfo constructor: sale ID, item ID, kind,
			// category, name, contents, count, thumbnail, coin, discount, status, identity.
			csItemInfo info = new csItemInfo(saleId,itemId,kind,
			                                category,name,contents,
			                                cnt,thumbnail,coin,discountFlag, itemStatus,identity);
			// Each row is loaded from the resource path as a child of this tab and then handed to
			// the grid.
			csShopItemListItem item = csAssistFunc.LoadResObj(gameObject,itemPrefabPath).GetComponent<csShopItemListItem>( );
			// Names follow the response index with zero padding. Index 3 gives ItemItem0003, so
			// name order matches server order beyond 9 items.
			item.name = "ItemItem" + i.ToString( "0000" );
			item.Init(info);
			item.AddOnclick(OnSelectedItem);
			_grid.AddChild( item.gameObject.transform ,false);
		}
		
		_grid.Reposition();
		
		if(_scroll != null) {
			_scroll.ResetPosition();
		}		
	}

	private void parsingListMoney(JSONObject jso) {

		string itemPrefabPath = "Project/Thief/Prefabs/Shop/ShopItemListItem";
		
		int itemCnt = jsoUtil.jsoIntRead(jso, "res_data","items_cnt");
		for( int i = 0; i <  itemCnt; i++  ) {
			// Here the coin_id field fills both the sale ID and the item ID.
			string saleId = jsoUtil.jsoStringRead(jso, "res_data",
			                                      "items",i,"coin_id");
			string itemId = jsoUtil.jsoStringRead(jso, "res_data",
			                                      "items",i,"coin_id");
			string kind = jsoUtil.jsoStringRead(jso, "res_data",
			                                    "items",i,"kind");
			string category = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items",i,"category");
			string name = jsoUtil.jsoStringRead(jso, "res_data",
			                                    "items",i,"name");
			string contents = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items",i,"contents");
			int cnt = jsoUtil.jsoIntRead(jso, "res_data",
			                             "items", i, "cnt");
			string thumbnail = jsoUtil.jsoStringRead(jso, "res_data",
			                                         "items", i, "thumbnail");
			int coin = jsoUtil.jsoIntRead(jso, "res_data",
			                              "items", i, "coin");
			bool discountFlag = jsoUtil.jsoStringRead(jso, "res_data",
			                                          "items", i,"discount_flag").Equals("Y");
			string itemStatus = jsoUtil.jsoStringRead(jso, "res_data",
			                                          "items", i,"item_status");
			string identity = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items", i,"identity");

			// Status becomes "P" when csRecommandCoinMoneyPopup reports a recommended coin for
			// this ID and "Y" otherwise, whatever the server sent.
			bool haveRecommandCoin = csRecommandCoinMoneyPopup.IsHaveRecommandCoin(C.GM(), itemId);
			if(haveRecommandCoin) {
				itemStatus = "P";
			}
			else {
				itemStatus = "Y";
			}

			csItemInfo info = new csItemInfo(saleId,itemId,kind,
			                                category,name,contents,
			                                cnt,thumbnail,coin,discountFlag, itemStatus,identity);
			csShopItemListItem item = csAssistFunc.LoadResObj(gameObject,itemPrefabPath).GetComponent<csShopItemListItem>( );
			item.name = "ItemItem" + i.ToString( "0000" );
			item.Init(info);
			item.AddOnclick(OnSelectedItem);
			_grid.AddChild( item.gameObject.transform ,false);
		}
	
		if(_scroll != null) {
			_scroll.ResetPosition();
		}	
	}

	private void parsingListThief(JSONObject jso) {
		
		string itemPrefabPath = "Project/Thief/Prefabs/Shop/ShopItemListItem";
		
		int itemCnt = jsoUtil.jsoIntRead(jso, "res_data","items_cnt");
		for( int i = 0; i <  itemCnt; i++  ) {
			// Same fields as parsingListMoney: coin_id fills both IDs, but item_status is kept as
			// the server sent it.
			string saleId = jsoUtil.jsoStringRead(jso, "res_data",
			                                      "items",i,"coin_id");
			string itemId = jsoUtil.jsoStringRead(jso, "res_data",
			                                      "items",i,"coin_id");
			string kind = jsoUtil.jsoStringRead(jso, "res_data",
			                                    "items",i,"kind");
			string category = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items",i,"category");
			string name = jsoUtil.jsoStringRead(jso, "res_data",
			                                    "items",i,"name");
			string contents = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items",i,"contents");
			int cnt = jsoUtil.jsoIntRead(jso, "res_data",
			                             "items", i, "cnt");
			string thumbnail = jsoUtil.jsoStringRead(jso, "res_data",
			                                         "items", i, "thumbnail");
			int coin = jsoUtil.jsoIntRead(jso, "res_data",
			                              "items", i, "coin");
			// Only the exact string "Y" marks a discount.
			bool discountFlag = jsoUtil.jsoStringRead(jso, "res_data",
			                                          "items", i,"discount_flag").Equals("Y");
			string itemStatus = jsoUtil.jsoStringRead(jso, "res_data",
			                                          "items", i,"item_status");
			string identity = jsoUtil.jsoStringRead(jso, "res_data",
			                                        "items", i,"identity");
			csItemInfo info = new csItemInfo(saleId,itemId,kind,
			                                 category,name,contents,
			                                 cnt,thumbnail,coin,discountFlag, itemStatus,identity);
			csShopItemListItem item = csAssistFunc.LoadResObj(gameObject,itemPrefabPath).GetComponent<csShopItemListItem>( );
			item.name = "ItemItem" + i.ToString( "0000" );
			item.Init(info);
			item.AddOnclick(OnSelectedItem);
			_grid.AddChild( item.gameObject.transform ,false);
		}
		
		// Reposition lays out the new rows, and ResetPosition returns the scroll view to its
		// start.
		_grid.Reposition();
		
		if(_scroll != null) {
			_scroll.ResetPosition();
		}	
	}
	
	private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr) {
		if(string.IsNullOrEmpty(jsonStr)) {
			// An empty error body returns false without showing any popup.
			return false;
		}
		
		JSONObject jso = new JSONObject(jsonStr);
		
		string message = jsoUtil.jsoStringRead(jso, "res_message");

		csPopup.showPopupOK (string.Empty, string.Empty, message, null);



		return true;
	}
}
