/// <summary>
/// ステージのデータ
/// </summary>
public class ThiefStageData
{
    public enum StageStatus
    {
        None,
        locked,
        reading,
        read,
        unlock,
        mission
    }

    /// <summary>
    /// GG and BB sit just before GoodEnd and BadEnd, so a parsed code plus one gives the full name,
    /// e.g. GG (1) becomes GoodEnd (2).
    /// </summary>
    public enum StageEndType
    {
        None,
        GG,
        GoodEnd,
        BB,
        BadEnd
    }

    /// <summary>
    /// Same pairing as the end types: after the plus-one step SN (1) becomes Normal (2) and PM (13)
    /// becomes Mission (14).
    /// </summary>
    public enum StageNextType
    {
        None, 
        SN,
        Normal,
        SR,
        FlashBack,
        PD,
        DoubtChoice,
        SD,
        DoubtChoiceEnd,
        PF,
        LiarSelect,
        SF,
        ScenarioEnd, //シナリオ終了
        PM,
        Mission

    }
    
    /// <summary>
    /// Each short code sits directly before its full name, so a parsed code plus one yields the
    /// full member, e.g. L (1) becomes Line (2) and LMS (13) becomes LineMonologStory (14).
    /// </summary>
    public enum SideTypes
    {
        None = 0,
        L,
        Line,
        M,
        Monolog,
        S,
        Story,
        LM,
        LineMonolog,
        LS,
        LineStory,
        MS,
        MonologStory,
        LMS,
        LineMonologStory
    }
    
    
    private string _stageId = null;

    /// <summary>
    /// Set by the status constructor, mergeStageStatus and setStatus; a master object holds null
    /// here until merged.
    /// </summary>
    private string _sceMasterId = null;

    /// <summary>
    /// This and the next two number strings are set only by the master constructor from the
    /// underscore-separated parts of the stage id.
    /// </summary>
    private string _seasonIdNoStr = null;

    private string _routeIdNoStr = null;

    private string _stageIdNoStr = null;

    private string _stageTitle = null;

    private string _stageSubTitle = null;

    private string _thumbnail = null;

    private int _sort = 0;

    private StageStatus _status = StageStatus.None;

    private StageEndType _endType = StageEndType.None;

    private StageNextType _nextType = StageNextType.None;

    private SideTypes _sideType = SideTypes.None;

    private int _needCoin = 0;
	
    private int _charNo = 0;

    private string _openStage = null;

    private bool _isPurchased = false;

    private int _playCount = 0;

    private string _liarResult = null;

    private string _targetId = null;

    private bool _isCurrent = false;

    private float _progress = 0.0f;

    /// <summary>
    /// The master constructor's TryParseExact always overwrites this; only the status constructor
    /// leaves Now.
    /// </summary>
    private System.DateTime _dateTime = System.DateTime.Now;
    

    /// <summary>
    /// マスターデータ取得用のコンストラクタ
    /// </summary>
    public ThiefStageData (string stageId, string stageTitle, string stageSubTitle, string thumbnail, int sort, string charNo, string sideType, string ssDate)
    {
        _stageId = stageId;

        // stageId must be non-null; "01_02_03" gives season "01", route "02" and stage "03", and
        // an id with fewer parts leaves the later number strings null.
        string[] stageNoArray = stageId.Split ('_');

        if (0 < stageNoArray.Length)
        {
            //シーズン番号の取得
            _seasonIdNoStr = stageNoArray [0];
        }

        if (1 < stageNoArray.Length)
        {
            //ルート番号の取得
            _routeIdNoStr = stageNoArray [1]; 
        }

        if (2 < stageNoArray.Length)
        {
            //ステージ番号の取得
            _stageIdNoStr = stageNoArray [2];
        }

        _stageTitle = stageTitle;

        _stageSubTitle = stageSubTitle;

        _thumbnail = thumbnail;

        _sort = sort;
        
        _charNo = csAssistFunc.ToInt (charNo);

        try
        {
            // Parsing is case sensitive; a code matching no member, including a null one, leaves
            // None without the plus-one step.
            _sideType = (SideTypes) System.Enum.Parse (typeof(SideTypes), sideType);
            _sideType = (SideTypes) ((int)_sideType + 1);
        }
        catch (System.ArgumentException)
        {
            _sideType = SideTypes.None;
        }

        // If parsing fails, TryParseExact writes DateTime.MinValue, which replaces the Now
        // default. The invariant culture's separators apply.
        System.DateTime.TryParseExact (ssDate, "yyyy-MM-dd HH:mm:ss", System.Globalization.CultureInfo.InvariantCulture, System.Globalization.DateTimeStyles.None, out _dateTime);
    }

    /// <summary>
    /// Builds the progress side of a stage: status, end and next types parsed from names, purchase
    /// flag from an exact "Y", and progress via csAssistFunc.ToFloat; title, thumbnail, sort, side
    /// type and date keep their defaults.
    /// </summary>
    public ThiefStageData (string stageId, string sceMasterId, string status, string endType, string nextType, int needCoin, string openStage, string isPurchase, int playCount, string liarResult, string targetId, bool isCurrent, string progress)
    {
        _stageId = stageId;

        _sceMasterId = sceMasterId;

        try
        {
            _status = (StageStatus) System.Enum.Parse(typeof(StageStatus), status);
            
        }
        catch (System.ArgumentException)
        {
            _status = StageStatus.None;
        }

        try
        {
            // For example "BB" (3) becomes BadEnd (4); an unknown or null code leaves None.
            _endType = (StageEndType) System.Enum.Parse(typeof(StageEndType), endType);
            _endType = (StageEndType) ((int) _endType + 1);
        }
        catch (System.ArgumentException)
        {
            _endType = StageEndType.None;
        }

        try
        {
            // Unlike the other types, an unparsable next type falls back to Normal rather than
            // None, so an empty string reads as Normal.
            _nextType = (StageNextType) System.Enum.Parse(typeof(StageNextType), nextType);
            _nextType = (StageNextType) ((int) _nextType + 1);
        }
        catch (System.ArgumentException)
        {
            _nextType = StageNextType.Normal;
        }

        _needCoin = needCoin;

        _openStage = openStage;

        // isPurchase must be non-null; only an exact "Y" counts as purchased.
        _isPurchased = isPurchase.Equals ("Y");

        _playCount = playCount;
        
        _liarResult = liarResult;

        _targetId = targetId;

        _isCurrent = isCurrent;

        _progress = csAssistFunc.ToFloat (progress);
    }
    
    public string StageId
    {
        get { return _stageId; }
    }

    public string SceMasterId
    {
        get { return _sceMasterId; }
    }

    public string SeasonIdNoStr
    {
        get { return _seasonIdNoStr; }
    }

    public string RouteIdNoStr
    {
        get { return _routeIdNoStr; }
    }

    public string StageIdNoStr
    {
        get { return _stageIdNoStr; }
    }
    
    public string StageTitle
    {
        get { return _stageTitle; }
    }
    
    public string StageSubTitle
    {
        get {  return _stageSubTitle; }
    }
    
    public string Thumbnail
    {
        get { return _thumbnail; }
    }

    public int Sort
    {
        get { return _sort; }
    }

    public StageStatus Status
    {
        get { return _status; }
    }
    
    public StageEndType EndType
    {
        get { return _endType; }
    }
    
    public StageNextType NextType
    {
        get { return _nextType; }
    }
    
    public SideTypes SideType
    {
        get { return _sideType; }
    }
    
    public int NeedCoin
    {
        get { return _needCoin; }
    }
    
    public int CharNo
    {
        get { return _charNo; }
    }

    public string OpenStage
    {
        get { return _openStage; }
    }

    public bool IsPurchased
    {
        get { return _isPurchased; }
    }

    public int PlayCount
    {
        get { return _playCount; }
    }
    
    public string LiarResult
    {
        get { return _liarResult; }
    }

    public string TargetId
    {
        get { return _targetId; }
    }

    public bool IsCurrent
    {
        get { return _isCurrent; }
    }

    public float Progress
    {
        get { return _progress; }
    }

    /// <summary>
    /// True for reading, read and unlock; locked, mission and None cannot be read.
    /// </summary>
    public bool IsCanRead
    {
        get { return _status != StageStatus.locked && _status != StageStatus.mission && _status != StageStatus.None; }
    }
    
    public System.DateTime SSDate
    {
        get { return _dateTime; }
    }


    /// <summary>
    /// ステージのステータスを更新する
    /// </summary>
    public void mergeStageStatus(ThiefStageData other)
    {
        // Copies every progress field from other without comparing stage ids, so the caller must
        // pass the matching stage; the master fields (the number strings split from the stage id,
        // titles, thumbnail, sort, side type, character number and date) stay as they were.
        _sceMasterId = other.SceMasterId;
        
        _status = other.Status;

        _endType = other.EndType;
        
        _nextType = other.NextType;

        _needCoin = other.NeedCoin;

        _openStage = other.OpenStage;

        _isPurchased = other.IsPurchased;

        _playCount = other.PlayCount;

        _liarResult = other.LiarResult;

        _targetId = other.TargetId;

        _isCurrent = other.IsCurrent;

        _progress = other.Progress;
    }

    /// <summary>
    /// 外部からのステータス登録
    /// </summary>
    public void setStatus(string sceMasterId, string stageStatus, string edType, string nextType)
    {
        // The master id is stored before parsing, so it is kept even when a parse below fails.
        _sceMasterId = sceMasterId;
        // All three parses share one try, so a failure in any of them resets all three: a bad
        // nextType also discards a valid status and end type, leaving None, None and Normal.
        try
        {
            // The status name is used as is, as in the constructor: StageStatus has no abbreviation pairs.
            _status = (StageStatus)System.Enum.Parse(typeof(StageStatus), stageStatus);

            _endType = (StageEndType)System.Enum.Parse(typeof(StageEndType), edType);
            _endType = (StageEndType)((int)_endType + 1);

            _nextType = (StageNextType)System.Enum.Parse(typeof(StageNextType), nextType);
            _nextType = (StageNextType)((int)_nextType + 1);
        }
        catch (System.ArgumentException)
        {
            _status = StageStatus.None;
            _endType = StageEndType.None;
            _nextType = StageNextType.Normal;
        }
    }
    
    
    
}
