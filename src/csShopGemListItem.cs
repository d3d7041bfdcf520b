/*
 * One gem row in the shop grid. GetItem loads the prefab under a parent, stores the pack and wires
 * the click callback. Start then fills the labels, picks a gem sprite by coin count, and shows the
 * sale mark and note for discounted packs.
 */
using UnityEngine;

public class csShopGemListItem : csShopListItemBase {
	
	private csCoinInfo _coinInfo;
	
	private const string 	kKEY_SPRITENAME_GEM01 = "img_shop_gem1";
	private const string 	kKEY_SPRITENAME_GEM02 = "img_shop_gem2";
	private const string 	kKEY_SPRITENAME_GEM03 = "img_shop_gem3";
	private const string 	kKEY_SPRITENAME_GEM04 = "img_shop_gem4";
	private const string 	kKEY_SPRITENAME_GEM05 = "img_shop_gem5";
	private const string 	kKEY_SPRITENAME_GEM06 = "img_shop_gem6";
	private const int		kVALUE_GEM01		  = 1;
	private const int		kVALUE_GEM02		  = 3;
	private const int		kVALUE_GEM03		  = 5;
	private const int		kVALUE_GEM04		  = 10;
	private const int		kVALUE_GEM05		  = 30;
	private const int		kVALUE_GEM06		  = 50;
		
	public csCoinInfo CoinInfo {
		get {
			return _coinInfo;
		}
	}
	
	public static csShopGemListItem GetItem(GameObject parent, csCoinInfo info, EventDelegate.Callback callback) {
		csShopGemListItem item 
		= csAssistFunc.LoadTargetProjectPrefab(parent, "Shop", "ShopGemListItem").GetComponent<csShopGemListItem>();
		item.Init(info);
		item.AddOnclick(callback);
		return item;
	}
	
	private static string GetThumbnailSpriteName(int coin) {
		// Thresholds are checked from largest down, so each count gets the largest tier it
		// reaches. 7 coins gives gem3 (at least 5), 50 or more gives gem6, and anything below 3,
		// including 0 or negative, gives gem1.
		if(coin >= kVALUE_GEM06) {
			return kKEY_SPRITENAME_GEM06;
		} else if(coin >= kVALUE_GEM05) {
			return kKEY_SPRITENAME_GEM05;
		} else if(coin >= kVALUE_GEM04) {
			return kKEY_SPRITENAME_GEM04;
		} else if(coin >= kVALUE_GEM03) {
			return kKEY_SPRITENAME_GEM03;
		} else if(coin >= kVALUE_GEM02) {
			return kKEY_SPRITENAME_GEM02;
		} else {
			return kKEY_SPRITENAME_GEM01;
		}
	}
	
	void Start() {
		if(_coinInfo != null) {
			_labelName.text = _coinInfo.Name;
			_labelContents.text = _coinInfo.Contents;
			// The contents box is hidden when the pack has no contents text.
			_objContents.SetActive(!string.IsNullOrEmpty(_coinInfo.Contents));
			_labelPrice.text = csGameManager.GetString("SH000005").Replace("@s", _coinInfo.Price.ToString());
			_spriteThumbnail.spriteName = GetThumbnailSpriteName(_coinInfo.CoinCnt);
			
			_spriteSale.gameObject.SetActive(_coinInfo.DiscountFlag);
			if(_coinInfo.DiscountFlag) {
				// A discounted pack gets the SH000002 text on a new line after its contents.
				_labelContents.text += "\n" + csGameManager.GetString("SH000002");
			}
		}
	}
	
	public void Init(csCoinInfo info) {
		_coinInfo = info;
	}
}
