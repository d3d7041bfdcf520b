/*
 * Shows a detail popup for one shop item and reports buy presses. showPopup creates the popup
 * under the MainRoot-tagged object, hands it the item with Init, and records it in the static
 * current so other code can close it. Start then reads that item to fill the labels and thumbnail
 * and to choose a layout from ItemStatus. OnBuyCoin raises evShopItemDetailPopupBuy for
 * subscribers, and OnClose clears current before going back.
 */
using UnityEngine;

public class csShopItemDetailPopup : csPopupComponentBase {

	[SerializeField] UILabel				_labelPrice;
	[SerializeField] UILabel				_labelTitle;
	[SerializeField] UILabel				_labelContents;
	[SerializeField] UITexture				_textureThumbnail;
	[SerializeField] UIButton				_buttonBuy;
	[SerializeField] UILabel				_labelAlert;

	public delegate void ShopItemDetailPopupBuy( csShopItemDetailPopup itemDetailPopup );
	public event ShopItemDetailPopupBuy evShopItemDetailPopupBuy;

	private csItemInfo _itemInfo = null;
	public csItemInfo ItemInfo {
		get { return _itemInfo; }
	}


	// 指示文言表示箇所の左右の差異を解消する処理
	private Vector3 kPOS_CONTENTS_ALERT = new Vector3(0.0f, 24.0f, 0.0f);
	private Vector3 kPOS_CONTENTS_DEFAULT = new Vector3(0.0f, 0.0f, 0.0f);

	private const string kSPRITENAME_THUMBNAIL = "img_shop_thumbnail_";
	private const string kSPRITENAME_BTNBUY_ENABLE = "bg_btn_pink";
	private const string kSPRITENAME_BTNBUY_DISABLE = "bg_btn_gray";

	[SerializeField] GameObject				_objContens;
	[SerializeField] UITexture				_textureThumbnailMono;
	[SerializeField] UISprite				_spriteBuyButtonBG;
	[SerializeField] UILabel				_labelBuyButtonTitle;


	// Static.

	public static csShopItemDetailPopup current = null;

	// ポップアップ呼び出し
	public static csShopItemDetailPopup showPopup( csItemInfo itemInfo )
	{
		
        GameObject popup = getPopup();
		if  (popup != null) {
			csShopItemDetailPopup component = popup.GetComponent<csShopItemDetailPopup>();
			// Init runs right after the instance is created, before its Start, so Start can count
			// on _itemInfo being set.
			component.Init( itemInfo );
			current = component;
		}
		return popup.GetComponent<csShopItemDetailPopup>();
	}

	private static GameObject getPopup() {
		GameObject MainRoot = GameObject.FindGameObjectWithTag( "MainRoot" );

		string popupPath = "Project/Thief/Prefabs/Shop/ShopItemDetailPopup";
		// The -300 passed to createInstance is kept as given; its meaning comes from
		// csPopupComponentBase.
		return createInstance( MainRoot, popupPath, -300f );
	}

	void OnDestroy() {
		// Dropping the subscribers on destroy stops a destroyed popup from holding references to
		// its listeners.
		evShopItemDetailPopupBuy = null;
	}
	
	
	// Use this for initialization
	protected override void Start() {
		base.Start();

		_labelPrice.text	= "¥" + _itemInfo.Coin.ToString();
		_labelTitle.text	= _itemInfo.Name;
		_labelContents.text	= _itemInfo.Contents;
        // The thumbnail path is the set-image prefix plus the sale id; for example, SaleId "12"
        // loads "THUMB/img_shop_set_12".
        _textureThumbnail.mainTexture	= ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/img_shop_set_" + _itemInfo.SaleId);
		// The monotone texture gets the same image, so switching between the two views needs no
		// second load.
		_textureThumbnailMono.mainTexture = _textureThumbnail.mainTexture;

		switch( _itemInfo.ItemStatus ) {
		// Status No shows the monotone image and the alert label and shifts the contents up to
		// make room.
		case csItemInfo.ItemStatusTypes.No:
			_textureThumbnail.gameObject.SetActive(false);
			_textureThumbnailMono.gameObject.SetActive(true);
			_objContens.transform.localPosition = kPOS_CONTENTS_ALERT;
			_labelAlert.gameObject.SetActive(true);
			_labelBuyButtonTitle.text = csGameManager.GetString("SH000012");
			break;
		case csItemInfo.ItemStatusTypes.Yes:
			_textureThumbnail.gameObject.SetActive(true);
			_textureThumbnailMono.gameObject.SetActive(false);
			_objContens.transform.localPosition = kPOS_CONTENTS_DEFAULT;
			_labelAlert.gameObject.SetActive(false);
			_labelBuyButtonTitle.text = csGameManager.GetString("SH000012");
			break;
		// Paid keeps the colour image but uses a different button caption key than No and Yes.
		case csItemInfo.ItemStatusTypes.Paid:
			_textureThumbnail.gameObject.SetActive(true);
			_textureThumbnailMono.gameObject.SetActive(false);
			_objContens.transform.localPosition = kPOS_CONTENTS_DEFAULT;
			_labelAlert.gameObject.SetActive(false);
			_labelBuyButtonTitle.text = csGameManager.GetString("SH000009");
			break;
		}

		// The flag is true for No and Paid. In those cases the gray sprite is used and the button
		// is disabled, so only status Yes gives a pink, clickable buy button.
		bool enable = _itemInfo.ItemStatus != csItemInfo.ItemStatusTypes.Yes;
		_buttonBuy.normalSprite = enable == true ? kSPRITENAME_BTNBUY_DISABLE : kSPRITENAME_BTNBUY_ENABLE;
		_spriteBuyButtonBG.spriteName = enable == true ? kSPRITENAME_BTNBUY_DISABLE : kSPRITENAME_BTNBUY_ENABLE;
		_buttonBuy.enabled = !enable;
	}
	
	private void Init( csItemInfo itemInfo )
	{
		_itemInfo = itemInfo;
	}
	
	public void OnBuyCoin()
	{
		if( evShopItemDetailPopupBuy != null ) {
			evShopItemDetailPopupBuy( this );
		}
	}

	public void OnClose() {
		// Clearing current first means later checks of csShopItemDetailPopup.current no longer
		// find this popup.
		current = null;
		OnBack();
	}
}
