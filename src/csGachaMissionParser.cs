using System.Collections.Generic;

/// <summary>
/// Table of gacha missions loaded from XML/t_gacha_mission, keyed by mission id.
/// </summary>
public class csGachaMissionParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kMISSION_ID = "mission_id";
	public const string kREWARD_CNT = "reward_cnt";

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
		return "XML/t_gacha_mission";
	}

	/// <summary>
	/// The reward of a mission, 0 for an unknown id.
	/// </summary>
	public int getRewardCnt(string missionId) {
		if( string.IsNullOrEmpty(missionId) || !_dualDic.ContainsKey(missionId) ) {
			return 0;
		}
		return csAssistFunc.ToInt( _dualDic[missionId][kREWARD_CNT] );
	}
}
