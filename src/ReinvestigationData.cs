/// <summary>
/// 再捜査で使われる容疑者データ
/// </summary>
public class ReinvestigationData
{

	#region プロパティ
	private string _charNo;
	public string CharNo {
		get {
			return this._charNo;
		}
	}
	
	private string _sceMasterId;
	public string SceMasterId {
		get {
			return this._sceMasterId;
		}
	}
	
	private string _thumbnail;
	public string Thumbnail {
		get {
			return this._thumbnail;
		}
	}
	
	private bool _isRead;
	public bool IsRead {
		get {
			return this._isRead;
		}
	}
	
	/// <summary>
	/// Hit points this entry needs, fixed at construction.
	/// </summary>
	private int _needHp;
	public int NeedHp {
		get {
			return this._needHp;
		}
	}
	#endregion
	
	
	#region コンストラクタ
	/// <summary>
	/// Stores the arguments as given with no checks; every property is read-only, so a changed read
	/// state or cost needs a new instance.
	/// </summary>
	public ReinvestigationData(string charNo, string sceMasterId, string thumbnail, bool isRead, int needHp) {
		this._charNo = charNo;
		this._sceMasterId = sceMasterId;
		this._thumbnail = thumbnail;
		this._isRead = isRead;
		this._needHp = needHp;
	}
	#endregion
}
