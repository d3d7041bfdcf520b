/*
 * Exposes the coin table keyed by coin id and converts rows into csCoinInfo objects. Only rows
 * whose state is "R" are ever converted, and getCoinList further keeps only rows of type "C".
 * Lookup works by coin id or by the a_payment_id column. The thumbnail and buying_limits columns
 * are optional and become null when absent, while every other column read must be present.
 */
using System.Collections.Generic;

public class csCoinParser : csXmlParserBase {
	
	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kCOIN_ID       = "coin_id";
	public const string kCNT           = "cnt";
	public const string kNAME          = "name";
	public const string kUSD           = "usd";
	public const string kCONTENT       = "contents";
	public const string kPRICE         = "price";
	public const string kPRICE_DISCOUNT= "price_discount";
	public const string kCONTENTS      = "contents";
	public const string kSTATE         = "state";
	public const string kA_PAYMENT_ID  = "a_payment_id";
	public const string kI_PAYMENT_ID  = "i_payment_id";
	public const string kTYPE          = "type";
	public const string kIDENTITY      = "identity";
	public const string kTHUMBNAIL     = "thumbnail";
	public const string kPURCHARGE_MAX_CNT = "buying_limits";
	
	// ***************************************
	// PROPERTY
	// ***************************************
	public Dictionary<string, Dictionary<string, string>> Dic {
		get { return _dualDic; }
		set { _dualDic = value; }
	}

	// ***************************************
	// FUNCTION
	// ***************************************
	protected override bool isDual() {
		return true;
	}

	protected override string getXmlFileName() {
		return "XML/t_coins";
	}
	
	/// <summary>
	/// Returns 0 when no table is loaded. Otherwise it returns the raw row count, including rows
	/// the builders below would skip.
	/// </summary>
	public int CoinItemCount() {
		if( _dualDic == null ) {
			return 0;
		}
		return _dualDic.Count;
	}

	/// <summary>
	/// Returns null for an unknown coin id or for a state other than "R". This is the only builder
	/// that derives the discount flag: it is true whenever price_discount is anything but "0", so
	/// "10" and an empty string both give true.
	/// </summary>
	public csCoinInfo getCoinInfoWithCoinId( string coinId ) {
		Dictionary<string, string> dic = getDic (coinId);
		csCoinInfo dat = null;
		if (dic != null && dic[kSTATE].Equals("R")) {
			string iosId = null;
				iosId = dic[kA_PAYMENT_ID];
			string name = dic[kNAME];
			string price = dic[kPRICE];
			string content = dic["contents"];
			bool   margin = !dic[kPRICE_DISCOUNT].Equals("0");
			int    cnt = csAssistFunc.ToInt( dic[kCNT] );
			string type = dic[kTYPE];
			string identity = dic[kIDENTITY];
			string thumbnail = dic.ContainsKey(kTHUMBNAIL) ? dic[kTHUMBNAIL] : null;
			string maxCnt = dic.ContainsKey(kPURCHARGE_MAX_CNT) ? dic[kPURCHARGE_MAX_CNT] : null;
			dat = new csCoinInfo (coinId, name, price, content, iosId, margin, cnt, type, identity, thumbnail,maxCnt);
		}
		return dat;
	}

	/// <summary>
	/// Returns the row or null. A null key makes ContainsKey throw, so getCoinInfoWithCoinId must
	/// not receive null.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}
	
	/// <summary>
	/// Linear scan that returns the first row, in enumeration order, whose state is "R" and whose
	/// a_payment_id equals paymentId by string value.
	/// </summary>
	public Dictionary<string, string> getDicWithPaymentId( string paymentId ) {
		foreach( string coinId in _dualDic.Keys ) {
			Dictionary<string, string> dic = _dualDic[coinId];
			if (!dic[kSTATE].Equals("R")) {
				continue;
			}
				if (dic[kA_PAYMENT_ID] == paymentId) {
					return dic;
				}
		}
		return null;
	}

	/// <summary>
	/// Builds from the payment-id match with the discount flag fixed to false, taking the coin id
	/// from the row's coin_id column.
	/// </summary>
	public csCoinInfo getCoinInfoWithPaymentId( string paymentId ) {
		Dictionary<string, string> dic = getDicWithPaymentId(paymentId);
		if( object.ReferenceEquals(dic, null) ) {
			return null;
		}
		string maxCnt = dic.ContainsKey(kPURCHARGE_MAX_CNT) ? dic[kPURCHARGE_MAX_CNT] : null;
		csCoinInfo dat = new csCoinInfo( dic[kCOIN_ID], dic[kNAME], dic[kPRICE], dic[kCONTENTS], dic[kA_PAYMENT_ID],
			false, csAssistFunc.ToInt( dic[kCNT] ), dic[kTYPE], dic[kIDENTITY], dic.ContainsKey(kTHUMBNAIL) ? dic[kTHUMBNAIL] : null,maxCnt );
		return dat;
	}

	/// <summary>
	/// Returns an empty list rather than null when no table is loaded. For example, a row with
	/// state "R" and type "C" is listed, while any other type or state is skipped.
	/// </summary>
	public List<csCoinInfo> getCoinList() {
		List<csCoinInfo> ret = new List<csCoinInfo>();

		if( _dualDic == null ) {
			return ret;
		}
		foreach( string key in _dualDic.Keys ) {
			Dictionary<string, string> dic = _dualDic[key];
			if( !dic[kSTATE].Equals("R") ) {
				continue;
			}
			// Coinのみ対象とする
			if( !dic[kTYPE].Equals("C") ) {
				continue;
			}
			string iosId = null;
				iosId = dic[kA_PAYMENT_ID];
			string maxCnt = dic.ContainsKey(kPURCHARGE_MAX_CNT) ? dic[kPURCHARGE_MAX_CNT] : null;
			csCoinInfo dat = new csCoinInfo(
					dic[kCOIN_ID], dic[kNAME], dic[kPRICE], dic[kCONTENTS],
					iosId, false,
					csAssistFunc.ToInt( dic[kCNT] ), dic[kTYPE], dic[kIDENTITY], dic.ContainsKey(kTHUMBNAIL) ? dic[kTHUMBNAIL] : null,
					maxCnt);
			ret.Add( dat );
		}
		return ret;
	}
}
