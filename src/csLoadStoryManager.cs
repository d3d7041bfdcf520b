/*
 * Fetches a story scenario from the server, turns the JSON reply into story data and then notifies
 * a caller object by SendMessage once images are ready. LoadScenario remembers the callback target
 * and sends the request, and receiveData handles the reply: it checks the result, may compare it
 * against the scenario kept in storage, clears the story data and starts the parsing coroutine.
 * That coroutine fills the story data over several frames, then loadImageCheckProc queues
 * downloads, polls until they end and lists next-scenario images. LoadImages reaches
 * evFinishResourcesLoad, which clears isLoading, saves the scenario text and fires the callback.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System;

public class csLoadStoryManager : MonoBehaviour
{
	/// <summary>
	/// Can be set in the Inspector; if left empty, receiveData adds one on the first successful
	/// reply.
	/// </summary>
	[SerializeField]
	private	csDownloadManager	_downloadManager;
	private csStoryDatas		_storyDatas;
	private csStoryDataManager	_dataManager;
	private csNetManager		_netManager;
	/// <summary>
	/// Created by Awake or Init; its finish and progress events are routed into
	/// evFinishResourcesLoad and evProgressResourceLoad.
	/// </summary>
	private csStoryResourceLoadManager _resourceLoadmanager;

	/// <summary>
	/// Set true by LoadScenario, and back to false when loading finishes or when an STGetScenario
	/// request fails.
	/// </summary>
	[HideInInspector]
	public bool		isLoading = false;

	/// <summary>
	/// Listeners get ready-made text: a localized status line, a localized percentage line, or the
	/// used heap in whole megabytes.
	/// </summary>
	public delegate void ProcessName(string name);
	public delegate void	ProcessPersent(string per);
	public delegate void ProcessMemory(string heapSize);
	public event ProcessName evProcessName;
	public event ProcessPersent evProcessPersent;
	public event ProcessMemory evProcessMemory;

	/// <summary>
	/// Raw JSON text of the stored scenario, replaced by the new reply when comparison is on;
	/// DoFinishCall writes it back to storage.
	/// </summary>
	private string _lastScenario = null;
	private bool _loaddingAscyncFlag = false;
	/// <summary>
	/// Makes sure the resource loader exists even if Init is never called.
	/// </summary>
	void Awake()
	{
		if (_resourceLoadmanager == null)
		{
			initResourceLoadManager();
		}
	}
	/// <summary>
	/// The null check lets both Awake and Init call this while adding only one component and
	/// subscribing the handlers once.
	/// </summary>
	private void initResourceLoadManager()
	{
		if (_resourceLoadmanager == null)
		{
			_resourceLoadmanager = gameObject.AddComponent<csStoryResourceLoadManager>();
			_resourceLoadmanager.evFinished += evFinishResourcesLoad;
			_resourceLoadmanager.evProgress += evProgressResourceLoad;
		}
	}
	/// <summary>
	/// Must run before LoadScenario, because the reply handler and the parser write into
	/// _storyDatas and _dataManager. Resetting _lastScenario keeps text from an earlier load from
	/// being saved again.
	/// </summary>
	public void Init(csStoryDataManager dataManager, csStoryDatas storyDatas)
	{
		_lastScenario = null;

		_dataManager = dataManager;
		_storyDatas = storyDatas;
		if (_resourceLoadmanager == null)
		{
			initResourceLoadManager();
		}
		_resourceLoadmanager.Init(_dataManager);
	}

	/// <summary>
	/// Stops pending downloads and unhooks the loader events, so its callbacks no longer reach this
	/// object.
	/// </summary>
	void OnDestroy()
	{
		if (_downloadManager != null)
		{
			_downloadManager.stopAllDownload();
		}
		_dataManager = null;
		_storyDatas = null;
		_resourceLoadmanager.evFinished -= evFinishResourcesLoad;
		_resourceLoadmanager.evProgress -= evProgressResourceLoad;
		_resourceLoadmanager = null;
	}

	/// <summary>
	/// Target object and method name for the finish notification, both set by LoadScenario and read
	/// in DoFinishCall.
	/// </summary>
	private GameObject		_objCallBack = null;
	private string			_messageCallBack = null;
	private bool IsDifferenceLoad;
	/// <summary>
	/// The request arguments and URL type go straight to the net manager. The type also picks the
	/// parsing branch in receiveData. o and s must name a live object and a method it has, because
	/// they are used only at the very end.
	/// </summary>
	public void LoadScenario(string[] str,
		csNetManager.Url_Type type,
		GameObject o,
		string s,
		bool isDifferenceLoad
		)
	{
		isLoading = true;

		if (evProcessName != null)
			evProcessName(C.GM().GetLocalStringFromXML("LT000009"));

		if (evProcessMemory != null)
			evProcessMemory((Profiler.usedHeapSize / (1024 * 1024)).ToString());

		_objCallBack = o;
		_messageCallBack = s;
		IsDifferenceLoad = isDifferenceLoad;

		// The stored scenario is read before the request goes out, so it is ready when receiveData
		// compares it with the reply.
		if (C.IsCompareStoryJSon)
		{
			// ストレージに保存されている最新シナリオをロードする
			_lastScenario = LoadLastScenario();
		}

		// The net manager is fetched from the shared game manager on first use and cached.
		if (_netManager == null)
		{
			_netManager = csGameManager.ShareInstance<csGameManager>().NetMgr;
		}
		_netManager.SendPacket(str, type, gameObject, receiveData);
	}

	/// <summary>
	/// Polls every 0.1 seconds by starting a fresh copy of itself while downloads remain. Once none
	/// remain, it starts listing the next scenario's images and finishing the load. Because each
	/// poll is a new coroutine, StopAllCoroutines ends the whole chain.
	/// </summary>
	private IEnumerator afterDownloadImageCheck(JSONObject jso)
	{
		yield return new WaitForSeconds(0.1f);

		if (_downloadManager.checkHaveDownloadCount())
		{
			StartCoroutine(afterDownloadImageCheck(jso));
		}
		else
		{
			StartCoroutine(delayAfterDownloadStart(jso));
			StartCoroutine(LoadImages());
		}			
	}

	/// <summary>
	/// Returns false only for a null or empty reply. A reply that fails the result check still
	/// returns true after the failure is handled.
	/// </summary>
	private bool receiveData(csNetManager.Url_Type type, string jsonStr)
	{
		if (jsonStr == null || jsonStr.Equals(string.Empty))
			return false;

		// In debug mode the data manager is exposed through a static on SceneData and cleared
		// again before returning.
		if (C.IsShowStoryDataManagerDebugLog)
		{
			SceneData.dataManager = _dataManager;
		}

		JSONObject jso = new JSONObject(jsonStr);
		if (jsoUtil.jsoResultCheck(jso))
		{
			// チケット更新時刻
			string str = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
			C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = str;

			if (C.IsCompareStoryJSon)
			{
				// ScenarioUpdateCheck returns the downloaded object in every branch, so jsoNew
				// never equals jsoLast here and the new reply text always replaces _lastScenario.
				JSONObject jsoLast = string.IsNullOrEmpty(_lastScenario) ? null : new JSONObject(_lastScenario);
				JSONObject jsoNew = ScenarioUpdateCheck(jso, jsoLast);
				if (jsoNew != jsoLast)
				{
					_lastScenario = jsonStr;
				}

				jso = jsoNew;
			}

			// Created once and reused: it only downloads, does not accept an existing file with
			// the same name, and retries failed downloads.
			if (_downloadManager == null)
			{
				_downloadManager = gameObject.AddComponent<csDownloadManager>();
				_downloadManager.IsDownloadOnly = true;
				_downloadManager.IsSameFileOK = false;	// カット絵の差し替えは考慮しない
				_downloadManager.IsRetryMode = true;
			}

			// Clears the old scenario first so rows from a previous load cannot mix with the new
			// ones. Types not listed below leave the data empty and start no parsing.
			_storyDatas.clearData();
			switch (type)
			{
				case csNetManager.Url_Type.STGetScenario:
				case csNetManager.Url_Type.STGetSideScenario:
				case csNetManager.Url_Type.STGetSiori:
				case csNetManager.Url_Type.TestGetScenario:
					parsingMainStory(jso);
					break;
			}
		}
		else
		{
			// Only STGetScenario shows an error popup; its OK button returns to the home scene.
			// Other failing types do nothing more here.
			switch (type)
			{
				case csNetManager.Url_Type.STGetScenario:
					csPopup.showPopupOK(string.Empty,
						csGameManager.GetLocalString("ER000006"),
						csGameManager.GetLocalString("ER000007"),
						b =>
						{
							C.GM().MoveSceneHome();
						}
					);
					// The failed response is not parsed; loading ends while the player is sent home.
					isLoading = false;
					break;
			}
		}

		if (C.IsShowStoryDataManagerDebugLog)
		{
			SceneData.dataManager = null;
		}
		return true;
	}

	/// <summary>
	/// Hides the loading indicator and then finishes at once through loadNewVersion, without
	/// waiting for the resource loader.
	/// </summary>
	private IEnumerator LoadImages()
	{
		yield return null;	// これを書かないとイベントハンドラーが呼ばれない場合がある

		C.GM().StopLoading();
		loadNewVersion();
	}

	/// <summary>
	/// A failed load is only logged. The texture, possibly null, is still stored under its name
	/// unless the data manager is gone.
	/// </summary>
	private void evFinishedLoad(string name, Texture tex)
	{
		if (tex == null)
		{
			MyDebug.Log("LoadStoryManager LoadFailImage = " + name);
		}
		if (name == null)
		{
			MyDebug.Log("LoadStoryManager LoadFailImage image name NULL");
		}
		if(_dataManager ==null)
		{
			Debug.Log("_dataManager NULL ??? ");
			_loaddingAscyncFlag = false;
			return;
		}
		_dataManager.setTexDatas(name, tex);
		_loaddingAscyncFlag = false;
	}

	/// <summary>
	/// Loads one image from an asset bundle in the documents folder, but only for a non-empty name
	/// that is not already cached. Each call adds a new ResourcesLoadFromLocal component.
	/// </summary>
	private void loadFile(string name)
	{
		csGameManager gameMgr = csGameManager.ShareInstance<csGameManager>();

		if (!string.IsNullOrEmpty(name) && !_dataManager.isHaveTexData(name))
		{
			string filename = csAssistFunc.ConvertAssetBundleImageToFilename(name);
			string path = csAssistFunc.ConvertAssetBundleImageToPath(name);

			var loader = gameObject.AddComponent<ResourcesLoadFromLocal>();
			loader.LoadFromAssetbundleSingleImage(ResourcesLoadFromLocal.pathForDocumentsFile(path), filename, name, evFinishedLoad);
		}
		else
		{
			_loaddingAscyncFlag = false;
		}
	}

	/// <summary>
	/// Shorthand for needCheck false, which skips downloading and goes straight to LoadImages.
	/// </summary>
	private void loadImageCheckProc(JSONObject jso)
	{
		loadImageCheckProc(jso, false);
	}

	/// <summary>
	/// Shorthand that treats the story as not the first one.
	/// </summary>
	private void loadImageCheckProc(JSONObject jso, bool needCheck)
	{
		loadImageCheckProc(jso, needCheck, false);
	}

	/// <summary>
	/// Downloads run only when the background download setting is on and needCheck is true.
	/// isFirstStory skips queuing the current scenario's images but still waits on any pending
	/// downloads. Otherwise the images already in the folder are used as they are.
	/// </summary>
	private void loadImageCheckProc(JSONObject jso, bool needCheck, bool isFirstStory)
	{
		C.GM().DrawLoading();

		int cnt = 0;	// ダウンロード数
		int i = 0;
		if (C.IsBGDownloadEveryTime && needCheck)
		{
			if (!isFirstStory)
			{
				// シナリオ画像ダウンロード
				// アップデートファイルのみダウンロード
				cnt = jsoUtil.jsoIntRead(jso, "res_data", "pres_sce_img_cnt");
				string url;
				int version;
				string imaName;
				string path;
				string ex;
				for (i = 0; i < cnt; ++i)
				{
					url = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_url");
					version = jsoUtil.jsoIntRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_ver");
					imaName = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_name");
					path = jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_path") + "/";
					ex = "." + jsoUtil.jsoStringRead(jso, "res_data", "pres_sce_img", i, "pres_sce_img_type");
					csStoryImageInfo fileInfo = new csStoryImageInfo(url, path, imaName, version, ex);
					// Every image is requested at the screen width and height constants, whatever
					// its source size.
					_downloadManager.addDownloadStoryTexture(fileInfo.Url, fileInfo.Path, fileInfo.FilenameWithEx, fileInfo.Version, (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, gameObject, null);
				}
			}

			// 次のシナリオを読み込むようにする
			StopAllCoroutines();

			// Starting the poll only when downloads are pending lets an empty queue go straight to
			// the finishing steps.
			if (_downloadManager.checkHaveDownloadCount())
			{
				StartCoroutine(afterDownloadImageCheck(jso));
			}
			else
			{
				StartCoroutine(delayAfterDownloadStart(jso));
				StartCoroutine(LoadImages());
			}
		}
		else
		{
			// フォルダにある画像を暫定的にリストに入れる
			StopAllCoroutines();
			StartCoroutine(LoadImages());
		}
	}

	/// <summary>
	/// Waits one frame, then adds each next-scenario image entry to the story data, reading fields
	/// with the same layout as the current-scenario image list.
	/// </summary>
	private IEnumerator delayAfterDownloadStart(JSONObject jso)
	{
		yield return null;
		// 次シナリオの画像情報をリストに登録する
		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "next_sce_img_cnt");
		int i = 0;
		while (i < cnt)	// not for
		{
			string url = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_url");
			int version = jsoUtil.jsoIntRead(jso, "res_data", "next_sce_img", i, "next_sce_img_ver");
			string imaName = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_name");
			string path = jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_path") + "/";
			string ex = "." + jsoUtil.jsoStringRead(jso, "res_data", "next_sce_img", i, "next_sce_img_type");
			csStoryImageInfo fileInfo = new csStoryImageInfo(url, path, imaName, version, ex);
			_storyDatas.addData(fileInfo);
			++i;
		}
	}

	/// <summary>
	/// Parses the reply in stages, yielding a frame between them so the UI keeps drawing: ticket
	/// and status values, the stage header, choices, already-chosen entries, then scenario rows.
	/// The same header is set again after the rows are added. Downloading starts at the end.
	/// </summary>
	private IEnumerator parsingProcMainStory(JSONObject jso)
	{
		yield return null;
		
		C.GM().DrawLoading();

		yield return null;

		// チケット情報解析
		string hp					= jsoUtil.jsoStringRead(jso, "res_data", "hp");
		string nextHPRecoverTime	= jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
		string maxHPRecoverTime		= jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
		C.GM().GameInfo.StatusInfo.HP = csAssistFunc.ToInt(hp);
		C.GM().GameInfo.StatusInfo.NextHPRecoveryDateTime = nextHPRecoverTime;
		C.GM().GameInfo.StatusInfo.FullHPRecoveryDateTime = maxHPRecoverTime;
		
		//アイテム数情報更新
		int canBillingCoin = jsoUtil.jsoIntRead(jso, "res_data", "can_billing_coin");
		C.GM().GameInfo.StatusInfo.canBillingCoin = canBillingCoin;
		
		csGameManager.jsoParsingSenarioDefaultInfo(jso);

		C.GM().GameInfo.CurrentStoryInfo.NeedHPTicket = 0;

		//ステージタイトル設定
		string stageTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
		string stageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
		string sceneMasterId = jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id");
		string sceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
		// Each flag is true only when its field reads exactly 1; any other value, including a
		// missing one read as another number, gives false.
		bool stageEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "stage_ed_flag") == 1;
		bool sceneEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "scene_ed_flag") == 1;
		bool routeEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "route_ed_flag") == 1;
		bool seasonEdFlag = jsoUtil.jsoIntRead(jso, "res_data", "season_ed_flag") == 1;
		string edType = jsoUtil.jsoStringRead(jso, "res_data", "ed_type");
		bool firstBadEndFlag = jsoUtil.jsoIntRead(jso, "res_data", "first_bad_end") == 1;
		_storyDatas.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, stageEdFlag, sceneEdFlag, routeEdFlag, seasonEdFlag, edType, firstBadEndFlag);

		yield return null;
		//シナリオデータ設定
		int cnt = 0;
		cnt = jsoUtil.jsoIntRead(jso, "res_data", "scenario_cnt");
		//選択肢データカウント
		int selectCnt = 0;
		selectCnt = jsoUtil.jsoIntRead(jso, "res_data", "select_cnt");
		//選択肢データカウント
		int selectedCnt = 0;
		selectedCnt = jsoUtil.jsoIntRead(jso, "res_data", "selected_cnt");
		if (C.IsShowStoryDebugLog)
			MyDebug.Log("cnt" + cnt);

		//選択肢データ取得
		yield return null;
		// 選択肢
		for (int i = 0; i < selectCnt; ++i)
		{
			string localId = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "choice_local_id");
			string masterId = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "choice_info_master_id");
			string link = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "link");
			string text = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "choice_text");
			string type = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "expression_type");
			SelectData data = new SelectData();
			data.localId = localId;
			data.masterId = masterId;
			data.link = link;
			data.text = text;
			data.type = type;
			string isCorrect = jsoUtil.jsoStringRead(jso, "res_data", "selects", i, "is_correct");
			// Only the exact text "Y" counts as correct; "y" or "1" give false.
			data.isCorrect = isCorrect.Equals("Y");
			_storyDatas.addData(data);
		}//for
		yield return null;
		// 選択済み
		for (int i = 0; i < selectedCnt; ++i)
		{
			string localId = jsoUtil.jsoStringRead(jso, "res_data", "selecteds", i, "choice_local_id");
			string link = jsoUtil.jsoStringRead(jso, "res_data", "selecteds", i, "small_id");
			SelectedData data = new SelectedData();
			data.localId = localId;
			data.link = link;
			_storyDatas.addData(data);
		}//for

		//シナリオデータ取得
		yield return null;
		// Rows between a page "CS" and the next page "CE" are skipped, and the marker rows are
		// never stored. For pages A, CS, B, CE, C, only A and C become SceneData.
		bool isEnableSceData = true;
		// Emptied here and then refilled with every position key used by the stored rows of this
		// scenario.
		_storyDatas.ListUsedPosKey.Clear();
		for (int i = 0; i < cnt; ++i)
		{
			int idx = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "idx");
			string small_id = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "small_id");
			string page = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "page");
			string actionId = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "action_id");
			string link = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "link");
			string content = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "content");
			string mouth_frame = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "mouth_frame");
			string animation = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "animation");
			string sound = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "sound");
			string bgm = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "bgm");
			bool vib = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "vib") == 1;
			int u_char_no = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "u_char_no");
			int u_char_no2 = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "u_char_no2");
			int u_img_no = jsoUtil.jsoIntRead(jso, "res_data", "scenarios", i, "u_img_no");
			string heroine = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "heroine");
			// Each slot group reads fields numbered from 1, e.g. ef_cg1 to ef_cg4 and ef_cg1_p to
			// ef_cg4_p for the four CG effect slots.
			string[] btn = new string[1];
			string[] btn_p = new string[1];
			for (int k = 0, j = 1; k < 1; ++k, ++j)
			{
				btn[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "btn" + j);
				btn_p[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "btn" + j + "_p");
			}
			string[] ef_f = new string[3];
			string[] ef_f_p = new string[3];
			for (int k = 0, j = 1; k < 3; ++k, ++j)
			{
				ef_f[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_f" + j);
				ef_f_p[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_f" + j + "_p");
			}
			string[] ef_cg = new string[4];
			string[] ef_cg_p = new string[4];
			for (int k = 0, j = 1; k < 4; ++k, ++j)
			{
				ef_cg[k] =jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_cg" + j);
				ef_cg_p[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_cg" + j + "_p");
			}
			string[] ef_bg = new string[2];
			string[] ef_bg_p = new string[2];
			for (int k = 0, j = 1; k < 2; ++k, ++j)
			{
				ef_bg[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_bg" + j);
				ef_bg_p[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "ef_bg" + j + "_p");
			}
			string[] bg = new string[2];
			string[] bg_p = new string[2];
			for (int k = 0, j = 1; k < 2; ++k, ++j)
			{
				bg[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "bg" + j);
				bg_p[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "bg" + j + "_p");
			}
			string[] imgs = new string[7];
			string[] imgPos = new string[7];
			for (int k = 0, j = 1; k < 7; ++k, ++j)
			{
				imgs[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "img" + j);
				imgPos[k] = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "img" + j + "_p");
			}
			byte controller = jsoUtil.jsoByteRead(jso, "res_data", "scenarios", i, "controller");
			string cam = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "cam");
			byte frame = jsoUtil.jsoByteRead(jso, "res_data", "scenarios", i, "frame");
			string framePosition = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "frame_position");
			byte fontsize = jsoUtil.jsoByteRead(jso, "res_data", "scenarios", i, "fontsize");
			string priority = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "priority");
			string alpha = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "alpha");
			string translate = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "translate");
			string dof = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "dof");
			string shader = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "shader");
			string delay = jsoUtil.jsoStringRead(jso, "res_data", "scenarios", i, "delay");
			if (page.Equals("CS"))
			{
				isEnableSceData = false;
			}
			else if (page.Equals("CE"))
			{
				isEnableSceData = true;
			}
			else
			{
				if (isEnableSceData)
				{
					SceneData sd = new SceneData();
					sd.setData(idx, small_id, page, actionId, link, content, mouth_frame, animation, sound, bgm, vib, u_char_no, u_char_no2, u_img_no, frame, framePosition, controller, cam, fontsize, priority, alpha, translate, dof, shader, delay);
					// Only the first heroine slot is filled; an empty name leaves it null.
					if (string.IsNullOrEmpty(heroine))
					{
						sd.heroine[0] = null;
					}
					else
					{
						sd.heroine[0] = new SceneData.SpriteData();
						sd.heroine[0].Init(heroine, string.Empty);
					}
					setSceneData(btn, btn_p, ref sd.btn, SceneData.SpriteData.SpriteType.BTN, 1);
					setSceneData(ef_f, ef_f_p, ref sd.ef_f, SceneData.SpriteData.SpriteType.EFFECT_F, 3);
					setSceneData(ef_cg, ef_cg_p, ref sd.ef_cg, SceneData.SpriteData.SpriteType.EFFECT_CG, 4);
					// Image slots carry no sprite type, unlike the other groups.
					setSceneDataImg(imgs, imgPos, ref sd.img, 7);
					setSceneData(ef_bg, ef_bg_p, ref sd.ef_bg, SceneData.SpriteData.SpriteType.EFFECT_BG, 2);
					setSceneData(bg, bg_p, ref sd.bg, SceneData.SpriteData.SpriteType.BG, 2);

					// メモリに存在しない画像を消すための処理。使われていない(なくていい)画像の画像ファイル名を_listUsedPosKeyから削除すれば良い 
					checkUsedPosition(btn, btn_p, _storyDatas.ListUsedPosKey);
					checkUsedPosition(ef_f, ef_f_p, _storyDatas.ListUsedPosKey);
					checkUsedPosition(ef_cg, ef_cg_p, _storyDatas.ListUsedPosKey);
					checkUsedPosition(imgs, imgPos, _storyDatas.ListUsedPosKey);
					checkUsedPosition(ef_bg, ef_bg_p, _storyDatas.ListUsedPosKey);
					checkUsedPosition(bg, bg_p, _storyDatas.ListUsedPosKey);

					_storyDatas.addData(sd);
				}

				// Yields on row indexes 0, 20, 40 and so on, but only for non-marker rows, so a
				// marker at index 20 gives no yield.
				if (i % 20 == 0)
					yield return null;
			}
		}//for

		_storyDatas.setData(sceneMasterId, stageTitle, stageSubTitle, sceneSubTitle, stageEdFlag, sceneEdFlag, routeEdFlag, seasonEdFlag, edType, firstBadEndFlag);

		// Only the thief's story data keeps the progress rows.
		csStoryDatasThief storyDatasThief = _storyDatas as csStoryDatasThief;
		// Row counts are read for every story type but passed on only when the cast succeeds.
		int stageRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "stage_row_cnt");
		int currentRowCnt = jsoUtil.jsoIntRead(jso, "res_data", "current_row_cnt");
		if (storyDatasThief != null)
			storyDatasThief.SetProgressRowCount(stageRowCnt, currentRowCnt);

		// ＤＬ処理開始
		loadImageCheckProc(jso, true);
		C.GM().StopLoading();
	}

	private void parsingMainStory(JSONObject jso)
	{
		StartCoroutine(parsingProcMainStory(jso));
	}

	/// <summary>
	/// For the first cnt slots, a slot becomes null when both name and position are empty, and a
	/// new SpriteData otherwise. The target array must already hold at least cnt slots, and both
	/// input arrays must too.
	/// </summary>
	public static void setSceneDataImg(string[] strKey, string[] strPosKey, ref SceneData.SpriteData[] data, int cnt)
	{
		for (int i = 0; i < cnt; ++i)
		{
			if (string.IsNullOrEmpty(strKey[i]) && string.IsNullOrEmpty(strPosKey[i]))
			{
				data[i] = null;
			}
			else
			{
				data[i] = new SceneData.SpriteData();
				data[i].Init(strKey[i], strPosKey[i]);
			}
		}
	}
	/// <summary>
	/// Same as setSceneDataImg, but each sprite also gets the given type.
	/// </summary>
	public static void setSceneData(string[] strKey, string[] strPosKey, ref SceneData.SpriteData[] data, SceneData.SpriteData.SpriteType t, int cnt)
	{
		for (int i = 0; i < cnt; ++i)
		{
			if (string.IsNullOrEmpty(strKey[i]) && string.IsNullOrEmpty(strPosKey[i]))
			{
				data[i] = null;
			}
			else
			{
				data[i] = new SceneData.SpriteData();
				data[i].Init(strKey[i], t, strPosKey[i]);
			}
		}
	}

	/// <summary>
	/// Adds the position keys from the positions list first, then the keys taken from formatted
	/// image names. No key is added twice.
	/// </summary>
	public static void checkUsedPosition(string[] imgNames, string[] positions, List<string> listPos)
	{
		checkUsedPosition(positions, listPos);
		checkUsedPositionFromFormat(imgNames, listPos);
	}

	/// <summary>
	/// The key is the text before the first "(", or the whole string when there is none. For
	/// example, "abc(12)" gives "abc". A string starting with "(" adds an empty key.
	/// </summary>
	public static void checkUsedPosition(string[] positions, List<string> listPos)
	{
		string posKey;

		foreach (var pos in positions)
		{
			if (string.IsNullOrEmpty(pos))
				continue;

			posKey = null;
			if (pos.IndexOf("(") >= 0)
			{
				posKey = pos.Substring(0, pos.IndexOf("("));
			}
			else
			{
				posKey = pos;
			}

			if (posKey == null)
				continue;

			if (listPos.Contains(posKey))
				continue;

			listPos.Add(posKey);
		}
	}

	/// <summary>
	/// Names without ':' add nothing. If the first piece is "I", the last piece is the key. With 5
	/// or 6 pieces, the second-to-last is the key; otherwise it is the last. For example,
	/// "a:b:c:d:e" gives "d" and "I:x:y" gives "y".
	/// </summary>
	public static void checkUsedPositionFromFormat(string[] imgNames, List<string> listPos)
	{
		string posKey;

		foreach (var img in imgNames)
		{
			if (string.IsNullOrEmpty(img))
				continue;

			posKey = null;
			var imgSplit = img.Split(':');
			if (imgSplit.Length > 1)
			{
				var c = imgSplit.Length - 1;
				var c2 = imgSplit.Length - 2;
				if (imgSplit[0].Equals("I"))
				{
					posKey = imgSplit[c];
				}
				else if (imgSplit.Length == 5)
				{
					posKey = imgSplit[c2];
				}
				else if (imgSplit.Length == 6)
				{
					posKey = imgSplit[c2];
				}
				else
				{
					posKey = imgSplit[c];
				}
			}

			if (posKey == null)
				continue;

			if (listPos.Contains(posKey))
				continue;

			listPos.Add(posKey);
		}
	}

	/// <summary>
	/// Returns true when the texture is already cached, or when folder + filename + ".zmg" in the
	/// documents folder loads and gets cached. Returns false if that load gives null.
	/// </summary>
	private bool loadZMGTexture(string folder, string filename)
	{
		if (_dataManager.isHaveTexData(filename))
		{
			return true;
		}
		else
		{
			string path = ResourcesLoadFromLocal.pathForDocumentsFile(folder + filename + ".zmg");
			Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(path);
			if (tex != null)
			{
				_dataManager.setTexDatas(filename, tex);
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Runs the finish handler directly with an empty key, so the load completes without going
	/// through the resource loader.
	/// </summary>
	private void loadNewVersion()
	{
		evFinishResourcesLoad(string.Empty);
	}

	#region イベントハンドラー
	private void evProgressResourceLoad(int percent)
	{
		if (evProcessPersent != null)
			evProcessPersent(C.GM().GetLocalStringFromXML("LT000012").Replace("@d", percent.ToString()));

		if (evProcessMemory != null)
			evProcessMemory((Profiler.usedHeapSize / (1024 * 1024)).ToString());
	}
	/// <summary>
	/// Reached both from the resource loader's finish event and from loadNewVersion. Each call
	/// clears isLoading and notifies the caller again.
	/// </summary>
	private void evFinishResourcesLoad(string key)
	{
		isLoading = false;

		if (evProcessName != null)
			evProcessName(C.GM().GetLocalStringFromXML("LT000011"));

		DoFinishCall();
	}
	#endregion

	/// <summary>
	/// The scenario text is saved before the callback, so whatever the callback does, the file
	/// already holds this reply.
	/// </summary>
	private void DoFinishCall()
	{
		// With comparison off, _lastScenario stays null after Init, and SaveLastScenario writes
		// nothing.
		SaveLastScenario(_lastScenario);

		_objCallBack.SendMessage(_messageCallBack);
	}

	/// <summary>
	/// 前回シナリオと今回シナリオを比較し、変更チェックを行う
	/// </summary>
	/// <param name="dlJSON">今回DLシナリオ</param>
	/// <param name="lastJSON">前回DLシナリオ(NULLは初回DL)</param>
	/// <returns>比較結果</returns>
	private static JSONObject ScenarioUpdateCheck(JSONObject dlJSON, JSONObject lastJSON)
	{
		if (lastJSON == null)
		{
			// 初回DL
			return dlJSON;
		}

		string lastSceStr = jsoUtil.jsoStringRead(lastJSON, "res_data", "scenarios");
		string nowSceStr = jsoUtil.jsoStringRead(dlJSON, "res_data", "scenarios");
		if (lastSceStr.Equals(nowSceStr))
		{
			// 変更なし
			return dlJSON;
		}

		// 保存されているシナリオには変更がある→セーブデータ破棄
		// 強制的に保存されているシナリオを消して、現在最新を配信する
		csStorySaveManager.delete();

		return dlJSON;
	}

	/// <summary>
	/// ストレージから最新版のシナリオを読み込みます
	/// </summary>
	/// <returns>最新のシナリオ</returns>
	private string LoadLastScenario()
	{
		string pathFile = ResourcesLoadFromLocal.pathForDocumentsFile("cs.ztx");
		if (File.Exists(pathFile))
		{
			string loadText = File.ReadAllText(pathFile);
			byte[] dataArray = Convert.FromBase64String(loadText);
			loadText = System.Text.Encoding.UTF8.GetString(dataArray);
			return loadText;
		}
		else
		{
			return null;
		}
	}

	/// <summary>
	/// ストレージに最新版のシナリオを保存します
	/// </summary>
	/// <param name="text">シナリオJson</param>
	private void SaveLastScenario(string text)
	{
		if (string.IsNullOrEmpty(text))
			return;

		string pathFile = ResourcesLoadFromLocal.pathForDocumentsFile("cs.ztx");

		byte[] dataArray = System.Text.Encoding.UTF8.GetBytes(text);
		text = Convert.ToBase64String(dataArray);
		try
		{
			File.WriteAllText(pathFile, text);
		}
		catch (System.Exception ex)
		{
			GameHandler.exceptionQuitFromFileIO(ex);
		}
	}
}
