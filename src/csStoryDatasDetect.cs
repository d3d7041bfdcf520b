/*
 * Detective-mode story data. SuspectData holds per-suspect values parsed from strings.
 * SuspectMasterData holds a suspect id, a limit and a decision link used to check input.
 * csStoryDatasDetect adds group, detect, suspect and decision ids plus two suspect lists to the
 * base story data. Those lists are filled by its add methods, and master entries are looked up by
 * suspect id. The trailing subclasses add nothing except a play count in SioriDataDetect.
 */
using System;
using System.Collections.Generic;

//容疑者ごとに持ち歩く.
public class SuspectData {
	//============================================================
	protected int           _charNo;
	protected int           _pt;
	protected int           _playCnt;
	protected string        _suspectId = string.Empty;
	protected string        _relationship = string.Empty;
	protected string        _hint = string.Empty;
	/// <summary>
	/// The constructor fills only _link; _linkOver and _linkMax keep their empty initial value in
	/// this class.
	/// </summary>
	protected string        _link = string.Empty, _linkOver = string.Empty, _linkMax = string.Empty;
	
	//============================================================
	public SuspectData(string suspectId, string charNo, string relationship, string pt, string hint,
	                   string link, string PlayCnt) {
		_suspectId = suspectId;
		// The three numeric fields are converted from text with csAssistFunc.ToInt.
		_charNo = csAssistFunc.ToInt(charNo);
		_relationship = relationship;
		_pt     = csAssistFunc.ToInt(pt);
		_hint   = hint;
		_link   = link;
		_playCnt = csAssistFunc.ToInt(PlayCnt);
	}
	//============================================================
	public string SuspectId{ get{ return _suspectId; }}
	public int CharNo{ get{ return _charNo; }}
	public string Relationship{ get{ return _relationship; }}
	public int PT{ get{ return _pt; }}
	public string Hint{ get{ return _hint; }}
	public string Link{ get{ return _link; }}
	public string LinkOver{ get{ return _linkOver; }}
	public string LinkMax{ get{ return _linkMax; }}
	public int PlayCnt{ get { return _playCnt; } }

}

//容疑者入力の検証用情報.
public class SuspectMasterData
{
	//============================================================
	int _limit = 0;
	string _suspectId = string.Empty;
	string _linkDicision = string.Empty;

	//============================================================
	public SuspectMasterData (string suspectId, string limit, string linkDicision) {
		_suspectId = suspectId;
		_limit = csAssistFunc.ToInt(limit);
		_linkDicision = linkDicision;
	}
	//============================================================
	public string SuspectId{ get{ return _suspectId; }}
	public int   Limit{ get{ return _limit; }}
	public string LinkDicision{ get{ return _linkDicision; }}

}

public class csStoryDatasDetect : csStoryDatas
{
	//============================================================
	
	protected string _groupId;
	protected string _detectId;
	protected string _suspectId;
	protected string _decisionId;
	
	protected List<SuspectData>        _listSuspectData = new List<SuspectData>();
	protected List<SuspectMasterData>  _listSuspectMasterData = new List<SuspectMasterData>();
	
	//============================================================
	public List<SuspectData> ListSuspectData {
		get { return _listSuspectData; }
	}
	//============================================================
	public List<SuspectMasterData> ListSuspectMasterData {
		get { return _listSuspectMasterData; }
	}
	//============================================================
	public string GroupId {
		get { return _groupId; }
	}
	public string DetectId {
		get { return _detectId; }
	}
	public string SuspectId {
		get { return _suspectId; }
	}
	public string DecisionId {
		get { return _decisionId; }
	}
	//============================================================
	
	~csStoryDatasDetect ()
	{
	}
	//============================================================
	public void setData(string sceneMasterId, string stageTitle,
		                string stageSubTitle, string sceneSubTitle,
		                bool stageEndFlag, bool sceneEndFlag,
		                bool routeEndFlag, string stageEndType, bool firstBadEndFlag,
		                string groupId, string detectId, string suspectId, string decisionId )
	{
		// This is an overload, not an override. The ten-argument call resolves to the base
		// setData, and seasonEndFlag is always passed as false.
		setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle,
		             stageEndFlag, sceneEndFlag, routeEndFlag, false, stageEndType, firstBadEndFlag);
		
		_groupId = groupId;
		_suspectId = suspectId;
		_detectId = detectId;
		_decisionId = decisionId;
	}
	//============================================================
	
	/// <summary>
	/// データを削除.
	/// </summary>
	public override void clearData()
	{
		// The base reset runs first; then the detective ids and both suspect lists are cleared.
		base.clearData();
		
		_groupId = string.Empty;
		_suspectId = string.Empty;
		_detectId = string.Empty;
		_decisionId = string.Empty;
		
		_listSuspectData.Clear();
		_listSuspectMasterData.Clear();
	}
	//============================================================
	
	public void addSuspectData(SuspectData data)
	{
		_listSuspectData.Add(data);
	}
	//============================================================
	public void addSuspectMasterData(SuspectMasterData data)
	{
		_listSuspectMasterData.Add(data);
	}
	//============================================================
	
	//検証用.
	public SuspectMasterData getSuspectMasterData(string suspectId)
	{
		// Linear scan returning the first entry with an equal SuspectId, or null when none
		// matches. Callers must handle null.
		SuspectMasterData checkData = null;
		
		for (int i = 0; i < _listSuspectMasterData.Count; ++i)
		{
			SuspectMasterData tmpData = _listSuspectMasterData[i];
			if (tmpData.SuspectId.Equals(suspectId))
			{
				checkData = tmpData;
				break;
			}
		}
		return checkData;
	}
	//============================================================
}




//======================================
//======================================
// 以下、テスト用クラスをデフォ設定
//======================================
//======================================

// データ群を取ってくっつける
public class RowDetectData : csStory.RowData
{
}



/// <summary>
/// Empty subclasses of the story row types.
/// </summary>
public class SceneDataDetect : SceneData
{
}

public class SelectDataDetect : SelectData
{
}

public class SelectedDataDetect : SelectedData
{
}

public class SioriDataDetect : SioriData
{
	// 体力消費回数
	public int sioriSuspectPlayCnt;

	/// <summary>
	/// Only the base reset runs here.
	/// </summary>
	public override void clearData()
	{
		base.clearData();
	}
}
