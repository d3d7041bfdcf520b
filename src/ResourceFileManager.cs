/*
 * Drives the resource update as a phase loop in UpdateFiles, which Init starts together with a
 * transfer-rate sampler. It reads the saved Resource.log into client ResourceFile objects,
 * requests the server's version list, and builds one ResourceFile per server entry when
 * receiveData handles the reply. Server entries whose name and version match no log line become
 * OutOfDate, and their names go in a second request whose reply supplies URLs and zip names. Files
 * are then downloaded and unzipped by polling their Status each frame, and on success the whole
 * log is rewritten. When the loop stops, the final phase is sent to the callback object through
 * SendMessage.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Net.Sockets;
using System.IO;

public class ResourceFileManager : MonoBehaviour {
	/// <summary>
	/// Request phases such as GettingSimpleFileList only wait; receiveData leaves them by copying
	/// phaseAfterCallback into phase.
	/// </summary>
	public enum Phase {Entry, GettingSimpleFileList, ComparingFiles, StartingDownloads, GettingDetailedFileList, DownloadingAndExtractingFiles, Error, DiskFull};
	/// <summary>
	/// Seconds between transfer-rate samples.
	/// </summary>
	public static int TRANSRATE_INTERVAL = 5;
	private List<GameObject> resourceFilesOnServerAsGameObject; // serverResourceFiles downloaded from server and stored as GameObject.
	private List<GameObject> resourceFilesOnClientAsGameObject; // clientResorceFiles downloaded read, extracted from disk as GameObject.
	private csGameManager GM;
	private GameObject _gameObject;
	private string _functionsName;
	private string _errorFunctionsName;
	private string device;
	private string app_version;
	private string resourceLogFileNameStr;
	private Phase phase;
	private Phase phaseAfterCallback;
	private Phase phaseRollBack;
	private ResourceDLFileInfo dlFileInfo = new ResourceDLFileInfo();
	private string strCurrentStatus = null;
	private ResourceTimeWatcher unzipTimeWatcher = new ResourceTimeWatcher();

	/// <summary>
	/// These read-only accessors pass through to dlFileInfo, which the phase loop keeps updated.
	/// </summary>
	public float FCurrentProgress() { return dlFileInfo.FCurrentProgress;}
	public float FTotalProgress() { return dlFileInfo.FTotalProgress();}
	public int IDownloadCnt(){ return dlFileInfo.IDownloadCnt;}
	public int IDownloadFinishCnt() { return dlFileInfo.IDownloadFinishCnt;}
	public double IDownloadFinishSize() { return dlFileInfo.IDownloadFinishSize;}
	public double IDownloadTotalSize() { return dlFileInfo.IDownloadTotalSize;}
	public int UpdateTransferRateCnt () { return dlFileInfo.UpdateTransferRateCnt;}
	public double GetTransferRatePerSec() { return dlFileInfo.GetTransferRatePerSec();}
	public double GetResidualByteCount() { return dlFileInfo.GetResidualByteCount();}
	public double GetNecessaryTime() { return dlFileInfo.GetNecessaryTime();}
	public float DisconnectStartTime() {return dlFileInfo.DisconnectStartTime;}
	public string StrCurrentStatus { get { return strCurrentStatus; } }
   
	public void Init(csGameManager GM, GameObject gameObj, string device, string app_version)
	{
		strCurrentStatus = "Initialing...";
		dlFileInfo.Init();
		this.GM = GM;
		this._gameObject = gameObj;
		// Device "P" is sent to the server as "A"; any other value is sent as given.
		if(device.Equals("P")) { this.device = "A"; } 
		else { this.device = device; }
		this.app_version = app_version;
		this.resourceLogFileNameStr = ResourcesLoadFromLocal.pathForDocumentsFile("Resource.log");
		// Each coroutine runs until its first yield here, so the Entry phase's log read and first
		// request happen before Init returns.
		StartCoroutine(UpdateFiles());
		StartCoroutine(UpdateTransrate());
	}

	/// <summary>
	/// The names are read only when the loop ends, so they can be set after Init as long as that
	/// happens before then.
	/// </summary>
	public void setFunctionName(string finishFunc, string errorFunc)
	{
		_functionsName = finishFunc;
		_errorFunctionsName = errorFunc;
	}

	void Update()
	{
		if(C.IsShowDebugLogsLog) {
			GM.DebugLogs["1秒あたりの転送速度(byte)"] = dlFileInfo.GetTransferRatePerSec().ToString();
			GM.DebugLogs["残りファイルサイズ(byte)"] = dlFileInfo.GetResidualByteCount().ToString();
			GM.DebugLogs["残り予想時間"] = dlFileInfo.GetNecessaryTime().ToString();
		}   
	}
   
	IEnumerator UpdateTransrate() 
	{
		while(true) {
			// Samples the rate over the last interval, then waits; unzip time gathered meanwhile
			// is waited off too, so a 3 second unzip delays the next sample by 3 seconds.
			double rate = dlFileInfo.UpdateTransferRate(ResourceFileManager.TRANSRATE_INTERVAL);
			yield return new WaitForSeconds(ResourceFileManager.TRANSRATE_INTERVAL);
			// Loops because more unzip time can build up during the extra wait; InitializeSeconds
			// runs before waiting so the same time is not waited twice.
			while(unzipTimeWatcher.Seconds != 0) {
				float time = unzipTimeWatcher.Seconds;
				unzipTimeWatcher.InitializeSeconds();
				yield return new WaitForSeconds(time);
			}
		}
	}
   
	IEnumerator UpdateFiles()
	{
		bool stop = false;
		while(!stop) {
			// Each pass handles the current phase, then yields one frame unless stopped; the
			// waiting phases only refresh the status text.
			switch(phase) {
			case Phase.Entry:
				strCurrentStatus = "Requesting file List ...";
				// phase moves to the waiting state before the request goes out, so receiveData's
				// switch finds it there.
				phase = Phase.GettingSimpleFileList;
				phaseAfterCallback = Phase.ComparingFiles;
				phaseRollBack = Phase.Entry;
				// The log must be loaded before the server reply is compared, since
				// compareResourcesLists matches against it.
				loadResourceListFromLogFile();
				getResourceListFromServer();
				break;
			case Phase.GettingSimpleFileList:
				strCurrentStatus = "Requesting file info list ...";
				break;
			case Phase.ComparingFiles:
				strCurrentStatus = "Comparing files ...";
				phase = Phase.GettingDetailedFileList;
				phaseAfterCallback = Phase.StartingDownloads;
				phaseRollBack = Phase.ComparingFiles;
				string res_names = compareResourcesLists();
				// An empty list means every server file matches the log. The loop stops with phase
				// set back to ComparingFiles, and that value is what moveNextScene sends.
				if(res_names != string.Empty) {
					getResourceFileInfo(res_names);
				} else {
					phase = Phase.ComparingFiles;
					stop = true;
				}
				break;
			case Phase.GettingDetailedFileList:
				strCurrentStatus = "Getting detailed file list ...";
				break;
			case Phase.StartingDownloads:
				strCurrentStatus = "Start Downloads ...";
				phase = Phase.DownloadingAndExtractingFiles;
				// Starts the first OutOfDate file, or switches to DiskFull, before the totals are
				// counted.
				startSingleDownload();
				int cnt = 0;
				double fileSize = 0;
				// Totals cover every file not yet UpToDate, which at this point are the OutOfDate
				// ones, for the progress display.
				foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject) {
					ResourceFile serverResourceFile = (ResourceFile)serverResourceFileAGO.GetComponent(typeof(ResourceFile));               
					if (serverResourceFile.Status < ResourceFile.ResourceStatus.UpToDate) {
						cnt++;
						fileSize += serverResourceFile.FileSize;
					}               
				}
				dlFileInfo.SetFileInfo(cnt, fileSize);
				break;
			case Phase.DownloadingAndExtractingFiles:
				bool fileUnzipping = false;
				ResourceFile.ResourceStatus worstCaseStatus = ResourceFile.ResourceStatus.UpToDate;
				var isFileDownloadCompleted = true;
				var isAllFileDownloadCompleted = true;
				int curCnt = 0;
				float curSize = 0;
				double dlFinishSize = 0;
				// More than 100 counted disconnections makes this pass restart every file that is
				// Downloading.
				bool isDisconnection = dlFileInfo.DisconnecCnt > 100;
				bool isError404 = false;
				foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject) {
					ResourceFile serverResourceFile = (ResourceFile)serverResourceFileAGO.GetComponent(typeof(ResourceFile));
					// The null checks attach handlers once per file, since this block runs every
					// frame. The start handler marks unzipping and starts timing, and the finish
					// handler adds the elapsed time for UpdateTransrate to wait off.
					if(serverResourceFile.isEvStartUnzipNull()) {
						serverResourceFile.evStartUnzip += delegate() {
							dlFileInfo.IsUnzipping = true;
							this.unzipTimeWatcher.StartWatch();
						};
					}
					if(serverResourceFile.isEvFinishUnzipNull()) {
						serverResourceFile.evFinishUnzip += delegate() {
							dlFileInfo.IsUnzipping = false;
							this.unzipTimeWatcher.EndWatch();
							this.unzipTimeWatcher.Seconds += unzipTimeWatcher.GetElapsedTime();
						};
					}
					// Any 404 ends the scan at once and sends the loop to Error.
					if(serverResourceFile.Status == ResourceFile.ResourceStatus.Error404) {
						isError404 = true;
						break;
					}
					if (serverResourceFile.Status == ResourceFile.ResourceStatus.Unzipping) { 
						fileUnzipping = true;
					}					
					else if (serverResourceFile.Status == ResourceFile.ResourceStatus.AwaitingUnzip && fileUnzipping == false) {
						serverResourceFile.StartUnzip(); 
						fileUnzipping = true;
					}
					if (serverResourceFile.Status == ResourceFile.ResourceStatus.Downloading) {
						if(isDisconnection) {
							// Restarting makes a new request through StartDownload; otherwise the
							// status text and current progress follow this file.
							serverResourceFile.StartDownload();
						} else {
							strCurrentStatus = serverResourceFile.Res_name + " download ... " + serverResourceFile.Progress().ToString("00.0%");
							dlFileInfo.FCurrentProgress = serverResourceFile.Progress();
							// Keeps the finished size of the last Downloading file in the list.
							curSize = serverResourceFile.FinishDownloadSize();
						}
					} else if (serverResourceFile.Status == ResourceFile.ResourceStatus.Unzipping ||
						serverResourceFile.Status == ResourceFile.ResourceStatus.AwaitingUnzip) { 
						strCurrentStatus = serverResourceFile.Res_name + " unzipping";
					}
               
					// Tracks the lowest status by enum order; the run ends only when this stays
					// UpToDate.
					if ((int)serverResourceFile.Status < (int)worstCaseStatus){ 
						worstCaseStatus = serverResourceFile.Status;
					}
					// True while any file sits between OutOfDate and AwaitingUnzip, that is, actively
					// downloading. When none does, the next download may start.
					if (serverResourceFile.Status < ResourceFile.ResourceStatus.AwaitingUnzip && serverResourceFile.Status > ResourceFile.ResourceStatus.OutOfDate){ 						
						isFileDownloadCompleted = false;
					}
					// curCnt counts files still before AwaitingUnzip: Unknown, OutOfDate, Waiting
					// or Downloading.
					if (serverResourceFile.Status < ResourceFile.ResourceStatus.AwaitingUnzip) {
						isAllFileDownloadCompleted = false;
						curCnt++;
					}       
					// Files that finished downloading but are not yet UpToDate, that is
					// AwaitingUnzip, Unzipping or WaitOther, add their full size to the finished
					// total.
					if (serverResourceFile.Status > ResourceFile.ResourceStatus.Downloading && serverResourceFile.Status < ResourceFile.ResourceStatus.UpToDate) {
						dlFinishSize += serverResourceFile.FileSize;
					}     
				}
				if(isError404) {
					phase = Phase.Error;
					break;
				}
				dlFileInfo.UpdateDownloadingTotalSize((float)dlFinishSize, curCnt, curSize);
				if (isFileDownloadCompleted) { 
					// With nothing downloading, the next OutOfDate file starts; when none remain
					// this returns false and nothing changes.
					startSingleDownload(); 
				}
               
				if (isAllFileDownloadCompleted && !fileUnzipping) {
					// Once every file is downloaded and none is unzipping or waiting to, the unzipped
					// ones (WaitOther) count as done, so the run can finish.
					worstCaseStatus = ResourceFile.ResourceStatus.UpToDate;
				}
				// On success the whole log is rewritten from the server list, replacing the lines
				// Unzip appended one by one.
				if (worstCaseStatus == ResourceFile.ResourceStatus.UpToDate) { 
					strCurrentStatus = "Complete file downloads ...";
					stop = true;
					saveResourceListToLogFile();
				}
				break;
			case Phase.Error:
				stop = true;
				break;
			case Phase.DiskFull:
				stop = true;
				break;
			} // switch
			// A stopped loop exits without yielding, so moveNextScene runs in the same frame.
			if(!stop) yield return null;
		}
		moveNextScene();
	} // UpdateFiles

	private void moveNextScene() {
		if(_gameObject != null && _functionsName != null) {
			// The phase is the result passed on: ComparingFiles when nothing needed downloading,
			// DownloadingAndExtractingFiles after a full update, or Error or DiskFull.
			_gameObject.SendMessage (_functionsName, phase, SendMessageOptions.DontRequireReceiver);
		}
	}

	private void evShowErrorPop(string key) {
		MyDebug.Log ("Network error --- resourceFileManager.cs evShowErrorPop");
		if(_gameObject != null && _errorFunctionsName != null) {
			Debug.Log("To " + _gameObject.name + _errorFunctionsName);
			// Sends the error method name with no argument; phase is not changed, so the loop
			// keeps waiting in its request phase.
			_gameObject.SendMessage(_errorFunctionsName, SendMessageOptions.DontRequireReceiver);
		}
	}

	#region Request
	private void getResourceListFromServer() 
	{
		// Request fields are sent as alternating names and values.
		string[] split = { "device", device, "app_version", this.app_version };
		this.GM.NetMgr.SendPacket(
		                          split,
		                          csNetManager.Url_Type.ResourceLastVersion,
		                          _gameObject,
		                          new Func<csNetManager.Url_Type, string, bool>(receiveData),
		                          new Func<csNetManager.Url_Type, string, bool>(receiveError),
		                          null);
	}
   
	private void getResourceFileInfo(string res_names) 
	{
		// res_names is the ';'-joined list built by compareResourcesLists.
		string[] split = {"device", device, "app_version", this.app_version, "res_names", res_names};
		this.GM.NetMgr.SendPacket(
		                          split,
		                          csNetManager.Url_Type.ResourceLastFiles,
		                          _gameObject,
		                          new Func<csNetManager.Url_Type, string, bool>(receiveData),
		                          new Func<csNetManager.Url_Type, string, bool>(receiveError),
		                          null);
	}
	#endregion
   
	#region Response
	private bool receiveError(csNetManager.Url_Type type, string errorMessage)
    {
		MyDebug.Log ("ResourceFileManager receiveError");
        evShowErrorPop(string.Empty);
        // Returns true after raising the error popup; phase stays where it was.
        return true;
    }
   
	private bool receiveData (csNetManager.Url_Type type, string jsonStr)
	{
		bool retValue = false;

		// Empty replies, or ones failing the result check, return false and leave phase unchanged,
		// so the waiting phase keeps looping.
		if(jsonStr != null && !jsonStr.Equals(string.Empty))
		{
			JSONObject recvJsonObj = new JSONObject(jsonStr);

			if(jsoUtil.jsoResultCheck(recvJsonObj))
			{
				switch( phase )
				{
				case Phase.GettingSimpleFileList:
					extractResourceListData(recvJsonObj); // contains also server version.
					break;
				case Phase.GettingDetailedFileList:
					// Only OutOfDate files get a URL and zip name; UpToDate ones keep the empty
					// values Init set.
					phase = Phase.StartingDownloads;
					foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject) {
						ResourceFile serverResourceFile = (ResourceFile)serverResourceFileAGO.GetComponent(typeof(ResourceFile));
						if(serverResourceFile.Status == ResourceFile.ResourceStatus.OutOfDate) { 
							serverResourceFile.GetDownloadInfo(recvJsonObj, serverResourceFile.Res_name);
						}
					}
					break;
				}   
				// The phase chosen before the request takes effect here, unless
				// extractResourceListData replaced it with Error.
				phase = phaseAfterCallback;
				retValue = true;
			}
		}
		return retValue;
	}
	#endregion
   
	private bool extractResourceListData(JSONObject jso)
	{
		// A count of zero or less ends the run in Error, because receiveData then copies Error
		// into phase.
		int cnt = jsoUtil.jsoIntRead(jso, "res_data", "last_version_cnt");
		this.resourceFilesOnServerAsGameObject = new List<GameObject>(cnt);

		if (cnt <= 0)
		{ 
			phaseAfterCallback = Phase.Error;
		}
		else 
		{
          	// Groups the server objects under one parent; each ResourceFile.Init renames its own
          	// object to the resource name.
          	GameObject parent = new GameObject();
			parent.name = "DownloadObj";
          
          	for (int i = 0; i < cnt; i++)
			{
          		GameObject obj = new GameObject();
             	obj.transform.parent = parent.transform;

          		ResourceFile resourceFile =(ResourceFile)obj.AddComponent(typeof(ResourceFile));
           		// set false is download resource file
           		resourceFile.Init(jso, i, false);
           		resourceFilesOnServerAsGameObject.Add(obj);
          	}
       	}
       
       	return true;
    }

    private bool loadResourceListFromLogFile()
    {
		bool retValue = false;
		StreamReader stream = null;
		// Runs only the first time; later calls keep the existing client list and return false.
		if (this.resourceFilesOnClientAsGameObject == null)
		{
			this.resourceFilesOnClientAsGameObject = new List<GameObject>();
			
			try {
				FileInfo file = new FileInfo(resourceLogFileNameStr);
				// A missing log leaves the client list empty, so every server file becomes
				// OutOfDate.
				if (file.Exists)
				{
					stream = new StreamReader(resourceLogFileNameStr);
					string init;
					GameObject parent = new GameObject();
					parent.name = "FinishedObjs";
					while ((init = stream.ReadLine()) != null)
					{
						GameObject obj = new GameObject();
						obj.transform.parent = parent.transform;
						ResourceFile resourceFile =(ResourceFile)obj.AddComponent(typeof(ResourceFile));
						// Each line is parsed by ResourceFile.Init(string), so every line must
						// follow the layout SaveString writes.
						resourceFile.Init(init);
						this.resourceFilesOnClientAsGameObject.Add(obj);
					}
	
					retValue = true;
				} 
			}
			finally {
				if(stream!=null)
					stream.Close();   
			}
		}
		return retValue;
    }
   
	// resource file 서버 버전 c-> list 화
	private string compareResourcesLists()
	{
		string names = string.Empty;
		foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject) {
			ResourceFile serverResourceFile = (ResourceFile)serverResourceFileAGO.GetComponent(typeof(ResourceFile));
			// Only Unknown entries are matched, by both name and version: a saved "bg" at version
			// 6 does not satisfy the server's "bg" at version 7.
			if(serverResourceFile.Status ==  ResourceFile.ResourceStatus.Unknown) {
				foreach(GameObject clientResourceFileAGO in this.resourceFilesOnClientAsGameObject) {
					ResourceFile clientResourceFile = (ResourceFile)clientResourceFileAGO.GetComponent(typeof(ResourceFile));
					if( clientResourceFile.Res_name == serverResourceFile.Res_name &&
					   clientResourceFile.Res_version == serverResourceFile.Res_version) {
						serverResourceFile.Status = ResourceFile.ResourceStatus.UpToDate;
						break;
					}
				}
			}
			if(serverResourceFile.Status ==  ResourceFile.ResourceStatus.Unknown) {
				// Unmatched files become OutOfDate and their names are joined, so "a" and "b" give
				// "a;b" after the trailing ';' is trimmed.
				serverResourceFile.Status = ResourceFile.ResourceStatus.OutOfDate;
				names = names + serverResourceFile.Res_name + ';';
			}
		}
		names = names.TrimEnd(new char[] {';'});
		return names;
	}
   
	private bool saveResourceListToLogFile()
	{
		bool retValue = false;
		StreamWriter stream = null;
		try {
			// Overwrites the log rather than appending, with one line per server entry in list
			// order.
			stream = new StreamWriter(resourceLogFileNameStr, false);
			foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject) {
				ResourceFile serverResourceFile = (ResourceFile)serverResourceFileAGO.GetComponent(typeof(ResourceFile));
				stream.WriteLine(serverResourceFile.SaveString());
			}
			retValue = true;
		} 
		finally {
			if(stream!=null)
				stream.Close();
		}
		return retValue;
	}

   	private bool startSingleDownload()
   	{
      	foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject)
		{
          
          	ResourceFile resourceFile = (ResourceFile) serverResourceFileAGO.GetComponent(typeof(ResourceFile));
	
           	// Only the first OutOfDate file in list order is considered on each call.
           	if (resourceFile.Status == ResourceFile.ResourceStatus.OutOfDate) 
           	{        
          		int num = resourceFile.FileSize;
				// Integer division gives whole megabytes, so 52428800 becomes 50 and needs 150 MB
				// free; any file under 1 MB passes the check.
				num = num / 1024 / 1024;
				int freespace = Extras.GetFreeSpaceAtMB();
				if (num * 3 > freespace ) 
              	{
					// Both phases are set so the loop stops at DiskFull even if a reply is
					// processed after this.
					phaseAfterCallback = Phase.DiskFull;
					phase = Phase.DiskFull;
					return false;
				} else { 
					resourceFile.StartDownload(); 
					return true; 
				}
           	}
		}
		return false;
	}    
      
   private void startDownloads()
   {
		// Starts every OutOfDate file together, with no free-space check.
		foreach(GameObject serverResourceFileAGO in this.resourceFilesOnServerAsGameObject) { 
			ResourceFile resourceFile = (ResourceFile)serverResourceFileAGO.GetComponent(typeof(ResourceFile));
           if (resourceFile.Status == ResourceFile.ResourceStatus.OutOfDate) 
           { 
               resourceFile.StartDownload(); 
           }            
       }
	}
}
