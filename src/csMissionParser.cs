using System.Collections.Generic;

/// <summary>
/// Table of thief missions loaded from XML/t_mission, keyed by stage id.
/// </summary>
public class csMissionParser : csXmlParserBase {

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
		return "XML/t_mission";
	}
}
