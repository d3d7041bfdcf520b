/**
 * 欠損物語TOPのSwapData
 */
public class csStoryMapDetectSwapData : csSceneSwapData {

	private string	_jumpSceneId;

	public csStoryMapDetectSwapData( csGameManager.SceneState prev, byte initType, byte prevInitType ) : base(prev, initType, prevInitType) {
	}

	/// <summary>
	/// ジャンプするシーンID
	/// </summary>
	public string JumpSceneId{
		get{ return _jumpSceneId; }
	}

	/// <summary>
	/// Stores the ID as given, without checks; until this is called JumpSceneId returns null.
	/// </summary>
	public void setData( string jumpSceneId ){
		_jumpSceneId  = jumpSceneId;
	}

}
