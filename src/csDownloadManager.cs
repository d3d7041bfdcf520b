/*
 * Queues image downloads as child "downloader" objects, each with a csImageDownloader, and runs at
 * most _downloadMaxCount of them at once. Every queued or running item is in _downloadList, and
 * the started ones are also in _currentDownloadList. Each add call and every Update call
 * downloadStart, which starts at most one item per call. A finished downloader calls
 * downloadFinishedTexture, which may pass the texture on by SendMessage, removes the item from
 * both lists, destroys it and starts the next.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class csDownloadManager : MonoBehaviour
{
	#region member variable
	[SerializeField]
	private bool _isDownloadOnly = false;
	[SerializeField]
	private int _downloadMaxCount = 3;
	[SerializeField]
	private bool _isRetryMode = true;
	/// <summary>
	/// When false, a url and filename pair already queued or running is not added again.
	/// </summary>
	[SerializeField]
	private bool _isSameFileOK = true;
	
	private List<GameObject> _downloadList = new List<GameObject>();
	/// <summary>
	/// Holds only items that are also in _downloadList; both lists lose an item together.
	/// </summary>
	private List<GameObject> _currentDownloadList = new List<GameObject>();
	#endregion
	
	#region property
	public int  DownloadMaxCount{ 
		get { return _downloadMaxCount; }
		set { _downloadMaxCount = value; }
	}
	
	public bool IsDownloadOnly{
		get { return _isDownloadOnly;}
		set { _isDownloadOnly = value; }
	}
	
	public bool IsRetryMode{
		get { return _isRetryMode;}
		set { _isRetryMode = value; }
	}
	
	public bool IsSameFileOK{
		get { return _isSameFileOK; }
		set { _isSameFileOK = value; }
	}
	#endregion
	
	#region function
	void Awake () {
	}
	
	void Start () {}
	
	// Update is called once per frame
	void Update () {
		// Each frame can fill one more free slot, so a burst of queued items ramps up over several
		// frames.
		downloadStart();
	}

    public bool checkHaveDownloadCount()
    {
        return _downloadList.Count > 0;
    }
	
	///<summery>
	/// Downloader object create
	///<summery>
	private csImageDownloader createDownloaderObj()
	{
		GameObject obj = new GameObject("downloader");
		// Parenting ties the downloader objects to the manager's hierarchy, so destroying the
		// manager also destroys them.
		obj.transform.parent = this.transform;
		return obj.AddComponent<csImageDownloader>();
	}
	
	///<summery>
	/// Check same url and filename in downloader
	///<summery>
	private bool checkDownloadSameFile(string url, string filename)
	{
		bool ret = false;
		if(!_isSameFileOK)
		{
			foreach(GameObject obj in _downloadList)
			{
				csImageDownloader downloader = obj.GetComponent<csImageDownloader>();
				if(downloader != null && downloader.checkSameFile(url, filename))
				{
					ret = true;
					break;
				}
			}
		}
		return ret;
	}
	
	///<summery>
	/// Texture Download 
	///<summery>
	public void addDownloadTexture(string url, string filename, UITexture texture)
	{
		if(texture == null)
		{
			Debug.Log("Texturega naidesu ....");
			return;
		}
		
		if(checkDownloadSameFile(url, filename)) 
			return;
		
		csImageDownloader downloader = createDownloaderObj();
		// This overload sets no target or method name, so the callback gets a null name and only
		// cleans up and moves the queue on.
		downloader.setDownload(url, filename, texture, this.downloadFinishedTexture);
		_downloadList.Add(downloader.gameObject);
		downloadStart();
	}
	
	///<summery>
	/// Texture Download short version
	///<summery>
	public void addDownloadTexture(string url, string filename, int width, int height, GameObject targetObj, string funcName)
	{
		if(funcName == null){
		 	Debug.Log("Please set to event method ...");
			return;
		}
		
		if(checkDownloadSameFile(url, filename)) 
			return;
		
		csImageDownloader downloader = createDownloaderObj();
		downloader.setDownload(url, filename, width, height, targetObj, funcName, this.downloadFinishedTexture);
		_downloadList.Add(downloader.gameObject);
		downloadStart();
	}
	
	///<summery>
	/// Texture Download for StoryView
	///<summery>
	public void addDownloadStoryTexture(string url, string path, string filename, int version, int width, int height, GameObject targetObj, string funcName)
	{
		if(checkDownloadSameFile(url, filename)) 
			return;
		
		csImageDownloader downloader = createDownloaderObj();
		// The texture size comes from C.kSC_WIDTH and C.kSC_HEIGHT, not from the width and height
		// arguments, and filename is passed as both names.
		downloader.setDownloadVer(url, path, filename, filename, version, (int)C.kSC_WIDTH, (int)C.kSC_HEIGHT, targetObj, funcName, this.downloadFinishedTexture);
		_downloadList.Add(downloader.gameObject);
		downloadStart();
	}
	
	///<summery>
	/// Stop all download coroutine
	///<summery>
	public void stopAllDownload()
	{
		// Stopping clears the downloader's callback first, so a stopped item cannot report back
		// after it is removed.
		while(_downloadList.Count > 0)
		{
			GameObject obj = _downloadList[0];
			csImageDownloader downloader = obj.GetComponent<csImageDownloader>();
			downloader.downloadStop();
			
			_downloadList.Remove(obj);
			_currentDownloadList.Remove(obj);
			DestroyObject(obj);
		}
	}
	
	///<summery>
	/// Texture download stop 
	///<summery>
	public void stopDownloadTexture(string filename)
	{
		// The break right after removing keeps the loop from enumerating a list it has just
		// changed, so only the first match stops.
		foreach(GameObject obj in _downloadList)
		{
			csImageDownloader downloader = obj.GetComponent<csImageDownloader>();
			if(downloader.isEquelToFilename(filename))
			{
				downloader.downloadStop();
				
				_downloadList.Remove(obj);
				_currentDownloadList.Remove(obj);
				DestroyObject(obj);
				
				break;
			}
		}
	}

	///<summery>
	/// Download finded finall 
	///<summery>
	private bool downloadFinishedTexture(GameObject obj, Texture2D tex2d, GameObject targetObj, string finishFuncName)
	{
		// With _isDownloadOnly set, or no method name, the texture is not delivered and only
		// cleanup runs.
		if(finishFuncName != null && _isDownloadOnly == false)
		{
		try{
			csDownloadObject downObj = new csDownloadObject();
			downObj.targetObj = targetObj;
			downObj.texture = tex2d;
			// RequireReceiver makes SendMessage report an error when the target has no such
			// method; the empty catch then swallows any exception, and the item is removed all
			// the same.
			targetObj.SendMessage(finishFuncName, downObj, SendMessageOptions.RequireReceiver);
		}catch{
		}
			_downloadList.Remove(obj);
			_currentDownloadList.Remove(obj);
			DestroyObject(obj);
			// Starting here refills the slot this item has just freed.
			downloadStart();
		}
		else{
			_downloadList.Remove(obj);
			_currentDownloadList.Remove(obj);
			DestroyObject(obj);
			downloadStart();
		}
		
		return true;
	}
	
	///<summery>
	/// Download Start 
	/// Set max download count, max count will be down load each time.
	///<summery>
	private void downloadStart()
	{
		if( checkHaveDownloadCount() )
		{
			// With a max of 3, five queued and none running, one call starts only the first
			// unstarted item and returns; later calls start the rest.
			while( _currentDownloadList.Count < _downloadMaxCount && _currentDownloadList.Count < _downloadList.Count )
			{
				foreach(GameObject obj in _downloadList)
				{
					if(!_currentDownloadList.Contains(obj))
					{
						csImageDownloader downloader = obj.GetComponent<csImageDownloader>();
						_currentDownloadList.Add(obj);
						if(_isRetryMode)
						{
							// Retry mode starts after a short delay and retries on failure.
							downloader.downloadStartRetryMode();
						}
						else
						{
							downloader.downloadStart();
						}
						return;
					}
				}
			}
			
		}
		else
		{
		}
	}

	#endregion 
}

/// <summary>
/// Carries the target object and the downloaded texture, which is null on failure, as the single
/// SendMessage argument.
/// </summary>
public class csDownloadObject
{
	public GameObject targetObj;
	public Texture2D texture;
}
