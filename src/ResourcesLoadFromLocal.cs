/*
 * Loads textures, XML text and other assets for the game from the Resources folder, from asset
 * bundle files under a per-platform documents folder, from base64-encoded .zmg image files, or
 * from a versioned download cache. Callers add the component and call one Load… or Start… method.
 * That method stores the path, file name and callback in fields and starts a coroutine. The
 * coroutine returns its result through the first subscribed event, or writes it into a UITexture
 * or field, then destroys the component. A static list of in-flight path+filename keys makes a
 * second instance wait until an earlier load of the same key has finished.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;

/// <summary>
/// Each instance runs one load and removes itself with Destroy(this) when it finishes, so a new
/// component is needed for every request.
/// </summary>
public class ResourcesLoadFromLocal : MonoBehaviour
{
	public delegate void FinishImageLoad (Texture2D tex);
	public delegate void FinishIndexImageLoad (int index, Texture2D tex);
	public delegate void FinishNameImageLoad (string key, Texture2D tex);
	public delegate void FinishXml (string xml);
	public delegate void FinishLoad (object obj);
	public delegate void FinishLoadWithBundle (object obj, AssetBundle bundle);
	
	/// <summary>
	/// The image events are checked in order: plain, then index, then name. Only the first one that
	/// has a subscriber receives the texture. With none subscribed, the texture goes to _tex, or to
	/// _tex2 when _tex is null.
	/// </summary>
	public event FinishImageLoad evFinishedImageLoad;
	public event FinishIndexImageLoad evFinishedIndexLoad;
	public event FinishNameImageLoad evFinishedNameLoad;
	public event FinishXml evFinishedXml;
	public event FinishLoad evFinishedLoad;
	public event FinishLoadWithBundle evFinishedLoadWithBundle;
	
	/// <summary>
	/// _path and _filename are joined with no separator, so _path must end with a slash, as in
	/// "SpriteStudioPrefabs/". The XML load is the one exception.
	/// </summary>
	[SerializeField]
	string _path = string.Empty;
	[SerializeField]
	string _filename = string.Empty;
	/// <summary>
	/// _fileKey is handed back unchanged to name-event subscribers so they can tell results apart.
	/// </summary>
	string _fileKey = string.Empty;
	
	/// <summary>
	/// _active becomes false once this instance has taken its key out of the shared loading list.
	/// </summary>
	bool _active =true;
	public bool isActive {
		get {
			return _active;
		}
	}
	
	/// <summary>
	/// _tex is the UITexture that receives the image when no event subscriber exists. _tex2 is the
	/// last resort after that.
	/// </summary>
	UITexture _tex;
	Texture _tex2;
	string _xml;
	object _obj;
	AssetBundle _bundle;
	const long kMinFileSizeForLoadAsync = 0L;

	[SerializeField] bool isSettingInspector;
	[SerializeField] bool isMakePixelPerfectInInspector;
	int _index;
	
	static List<ResourcesLoadFromLocal> _loadObjList = new List<ResourcesLoadFromLocal>();
	object myObject;
	UnityEngine.Object asyncAsset;
	/// <summary>
	/// _acr holds the pending bundle creation between yields and is cleared once the bundle has
	/// been read.
	/// </summary>
	AssetBundleCreateRequest _acr;
	Type _fileType;
	/// <summary>
	/// _loadingFile is shared by every instance. It holds _path+_filename keys for loads that are
	/// running, and it drives both the waits in the coroutines and CheckLoading.
	/// </summary>
	static List<string> _loadingFile = new List<string>();
	/// <summary>
	/// _isLoadingStart is true while this instance owns an entry in _loadingFile, so OnDestroy
	/// knows whether to remove it.
	/// </summary>
	bool _isLoadingStart;
	
	/// <summary>
	/// The inspector setup only runs when isSettingInspector is ticked and the GameObject has a
	/// UITexture.
	/// </summary>
	void Start()
	{
		if (isSettingInspector)
		{
			_tex = gameObject.GetComponent<UITexture>();
		}
		
		if (isSettingInspector && _path != null && _filename != null && _tex != null)
		{
			// Resources is tried first with the raw inspector path. Load throws
			// NotSupportedException when C.IsLoadResource is off.
			Texture text = Load(_path + _filename);
			if (text == null)
			{
				// When Resources has nothing, _path is resolved into the documents folder and the
				// image is loaded by the coroutine, which writes into _tex.
				_path = pathForDocumentsFile(_path);
				StartCoroutine("loadBundleSingleImage");
			} 
			else
			{
				_tex.mainTexture = text;
			}
		} 
		// MakePixelPerfect runs straight away. After a coroutine load it therefore uses the
		// texture present before that load finishes.
		if (isSettingInspector && isMakePixelPerfectInInspector)
		{
			_tex.MakePixelPerfect();
		}
	}
	
	/// <summary>
	/// OnDestroy releases the shared loading-list entry if the component is destroyed while it
	/// still owns one, so other instances waiting on the same key are not blocked.
	/// </summary>
	void OnDestroy()
	{
		if (_isLoadingStart)
		{
			removeLoadingFileList();
		}
	}
	
	/// <summary>
	/// Every image overload only sets fields and starts loadBundleSingleImage, so the result always
	/// arrives later, through the event-priority chain.
	/// </summary>
	public void LoadFromAssetbundleSingleImage(string pathWithoutFilename, string filename, FinishImageLoad func)
	{				
		_path = pathWithoutFilename;
		_filename = filename;
		evFinishedImageLoad += func;
		StartCoroutine("loadBundleSingleImage");
	}

	public void LoadFromAssetbundleSingleImage(string pathWithoutFilename, string filename, int index, FinishIndexImageLoad func)
	{
		_index = index;		
		_path = pathWithoutFilename;
		_filename = filename;
		evFinishedIndexLoad += func;		
		StartCoroutine("loadBundleSingleImage");
	}
	
	public void LoadFromAssetbundleSingleImage(string pathWithoutFilename, string filename, string key, FinishNameImageLoad func)
	{		
		_path = pathWithoutFilename;
		_filename = filename;
		_fileKey = key;
		evFinishedNameLoad += func;		
		StartCoroutine("loadBundleSingleImage");
	}
	
	/// <summary>
	/// The texture passed in is copied into _tex2. The loaded texture lands in _tex2 only when no
	/// event or UITexture is set.
	/// </summary>
	public void LoadFromAssetbundleSingleImage(string pathWithoutFilename, string filename, ref Texture tex)
	{
		_path = pathWithoutFilename;
		_filename = filename;
		_tex2 = tex;
		StartCoroutine("loadBundleSingleImage");
	}

	public void LoadFromAssetbundleSingleImage(string pathWithoutFilename, string filename, UITexture tex)
	{
		_path = pathWithoutFilename;
		_filename = filename;
		_tex = tex;
		StartCoroutine("loadBundleSingleImage");
	}
	
	/// <summary>
	/// The name event receives the texture, and _filename is the asset name looked up inside the
	/// downloaded bundle.
	/// </summary>
	public void StartStreamingAsset(string url, string filename, string key, int version, FinishNameImageLoad func)
	{
				
		_filename = filename;
		_fileKey = key;
		evFinishedNameLoad += func;		
		StartCoroutine(DownloadAndCache(url, filename, version));
	}
	
	/// <summary>
	/// Unlike LoadFile, this skips the Resources lookup and goes straight to the bundle file.
	/// </summary>
	public void LoadAssetFiles(string pathWithoutFilename, string filename, Type fileType, FinishLoad func)
	{			
		_path = pathWithoutFilename;
		_filename = filename;
		_fileType = fileType;
		evFinishedLoad += func;
		StartCoroutine(LoadAssetBundleFile());
	}
	
	/// <summary>
	/// Resources is tried synchronously first. On a hit, both callbacks fire at once, with-bundle
	/// first and with a null bundle, and the component is destroyed without starting a coroutine.
	/// </summary>
	public void LoadFile(string pathWithoutFilename, string filename, Type fileType, FinishLoad func1, FinishLoadWithBundle func2)
	{
		_path = pathWithoutFilename;
		_filename = filename;
		_fileType = fileType;
		if (func1 != null)
		{
			evFinishedLoad += func1;
		}
		if (func2 != null)
		{
			evFinishedLoadWithBundle += func2;
		}
		object text = LoadFromResource (_path + _filename, fileType);
		if (text == null)
		{
			StartCoroutine(LoadAssetBundleFile());
		}
		else
		{
			if (evFinishedLoadWithBundle != null)
			{
				evFinishedLoadWithBundle (text, null);
			}
			if (evFinishedLoad != null)
			{
				evFinishedLoad (text);
			}
			Destroy (this);
		}
	}
	
	public void LoadFile(string pathWithoutFilename, string filename, Type fileType, FinishLoad func)
	{
		LoadFile(pathWithoutFilename, filename, fileType, func, null);
	}
	
	public void LoadFile(string pathWithoutFilename, string filename, Type fileType, FinishLoadWithBundle func)
	{
		LoadFile(pathWithoutFilename, filename, fileType, null, func);
	}
	
	/// <summary>
	/// The key compared is the unresolved _path+_filename, so two requests match only when their
	/// strings are exactly equal.
	/// </summary>
	bool checkHaveLoadingFile()
	{		
		string filePath = _path + _filename;

		for (int i = 0; i < _loadingFile.Count; i++)
		{			
			if (filePath.Equals(_loadingFile[i]))
			{				
				return true;
			}
			
		}
		return false;
	}
	
	/// <summary>
	/// Only the first matching entry is removed, which fits each load adding its key once.
	/// </summary>
	void removeLoadingFileList()
	{		
		for(int i=0; i<_loadingFile.Count; i++)
		{			
			if ((_path+_filename).Equals(_loadingFile[i]))
			{
				_loadingFile.RemoveAt(i);
				break;
			}
		}
		
		_active = false;
	}
	
	/// <summary>
	/// The fallback image is Resources "Common/empty", used whenever no real image could be loaded.
	/// </summary>
	Texture2D getDefaultTex()
	{
		return Resources.Load("Common/empty") as Texture2D;
	}
	
	public void testLoad()
	{		
		_path = pathForDocumentsFile( "SpriteStudioPrefabs/");
		_filename = "NewAnimation_anime_3_ssa";
		StartCoroutine(loadBundleObj());
	}

	/// <summary>
	/// The bundle file is read and its main asset, plus the asset named _filename, are instantiated
	/// into the scene. This load does not touch the shared loading list and does not destroy the
	/// component.
	/// </summary>
	IEnumerator loadBundleObj()
	{
		if (C.IsShowFileLoadDebugLog)
		{
			MyDebug.Log(_path+_filename + ".unity3d");
		}
		
		string url = "file://" + _path + _filename + ".unity3d";
		WWW download = null;
		download = new WWW(url);
		while (!download.isDone)
		{
			yield return null;
		}					
		
		byte[] imageBytes = download.bytes;

		if (imageBytes != null)
		{
			_acr = AssetBundle.CreateFromMemory(imageBytes);
		}		
		imageBytes = null;
		
		if (_acr == null)
		{
			if (C.IsShowFileLoadDebugLog)
			{
				MyDebug.Log("ERJOEJRIOEJROIEIO");
			}
		}
		else
		{			
			while (_acr.isDone == false) 
			{
				yield return null;
			}
			
			if (_acr.assetBundle != null)
			{
				AssetBundle bundle = _acr.assetBundle;
				GameObject addObject = bundle.mainAsset as GameObject;
				if (addObject != null)
				{
					Instantiate(addObject);
				}
				
				UnityEngine.Object obj = bundle.Load(_filename);				
				if (obj != null)
				{
					GameObject addObj = Instantiate(obj) as GameObject;							
				} 
				// Unload(false) frees the bundle but keeps any objects already loaded or
				// instantiated from it.
				bundle.Unload(false);
				bundle = null;
			}
		}
	}
	
	IEnumerator loadBundleSingleImage()
	{
		bool isLoadEncryptImg = false;
		
		//	새로운 이미지 로드
		if (C.IsUseEncryptImg && File.Exists(_path+_filename + ".zmg"))
		{			
			// The .zmg file holds base64 text that loadTextureFromZmgFile decodes into an image.
			Texture2D tex = loadTextureFromZmgFile (_path+_filename + ".zmg");
			if (tex != null)
			{
				tex.wrapMode = TextureWrapMode.Repeat;
				tex.filterMode = FilterMode.Bilinear;
				tex.Apply();
				if (evFinishedImageLoad != null)
				{
					evFinishedImageLoad(tex);
				}
				else if (evFinishedIndexLoad != null)
				{
					evFinishedIndexLoad(_index, tex);
				}
				else if (evFinishedNameLoad != null)
				{
					evFinishedNameLoad(_fileKey, tex);
				}
				else if (_tex != null)
				{
					_tex.mainTexture = tex;
				}
				else
				{
					_tex2 = tex;
				}	
				
				isLoadEncryptImg = true;
				
				if (C.IsShowEncryptImageDebugLog)
				{
					MyDebug.Log("$$$$$$$$$$$$$ LOAD COMPLETE NEW TYPE = " + _path+_filename + ".zmg");
				}				
			}		
		}
		
		//	새로운 이미지를 정상로드 하지 못하면 이전 유니티3d 이미지를 로드한다.
		if (isLoadEncryptImg == false)
		{
			
			if (C.IsShowEncryptImageDebugLog)
			{
				MyDebug.Log("!!!!!!!!!!!! LOAD FALSE NEW TYPE = " + _path+_filename + ".zmg");
			}
			
			// With C.IsForUnity434 set, the .unity3d bundle is never tried.
			if (C.IsForUnity434)
			{
				if (C.IsShowEncryptImageDebugLog)
				{
					MyDebug.Log ("SET DEFAULT IMG 1 ... file = " + _filename);
				}
				
				Texture2D tex = getDefaultTex();
				if (evFinishedImageLoad != null)
				{
					evFinishedImageLoad(tex);
				}
				else if (evFinishedIndexLoad != null)
				{
					evFinishedIndexLoad(_index, tex);
				}
				else if (evFinishedNameLoad != null)
				{
					evFinishedNameLoad(_fileKey, tex);
				}
				else if (_tex != null)
				{
					_tex.mainTexture = tex;
				}
				else
				{
					_tex2 = tex;
				}
			}
			else
			{
				if (!File.Exists(_path+_filename + ".unity3d"))
				{
					if (C.IsShowEncryptImageDebugLog)
					{
						MyDebug.Log ("SET DEFAULT IMG 2 ... file = " + _path+_filename + ".unity3d");
					}
					
					Texture2D tex = getDefaultTex();
					if (evFinishedImageLoad != null)
					{
						evFinishedImageLoad(tex);
					}
					else if (evFinishedIndexLoad != null)
					{
						evFinishedIndexLoad(_index, tex);
					}
					else if (evFinishedNameLoad != null)
					{
						evFinishedNameLoad(_fileKey, tex);
					}
					else if (_tex != null)
					{
						_tex.mainTexture = tex;
					}
					else
					{
						_tex2 = tex;
					}
					
					MyDebug.Log("NOFILE = " + _path+_filename + ".unity3d");
				}
				else
				{								
					//	로딩중인 파일이 있으면 끝날때까지 대기
					while (checkHaveLoadingFile())
					{
						yield return null;
					}
		
					//읽는 파일들 리스트 추가
					_isLoadingStart = true;
					// The key is added only after the wait loop above, so at most one instance at
					// a time reads a given key's bundle.
					_loadingFile.Add(_path+_filename);

					byte[] imageBytes = null;
					string url = "file://" + _path + _filename + ".unity3d";
					WWW download = null;
					download = new WWW(url);
					while (!download.isDone)
					{
						yield return null;
					}					
					imageBytes = download.bytes;
	
					if (imageBytes != null)
					{
						_acr = AssetBundle.CreateFromMemory(imageBytes);				
					}				
			
					imageBytes = null;
							
					if (_acr == null)
					{
						if (C.IsShowEncryptImageDebugLog)
						{
							MyDebug.Log ("SET DEFAULT IMG 3 ... file = " + _path+_filename + ".unity3d");
						}
						
						Texture2D tex = getDefaultTex();
						if (evFinishedImageLoad != null)
						{
							evFinishedImageLoad(tex);
						}
						else if (evFinishedIndexLoad != null)
						{
							evFinishedIndexLoad(_index, tex);
						}
						else if (evFinishedNameLoad != null)
						{
							evFinishedNameLoad(_fileKey, tex);
						}
						else if (_tex != null)
						{
							_tex.mainTexture = tex;
						}
						else
						{
							_tex2 = tex;
						}
						
						// The flag is cleared before yielding one frame and then removing the key.
						_isLoadingStart = false;
						yield return null;
						removeLoadingFileList();							
					} 
					else
					{			
						while (_acr.isDone == false) 
						{
							yield return null;
						}
						
						if (_acr.assetBundle == null)
						{
							if (C.IsShowEncryptImageDebugLog)
							{
								MyDebug.Log ("SET DEFAULT IMG 4 ... file = " + _path+_filename + ".unity3d");
							}
							
							Texture2D tex = getDefaultTex();
							_acr = null;								
							if (evFinishedImageLoad != null)
							{
								evFinishedImageLoad(tex);
							}
							else if (evFinishedIndexLoad != null)
							{
								evFinishedIndexLoad(_index, tex);
							}
							else if (evFinishedNameLoad != null)
							{
								evFinishedNameLoad(_fileKey, tex);
							}
							else if (_tex != null)
							{
								_tex.mainTexture = tex;
							}
							else
							{
								_tex2 = tex;
							}
							
							_isLoadingStart = false;
							yield return null;
							removeLoadingFileList();
						} 
						else
						{
							// load image file from bundle package
							AssetBundle bundle = _acr.assetBundle;
							// The texture is looked up by the bundle-relative name _filename. A
							// missing asset gives null, which is still delivered to the receiver.
							Texture2D tex = (Texture2D)bundle.Load(_filename, typeof(Texture2D));
							bundle.Unload(false);
							bundle = null;
							
							if (tex == null && C.IsShowFileLoadDebugLog)
							{
								MyDebug.Log ("!!!!!!! NOT IMAGE filename = " + _path + _filename);
							}
							
							if (evFinishedImageLoad != null)
							{
								evFinishedImageLoad(tex);
							}
							else if (evFinishedIndexLoad != null)
							{
								evFinishedIndexLoad(_index, tex);
							}
							else if (evFinishedNameLoad != null)
							{
								evFinishedNameLoad(_fileKey, tex);
							}
							else if (_tex != null)
							{
								_tex.mainTexture = tex;
							}
							else
							{
								_tex2 = tex;
							}							
							_isLoadingStart = false;
							yield return null;
							removeLoadingFileList();
						}								
						_acr = null;				
					}
				}
			}
		}
		
		// This is reached on every path, so the component always removes itself after delivering a
		// result.
		Destroy(this);
	}

	/// <summary>
	/// A generic object of type _fileType is loaded from
	/// "&lt;documents&gt;/&lt;_path&gt;&lt;_filename&gt;.&lt;bundle extension&gt;". It waits on the
	/// same shared key as the image loader.
	/// </summary>
	IEnumerator LoadAssetBundleFile()
	{	
		_obj = null;
		_bundle = null;
		
		//	로딩중인 파일이 있으면 끝날때까지 대기
		while (checkHaveLoadingFile())
		{
			yield return null;
		}

		string fullfilename = pathForDocumentsFile(_path+_filename);		
		if (!File.Exists(fullfilename + "." + C.getBundleEx()))
		{
			if (C.IsShowFileLoadDebugLog)
			{
				MyDebug.Log("FILE NOT FOUND:" + fullfilename + "." + C.getBundleEx());
			}
			
			// A missing file delivers null to whichever callback is subscribed. The with-bundle
			// callback takes precedence, and only one of the two fires.
			if (evFinishedLoadWithBundle != null)
			{
				evFinishedLoadWithBundle(null, null);
			} 
			else if (evFinishedLoad != null)
			{
				if (_bundle != null)
				{
					_bundle.Unload(false);
					_bundle = null;
				}
				evFinishedLoad(null);
			}
		}
		else
		{
			
			//읽는 파일들 리스트 추가
			_isLoadingStart = true;
			// The key added here is the unresolved _path+_filename, not the documents path used to
			// read the file.
			_loadingFile.Add(_path+_filename);
			
			if (C.IsShowFileLoadDebugLog)
			{
				MyDebug.Log("LoadAssetBundleFile = " + fullfilename + "." + C.getBundleEx());
			}
			
			byte[] bytes = null;
			string url = "file://" + fullfilename + "." + C.getBundleEx();
			WWW download = null;
			download = new WWW(url);
			while (!download.isDone)
			{
				yield return null;
			}					
			bytes = download.bytes;

			if (bytes != null)
			{
				_acr = AssetBundle.CreateFromMemory(bytes);				
			}
			bytes = null;

			// Both waits also cover a failed CreateFromMemory, which leaves _acr null and _obj
			// null.
			while (_acr != null && _acr.isDone == false) 
			{
				yield return null;
			}
			
			if (_acr != null && _acr.assetBundle != null)
			{
				_bundle = _acr.assetBundle;
				_obj = _bundle.Load(_filename, _fileType);
				if (C.IsShowFileLoadDebugLog)
				{
					if (_obj == null)
					{
						MyDebug.Log ("!!!!!!! NO ASSET filename = " + _filename);
					}
				}
			}				
			_acr = null;		
			
			if (evFinishedLoadWithBundle != null)
			{
				// The with-bundle callback receives the bundle still loaded, so unloading it
				// becomes the callback's job. The field is cleared here so this component no
				// longer refers to it.
				evFinishedLoadWithBundle(_obj, _bundle);
				_bundle = null;
			}
			else if (evFinishedLoad != null)
			{
				// The plain callback receives only the object, and the bundle is unloaded with
				// Unload(false) first so that object stays usable.
				if (_bundle != null)
				{
					_bundle.Unload(false);
				}
				_bundle = null;
				evFinishedLoad(_obj);
			}
			
			_isLoadingStart = false;
			yield return null;
			removeLoadingFileList();
		}
		
		Destroy(this);
	}
	
	/// <summary>
	/// After a 0.01 second wait, this optionally releases the loading-list key and then destroys
	/// the component.
	/// </summary>
	IEnumerator removeDelay(bool isRemoveLoadFileList)
	{
		yield return new WaitForSeconds(0.01f);
		
		if (isRemoveLoadFileList)
		{
			removeLoadingFileList();
		}
		
		Destroy(this);
	}
	
	/// <summary>
	/// Loading starts only once Caching.ready is true. The result goes through the same
	/// event-priority chain as local images.
	/// </summary>
	IEnumerator DownloadAndCache(string BundleURL, string AssetName, int version)
	{
		while (!Caching.ready)
		{
			yield return null;
		}

		float time = Time.time;
		// LoadFromCacheOrDownload reuses a cached copy for the same URL and version; a higher
		// version makes it download again.
		using (WWW www = WWW.LoadFromCacheOrDownload(BundleURL, version))
		{
			yield return www;

			// On a download error, null is delivered instead of the default image.
			if (www.error != null)
			{
				if (evFinishedImageLoad != null)
				{
					evFinishedImageLoad(null);
				}
				else if (evFinishedIndexLoad != null)
				{
					evFinishedIndexLoad(_index, null);
				}
				else if (evFinishedNameLoad != null)
				{
					evFinishedNameLoad(_fileKey, null);
				}
				else if (_tex != null)
				{
					_tex.mainTexture = null;
				}
				else
				{
					_tex2 = null;
				}
				_isLoadingStart = false;
			}
			else
			{			
				// load image file from bundle package
				AssetBundle bundle = www.assetBundle;
				Texture2D tex = (Texture2D)bundle.Load (_filename, typeof(Texture2D));
				bundle.Unload(false);
				bundle = null;	
				
				if (tex == null && C.IsShowFileLoadDebugLog)
				{
					MyDebug.Log ("!!!!!!! NOT IMAGE filename = " + _path + _filename);
				}
				
				if (evFinishedImageLoad != null)
				{
					evFinishedImageLoad(tex);
				}
				else if (evFinishedIndexLoad != null)
				{
					evFinishedIndexLoad(_index, tex);
				}
				else if (evFinishedNameLoad != null)
				{
					evFinishedNameLoad(_fileKey, tex);
				}
				else if (_tex != null)
				{
					_tex.mainTexture = tex;
				}
				else
				{
					_tex2 = tex;
				}		
					
				_isLoadingStart = false;
				
				if (C.IsShowFileLoadDebugLog)
				{
					Debug.Log ("Download Time = " + (Time.time - time));
				}
			}
		}
		
		Destroy(this);
	}

	
	/// <summary>
	/// The documents path is computed only to check that it is not empty. Resources.Load itself
	/// uses the original relative name.
	/// </summary>
	public static object LoadFromResource(string filename, Type assetType)
	{
		if (C.IsShowFileLoadDebugLog)
		{
			MyDebug.Log ("LoadFromResource = " + filename);
		}
		
		string path = pathForDocumentsFile(filename);
		object result = null;
		if (!string.IsNullOrEmpty(path))
		{
			result = Resources.Load(filename, assetType);						
		}
		
		if (result == null && C.IsShowFileLoadDebugLog)
		{
			MyDebug.Log("LoadFromResourceError: Resource Not Found");
		}
		
		return result;
	}
	
	/// <summary>
	/// This synchronous counterpart of LoadFile tries Resources, then the bundle file in the
	/// documents folder.
	/// </summary>
	public static object LoadFile(string pathWithoutFilename, string filename, Type fileType)
	{
		string path = pathWithoutFilename + filename;
		object text = LoadFromResource (path, fileType);
		
		if (text == null)
		{
			text = LoadFromAssetBundle (path, fileType);
		}		
		
		return text;
	}
	
	public static string LoadXMLForTest(string path)
	{
		return LoadFromResourceXML (path);
	}
	
	public static Texture LoadTestFunc(string path)
	{
		return loadFromResource(path);
	}
	
	/// <summary>
	/// Load only works when C.IsLoadResource is set; otherwise it throws.
	/// </summary>
	public static Texture Load(string path)
	{
		if (C.IsLoadResource)
		{
			return loadFromResource(path);
		}
		else
		{
			throw new NotSupportedException("Unhandled");
		}		
	}

	// -------------------------------------------
	// From AssetBundle
	// -------------------------------------------
	public static object LoadFromAssetBundle(string filename, Type assetType)
	{
		// The bundle is opened synchronously from "<documents>/<filename>.<bundle extension>".
		string path = pathForDocumentsFile(filename)+"." + C.getBundleEx();
		FileInfo fileInfo = new FileInfo(path);
		
		UnityEngine.Object asset = null;
		object result = null;
		AssetBundle bundle = AssetBundle.CreateFromFile(fileInfo.FullName);
		
		// The asset name is the last path part without its extension. For "Data/items" the file is
		// "…/Data/items.<ext>" and the asset name is "items".
		string onlyFileName = Path.GetFileNameWithoutExtension(fileInfo.Name);
		if(bundle != null)
		{
			asset = bundle.Load(onlyFileName);
		}

		if (bundle != null)
		{
			// A TextAsset is returned as its string text, and any other type as the loaded object.
			// The bundle is then unloaded with false, so that object stays valid.
			if (assetType == typeof(TextAsset))
			{
				TextAsset textAsset = (TextAsset)asset;
				string textdata = textAsset.text;
				result = textdata;
			}
			else if (assetType == typeof(AudioClip))
			{
				result = asset;
			}
			else
			{
				result = asset;
			}

			bundle.Unload(false);
		}
		return result;
		
	}
	
	/// <summary>
	/// The key is added right away with no wait loop, so this load does not wait for an earlier one
	/// with the same key. The xml argument is replaced by the loaded text, or by null on failure.
	/// </summary>
	public void LoadFromAssetbundleXML(string pathWithoutFilename, string filename, string xml, FinishXml func)
	{
		_path = pathWithoutFilename;
		_filename = filename;
		_loadingFile.Add(_path+_filename);
		
		_xml = xml;
		evFinishedXml += func;
		StartCoroutine(loadFromAssetBundleAsync());
	}
	
	IEnumerator loadFromAssetBundleAsync()
	{			
		// The Resources branch runs only when C.IsForUnity434 is set and a listener exists.
		// Otherwise the bundle branch runs, even when the flag is set.
		if (C.IsForUnity434 && evFinishedXml != null)
		{	
			// The Resources path is "Xml/" plus the file name, and _path is ignored.
			string fileContents = LoadFromResourceXML ("Xml/" + _filename);
			evFinishedXml (fileContents);
			
			for(int i=0; i<_loadingFile.Count; i++)
			{			
				if ((_path+_filename).Equals(_loadingFile[i]))
				{
					_loadingFile.RemoveAt(i);
					break;
				}
			}			
		}
		else
		{		
			// The existence check and the reads below both put a directory separator between
			// _path and _filename, so they point at the same file.
			if (!File.Exists(_path+Path.DirectorySeparatorChar+_filename+".unity3d"))
			{
				_xml = null;			
				
				if (C.IsShowFileLoadDebugLog)
				{
					MyDebug.Log("NOFILE2 = " + _path+Path.DirectorySeparatorChar+_filename+".unity3d");
				}
				_loadingFile.Remove(_path+_filename);
			}
			else
			{
				byte[] imageBytes = null;	
				{
					imageBytes = File.ReadAllBytes(_path+Path.DirectorySeparatorChar+_filename+".unity3d");									
					string url = "file://" + _path + Path.DirectorySeparatorChar + _filename + ".unity3d";
					WWW download = null;
					download = new WWW(url);
					while (!download.isDone)
					{
						yield return null;
					}					
					imageBytes = download.bytes;

					if (imageBytes == null && C.IsShowFileLoadDebugLog)
					{
						MyDebug.Log ("NOFILE3 = " + _path+Path.DirectorySeparatorChar+_filename+".unity3d");
					}
				
					if (_filename.Equals ("ㅣ1") && C.IsShowFileLoadDebugLog)
					{
						MyDebug.Log ("@@@@@ㅣ1ㅣ1ㅣ1ㅣ1ㅣ1");
					}
				}
				
				if (imageBytes != null)
				{
					_acr = AssetBundle.CreateFromMemory(imageBytes);				
				}				
				
				imageBytes = null;
				
				if (_acr == null)
				{
					_xml = null;
					// On each failure path the key is removed with List.Remove and the callback
					// still fires, with null.
					_loadingFile.Remove(_path+_filename);
				}
				else
				{						
					while (_acr.isDone == false) 
					{
						yield return null;
					}
					
					if (_acr.assetBundle == null)
					{
						_acr = null;
						_loadingFile.Remove(_path+_filename);
						_xml = null;					
					} 
					else
					{
						AssetBundle bundle = _acr.assetBundle;
						TextAsset xml = (TextAsset)bundle.Load(_filename, typeof(TextAsset));

						bundle.Unload(false);
						bundle = null;
						
						if (xml == null && C.IsShowFileLoadDebugLog)
						{
							MyDebug.Log ("!!!!!!! NOT IMAGE filename = " + _path + Path.DirectorySeparatorChar + _filename);
						}
						
						// A missing TextAsset yields null text rather than an empty string.
						_xml = xml != null ? xml.text : null;
						for(int i=0; i<_loadingFile.Count; i++)
						{			
							if ((_path+_filename).Equals(_loadingFile[i]))
							{
								_loadingFile.RemoveAt(i);
								break;
							}
						}
					}	
					
					_acr = null;				
				}
			}
			// The XML callback fires once after either outcome of the bundle branch.
			if (evFinishedXml != null)
			{
				evFinishedXml(_xml);
			}
		}

		Destroy(this);
	}
	
	public static Texture loadFromResource(string path)
	{
		return Resources.Load(path) as Texture;
	}
	
	/// <summary>
	/// This loads the TextAsset at a Resources-relative path and returns its text.
	/// </summary>
	public static string LoadFromResourceXML(string path)
	{
		string xmlData = string.Empty;
		TextAsset textAsset = (TextAsset)Resources.Load(path);
		xmlData = textAsset.text;
		return xmlData;
	}		
	
	/// <summary>
	/// Returns the base64-decoded UTF-8 text of the file at the given full path, or an empty string
	/// when the file does not exist.
	/// </summary>
	public static string LoadFromResourceZXT(string path)
	{		
		string xmlData = string.Empty;
		if (File.Exists(path))
		{			
			string loadData = File.ReadAllText(path);
			byte[] b64 = System.Convert.FromBase64String(loadData);
			xmlData = Encoding.UTF8.GetString(b64);				
		}
		return xmlData;
	}
	
	/// <summary>
	/// Returns the texture DataManager holds for the path, or null when it has none. flg is not
	/// read.
	/// </summary>
	public static Texture LoadFromHashTable(string path, DataManager manager, bool flg)
	{		
		Texture temp = manager.getDatas(path);
		if(temp != null)
			return manager.getDatas(path);
		if(C.IsShowFileLoadDebugLog)
			Debug.Log("return texture is null ");
		return null;
	}
	
	//ZMG 읽기
	public static Texture2D loadTexFromDocZmgFile(string filePath)
	{
		// The path is resolved into the documents folder and ".zmg" is appended.
		string newFileFullPath = pathForDocumentsFile (filePath) + ".zmg";
		return loadTextureFromZmgFile (newFileFullPath);
	}
	
	/// <summary>
	/// A file that is missing, or an exception anywhere (such as invalid base64), results in null.
	/// A failed LoadImage still returns the texture object.
	/// </summary>
	public static Texture2D loadTextureFromZmgFile(string filePath)
	{
		Texture2D tex = null;
		
		try
		{
			if (File.Exists(filePath))
			{
				string newEncryptData = File.ReadAllText(filePath);
				byte[] newDecryptData = System.Convert.FromBase64String(newEncryptData);
							
				// The 10x10 size is only a starting value, because LoadImage resizes the texture
				// to the decoded image. The final true argument makes the texture linear.
				tex = new Texture2D(10, 10, TextureFormat.RGB24, false, true);
				bool bLoad = tex.LoadImage(newDecryptData);
				
				// Wrap, filter and Apply are set only when decoding succeeded.
				if (bLoad)
				{
					tex.wrapMode = TextureWrapMode.Repeat;
					tex.filterMode = FilterMode.Bilinear;
					tex.Apply();
				}
			}						
			else if (C.IsShowFileLoadDebugLog)
			{
				MyDebug.Log("Don't Have zmg: " + filePath);
			}
		}
		catch
		{
		}
		
		return tex;
	}	
	
	/// <summary>
	/// A null UITexture or a failed load leaves everything unchanged. On success the transform is
	/// sized from the image's width and height.
	/// </summary>
	public static void setTextureFromZmgFile(UITexture texture, string filePath)
	{
		if (texture == null)
		{
			return;
		}
		
		Texture2D tex = loadTextureFromZmgFile(filePath);
		if (tex != null)
		{
			texture.mainTexture = tex;
			csAssistFunc.ScaleformSetXAndY(texture.transform, tex.width, tex.height);			
		}
	}
	
	// ---------------------------------
	// 로컬 파일에서 재로딩
	// ---------------------------------
	public static Texture2D TextureFromLocalFile(string filename, int width, int height, TextureFormat format)	// Main or SnapShot.
	{
		// width and height only seed the texture, since LoadImage replaces them with the image's
		// own size.
		Texture2D tex = null;
		try
		{
			// filename is relative to the documents folder. A missing file returns null without
			// throwing.
			string path = pathForDocumentsFile(filename);
			
			if (!File.Exists(path))
			{				
				if (C.IsShowFileLoadDebugLog)
				{
					MyDebug.Log("Don't Have Image : " + filename);
				}
				return null;
			}
			
			byte[] textureBuffer = File.ReadAllBytes(path);	
			tex = new Texture2D(width, height, format, false, false);
			tex.LoadImage(textureBuffer);
				
			// Compress(true) converts the texture with high-quality compression after decoding.
			// Any exception in this block makes the method return null.
			tex.Compress(true);
			
			textureBuffer = null;
			
			//	이미지 로딩 후 바로 GC 실행
			System.GC.Collect();
		}
		catch
		{
			if (C.IsShowFileLoadDebugLog)
			{
				MyDebug.Log("TextureFromLocalFile Exception!!!!!");		
			}
			return null;
		}
		
		return tex;
	}	
	
	// --------------------------------------------
	// 디비 폴더 얻기
	// --------------------------------------------
	public static string pathForDocumentsFile(string filename)
	{
		// Android and WP8 use persistentDataPath. Other platforms go one level above dataPath and
		// then into "files/<application folder>/". For a dataPath of "/x/Game/Assets", "a.png"
		// becomes "/x/Game/files/<application folder>/a.png".
		if (Application.platform == RuntimePlatform.Android)
		{
			return Path.Combine(Application.persistentDataPath, filename);	
		}
		else if (Application.platform == RuntimePlatform.WP8Player)
		{
			string allPath = Application.persistentDataPath;
			return Path.Combine(allPath, filename);						
		}			
		else
		{			
			string path = Application.dataPath;
			path = path.Substring(0, path.LastIndexOf('/'));
			
			string appName = "Thief";
			return Path.Combine (path, "files/" + appName + "/" + filename);
		}				
	}
	
	/// <summary>
	/// Returns every line of a text file under the documents folder. A missing file makes
	/// File.ReadAllLines throw.
	/// </summary>
	public static string[] LoadTextForDocumentsFile(string path)
	{
		string doc = pathForDocumentsFile (path);
		
		return File.ReadAllLines(doc);
	}
	
	/// <summary>
	/// Returns true while any instance still holds a key in the shared loading list, logging each
	/// key when file-load logging is on.
	/// </summary>
	public static bool CheckLoading()
	{	
		if (C.IsShowFileLoadDebugLog)
		{
			MyDebug.Log("resource CHECKLOADING");
		}
		
		foreach (string s in _loadingFile)
		{
			if (C.IsShowFileLoadDebugLog)
			{
				MyDebug.Log("LOADING FILE = " + s);
			}
		}
		
		return _loadingFile.Count > 0;
	}
}
