/*
 * Lists the scenes of one stage from the server and starts the chosen one. Start sends the request
 * for the stage set through initData, or closes the page right away when none was set. receiveData
 * turns each returned entry into a MoneySceneData and adds a list item to the grid. Touching an
 * item builds ready-story swap data from that scene and moves to the story-ready scene.
 */
using UnityEngine;

public class csStoryMapMoneySceneListPage : csFullSCComponentBase {
    [SerializeField]
    private UIScrollView _scrollView;

    [SerializeField]
    private UIGrid _grid;

    private MoneyStageData _stageData;

    /// <summary>
    /// initData has to be called before Start runs; otherwise the page closes without sending any
    /// request.
    /// </summary>
    protected override void Start() {
        base.Start();

        if(null != _stageData) {
            // jso
            sendGetSceneList(_stageData.StageID);
        } else {
            OnClose();
        }
    }

    public void initData(MoneyStageData data) {
        _stageData = data;
    }

    /// <summary>
    /// Draws a back button on every GUI pass that closes the page through the same path as OnClose.
    /// </summary>
    private void OnGUI() {
        if(GUI.Button(new Rect(0, 0, 200, 100), "BACK!!!")) {
            OnClose();
        }
    }

    /// <summary>
    /// The item is loaded under the main root and then handed to the grid with AddChild, which
    /// places it in the grid.
    /// </summary>
    private void addItem(MoneySceneData data) {
        var item = csAssistFunc.LoadTargetProjectPrefab<csStoryMapMoneySceneListItem>(C.MAINROOT(), "StoryMap", "MoneyStorySceneListItem");
        item.initData(data);
        item.evTouchItem += this.evTouchItem;

        _grid.AddChild(item.transform);
    }

    private void OnClose() {
        base.OnBack();
    }

    /// <summary>
    /// Copies the scene's id, HP cost, titles and thumbnail fields into the swap data that the
    /// ready-story scene receives.
    /// </summary>
    private void evTouchItem(MoneySceneData data) {
        csReadyStorySwapData sd = new csReadyStorySwapData(csGameManager.SceneState.STORY_MAP, 0, 1);
        sd.MoneyData.setData(data.sceMasterId, data.NeedHp, data.StageTitle, data.StageSubTitle, data.SubTitle, data.Thumbnail, data.ThumbnailUrl, data.ThumbnailVer);
        GM.MoveScene(csGameManager.SceneState.READY_STORY, sd);
    }

    #region jso

    private void sendGetSceneList(string stageId) {
        string[] param = new string[] {
            "sce_stage_id", stageId,
        };

        C.GM().NetMgr.SendPacket(param, csNetManager.Url_Type.STGetSceneList, this.gameObject, this.receiveData);
    }

    /// <summary>
    /// Returns false only for a null or empty body. Otherwise it returns true, whether or not the
    /// result check passed.
    /// </summary>
    public bool receiveData(csNetManager.Url_Type type, string jsonStr) {
        if(jsonStr == null || jsonStr.Equals(string.Empty)) { return false; }

        JSONObject jsonObj = new JSONObject(jsonStr);

        if(jsoUtil.jsoResultCheck(jsonObj)) {
            switch(type) {
            case csNetManager.Url_Type.STGetSceneList:
                string listTarget = "chapterlist";
                int sui_heart_total_cnt = jsoUtil.jsoIntRead(jsonObj, "res_data", "chapterlist_cnt");

                // The loop runs once per entry given by the reported count and adds one list item
                // for each. A count of zero adds nothing, but the scroll view is still reset.
                for(int i = 0; i < sui_heart_total_cnt; i++) {
                    string sce_master_id = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "sce_master_id");
                    string stage_title = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "stage_title");
                    string stage_sub_title = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "stage_sub_title");
                    string scene_title = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "scene_title");
                    string scene_sub_title = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "scene_sub_title");
                    string scene_ed_flag = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "scene_ed_flag");
                    string stage_ed_flag = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "stage_ed_flag");
                    string route_ed_flag = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "route_ed_flag");
                    string ed_type = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "ed_type");
                    string clear_flag = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "clear_flag");
                    string next_sce_master_id = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "next_sce_master_id");
                    string thumbnail = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "thumbnail");
                    int consumed_hp = jsoUtil.jsoIntRead(jsonObj, "res_data", listTarget, i, "consumed_hp");
                    string view = jsoUtil.jsoStringRead(jsonObj, "res_data", "scene_list", i, "view");

                    string thumbnailUrl = jsoUtil.jsoStringRead(jsonObj, "res_data", listTarget, i, "thumbnail_url");
                    int thumbnailVer = jsoUtil.jsoIntRead(jsonObj, "res_data", listTarget, i, "thumbnail_version");

                    var data = new MoneySceneData(sce_master_id, stage_title, stage_sub_title, scene_title, scene_sub_title, scene_ed_flag, stage_ed_flag, route_ed_flag, ed_type, clear_flag, next_sce_master_id, thumbnail, consumed_hp, view, thumbnailUrl, thumbnailVer);

                    addItem(data);
                }

                // Resetting after all items are added fits the scroll position to the finished
                // list.
                _scrollView.ResetPosition();
                break;
            }
        }
        return true;
    }
    #endregion // jso
}
