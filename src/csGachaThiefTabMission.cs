/*
 * Mission tab with the same list and claim flow as the standalone mission page, but driven by Open
 * instead of Start and with no close event or stored count. Open clears the grid, disables
 * claim-all and requests the list. receiveData adds rows for daily or cleared missions, staggers
 * their entrance and enables claim-all only when a cleared mission exists. A successful reward
 * claim parses the updated user items and calls Open again, so each claim ends with a reload.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 胳摔搿み
/// </summary>
public class csGachaThiefTabMission : csGachaThiefTabBase
{
    #region SERIALIZE
    /// 位r
    [SerializeField]
    private UIScrollView _scrollView;
    /// グリッド
    [SerializeField]
    private UIGrid _grid;
    /// ボタン:までクリアしたい
    [SerializeField]
    private UIButton _buttonAllMissionClear;
    /// ボタン:までクリアしたい
    [SerializeField]
    private UISprite _spriteAllMissionClear;
    #endregion SERIALIZE

    #region UNITY_FUNCTION
    /// <summary>
    /// Places the list one depth above the tab panel, e.g. tab depth 5 gives 6. It reads
    /// Panel.depth once, so a later Init call that changes the depth does not move the list.
    /// </summary>
    private void Start()
    {
        // スクロールビューのデプスをタブのデプスより大きくする
        this._scrollView.panel.depth = this.Panel.depth + 1;
    }
	
	/// <summary>
    /// /みpH理
    /// </summary>
    public override void Open()
    {
        // リスト化を破壊
        csGachaThiefTabMissionItem[] items = this._grid.GetComponentsInChildren<csGachaThiefTabMissionItem>();
        foreach (csGachaThiefTabMissionItem item in items)
        {
            // Existing rows are destroyed so reopening the tab does not stack duplicates.
            UnityEngine.Object.Destroy(item.gameObject);
        }
        // 位置のリセット
        this._grid.Reposition();
        this._scrollView.ResetPosition();
        
        // ボタンの非活性化
        this._buttonAllMissionClear.isEnabled = false;
        // Claim-all stays gray and disabled until a list reply reports a cleared mission.
        this._spriteAllMissionClear.color = Color.gray;

		// ミッションリストAPIを送信
        this.sendGachaGetMissionList();
    }

    /// <param name="info">ミッションlogo</param>
    private csGachaThiefTabMissionItem AddItem(csGachaMissionInfo info)
    {
        csGachaThiefTabMissionItem item = csGachaThiefTabMissionItem.createInstanceFromPrefab(info);
        // The name is the sort key: the cell type name, then the sort number padded to four
        // digits. For example, sort 3 gives ...0003, which orders before ...0010.
        item.gameObject.name = "GachaThiefTabMissionItem" + info.CellTypeName() + info.Sort.ToString("0000");
		
        // Tapping a row's claim button claims only that mission, unless the close button is
        // animating.
        item.evMissionItemGetTicket += delegate(csGachaThiefTabMissionItem tappedItem) {
            // ボタンのアニメーション中かどうか
            if (csThiefCloseButton.IsAnimating == true)
            {
                return;
            }
            this.sendGachaMissionClearList(tappedItem.MissionInfo.MissionId);
        };

        this._grid.AddChild(item.transform);
        
        return item;
    }
    #endregion UNITY_FUNCTION

    #region EVENT_FUNCTION
    /// <summary>
	/// までクリアしたいタップ
    /// </summary>
    public void OnAllMissionClear()
    {
        // ボタンのアニメーション中かどうか
        if (csThiefCloseButton.IsAnimating == true)
        {
            return;
        }

        List<string> missionIdList = new List<string>();
        csGachaThiefTabMissionItem[] items = this._grid.GetComponentsInChildren<csGachaThiefTabMissionItem>();
        foreach (csGachaThiefTabMissionItem item in items)
        {
            // Collects only missions that are cleared and not yet received.
            if(item.MissionInfo.ClearStatus == true && item.MissionInfo.IsReceived == false)
            {
                missionIdList.Add(item.MissionInfo.MissionId);
            }
        }
        this.sendGachaMissionClearList(missionIdList);
    }
    #endregion EVENT_FUNCTION

    #region API_FUNCTION
    /// <summary>
    /// ミッションリストza
    /// </summary>
    private void sendGachaGetMissionList()
    {
        string[] paramArray = new string[]{};

        C.GM().NetMgr.SendPacket(
            paramArray,
            csNetManager.Url_Type.GachaGetMissionList,
            this.gameObject,
            this.receiveData);
    }

    /// <summary>
    /// 任务
    /// </summary>
    /// <param name="missionId">任务ID</param>
    private void sendGachaMissionClearList(string missionId)
    {
        // Keys and values alternate in the parameter array.
        string[] paramArray = new string[]{
            "mission_id", missionId,
        };

        C.GM().NetMgr.SendPacket(
            paramArray,
            csNetManager.Url_Type.GachaAddMisionReward,
            this.gameObject,
            this.receiveData);
    }

    /// <summary>
    /// 任务
    /// </summary>
    /// <param name="missionIdList">任务ID抑</param>
    private void sendGachaMissionClearList(List<string> missionIdList)
    {
        // Joins the ids with colons, e.g. ["m1","m2"] becomes m1:m2, with no separator after the
        // last id. An empty list gives an empty string, which is still sent.
        string missionIds = string.Empty;
        for (int ii = 0; ii < missionIdList.Count; ii++)
        {
            string missionId = missionIdList[ii];
            missionIds += missionId;
            if(ii+1 < missionIdList.Count)
            {
                missionIds += ":";
            }
        }

        this.sendGachaMissionClearList(missionIds);
    }

    /// <summary>
    /// API部みzzI:受信イベント
    /// </summary>
    /// <param name="type"></param>
    /// <param name="jsonStr"></param>
    /// <returns></returns>
    private bool receiveData(csNetManager.Url_Type type, string jsonStr)
    {
        // Returns false only for a missing or empty body; when the result check fails, the method
        // still returns true.
        if ((jsonStr == null) || jsonStr.Equals(string.Empty))
        {
            // フォールスを返して、通信エラーの示H
            return false;
        }

        JSONObject jso = new JSONObject(jsonStr);

        //===================================================================
        // Result Check
        //===================================================================
        if (jsoUtil.jsoResultCheck(jso) == true)
        {
            switch (type)
            {
                case csNetManager.Url_Type.GachaGetMissionList:
                    // Counted for each reply and not kept, unlike the mission page's
                    // GachaMissionCnt; it only decides whether claim-all is enabled.
                    int missionCount = 0;

                    // データ数を取得する
                    int mission_list_cnt = jsoUtil.jsoIntRead(jso, "res_data", "mission_list_cnt");
                    List<csGachaThiefTabMissionItem> items = new List<csGachaThiefTabMissionItem>();

                    for (int ii = 0; ii < mission_list_cnt; ii++)
                    {
                        string mission_id = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "mission_id");
                        string title = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "title");
                        string content = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "content");
                        string status = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "status");
                        string mission_type = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "mission_type");
                        string mission_detail = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "mission_detail");
                        string reward_cnt = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "reward_cnt");
                        string sort = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "sort");
                        string clear_status = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "clear_status");
                        string is_received = jsoUtil.jsoStringRead(jso, "res_data", "mission_list", ii, "is_received");
                        csGachaMissionInfo info = new csGachaMissionInfo(
                            mission_id, title, content, status, mission_type, mission_detail, reward_cnt, sort, clear_status, is_received);

                        // Counted before the display filter, so a Clear row counts even if it is
                        // not shown.
                        if(info.CellType == csGachaMissionInfo.CellTypes.Clear)
                        {
                            ++missionCount;
                        }

                        // デイリーミッションまたは、達成したミッションを追加
                        if(info.Status == csGachaMissionInfo.StatusTypes.R || 
                            info.Status == csGachaMissionInfo.StatusTypes.C && info.ClearStatus == true)
                        {
                            // Since && binds tighter than ||, R rows are always shown and C rows
                            // only when cleared.
                            csGachaThiefTabMissionItem item = this.AddItem(info);
                            items.Add(item);
                        }
                    }
                    // 名前順にソート
                    items.Sort(delegate(csGachaThiefTabMissionItem x, csGachaThiefTabMissionItem y) {
                        // Orders rows by name, so entrance delays follow the cell type and then
                        // the sort number.
                        return string.Compare(x.gameObject.name, y.gameObject.name);
                    });


	                // 表示の遅延を少しずつずらす
                    for(int ii=0; ii<items.Count; ii++)
                    {
                        // 0.1 s per row, capped at 0.6 s, so index 6 and every later row wait 0.6
                        // s.
                        float delay = Mathf.Clamp(ii * 0.1f, 0f, 0.6f);
                        items[ii].MoveInDelay = delay;
                    }
                    
                    // 達成ミッションがある場合のみアクティブにする
                    if (0 < missionCount)
                    {
                        this._buttonAllMissionClear.isEnabled = true;
                        this._spriteAllMissionClear.color = Color.white;
                    }
                	
                    // ミッションを解除したり追加したりする場合、位置を変える
                    this._grid.Reposition();
                    this._scrollView.ResetPosition();
                    break;

                case csNetManager.Url_Type.GachaAddMisionReward:
                    // ユーザー情報を解析する。
                    csGameManager.jsoParsingUserItem(jso);
                    // Reopening reloads the list from the server, so claimed rows and the
                    // claim-all state reflect the new data.
                    this.Open();
                    break;
            }
        }

        return true;
    }
    #endregion API_FUNCTION
}
