/*
 * Shows one shop item's details and buys it through ShopPage.BuyItem. Init must store the item
 * before Reload fills the sale mark, name, contents and buy labels.
 */
using UnityEngine;

public class csShopItemDetail : csShopTabBase {
	private csItemInfo _itemInfo;
	
	[SerializeField] private UISprite _spriteSale;
	[SerializeField] private UILabel _labelName;
	[SerializeField] private UILabel _labelContents;
	[SerializeField] private UITexture _textureThumbnail;
	
	[SerializeField] UIScrollView _scroll;
	[SerializeField] UIGrid _grid;
	[SerializeField] private UIButton[] _btnsBuy;
	[SerializeField] private UILabel[] _lblsBuy;
	
	void Start() {
		base.Start();
	}
	
	public virtual void Reload() {
		if(_itemInfo != null) {
			_spriteSale.gameObject.SetActive(_itemInfo.DiscountFlag);
			_labelName.text = _itemInfo.Name;
			_labelContents.text = _itemInfo.Contents;
			for(int i=0; i<_lblsBuy.Length; i++) {
				// Every buy label gets the same text: a Coin of 120 gives "1個(120)".
				_lblsBuy[i].text = string.Empty + "1" + "個(" + _itemInfo.Coin + ")";
			}
		}
	}
	
	public void Init(csItemInfo info) {
		_itemInfo = info;
	}
	
	public void OnBuy() {
		ShopPage.BuyItem(_itemInfo);
	}
}
