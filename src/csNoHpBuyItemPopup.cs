/*
 * Popup offering to buy the item whose sale id is stored under the hp_item_sale_id key. Show
 * creates it under the MainRoot object, stores the bought and close callbacks and raises its panel
 * above the current foreground depth. Start loads the item, its thumbnail and the message. OnOK
 * either opens the coin list when coins are short or sends a buy request whose packet type follows
 * the item's identity. A successful response shows a confirmation, calls the bought callback and
 * closes, while OnClose calls the close callback instead.
 */
using System;
using UnityEngine;

public class csNoHpBuyItemPopup : csPopupComponentBase
{
    public delegate void Bought();
    public delegate void ClosePopup();

    /// <summary>
    /// Callbacks from Show. _evClosePopup runs only from OnClose and is cleared on destroy;
    /// _evBought runs after a successful purchase.
    /// </summary>
    private Bought _evBought = null;
    private ClosePopup _evClosePopup = null;

    [SerializeField]
    private UILabel _labelMessage = null;
    [SerializeField]
    private UITexture _texItemThumbnail = null;
    
    private csItemInfo _info;
    /// <summary>
    /// True when the item costs more coins than the player holds; set by refreshLabels and read by
    /// OnOK.
    /// </summary>
    private bool _isBuyCoinMode = false;

    #region CREATE INSTANCE
    /// <summary>
    /// create popup
    /// </summary>
    public static csNoHpBuyItemPopup Show(Bought evBought, ClosePopup evCancel)
    {
        GameObject rootObj = GameObject.FindWithTag("MainRoot");

        //prefab名(リソースからロードする時に使われる)
        string prefab_path = "Project/Thief/Prefabs/Ticket/NoHpBuyItemPopup";

        GameObject add_obj = csPopupComponentBase.createInstance(rootObj, prefab_path, -630);

        csNoHpBuyItemPopup result = null;

        if (add_obj != null)
        {
            result = add_obj.GetComponent<csNoHpBuyItemPopup>();

            if (result != null)
            {
                result.setData(evBought, evCancel);
            }
        }

        // Places the new panel one depth above the frontmost popup so it draws over it.
        int depth = csPopup.getForegroundDepth();

        UIPanel pn = result.GetComponent<UIPanel>();

        pn.depth = depth + 1;

        return result;
    }
    #endregion

    protected override void Awake()
    {
        // Set before base.Awake so the base sees it during its own Awake.
        _isMustOnlyOne = false;
        base.Awake();
    }

    protected override void Start()
    {
        base.Start();

        string saleId = GM.StrMgr.KeyItems.getString("hp_item_sale_id");
        _info = GM.StrMgr.Items.getItemInfo(saleId);
        // A missing item shows an error whose OK and cancel both close the popup, and the rest of
        // setup is skipped.
        if (_info == null)
        {
            csPopup.showPopupOK(string.Empty,
                "ERROR",
                "NOT FOUND ITEM INFO\nPLEASE CHECK TO item DB.",
                delegate(string key)
                {
                    this.OnClose();
                },
                delegate(string key)
                {
                    this.OnClose();
                },
                null
                );
            return;
        }

        string thumbPath = "THUMB/" + _info.Thumbnail;
        _texItemThumbnail.mainTexture = ResourcesLoadFromLocal.loadTexFromDocZmgFile(thumbPath);
        // A failed thumbnail load is only logged; MakePixelPerfect still runs.
        if (_texItemThumbnail.mainTexture == null)
        {
            MyDebug.Log("FAIL LOAD ITEM THUMBNAIL path = "+thumbPath);
        }
        _texItemThumbnail.MakePixelPerfect();
        
        refreshLabels();
    }

    void OnDestroy()
    {
        _evClosePopup = null;
    }

    void setData(Bought evBought, ClosePopup evCancel)
    {
        _evBought = evBought;
        _evClosePopup = evCancel; 
    }

    void refreshLabels()
    {
        string msg = null;

        _isBuyCoinMode = (_info.Coin > GM.GameInfo.StatusInfo.Coin);

        if (!_isBuyCoinMode)
        {
            msg = csGameManager.GetString("ST000026");

            msg = msg.Replace("@s", _info.Name);
            msg = msg.Replace("@d", _info.Coin.ToString());
        }
        else
        {
            msg = csGameManager.GetString("ST000024");
            msg += "\n";
            msg += csGameManager.GetString("ST000025");

            msg = msg.Replace("@d", _info.Coin.ToString());
        }

        _labelMessage.text = msg;
    }


    /// <summary>
    /// In buy-coin mode, only a completed coin purchase refreshes the labels and mode; the player
    /// must tap OK again to buy the item.
    /// </summary>
    public void OnOK()
    {
        if (_isBuyCoinMode)
        {
            csCoinListPopup.createInstanceFromPrefab(delegate(bool isBought)
            {
                if (isBought)
                {
                    refreshLabels();
                }
                else
                {
                }
            });
        }
        else
        {
            sendBuy(_info);
        }
    }

    public void OnClose()
    {
        if (_evClosePopup != null)
        {
            _evClosePopup();
        }

        OnBack();
    }

    #region SEND BY KIND
    /// <summary>
    /// Picks the endpoint from the item identity; an identity outside the three cases sends
    /// nothing.
    /// </summary>
    void sendBuy(csItemInfo info)
    {
        switch (info.Identity)
        {
            case csItemInfo.kIdentity.General: sendBuyGeneralItem(info); break;
            case csItemInfo.kIdentity.Direct: sendBuyDirectItem(info); break;
            case csItemInfo.kIdentity.Package: sendBuyPackageItem(info); break;
        }
    }
    /// <summary>
    /// Each sender sends sale id, item id and a count of 1, differing only in URL type; responses
    /// return through receiveData or receiveErrorData.
    /// </summary>
    void sendBuyGeneralItem(csItemInfo info)
    {
        string[] param =
        {
            "sale_id",      info.SaleId,
            "item_id",      info.ItemId,
            "cnt",          "1",
        };
        GM.NetMgr.SendPacket(param,
                                csNetManager.Url_Type.ShopBuyGeneralItem,
                                this.gameObject,
                                receiveData,
                                receiveErrorData);
    }

    void sendBuyDirectItem(csItemInfo info)
    {
        string[] param =
        {
            "sale_id",      info.SaleId,
            "item_id",      info.ItemId,
            "cnt",          "1",
        };
        GM.NetMgr.SendPacket(param,
                                csNetManager.Url_Type.ShopBuyDirectItem,
                                this.gameObject,
                                receiveData,
                                receiveErrorData);
    }

    void sendBuyPackageItem(csItemInfo info)
    {
        string[] param =
        {
            "sale_id",      info.SaleId,
            "item_id",      info.ItemId,
            "cnt",          "1",
        };
        GM.NetMgr.SendPacket(param,
                                csNetManager.Url_Type.ShopBuyPackageItem,
                                this.gameObject,
                                receiveData,
                                receiveErrorData);
    }
    #endregion

    #region RECEIVE
    /// <summary>
    /// Returns false only for an empty body. When the result check passes, the shared direct-item
    /// parameters are parsed before the confirmation is shown, and both its OK and cancel call the
    /// bought callback and close the popup.
    /// </summary>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }
        JSONObject jso = new JSONObject(jsonStr);

        //コードが0がたどり着いたら
        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.ShopBuyGeneralItem:
                case csNetManager.Url_Type.ShopBuyDirectItem:
                case csNetManager.Url_Type.ShopBuyPackageItem:
                    csGameManager.jsoParsingDirectItemCommonParameter(jso);
                    string message = jsoUtil.jsoStringRead(jso, "res_data", "paid_message");

                    csPopup.showPopupOK(string.Empty,
                        string.Empty,
                        csGameManager.GetString("ST000027"),
                        (string key) =>
                        {
                            if (_evBought != null)
                            {
                                _evBought();
                            }
                            this.OnBack();
                        },
                        (string key) =>
                        {
                            if (_evBought != null)
                            {
                                _evBought();
                            }
                            this.OnBack();
                        },
                        null);

                    break;
            }
        }
        else
        {
        }
        return true;
    }

    /// <summary>
    /// Shows the server's res_message in an OK dialog; the popup itself stays open.
    /// </summary>
    private bool receiveErrorData(csNetManager.Url_Type type, string jsonStr)
    {
        if (string.IsNullOrEmpty(jsonStr))
        {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        string message = jsoUtil.jsoStringRead(jso, "res_message");

        //エラーメッセージ
        csPopup.showPopupOK(string.Empty,
            string.Empty,
            message,
            null, string.Empty);

        return true;
    }
    #endregion

}
