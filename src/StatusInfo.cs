/*
 * Holds the player's status values: HP, level, points, coin balances, HP recovery times and
 * purchase state. Coin is recomputed as free plus paid coins whenever either part is assigned, and
 * subCoinForThief spends free coins before paid ones. Setters normalize date strings: recovery
 * times turn "0" into empty, and the last purchase date keeps only strings of the expected length.
 * The purchase-history checks then compare that date with the device date.
 */
using UnityEngine;
using System;

/// <summary>
/// ステータス情報クラス.
/// </summary>
[Serializable]
public class StatusInfo
{
	[SerializeField]
	int _hp;
	[SerializeField]
	int _favoCharNo;
	[SerializeField]
	int _level;
	[SerializeField]
	int _kitaPoint;
	[SerializeField]
	int _icPoint;
	[SerializeField]
	int _coin;

	/*所持コインのうち無料分の枚数*/
	int _freeCoin;
	/*所持コインのうち課金分の枚数*/
	int _chargeCoin;
	[SerializeField]
	string _nextHPRecoveryDateTime;
	[SerializeField]
	string _fullHPRecoveryDateTime;
	[SerializeField]
	string _openSceGroupId;
	/// <summary>
	/// null means no purchase on record; the setter stores null for any value it rejects.
	/// </summary>
	string _lastPurchaseDate = null;
	/*コイン消費可能量*/
	int _canBillingCoin = -1;
	/////////////////////////////////
	#region USE_BILLING
	/////////////////////////////////

	// constructor.
	public StatusInfo() { }

	/// <summary>
	///  「最後の課金実施日」が有効か？
	/// </summary>
	public bool isHavepurchaseHistory
	{
		get
		{
			return (!string.IsNullOrEmpty(_lastPurchaseDate));
		}
	}
	/// <summary>
	///   本日課金済みか？
	/// </summary>
	public bool isHavePurchaseHistoryToday
	{
		get
		{
			bool o_ret = false;
			if (isHavepurchaseHistory == true)
			{
				// Only the calendar dates are compared, so any purchase time on the same device
				// date counts as today.
				var date = csTimeChecker.getInstance.getDeviceDate().Date;
				var purchaseDate = csTimeChecker.getInstance.getDateTimeFromStr(LastPurchaseDate).Date;
				o_ret = date.Equals(purchaseDate);
			}
			return o_ret;
		}
	}


	public string LastPurchaseDate
	{
		get { return (this._lastPurchaseDate); }
		set
		{
			// "0000/00/00 00:00:00" を有効文字列パターンと判定する
			if (!string.IsNullOrEmpty(value) && (value.Length == ("0000/00/00 00:00:00").Length))
			{
				this._lastPurchaseDate = value;
			}
			else
			{
				// 初期化
				this._lastPurchaseDate = null;
			}
		}
	}
	public int canBillingCoin
	{
		get { return _canBillingCoin; }
		set
		{
			_canBillingCoin = value;
		}
	}
	/////////////////////////////////
	#endregion USE_BILLING
	/////////////////////////////////

	public int HP
	{
		get
		{
			return _hp;
		}
		set
		{
			_hp = value;
		}
	}
	public int FavoCharNo
	{
		get
		{
			return _favoCharNo;
		}
		set
		{
			_favoCharNo = value;
		}
	}
	public int Level
	{
		get
		{
			return _level;
		}
		set
		{
			_level = value;
		}
	}
	public int KitaPoint
	{
		get
		{
			return _kitaPoint;
		}
		set
		{
			_kitaPoint = value;
		}
	}
	public int IcPoint
	{
		get
		{
			return _icPoint;
		}
		set
		{
			_icPoint = value;
		}
	}
	public int Coin
	{
		get
		{
			return _coin;
		}
		set
		{
			_coin = value;
		}
	}
	public int FreeCoin
	{
		get
		{
			return _freeCoin;
		}
		set
		{
			_freeCoin = value;
			// A value assigned directly to Coin is replaced by this sum the next time either part
			// is set.
			Coin = _freeCoin + _chargeCoin;
		}
	}

	public int ChargeCoin
	{
		get
		{
			return _chargeCoin;
		}
		set
		{
			_chargeCoin = value;
			Coin = _freeCoin + _chargeCoin;
		}
	}

	public string NextHPRecoveryDateTime
	{
		get
		{
			return _nextHPRecoveryDateTime;
		}
		set
		{
			// value must not be null, because Equals is called on it.
			if (value.Equals("0"))
			{
				_nextHPRecoveryDateTime = string.Empty;
			}
			else
			{
				_nextHPRecoveryDateTime = value;
			}

		}
	}
	public string FullHPRecoveryDateTime
	{
		get
		{
			return _fullHPRecoveryDateTime;
		}
		set
		{
			if (value.Equals("0"))
			{
				_fullHPRecoveryDateTime = string.Empty;
			}
			else
			{
				_fullHPRecoveryDateTime = value;
			}

		}
	}
	public string OpenSceGroupId
	{
		get
		{
			return _openSceGroupId;
		}
		set
		{
			_openSceGroupId = value;
		}
	}

	public bool IsMapNewOpen
	{
		get
		{
			// True while a newly opened scenario group id is set; clearData sets it back to null.
			return (!string.IsNullOrEmpty(_openSceGroupId));
		}
	}

	public void clearData()
	{
		_hp = 0;
		_favoCharNo = 0;
		_level = 0;
		_kitaPoint = 0;
		_icPoint = 0;
		_coin = 0;
		_nextHPRecoveryDateTime = null;
		/// ユーザデータのクリアはサーバ接続前であるべきなので
		/// DB側が保持している課金者情報、「コイン消費可能量」は無効値で初期化しておく.
		_canBillingCoin = -1;
		_openSceGroupId = null;
	}

	/// コインを消費する. 無料分から先に消費し、不足分を課金分から消費する.
	public void subCoinForThief(int val)
	{
		// Example: with free 3, paid 10 and val 5, free drops to -2, paid becomes 8, free is set
		// to 0 and Coin ends at 8. If val is larger than the total, paid coins go below zero; for
		// example, free 3, paid 2 and val 10 leave paid at -5.
		FreeCoin -= val;
		if (FreeCoin < 0)
		{
			// 無料分の不足分を課金分から引く
			ChargeCoin += FreeCoin;
			FreeCoin = 0;
		}
	}
}
