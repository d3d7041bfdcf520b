// Stand-in for the TreasureData analytics SDK.
// Written for this project from its caller in src (csTreasureDataManager.cs): it accepts the events
// and records them; an upload takes the recorded events and reports success; nothing is sent anywhere.
using System.Collections.Generic;
using UnityEngine;

public class TreasureData
{
	public delegate void onSuccess();
	public delegate void onError(string errorCode, string errorMessage);

	// Kept in the device's preferences, so only the first start of the app counts as the first run.
	const string kFIRST_RUN_KEY = "TreasureData.firstRunDone";

	static bool _isLogging;
	static string _apiEndpoint;

	string _apiKey;
	bool _isAutoAppendUniqId;
	bool _isAutoAppendModelInformation;
	List<Dictionary<string, object>> _events = new List<Dictionary<string, object>>();
	List<Dictionary<string, object>> _uploadedEvents = new List<Dictionary<string, object>>();

	public TreasureData(string apiKey) {
		_apiKey = apiKey;
	}

	public static void EnableLogging() {
		_isLogging = true;
	}

	public static void InitializeApiEndpoint(string apiEndpoint) {
		_apiEndpoint = apiEndpoint;
	}

	public bool IsFirstRun() {
		if (PlayerPrefs.HasKey(kFIRST_RUN_KEY)) {
			return false;
		}
		PlayerPrefs.SetInt(kFIRST_RUN_KEY, 1);
		PlayerPrefs.Save();
		return true;
	}

	public void EnableAutoAppendUniqId() {
		_isAutoAppendUniqId = true;
	}

	public void EnableAutoAppendModelInformation() {
		_isAutoAppendModelInformation = true;
	}

	public void AddEvent(string database, string table, Dictionary<string, object> record, onSuccess success = null, onError error = null) {
		Dictionary<string, object> ev = new Dictionary<string, object>(record);
		ev["#database"] = database;
		ev["#table"] = table;
		_events.Add(ev);
		if (success != null) {
			success();
		}
	}

	public void UploadEvents(onSuccess success, onError error) {
		_uploadedEvents.AddRange(_events);
		_events.Clear();
		if (success != null) {
			success();
		}
	}
}
