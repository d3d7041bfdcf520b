/*
 * Fetches notices from the server and shows them one after another as OK popups, then raises
 * evFinishedNotice. StartNotice sends the request, and receiveData parses the list into Reset,
 * which restarts at index 0. If a login bonus is pending, its popup is shown first, with Next
 * chained to its completion; otherwise Next runs at once. OK on a popup advances to the next
 * notice, back finishes immediately, and running past the end finishes too.
 */
using UnityEngine;
using System.Collections.Generic;

public class csNoticeController : MonoBehaviour
{
    /// <summary>
    /// Index of the next notice Show will display.
    /// </summary>
    private int _currentIdx = 0;

    private List<csNoticeInfo> _noticeList = new List<csNoticeInfo>();

    public delegate void FinishedNotice();
    public event FinishedNotice evFinishedNotice = null;
	
	/// <summary>
	/// Keeps the given list reference rather than a copy.
	/// </summary>
	public void Reset(List<csNoticeInfo> noticeList){
		_currentIdx = 0;
		_noticeList = noticeList;
    }
	
	void Start () {
		_currentIdx = 0;
	}

    void OnDestory()
    {
        evFinishedNotice = null;
    }
	
	public void StartNotice()
	{
        sendGetNotice();
	}
	
    void Next()
    {
        // Show returns false once every notice has been displayed.
        if(!Show())
        {
            Finish();
        }
    }

    public bool Show()
    {
        if (_currentIdx < _noticeList.Count)
        {
            csPopup.showFitPopupOK(string.Empty, _noticeList[_currentIdx].Title , _noticeList[_currentIdx].Content , new csPopup.PopupActionOk(this.OnNext), new csPopup.PopupActionBack(this.OnCancel),null);
            // Advances after showing, so the popup's OnNext displays the following notice.
            _currentIdx++;
            
            return true;
        }

        return false;
    }

    void Finish()
    {
        if(evFinishedNotice != null)
        {
            evFinishedNotice();
        }
    }
	
    void OnNext(string key)
    {
        Next();
    }
	
    void OnCancel(string key)
    {
        Finish();
    }

    void sendGetNotice()
    {
        string[] param = new string []{
        };

        C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.NoticeGetNotice, gameObject, receiveData);
    }

    bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // An empty reply returns false without parsing.
        if (jsonStr == null || jsonStr.Equals(string.Empty))
            return false;

        JSONObject json = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(json))
        {
            switch (type)
            {

                case csNetManager.Url_Type.NoticeGetNotice:
                    {
                        List<csNoticeInfo> list = new List<csNoticeInfo>();

                        // Reads the count field, then each entry by index; the count is trusted,
                        // not the array length.
                        int num = jsoUtil.jsoIntRead(json, "res_data", "notice_list_cnt");
                        for (int i = 0; i < num; i++)
                        {
                            var nidx = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "n_idx");
                            var noticeType = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "notice_type");
                            var title = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "title");
                            var content = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "content");
                            var itemId = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "item_id");
                            var isReceived = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "is_received");
                            var registDate = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "registdate");
                            var noticeInfo = new csNoticeInfo(nidx, noticeType, title, content, itemId, isReceived, registDate);
                            list.Add(noticeInfo);
                        }

                        Reset(list);

                        if (C.GM().GameInfo.LoginbonusInfo.IsLoginBonus)
                        {
                            csLoginBonusPopup csLoginBonusPopup = csLoginBonusPopup.showPopup(string.Empty);
                            // Notices start only after the bonus popup reports completion.
                            csLoginBonusPopup.evLoginBonusComplete += Next;

                            // Marks the bonus as handled.
                            C.GM().GameInfo.LoginbonusInfo.completeLoginBonus();
                        }
                        else
                        {
                            Next();
                        }
                    }
                    break;
            }
        }

        return true;
    }
}
