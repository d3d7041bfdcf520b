/// <summary>
/// 脱出に使うデータ
/// </summary>
public class csStoryDatasThief : csStoryDatas
{
    /// <summary>
    /// ステージＩＤ
    /// </summary>
	private string _stageId;

    /// <summary>
    /// ステージ全てのロウ数
    /// </summary>
	private int _stageRowCnt;


	/// <summary>
	/// 現在のロウ数
	/// </summary>
	private int _currentRowCnt;

	/// <summary>
	/// 進捗のロウ数を設定する
	/// </summary>
	public void SetProgressRowCount(int stageRowCnt, int currentRowCnt) {
		// Both counts are stored as given, with no check that the current count is within the
		// stage count.
		_stageRowCnt = stageRowCnt;
		_currentRowCnt = currentRowCnt;
	}

	#region プロパティ

	public int StageRowCnt
	{
		get{ return _stageRowCnt; }
	}
	public int CurrentRowCnt
	{
		get { return _currentRowCnt; }
	}


	#endregion

}
