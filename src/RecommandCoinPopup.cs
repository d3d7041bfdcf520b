/*
 * Coin-purchase popups built on one base class. The base subscribes to the shared buy-coin
 * manager's close, complete and invalid events in Start, removes them in OnDestroy and logs an
 * open tracking code. Its OnBuyCoin logs a purchase code, looks up the price and coin id for the
 * chosen coin and asks the manager to buy. The detect popup fills its labels and a single coin id
 * from an info object given through setData. The money popup lays out one, two or a scrolling grid
 * of buy buttons from set-popup data, and the standalone button greys itself out when no set popup
 * is found or one of its coins is already held, otherwise opening the money popup and moving to
 * the story map after a purchase.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

#region CLASS csRecommandCoinPopup
public class csRecommandCoinPopup : csPopupComponentBase
{
   /// <summary>
   /// Prefixes and suffixes joined with a scenario master id, a tag and an info or popup id to form
   /// the analytics codes sent on open and on purchase.
   /// </summary>
   public const string kTRACKING_PP_OPEN = "PP_OPEN_";
   public const string kTRACKING_PP_PURC = "PP_PURC_";
   public const string kTRACKING_MASTER_ID = "";
   /// <summary>
   /// Appended to the open code only when no tag is given and the master id is shorter than the
   /// 14-character pattern checked in the detect popup's setData.
   /// </summary>
   public const string kTRACKING_SUSPECT = "_99_SUSPECT";
   public const string kTRACKING_START= "_99_START";
   public const string kTRACKING_END= "_99_END";



	/// <summary>
	/// Raised from OnClose before the popup backs out, so listeners hear of a dismissal without a
	/// purchase.
	/// </summary>
	public delegate void BuyCancel();
	public event BuyCancel evCancel;

	/// <summary>
	/// Raised only after the buy-coin manager reports a completed purchase, just before the popup
	/// closes.
	/// </summary>
	public delegate void FinishedBuyCoin();
	public event FinishedBuyCoin evFinishedBuyCoin; 

	/// <summary>
	/// Coin key looked up in the coin string table by OnBuyCoin; while it is null, OnBuyCoin does
	/// nothing beyond logging.
	/// </summary>
	private string _coinId;
    /// <summary>
    /// Tracking codes built by subclasses; a null or empty code suppresses the matching analytics
    /// log.
    /// </summary>
    protected string _trackingCodeOpen;
    protected string _trackingCodeBuy;



    protected string CoinId
    {
		get { return _coinId;}
		set { _coinId = value;}
    }

	/// <summary>
	/// Subscribes to the shared manager for the popup's whole life. The open code is sent here, so
	/// it must be set before Start runs.
	/// </summary>
	protected override void Start ()
	{
		base.Start ();
        
        GM.BuyCoin.evClose += evClose;
        GM.BuyCoin.evCompleteBuyPop += evCompleteBuyPop;
        GM.BuyCoin.evInvalidBuyPop += evInvalidBuyPop;
        if(!string.IsNullOrEmpty(_trackingCodeOpen))
        {
            GM.sendMyAnalyticsLog(_trackingCodeOpen);
        }
	}

    /// <summary>
    /// Removes the same three handlers so the long-lived manager does not call back into a
    /// destroyed popup; overrides must call base.
    /// </summary>
    protected virtual void OnDestroy()
    {

        GM.BuyCoin.evClose -= evClose;
        GM.BuyCoin.evCompleteBuyPop -= evCompleteBuyPop;
        GM.BuyCoin.evInvalidBuyPop -= evInvalidBuyPop;
    }

	public void OnClose()
	{
		if(evCancel != null){
			evCancel();
		}
		OnBack ();
	}

	/// <summary>
	/// The purchase code is logged first, so a tap is tracked even when the coin id is missing or
	/// unknown. The coin row's price and coin_id strings are converted to ints for the manager, and
	/// the outcome comes back through the events subscribed in Start.
	/// </summary>
	public void OnBuyCoin()
	{
        if (! string.IsNullOrEmpty(_trackingCodeBuy) )
        {
            GM.sendMyAnalyticsLog(_trackingCodeBuy);
        }

		if(_coinId != null)
		{
            Dictionary<string, string> dic = GM.StrMgr.Coin.getDic(_coinId);
            // An unknown coin key shows an error dialog and stops before any purchase request.
            if (dic == null)
            {
                csPopup.showPopup(ePOPUP_TYPE.OK, "ERROR", "Not found coinid = " + _coinId);
                return;
            }
            int price = csAssistFunc.ToInt(dic["price"]);
            int coinId = csAssistFunc.ToInt(dic["coin_id"]);
            GM.BuyCoin.buyCoin(price, coinId);
		}
	}

	private void evClose()
	{

	}

	/// <summary>
	/// Shows a bottom message, then notifies evFinishedBuyCoin listeners while the popup still
	/// exists, then closes it.
	/// </summary>
	private void evCompleteBuyPop()
	{
		csBottomMessagePop.showMessage(csBottomMessagePop.IconType.None, csGameManager.GetString("IT000022"));

		if(evFinishedBuyCoin != null){
			evFinishedBuyCoin();
		}
		
		OnBack ();
	}

	private void evInvalidBuyPop()
	{
	}
}
#endregion


#region CLASS csRecommandCoinDetectPopup
/// <summary>
/// Popup with a character image, banner and typed message taken from a detect info; it either
/// congratulates on a received item or coin, or offers a coin to buy.
/// </summary>
public class csRecommandCoinDetectPopup : csRecommandCoinPopup
{
	[SerializeField]
	private UILabel				_labelTitlePlaying				= null;
	[SerializeField]
	private UILabel				_labelTitleNext					= null;
    [SerializeField]
    private UISprite            _spriteTitleNaxtLine            = null;
    [SerializeField]
    private UILabel             _labelTitleCongratulation       = null;
	[SerializeField]
	private TypeEffect			_typeEffect						= null;
	[SerializeField]
	private UILabel				_labelChargeOnceTime			= null;
	[SerializeField]
	private UILabel				_labelChargeFullTime			= null;
	[SerializeField]
	private UILabel				_labelGetItemName				= null;
	[SerializeField]
	private BoxCollider			_boxBuyCoin						= null;
	[SerializeField]
	private UITexture			_texImgChar						= null;
	[SerializeField]
	private UITexture			_texBanner						= null;

	#region PUBLIC METHOD
	/// <summary>
	/// Set by setData; while it is null, Start only enables the buy collider.
	/// </summary>
	private csRecommandCoinDetectInfo _info;
    private string _sceMasterId;
    

	/// <summary>
	/// Loads the shared RecommandCoinPopup prefab under the main root; callers call setData right
	/// away so Start sees the data.
	/// </summary>
	public static csRecommandCoinDetectPopup createInstanceFromPrefab()
	{
        csRecommandCoinDetectPopup popup = csAssistFunc.LoadTargetProjectPrefab<csRecommandCoinDetectPopup>(C.MAINROOT(), "Common", "RecommandCoinPopup");

		return popup;
	}
	#endregion


	#region PRIVATE METHODS
	/// <summary>
	/// The layout is chosen in order. A received sale or coin shows the congratulation view with
	/// previous and current counts and hides the charge labels; otherwise the purchase view shows
	/// the playing and next titles with both charge labels and uses SpecialCoinId as the coin to
	/// buy.
	/// </summary>
	protected override void Start()
	{
		base.Start ();

		_boxBuyCoin.enabled = true;

		if(_info != null)
		{
			_typeEffect.SetText(_info.Message);
			_texImgChar.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _info.ImgNameChar);
			_texImgChar.MakePixelPerfect();
			_texBanner.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _info.ImgNameBanner);
			_texBanner.MakePixelPerfect();

            // A received item wins over every other layout, and a sale id takes priority over a
            // coin id when both are set.
            if (! string.IsNullOrEmpty(_info.GetSaleId) || ! string.IsNullOrEmpty(_info.GetCoinId) )
            {
                if (! string.IsNullOrEmpty(_info.GetSaleId))
                {
                    csItemInfo item = GM.StrMgr.Items.getItemInfo(_info.GetSaleId);
                    if (item == null)
                    {
                        csPopup.showPopup(ePOPUP_TYPE.OK, "ERROR", "Not found itemInfo = " + _info.GetSaleId);
                        // Setup stops after the error dialog, leaving the labels as the prefab set
                        // them.
                        return;
                    }
                    // Example: an item named Key with previous count 2 and current count 3 gives
                    // "Key : 2 -> 3".
                    _labelGetItemName.text = item.Name + " : " + _info.GetItemPrevCount + " -> " + _info.GetItemCurrentCount;
                }
                else
                {
                    csCoinInfo item = GM.StrMgr.Coin.getCoinInfoWithCoinId(_info.GetCoinId);
                    if (item == null)
                    {
                        csPopup.showPopup(ePOPUP_TYPE.OK, "ERROR", "Not found itemInfo = " + _info.GetSaleId);
                        return;
                    }
                    _labelGetItemName.text = item.Name + " : " + _info.GetItemPrevCount + " -> " + _info.GetItemCurrentCount;
                }

                _labelTitleCongratulation.text = _info.TitleCongratulation;
                _labelTitlePlaying.text = string.Empty;
                _labelTitleNext.text = string.Empty;
                // The charge labels and the next-line sprite are hidden, and no CoinId is set in
                // this layout, so a buy tap would only log.
                _labelChargeOnceTime.gameObject.SetActive(false);
                _labelChargeFullTime.gameObject.SetActive(false);
                _spriteTitleNaxtLine.gameObject.SetActive(false);
            }
			else if(string.IsNullOrEmpty(_info.SpecialCoinId) == false)
			{
				_boxBuyCoin.enabled = true;
				CoinId = _info.SpecialCoinId;

				_labelTitleCongratulation.text = string.Empty;
				_labelGetItemName.text = String.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleNext;
				_labelChargeOnceTime.gameObject.SetActive(true);
				_labelChargeFullTime.gameObject.SetActive(true);
			}
			else if(GM.GameInfo.StatusInfo.isHavepurchaseHistory == false )
			{
				_boxBuyCoin.enabled = true;
				CoinId = _info.SpecialCoinId;
                
                _labelTitleCongratulation.text = string.Empty;
				_labelGetItemName.text = String.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleNext;
				_labelChargeOnceTime.gameObject.SetActive(true);
				_labelChargeFullTime.gameObject.SetActive(true);
			}
			else
			{
				_boxBuyCoin.enabled = true;
				CoinId = _info.SpecialCoinId;

				_labelTitleCongratulation.text = String.Empty;
				_labelGetItemName.text = String.Empty;
				_labelTitlePlaying.text = _info.TitlePlaying;
				_labelTitleNext.text = _info.TitleNext;
				_labelChargeOnceTime.gameObject.SetActive(true);
				_labelChargeFullTime.gameObject.SetActive(true);
                
            }
        }
	}

	/// <summary>
	/// A null info closes the popup at once. Without a master id, both tracking codes keep their
	/// earlier values, which for a fresh popup means no logs.
	/// </summary>
	public void setData(csRecommandCoinDetectInfo info, string sceMasterId, string tag)
	{
		if(info == null)
		{
			MyDebug.Log("INFO NULL");
			OnClose();
			return;
        }

		_info = info;

        if (!string.IsNullOrEmpty(sceMasterId))
        {
            _trackingCodeOpen = kTRACKING_PP_OPEN + sceMasterId + tag;
            // Example: master id "01_02" (5 characters, under 14) with an empty tag and InfoId 7
            // gives the open code PP_OPEN_01_02_99_SUSPECT_7 and the buy code PP_PURC_01_02_7.
            if (string.IsNullOrEmpty(tag) && sceMasterId.Length < "01_01_01_01_01".Length)
            {
                _trackingCodeOpen +=  kTRACKING_SUSPECT;
            }
            _trackingCodeBuy = kTRACKING_PP_PURC + sceMasterId + tag;

            _trackingCodeOpen += "_" + info.InfoId;
            _trackingCodeBuy += "_" + info.InfoId;
        }
    }

	private void evChargeHP()
	{

	}
	#endregion
}
#endregion

#region CLASS csRecommandCoinMoneyPopup
/// <summary>
/// Popup listing buy buttons from a set-popup entry. One or two buttons use fixed prefab slots,
/// three or more are instantiated into a scrolling grid, and each tap sets the coin and purchase
/// code before buying.
/// </summary>
public class csRecommandCoinMoneyPopup : csRecommandCoinPopup
{
    [SerializeField]
    private UILabel _labelTitlePlaying = null;
    [SerializeField]
    private UITexture _texBG = null;
    [SerializeField]
    private UIScrollView _scrollView = null;
    [SerializeField]
    private csUIGrid _grid = null;
    [SerializeField]
    private GameObject _objGroup1 = null;
    [SerializeField]
    private GameObject _objGroup2 = null;
    [SerializeField]
    private GameObject _objGroup3 = null;
    [SerializeField]
    private csRecommandCoinMoneyBuyItem _itemGroup01 = null;
    [SerializeField]
    private csRecommandCoinMoneyBuyItem[] _itemGroup02 = null;

    /// <summary>
    /// Set by setData; evTouchItem reads its PopupId, so taps need setData to have run.
    /// </summary>
    private csSetPopupParser.csSetPopupInfo _info;

    #region STATIC METHODS
    public static csRecommandCoinMoneyPopup createInstanceFromPrefab()
    {
        csRecommandCoinMoneyPopup popup = csAssistFunc.LoadTargetProjectPrefab<csRecommandCoinMoneyPopup>(C.MAINROOT(), "Common", "RecommandCoinPopup");

        return popup;
    }

    /// <summary>
    /// Looks up the set-popup entry by id; an unknown id counts as not held.
    /// </summary>
    public static bool IsHaveRecommandCoin(string popupId)
    {
        bool retFlag = false;
        csSetPopupParser.csSetPopupInfo info = C.GM().StrMgr.SetPopup.getSetPopupInfo(popupId);
        if (info != null)
        {
            retFlag = IsHaveRecommandCoin(C.GM(), info); ;
        };

        return retFlag;
    }

    /// <summary>
    /// True as soon as any button's coin is already held; an empty button list gives false.
    /// </summary>
    public static bool IsHaveRecommandCoin(csGameManager gm, csSetPopupParser.csSetPopupInfo info)
    {
        bool retFlag = false;

        foreach(csSetPopupCoinsParser.SetPopupCoinInfo coinInfo in info.BtnList)
        {
            if(IsHaveRecommandCoin(gm, coinInfo.CoinId) == true)
                {
                    retFlag = true;
                break;
            }
        }
        return retFlag;
    }


    /// <summary>
    /// Checks the player's non-consumable items against the coin relation table for this coin.
    /// </summary>
    public static bool IsHaveRecommandCoin(csGameManager gm, string coinId)
    {
        return gm.StrMgr.CoinRelation.checkHaveItem(gm.GameInfo.ItemInfo.NonConsumableItemsForCheck, coinId);
    }

    #endregion


    #region PRIVATE METHODS
    /// <summary>
    /// All three groups start hidden, and only the one matching the button count is shown; zero
    /// buttons leave all of them hidden. The fixed slots are subscribed even when their group stays
    /// hidden, matching the unsubscribe in OnDestroy.
    /// </summary>
    protected override void Start()
    {
        base.Start ();

        _objGroup1.SetActive(false);
        _objGroup2.SetActive(false);
        _objGroup3.SetActive(false);

        _itemGroup01.evTouchItem += evTouchItem;
        foreach(csRecommandCoinMoneyBuyItem item  in _itemGroup02)
        {
            item.evTouchItem += evTouchItem;
        }


        if(_info != null)
        {
            _labelTitlePlaying.text = _info.Title;
            _texBG.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile("THUMB/" + _info.ImgPath);
            if(_info.BtnList.Count == 1)
            {
                _objGroup1.SetActive(true);
                foreach (csSetPopupCoinsParser.SetPopupCoinInfo btnInfo in _info.BtnList)
                {
                    _itemGroup01.setCoinInfo(btnInfo.CoinId, btnInfo.BtnName);
                }
            }
            else if(_info.BtnList.Count == 2)
            {
                _objGroup2.SetActive(true);
                // Needs at least two slots in _itemGroup02; buttons fill them in list order.
                int index = 0;
                foreach (csSetPopupCoinsParser.SetPopupCoinInfo btnInfo in _info.BtnList)
                {
                    _itemGroup02[index].setCoinInfo(btnInfo.CoinId, btnInfo.BtnName);
                    ++index;
                }
            }
            else if(_info.BtnList.Count >= 3)
            {
                _objGroup3.SetActive(true);
                foreach (csSetPopupCoinsParser.SetPopupCoinInfo btnInfo in _info.BtnList)
                {
                    // The prefab is chosen per button type, and the scale is reset to one after
                    // the item is added to the grid.
                    csRecommandCoinMoneyBuyItem item = csRecommandCoinMoneyBuyItem.createFromPrefab(btnInfo.Type);
                    _grid.AddChild(item.transform);

                    item.transform.localScale = new Vector3(1, 1, 1);

                    item.setCoinInfo(btnInfo.CoinId, btnInfo.BtnName);
                    item.evTouchItem += evTouchItem;
                }

                // Reset after all children are added so the list starts at its first item.
                _scrollView.ResetPosition();
            }
            else
            {
            }
        }
       
    }
    /// <summary>
    /// Handlers come off the fixed slots every time, and off the grid children only when the grid
    /// group was shown, because only then were those children created.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy ();

        _itemGroup01.evTouchItem -= evTouchItem;
        foreach(csRecommandCoinMoneyBuyItem item  in _itemGroup02)
        {
            item.evTouchItem -= evTouchItem;
        }

        if(_objGroup3.activeSelf == true)
        {
            for(int i = 0; i < _grid.GetChildList().size; ++i)
            {
                Transform trans = _grid.GetChild(i);
                csRecommandCoinMoneyBuyItem item = trans.GetComponent<csRecommandCoinMoneyBuyItem>();
                item.evTouchItem -= evTouchItem;
            }
        }
    }


	/// <summary>
	/// Only the open code is built here, as PP_OPEN_ + SceMasterId + "_" + PopupId; the buy code
	/// depends on the tapped coin and is built in evTouchItem.
	/// </summary>
	public void setData(csSetPopupParser.csSetPopupInfo info)
	{
		_info = info;
        if (!string.IsNullOrEmpty(info.SceMasterId))
        {
            _trackingCodeOpen = kTRACKING_PP_OPEN + info.SceMasterId + string.Empty ;
            _trackingCodeOpen += "_" + info.PopupId;
        }
    }

    /// <summary>
    /// Example: coin 12 in popup 5 gives PP_PURC_00_00_00_00_12_5. The code is set before OnBuyCoin
    /// so the base logs it.
    /// </summary>
    private void evTouchItem(string coinId)
    {
        CoinId = coinId;
        _trackingCodeBuy = "PP_PURC_00_00_00_00_" + coinId + string.Empty ;
        _trackingCodeBuy += "_" + _info.PopupId;
        OnBuyCoin ();
    }
    #endregion
}
#endregion

#region CLASS csRecommandCoinMoneyBuyItem
/// <summary>
/// One buy button: setCoinInfo stores a coin id and display name, Start shows the name and yen
/// price, and a tap raises evTouchItem with the coin id.
/// </summary>
public class csRecommandCoinMoneyBuyItem : MonoBehaviour
{
    public delegate void TouchItem(string coinId);
    public event TouchItem evTouchItem;

    [SerializeField]
    private UILabel _labelCoinName = null;
    [SerializeField]
    private UILabel _labelCoinPrice = null;

    private string _coinId;
    private string _coinName;

    #region STATIC METHOD
    /// <summary>
    /// Big buttons use the big prefab; every other type uses the normal one.
    /// </summary>
    public static csRecommandCoinMoneyBuyItem createFromPrefab(csSetPopupCoinsParser.SetPopupCoinInfo.BtnType type)
    {
       csRecommandCoinMoneyBuyItem item = null;

        if(type == csSetPopupCoinsParser.SetPopupCoinInfo.BtnType.Big)
        {
            item = csAssistFunc.LoadProjectPrefab<csRecommandCoinMoneyBuyItem>("Common", "RecommandCoinMoneyBuyBigItem");
        }
        else
        {
            item = csAssistFunc.LoadProjectPrefab<csRecommandCoinMoneyBuyItem>("Common", "RecommandCoinMoneyBuyNormalItem");
        }

       return item;
    }
    #endregion

    #region PRIVATE METHODS
    /// <summary>
    /// Labels are filled only when both id and name were set before Start and both labels are
    /// wired. A coin missing from the table leaves the price label unchanged; a price of 120 shows
    /// as "(¥120)".
    /// </summary>
    void Start()
    {
        if(string.IsNullOrEmpty(_coinId) || string.IsNullOrEmpty(_coinName))
        {
            return;
        }
       if (_labelCoinName == null)
        {
            return;
        }
        if (_labelCoinPrice == null)
        {
            return;
        }

        _labelCoinName.text = _coinName;

        csCoinInfo info = C.GM().StrMgr.Coin.getCoinInfoWithCoinId(_coinId);
        if (info != null)
        { 
            _labelCoinPrice.text = "(¥" + info.Price + ")";
        }
    }

    public void setCoinInfo(string coinId, string coinName)
    {
        _coinId = coinId;
        _coinName = coinName;
    }

    /// <summary>
    /// Passes the stored coin id, which is null if setCoinInfo was never called.
    /// </summary>
    public void OnTouchItem()
    {
        if(evTouchItem != null)
        {
            evTouchItem(_coinId);
        }
    }
    #endregion
}
#endregion

#region CLASS csRecommandCoinMoneyOnlyButton
/// <summary>
/// Button that opens the money popup for a set popup whose id is read from the key-item table under
/// _keyCoinId.
/// </summary>
public class csRecommandCoinMoneyOnlyButton : csRecommandCoinPopup
{
    [SerializeField]
    private UILabel _labelName = null;
    [SerializeField]
    private UILabel _labelPrice = null;
    [SerializeField]
    private UISprite _spriteBG = null;
    [SerializeField]
    private BoxCollider _boxCollider = null;
    [SerializeField]
    private string _keyCoinId;

    private csSetPopupParser.csSetPopupInfo _info;
	// Use this for initialization
	protected override void Start ()
	{
		base.Start ();

		string newItemId = GM.StrMgr.KeyItems.getString(_keyCoinId);

		// Starts true, so a missing set-popup entry also disables the button; otherwise it is true
		// only when some coin of the set is already held.
		bool shintyoku = true;
		_info = C.GM().StrMgr.SetPopup.getSetPopupInfo(newItemId);

		if(_info != null)
		{
			shintyoku = csRecommandCoinMoneyPopup.IsHaveRecommandCoin(C.GM(), _info);

			// Example: the title "Big@nSale" is shown as "BigSale".
			_labelName.text = _info.Title.Replace("@n", String.Empty);
		}

		if(shintyoku == true)
		{
			// Greyed to half brightness with the collider off, so the button cannot be tapped.
			_spriteBG.color = new Color(0.5f, 0.5f, 0.5f);
			_boxCollider.enabled = false;
		}
	}

	/// <summary>
	/// Hands the new money popup the same set-popup data; once a purchase completes, the game moves
	/// to the story map.
	/// </summary>
	public void OnBuyItem()
	{
		csRecommandCoinMoneyPopup popup = csRecommandCoinMoneyPopup.createInstanceFromPrefab();

		popup.setData(_info);
		popup.evFinishedBuyCoin += () =>
		{ 
			C.GM().MoveScene(csGameManager.SceneState.STORY_MAP, new csSceneSwapData()); };
	}
}
#endregion
