/*
 * Full-screen notice list. The prefab is placed above the foreground depth, and Start hides the
 * "none" label and requests the list. Each entry becomes a grid row with a staggered move-in; the
 * "none" label shows only when no entries arrive. A row with an unclaimed item asks yes/no and, on
 * yes, sends a claim request; other rows show a plain OK popup. After a claim result, all rows are
 * destroyed and the list is requested again; on success this waits until the message popup is
 * closed.
 */
using UnityEngine;
using System.Collections.Generic;

public class csNoticeList : csFullSCComponentBase
{
    [SerializeField] UIGrid _grid;
    [SerializeField] UIScrollView _scroll;

    [SerializeField] UILabel _labelNone;

    public static csNoticeList createInstanceFromPrefab()
    {
        csNoticeList obj = csAssistFunc.LoadTargetProjectPrefab<csNoticeList>(C.MAINROOT(), "Common", "NoticeList");

        // Set one above the foreground depth, so the list draws over existing UI.
        obj.gameObject.GetComponent<UIPanel>().depth = (csAssistFunc.getForegroundDepth() + 1);

        return obj;
    }
	
    protected override void Start()
    {
        base.Start();

        _labelNone.alpha = 0;
        // The scroll view's own panel needs the same raised depth, or its contents would draw
        // underneath.
        _scroll.panel.depth = (csAssistFunc.getForegroundDepth() + 1);

        sendNoticeList();
    }
	
    public void OnClose()
    {
        csMoveSceneAnimation.FadeOutAlpha(
            delegate(csMoveSceneAnimation anim) {
                // Runs after the fade-out finishes; then it fades back in and removes the
                // animation object.
                OnBack();
                
                csMoveSceneAnimation.FadeInAlpha(null);
                if(anim != null){
                    anim.Remove ();
                }
            }
        );
    }

    private csNoticeListItem addItem(csNoticeInfo data){
        csNoticeListItem item = csNoticeListItem.createInstanceFromPrefab();
        item.evTouchItem += new csNoticeListItem.TouchItem(evTouchResourceItem);
        item.Init(data);
        // Names the row after its registration date.
        item.gameObject.name = "NoticeListItem " + data.RegistDate;
        _grid.AddChild(item.transform);

        return item;
    }

	
    void evTouchResourceItem(csNoticeInfo data)
    {
        // Ignores touches while the close button is animating.
        if (csThiefCloseButton.IsAnimating)
        {
            return;
        }

        // Same condition as the row's "new" badge: an item id is present and not yet received.
        if (!string.IsNullOrEmpty(data.ItemId) && !data.IsReceived)
        {
            csPopup.showFitPopupYESNO(string.Empty , data.Title , data.Content , new csPopup.PopupActionYes((string key) => {
                sendSetNoticeReceiveItem(data.NIdx);
            }) , new csPopup.PopupActionNo((string key) => {
                //NOP
            }) ,null, null);
        }
        else
        {
            csPopup.showPopupOK( string.Empty , data.Title , data.Content , new csPopup.PopupActionOk((string a) => {
               
            }),null);
		}
    
    }

    void sendNoticeList()
    {
        string[] param = new string[]{
        };

        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.NoticeGetNoticeList, gameObject, receiveData);
    }

    void sendSetNoticeReceiveItem(string nIdx)
    {
        // Key-value pairs: the notice index is sent under "n_idx".
        string[] param = new string[]{
			"n_idx",nIdx
        };

        GM.NetMgr.SendPacket(param, csNetManager.Url_Type.NoticeSetNoticeReceiveItem, gameObject, receiveData);
    }
	
    bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        if (jsonStr == null || jsonStr.Equals(string.Empty))
            return false;

        JSONObject json = new JSONObject(jsonStr);

        if (jsoUtil.jsoResultCheck(json))
        {
            switch (type)
            {
                case csNetManager.Url_Type.NoticeGetNoticeList:
                    {
                        // Stays 1 when the count is 0, which shows the "none" label.
                        float alpha = 1.0f;

                        int num = jsoUtil.jsoIntRead(json, "res_data", "notice_list_cnt");
                        for (int i = 0; i < num; ++i)
                        {
                            var nidx = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "n_idx");
                            var noticeType = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "notice_type");
                            var title = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "title");
                            var content = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "content");
                            var itemId = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "item_id");
                            var isReceived = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "is_received");
                            var registDate = jsoUtil.jsoStringRead(json, "res_data", "notice_list", i, "registdate");
                            var noticeInfo = new csNoticeInfo(nidx, noticeType, title, content, itemId, isReceived, registDate);
                            var item = addItem(noticeInfo);
                            // 0.1 s per row, capped at 1 s: row 3 waits 0.3 s, and rows 10 and
                            // later wait 1 s.
                            item.MoveInDelay = Mathf.Clamp01(i * 0.1f);
                            item.PlayMoveIn();
                            alpha = 0.0f;
                        }
                        _labelNone.alpha = alpha;
                        // Lays out the newly added rows, then resets the scroll to the start.
                        _grid.Reposition();
                        _scroll.ResetPosition();
                    }
                    break;
                case csNetManager.Url_Type.NoticeSetNoticeReceiveItem:
                    {
                        string resMessageStr = jsoUtil.jsoStringRead(json, "res_data", "res_message");
                        csPopup.showPopupOK( string.Empty , string.Empty , resMessageStr, new csPopup.PopupActionOk((string a) => {
							// Clears existing rows before re-requesting, so the refreshed list is
							// not appended to the old one.
							foreach(csNoticeListItem childitem in _grid.GetComponentsInChildren<csNoticeListItem>())
							{
								Destroy(childitem.gameObject);
							}
                            sendNoticeList();
                        }),null);
                    }
                    break;
            }
        }
        else
        {
            // On a failed result only a claim is handled: the rows are rebuilt to show the
            // server's current state.
            switch (type)
            {
                case csNetManager.Url_Type.NoticeSetNoticeReceiveItem:
					foreach(csNoticeListItem childitem in _grid.GetComponentsInChildren<csNoticeListItem>())
					{
						Destroy(childitem.gameObject);
					}
                    sendNoticeList();
                    break;
            }
        }

        return true;
    }
}
