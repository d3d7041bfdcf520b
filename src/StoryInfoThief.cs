/// <summary>
/// Extends the story state with a door key count and an investigation record made of a stage master
/// id, a time string and a flag for whether its completion popup was shown. Changing to a different
/// investigation stage resets that flag, and clearData empties all four fields before clearing the
/// base data.
/// </summary>
public class StoryInfoThief : StoryInfo
{
    int _needDoorKey = 0;

    //調査中のステージ
    string _investigationSceMasterId = null;

    //調査する時間
    string _investigationTime = null;

    bool _isShowedInvestigationCompletePopup = false;

    public StoryInfoThief()
    {
    }

    public int NeedDoorKey
    {
        get { return _needDoorKey; }
        set { _needDoorKey = value; }
    }

    public bool IsNeedDoorKey
    {
        get { return _needDoorKey > 0; }
    }

    public string InvestigationSceMasterId
    {
        get { return _investigationSceMasterId; }
        set
        {
            // The flag resets only when a non-empty id is replaced by a different value, e.g. "A"
            // to "B" or "A" to null; setting from null or empty, or to the same id, keeps it.
            if (!string.IsNullOrEmpty(_investigationSceMasterId) && !_investigationSceMasterId.Equals (value))
            {
                _isShowedInvestigationCompletePopup = false;
            }
            _investigationSceMasterId = value;
        }
    }

    public string InvestigationTimeStr
    {
        get{ return _investigationTime; }
        set { _investigationTime = value; }
    }

    public bool IsShowedInvestigationCompletePopup
    {
        get { return _isShowedInvestigationCompletePopup; }
        set { _isShowedInvestigationCompletePopup = value; }
    }

    public bool IsInvestigationNow
    {
        get { return !string.IsNullOrEmpty (InvestigationSceMasterId) && !string.IsNullOrEmpty (InvestigationTimeStr); }
    }

    public override void clearData()
    {
        _needDoorKey = 0;
        _investigationTime = null;
        _investigationSceMasterId = null;
        _isShowedInvestigationCompletePopup = false;
        base.clearData();
    }

}
