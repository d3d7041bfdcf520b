/*
 * Stores one pending in-app purchase record (product ID, transaction ID, a Base64 string, origin
 * data and a first-purchase flag) in PlayerPrefs, along with a flag marking an interrupted
 * payment. Each key name, and each stored string value, is passed through
 * csAssistFunc.EncriptString before it is written. Each getter re-encrypts its constant key to
 * find the entry and decrypts the stored value with csAssistFunc.DecriptString, so writers and
 * readers must use the same helper pair. SetPaymentInfo writes all five entries together, and
 * RemovePaymentInto clears them by writing empty values through it. ProductInfoCheck reports a
 * pending record only when the four strings all read back non-empty.
 */
using UnityEngine;

public class PaymentChacker : MonoBehaviour
{
    /// <summary>
    /// 決済中断ユーザキー
    /// </summary>
    private const string kUSERKEY_PAYMENT_CHECKER = "userkeysettingpchekcer";

    /// <summary>
    /// プロダクトIDユーザキー
    /// </summary>
    private const string kUSERKEY_PRODUCTID = "userkeysetpipi";

    /// <summary>
    /// トランザクションIDユーザキー
    /// </summary>
    private const string kUSERKSY_TRANSACTION_ID = "userkeysetpitri";

    /// <summary>
    /// PlayerPrefs key for the Base64 string passed to SetPaymentInfo.
    /// </summary>
    private const string kUSERKEY_BASE64ENC = "userkeysetpibe";

    private const string kUSERKEY_ORIGIN = "userkeysetpiorigin";

    /// <summary>
    /// PlayerPrefs key for the first-purchase flag, stored as an int.
    /// </summary>
    private const string kUSERKEY_ISFIRST = "userkeyisfirst";

    /// <summary>
    /// 決済中断状態を取得する
    /// </summary>
    public static bool IsSuspendedPayment
    {
        get
        {
            // The key name itself is encrypted, so the entry is found only under the encrypted
            // name. A missing entry reads as not suspended.
            string strKey = csAssistFunc.EncriptString(kUSERKEY_PAYMENT_CHECKER);
            if(PlayerPrefs.HasKey(strKey))
            {
                // Any non-zero stored value counts as suspended, not only the 1 that the setter
                // writes.
                return !(PlayerPrefs.GetInt(strKey) == 0);
            }

            return false;
        }

        set
        {
            string strKey = csAssistFunc.EncriptString(kUSERKEY_PAYMENT_CHECKER);
            PlayerPrefs.SetInt(strKey, value ? 1 : 0);
        }
    }

    /// <summary>
    /// アプリ内課金情報を保存する
    /// </summary>
    /// <param name="productIdentifier">プロダクトID</param>
    /// <param name="transactionIdentifier">トランザクションID</param>
    /// <param name="base64enc">Base64Encode</param>
    /// <param name="origin">元データ</param>
    public static void SetPaymentInfo(string productIdentifier, string transactionIdentifier, string base64enc, string origin, bool isBuyFirst)
    {

        string strUserKey = string.Empty;
        string strValue = string.Empty;

        MyDebug.Log("set payment info = " + productIdentifier + ", transactionIdentifier = " + transactionIdentifier);
        
        // Each of the four strings is encrypted separately under its own encrypted key. An empty
        // argument is also encrypted and written, so the key exists afterwards.
        strUserKey = csAssistFunc.EncriptString(kUSERKEY_PRODUCTID);
        strValue = csAssistFunc.EncriptString(productIdentifier);
        PlayerPrefs.SetString(strUserKey, strValue);

        strUserKey = csAssistFunc.EncriptString(kUSERKSY_TRANSACTION_ID);
        strValue = csAssistFunc.EncriptString(transactionIdentifier);
        PlayerPrefs.SetString(strUserKey, strValue);

        strUserKey = csAssistFunc.EncriptString(kUSERKEY_BASE64ENC);
        strValue = csAssistFunc.EncriptString(base64enc);
        PlayerPrefs.SetString(strUserKey, strValue);

        strUserKey = csAssistFunc.EncriptString(kUSERKEY_ORIGIN);
        strValue = csAssistFunc.EncriptString(origin);
        PlayerPrefs.SetString(strUserKey, strValue);

        strUserKey = csAssistFunc.EncriptString(kUSERKEY_ISFIRST);
        // The flag is written as a plain 1 or 0 with no encryption. IsBuyFirst reads it back.
        PlayerPrefs.SetInt(strUserKey, isBuyFirst ? 1 : 0);
    }

    /// <summary>
    /// アプリ内課金情報を削除する
    /// </summary>
    public static void RemovePaymentInto()
    {
        // The entries are overwritten, not deleted, so every key stays present. Because false is
        // written, IsBuyFirst reads false afterwards instead of its missing-key default of true.
        SetPaymentInfo(string.Empty, string.Empty, string.Empty, string.Empty, false);
    }

    /// <summary>
    /// 決済情報が残っているかを調べます
    /// </summary>
    /// <returns>情報が残っているか</returns>
    public static bool ProductInfoCheck()
    {
        // All four strings must be non-empty. Each property re-reads and decrypts PlayerPrefs on
        // every call, and the first-purchase flag is not part of this check.
        if(!string.IsNullOrEmpty(StrProductIdentifier) &&
            !string.IsNullOrEmpty(StrTransactionId) &&
            !string.IsNullOrEmpty(StrBase64Enc) &&
            !string.IsNullOrEmpty(StrOrigin))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// プロダクトID文字列を保存しているなら取得する
    /// </summary>
    public static string StrProductIdentifier
    {
        get
        {
            string strKey = csAssistFunc.EncriptString(kUSERKEY_PRODUCTID);
            if(PlayerPrefs.HasKey(strKey))
            {
                // The stored value is decrypted before it is returned. A missing key gives an
                // empty string without calling the decryptor.
                return csAssistFunc.DecriptString(PlayerPrefs.GetString(strKey));
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// トランザクションID文字列を保存しているなら取得する
    /// </summary>
    public static string StrTransactionId
    {
        get
        {
            string strKey = csAssistFunc.EncriptString(kUSERKSY_TRANSACTION_ID);
            if(PlayerPrefs.HasKey(strKey))
            {
                return csAssistFunc.DecriptString(PlayerPrefs.GetString(strKey));
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Base64Enc 文字列を保存しているなら取得する
    /// </summary>
    public static string StrBase64Enc
    {
        get
        {
            string strKey = csAssistFunc.EncriptString(kUSERKEY_BASE64ENC);
            if(PlayerPrefs.HasKey(strKey))
            {
                return csAssistFunc.DecriptString(PlayerPrefs.GetString(strKey));
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// Origin 文字列を保存しているなら取得する
    /// </summary>
    public static string StrOrigin
    {
        get
        {
            string strKey = csAssistFunc.EncriptString(kUSERKEY_ORIGIN);
            if(PlayerPrefs.HasKey(strKey))
            {
                return csAssistFunc.DecriptString(PlayerPrefs.GetString(strKey));
            }

            return string.Empty;
        }
    }

    /// <summary>
    /// 初めて購入するかどうか
    /// </summary>
    public static bool IsBuyFirst
    {
        get
        {
            string strKey = csAssistFunc.EncriptString(kUSERKEY_ISFIRST);
            if(PlayerPrefs.HasKey(strKey))
            {
                // Only a stored 1 counts as true. Any other int, such as the 0 written by
                // RemovePaymentInto, gives false.
                return PlayerPrefs.GetInt(strKey) == 1 ? true : false;
            }
            // With no stored flag, the purchase is treated as a first purchase until
            // SetPaymentInfo writes one.
            return true;
        }
    }
}
