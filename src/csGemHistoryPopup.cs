/*
 * Shows the user's gem count and a list of past gem records. Start fills in the count from the
 * shared status info, hides the scroll panel and requests the records. receiveData builds one text
 * line per record, lays out the grid and scroll view, and then reveals the panel.
 */
using UnityEngine;


//! 보석 거래 내역 팝업
public class csGemHistoryPopup : csPopupComponentBase
{
    public delegate void GemHistoryPopupClose();
    public event GemHistoryPopupClose evGemHistoryPopupClose;

    [SerializeField] UILabel _labelGemCount;
    [SerializeField] UILabel _labelHistory;
    [SerializeField] UIScrollView _scrollView;
    [SerializeField] UIGrid _grid;

    public static csGemHistoryPopup showPopup()
    {
        GameObject item = getPopup();

        if (item != null)
        {
            csGemHistoryPopup obj = item.GetComponent<csGemHistoryPopup>();
        }

        return item.GetComponent<csGemHistoryPopup>();
    }

    //! 글로벌 popup 가져오기.
    static GameObject getPopup()
    {
        GameObject obj = GameObject.FindWithTag("MainRoot");

        string path = "Project/Thief/Prefabs/Common/GemHistoryPopup";

        return createInstance(obj, path, -300);
    }

	override protected void Start ()
    {
        base.Start();    

        _labelGemCount.text = GM.GameInfo.StatusInfo.Coin.ToString();
        // The scroll panel is raised above every active panel and made transparent, so the empty
        // list stays unseen until the reply fills it.
        _scrollView.panel.depth = getForegroundDepth() + 1;
        _scrollView.panel.alpha = 0;
        sendPaymentCoinRecord();
        
	}

    void OnDestroy()
    {
        evGemHistoryPopupClose = null;
    }

    private void sendPaymentCoinRecord()
    {
        // The request carries no parameters.
        string[] param = new string[] { };
        this.GM.NetMgr.SendPacket(param, csNetManager.Url_Type.PaymentCoinRecord, this.gameObject, receiveData);
    }
    
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {

        // An empty reply returns false and leaves the list hidden.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
        {
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(jso))
        {
            switch (type)
            {
                case csNetManager.Url_Type.PaymentCoinRecord:
                    {
                        string strContent = string.Empty;
                        string current_coin = jsoUtil.jsoStringRead(jso, "res_data", "current_user_coin");
                        string coin_record_cnt = jsoUtil.jsoStringRead(jso, "res_data", "coin_record_cnt"); //json에서 받은 총 기록 수
                        // The loop runs total_coin_record_cnt times, and each pass reads
                        // coin_record at index i.
                        int count = jsoUtil.jsoIntRead(jso, "res_data", "total_coin_record_cnt");

                        for (int i = 0; i < count; i++)
                        {
                            string coin = jsoUtil.jsoStringRead(jso, "res_data", "coin_record", i, "coin");
                            string registdate = jsoUtil.jsoStringRead(jso, "res_data", "coin_record", i, "registdate");
                            string deletedate = jsoUtil.jsoStringRead(jso, "res_data", "coin_record", i, "deletedate");
                            // @date is replaced before @d because @d is also the start of @date;
                            // the other order would leave "ate" after the coin value. The first
                            // ten characters, in YYYY-MM-DD form, become YYYY/MM/DD. A deletedate
                            // shorter than ten characters makes Substring throw.
                            string strDate = csGameManager.GetString("CM000030").Replace("@date", deletedate.Substring(0, 10).Replace("-", "/"));
                            strDate = strDate.Replace("@d", coin.ToString());
                            strContent += (strDate + "\n");
                        }

                        _labelHistory.text = strContent;
                        _grid.Reposition();
                        // Moving by zero and then restricting within bounds refits the scroll view
                        // to the new content before it is shown.
                        _scrollView.MoveRelative(new Vector3(0, 0));
                        _scrollView.RestrictWithinBounds(true);
                        // The panel is revealed only on a successful record reply; any other
                        // outcome leaves it hidden.
                        _scrollView.panel.alpha = 1;
                    }
                    break;
            }
        }

        return true;
    }
}
