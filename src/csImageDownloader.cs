using UnityEngine;
using System.IO;
using System;
using System.Collections;
using System.Collections.Generic;

public class csImageDownloader : MonoBehaviour
{
	#region member variable
	public delegate void FinishNameImageLoad(string key, Texture2D tex);
	public event FinishNameImageLoad evFinishedNameLoad;
	public delegate void FinishImageLoad(string fileName);
	public event FinishImageLoad evFinishedLoad;
	
	[SerializeField]
	private string _downloadURL;
	[SerializeField]
	private string _filePath;
	[SerializeField]
	private string _fileName;
	private int _width;
	private int _height;
	private GameObject _targetObj;
	private string _finishFuncName;
	private UITexture _texture;
	private Func<GameObject, Texture2D, GameObject, string, bool> _finishedFunc;
	
	private bool _isAutodownloadStart = false;
	
	//Version
	private bool _isChacheWithVersion = false;
	private int _iVersion = 0;
	
	//RetryTime
	private bool _isRetryForFail = false;
	private int _retryForFailCnt = 0;
	
	#endregion
	
	public static void DownloadUrlImage(string imgUrl, UITexture texture)
	{
		if (!string.IsNullOrEmpty(imgUrl)) {
			csImageDownloader downloader = texture.gameObject.GetComponent<csImageDownloader> ();
			if (downloader != null) {
				UnityEngine.Object.Destroy (downloader);
			}

			downloader = texture.gameObject.AddComponent<csImageDownloader> ();
			downloader.setDownload (imgUrl, csAssistFunc.ConvertUrlImageToFilename(imgUrl), texture, null);
			downloader.downloadStart ();
		}
	}
	
	#region property
	public bool IsAutoDownloadStart
	{
		set { _isAutodownloadStart = value; }
	}
	#endregion
	
	#region function
	void Start () {
		if(_isAutodownloadStart){
			downloadStart();
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	///<summery>
	/// Check filename and url with downloader
	///<summery>
	public bool checkSameFile(string url, string filename)
	{
		return (_downloadURL.Equals(url) && _fileName.Equals(filename));
	}
	
	///<summery>
	/// Set texture down load
	///<summery>
	public void setDownload(string downloadUrl, string filename, int width, int height, GameObject targetObj, string finishFuncName, Func<GameObject, Texture2D, GameObject, string, bool> finishedFunc)
	{
		_finishedFunc = finishedFunc;
		_downloadURL = downloadUrl;
		_targetObj = targetObj;
		_fileName = filename;
		_finishFuncName = finishFuncName;
		_filePath = string.Format("{0}{1}", C.GetTempFolderPath(), filename);
		_width = width;
		_height = height;
	}
	
	public void setDownload(string downloadUrl, string filename, UITexture texture, Func<GameObject, Texture2D, GameObject, string, bool> finishedFunc)
	{
		_finishedFunc = finishedFunc;
		_downloadURL = downloadUrl;
		_fileName = filename;
		_texture = texture;
		_filePath = string.Format("{0}{1}", C.GetTempFolderPath(), filename);
		_width = (int)texture.transform.localScale.x;
		_height = (int)texture.transform.localScale.y;
	}
	
	public void setDownload(string downloadUrl, string filename, string filenameWithoutExtension, int width, int height, FinishNameImageLoad evFunc)
	{
		_downloadURL = downloadUrl;
		_fileName = filenameWithoutExtension;
		this.evFinishedNameLoad += evFunc;
		_filePath = string.Format("{0}{1}", C.GetTempFolderPath(), filename);
		_width = width;
		_height = height;
	}
	
	public void setDownloadVer(string downloadUrl, string path, string filename, string filenameWithoutExtension, int ver, int width, int height, FinishImageLoad evFunc)
	{
		_isChacheWithVersion = true;
		
		_downloadURL = downloadUrl;
		_fileName = filenameWithoutExtension;
		_iVersion = ver;
		this.evFinishedLoad += evFunc;
		_filePath = ResourcesLoadFromLocal.pathForDocumentsFile(path + filename);
		_width = width;
		_height = height;
	}
	
	public void setDownloadVer(string downloadUrl, string path, string filename, string filenameWithoutExtension, int ver, int width, int height, GameObject targetObj, string finishFuncName, Func<GameObject, Texture2D, GameObject, string, bool> finishedFunc)
	{
		_isChacheWithVersion = true;
		
		_downloadURL = downloadUrl;
		_targetObj = targetObj;
		_finishFuncName = finishFuncName;
		_fileName = filenameWithoutExtension;
		_iVersion = ver;
		_finishedFunc = finishedFunc;
		_filePath = ResourcesLoadFromLocal.pathForDocumentsFile(path + filename);
		_width = width;
		_height = height;
	}
	
	///<summery>
	/// Start to download
	///<summery>
	public void downloadStart()
	{
		StartCoroutine(downloadImage(0.0f));
	}
	
	///<summery>
	/// retry To Start Download
	///<summery>
	public void downloadStartRetryMode()
	{
		_isRetryForFail = true;
		StartCoroutine(downloadImage(0.01f));
	}
	
	
	///<summery>
	/// Stop to download
	///<summery>
	public void downloadStop()
	{
		_finishedFunc = null;
		StopAllCoroutines();
	}
	
	///<summery>
	/// Check file name
	///<summery>
	public bool isEquelToFilename(string filename)
	{
		string sPath, wpath;
		char sp;
		sp = System.IO.Path.DirectorySeparatorChar;
		sPath = sp.ToString();
		
		if(_isChacheWithVersion)
		{
			wpath = ResourcesLoadFromLocal.pathForDocumentsFile(filename);
		}
		else
		{
			wpath = String.Format("{0}" + sPath + "{1}", Application.temporaryCachePath, filename);
		}
		
		return _filePath.Equals(wpath);
	}
	
	///<summery>
	/// Create file path for version
	///<summery>
	private string convertFilepathWithVersion(string filePath, int version)
	{
		return filePath + ".ver";
	}
	
	///<summery>
	/// Check have version file
	///<summery>
	private bool isCheckHaveFileVersion(string filePath, int version)
	{
		bool bret = false;
		if(File.Exists(convertFilepathWithVersion(filePath, version)))
		{
			string bData = null;
			bData = File.ReadAllText(convertFilepathWithVersion(filePath, version));
			if(!string.IsNullOrEmpty(bData))
			{
				string[] vr = bData.Split(',');
				if(vr.Length > 1 && !string.IsNullOrEmpty(vr[1]))
				{
					int ver = int.Parse( vr[1] );
					if(ver == version)
						bret = true;
				}
			}
		}
		return bret;
	}
	
	#region COROUTINE
	///<summery>
	/// Downlaod finish and return WWW Texture
	///<summery>
	IEnumerator downloadImage(float delay)
	{
		if(delay > 0){
			yield return new WaitForSeconds(delay);
		}
		
		String forderPath = csAssistFunc.ConvertAssetBundleImageToPath(_filePath);
	    if(!Directory.Exists(forderPath)){
		        Directory.CreateDirectory(forderPath);
	    }
	
		bool isHave = _isChacheWithVersion ? isCheckHaveFileVersion(_filePath, _iVersion) : File.Exists(_filePath);
		if(!isHave)
		{
			if(C.IsShowFileLoadDebugLog)
			{
				MyDebug.LogFotmat("  No FILE download url = " + _downloadURL);
			}
			
			using(WWW www = new WWW(_downloadURL))
			{
		    	yield return www;
				if(www.error == null)
				{
					Texture2D wwwTex = www.texture;
					try{
						#if !UNITY_IPHONE
						//WHITE BLACKLINE
						wwwTex.wrapMode = TextureWrapMode.Clamp;
						#endif
						
						File.WriteAllBytes(_filePath, www.bytes);
						if(_isChacheWithVersion){
							File.WriteAllText(convertFilepathWithVersion(_filePath, _iVersion), _fileName + "," + _iVersion);
						}
					}catch(Exception e){
						GameHandler.exceptionFromFileIO(e);
					}finally{
						if(_texture != null)
						{
							Texture2D tex = wwwTex;
							if(tex != null)
							{
								#if !UNITY_IPHONE
								tex.wrapMode = TextureWrapMode.Clamp;
								#endif
							}
							_texture.mainTexture = tex;
						}
						
						if(_finishedFunc != null){
							Texture2D tex = wwwTex;
							if(tex != null)
							{
								#if !UNITY_IPHONE
								tex.wrapMode = TextureWrapMode.Clamp;
								#endif
							}
							_finishedFunc(this.gameObject, tex, _targetObj, _finishFuncName);
						}
						
						if(evFinishedNameLoad != null){
							Texture2D tex = wwwTex;
							if(tex != null)
							{
								#if !UNITY_IPHONE
								tex.wrapMode = TextureWrapMode.Clamp;
								#endif
							}
							evFinishedNameLoad(_fileName, tex);
							Destroy(this);
						}
						
						if(evFinishedLoad != null)
						{
							evFinishedLoad(_fileName);
							Destroy(this);
						}
					}
				}
				else if(_isRetryForFail)
				{
					if(C.IsShowFileLoadDebugLog)
					{
						MyDebug.Log("DOWNLOAD RETRY URL = " + _downloadURL);
					}
					
					if(_retryForFailCnt > 10)
					{
						_retryForFailCnt = 0;
						if(C.GM().bDebugMode &&
						   !string.IsNullOrEmpty(_downloadURL))
						{
							string urlstr = csAssistFunc.ConvertUrlImageToFilename(_downloadURL);
							csPopup.showPopup( ePOPUP_TYPE.OK, "Error", "Fail download image\n\n" + urlstr);
						}
						
						if(C.IsShowFileLoadDebugLog)
						{
							MyDebug.Log("CANDEL DOWNLOAD = " + _downloadURL);
						}
						
						
						if(_finishedFunc != null){
							_finishedFunc(this.gameObject, null, _targetObj, _finishFuncName);
						}
							
						if(evFinishedNameLoad != null){
							evFinishedNameLoad(_fileName, null);
							Destroy(this);
						}
						
						if(evFinishedLoad != null)
						{
							evFinishedLoad(_fileName);
							Destroy(this);
						}
					}
					else{
						yield return new WaitForSeconds(0.2f);
						StartCoroutine(downloadImage(0.0f));
						_retryForFailCnt++;
					}
				}
				else{
					Debug.Log ( "download failed .......... = " + www.error );
					if(_finishedFunc != null){
						_finishedFunc(this.gameObject, null, _targetObj, _finishFuncName);
					}
						
					if(evFinishedNameLoad != null){
						evFinishedNameLoad(_fileName, null);
						Destroy(this);
					}
					
					if(evFinishedLoad != null)
					{
						evFinishedLoad(_fileName);
						Destroy(this);
					}
				}
			}
		}
		else
		{
			byte[] imageBytes = null;
			string url = "file://" + _filePath;
			WWW download = null;
			
			download = new WWW( url );
			while (!download.isDone)
			{
				yield return null;				
			}
			
			imageBytes = download.bytes;
			Texture2D tex2D = new Texture2D(_width, _height,TextureFormat.RGB24, false);
			bool isloadbmpSuccess = tex2D.LoadImage( imageBytes );
			if ( isloadbmpSuccess == true )
			{
				if(_texture != null){
					_texture.mainTexture = tex2D;
#if !UNITY_IPHONE
					_texture.mainTexture.wrapMode = TextureWrapMode.Clamp;
#endif
					
		    	}
				
				if(_finishedFunc != null){
					
#if !UNITY_IPHONE
					tex2D.wrapMode = TextureWrapMode.Clamp;
#endif
					
					_finishedFunc(this.gameObject, tex2D, _targetObj, _finishFuncName);
				}
		    	
				if(evFinishedNameLoad != null){					
#if !UNITY_IPHONE
					tex2D.wrapMode = TextureWrapMode.Clamp;
#endif
						
					evFinishedNameLoad(_fileName, tex2D);
					Destroy(this);
				}
				
				if(evFinishedLoad != null)
				{
					evFinishedLoad(_fileName);
					Destroy(this);
				}
			}
			else
			{
				if(_finishedFunc != null){
					_finishedFunc(this.gameObject, null, _targetObj, _finishFuncName);
				}
					
				if(evFinishedNameLoad != null){
					evFinishedNameLoad(_fileName, null);
					Destroy(this);
				}
				
				if(evFinishedLoad != null)
				{
					evFinishedLoad(_fileName);
					Destroy(this);
				}
			}
		}
	 }
	#endregion
	#endregion
}
