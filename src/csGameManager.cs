using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// ゲーム全体の管理.
/// The one object kept across scenes: it owns the game info, the string tables, the sound, the network
/// client and the purchases, moves between scenes with a back stack, draws the loading overlay, holds the
/// event registry that lets a tutorial press a real button, and applies the common parts of the server
/// replies to the game info.
/// </summary>
public class csGameManager : SingletonMonoBehaviour<csGameManager>
{
	public enum SceneState
	{
		NONE,
		OPENING,
		LANNELIA,
		ZAPPALLAS,
		TITLE,
		LOGIN,
		REGIST,
		RESOURCE_DOWNLOAD,
		TOPPAGE,
		STORY_MAP,
		LOAD_STORY,
		READY_STORY,
		STORY,
		STORY_RESULT,
		SHOP,
		HELP,
		GACHA,
		MISSION,
		STAFF_ROLL,
		TEST_MOCK,
		TEST_BLUR_STORY,
		TEST_BLUR_STORY2,
		TEST_SOUND,
		TEST_Light,
		TEST_3DRoom,
		TEST_SS,
		TEST_DOUBT_ANIMATION,
		TEST_STORY_POSTEST_MOVE,
		TEST_DEPTH2,
		TEST_DATAUPDATE,
	}

	/// <summary>
	/// One entry of the back stack: a scene left by MoveScene and the swap data it was opened with.
	/// </summary>
	private class SceneStackData
	{
		public SceneState State;
		public csSceneSwapData SwapData;

		public SceneStackData(SceneState state, csSceneSwapData swapData)
		{
			State = state;
			SwapData = swapData;
		}
	}

	// The strings shown before the resources are downloaded (network errors, popup buttons, download
	// progress), read from Resources rather than from the downloaded t_string.
	private const string kLOCAL_STRING_FILE = "XML/t_local_string";

	// Device storage keys of the volumes (passed through csAssistFunc.EncriptString like the other
	// setting keys of csGameInfo).
	private const string kKEY_SETTING_BGM = "kuserkeysettingbgm";
	private const string kKEY_SETTING_SE = "kuserkeysettingse";

	private csGameInfo _gameInfo;
	private csStringManager _strMgr;
	private csSoundManager _soundMgr;
	private csNetManager _netMgr;
	private csBuyCoin2 _buyCoin;

	private SceneState _eSceneState = SceneState.NONE;
	private csSceneSwapData _swapData = null;
	private Stack<SceneStackData> _sceneStack = new Stack<SceneStackData>();

	private Dictionary<string, string> _localStringDic = null;
	private List<EventFuncInfo> _listEvent = new List<EventFuncInfo>();
	private csLoading _loading = null;
	private Dictionary<string, string> _debugLogs = new Dictionary<string, string>();
	private string _advertisersId = string.Empty;

	private bool _bDebugMode = false;
	private bool _bCheckResourceMode = false;
	[SerializeField]
	private bool _bMockMode = false;

	#region property

	public csGameInfo GameInfo { get { return _gameInfo; } }
	public csStringManager StrMgr { get { return _strMgr; } }
	public csSoundManager SoundMgr { get { return _soundMgr; } }
	public csNetManager NetMgr { get { return _netMgr; } }
	public csBuyCoin2 BuyCoin { get { return _buyCoin; } }

	/// <summary>
	/// The scene being shown, or the one being moved to: it changes as soon as a move is asked, before
	/// the new scene wakes up.
	/// </summary>
	public SceneState eSceneState { get { return _eSceneState; } }

	/// <summary>
	/// The data handed to the last scene move (null when none was given).
	/// </summary>
	public csSceneSwapData SwapData { get { return _swapData; } }

	public bool IsLoading {
		get { return _loading != null && _loading.IsLoading; }
	}

	public Dictionary<string, string> DebugLogs { get { return _debugLogs; } }

	/// <summary>
	/// The device's advertising id for the analytics events; empty until the device has answered.
	/// </summary>
	public string advertisersId { get { return _advertisersId; } }

	public bool bDebugMode {
		get { return _bDebugMode; }
		set { _bDebugMode = value; }
	}

	public bool bCheckResourceMode {
		get { return _bCheckResourceMode; }
		set { _bCheckResourceMode = value; }
	}

	public bool bMockMode { get { return _bMockMode; } }

	#endregion

	#region Initialize

	/// <summary>
	/// The prefab "Prefabs/Template/GameManager" holds this object; its name and tag are set here, since
	/// scenes find it by the tag and the web view plugin sends its messages to it by name.
	/// </summary>
	protected override void Awake()
	{
		// A second GameManager destroys itself here and the first one stays.
		if (!CheckInstance()) {
			return;
		}
		gameObject.name = "GameManager";
		gameObject.tag = "GameManager";
		DontDestroyOnLoad(gameObject);

		_gameInfo = getOrAddComponent<csGameInfo>();
		_strMgr = getOrAddComponent<csStringManager>();
		_soundMgr = getOrAddComponent<csSoundManager>();
		_netMgr = getOrAddComponent<csNetManager>();
		_buyCoin = getOrAddComponent<csBuyCoin2>();

		// The device answers with a message to setAdvertisersId.
		Extras.GetAdvertisersID(gameObject.name, "setAdvertisersId");

		// Volumes saved by SaveSettingData come back on the next start.
		string keyBgm = csAssistFunc.EncriptString(kKEY_SETTING_BGM);
		if (PlayerPrefs.HasKey(keyBgm)) {
			_gameInfo.Bgm = PlayerPrefs.GetFloat(keyBgm);
		}
		string keySe = csAssistFunc.EncriptString(kKEY_SETTING_SE);
		if (PlayerPrefs.HasKey(keySe)) {
			_gameInfo.Se = PlayerPrefs.GetFloat(keySe);
		}

		// The scene that created this object is the current one.
		foreach (SceneState state in System.Enum.GetValues(typeof(SceneState))) {
			if (state != SceneState.NONE && getSceneName(state).Equals(Application.loadedLevelName)) {
				_eSceneState = state;
				break;
			}
		}
	}

	private void setAdvertisersId(string advertisersId)
	{
		_advertisersId = advertisersId;
	}

	private T getOrAddComponent<T>() where T : Component
	{
		T component = gameObject.GetComponent<T>();
		if (component == null) {
			component = gameObject.AddComponent<T>();
		}
		return component;
	}

	#endregion

	#region scene

	/// <summary>
	/// シーン名.
	/// </summary>
	public string sceneName(SceneState state)
	{
		return getSceneName(state);
	}

	private static string getSceneName(SceneState state)
	{
		switch (state) {
		case SceneState.OPENING:					return "Opening";
		case SceneState.LANNELIA:					return "Lannelia";
		case SceneState.ZAPPALLAS:					return "Zappallas";
		case SceneState.TITLE:						return "Title";
		case SceneState.LOGIN:						return "Login";
		case SceneState.REGIST:						return "Regist";
		case SceneState.RESOURCE_DOWNLOAD:			return "ResourceDownload";
		case SceneState.TOPPAGE:					return "TopPage";
		case SceneState.STORY_MAP:					return "StoryMap";
		case SceneState.LOAD_STORY:					return "LoadStory";
		case SceneState.READY_STORY:				return "ReadyStory";
		case SceneState.STORY:						return "Story";
		case SceneState.STORY_RESULT:				return "StoryResult";
		case SceneState.SHOP:						return "Shop";
		case SceneState.HELP:						return "Help";
		case SceneState.GACHA:						return "Gacha";
		case SceneState.MISSION:					return "Mission";
		case SceneState.STAFF_ROLL:					return "StaffRoll";
		case SceneState.TEST_MOCK:					return "TestMock";
		case SceneState.TEST_BLUR_STORY:			return "TestBlurStory";
		case SceneState.TEST_BLUR_STORY2:			return "TestBlurStory2";
		case SceneState.TEST_SOUND:					return "TestSound";
		case SceneState.TEST_Light:					return "TestLight";
		case SceneState.TEST_3DRoom:				return "Test3DRoom";
		case SceneState.TEST_SS:					return "TestSS";
		case SceneState.TEST_DOUBT_ANIMATION:		return "TestDoubtAnimation";
		case SceneState.TEST_STORY_POSTEST_MOVE:	return "TestStoryPosTestMove";
		case SceneState.TEST_DEPTH2:				return "TestDepth2";
		case SceneState.TEST_DATAUPDATE:			return "TestDataUpdate";
		default:									return string.Empty;
		}
	}

	/// <summary>
	/// A scene that may not create the GameManager itself goes to the opening scene, which does.
	/// </summary>
	public static void MoveToGameManagerCreateScene()
	{
		Application.LoadLevel(getSceneName(SceneState.OPENING));
	}

	/// <summary>
	/// Moves to next and keeps the current scene on the back stack, so MovePrevScene returns to it with
	/// the data it was opened with.
	/// </summary>
	public void MoveScene(SceneState next, csSceneSwapData data = null)
	{
		_sceneStack.Push(new SceneStackData(_eSceneState, _swapData));
		changeScene(next, data);
	}

	/// <summary>
	/// Moves to next; the current scene is not kept, so going back skips it.
	/// </summary>
	public void MoveSceneNoStack(SceneState next, csSceneSwapData data)
	{
		changeScene(next, data);
	}

	/// <summary>
	/// Back to the scene last kept by MoveScene. When the current data carries PrevInitSwapData, the
	/// scene is rebuilt from that instead of its old data. With nothing kept, it goes home.
	/// </summary>
	public void MovePrevScene()
	{
		if (_sceneStack.Count == 0) {
			MoveSceneHome();
			return;
		}
		SceneStackData prev = _sceneStack.Pop();
		csSceneSwapData data = prev.SwapData;
		if (_swapData != null && _swapData.PrevInitSwapData != null) {
			data = _swapData.PrevInitSwapData;
		}
		changeScene(prev.State, data);
	}

	/// <summary>
	/// Home is the story map; the back stack is emptied.
	/// </summary>
	public void MoveSceneHome()
	{
		ClearSceneStack();
		changeScene(SceneState.STORY_MAP, new csSceneSwapData());
	}

	/// <summary>
	/// To the top page; the back stack is emptied.
	/// </summary>
	public void MoveSceneTop()
	{
		ClearSceneStack();
		changeScene(SceneState.TOPPAGE, new csSceneSwapData());
	}

	public void ClearSceneStack()
	{
		_sceneStack.Clear();
	}

	/// <summary>
	/// The swap data as T, or null when there is none or it is of another type.
	/// </summary>
	public T CheckSwapData<T>() where T : csSceneSwapData
	{
		return _swapData as T;
	}

	/// <summary>
	/// The new state and data are set at once; the scene itself is loaded by the engine at the end of
	/// the frame.
	/// </summary>
	private void changeScene(SceneState next, csSceneSwapData data)
	{
		_swapData = data;
		_eSceneState = next;
		_soundMgr.changeScene(next);
		Application.LoadLevel(getSceneName(next));
	}

	#endregion

	#region string

	/// <summary>
	/// t_string の文字列. The key itself when it is missing.
	/// </summary>
	public static string GetString(string key)
	{
		return C.GM().StrMgr.GetStringFromXML(key);
	}

	/// <summary>
	/// The local table's string, which is there before the resources are downloaded.
	/// </summary>
	public static string GetLocalString(string key)
	{
		return C.GM().GetLocalStringFromXML(key);
	}

	/// <summary>
	/// As t_string: "@n" becomes a line break, a missing key gives the key itself and an empty key a
	/// marker text.
	/// </summary>
	public string GetLocalStringFromXML(string key)
	{
		if (_localStringDic == null) {
			XMLManager xml = gameObject.AddComponent<XMLManager>();
			xml.XMLDeserialize(kLOCAL_STRING_FILE, out _localStringDic, true);
			Destroy(xml);
		}
		if (string.IsNullOrEmpty(key)) {
			return "key is empty";
		}
		if (_localStringDic.ContainsKey(key)) {
			return _localStringDic[key].Replace("@n", "\n");
		}
		return key;
	}

	/// <summary>
	/// Forgets the local table; it is read again when next needed.
	/// </summary>
	public void resetString()
	{
		_localStringDic = null;
	}

	/// <summary>
	/// Reads every table again, as the downloaded resources may have changed them.
	/// </summary>
	public void loadStrings()
	{
		_strMgr.InitString();
		GetLocalStringFromXML(string.Empty);
	}

	#endregion

	#region loading

	/// <summary>
	/// Each DrawLoading needs one StopLoading; the overlay shows while any is open.
	/// </summary>
	public void DrawLoading()
	{
		getLoading().DrawLoading();
	}

	/// <summary>
	/// An overlay already gone with its scene has nothing left to stop.
	/// </summary>
	public void StopLoading()
	{
		if (_loading != null) {
			_loading.StopLoading();
		}
	}

	public void DrawLoadingMessage(string message)
	{
		getLoading().setString(message);
	}

	/// <summary>
	/// Shows or hides the loading icon, e.g. while a page shows its own art over the overlay.
	/// </summary>
	public void DrawLoadingShowImage(bool isShow)
	{
		getLoading().transform.Find("LoadImage").gameObject.SetActive(isShow);
	}

	/// <summary>
	/// UIがクリック出来るかチェック: not while a loading is open.
	/// </summary>
	public bool checkEnableButtonAction()
	{
		return _loading == null || !_loading.IsTouchDisable;
	}

	/// <summary>
	/// The overlay lives in the scene's UI root, tagged "Loading" for the pages shown on it, and is
	/// removed once it has faded out.
	/// </summary>
	private csLoading getLoading()
	{
		if (_loading == null) {
			GameObject obj = csLoading.GetLoading(C.MAINROOT());
			obj.tag = "Loading";
			_loading = obj.GetComponent<csLoading>();
			_loading.evLoadingKill = evLoadingKill;
		}
		return _loading;
	}

	private void evLoadingKill()
	{
		if (_loading != null) {
			Destroy(_loading.gameObject);
			_loading = null;
		}
	}

	#endregion

	#region event

	/// <summary>
	/// Registers target to receive message when key is sent (csTutorialButtonId: the tutorial presses
	/// the button).
	/// </summary>
	public void registEvent(string key, GameObject target, string message)
	{
		_listEvent.Add(new EventFuncInfo(key, target, message));
	}

	public void removeEvent(string key, GameObject target, string message)
	{
		_listEvent.RemoveAll(x => x.Key.Equals(key) && x.Target == target && x.MessageName.Equals(message));
	}

	/// <summary>
	/// Sends each registered message of key to its target.
	/// </summary>
	public static void SendEvent(string key)
	{
		foreach (EventFuncInfo info in C.GM()._listEvent.ToArray()) {
			if (info.Key.Equals(key) && info.Target != null) {
				info.Target.SendMessage(info.MessageName, SendMessageOptions.DontRequireReceiver);
			}
		}
	}

	#endregion

	#region reply parsers

	/// <summary>
	/// コイン: the free and paid parts of the coins held (Coin is their sum).
	/// </summary>
	public static void parsingCoin(JSONObject jso)
	{
		StatusInfo status = C.GM().GameInfo.StatusInfo;
		status.FreeCoin = jsoUtil.jsoIntRead(jso, "res_data", "free_coin");
		status.ChargeCoin = jsoUtil.jsoIntRead(jso, "res_data", "charge_coin");
	}

	/// <summary>
	/// The user's state: coins, items, the current story, HP, level and points, the name and the login
	/// bonus.
	/// </summary>
	public static void jsoParsingUserStatus(JSONObject jso)
	{
		csGameInfo gameInfo = C.GM().GameInfo;

		parsingCoin(jso);
		jsoParsingUserItem(jso);
		jsoParsingSenarioDefaultInfo(jso);

		StatusInfo status = gameInfo.StatusInfo;
		status.HP = jsoUtil.jsoIntRead(jso, "res_data", "hp");
		status.NextHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
		status.FullHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
		status.Level = jsoUtil.jsoIntRead(jso, "res_data", "level");
		status.KitaPoint = jsoUtil.jsoIntRead(jso, "res_data", "pt");
		status.canBillingCoin = jsoUtil.jsoIntRead(jso, "res_data", "can_billing_coin");
		status.LastPurchaseDate = jsoUtil.jsoStringRead(jso, "res_data", "last_purchase_date");

		StoryInfoMoney storyInfoMoney = gameInfo.getCurrentStoryInfo<StoryInfoMoney>();
		if (storyInfoMoney != null) {
			storyInfoMoney.setNoMapStatusData(jsoUtil.jsoStringRead(jso, "res_data", "sce_status"));
		}

		UserInfo user = gameInfo.UserInfo;
		user.FirstName = jsoUtil.jsoStringRead(jso, "res_data", "first_name");
		user.LastName = jsoUtil.jsoStringRead(jso, "res_data", "last_name");
		user.RegistName = jsoUtil.jsoStringRead(jso, "res_data", "regist_name");
		user.NickName = jsoUtil.jsoStringRead(jso, "res_data", "nick_name");
		// the age given before the first purchase, kept by the server (empty until then)
		user.Age = jsoUtil.jsoStringRead(jso, "res_data", "age");
		user.PayPossibleLimit = jsoUtil.jsoIntRead(jso, "res_data", "paypossible");

		// ログインボーナス (an empty id means none is due)
		LoginBonusInfo bonus = gameInfo.LoginbonusInfo;
		bonus.BonusId = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_bonus_id");
		bonus.Daydiff = jsoUtil.jsoFloatRead(jso, "res_data", "loginbonus_daydiff");
		bonus.DaysCount = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_dayscount");
		bonus.Content = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_content");
		bonus.Thumbnail = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_thumbnail");
		bonus.IsComplete = jsoUtil.jsoStringRead(jso, "res_data", "loginbonus_complete").Equals("Y");
		bonus.ItemsCount = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_itemscount");
		bonus.ItemsCountBefore = jsoUtil.jsoIntRead(jso, "res_data", "loginbonus_itemscount_before");
	}

	/// <summary>
	/// The shared part of the shop purchase replies: coins, items and the HP timers.
	/// </summary>
	public static void jsoParsingDirectItemCommonParameter(JSONObject jso)
	{
		parsingCoin(jso);
		jsoParsingUserItem(jso);

		StatusInfo status = C.GM().GameInfo.StatusInfo;
		status.HP = jsoUtil.jsoIntRead(jso, "res_data", "hp");
		status.NextHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_time");
		status.FullHPRecoveryDateTime = jsoUtil.jsoStringRead(jso, "res_data", "ticket_update_max_time");
		status.canBillingCoin = jsoUtil.jsoIntRead(jso, "res_data", "can_billing_coin");
	}

	/// <summary>
	/// The items held: each list in the reply replaces the one held, and the thief's stardust tickets.
	/// </summary>
	public static void jsoParsingUserItem(JSONObject jso)
	{
		csGameInfo gameInfo = C.GM().GameInfo;
		ItemInfo itemInfo = gameInfo.ItemInfo;

		itemInfo.clearItems();
		int itemCnt = jsoUtil.jsoIntRead(jso, "res_data", "user_items_cnt");
		for (int i = 0; i < itemCnt; i++) {
			string itemId = jsoUtil.jsoStringRead(jso, "res_data", "user_items", i, "item_id");
			int cnt = jsoUtil.jsoIntRead(jso, "res_data", "user_items", i, "cnt");
			itemInfo.setItemCnt(itemId, cnt);
		}

		itemInfo.clearNonConsumableItems();
		int nonConsumableCnt = jsoUtil.jsoIntRead(jso, "res_data", "non_consumable_items_cnt");
		for (int i = 0; i < nonConsumableCnt; i++) {
			itemInfo.addNonConsumableItemId(jsoUtil.jsoStringRead(jso, "res_data", "non_consumable_items", i, "coin_id"));
		}

		itemInfo.clearPackageItems();
		int packageCnt = jsoUtil.jsoIntRead(jso, "res_data", "package_items_cnt");
		for (int i = 0; i < packageCnt; i++) {
			string coinId = jsoUtil.jsoStringRead(jso, "res_data", "package_items", i, "coin_id");
			int cnt = jsoUtil.jsoIntRead(jso, "res_data", "package_items", i, "cnt");
			itemInfo.setPackageItemCnt(coinId, cnt);
		}

		ItemInfoThief itemInfoThief = gameInfo.getItemInfo<ItemInfoThief>();
		if (itemInfoThief != null) {
			itemInfoThief.StardustTicket = jsoUtil.jsoIntRead(jso, "res_data", "stardust_ticket");
		}
	}

	/// <summary>
	/// The scene a scenario reply is about (after an end-scene reply, the next one): its id, titles,
	/// HP cost and thumbnail.
	/// </summary>
	public static void jsoParsingSenarioDefaultInfo(JSONObject jso)
	{
		StoryInfo storyInfo = C.GM().GameInfo.CurrentStoryInfo;
		storyInfo.setSceneMasterId(jsoUtil.jsoStringRead(jso, "res_data", "sce_master_id"));
		storyInfo.RouteTitle = jsoUtil.jsoStringRead(jso, "res_data", "route_title");
		storyInfo.RouteSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "route_sub_title");
		storyInfo.StageTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_title");
		storyInfo.StageSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "stage_sub_title");
		storyInfo.SceneTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_title");
		storyInfo.SceneSubTitle = jsoUtil.jsoStringRead(jso, "res_data", "scene_sub_title");
		storyInfo.NeedHPTicket = jsoUtil.jsoIntRead(jso, "res_data", "consumed_hp");
		storyInfo.SceneThumbnail = jsoUtil.jsoStringRead(jso, "res_data", "scene_thumbnail");
		storyInfo.SceneThumbnailUrl = jsoUtil.jsoStringRead(jso, "res_data", "scene_thumbnail_url");
		storyInfo.SceneThumbnailVer = jsoUtil.jsoIntRead(jso, "res_data", "scene_thumbnail_ver");
	}

	/// <summary>
	/// The new count of one item, from a thief scene end.
	/// </summary>
	public static void refreshUserItemThief(string itemId, int cnt)
	{
		C.GM().GameInfo.ItemInfo.setItemCnt(itemId, cnt);
	}

	/// <summary>
	/// The new count of one item, from a detect scene or stage end.
	/// </summary>
	public static void refreshUserItemDetect(string itemId, int cnt)
	{
		C.GM().GameInfo.ItemInfo.setItemCnt(itemId, cnt);
	}

	#endregion

	#region others

	/// <summary>
	/// Makes sure the rewarded-video manager exists and has a video loading, so one is ready when
	/// offered.
	/// </summary>
	public static void checkAdfuriAndReload()
	{
		csAdfuriManager adf = SingletonMonoBehaviour<csAdfuriManager>.ShareInstance<csAdfuriManager>();
		if (adf == null) {
			adf = new GameObject("AdfuriManager").AddComponent<csAdfuriManager>();
		}
		// setMovie itself ignores the call unless the manager is idle.
		if (!adf.isEnableMoviePlay()) {
			adf.setMovie(null);
		}
	}

	/// <summary>
	/// The coins held and their history (help answer "@CoinDetail").
	/// </summary>
	public static void showPopupCoinDetail()
	{
		csGemHistoryPopup.showPopup();
	}

	/// <summary>
	/// Keeps the volumes on the device; Awake restores them.
	/// </summary>
	public void SaveSettingData(float bgm, float se)
	{
		PlayerPrefs.SetFloat(csAssistFunc.EncriptString(kKEY_SETTING_BGM), bgm);
		PlayerPrefs.SetFloat(csAssistFunc.EncriptString(kKEY_SETTING_SE), se);
		PlayerPrefs.Save();
	}

	/// <summary>
	/// ゲーム分析用ログ: sent in the background, nothing is done with the reply.
	/// </summary>
	public void sendMyAnalyticsLog(string code)
	{
		string[] param = new string[] { "code", code };
		_netMgr.SendBackgroundPacket(param, csNetManager.Url_Type.MyAnalyticsLog, gameObject, receiveNothing, receiveNothing);
	}

	/// <summary>
	/// Test builds: how long a scene took to play.
	/// </summary>
	public void sendTestRecordPlayTime(string sceneName, float playTime)
	{
		string[] param = new string[] { "scene_name", sceneName, "play_time", playTime.ToString() };
		_netMgr.SendBackgroundPacket(param, csNetManager.Url_Type.TestRecordPlayTime, gameObject, receiveNothing, receiveNothing);
	}

	private bool receiveNothing(csNetManager.Url_Type type, string jsonStr)
	{
		return true;
	}

	/// <summary>
	/// A message from the web view (WebMediator sends it to the object named "GameManager"): the page
	/// asks to be closed.
	/// </summary>
	private void WebviewEvent(string message)
	{
		WebMediator.Hide();
	}

	#endregion
}
