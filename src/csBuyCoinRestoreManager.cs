/*
 * Queues restored purchase records and sends them to the server one at a time through csBuyCoin2.
 * addList either takes a ready PayInfo or builds one from the coin table entry for a payment id.
 * startRestoreSend sends the head of the list and shows its name in the loading message.
 * SuccessOrError removes that entry and moves on, while Fail only clears the in-flight slot, so
 * the same head entry is sent again. Once the list is empty it reports to endRestoreProc whether
 * any send succeeded, resets that flag and clears the loading message.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBuyCoinRestoreManager
{
    private List<csBuyCoin2.PayInfo> _list;

    /// <summary>
    /// Entry currently awaiting a server reply; while it is non-null, startRestoreSend returns
    /// without sending anything.
    /// </summary>
    private csBuyCoin2.PayInfo _sendingPayInfo;

    private csBuyCoin2 _buyCoin;

    /// <summary>
    /// Becomes true after any successful send in the current run and is cleared once the run ends.
    /// </summary>
    private bool _isHaveSuccessItem;


    public csBuyCoinRestoreManager(csBuyCoin2 buyCoin)
    {
        _list = new List<csBuyCoin2.PayInfo>();

        _buyCoin = buyCoin;
    }

	~csBuyCoinRestoreManager()
	{
		_list.Clear();
		_list = null;
		_buyCoin = null;
	}

    public void addList(csBuyCoin2.PayInfo info)
    {
        if (!ReferenceEquals(info, null))
        {
            _list.Add(info);
        }
    }

    /// <summary>
    /// Looks up coin_id, cnt and price by payment id; when the lookup returns null, nothing is
    /// queued.
    /// </summary>
    public void addList(string productIdentifier, string transactionIdentifier, string base64enc, string origin, bool isBuyFirst)
    {
        var dic = C.GM().StrMgr.Coin.getDicWithPaymentId(productIdentifier);
        if (dic != null)
        {
            var coinId = dic["coin_id"];
            var cnt = dic["cnt"];
            var price = dic["price"];
            csBuyCoin2.PayInfo info = new csBuyCoin2.PayInfo(origin, base64enc, transactionIdentifier, coinId, cnt, price, C.GM().GameInfo.MargetTypeStr, isBuyFirst);
            addList(info);
        }
    }

    public void startRestoreSend()
    {
        // Allows only one send in flight; a further call waits for SuccessOrError or Fail to clear
        // the slot.
        if (!ReferenceEquals(_sendingPayInfo, null))
        {
            return;
        }

        if (_list.Count == 0)
        {
            MyDebug.Log("OWARI");
            _buyCoin.endRestoreProc(_isHaveSuccessItem);

            _isHaveSuccessItem = false;

            //End-
            C.GM().DrawLoadingMessage(string.Empty);
        }
        else
        {
            // The entry stays in the list while it is sent, so Fail can resend it from index 0.
            _sendingPayInfo = _list[0];
            MyDebug.Log("START = " + _sendingPayInfo.PayItemId);

            var dic = C.GM().StrMgr.Coin.getDic(_sendingPayInfo.PayItemId);
            if(!ReferenceEquals(dic, null) &&
                dic.ContainsKey("name"))
            {
                C.GM().DrawLoadingMessage(csGameManager.GetString("CM000104").Replace("@d", dic["name"]));
            }

            _buyCoin.sendPaymentNonConsumable(_sendingPayInfo);
        }
    }


    public void SuccessOrError(bool isSuccess)
    {
        if(isSuccess)
        {
            _isHaveSuccessItem = true;
        }

        // Removes the finished entry before clearing the slot, so the next startRestoreSend takes
        // the following entry.
        _list.Remove(_sendingPayInfo);
        _sendingPayInfo = null;
        startRestoreSend();
    }

    public void Fail()
    {
        // The entry is left in the list, so the recursive call picks the same entry again at index
        // 0.
        _sendingPayInfo = null;
        startRestoreSend();
    }
}
