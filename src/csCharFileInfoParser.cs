/*
 * Exposes the character-file table and builds a csCharFileInfo entry for every row.
 * CharFileInfoList marks an entry unlocked when it has no unlock stage, or when its unlock stage
 * appears in the given list. It also fetches a prefix for the entry's icon through the
 * csGameManager obtained from C.GM().
 */
using System.Collections.Generic;

public class csCharFileInfoParser : csXmlParserBase {

	// ***************************************
	// CONSTANT
	// ***************************************
	public const string kKEY_KEY = "key";
	public const string kKEY_CHAR_NO = "char_no";
	public const string kKEY_UNLOCK_STAGE_ID = "unlock_stage_id";
	public const string kKEY_INFO_ICON = "info_icon";
	public const string kKEY_INFO_FILE = "info_file";
	public const string kKEY_INFO_TEXT = "info_text";
	public const string kKEY_SORT = "sort";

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
		return "XML/t_char_file_info";
	}

	public Dictionary<string, string> getDic(string key) {
		if( _dualDic.ContainsKey(key) ) {
			return _dualDic[key];
		}
		return null;
	}

	/// <summary>
	/// Builds one entry per row in dictionary enumeration order. The sort column is only passed on
	/// and is not applied here.
	/// </summary>
	public List<csCharFileInfo> CharFileInfoList( List<string> goodStageIdList )
	{
		csGameManager gm = C.GM();
		List<csCharFileInfo> list = new List<csCharFileInfo>();
		foreach (string key in _dualDic.Keys)
		{
			Dictionary<string, string> info = _dualDic [key];
			string key_ = info [ kKEY_KEY ];
			int charNo = csAssistFunc.ToInt ( info [ kKEY_CHAR_NO ] );
			string unlockStageId = info [ kKEY_UNLOCK_STAGE_ID ];
			string infoIcon = info [ kKEY_INFO_ICON ];
			string infoFile = info [ kKEY_INFO_FILE ];
			string infoText = info [ kKEY_INFO_TEXT ];
			int sort = csAssistFunc.ToInt( info [ kKEY_SORT ] );
			// The list is searched only when unlockStageId is non-empty, so goodStageIdList is
			// touched only for rows that name an unlock stage. A match requires exact string
			// equality.
			bool check = string.IsNullOrEmpty( unlockStageId ) || 
				goodStageIdList.Find(x => x.Equals(unlockStageId))!=null;
			string prefix = gm.StrMgr.CharInfo.getFileName( infoIcon );
			csCharFileInfo data = new csCharFileInfo( key_, charNo, unlockStageId, infoIcon,
				infoFile, infoText, sort, check,prefix);
			list.Add( data );
		}
		return list;
	}
}
