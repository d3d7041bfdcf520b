/*
 * Shows one coin product in a shop list and reports taps on it. setCoinInfo must run before Start,
 * because Start reads the info once to fill the sprite and labels, and to choose between the buy
 * button and the purchased marker. Without info, the item hides itself. OnTouchItem passes the
 * info to the stored callback unless Start marked the product as purchased.
 */
using UnityEngine;
using System;

public class csCoinListItem : MonoBehaviour {

	public delegate void TouchItem (csCoinInfo info);

	private TouchItem _evTouchItem;

	[Header("Product")]
	[SerializeField] private UISprite _productSprite;

	[Header("Label")]
	[SerializeField] private UILabel _labelCoinName;
	[SerializeField] private UILabel _labelCoinCount;
	[SerializeField] private UILabel _labelPrice;

	[Header("Advantage")]
	[SerializeField] private GameObject _eventGameobject;
	[SerializeField] private UILabel _eventLabel;
	
	[Header("Others")]
	[SerializeField] private GameObject _objBtnBuy;
	[SerializeField] private GameObject _objSpritePurchased;

	private readonly string SMALL_PRODUCT_SPRITE 	= "img_shop_hoshi01";
	private readonly string MEDIUM_PRODUCT_SPRITE 	= "img_shop_hoshi02";
	private readonly string LARGE_PRODUCT_SPRITE 	= "img_shop_hoshi03";

	private csCoinInfo _info;
	private bool _isPurchased = false;

	void Start () {
		if (_info == null) {
			gameObject.SetActive(false);
		} 
		else {
			// CoinCnt holds base coins in the hundreds and the bonus in the last two digits, e.g.
			// 1205 gives 12 coins and 5 bonus.
			int realCoin 		= _info.CoinCnt / 100; // 코인 갯수
			int bonusCoin		= _info.CoinCnt % 100; // 보너스 코인 갯수

			_eventGameobject.SetActive(bonusCoin > 0);
			_eventLabel.text = csGameManager.GetString("SH000022") + bonusCoin + csGameManager.GetString("SH000023");

			string productSpritename = SMALL_PRODUCT_SPRITE;
			// A count of 100 or more uses the large sprite, 10 to 99 the medium one, and anything
			// lower, including zero, the small one.
			if(realCoin > 99) {
				productSpritename = LARGE_PRODUCT_SPRITE;
			} else if(realCoin > 9 && realCoin <= 99) {
				productSpritename = MEDIUM_PRODUCT_SPRITE;
			}
			
			_productSprite.spriteName = productSpritename;
			_productSprite.MakePixelPerfect();
			_labelCoinName.text = _info.Name;
			_labelCoinCount.text = csGameManager.GetString("SH000025").Replace("@d", realCoin.ToString());
			string priceText = csGameManager.GetString ("SH000005").Replace ("@s", string.Format("{0:#,##0}", _info.Price)) + csGameManager.GetString ("SH000021");

			_labelPrice.text = priceText;

			// 구매 가능
			if(_objBtnBuy != null && _objSpritePurchased != null) {
				// 一回だけの商品
				if (_info.IsConsumable == false) {
					// A one-time product counts as owned when its id, as a string, is in the
					// stored list.
					if (C.GM().GameInfo.ItemInfo.NonConsumableItemsForCheck.Contains (_info.CoinId.ToString ())) {
						_isPurchased = true;
					}
					_objBtnBuy.SetActive (! _isPurchased);
					_objSpritePurchased.SetActive (_isPurchased);
				}
				else {
					if (_info.Type == csCoinInfo.CoinType.Package) {
						int purchasedCount = C.GM().GameInfo.ItemInfo.getPackageItemCount (_info.CoinId.ToString());
						bool allowOnSale = false;
						// A MaxPurchase of zero or less means no limit; with MaxPurchase 3 and 3
						// bought, the purchased marker shows and taps are ignored.
						if (_info.MaxPurchase <= 0) {
							allowOnSale = true;
						}
						else if (purchasedCount < _info.MaxPurchase) {
							allowOnSale = true;
						}
						else {
							_isPurchased = true;
						}
						_objSpritePurchased.SetActive(! allowOnSale);
						_objBtnBuy.SetActive(allowOnSale);
					}
					else {
						_objSpritePurchased.SetActive(false);
						_objBtnBuy.SetActive(true);
					}
				}
			} 
		}
	
	}

	/// <summary>
	/// Later calls do not refresh labels already filled by Start.
	/// </summary>
	public void setCoinInfo(csCoinInfo info, TouchItem evFunc) {
		_info = info;
		_evTouchItem = evFunc;
	}

	public void OnTouchItem() 
	{
		// This flag is set only in Start, and only when both button objects exist.
		if (_isPurchased) {
			return;
		}
		if(_evTouchItem != null && _info != null) {
			_evTouchItem (_info);
		}
	}

}
