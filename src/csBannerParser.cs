/*
 * Exposes the banner table as rows keyed by the outer dictionary key, each row mapping column
 * names to string values. getDic hands back one raw row, and getList turns rows into csBannerInfo
 * objects. getList drops rows with status "Z" and rows whose platform code does not cover the
 * running platform.
 */
using System.Collections.Generic;
using UnityEngine;

public class csBannerParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kBANNER_ID = "banner_id";
	public const string kSTATE = "status";
	public const string kBANNER_PATH = "banner_path";
	public const string kTYPE = "type";
	public const string kPLATFORM = "platform";
	public const string kDETAIL = "banner_detail";
	public const string kRELEASE_DATE = "release_date";
	public const string kFINISH_DATE = "finish_date";
	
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
		return "XML/t_set_banner";
	}
	
	/// <summary>
	/// Returns the row for key, or null when it is absent. key must not be null, because
	/// Dictionary.ContainsKey throws on a null key.
	/// </summary>
	public Dictionary<string, string> getDic(string key) {
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}

	public List<csBannerInfo> getList() {
		List<csBannerInfo> ret = new List<csBannerInfo>();
		if( _dualDic != null ) {
			foreach( Dictionary<string, string> info in _dualDic.Values ) {
				bool add = false;
				
				// 有効でない場合はスルー
				if( info[kSTATE].Equals("Z") ) {
					continue;
				}
				// Android accepts platform codes "2" and "3", and every other runtime platform,
				// the editor included, accepts "1" and "3". For example, a row with platform "2"
				// is listed on an Android device but skipped elsewhere, while "3" is listed
				// everywhere.
				if( Application.platform == RuntimePlatform.Android ) {
					add = info[kPLATFORM].Equals("2") || info[kPLATFORM].Equals("3");
				} else {
					add = info[kPLATFORM].Equals("1") || info[kPLATFORM].Equals("3");
				}

				if( add ) {
					// Every column read here must exist in the row, or the dictionary indexer
					// throws KeyNotFoundException.
					ret.Add(new csBannerInfo(info[kBANNER_ID], info[kSTATE], 
						info[kBANNER_PATH], info[kPLATFORM], info[kTYPE],
						info[kDETAIL], info[kRELEASE_DATE], info[kFINISH_DATE])
					);
				}
			}
		}
		return ret;
	}
}
