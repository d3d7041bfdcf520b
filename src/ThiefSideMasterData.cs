/// <summary>
/// 一覧表示のための共通のデータ
/// </summary>
public class ThiefSideMasterData
{

    private string _seasonId = null;

    private int _charNo = 0;

    private string _stageId = null;

    private string _stageTitle = null;

    private string _stageSubTitle = null;

    private string _thumbnailForSeasonMap = null;

    /// <summary>
    /// Entries start locked and unread until mergeSideStatus copies other values in.
    /// </summary>
    private bool _isLocked = true;

    private bool _isUnRead = true;

    private bool _isNew = false;

    private int _needCoin = 0;

    /// <summary>
    /// Holds Now until a found master record replaces it with that record's SSDate.
    /// </summary>
    private System.DateTime _dateTime = System.DateTime.Now;

    private ThiefStageData.SideTypes _sideType = ThiefStageData.SideTypes.None;

    public ThiefSideMasterData(string stageId)
    {

        // Only ids with the length of "00_00_00", eight characters, are looked up; any other id,
        // or a failed lookup, leaves the stage id null, so mergeSeasonStatusData skips the entry.
        if (!string.IsNullOrEmpty (stageId) && stageId.Length == "00_00_00".Length)
        {

            // Fills the display fields from the ThiefStageData master record that
            // getThiefStageData returns for this id.
            ThiefStageData masterData = C.GM().StrMgr.SceStage.getThiefStageData (stageId);

            if (masterData == null)
            {
                MyDebug.Log ("no stage data = " + stageId);
                return;
            }

            _stageTitle = masterData.StageTitle;

            _stageSubTitle = masterData.StageSubTitle;

            _thumbnailForSeasonMap = masterData.Thumbnail;

            _charNo = masterData.CharNo;

            // The season id is the first two characters, e.g. "01" for "01_02_03".
            _seasonId = stageId.Substring (0, "00".Length);

            _stageId = stageId;

            _sideType = masterData.SideType;

            _dateTime = masterData.SSDate;

        }
    }

    /// <summary>
    /// Builds a status entry from text flags; only an exact, case-sensitive "Y" sets a flag, all
    /// three flag strings must be non-null, and the display fields keep their defaults.
    /// </summary>
    public ThiefSideMasterData(string stageId, string isLocked, string isUnread, string isNew, string needCoin)
    {

        _stageId = stageId;

        _isLocked = isLocked.Equals ("Y");

        _isUnRead = isUnread.Equals ("Y");

        _isNew = isNew.Equals ("Y");

        _needCoin = csAssistFunc.ToInt (needCoin);
    }

    public string SeasonId
    {
        get { return _seasonId; }
    }

    public int CharNo
    {
        get { return _charNo; }
    }

    public string StageId
    {
        get { return _stageId; }
    }

    public string StageTitle
    {
        get { return _stageTitle; }
    }

    public string StageSubTitle
    {
        get { return _stageSubTitle; }
    }

    public string ThumbnailForSeasonMap
    {
        get { return _thumbnailForSeasonMap; }
    }

    public bool IsLocked
    {
        get { return _isLocked; }
    }

    public bool IsUnRead
    {
        get { return _isUnRead; }
    }

    public bool IsNew
    {
        get { return _isNew; }
    }

    public int NeedCoin
    {
        get { return _needCoin; }
    }

    public System.DateTime SSDate
    {
        get { return _dateTime; }
    }

    public ThiefStageData.SideTypes SideType
    {
        get { return _sideType; }
    }

    public void mergeSideStatus(ThiefSideMasterData other)
    {

        // Copies the four status fields only when the stage ids match; _stageId must not be null
        // here.
        if (_stageId.Equals(other.StageId))
        {
            _isLocked = other.IsLocked;

            _isUnRead = other.IsUnRead;

            _isNew = other.IsNew;

            _needCoin = other.NeedCoin;
        }
    }
}
