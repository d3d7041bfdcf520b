using System.Collections;
using UnityEngine;

/// <summary>
/// ミッション一覧の一行
/// </summary>
public class csGachaThiefTabMissionItem : MonoBehaviour
{
    public delegate void MissionItemGetTicket(csGachaThiefTabMissionItem item);

    #region SERIALIZE
    /// タイトル
    [SerializeField]
    private UILabel _labelTitle;
    /// 内容
    [SerializeField]
    private UILabel _labelContent;
    /// 報酬件数
    [SerializeField]
    private UILabel _labelRewardCnt;
    /// ボタン:受け取る
    [SerializeField]
    private UIButton _buttonGetTicket;
    /// 受け取り済み
    [SerializeField]
    private GameObject _objReceived;
    #endregion SERIALIZE

    #region PRIVATE_VARIABLE
    /// The row slides in from this far right while it fades in.
    private const float kMOVE_IN_X = 100f;
    private const float kMOVE_IN_TIME = 0.2f;

    private csGachaMissionInfo _missionInfo;
    private float _moveInDelay;
    #endregion PRIVATE_VARIABLE

    public event MissionItemGetTicket evMissionItemGetTicket;

    #region PROPERTY
    public csGachaMissionInfo MissionInfo
    {
        get { return this._missionInfo; }
    }

    /// <summary>
    /// Seconds before the row starts to move in; must be set before Start.
    /// </summary>
    public float MoveInDelay
    {
        set { this._moveInDelay = value; }
    }
    #endregion PROPERTY

    /// <summary>
    /// 作成
    /// </summary>
    public static csGachaThiefTabMissionItem createInstanceFromPrefab(csGachaMissionInfo info)
    {
        csGachaThiefTabMissionItem item = csAssistFunc.LoadTargetProjectPrefab<csGachaThiefTabMissionItem>(
            C.MAINROOT(), "GachaMainPage", "GachaThiefTabMissionItem");
        item.setData(info);
        return item;
    }

    #region UNITY_FUNCTION
    /// <summary>
    /// Hidden until its delay has passed, then faded in while it slides to the place the grid
    /// gave it.
    /// </summary>
    private IEnumerator Start()
    {
        UIWidget widget = this.gameObject.GetComponent<UIWidget>();
        if (widget != null)
        {
            widget.alpha = 0f;
        }
        yield return new WaitForSeconds(this._moveInDelay);

        Vector3 pos = this.transform.localPosition;
        float time = 0f;
        while (time < kMOVE_IN_TIME)
        {
            time += Time.deltaTime;
            float rate = Mathf.Clamp01(time / kMOVE_IN_TIME);
            this.transform.localPosition = new Vector3(pos.x + kMOVE_IN_X * (1f - rate), pos.y, pos.z);
            if (widget != null)
            {
                widget.alpha = rate;
            }
            yield return null;
        }
    }
    #endregion UNITY_FUNCTION

    #region EVENT_FUNCTION
    /// <summary>
    /// 受け取るタップ
    /// </summary>
    public void OnGetTicket()
    {
        if (this.evMissionItemGetTicket != null)
        {
            this.evMissionItemGetTicket(this);
        }
    }
    #endregion EVENT_FUNCTION

    /// <summary>
    /// Only a cleared mission whose reward is not yet taken can be claimed.
    /// </summary>
    private void setData(csGachaMissionInfo info)
    {
        this._missionInfo = info;
        this._labelTitle.text = info.Title;
        this._labelContent.text = info.Content;
        this._labelRewardCnt.text = info.RewardCnt;

        bool canGet = info.ClearStatus && !info.IsReceived;
        this._buttonGetTicket.isEnabled = canGet;
        this._objReceived.SetActive(info.IsReceived);
    }
}
