/*
 * A package tab in the shop that shows one item and lets the player buy it with gems. Init stores
 * the item, and the inherited Start calls Reload one frame later to fill the labels. OnBuy checks
 * the player's coins and opens a two-button popup: it offers the gem tab when coins are short, or
 * asks for confirmation when they are enough. A confirmed purchase is sent with
 * sendBuyPackageItem, and receiveData shows a success popup built from the stored item's name.
 */
using UnityEngine;
using System;

public class csShopItemPackage : csShopTabBase {

	private csItemInfo _itemInfo = null;
	
	[SerializeField] UISprite				_spriteSale;
	[SerializeField] UILabel				_labelName;
	[SerializeField] UILabel				_labelContents;
	[SerializeField] UILabel				_labelSpecialContents;
	[SerializeField] UITexture				_textureThumbnail;
	[SerializeField] UIButton				_btnBuy;
	[SerializeField] UILabel				_lblBuy;

	// Use this for initialization
	void Start() {
		// The base Start gets the game manager and starts the delayed Reload.
		base.Start();
	}
	
	/// <summary>
	/// Does nothing until Init has supplied an item.
	/// </summary>
	public virtual void Reload() {
		if( _itemInfo != null ) {

			_spriteSale.gameObject.SetActive(		_itemInfo.DiscountFlag );
			_labelName.text 		= _itemInfo.Name;
			_labelContents.text		= _itemInfo.Contents;
			_labelSpecialContents.text = "very otoku";
			// The caption shows a count of 1 and the price; for example, Coin 150 gives "1個(150)".
			_lblBuy.text			= string.Empty + 1 + "個(" + _itemInfo.Coin + ")";
		}
	}

	public void Init( csItemInfo info ) {
		_itemInfo = info;
	}
	
	public void OnBuy() {
		UIButton btn = UIButton.current;
		
		// In both branches the Yes callback returns without action. The No callback, tied to the
		// second label, opens the gem tab or sends the purchase.
		if(GM.GameInfo.StatusInfo.Coin < _itemInfo.Coin) {
			string message = "ジェムがありません\n現在保有" + GM.GameInfo.StatusInfo.Coin + "G";
			csPopup.showPopupYESNO( "key", string.Empty, message, 
                new csPopup.PopupActionYes((string key) =>{
					//yesボタンが押されたとき
				    return;
			    }), new csPopup.PopupActionNo((string key) =>{
				    //noボタンが押されたとき	
                    ShopPage.SelectTab(csShop.ShopPageTab.Gem);
                    return;
			    }), "戻る", "ジェムを購入");		
		}
		else {
			// The message shows the current balance and the balance after paying; for example, 500
			// coins and a price of 120 show 500→380.
			string message = _itemInfo.Name + "を購入します[ff0000]ジェム" + GM.GameInfo.StatusInfo.Coin + "→" + (GM.GameInfo.StatusInfo.Coin - _itemInfo.Coin) + "消費";
            csPopup.showPopupYESNO( "key", string.Empty, message, 
                new csPopup.PopupActionYes((string key) =>{
					//yesボタンが押されたとき
				    return;
			    }), new csPopup.PopupActionNo((string key) =>{
				    //noボタンが押されたとき	
                    sendBuyPackageItem(_itemInfo, 1);
                    return;
			    }), "戻る", "OK");			
		}

	}
	
	private void sendBuyPackageItem( csItemInfo info, int cnt )
	{
		// Parameters are flat key/value pairs: sale_id, then the count as a string.
		string[] parameters = { "sale_id", info.SaleId, "cnt", cnt.ToString() };
		GM.NetMgr.SendPacket( parameters, csNetManager.Url_Type.ShopBuyPackageItem, this.gameObject, receiveData );
	}
	
	private bool receiveData( csNetManager.Url_Type type, string jsonStr ) {
		// An empty or null response returns false; any other response returns true, even when the
		// result check fails.
		if( jsonStr == null || jsonStr.Equals( string.Empty ) ) {
			return false;
		}
		JSONObject acceptedData = new JSONObject( jsonStr );
		if( jsoUtil.jsoResultCheck( acceptedData ) == true ) {
			switch ( type ) {
			case csNetManager.Url_Type.ShopBuyPackageItem: {
				string myCoin	= jsoUtil.jsoStringRead(acceptedData, "res_data", "my_coin" );
				string useCoin	= jsoUtil.jsoStringRead(acceptedData, "res_data", "use_coin" );
				
				
				string saleId	= jsoUtil.jsoStringRead(acceptedData, "res_data", "sale_id" );
				
				// The message uses the locally stored item name, not the values read from the
				// response.
				string paidMessage = "購入しました\n" + _itemInfo.Name;
				csPopup.showPopupOK( "key", string.Empty, paidMessage, null, null );
				} break;
			}
		}
		return true;
	}
}
