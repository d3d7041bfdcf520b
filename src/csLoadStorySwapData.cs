/// <summary>
/// クエスト選択画面遷移用データ
/// </summary>
public class csLoadStorySwapData : csSceneSwapData
{
	/// <summary>
	/// Stays null until the MoneyReadySwapData setter is called.
	/// </summary>
	private csReadyStorySwapData		_moneyReadySwapData;						// 金遷移用データ
	private string						_sceMasterId				= string.Empty;	// シナリオマスター固有ID
	private string						_sioriNo					= string.Empty;	// 栞No
	private bool						_isHead						= false;		// 探偵シナリオが1話目の時はtrue.
	private bool						_isUsedTicket				= false;		// チケットを使用した際はtrue.
	private int							_usedHp						= 0;			// 使用HP
	private bool						_isNetabare					= false;		// ネタバレフラグ - true = true,ストーリー再生します.
	private bool						_isFromStoryMap				= false;		// StoryMapからきたシーンかどうか
	
	public csLoadStorySwapData( csGameManager.SceneState prev, byte initType, byte prevInitType, string masterId ) : base( prev, initType, prevInitType )
	{
		_sceMasterId					= masterId;
	} /* End of Method - Constructor */

	/// <summary>
	/// Gets the money ready swap data.
	/// </summary>
	/// <value>
	/// The money ready swap data.
	/// </value>
	public csReadyStorySwapData MoneyReadySwapData
	{
		get{ return _moneyReadySwapData; }
		set{ _moneyReadySwapData	= value; }
	} /* End of method - get MoneyReadySwapData */
	
	/// <summary>
	/// ステージID
	/// </summary>
	public string SceMasterId
	{
		get{ return _sceMasterId; }
	} /* End of method - get SceMasterId */
	
	/// <summary>
	/// Gets the is head.
	/// </summary>
	/// <value>
	/// The is head.
	/// </value>
	public bool IsHead
	{
		get{ return _isHead; }
	} /* End of method - IsHead() */

	/// <summary>
	/// Gets the siori no.
	/// </summary>
	/// <value>
	/// The siori no.
	/// </value>
	public string SioriNo
	{
		get{ return _sioriNo; }
	} /* End of method - get SioriNo() */

	/// <summary>
	/// Gets a value indicating whether this <see cref="csLoadStorySwapData"/> is used HP ticket.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is used ticket; otherwise, <c>false</c>.
	/// </value>
	public bool IsUsedHPTicket
	{
		get{ return _isUsedTicket; }
	} /* End of method - get IsUsedHPTicket */

	/// <summary>
	/// Gets the used hp.
	/// </summary>
	/// <value>
	/// The used hp.
	/// </value>
	public int UsedHp
	{
		get{ return _usedHp; }
	} /* End of method - get UsedHp */

	/// <summary>
	/// Gets a value indicating whether this <see cref="csLoadStorySwapData"/> is netabare.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is netabare; otherwise, <c>false</c>.
	/// </value>
	public bool IsNetabare
	{
		get{ return _isNetabare; }
	} /* End of method - Netabare */

	/// <summary>
	/// Gets a value indicating whether this <see cref="csLoadStorySwapData"/> is from story map.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is from story map; otherwise, <c>false</c>.
	/// </value>
	public bool IsFromStoryMap
	{
		get{ return _isFromStoryMap; }
	} /* End of method - get IsFromStoryMap */

	/// <summary>
	/// 1話目かどうかを設定
	/// </summary>
	public void setDetectData(bool isHead)
	{
		_isHead = isHead;
	} /* End of method - Set DetectData */

	/// <summary>
	/// Sets the data.
	/// </summary>
	public void setData(bool isUsedTicket, bool isNetabare)
	{
		// Both setData and setUseTicketFlag write _isUsedTicket, so whichever runs last decides
		// IsUsedHPTicket.
		_isUsedTicket = isUsedTicket;
		_isNetabare = isNetabare;
	} /* End of method - setData */
	
	/// <summary>
	/// Sets the thief from scene data.
	/// </summary>
	/// <param name="isFromStoryMap">If set to <c>true</c> is from story map.</param>
	public void setThiefFromSceneData(bool isFromStoryMap)
	{
		// Defaults to false when this is never called.
		_isFromStoryMap = isFromStoryMap;
	} /* End of method - setThiefFromSceneData */
	
	/// <summary>
	/// チケット使用状態と使用HPを設定
	/// </summary>
	public void setUseTicketFlag(bool isUsedTicket, int needHp)
	{
		// _usedHp changes only here and keeps 0 unless this is called.
		_isUsedTicket				= isUsedTicket;
		_usedHp						= needHp;
	} /* setUseTicketFlag() */
}
