/// <summary>
/// Holds one memo entry of a season and stage, turning the raw kind text into MemoKind and keeping
/// the other values read-only for callers.
/// </summary>
public class csMemoInfo
{
	public enum MemoKind
	{
		Evidence,
		Recall
	}

	private MemoKind _memoType;

	private string _sceSeasonId;

	private string _unlockStageId;

	private string _thumbnail;

	private string _sceStageId;

	private string _infoText;

	private int _sort;

	public MemoKind MemoType
	{
		get
		{
			return _memoType;
		}
	}

	public string SceSeasonId
	{
		get
		{
			return _sceSeasonId;
		}
	}

	public string UnlockStageId
	{
		get
		{
			return _unlockStageId;
		}
	}

	public string Thumbnail
	{
		get
		{
			return _thumbnail;
		}
	}

	public string SceStageId
	{
		get
		{
			return _sceStageId;
		}
	}

	public string InfoText
	{
		get
		{
			return _infoText;
		}
	}

	public int Sort
	{
		get
		{
			return _sort;
		}
	}

	public csMemoInfo(string memoType, string sceSeasonId, string unlockStageId, string thumbnail, string sceStageId, string infoText, int sort)
	{
		// Only the exact lowercase texts "evidence" and "recall" match. Any other value, such as
		// "Recall" or null, leaves _memoType at its default of Evidence, the enum's zero member.
		switch (memoType)
		{
		case "evidence":
			_memoType = MemoKind.Evidence;
			break;
		case "recall":
			_memoType = MemoKind.Recall;
			break;
		}
		_sceSeasonId = sceSeasonId;
		_unlockStageId = unlockStageId;
		_thumbnail = thumbnail;
		_sceStageId = sceStageId;
		_infoText = infoText;
		_sort = sort;
	}
}
