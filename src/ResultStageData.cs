/// <summary>
/// Immutable pair of a scene master id and a thumbnail, both set once by the constructor and
/// exposed through read-only properties.
/// </summary>
public class ResultStageData {
	#region プロパティ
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
    #endregion

    #region コンストラクタ
    public ResultStageData(string sceMasterId, string thumbnail) {
	 	this._sceMasterId = sceMasterId;
		this._thumbnail = thumbnail;
	}
	#endregion
}
