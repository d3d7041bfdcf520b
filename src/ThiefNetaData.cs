/// <summary>
/// Holds one record keyed by a neta id and a stage id, with title, thumbnail, exam time and open
/// condition kept as text and success rate and investigation count converted to integers by
/// csAssistFunc.ToInt. The constructor does not set the status, so it reads None until one of the
/// two setStatus overloads is called, either with an enum value or with a status name given as
/// text.
/// </summary>
public class ThiefNetaData
{
    public enum NetaStatus
    {
        None,
        unacquired,
        acquire,
        examine,
        complete
    }
    private string _netaId;

    private string _stageId;

    private string _title;

    private string _thumbnail;

    private string _examTime;

    private string _openCondition;

    private int    _successRate = 0;

    private int    _investigationCnt = 0;

    private NetaStatus _status;

    public ThiefNetaData(string netaId, string stageId, string title, string thumbnail, string examTime, string openCondition, string successRate, string investigationCnt)
    {
        _netaId = netaId;
        _stageId = stageId;
        _title = title;
        _thumbnail = thumbnail;
        _examTime = examTime;
        _openCondition = openCondition;
        _successRate = csAssistFunc.ToInt (successRate);
        _investigationCnt = csAssistFunc.ToInt (investigationCnt);
    }

    public string NetaId
    {
        get { return _netaId; }
    }

    public string StageId
    {
        get { return _stageId; }
    }

    public string Title
    {
        get { return _title; }
    }

    public string Thumbnail
    {
        get { return _thumbnail; }
    }

    public string ExamTime
    {
        get { return _examTime; }
    }

    public string OpenCondition
    {
        get { return _openCondition; }
    }

    public int SuccessRate
    {
        get { return _successRate; }
    }

    public int InvestigationCnt
    {
        get { return _investigationCnt; }
    }

    public NetaStatus Status
    {
        get { return _status; }
    }

    public void setStatus(NetaStatus status)
    {
        _status = status;
    }

    public void setStatus(string status)
    {
        try
        {
            // Enum.Parse is case sensitive, so "Complete" or an empty string fails; a null name
            // raises ArgumentNullException, which derives from ArgumentException and is caught as
            // well.
            _status = (NetaStatus) System.Enum.Parse(typeof(NetaStatus), status);
        }
        catch(System.ArgumentException)
        {
            _status = NetaStatus.None;
        }
    }

}
