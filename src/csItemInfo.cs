/*
 * Holds one shop item's sale record as read-only values, built empty or from raw strings and
 * numbers. Single-letter string codes become enums or flags. The status code is mapped once in the
 * constructors, while the state and identity codes are stored raw and read again on each property
 * access. There are no setters, so an instance is fixed once built. showItemInfo writes the fields
 * to the debug log.
 */
using System;

public class csItemInfo
{
	public enum kIdentity
	{
		General,
		Direct,
		Package
	}

	public enum ItemStatusTypes
	{
		Yes,
		No,
		Paid
	}

	private string _saleId = string.Empty;

	private string _itemId = string.Empty;

	private string _state = string.Empty;

	private string _kind = string.Empty;

	private string _category = string.Empty;

	private string _name = string.Empty;

	private string _contents = string.Empty;

	private int _cnt;

	private string _thumbnail = string.Empty;

	private int _coin;

	private string _saleStartDate = string.Empty;

	private string _saleEndDate = string.Empty;

	private string _discountStartDate = string.Empty;

	private string _discountEndDate = string.Empty;

	private string _identity = string.Empty;

	private bool _discountFlag;

	private ItemStatusTypes _itemStatus = ItemStatusTypes.No;

	/// <summary>
	/// True only for the exact, case-sensitive code "R"; "r" or empty gives false, and a null state
	/// passed to the full constructor throws here.
	/// </summary>
	public bool isState
	{
		get
		{
			return _state.Equals("R");
		}
	}

	public string Contents
	{
		get
		{
			return _contents;
		}
	}

	public int Cnt
	{
		get
		{
			return _cnt;
		}
	}

	public string SaleId
	{
		get
		{
			return _saleId;
		}
	}

	public string ItemId
	{
		get
		{
			return _itemId;
		}
	}

	public string Name
	{
		get
		{
			return _name;
		}
	}

	public int Coin
	{
		get
		{
			return _coin;
		}
	}

	public kIdentity Identity
	{
		get
		{
			// Any code other than "D" or "P", including empty or null, falls to default and reads
			// as General.
			switch (_identity)
			{
			default:
				return kIdentity.General;
			case "D":
				return kIdentity.Direct;
			case "P":
				return kIdentity.Package;
			}
		}
	}

	public bool DiscountFlag
	{
		get
		{
			return _discountFlag;
		}
	}

	public string Thumbnail
	{
		get
		{
			return _thumbnail;
		}
	}

	public ItemStatusTypes ItemStatus
	{
		get
		{
			return _itemStatus;
		}
	}

	/// <summary>
	/// Sets the same values as the field initializers, so a default instance reads as isState
	/// false, General identity and status No.
	/// </summary>
	public csItemInfo()
	{
		_saleId = string.Empty;
		_itemId = string.Empty;
		_state = string.Empty;
		_kind = string.Empty;
		_category = string.Empty;
		_name = string.Empty;
		_contents = string.Empty;
		_cnt = 0;
		_thumbnail = string.Empty;
		_coin = 0;
		_saleStartDate = string.Empty;
		_saleEndDate = string.Empty;
		_discountStartDate = string.Empty;
		_discountEndDate = string.Empty;
		_identity = string.Empty;
		_discountFlag = false;
		_itemStatus = ItemStatusTypes.No;
	}

	/// <summary>
	/// The status string is checked with Equals, so a null itemStatus throws a
	/// NullReferenceException before the status is set.
	/// </summary>
	public csItemInfo(string saleId, string itemId, string state, string kind, string category, string name, string contents, int cnt, string thumbnail, int coin, string saleStartDate, string saleEndDate, string discountStartDate, string discountEndDate, string itemStatus, string identity)
	{
		_saleId = saleId;
		_itemId = itemId;
		_state = state;
		_kind = kind;
		_category = category;
		_name = name;
		_contents = contents;
		_cnt = cnt;
		_thumbnail = thumbnail;
		_coin = coin;
		_saleStartDate = saleStartDate;
		_saleEndDate = saleEndDate;
		_discountStartDate = discountStartDate;
		_discountEndDate = discountEndDate;
		_identity = identity;
		// "Y" maps to Yes and "P" to Paid. Any other value, such as "N", "y" or empty, gives No.
		if (itemStatus.Equals("Y"))
		{
			_itemStatus = ItemStatusTypes.Yes;
		}
		else if (itemStatus.Equals("P"))
		{
			_itemStatus = ItemStatusTypes.Paid;
		}
		else
		{
			_itemStatus = ItemStatusTypes.No;
		}
	}

	/// <summary>
	/// This overload takes no state or sale and discount dates, so those keep their empty initial
	/// values and isState is always false.
	/// </summary>
	public csItemInfo(string saleId, string itemId, string kind, string category, string name, string contents, int cnt, string thumbnail, int coin, bool discountFlag, string itemStatus, string identity)
	{
		_saleId = saleId;
		_itemId = itemId;
		_kind = kind;
		_category = category;
		_name = name;
		_contents = contents;
		_thumbnail = thumbnail;
		_cnt = cnt;
		_coin = coin;
		_discountFlag = discountFlag;
		_identity = identity;
		if (itemStatus.Equals("Y"))
		{
			_itemStatus = ItemStatusTypes.Yes;
		}
		else if (itemStatus.Equals("P"))
		{
			_itemStatus = ItemStatusTypes.Paid;
		}
		else
		{
			_itemStatus = ItemStatusTypes.No;
		}
	}

	public void showItemInfo()
	{
		// Arguments follow the order of the @@ placeholders. _thumbnail and _itemStatus are not
		// logged.
		MyDebug.LogFotmat("saleId = @@, itemId = @@, state = @@, kind = @@, name = @@, category = @@, contents = @@, cnt = @@, coin = @@, saleStartDate = @@, saleEndDate = @@, discoundStartDate = @@, discountEndDate = @@, identity = @@, _discountFlag == @@", _saleId, _itemId, _state, _kind, _name, _category, _contents, _cnt, _coin, _saleStartDate, _saleEndDate, _discountStartDate, _discountEndDate, _identity, _discountFlag);
	}
}
