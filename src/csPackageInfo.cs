using System;

/// <summary>
/// パッケージ情報
/// </summary>
public class csPackageInfo
{
	///------------------------------------------
	/// enum
	///------------------------------------------
	#region enum
	public enum kIdentity
	{
		General,
		Package,
	} /* enum kIdentity */
	#endregion
	
	#region member value
	private string		_saleId				= string.Empty;
	private string		_itemId				= string.Empty;
	private string		_state				= string.Empty;
	private string		_kind				= string.Empty;
	private string		_category			= string.Empty;
	private string		_name				= string.Empty;
	private string		_contents			= string.Empty;
	private int			_cnt				= 0;
	private string		_saleStartDate		= string.Empty;
	private string		_saleEndDate		= string.Empty;
	private string		_discountStartDate	= string.Empty;
	private string		_discountEndDate	= string.Empty;
	private string		_identity			= string.Empty;
	#endregion
	
	#region member method
	/// <summary>
	/// Resets every field except _category, which keeps its field initializer value of
	/// string.Empty.
	/// </summary>
	public csPackageInfo()
	{
		_saleId = string.Empty;
		_itemId = string.Empty;
		_state = string.Empty;
		_kind = string.Empty;
		_name = string.Empty;				
		_contents = string.Empty;			
		_cnt = 0;
		_saleStartDate = string.Empty;
		_saleEndDate = string.Empty;
		_discountStartDate = string.Empty;
		_discountEndDate = string.Empty;
		_identity = string.Empty;						
	} /* csPackageInfo() */	

	/// <summary>
	/// Initializes a new instance of the <see cref="csPackageInfo"/> class.
	/// </summary>
	/// <param name='saleId'>
	/// 販売ID
	/// </param>
	/// <param name='itemId'>
	/// アイテムID
	/// </param>
	/// <param name='state'>
	/// ステート 　RはAbleでOUTするとEnable
	/// </param>
	/// <param name='kind'>
	/// 種類
	/// </param>
	/// <param name='name'>
	/// 名称
	/// </param>
	/// <param name='category'>
	/// カテゴリ IapはIAP
	/// </param>
	/// <param name='contents'>
	/// 内容
	/// </param>
	/// <param name='cnt'>
	/// 個数
	/// </param>
	/// <param name='saleStartDate'>
	/// 先行販売開始日時
	/// </param>
	/// <param name='saleEndDate'>
	/// 	先行販売終了日時
	/// </param>
	/// <param name='discountStartDate'>
	/// 	割引開始日時
	/// </param>
	/// <param name='discountEndDate'>
	/// 	割引終了日時
	/// </param>
	/// <param name='identity'>
	/// 	識別 PはPackage
	/// </param>
	public csPackageInfo(string saleId,
						 string itemId,
						 string state,
						 string kind,
						 string name,
						 string category,
						 string contents,
						 int cnt,
						 string saleStartDate,
						 string saleEndDate,
						 string discountStartDate,
						 string discountEndDate,
						 string identity)
	{
		// The constructor takes name before category, which is not the field order. Callers must
		// pass them in the parameter order shown.
		_saleId					= saleId;
		_itemId					= itemId;
		_state					= state;
		_kind					= kind;
		_name					= name;
		_category				= category;
		_contents				= contents;
		_cnt					= cnt;
		_saleStartDate			= saleStartDate;
		_saleEndDate			= saleEndDate;
		_discountStartDate		= discountStartDate;
		_discountEndDate		= discountEndDate;
		_identity				= identity;
	} /* csPackageInfo() */

	/// <summary>
	/// ステートが "R" かどうか
	/// </summary>
	public bool isState
	{
		// Only the exact string "R" gives true. A null _state, possible through the full
		// constructor, throws here.
		get{ return _state.Equals("R") ? true : false; }
	} /* isState */

	public string Contents
	{
		get{ return _contents; }
	}
	
	public string SaleId
	{
		get{ return _saleId; }
	}

	public string ItemId
	{
		get{ return _itemId; }
	}
	
	public string Name
	{
		get{ return _name; }
	}
	
	public kIdentity Identity
	{
		get{ 
			// Only "P" maps to Package. Every other value, including empty, is General.
			kIdentity ret = kIdentity.General;
			switch(_identity) 
			{
				case "P": ret = kIdentity.Package; break;
			}
			return ret;
		}
	}
	
	/// <summary>
	/// パッケージ情報をログ出力
	/// </summary>
	public void showItemInfo()
	{
		// The format has 13 "@@" slots, filled in this argument order. Adding or removing a field
		// means changing both the format and the arguments.
		MyDebug.LogFotmat("saleId = @@, itemId = @@, state = @@, kind = @@, name = @@, category = @@, contents = @@, cnt = @@, saleStartDate = @@, saleEndDate = @@, discoundStartDate = @@, discountEndDate = @@, identity = @@",
			_saleId,
			_itemId,
			_state,
			_kind,
			_name,	
			_category,
			_contents,
			_cnt,
			_saleStartDate,
			_saleEndDate,
			_discountStartDate,
			_discountEndDate,
			_identity);
	} /* showItemInfo() */
	#endregion
} /* csPackageInfo */
