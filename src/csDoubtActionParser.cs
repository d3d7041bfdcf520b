/*
 * Exposes the doubt-action table, and collects for one stage the csDoubtPartActionInfo entries
 * carrying image, position and delay. Numeric columns are converted with csAssistFunc.
 */
using System;
using System.Collections.Generic;


public class csDoubtActionParser : csXmlParserBase {
	
	// ***************************************
	// CONSTANT
	// ***************************************

	public const string kKEY_DOUBT_ACTION_ID = "doubt_action_id";
	public const string kKEY_SCE_STAGE_ID    = "sce_stage_id";
	public const string kKEY_IMAGE           = "image";
	public const string kKEY_X_POS           = "x_pos";
	public const string kKEY_Y_POS           = "y_pos";
	public const string kKEY_DELAY           = "delay";
	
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
		return "XML/t_doubt_action";
	}
	
	/// <summary>
	/// Returns null for a null, empty or unknown key.
	/// </summary>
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
	/// Returns null, not an empty list, when no row's sce_stage_id equals stageId, which includes a
	/// null stageId, so callers must null-check. The list is created on the first match and filled
	/// in dictionary enumeration order.
	/// </summary>
	public List<csDoubtPartActionInfo> GetDoubtActionList(string stageId){

		List<csDoubtPartActionInfo> list = null;
		
		foreach( string key in _dualDic.Keys ) {
			
			// The key comes from the table's own keys, so this lookup always finds its row.
			Dictionary<string, string> dic = getDic( key );

			if( dic[ kKEY_SCE_STAGE_ID ].Equals(stageId) )
			{
				if( list == null )
				{
					list = new List<csDoubtPartActionInfo>();
				}

				string doubtActionId = dic[ kKEY_DOUBT_ACTION_ID ];
				string sceStageId = dic[ kKEY_SCE_STAGE_ID ];
				string image = dic[ kKEY_IMAGE ];
				int    x_pos = csAssistFunc.ToInt( dic [ kKEY_X_POS ] );
				int    y_pos = csAssistFunc.ToInt( dic [ kKEY_Y_POS ] );
				float  delay = csAssistFunc.ToFloat ( dic [ kKEY_DELAY ] );
				
				csDoubtPartActionInfo info = new csDoubtPartActionInfo(
					doubtActionId, sceStageId, image, x_pos, y_pos, delay );
				
				list.Add( info );
			}
		}
		return list;
	}
}
