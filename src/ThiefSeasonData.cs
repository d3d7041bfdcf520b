/*
 * Models a season from two sources: master data (titles, thumbnail, public flag, price and side
 * stages built from ids) and status data (parsed status, purchase flag, progress and a prepared
 * side list). mergeSeasonStatusData folds a status object into a master object with the same id,
 * leaving the master text untouched, and the stage list is attached separately through
 * setStageList.
 */
using System.Collections.Generic;

public class ThiefSeasonData
{
    public enum SceStatus
    {
        None,
        locked,
        unlock
    }

    private string _sceSeasonId = null;

    private string _title = null;

    private string _subTitle = null;

    private string _thumbnail = null;

    private SceStatus _status = SceStatus.None;

    private bool _isPublic = false;

    private bool _isPurchased = false;

    private float _progress = 0.0f;

    private int _price = 0;

    private List<ThiefStageData> _stageList = null;

    private List<ThiefSideMasterData> _sideList = new List<ThiefSideMasterData> ();

    /// <summary>
    /// シーズンマスター用のコンストラクタ
    /// </summary>
    public ThiefSeasonData(string sceSeasonId, string title, string subTitle, string thumbnail, bool isPublic, string[] sideStageIds, string price)
    {
        _sceSeasonId = sceSeasonId;
        _title = title;
        _subTitle = subTitle;
        _thumbnail = thumbnail;
        _isPublic = isPublic;

        // A null array leaves the list empty and null or empty ids are skipped; each remaining id
        // builds its entry through a master lookup.
        if (sideStageIds != null)
        {
            foreach (string stageId in sideStageIds)
            {
                if (!string.IsNullOrEmpty (stageId))
                {
                    ThiefSideMasterData data = new ThiefSideMasterData (stageId);
                    _sideList.Add (data);
                }
            }
        }

        _price = csAssistFunc.ToInt (price);
    }

    /// <summary>
    /// シーズン取得用のコンストラクタ
    /// </summary>
    public ThiefSeasonData(string sceSeasonId, string status, bool isPurchased, string progress, List<ThiefSideMasterData> sideList)
    {

        _sceSeasonId = sceSeasonId;

        try
        {
            // A status name that matches no SceStatus member, including an empty or null one,
            // leaves the status None.
            _status = (SceStatus) System.Enum.Parse(typeof(SceStatus), status);
        }
        catch (System.ArgumentException)
        {
            _status = SceStatus.None;
        }

        // With a null list the initializer's empty list stays, so SideList is never null.
        if (sideList != null)
            _sideList = sideList;

        _isPurchased = isPurchased;

        _progress = csAssistFunc.ToFloat (progress);
    }

    public string SceSeasonId
    {
        get { return _sceSeasonId; }
    }

    public string Title
    {
        get { return _title; }
    }

    public string SubTitle
    {
        get {  return _subTitle; }
    }

    public string Thumbnail
    {
        get { return _thumbnail; }
    }

    public SceStatus Status
    {
        get { return _status; }
    }

    public bool IsPublic
    {
        get { return _isPublic; }
    }

    public bool IsPurchased
    {
        get { return _isPurchased; }
    }

    public float Progress
    {
        get { return _progress; }
    }

    public int Price
    {
        get { return _price; }
    }
    
    public List<ThiefSideMasterData> SideList
    {
        get { return _sideList; }
    }

    public List<ThiefStageData> StageList
    {
        // Until setStageList is called, each read returns a new empty list, so items added to it
        // are not kept.
        get { return null == _stageList ? new List<ThiefStageData>() : _stageList; }
    }

    public void mergeSeasonStatusData(ThiefSeasonData other)
    {

        // This object's id must not be null. For each own side entry the first other entry with
        // the same non-null stage id is merged; entries with no match keep their values.
        if (_sceSeasonId.Equals (other.SceSeasonId))
        {
            _status = other.Status;

            foreach (ThiefSideMasterData mySideData in _sideList)
            {
                foreach (ThiefSideMasterData otherSideData in other.SideList)
                {
                    if (mySideData.StageId != null && otherSideData.StageId != null && mySideData.StageId.Equals (otherSideData.StageId))
                    {
                        mySideData.mergeSideStatus (otherSideData);
                        break;
                    }
                }
            }

            _isPurchased = other.IsPurchased;

            _progress = other.Progress;
        }
    }

    public void setStageList(List<ThiefStageData> list)
    {
        _stageList = list;
    }
}
