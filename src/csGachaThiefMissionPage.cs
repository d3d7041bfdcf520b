/*
 * Shows the gacha mission list as a scrollable grid and lets the player claim rewards for one
 * cleared mission or for all of them at once. Start calls UpdateView, which clears the grid,
 * disables claim-all and requests the list. receiveData then builds one row for each daily or
 * cleared mission, counts cleared ones into GachaMissionCnt, staggers their entrance and enables
 * claim-all when that count is positive. A reward claim reply parses the updated user items and
 * calls UpdateView again, so each claim ends with a fresh list. Closing raises evMissionClose
 * inside a fade so the opener can read GachaMissionCnt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class csGachaThiefMissionPage : csFullSCComponentBase
{
    /// <summary>
    /// Receives the closing page itself, so a listener can read its GachaMissionCnt.
    /// </summary>
    public delegate void OnMissionClose(csGachaThiefMissionPage missionPage);

    #region SERIALIZE
    /// パネル
    [SerializeField]
    private UIPanel _panel;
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

    #region EVENT
    /// <summary>
	/// くのページが具
    /// </summary>
    public event OnMissionClose evMissionClose;
    #endregion EVENT

    #region PROPERTY
    /// データ
    public int GachaMissionCnt
    {
        // Number of rows whose CellType is Clear in the last list reply. It is reset to 0 at the
        // start of each reply, so repeated loads do not add up.
        get;
        set;
    }
    #endregion PROPERTY

    #region UNITY_FUNCTION
    /// <summary>
    /// 作m (soタンq、)
    /// </summary>
    /// <returns></returns>
    public static csGachaThiefMissionPage createInstanceFromPrefab()
    {
        csGachaThiefMissionPage page = csAssistFunc.LoadTargetProjectPrefab<csGachaThiefMissionPage>(
            C.MAINROOT(), "GachaMainPage", "ThiefMissionPage");

        // Both panels are pushed above the current foreground depth, e.g. a foreground depth of 20
        // gives the page 21 and its scroll list 22. The list draws over the page, and both draw
        // over what was shown before.
        int fgDepth = csAssistFunc.getForegroundDepth();
        page._panel.depth = ++fgDepth;
        page._scrollView.panel.depth = ++fgDepth;
        return page;
    }

    protected override void Start()
    {
        base.Start();
        this.UpdateView();
    }

    protected void OnDestroy()
    {
        // Dropping listeners on destroy releases the closures registered by the opener.
        this.evMissionClose = null;
    }
	
	/// <summary>
    /// 描画夹属
    /// </summary>
    private void UpdateView()
    {
        // リスト化を破壊
        csGachaThiefTabMissionItem[] items = this._grid.GetComponentsInChildren<csGachaThiefTabMissionItem>();
        foreach (csGachaThiefTabMissionItem item in items)
        {
            // Old rows are destroyed before a new request so a reload does not stack duplicate
            // rows; the grid and scroll view are then reset to the top.
            UnityEngine.Object.Destroy(item.gameObject);
        }
        // 位置のリセット
        this._grid.Reposition();
        this._scrollView.ResetPosition();
        
        // ボタンの非活性化
        this._buttonAllMissionClear.isEnabled = false;
        // Claim-all stays disabled until a list reply reports at least one cleared mission.
        _spriteAllMissionClear.color = Color.gray;

		// ミッションリストAPIを送信
        this.sendGachaGetMissionList();
    }

    /// <param name="info">ミッションlogo</param>
    private csGachaThiefTabMissionItem AddItem(csGachaMissionInfo info)
    {
        csGachaThiefTabMissionItem item = csGachaThiefTabMissionItem.createInstanceFromPrefab(info);
        // The name serves as the sort key: the cell type name followed by the sort number padded
        // to four digits. For example, sort 7 gives ...0007 and sort 12 gives ...0012, so 7 orders
        // before 12 within the same cell type.
        item.gameObject.name = "GachaThiefTabMissionItem" + info.CellTypeName() + info.Sort.ToString("0000");
		
        // Each row's claim button sends a single-mission reward request with that row's mission
        // id.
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
	/// ミッション・リストを閉じる
    /// </summary>
    public void OnClose()
    {
        // ボタンのアニメーション中かどうか
        if (csThiefCloseButton.IsAnimating == true)
        {
            return;
        }

        // シーンのフェードアウト
        csMoveSceneAnimation.MoveSceneAnimationEnd animationEnd = delegate(csMoveSceneAnimation anim) {
            // 閉じたことを通知
            if(this.evMissionClose != null)
            {
                // Listeners run before OnBack, so they can still read GachaMissionCnt from this
                // page.
                this.evMissionClose.Invoke(this);
            }
            this.OnBack();

            // シーンのフェードイン
            csMoveSceneAnimation.FadeInAlpha(null);
            if (anim != null)
            {
                anim.Remove();
            }
        };
        csMoveSceneAnimation.FadeOutAlpha(animationEnd);
    }
	
	/// <summary>
	/// を取得する
    /// </summary>
    public void OnReceiveAll()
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
            // Collects only missions that are cleared and not yet received; rows shown for other
            // reasons are skipped.
            if(item.MissionInfo.ClearStatus == true && item.MissionInfo.IsReceived == false)
            {
                missionIdList.Add(item.MissionInfo.MissionId);
            }
        }
        // Sent as one request; when no row qualifies, the joined id string is empty.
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
        // The parameter array alternates key and value.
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
        // Ids are joined with colons into one mission_id value, e.g. ["a","b","c"] becomes a:b:c,
        // with no separator after the last id. The result is sent through the single-id overload.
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
        // A missing or empty body returns false to signal a communication error. Every other body
        // returns true, including ones that jsoResultCheck rejects.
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
                    this.GachaMissionCnt = 0;

                    // データ数を取得する
                    int mission_list_cnt = jsoUtil.jsoIntRead(jso, "res_data", "mission_list_cnt");
                    List<csGachaThiefTabMissionItem> items = new List<csGachaThiefTabMissionItem>();

                    // Each index reads ten fields from res_data.mission_list[ii] as strings and
                    // leaves their conversion to csGachaMissionInfo.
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

                        // The cleared count is taken before the display filter, so it covers every
                        // Clear row in the reply, whether shown or not.
                        if(info.CellType == csGachaMissionInfo.CellTypes.Clear)
                        {
                            ++this.GachaMissionCnt;
                        }

                        // デイリーミッションまたは、達成したミッションを追加
                        if(info.Status == csGachaMissionInfo.StatusTypes.R || 
                            info.Status == csGachaMissionInfo.StatusTypes.C && info.ClearStatus == true)
                        {
                            // Because && binds tighter than ||, a row is added when its status is
                            // R, or when its status is C and it is cleared.
                            csGachaThiefTabMissionItem item = this.AddItem(info);
                            items.Add(item);
                        }
                    }
                    // 名前順にソート
                    items.Sort(delegate(csGachaThiefTabMissionItem x, csGachaThiefTabMissionItem y) {
                        // Sorting orders only this list, which decides the entrance delay each row
                        // gets below.
                        return string.Compare(x.gameObject.name, y.gameObject.name);
                    });


	                // 表示の遅延を少しずつずらす
                    for(int ii=0; ii<items.Count; ii++)
                    {
                        // The delay grows by 0.1 s per row and stops at 0.6 s: index 0 to 6 get 0
                        // to 0.6 s, and index 7 and later all get 0.6 s.
                        float delay = Mathf.Clamp(ii * 0.1f, 0f, 0.6f);
                        items[ii].MoveInDelay = delay;
                    }
                    
                    // 達成ミッションがある場合のみアクティブにする
                    if (0 < this.GachaMissionCnt)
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
                    // Refreshing after a claim reloads the list, so claimed rows and the cleared
                    // count come from the server rather than being edited locally.
                    this.UpdateView();
                    break;
            }
        }

        return true;
    }
    #endregion API_FUNCTION
}
