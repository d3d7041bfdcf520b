using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// チュートリアル管理.
/// Finds the tutorial of the master data that a trigger (start type and detail) starts, plays it once
/// through csTutorial and notes it as seen in "tt.ztx", the list csTutorialMasterParser skips. One
/// tutorial plays at a time.
/// </summary>
public class csTutorialManager
{
	public delegate void TutorialCallback(csTutorialMasterInfo info);

	// Seen tutorial ids, ':'-separated (read by csTutorialMasterParser.GetList).
	private const string kSEEN_FILE = "tt.ztx";

	// The manager of the tutorial playing now.
	private static csTutorialManager _playing = null;

	private csTutorialMasterInfo _loadingTutorialMasterInfo;
	private TutorialCallback _onEnd;
	private csTutorial _tutorial;
	private csStoryDataManager _storyDataManager = new csStoryDataManager();

	/// <summary>
	/// The tutorial playing.
	/// </summary>
	public csTutorialMasterInfo LoadingTutorialMasterInfo {
		get { return _loadingTutorialMasterInfo; }
	}

	/// <summary>
	/// Starts the unseen tutorial that this trigger starts. True when one started: the caller then waits
	/// for onEnd, which is called when it ends. False when there is none (or one is already playing),
	/// and onEnd is not called.
	/// </summary>
	public static bool CheckTutorial(csTutorialMasterInfo.StartType type, string detail, TutorialCallback onEnd = null)
	{
		if (IsTutorial()) {
			return false;
		}
		csTutorialMasterInfo info = findTutorial(type, detail);
		if (info == null) {
			return false;
		}
		_playing = new csTutorialManager();
		_playing.play(info, onEnd);
		return true;
	}

	/// <summary>
	/// Whether CheckTutorial would start one now, without starting it.
	/// </summary>
	public static bool PrepareCheckTutorial(csTutorialMasterInfo.StartType type, string detail)
	{
		return !IsTutorial() && findTutorial(type, detail) != null;
	}

	/// <summary>
	/// Whether an unseen tutorial of this start type is left.
	/// </summary>
	public static bool HaveTutorialWithType(csTutorialMasterInfo.StartType type)
	{
		foreach (csTutorialMasterInfo info in C.GM().StrMgr.TutorialMaster.GetList()) {
			if (info.StartTutorialType == type) {
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A tutorial is playing (one left behind with its scene does not count).
	/// </summary>
	public static bool IsTutorial()
	{
		return _playing != null && _playing._tutorial != null;
	}

	/// <summary>
	/// Reports the seen tutorials to the server. False when there are none and nothing was sent;
	/// otherwise onOk (with the ids) or onError is called with the reply.
	/// </summary>
	public static bool sendMyEndTutorial(System.Action<string[]> onOk, System.Action onError)
	{
		string seen = csFileManager.readFile(kSEEN_FILE);
		if (string.IsNullOrEmpty(seen)) {
			return false;
		}
		string[] ids = seen.Split(':');
		string[] param = new string[] { "tutorial_master_id", seen };
		csGameManager gm = C.GM();
		gm.NetMgr.SendPacket(param, csNetManager.Url_Type.MyEndTutorial, gm.gameObject,
			(csNetManager.Url_Type type, string jsonStr) => {
				onOk(ids);
				return true;
			},
			(csNetManager.Url_Type type, string jsonStr) => {
				onError();
				return true;
			});
		return true;
	}

	/// <summary>
	/// A tutorial button was pressed: the button registered under key ("tutorialId:event") is pressed
	/// in the game.
	/// </summary>
	public void sendBtnEvent(string key)
	{
		csGameManager.SendEvent(key);
	}

	/// <summary>
	/// The first unseen tutorial with this start type and detail, shown in this scene (an empty scene
	/// column fits any scene).
	/// </summary>
	private static csTutorialMasterInfo findTutorial(csTutorialMasterInfo.StartType type, string detail)
	{
		string typeDetail = (detail == null) ? string.Empty : detail;
		foreach (csTutorialMasterInfo info in C.GM().StrMgr.TutorialMaster.GetList()) {
			if (info.StartTutorialType == type && info.TypeDetail.Equals(typeDetail)
				&& (string.IsNullOrEmpty(info.Scene) || info.Scene.Equals(Application.loadedLevelName))) {
				return info;
			}
		}
		return null;
	}

	private void play(csTutorialMasterInfo info, TutorialCallback onEnd)
	{
		_loadingTutorialMasterInfo = info;
		_onEnd = onEnd;

		csTutorialDataParser tutorialData = C.GM().StrMgr.TutorialData;
		List<csTutorialMasterInfo> infoList = new List<csTutorialMasterInfo>();
		infoList.Add(info);
		tutorialData.makeSceneDataList(infoList);
		List<SceneData> scenario = tutorialData.getScenario(info.TutorialMasterId);

		_tutorial = csTutorial.GetTutorialWithInfo(C.MAINROOT(), this, _storyDataManager, scenario);
		_tutorial.evTutorialEnd += evTutorialEnd;
	}

	private void evTutorialEnd(csTutorial tutorial)
	{
		string seen = csFileManager.readFile(kSEEN_FILE);
		string id = _loadingTutorialMasterInfo.TutorialMasterId;
		csFileManager.writeFile(kSEEN_FILE, string.IsNullOrEmpty(seen) ? id : seen + ":" + id);

		_tutorial = null;
		if (_playing == this) {
			_playing = null;
		}
		if (_onEnd != null) {
			_onEnd(_loadingTutorialMasterInfo);
		}
	}
}
