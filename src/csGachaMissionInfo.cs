/*
 * Describes one mission row, built entirely from strings in the constructor. Status and mission
 * type are matched against exact names, the sort value is converted to an int, and the two "Y"
 * flags become booleans. The constructor then sets the cell type from those flags, which
 * CellTypeName maps to a resource name.
 */
using System;


/// <summary>
/// クエスト情報クラス。
/// </summary>
public class csGachaMissionInfo
{
    public enum StatusTypes
    {
        R,
        Z,
        C,
    }

    public enum GachaMissionType
    {
        SeasonSScompleted,
        FriendInvited,
        SeasonRead,
        TutorialCompleted,
        SSRead,
        DoubtPerfect,
        LoginContinue,
        LoginTotal,
        SNSShare,
        None
    }

    public enum CellTypes
    {
        NotClear,
        Clear,
        Received
    }
    
    // Gacha_Mission_id.
    private string _missionId;
    /// <summary>
    /// ミッションID.
    /// </summary>
    public string MissionId
    {
        get { return _missionId; }
    }


    private string _title;
    /// <summary>
    /// タイトル。
    /// </summary>
    public string Title
    {
        get { return _title; }
    }

    private string _content;
    /// <summary>
    /// 内容。
    /// </summary>
    public string Content
    {
        get { return _content; }
    }

    /// <summary>
    /// Stays Z when the status string matches none of "R", "Z" or "C".
    /// </summary>
    private StatusTypes _status = StatusTypes.Z;
    /// <summary>
    /// ステータス。
    /// </summary>
    public StatusTypes Status
    {
        get { return _status; }
    }

    /// <summary>
    /// Stays None when the mission type string matches no listed name.
    /// </summary>
    private GachaMissionType _missionType = GachaMissionType.None;
    /// <summary>
    /// ミッションタイプ。
    /// </summary>
    public GachaMissionType MissionType
    {
        get { return _missionType; }
    }

    private string _missionDetail;
    /// <summary>
    /// ミッション詳細。
    /// </summary>
    public string MissionDetail
    {
        get { return _missionDetail; }
    }

    private string _rewardCnt;
    /// <summary>
    /// 報酬件数。
    /// </summary>
    public string RewardCnt
    {
        get { return _rewardCnt; }
    }

    private int _sort;
    /// <summary>
    /// ソート順。
    /// </summary>
    public int Sort
    {
        get { return _sort; }
    }

    private bool _clearStatus;
    /// <summary>
    /// クリアステータス。
    /// </summary>
    public bool ClearStatus
    {
        get { return _clearStatus; }
    }

    private bool _isReceived;
    /// <summary>
    /// 既に報酬受け取り済みか？.
    /// </summary>
    public bool IsReceived
    {
        get { return _isReceived; }
    }

    private CellTypes _cellType;
    /// <summary>
    /// ステージナンバーセル種別.
    /// </summary>
    public CellTypes CellType
    {
        get { return _cellType; }
    }
    
    /// <summary>
    /// ステージナンバーセルリソース名を返す.
    /// </summary>
    public string CellTypeName()
    {
        // ステージナンバーセル種別.
        switch(_cellType)
        {
            // Clear maps to "Cell00", while NotClear and Received both map to "Cell01".
            case CellTypes.NotClear:
                {
                return "Cell01";
                }

            // クリア済み、の場合.
            case CellTypes.Clear:
                {
                    return "Cell00";
                }

            // 報酬受け取り済み、の場合.
            case CellTypes.Received:
                {
                    return "Cell01";
                }

            default: break;
        }

        // Reached only for a value outside the three listed cell types.
        return string.Empty;
    }
    
    /// <summary>
    /// コンストラクタ。
    /// </summary>
    public csGachaMissionInfo(string missionId, string title, string content, string status, string missionType, string missionDetail, string rewardCnt, string sort, string clearStatus, string isReceived)
    {
        _missionId = missionId;
        _title = title;
        _content = content;

        // Matching is exact and case-sensitive. The status, missionType, clearStatus and
        // isReceived arguments must not be null, because Equals is called on them.
        if (status.Equals("R")) { _status = StatusTypes.R; }
        else if (status.Equals("Z")) { _status = StatusTypes.Z; }
        else if (status.Equals("C")) { _status = StatusTypes.C; }

        if (missionType.Equals("SeasonSScompleted")) { _missionType = GachaMissionType.SeasonSScompleted; }
        else if (missionType.Equals("FriendInvited")) { _missionType = GachaMissionType.FriendInvited; }
        else if (missionType.Equals("SeasonRead")) { _missionType = GachaMissionType.SeasonRead; }
        else if (missionType.Equals("TutorialCompleted")) { _missionType = GachaMissionType.TutorialCompleted; }
        else if (missionType.Equals("SSRead")) { _missionType = GachaMissionType.SSRead; }
        else if (missionType.Equals("DoubtPerfect")) { _missionType = GachaMissionType.DoubtPerfect; }
        else if (missionType.Equals("LoginContinue")) { _missionType = GachaMissionType.LoginContinue; }
        else if (missionType.Equals("LoginTotal")) { _missionType = GachaMissionType.LoginTotal; }
        else if (missionType.Equals("SNSShare")) { _missionType = GachaMissionType.SNSShare; }

        _missionDetail = missionDetail;
        _rewardCnt = rewardCnt;
        _sort = csAssistFunc.ToInt(sort);
        // Only the exact string "Y" counts as true; anything else, including "y", is false.
        _clearStatus = clearStatus.Equals("Y");
        _isReceived = isReceived.Equals("Y");

        // ステージナンバーセル種別.
        _cellType = CellTypes.NotClear;
        // Received applies only to a cleared mission. A row marked received but not cleared stays
        // NotClear.
        if (_clearStatus)
        {
            _cellType = CellTypes.Clear;
            if (_isReceived)
            {
                _cellType = CellTypes.Received;
            }
        }

    }

}
