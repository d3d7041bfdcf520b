/// <summary>
/// ストーリ再生画面遷移用データ
/// </summary>
public class csStorySwapData : csSceneSwapData
{
	private csStoryDataManager			_storyDataManager;						// ストーリデータマネージャー
	private csStoryDatas				_storyData;								// ストーリーデータ

	private bool						_isUsedHPTicket;						// チケットを使用した際はtrue
	private int							_usedHp;								// 使用HP
	
	/// <summary>
	/// Not set by the constructor. It stays false until setFromStorySceneData is called.
	/// </summary>
	private bool						_isFromStoryMap;						// StoryMapからきたシーンかどうか

	public csStorySwapData(csGameManager.SceneState prev, 
							byte initType, 
							byte prevInitType,
							csStoryDataManager storyDataManager,
							csStoryDatas storyData,
							bool isUsedTicket,
							int usedHp
							) : base( prev, initType, prevInitType )
	{
		// The manager and story data are stored by reference, not copied.
		_storyDataManager = storyDataManager;
		_storyData = storyData;
		_isUsedHPTicket = isUsedTicket;
		_usedHp =  usedHp;
	}

	/// <summary>
	/// Gets a value indicating whether this <see cref="csStorySwapData"/> is used HP ticket.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is used ticket; otherwise, <c>false</c>.
	/// </value>
	public bool IsUsedHPTicket
	{
		get{ return _isUsedHPTicket; }
	} /* End of method - get IsUsedHPTicket */
	
	/// <summary>
	/// Gets the used hp.
	/// </summary>
	/// <value>The used hp.</value>
	public int usedHp
	{
		get{ return _usedHp; }
	} /* End of method - get used hp */

	/// <summary>
	/// Gets a value indicating whether this <see cref="csStorySwapData"/> is from story map.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is from story map; otherwise, <c>false</c>.
	/// </value>
	public bool isFromStoryMap
	{
		get{ return _isFromStoryMap; }
	}

	/// <summary>
	/// Runs only once the object has become unreachable. Other holders of these objects still keep
	/// their own references.
	/// </summary>
	~csStorySwapData()
	{
		_storyData = null;
		_storyDataManager = null;
	}

	/// <summary>
	/// ストーリーデータマネージャー
	/// </summary>
	public csStoryDataManager StoryDataManager
	{
		get{ return _storyDataManager; }
	} /* End of method - get StoryDataManager */

	/// <summary>
	/// ストーリーデータ
	/// </summary>
	public csStoryDatas StoryData
	{
		get{ return _storyData; }
	} /* End of method - get StoryData */

	/// <summary>
	/// ストーリーから来たシーンかどうか.
	/// </summary>
	/// <param name="isFromStoryMap">If set to <c>true</c> is from story map.</param>
	public void setFromStorySceneData(bool isFromStoryMap)
	{
		_isFromStoryMap = isFromStoryMap;
	} /* End of method - setFromStorySceneData() */
}
