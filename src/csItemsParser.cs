using System.Collections.Generic;

/// <summary>
/// Table of shop items loaded from XML/t_items, keyed by sale id. The same item id may be on sale
/// under several sale ids.
/// </summary>
public class csItemsParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kSALE_ID = "sale_id";
	public const string kITEM_ID = "item_id";
	public const string kSTATE = "state";
	public const string kKIND = "kind";
	public const string kCATEGORY = "category";
	public const string kNAME = "name";
	public const string kCONTENTS = "contents";
	public const string kCNT = "cnt";
	public const string kCOIN = "coin";
	public const string kSALE_STARTDATE = "sale_startdate";
	public const string kSALE_ENDDATE = "sale_enddate";
	public const string kDISCOUNT_STARTDATE = "discount_startdate";
	public const string kDISCOUNT_ENDDATE = "discount_enddate";
	public const string kTHUMBNAIL = "thumbnail";
	public const string kIDENTITY = "identity";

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
		return "XML/t_items";
	}

	public Dictionary<string, string> getDic(string key) {
		if( string.IsNullOrEmpty(key) ) {
			return null;
		}
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}

	/// <summary>
	/// Returns null for an empty or unknown sale id.
	/// </summary>
	public csItemInfo getItemInfo(string saleId) {
		return makeItemInfo( getDic(saleId) );
	}

	/// <summary>
	/// The first row selling the item id, whatever the way it is bought; null if none.
	/// </summary>
	public csItemInfo getItemInfoAtItemId(string itemId) {
		return makeItemInfo( getDicAtItemId(itemId, false) );
	}

	/// <summary>
	/// A thief mission buys its item as a general item (by sale id), so only general rows count;
	/// null if none.
	/// </summary>
	public csItemInfo getThiefMissionItemInfoAtItemId(string itemId) {
		return makeItemInfo( getDicAtItemId(itemId, true) );
	}

	private Dictionary<string, string> getDicAtItemId(string itemId, bool isGeneralOnly) {
		if( string.IsNullOrEmpty(itemId) ) {
			return null;
		}
		foreach( string key in _dualDic.Keys ) {
			Dictionary<string, string> dic = _dualDic[key];
			if( !dic[kITEM_ID].Equals(itemId) ) {
				continue;
			}
			// Identity "D" (direct) and "P" (package) are not general items; see csItemInfo.Identity.
			if( isGeneralOnly && (dic[kIDENTITY].Equals("D") || dic[kIDENTITY].Equals("P")) ) {
				continue;
			}
			return dic;
		}
		return null;
	}

	/// <summary>
	/// The master table knows nothing of the player's own items, so the item status is left at No.
	/// </summary>
	private csItemInfo makeItemInfo(Dictionary<string, string> dic) {
		if( dic == null ) {
			return null;
		}
		return new csItemInfo( dic[kSALE_ID], dic[kITEM_ID], dic[kSTATE], dic[kKIND], dic[kCATEGORY],
			dic[kNAME], dic[kCONTENTS], csAssistFunc.ToInt( dic[kCNT] ), dic[kTHUMBNAIL],
			csAssistFunc.ToInt( dic[kCOIN] ), dic[kSALE_STARTDATE], dic[kSALE_ENDDATE],
			dic[kDISCOUNT_STARTDATE], dic[kDISCOUNT_ENDDATE], string.Empty, dic[kIDENTITY] );
	}
}
