/*
 * Serves keyed settings from the inherited flat map _singleDic, with the public constants as the
 * keys. isDual returns false, and every lookup here reads _singleDic rather than a row table.
 * getString is the single read path: it returns the stored text with "@n" turned into newlines, or
 * an empty string for an unknown key.
 */
using System.Collections.Generic;
using UnityEngine;

public class csTKeyItemParser : csXmlParserBase
{
    /// <summary>
    /// Each key maps to one string value, so callers must convert numeric settings and split any
    /// multi-value setting themselves.
    /// </summary>
    public const string kINQUIRY                    = "inquiry";
    public const string kINQUIRY_DEV                = "inquiry_dev";
    public const string kTERMS                      = "terms";
    public const string kTERMS_DEV                  = "terms_dev";
    public const string kPRIVACY                    = "privacy";
    public const string kPRIVACY_DEV                = "privacy_dev";
	public const string kTOKUSHO					= "tokusho";
	public const string kTOKUSHO_DEV				= "tokusho_dev";
	public const string kSIKIN						= "shikin";
	public const string kSIKIN_DEV					= "shikin_dev";
    public const string kSIORI_01                   = "siori01";
    public const string kSIORI_02                   = "siori02";
    public const string kSIORI_03                   = "siori03";
    public const string kDETECT_SALE_RUPE           = "sale_rupe";
    public const string kTOP_BANNER_INTERVAL        = "top_banner_intarval";
    public const string kMAX_HP                     = "max_hp";
    public const string kHP_ITEM_SALE_ID            = "hp_item_sale_id";
    public const string kTHIEF_DOORKEY_SINGLE_COINID = "doorkey_single";
    public const string kTHIEF_DOORKEY_DOUBLE_COINID = "doorkey_double";
    public const string kTHIEF_DOORKEY_TRIPLE_COINID = "doorkey_triple";
    public const string kTHIEF_HP_INTARVAL_SEC      = "hp_intarval_sec";
    public const string kTHIEF_HP_RATE              = "hp_rate";
    public const string kTHIEF_MAX_DOOR_FREE        = "max_mydoor_free_cnt";
    public const string kTHIEF_DOOR_TIMES           = "mydoor_times";
    public const string kTHIEF_LOGIN_GACHA_DATETIME = "login_gacha_datetime";
    public const string kTHIEF_MOE_CAKE_SALEID      = "moe_cake_sale_id";
    public const string kTHIEF_DOUBTPART_HINT_SALE_ID = "doubtpart_hint_sale_id";
    public const string kTHIEF_PERFECT_ITEM_COIN_IDS  = "perfect_item_coin_ids";
	public const string kTHIEF_BEGINEER_ITEM_COIN_IDS = "begineer_item_coin_ids";
	public const string kTHIEF_SEASON_BUY_ITEM_ID 	= "season_buy_item_id";

    public const string kSHARE_FACEBOOK_TEXT        = "share_facebook_text";
    public const string kSHARE_FACEBOOK_URL         = "share_facebook_url";
    public const string kSHARE_LINE_TEXT            = "share_line_text";
    public const string kSHARE_TWITTER_TEXT         = "share_twitter_text";

    public const string kREVIEW_URL_IOS             = "review_ios_url";
    public const string kREVIEW_URL_ANDROID         = "review_android_url";

    public const string kTHIEF_DONTSHOW_USERTICKET_MSG_SCEID = "dont_show_useticket_msg_sceid";
    public const string kTHIEF_NEEDSHOW_USERTICKET_MSG_SCEID = "need_show_useticket_msg_sceid";


    /// <summary>
    /// Exposes the inherited flat map. Assigning here replaces every setting that getString can
    /// see.
    /// </summary>
    public Dictionary<string, string> Dic
    {
        get
        {
            return _singleDic;
        }
        set
        {
            _singleDic = value;
        }
    }

    protected override bool isDual()
    {
        return false;
    }

    protected override string getXmlFileName()
    {
        return "XML/t_keyitems";
    }

    public string getString(string key)
    {
        string ret = string.Empty;
        if (string.IsNullOrEmpty(key))
        {
            return ret;
        }
        // _singleDic must be loaded before this call, or ContainsKey on a null map throws
        // NullReferenceException.
        if (_singleDic.ContainsKey(key))
        {
            ret = _singleDic[key].Replace("@n", "\n");
        }
        else
        {
            MyDebug.Log("NO KEY ITEM = " + key);
        }

        return ret;
    }

    /// <summary>
    /// Chooses one of the two review-address keys from Application.platform and reads it through
    /// getString, so a missing key gives an empty string rather than null.
    /// </summary>
    public string getReviewUrl()
    {
        string retUrl = null;

        if (Application.platform == RuntimePlatform.Android)
        {
            retUrl = this.getString(kREVIEW_URL_IOS);
        }
        else
        {
            retUrl = this.getString(kREVIEW_URL_ANDROID);
        }

        return retUrl;
    }
}
