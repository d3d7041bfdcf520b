/*
 * Shows a thief stage's title and subtitle from data given to init before Start. Back returns to
 * the previous scene, while the start button only logs the stage id.
 */
using UnityEngine;

/// <summary>
/// ストーリー開始前画面 シーンクラス.
/// </summary>
public class csReadyStoryThiefPage : csFullSCComponentBase
{
    [SerializeField]
    private UILabel _labelStageTitle;
    [SerializeField]
    private UILabel _labelStageSubTitle;

    private csReadyStorySwapData.Thief _data;
    
    protected override void Start()
    {
        base.Start();
        _labelStageTitle.text = _data.StageTitle;
        _labelStageSubTitle.text = _data.StageSubTitle;
    }

    public void init(csReadyStorySwapData.Thief data)
    {
        _data = data;
    }

    public void OnMoveBack()
    {
        // 戻るボタン
        GM.MovePrevScene();
    }

    public void OnMoveStory()
    {
        // ストーリー開始ボタン
        UnityEngine.Debug.Log("MOVEMOVE = " + _data.StageId);
    }
}
