/// <summary>
/// Holds a mission's stage id, label, required item id and its start and end text and images, all
/// fixed at construction. The start text is split into parts, and the door key count starts at zero
/// until setNeedDoorKey sets it.
/// </summary>
public class ThiefMissionData
{
    private string _stageId;

    private string _label;

    private string _needItemId;

    private string[] _startContent;

    private string _startImg;

    private string _endContent;

    private string _endImg;

    private int _needDoorKey = 0;

    public ThiefMissionData(string stageId, string label, string requireItemId, string startContent, string startImg, string endContent, string endImg)
    {
        _stageId = stageId;
        _label = label;
        _needItemId = requireItemId;
        // Splitting on ':' turns "a:b" into two entries and text with no colon into one;
        // startContent must not be null.
        _startContent = startContent.Split (':');
        _startImg = startImg;
        _endContent = endContent;
        _endImg = endImg;
    }

    public string StageId
    {
        get { return _stageId; }
    }

    public string Label
    {
        get { return _label; }
    }

    public string NeedItemId
    {
        get { return _needItemId; }
    }

    public string[] StartContent
    {
        get { return _startContent; }
    }

    public string StartImg
    {
        get { return _startImg; }
    }

    public string EndContent
    {
        get { return _endContent; }
    }

    public string EndImg
    {
        get { return _endImg; }
    }

    public int NeedDoorKey
    {
        get{ return _needDoorKey; }
    }

    public void setNeedDoorKey(int needDoorKey)
    {
        _needDoorKey = needDoorKey;
    }

}
