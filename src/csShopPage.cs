/*
 * Hosts the shop screen, switches between the gem and item pages, and handles item purchases from
 * start to finish. SelectTab shows the matching page, clears both tabs, reloads the chosen one,
 * and restyles the two tab sprites. BuyItem checks the coin balance and shows a localized
 * confirmation. Its Yes path either redirects to the gem tab or passes the item to sendBuy, which
 * picks a server endpoint by the item's Identity. receiveData applies the response, shows the paid
 * message, closes any open detail popup, and reloads the item tab. Errors show the server's
 * res_message.
 */
using UnityEngine;

public class csShopPage : csFullSCComponentBase {
    /// <summary>
    /// The selected tab's sprite gets the higher depth so it draws over the other tab.
    /// </summary>
    private const int kDEPTH_BTN_FRONT = 11;
    private const int kDEPTH_BTN_BACK = 9;

    private const string kSPRITENAME_GEM_ON = "tab_shop_gem_on";
    private const string kSPRITENAME_GEM_OFF = "tab_shop_gem_off";
    private const string kSPRITENAME_SETITEM_ON = "tab_shop_set_on";
    private const string kSPRITENAME_SETITEM_OFF = "tab_shop_set_off";

    private csShop.ShopPageTab _selectedTab;
	[SerializeField] UIButton[] 						_buttons;
	[SerializeField] GameObject[]						_pages;
	[SerializeField] csShopGem							_shopGem;
	[SerializeField] csShopItem							_shopItem;
	[SerializeField] UISprite							_spriteBtnGem;
	[SerializeField] UISprite							_spriteSetItem;
	[SerializeField] csStoryHPLabelCount				_labelHPCount;
	
	// Use this for initialization
	protected override void Start() {
		base.Start();
		// Execute transition animation to ALPHA:1f, TIME:0.25f, WAIT:0f, LOOP:0f.
		csMoveSceneAnimation.FadeInAlpha( null );
	}
	
	/// <summary>
	/// Treats the enum value as an index into _pages, so the pages must be in the same order as
	/// csShop.ShopPageTab.
	/// </summary>
	public void Init( csShop.ShopPageTab tab ) {
		_selectedTab = tab;
		int index = (int)tab;
		for( int i = 0; i < _pages.Length; i++ ) {
			bool isSelectd = i == index;
			// Calls SetActive only on pages whose state changes.
			if( _pages[ i ].activeSelf != isSelectd ) {
				_pages[ i ].SetActive( isSelectd );
			}
		}
	}
	
	public void SelectTab( csShop.ShopPageTab tab ) {
		// Pages are rebuilt only on a real tab change; choosing the current tab again only
		// restyles the buttons below.
		if( _selectedTab != tab ) {
			for( int i = 0; i < _pages.Length; i++ ) {
				_pages[ i ].SetActive( i == ( int )tab );
			}


			if( _shopGem != null ) {
				// Both tabs are cleared before the chosen one reloads, so a hidden tab does not
				// keep stale rows.
				_shopGem.Remove();
			}
			if( _shopItem != null ) {
				_shopItem.Remove();
			}

			if (tab == csShop.ShopPageTab.Gem)
			{
				_shopGem.Reload();
			}
			else if( tab ==	csShop.ShopPageTab.Item ) {
				_shopItem.Reload();
			}
            _selectedTab = tab;
		}

        // Styling is skipped unless both tab sprites are assigned. Each button's normalSprite is
        // changed too, so it keeps the on or off look after hover.
        if (_spriteBtnGem != null && _spriteSetItem != null)
        {
            if (tab == csShop.ShopPageTab.Gem)
            {
                _spriteBtnGem.depth = kDEPTH_BTN_FRONT;
                _spriteSetItem.depth = kDEPTH_BTN_BACK;

                _spriteBtnGem.spriteName = kSPRITENAME_GEM_ON;
                _spriteBtnGem.gameObject.GetComponent<UIButton>().normalSprite = kSPRITENAME_GEM_ON;

                _spriteSetItem.spriteName = kSPRITENAME_SETITEM_OFF;
                _spriteSetItem.gameObject.GetComponent<UIButton>().normalSprite = kSPRITENAME_SETITEM_OFF;
            }
            else
            {
                _spriteBtnGem.depth = kDEPTH_BTN_BACK;
                _spriteSetItem.depth = kDEPTH_BTN_FRONT;

                _spriteBtnGem.spriteName = kSPRITENAME_GEM_OFF;
                _spriteBtnGem.gameObject.GetComponent<UIButton>().normalSprite = kSPRITENAME_GEM_OFF;

                _spriteSetItem.spriteName = kSPRITENAME_SETITEM_ON;
                _spriteSetItem.gameObject.GetComponent<UIButton>().normalSprite = kSPRITENAME_SETITEM_ON;
            }
        }
    }
	
	public void BuyItem( csItemInfo info )
	{
        // With too few coins, "@d" in the message becomes the current balance, and Yes moves to
        // the gem tab and closes any open detail popup.
        if (GM.GameInfo.StatusInfo.Coin < info.Coin)
        {
            // can not to buy
            string msg = csGameManager.GetString("SH000013").Replace("@d", GM.GameInfo.StatusInfo.Coin.ToString() );
            string title1 = csGameManager.GetString("SH000014");
            string title2 = csGameManager.GetString("SH000015");

            csPopup.showPopupYESNO(string.Empty, string.Empty, msg,
                new csPopup.PopupActionYes((string key) =>{
                    //yesボタンが押されたとき
                    SelectTab(csShop.ShopPageTab.Gem);

                    if( csShopItemDetailPopup.current != null ) {
                        csShopItemDetailPopup.current.OnClose();
                    }

                    return;
                }),
                null, title1, title2);
        }
        else
        {
            // ok to buy

            string strshpop001 = csGameManager.GetString("SH000016");
            // For example, "@s" becomes the item name, "@d1" the balance 500 and "@d2" the
            // remainder 380 for a price of 120.
            string msg = strshpop001.Replace("@s", info.Name);
            msg = msg.Replace("@d1", GM.GameInfo.StatusInfo.Coin.ToString());
            msg = msg.Replace("@d2", (GM.GameInfo.StatusInfo.Coin - info.Coin).ToString());
            string title1 = csGameManager.GetString("SH000017");
            string title2 = csGameManager.GetString("SH000018");



            // The No action is null, so declining only dismisses the popup and sends nothing.
            csPopup.showPopupYESNO(string.Empty, string.Empty, msg, 
                new csPopup.PopupActionYes((string key) =>{
                    //yesボタンが押されたとき
                    sendBuy( info );
				    return;
			    }), 
                null, title1, title2);
        }
	}



	public void RepairHp() {
		// After HP is restored, the countdown label is retargeted to the next recovery time and
		// its display is reset.
		GameHandlerMoney.repairHp( 
			false, 
			new csHpChargePopupBase.FinishedProc( 
				() => {
					// Reload time limit to recover.
					_labelHPCount.setTargetTime( GM.GameInfo.StatusInfo.NextHPRecoveryDateTime );
					_labelHPCount.resetLabelStats();
				}
			), null );
	}


	public void OnTabGem() {
		SelectTab( csShop.ShopPageTab.Gem );
	}
	
	public void OnTabItem() {
		SelectTab( csShop.ShopPageTab.Item );
	}
	
	public void OnMovieItem() {
	}
	
	public void OnPrev() {
		// The scene changes only after the fade-out completes.
		csMoveSceneAnimation.FadeOutAlpha( 
			new csMoveSceneAnimation.MoveSceneAnimationEnd( 
				( csMoveSceneAnimation anim ) => {
					// Completed transition animation.
					GM.MovePrevScene();
				}
			)
		);
	}


    void sendBuy(csItemInfo info)
    {
        // Chooses the endpoint by Identity; any other Identity sends no request.
        switch (info.Identity)
        {
            case csItemInfo.kIdentity.General:
                sendBuyGeneralItem(info);
                break;
            case csItemInfo.kIdentity.Direct:
                sendBuyDirectItem(info);
                break;
            case csItemInfo.kIdentity.Package:
                sendBuyPackageItem(info);
                break;
        }
    }

    void sendBuyGeneralItem(csItemInfo info)
    {
        // All three buy requests send the same sale_id, item_id and a count fixed at "1", and all
        // share receiveData and receiveErrorData.
        string[] parameters = { "sale_id", info.SaleId, "item_id", info.ItemId, "cnt", "1" };
        GM.NetMgr.SendPacket(parameters, csNetManager.Url_Type.ShopBuyGeneralItem, this.gameObject, receiveData, receiveErrorData, null);
    }

    void sendBuyDirectItem(csItemInfo info)
    {
        string[] parameters = { "sale_id", info.SaleId, "item_id", info.ItemId, "cnt", "1" };
        GM.NetMgr.SendPacket(parameters, csNetManager.Url_Type.ShopBuyDirectItem, this.gameObject, receiveData, receiveErrorData, null);
    }

	void sendBuyPackageItem( csItemInfo info ) {
		string[] parameters = { "sale_id", info.SaleId, "item_id", info.ItemId, "cnt", "1" };
		GM.NetMgr.SendPacket( parameters, csNetManager.Url_Type.ShopBuyPackageItem, this.gameObject, receiveData, receiveErrorData, null );
	}

	private bool receiveData( csNetManager.Url_Type type, string jsonStr ) {
        // Empty or null returns false; any other response returns true, even when jsoResultCheck
        // fails and nothing is shown.
        if( jsonStr == null || jsonStr.Equals( string.Empty ) ) {
			return false;
		}
		JSONObject acceptedData = new JSONObject( jsonStr );

		if( jsoUtil.jsoResultCheck( acceptedData ) == true ) {
			switch ( type ) {
			case csNetManager.Url_Type.ShopBuyGeneralItem: 
            case csNetManager.Url_Type.ShopBuyDirectItem:
            case csNetManager.Url_Type.ShopBuyPackageItem: {
				// Applies the shared item parameters from the response before the message is
				// shown.
				csGameManager.jsoParsingDirectItemCommonParameter( acceptedData );
				string paidMessage = jsoUtil.jsoStringRead( acceptedData, "res_data", "paid_message");
				// If the server sends no paid_message, the localized SH000019 text is used
				// instead.
				if( paidMessage == null || paidMessage == string.Empty ) {
					paidMessage = csGameManager.GetString( "SH000019" );
				}
				csPopup.showPopupOK( string.Empty, string.Empty, paidMessage, null, null );
                if (csShopItemDetailPopup.current != null)
                {
                    csShopItemDetailPopup.current.OnClose();
                }
                // Removing and then reloading the item tab refreshes its rows after the purchase.
                _shopItem.Remove();
                _shopItem.Reload();
				break;
                }
			}
		}
		return true;
	}

	private bool receiveErrorData( csNetManager.Url_Type type, string jsonStr ) {
		// An empty error body shows nothing and returns false.
		if( string.IsNullOrEmpty( jsonStr ) ) {
			return false;
		}
		
		JSONObject rcvError = new JSONObject( jsonStr );
		
		string strViewString = jsoUtil.jsoStringRead( rcvError, "res_message" );
		
		csPopup.showPopupOK( string.Empty, string.Empty, strViewString, null, string.Empty );
		return true;

	}
}
