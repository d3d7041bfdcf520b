/// <summary>
/// StoryInfoのマネーシーン特化版
/// </summary>
public class StoryInfoMoney : StoryInfo
{
	/// <summary>
	/// Status codes are mapped onto these values by setNoMapStatusData. Normal is the fallback for
	/// any unrecognised code and the value restored by clearData.
	/// </summary>
	public enum MoneyNoMapStatus
	{
		Normal,
		RoutePoint,
		DobonPoint,
		GMClear,
	}

	private MoneyNoMapStatus _noMapStatus;

	/// <summary>
	/// Snapshot of the start scene, kept apart from the base properties. overwriteStartData()
	/// copies it onto them.
	/// </summary>
	private string _startSceMasterId;
	private string _startRouteTitle;
	private string _startRouteSubTitle;
	private string _startStageTitle;
	private string _startStageSubTitle;
	private string _startSceneTitle;
	private string _startSceneSubTitle;
	private string _startSceneThumbnail;
	private string _startSceneThumbnailUrl;
	private int _startSceneThumbnailVer;
	private int _startNeedHPTicket;

	public StoryInfoMoney() : base()
	{
	}

	public MoneyNoMapStatus NoMapStatus
	{
		get { return _noMapStatus; }
	}

	public void setNoMapStatusData(string noMapStatus)
	{
		// Only the exact codes "CE", "DD" and "GM" select a special status. Any other string,
		// including null or empty, falls to Normal.
		switch (noMapStatus)
		{
			case "CE":
				_noMapStatus = MoneyNoMapStatus.RoutePoint;
				break;
			case "DD":
				_noMapStatus = MoneyNoMapStatus.DobonPoint;
				break;
			case "GM":
				_noMapStatus = MoneyNoMapStatus.GMClear;
				break;
			default:
				_noMapStatus = MoneyNoMapStatus.Normal;
				break;
		}
	}

	public override void clearData()
	{
		// Base data is cleared before the status is reset. The start-scene snapshot fields are
		// left as they are, so a later overwriteStartData() still restores them.
		base.clearData();
		_noMapStatus = MoneyNoMapStatus.Normal;
	}

	public void setStartSceneData(
										string sceMasterId, 
										string routeTitle, string routeSubTitle,
										string stageTitle, string stageSubTitle, 
										string sceneTitle, string sceneSubTitle, 
										string thumbnail, string thumbnailUrl, int thumbnailVer, 
										int needHp
										)
	{
		// This only records the values; the visible properties change when overwriteStartData() is
		// called.
		_startSceMasterId = sceMasterId;
		
		_startRouteTitle = routeTitle;
		_startRouteSubTitle = routeSubTitle;
		
		_startStageTitle = stageTitle;
		_startStageSubTitle = stageSubTitle;
		
		_startSceneTitle = sceneTitle;
		_startSceneSubTitle = sceneSubTitle;
		
		_startSceneThumbnail = thumbnail;
		_startSceneThumbnailUrl = thumbnailUrl;
		_startSceneThumbnailVer = thumbnailVer;
		
		_startNeedHPTicket = needHp;
	}

	/// <summary>
	/// 設定されているスタートデータに上書きする
	/// </summary>
	public void overwriteStartData()
	{
		// If setStartSceneData was never called, the nulls and zeros held in the fields are copied
		// as they are.
		setSceneMasterId(_startSceMasterId);

		RouteTitle = _startRouteTitle;
		RouteSubTitle = _startRouteSubTitle;

		StageTitle = _startStageTitle;
		StageSubTitle = _startStageSubTitle;

		SceneTitle = _startSceneTitle;
		SceneSubTitle = _startSceneSubTitle;
		SceneThumbnail = _startSceneThumbnail;
		SceneThumbnailUrl = _startSceneThumbnailUrl;
		SceneThumbnailVer = _startSceneThumbnailVer;

		NeedHPTicket = _startNeedHPTicket;
	}

	/// <summary>
	/// 引数のシーンデータと開始シーンと同じかどうか
	/// </summary>
	/// <returns><c>true</c>, if same was ised, <c>false</c> otherwise.</returns>
	/// <param name="sceneData">Scene data.</param>
	public bool isSame(MoneySceneData sceneData)
	{
		if (null == sceneData) return false;

		// Matches on the current base SceMasterId, so the result depends on which start data was
		// applied last.
		return SceMasterId.Equals(sceneData.sceMasterId);
	}

	/// <summary>
	/// 開始シーンの情報で書き換える
	/// </summary>
	/// <returns><c>true</c>, if start data was overwritten, <c>false</c> otherwise.</returns>
	/// <param name="data">Data.</param>
	public bool overwriteStartData(MoneyStageData data)
	{
		// Only the first scene in the list is used. An empty list changes nothing and returns
		// false.
		if (1 <= data.SceneDataList.Count)
		{
			MoneySceneData sceneData = data.SceneDataList[0];

			setSceneMasterId(sceneData.sceMasterId);

			// Route titles come from the stage data itself, while stage and scene fields come from
			// its first scene.
			RouteTitle = data.Title;
			RouteSubTitle = data.SubTitle;

			StageTitle = sceneData.StageTitle;
			StageSubTitle = sceneData.StageSubTitle;

			SceneTitle = sceneData.Title;
			SceneSubTitle = sceneData.SubTitle;
			SceneThumbnail = sceneData.Thumbnail;
			SceneThumbnailUrl = sceneData.ThumbnailUrl;
			SceneThumbnailVer = sceneData.ThumbnailVer;


			NeedHPTicket = sceneData.NeedHp;
			return true;
		}

		return false;
	}
}
