/// <summary>
/// Holds the content of a coin recommendation in one of two shapes, picked by the constructor. The
/// first constructor fills the pattern A/C fields: the playing and next titles, and the special
/// coin ID. The second fills the pattern B fields: the congratulation title, plus a sale ID or a
/// coin ID. Both set the info ID, message, character image and banner. Fields of the other pattern
/// stay null, so callers must read the getters that match the constructor they used. Item counts
/// are stored apart from construction through setItemCountStatus.
/// </summary>
public class csRecommandCoinDetectInfo
{
	///------------------------------------------
	/// member
	///------------------------------------------
	#region member
	// 共通 
	private string _infoId; 					// 情報ID

	// パターンA、C
	private string _titlePlaying;				// パターンA、Cのタイトル
	private string _titleNext;					// パターンA、Cの次のタイトル
	private string _message;					// パターンA、Cのメッセージ
	private string _imgNameChar;				// パターンA、Cのキャラクター画像名
	private string _specialCoinId;				// パターンA、Cの課金レコメンドアイテムコイン名

	// パターンB
	private string _geSaleId;					// パターンBの販売ID 
	private string _getCoinId;					// パターンBの入手インセンティブコインID
	private int _getItemPrevCount; 				// パターンBの遷移前のアイテム数
	private int _getItemCurrentCount; 			// パターンBの遷移後のアイテム数
	private string _titleCongratulation;		// パターンBのお祝いタイトル
	private string _imgNameBanner;				// パターンBのバナー画像名

	#endregion

	// コンストラクタ
	public csRecommandCoinDetectInfo(string infoId, string titlePlaying, string titleNext, string message, string imgNameChar, string specialCoinId, string imgNameBanner) {
		_infoId = infoId;
		_titlePlaying = titlePlaying;
		_titleNext = titleNext;
		_message = message;
		_imgNameChar = imgNameChar;
		_specialCoinId = specialCoinId;
		_imgNameBanner = imgNameBanner;
	} /* csRecommandCoinDetectInfo() */

	/// <summary>
	/// Pattern B constructor; the TitlePlaying, TitleNext and SpecialCoinId getters return null on
	/// instances built here.
	/// </summary>
	public csRecommandCoinDetectInfo(string infoId, string titleCongratulation, string message, string imgNameChar, string getSaleId, bool isItemCoin, string imgNameBanner) {
		_infoId = infoId;
		_titleCongratulation = titleCongratulation;
		_message = message;
		_imgNameChar = imgNameChar;
		// isItemCoin routes the one ID argument. Passing "X" with true gives GetCoinId "X" and
		// GetSaleId null; with false the two results swap.
		_geSaleId = isItemCoin ? null : getSaleId;
		_getCoinId = isItemCoin ? getSaleId : null;
		_imgNameBanner = imgNameBanner;
	} /* csRecommandCoinDetectInfo() */


	#region get--

	// 情報ID
	public string InfoId {
		get { return _infoId; }
	}

	// パターンA、Cのタイトル
	public string TitlePlaying {
		get { return _titlePlaying; }
	}

	// パターンA、Cの次のタイトル
	public string TitleNext {
		get { return _titleNext; }
	}

	// パターンAのメッセージ
	public string Message {
		get { return _message; }
	}

	// パターンAのキャラクターのファイル名
	public string ImgNameChar {
		get { return _imgNameChar; }
	}

	// パターンAに表示する課金アイテムコインID 
	public string SpecialCoinId {
		get { return _specialCoinId; } 
	}
	
	// パターンBのセール情報ID 
	public string GetSaleId {
		get { return _geSaleId; }
	}	

	// パターンBの入手コインID 
	public string GetCoinId {
		get { return _getCoinId; }
	}

	// パターンBの遷移前のアイテム数
	public int GetItemPrevCount {
		get { return _getItemPrevCount; }
	}

	// パターンBの遷移後のアイテム数
	public int GetItemCurrentCount {
		get { return _getItemCurrentCount; }
	}

	// お祝いメッセージ 
	public string TitleCongratulation { 
		get { return _titleCongratulation; } 
	}

	// バナー画像名 
	public string ImgNameBanner { 
		get { return _imgNameBanner; } 
	}
	#endregion

	#region public methods

	/// <summary>
	/// Neither constructor sets the counts, so both read 0 until this is called. Values are stored
	/// as given, with no check on their order or range.
	/// </summary>
	public void setItemCountStatus(int prevCount, int curCount) {
		_getItemPrevCount = prevCount;
		_getItemCurrentCount = curCount;
	}
	#endregion
}
