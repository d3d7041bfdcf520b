/*
 * Base container for one story stage's data. setData fills the stage scalars together. The addData
 * overloads append to one of four lists, chosen by the argument's compile-time type. The virtual
 * clearData resets them, and subclasses extend it. The get methods return the live lists, so
 * callers share and can change the same instances.
 */
using System;
using System.Collections.Generic;

/// <summary>
/// ストーリーデータの基底.
/// </summary>
public class csStoryDatas
{
	//============================================================
	protected bool _stageEndFlag;
	protected bool _sceneEndFlag;
	protected bool _routeEndFlag;
	protected bool _seasonEndFlag;
	protected bool _firstBadEndFlag;

	/// <summary>
	/// These lists are created once with the object. clearData empties them but keeps the same
	/// instances, so references handed out earlier stay valid.
	/// </summary>
	protected List<SceneData>        _sceneDataList = new List<SceneData>();
	protected List<SelectData>       _selectDataList = new List<SelectData>();
	protected List<SelectedData>     _selectedDataList = new List<SelectedData>();
	protected List<csStoryImageInfo> _afterDownloadImgList = new List<csStoryImageInfo>();
	/// <summary>
	/// clearData does not empty this list, so its keys remain after a reset.
	/// </summary>
	protected List<string>           _listUsedPosKey = new List<string>();

	protected string _sceneMasterId = string.Empty;
	protected string _stageTitle = string.Empty;
	protected string _stageSubTitle = string.Empty;
	protected string _sceneSubTitle = string.Empty;
	protected string _endType = string.Empty;

	/// <summary>
	/// Initialised as a plain SioriData; clearData resets its contents but does not replace it.
	/// </summary>
	protected SioriData _sioriData = new SioriData();

	//============================================================
	public List<string> ListUsedPosKey {
		get { return _listUsedPosKey; }
	}

	/// <summary>
	/// しおりデータを指定の型で返す.
	/// </summary>
	public T getSioriData<T>() where T : class
	{
		// The class constraint allows the as cast. If the stored object is not a T, the result is
		// null, for example when asking for SioriDataDetect while a plain SioriData is held.
		return _sioriData as T;
	}
	//============================================================

	~csStoryDatas ()
	{
		clearData();
		_sceneDataList = null;
		_selectDataList = null;
		_selectedDataList = null;
		_afterDownloadImgList = null;
		_stageTitle = null;
		_sioriData = null;
	}
	//============================================================
	public string SceneMasterId{ get{ return _sceneMasterId; }}
	public string StageTitle{ get{ return _stageTitle; }}
	public string StageSubTitle{ get{ return _stageSubTitle; }}
	public string SceneSubTitle{ get{ return _sceneSubTitle; }}
	public bool StageEndFlag{ get{ return _stageEndFlag; }}
	public bool SceneEndFlag{ get{ return _sceneEndFlag; }}
	public bool FirstBadEndFlag{ get{ return _firstBadEndFlag; }}
	public bool RouteEndFlag{ get{ return _routeEndFlag; }}
	public bool SeasonEndFlag{ get{ return _seasonEndFlag; }}
	public string EndTypeStr{ get{ return _endType; }}
	//============================================================

	public void setTestData(string sceneMasterId)
	{
		// Sets only the id; every other field keeps its previous value.
		_sceneMasterId = sceneMasterId;
	}

	/// <summary>
	/// データをセット.
	/// </summary>
	public void setData(string sceneMasterId, string stageTitle,
	                    string subTitle, string sceneSubTitle,
	                    bool stageEndFlag, bool sceneEndFlag,
	                    bool routeEndFlag, bool seasonEndFlag,
	                    string stageEndType, bool firstBadEndFlag)
	{
		_sceneMasterId = sceneMasterId;
		_stageTitle = stageTitle;
		_stageSubTitle = subTitle;
		_sceneSubTitle = sceneSubTitle;
		_stageEndFlag = stageEndFlag;
		_sceneEndFlag = sceneEndFlag;
		_routeEndFlag = routeEndFlag;
		_seasonEndFlag = seasonEndFlag;
		_firstBadEndFlag = firstBadEndFlag;
		_endType = stageEndType;
	}
	//============================================================

	/// <summary>
	/// データを削除.
	/// </summary>
	public virtual void clearData()
	{
		// _sceneSubTitle, _routeEndFlag and _seasonEndFlag are not reset here and keep their
		// values until the next setData.
		_sceneMasterId = string.Empty;
		_stageTitle = string.Empty;
		_stageSubTitle = string.Empty;
		_sioriData.clearData();
		_stageEndFlag = false;
		_sceneEndFlag = false;
		_firstBadEndFlag = false;
		_endType = string.Empty;

		_sceneDataList.Clear();
		_selectDataList.Clear();
		_selectedDataList.Clear();
		_afterDownloadImgList.Clear();
	}
	//============================================================

	public List<SceneData> getDataList()
	{
		return _sceneDataList;
	}

	/// <summary>
	/// The overload is picked at compile time, so a SceneDataDetect typed as SceneData lands in the
	/// scene list.
	/// </summary>
	public void addData(SceneData data)
	{
		_sceneDataList.Add(data);
	}
	//============================================================

	public List<SelectData> getSelectList()
	{
		return _selectDataList;
	}

	public void addData(SelectData data)
	{
		_selectDataList.Add(data);
	}
	//============================================================

	public List<SelectedData> getSelectedList()
	{
		return _selectedDataList;
	}

	/// <summary>
	/// ローカルIDに一致する選択済みデータのリンクを返す.
	/// </summary>
	public string getSelectedDataAtLocalId(string localId)
	{
		// Returns the link of the first entry whose localId matches, or null when none matches.
		// With duplicate ids, later entries are never reached.
		string link = null;
		foreach (SelectedData data in _selectedDataList)
		{
			if (data.localId.Equals(localId))
			{
				link = data.link;
				break;
			}
		}
		return link;
	}

	public void addData(SelectedData data)
	{
		_selectedDataList.Add(data);
	}
	//============================================================

	public List<csStoryImageInfo> getAfterDownloadList()
	{
		return _afterDownloadImgList;
	}

	public void addData(csStoryImageInfo data)
	{
		_afterDownloadImgList.Add(data);
	}
	//============================================================
}
