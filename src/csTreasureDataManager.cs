/*
 * Queues analytics events in a Treasure Data client and uploads them in batches. Start sets up
 * logging, the endpoint and the client, then queues a boot event marked "first" on first run.
 * addEvent adds advertiser id, member id and app version to each event and queues it. After more
 * than ten queued events, or when the app pauses, it uploads them.
 */
using UnityEngine;

using System.Collections.Generic;

public class csTreasureDataManager : SingletonMonoBehaviour<csTreasureDataManager> {
	
	private const string kAPI_ENDPOINT = "https://analytics-endpoint.example";
	private const string kAPI_WRITEONLY_KEY = "YOUR_TREASURE_DATA_WRITE_KEY";
	
	private const string kCLM_SCREEN = "screen";
	private const string kCLM_EVENT_CATEGORY = "event_category";
	private const string kCLM_EVENT_ACTION = "event_action";
	private const string kCLM_EVENT_VALUE = "event_value";
	private const string kCLM_EVENT_LABEL = "event_label";
	private const string kCLM_REFERER = "referer";
	private const string kCLM_PARAMS = "params";
	private const string kCLM_ADID = "adid";
	private const string kCLM_APP_VER = "app_ver";
	private const string kCLM_MEMBER_ID = "member_id";


	/// <summary>
	/// テーブル名もしくは項目名に使用できる文字は小文字(a–z), 数字(0-9), 下線(_)のみです. 大文字は使用できません. 先頭に数字や下線を含められないため、先頭に何らかの文字を加えることを推奨します.
	/// </summary>
	public enum EventActionName {
		display,
		tap,
		flick,
		swipe,
		scroll,
		purchased,
		signup,
		boot,
	}
	public enum TableName {
		app,
	}

	public enum DataBaseName {
		datamart_6doubts,
	}

	private TreasureData _td;
	
	private int _counter = 0;
	private int _maxStackCount = 10;

	/// <summary>
	/// QA builds are not included here, so they report "public".
	/// </summary>
	private string kSTR_RELEASE_MODE = (C.isDEBUGMODE || C.isDEVELOP_MODE ) ? "debug" : "public";
	private string kSTR_PROJECT_NAME = "thief";
	
	// This use for initialization
	void Start() {
		TreasureData.EnableLogging();
		TreasureData.InitializeApiEndpoint(kAPI_ENDPOINT);
		
		_td = new TreasureData(kAPI_WRITEONLY_KEY);

		Dictionary<string, object> bootEventDic = new Dictionary<string, object>();

		bootEventDic.Add(kCLM_EVENT_ACTION, EventActionName.boot.ToString ());

		// The boot event gets event_value "first" only when the client reports a first run.
		if (_td.IsFirstRun()) {
			bootEventDic.Add(kCLM_EVENT_VALUE, "first");			
		}
		
		addEvent (DataBaseName.datamart_6doubts, TableName.app, bootEventDic);
		
		_td.EnableAutoAppendUniqId();
		_td.EnableAutoAppendModelInformation();
	}

	/// <summary>
	/// Pausing triggers an upload, and resuming does not.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			sendEvent();
		}
	}

	public void addEventAtDisplayName(string displayName, string detail = null) {
	}
	
	private string convertTableName(TableName tableName) {
		string tblName = tableName.ToString ();
		// For TableName.app in a debug build this gives "app_debug_thief".
		tblName = tblName + "_" + kSTR_RELEASE_MODE + "_" + kSTR_PROJECT_NAME;
		return tblName;
	}
	
	private void addEvent(DataBaseName dataBaseName, TableName tableName, Dictionary<string, object> dicEvent) {
		
		string dbName = dataBaseName.ToString ();
		string tblName = convertTableName (tableName);
		
		// Null or empty dictionaries are dropped before they are counted.
		if (dicEvent == null) {
			return;
		}
		
		if (dicEvent.Count == 0) {
			return;
		}

		// Dictionary.Add throws ArgumentException if the caller's dictionary already holds any of
		// these keys. These additions also change the caller's own dictionary.
		dicEvent.Add (kCLM_ADID, C.GM ().advertisersId);
		dicEvent.Add (kCLM_MEMBER_ID, C.GM ().GameInfo.UserInfo.UserID);
		dicEvent.Add (kCLM_APP_VER, Extras.GetAppVersion());

		bool isDemo = C.isDEBUGMODE || C.isDEVELOP_MODE;
		
		// Only public builds use the computed database and table names and log the
		// result.
		if (!isDemo) {
			_td.AddEvent (dbName, tblName, dicEvent, () => {
				MyDebug.Log ("AddEvent Success!!! : " + _counter);
			}, (errorCode, errorMsg) => {
				MyDebug.Log ("AddEvent Error!!! : " + _counter + ", errorCode=" + errorCode + ", errorMsg=" + errorMsg);
			});
		} else {
			_td.AddEvent("testdb", "unitytbl", dicEvent);
		}
		
		++_counter;
		// Starting from 0, the eleventh queued event makes the counter 11, which starts an upload
		// and resets the counter.
		if (_counter > _maxStackCount) {
			sendEvent ();
		}
	}
	
	private void sendEvent() {
		_td.UploadEvents(() => {
			MyDebug.Log("UploadEvents Success!!! : " + _counter);
		}, (errorCode, errorMsg) => {
			MyDebug.Log("UploadEvents Error!!! : " + _counter + ", errorCode=" + errorCode + ", errorMsg=" + errorMsg);
		});
		// The reset runs as soon as the upload is requested. The callbacks read _counter later, so
		// they log its value at that moment rather than the batch size.
		_counter = 0;
	}
}
