/// <summary>
/// Immutable record of one character file entry: the single constructor copies all nine values,
/// including the lock flag and icon file name, and each property only returns its field.
/// </summary>
public class csCharFileInfo
{
	private string _key;
	/// <summary>
	/// These initial values (-1 here, and true for _isLock) never survive, since the only
	/// constructor overwrites both fields.
	/// </summary>
	private int _charNo = -1;
	private string _unlockStageId;
	private string _infoIcon;
	private string _infoFile;
	private string _infoText;
	private int _sort;

	private bool _isLock = true;
	private string _infoIconFileName;

	public csCharFileInfo(string key, int charNo, string unlockStageId,string infoIcon, string infoFile, string infoText, int sort, bool isLock, string infoIconFileName)
	{
		_key = key;
		_charNo = charNo;
		_unlockStageId = unlockStageId;
		_infoIcon = infoIcon;
		_infoFile = infoFile;
		_infoText = infoText;
		// Sort is stored as given, and nothing here orders entries by it.
		_sort = sort;

		_isLock = isLock;
		_infoIconFileName = infoIconFileName;
	}
	
	public string Key{
		get{
			return _key;
		}
	}

	public int CharNo{
		get{
			return _charNo;
		}
	}

	/** 解禁StageID */
	public string UnlockStageId{
		get{
			return _unlockStageId;
		}
	}

	/** リストのアイコン画像名 */
	public string InfoIcon{
		get{
			return _infoIcon;
		}
	}

	/** 個別表示用ファイル名 */
	public string InfoFile{
		get{
			return _infoFile;
		}
	}

	public string InfoText{
		get{
			return _infoText;
		}
	}

	public int Sort{
		get{
			return _sort;
		}
	}

	public bool IsLock{
		get {
			return _isLock;
		}
	}

	public string InfoIconFileName{
		get {
			return _infoIconFileName;
		}
	}
}
