/*
 * Describes one purchasable coin product built from server strings. The full constructor derives
 * both the consumable flag and CoinType from a single type code, and maps the identity code to an
 * enum. The default constructor yields an empty consumable entry of type None. Id and price stay
 * strings and are converted to ints on every property read.
 */
using UnityEngine;

public class csCoinInfo
{
	public csCoinInfo()
	{
		this._coinId = string.Empty;
		this._name = string.Empty;
		this._price = string.Empty;
		this._contents = string.Empty;
		this._paymentId = string.Empty;
		this._discountFlag = false;
		this._coinCnt = 0;
		this._isConsumable = true;

		this._identity = CoinIdentityKind.NR;

		this._thumbnail = null;
		
		this._type = CoinType.None;
	}
	
	public csCoinInfo(string coinId, 
		string name, 
		string price, 
		string contents, 
		string paymentId, 
		bool discountFlag, 
		int coinCnt,
		string type,
		string identity,
		string thumbnail,
		string maxPurcharse)
	{
		this._coinId = coinId;
		this._name = name;
		this._price = price;
		this._contents = contents;
		this._paymentId = paymentId;
		this._discountFlag = discountFlag;
		this._coinCnt = coinCnt;
		// Only the codes "C", "K" and "P" count as consumable; "N" or any other code gives false.
		this._isConsumable = (type.Equals("C") || type.Equals("K") || type.Equals("P"));

		// サーバ側の勝手な値だから信用しません
		if(identity.Equals("NR"))
		{
			this._identity = CoinIdentityKind.NR;
		}
		else if(identity.Equals("NS"))
		{
			this._identity = CoinIdentityKind.NS;
		}
		else if(identity.Equals("FL"))
		{
			this._identity = CoinIdentityKind.FL;
		}
		else if(identity.Equals("DL"))
		{
			this._identity = CoinIdentityKind.DL;
		}
		
		this._thumbnail = thumbnail;
		this._maxPurchase = csAssistFunc.ToInt(maxPurcharse); 
		
		try
		{
			// Parsing lands on the letter member, and the increment moves to the next member. For
			// example, "K" parses to 3 and becomes DoorKey (4), and "N" becomes NonConsumable. A
			// string naming no member throws ArgumentException and yields None.
			this._type = (CoinType)System.Enum.Parse(typeof(CoinType), type);
			this._type++; // サーバのリストとズレてるので補正 ex)「"C"→Coin」になるので「Coin」にする
		}
		catch(System.ArgumentException)
		{
			this._type = CoinType.None;
		}
	}
	
	// ----------------------------------
	#region member variables

	private bool _discountFlag;
	
	private int _coinCnt;
		
	private CoinType _type;	// 通貨の種類。表示するアイコンが変わる。

	private CoinIdentityKind _identity; // DLやNS

	private string _thumbnail;

	private int _maxPurchase;

	private string _coinId = string.Empty;

	private string _name = string.Empty;

	private string _price = string.Empty;

	private string _contents = string.Empty;

	private string _paymentId = string.Empty;

	private bool _isConsumable = true;

	#endregion
	
	// ----------------------------------
	#region methods

	#endregion
	
	// ----------------------------------
	#region accessors

	public int CoinId {
		get{ return csAssistFunc.ToInt(this._coinId); }
	}
	
	public string Name {
		get{ return this._name; }
	}
	
	public int Price {
		get{ return csAssistFunc.ToInt(this._price); }
	}
	
	public string Contents {
		get{ return this._contents; }
	}

	public string PaymentId{
		get{ return this._paymentId; }
	}
	
	public bool DiscountFlag {
		get{ return this._discountFlag; }
	}

	public int CoinCnt {
		get{ return this._coinCnt; }
	}

	public bool IsConsumable
	{
		get{ return this._isConsumable; }
	}

	public CoinType Type {
		get{ return this._type; }
	}

	public CoinIdentityKind Identity {
		get{ return this._identity; }
	}
	
	public string Thumbnail {
		get{ return this._thumbnail; }
	}

	public int MaxPurchase {
		// A parsed 0 or a negative value means no limit and returns int.MaxValue, while 3 returns
		// 3; the default constructor leaves 0, so it is unlimited.
		get{ return (this._maxPurchase <= 0) ? int.MaxValue : this._maxPurchase; }
	}

	#endregion
	
	// ----------------------------------
	#region Enums

	/// コインの種類
	public enum CoinType
	{
		/// <summary>
		/// Each code letter is directly followed by the kind it maps to, so the constructor's +1
		/// step depends on this order and numbering.
		/// </summary>
		None		= 0,
		C			= 1,
		Coin		= 2,
		K			= 3,
		DoorKey		= 4,
		P			= 5,
		Package		= 6,
		N			= 7,
		NonConsumable = 8,
	}
	
	public enum CoinIdentityKind
	{
		NR,
		NS,
		FL,
		DL,
	}
	#endregion
}
