/*
 * Loads the textures, atlases and sprite animations listed in SceneData.SpriteData entries into
 * the cache held by csStoryDataManager, skipping anything that cache already has. A start method
 * stores the list, key and flags in fields and then starts the load coroutine. That coroutine can
 * first release cached resources the list does not name, then walks the entries one at a time. For
 * each entry it starts asynchronous ResourcesLoadFromLocal reads whose callbacks set local
 * completion flags, which it polls each frame. Progress goes out through evProgress, and the end
 * goes through a one-shot evFinishedTemporaryData or else evFinished; loadStart and
 * loadOnceResource form a second path that keeps several entries in flight and refills slots as
 * each finishes.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csStoryResourceLoadManager : MonoBehaviour {
#region DELEDGATE
	/// <summary>
	/// Receives the key given to the start call that began the load.
	/// </summary>
	public delegate void FinishedLoadDatas(string key);
	/// <summary>
	/// load sends values from 0 to 100 through this; see the progress step in load for how each
	/// value is computed.
	/// </summary>
	public delegate void ProgressPercent(int percent);

	// 로드가 완료되었거나, 문제가 있어서 종료되었을 경우에 콜 되는 델리게이트
	public event FinishedLoadDatas evFinished;
	/// <summary>
	/// One-shot listener: when set, it is called at the end instead of evFinished and then cleared,
	/// so it fires only for the next load that completes.
	/// </summary>
	public event FinishedLoadDatas evFinishedTemporaryData;
	/// <summary>
	/// Raised after each entry finishes and once more with 100 at the end.
	/// </summary>
	public event ProgressPercent evProgress;
#endregion

	/// <summary>
	/// Set only by Init; every load and release path calls into it, so Init must come first.
	/// </summary>
	private csStoryDataManager _dataManager;

	/// <summary>
	/// Entries of the current load. load reads it by index while running, and loadOnceResource
	/// removes entries as they finish, so a new start call during a running load changes what the
	/// running coroutine reads.
	/// </summary>
	private List<SceneData.SpriteData> _listSpriteData;
	/// <summary>
	/// Entries loadOnceResource is working on; loadStart checks it to cap how many run at once and
	/// to keep entries with overlapping file names apart.
	/// </summary>
	private List<SceneData.SpriteData> _listLoadingFiles;

	/// <summary>
	/// Passed back through the finish events so the listener can tell which load ended.
	/// </summary>
	private string _key;

	/// <summary>
	/// Parent for atlas objects loaded by loadAtlas; when null they go under this component's own
	/// GameObject.
	/// </summary>
	private GameObject _objAtlasTarget;
	public GameObject AtlasTarget{
		get{
			return _objAtlasTarget;
		}set{
			_objAtlasTarget = value;
		}
	}

	/// <summary>
	/// When true, load first releases cached resources that the new list does not name.
	/// </summary>
	private bool _isDifferenceLoad = false;
	/// <summary>
	/// Set only by startLoadFromStory; when true, load skips StopLoading at the end.
	/// </summary>
	private bool _isDontShowLoading = false;

	/// <summary>
	/// loadStart stops adding entries once the in-flight list holds more than this, so up to four
	/// load at once: at a count of 3 the check 3 &gt; 3 fails and a fourth is added.
	/// </summary>
	private int multiMaxCnt = 3;


	/// <summary>
	/// Must be called before any load; stores the cache that every lookup and store goes through.
	/// </summary>
	public void Init(csStoryDataManager dmgr){
		_dataManager = dmgr;
	}
	
	void OnDestory(){

	}

	/// <summary>
	/// Starts the load.
	/// </summary>
	/// <param name="data">Sprite data.</param>
	/// <param name="isDifferenceLoad">If set to <c>true</c>, resources not in the list are released first.</param>
	/// <param name="key">Key.</param>
	public void startLoad(SceneData.SpriteData data, bool isDifferenceLoad, string key){
		// Wraps a single entry so it takes the same path as the list overload.
		List<SceneData.SpriteData> listData = new List<SceneData.SpriteData> ();
		listData.Add (data);
		startLoad (listData, isDifferenceLoad, key);
	}

	/// <summary>
	/// Loads without the overlay and without releasing resources first; _isDontShowLoading stays
	/// true, so load also skips StopLoading.
	/// </summary>
	public void startLoadFromStory(List<SceneData.SpriteData> listSpriteData, string key){
		_key = key;
		
		_isDifferenceLoad = false;
		
		_listSpriteData = listSpriteData;

		_isDontShowLoading = true;
		
		StartCoroutine(load());
	}

	/// <summary>
	/// Starts the load.
	/// </summary>
	/// <param name="listSpriteData">Sprite data list.</param>
	/// <param name="isDifferenceLoad">If set to <c>true</c>, resources not in the list are released first.</param>
	/// <param name="key">Key.</param>
	public void startLoad(List<SceneData.SpriteData> listSpriteData, bool isDifferenceLoad, string key){
		_isDontShowLoading = false;
		_key = key;

		_isDifferenceLoad = isDifferenceLoad;

		// Because the flag was cleared just above, DrawLoading runs on every call of this
		// overload, paired with StopLoading at the end of load.
		if(!_isDontShowLoading) {
			C.GM().DrawLoading();
		}
		_listSpriteData = listSpriteData;

		StartCoroutine(load());
	}


	/// <summary>
	/// Checks the contain data.
	/// </summary>
	/// <returns><c>true</c>, if contain data was checked, <c>false</c> otherwise.</returns>
	/// <param name="my">My.</param>
	/// <param name="other">Other.</param>
	private bool checkContainData(SceneData.SpriteData my, SceneData.SpriteData other){
		// A null on either side counts as no conflict.
		if (my == null || other == null) {
			return false;
		}
		string[] arrayMy = new string[3 ]{
			(string.IsNullOrEmpty(my.filename) ? string.Empty : my.filename),
			(string.IsNullOrEmpty(my.frontImgFilename) ? string.Empty : my.frontImgFilename),
			(string.IsNullOrEmpty(my.rearImgFilename) ? string.Empty : my.rearImgFilename)};
		string[] arrayOther = new string[3]{
			(string.IsNullOrEmpty(other.filename) ? string.Empty : other.filename),
			(string.IsNullOrEmpty(other.frontImgFilename) ? string.Empty : other.frontImgFilename),
			(string.IsNullOrEmpty(other.rearImgFilename) ? string.Empty : other.rearImgFilename)};

		// Compares the filename, front and rear names of one entry with those of the other, nine
		// pairs in all, ignoring empty names; centerImgFilename is not compared. Example:
		// my.filename "a" and other.rearImgFilename "a" give true, while two entries with only
		// empty names give false.
		foreach (string my_string in arrayMy) {
			foreach (string other_string in arrayOther) {
				if(!string.IsNullOrEmpty(my_string) && !string.IsNullOrEmpty(other_string) && my_string.Equals(other_string)){
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// Returns true when the texture is already cached or no name was given, so callers treat an
	/// empty name as done. Otherwise it reads folder + filename + ".zmg" from the documents path
	/// and caches the texture under the bare filename. A false result means that read gave no
	/// texture, and the caller falls back to an asset bundle.
	/// </summary>
	private bool loadZMGTexture(string folder, string filename){
		if (_dataManager.isHaveTexData(filename) || string.IsNullOrEmpty(filename)) {
			return true;
		}

		string strZmgPath = ResourcesLoadFromLocal.pathForDocumentsFile(folder + filename + ".zmg");
		Texture tex = ResourcesLoadFromLocal.loadTextureFromZmgFile(strZmgPath);
		if(tex != null){
			_dataManager.setTexDatas(filename, tex);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Returns true if the atlas is cached or csAssistFunc.LoadResObj returned an object for
	/// "Atlases/" + folder + filename, whose UIAtlas component is then cached under the bare
	/// filename; false if nothing came back. Example: folder "ui/" and filename "x" give the path
	/// "Atlases/ui/x".
	/// </summary>
	private bool loadAtlas(string folder, string filename){
		if (_dataManager.isHaveAtlasData(filename)) {
			return true;
		} 
		
		GameObject targetObj = _objAtlasTarget != null ? _objAtlasTarget : gameObject;
		string atlasPath = "Atlases/" + folder + filename;

		GameObject atlasParentObj = csAssistFunc.LoadResObj(targetObj, atlasPath);
		if (atlasParentObj != null) {
			UIAtlas atlasComp = atlasParentObj.GetComponent<UIAtlas> ();
			_dataManager.setAtlasDatas (filename, atlasComp);
			return true;
		}
		
		return false;
	}

	/// <summary>
	/// Builds keep-sets of the cache keys, among those named in the list, that are already loaded,
	/// then asks the data manager to unload everything except them. The HashSets drop names shared
	/// by several entries before the keys become arrays.
	/// </summary>
	private IEnumerator aheadReleaseResources(List<SceneData.SpriteData> listSpriteData, bool isGC) {
		HashSet<string> 
			_listAtlasKey = new HashSet<string>(), 
			_listAniKey = new HashSet<string>(), 
			_listTexKey = new HashSet<string>();

		int max = listSpriteData.Count;
		
		for (int index = 0; index < max; index++) {
			SceneData.SpriteData spriteData = listSpriteData[index];
			if(spriteData == null){
				continue;
			}
			// ATLAS keeps its atlas. ZMG keeps its main, rear, front and center textures. Any
			// other type keeps its rear, front and center textures plus the animation keys checked
			// below.
			if(spriteData.fileType == SceneData.SpriteData.FileType.ATLAS){
				bool isHaveFile = _dataManager.isHaveAtlasData(spriteData.filename);
				if(isHaveFile) {
					_listAtlasKey.Add(spriteData.filename);
				}
			}else if(spriteData.fileType == SceneData.SpriteData.FileType.ZMG){
				bool isHaveFile = _dataManager.isHaveTexData(spriteData.filename);
				if(isHaveFile) {
					_listTexKey.Add(spriteData.filename);
				}
				
				if(_dataManager.isHaveTexData(spriteData.rearImgFilename)){
					_listTexKey.Add(spriteData.rearImgFilename);
				}

				if(_dataManager.isHaveTexData(spriteData.frontImgFilename)){
					_listTexKey.Add(spriteData.frontImgFilename);
				}

				if(_dataManager.isHaveTexData(spriteData.centerImgFilename)){
					_listTexKey.Add(spriteData.centerImgFilename);
				}
			}else{
				if(_dataManager.isHaveTexData(spriteData.rearImgFilename)){
					_listTexKey.Add(spriteData.rearImgFilename);
				}
				

				if(_dataManager.isHaveTexData(spriteData.frontImgFilename)){
					_listTexKey.Add(spriteData.frontImgFilename);
				}


				if(_dataManager.isHaveTexData(spriteData.centerImgFilename)){
					_listTexKey.Add(spriteData.centerImgFilename);
				}

				// ANI keeps one animation under Fullname; ANIMSG can keep both its Fullname and
				// FullnameMouse animations.
				if(spriteData.fileType == SceneData.SpriteData.FileType.ANI){
					if(_dataManager.isHaveAniData(spriteData.Fullname)) {
						_listAniKey.Add(spriteData.Fullname);
					}
				}else if(spriteData.fileType == SceneData.SpriteData.FileType.ANIMSG){
					if(!string.IsNullOrEmpty(spriteData.FullnameMouse) && _dataManager.isHaveAniData(spriteData.FullnameMouse)) {
						_listAniKey.Add(spriteData.FullnameMouse);
					}

					if(!string.IsNullOrEmpty(spriteData.Fullname) && _dataManager.isHaveAniData(spriteData.Fullname)) {
						_listAniKey.Add(spriteData.Fullname);
					}
				}
			}
		}

		string[] atlasKeys = new string[_listAtlasKey.Count];
		_listAtlasKey.CopyTo(atlasKeys);
		
		string[] texKeys = new string[_listTexKey.Count];
		_listTexKey.CopyTo(texKeys);
		
		string[] aniKeys = new string[_listAniKey.Count];
		_listAniKey.CopyTo(aniKeys);
		
		// load passes true for isGC; differenceResRelease passes the caller's choice.
		_dataManager.UnloadAllWithoutArray(atlasKeys, texKeys, aniKeys, isGC);
		
		// This one-frame yield means a caller waiting on this coroutine resumes on the frame after
		// the unload.
		yield return null;
	}

	/// <summary>
	/// Releases cached resources not named in list without loading anything, running the same
	/// copyKeyList and release steps that load uses for a difference load.
	/// </summary>
	public void differenceResRelease(List<SceneData.SpriteData> list, bool isGCCollection){
		StartCoroutine (differenceResReleaseProc (list, isGCCollection));
	}

	private IEnumerator differenceResReleaseProc(List<SceneData.SpriteData> list, bool isGCCollection){
		_dataManager.copyKeyList ();
		
		yield return StartCoroutine(aheadReleaseResources(list, isGCCollection));
	}

	#region coruts
	/// <summary>
	/// Handles entries one at a time: it starts each entry's loads, then waits until all of that
	/// entry's flags are set before moving on. Each flag starts false and is set either at once,
	/// when nothing needs loading, or inside a LoadFile callback. So every LoadFile started here
	/// must invoke its callback for the wait to end.
	/// </summary>
	private IEnumerator load() {
		if (_isDifferenceLoad) {
			// copyKeyList runs before the release, in the same order as in
			// differenceResReleaseProc.
			_dataManager.copyKeyList ();
			yield return StartCoroutine(aheadReleaseResources(_listSpriteData, true));
		}

		int max = _listSpriteData.Count;
		for (int index = 0; index < max; index++) {
			// spriteData is declared inside the loop body, so each callback below captures the
			// entry of its own iteration.
			SceneData.SpriteData spriteData = _listSpriteData [index];
			if (spriteData == null) {
				continue;
			}

			bool isComplete = false;
			bool isCompleteRear = false;
			bool isCompleteCenter = false;
			bool isCompleteFront = false;
			bool isSingle = false;

			if(spriteData.fileType == SceneData.SpriteData.FileType.ATLAS){
				// Atlases load synchronously. The result is not checked and every flag is set, so
				// the wait below passes at once even if the atlas was not found.
				bool isLoadCheck = loadAtlas(spriteData.Directory, spriteData.filename);
				
				isSingle = isCompleteFront = isCompleteCenter = isCompleteRear = isComplete = true;
			}else if(spriteData.fileType == SceneData.SpriteData.FileType.ZMG){
				// ZMG tries the local .zmg file for the main, front and center textures, falling
				// back to an asset bundle for each one that is missing. Rear is not loaded, so its
				// flag and isComplete are set after the three attempts.
				bool isLoadCheck = loadZMGTexture(spriteData.Directory, spriteData.filename);
				if(!isLoadCheck) {
					
					if(!string.IsNullOrEmpty(spriteData.filename)){
						ResourcesLoadFromLocal loadzmg = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						// On failure the name is logged and recorded in listFailLoadList only when
						// the debug flag is on. The flag is set either way, so a missing file does
						// not hold up the wait below.
						loadzmg.LoadFile(spriteData.Directory, spriteData.filename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
							if(obj != null && bundle != null){
								Texture2D post = obj as Texture2D;
								if(post != null) {
									_dataManager.setTexDatas(spriteData.filename, post);
								}
							}else {
								if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.filename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("img : " + spriteData.filename);
								}
							}
							
							// AssetBundle Unload
							if(bundle != null){
								// Unload(false) frees the bundle but keeps the texture already
								// taken from it, which the cache now holds.
								bundle.Unload (false);
								bundle = null;
							}
							
							isSingle = true;
						});
					} else {
						isSingle = true;
					}
				}else {
					isSingle = true;
				}
				

				isLoadCheck = loadZMGTexture(spriteData.Directory, spriteData.frontImgFilename);
				if(!isLoadCheck) {
					// loadZMGTexture already returns true for an empty or cached name, so this
					// branch runs only for a named, uncached texture that has no local .zmg file.
					if(!string.IsNullOrEmpty(spriteData.frontImgFilename) && !_dataManager.isHaveTexData(spriteData.frontImgFilename)){
						ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						loadRear.LoadFile(spriteData.Directory, spriteData.frontImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
							if(obj != null && bundle != null){
								Texture2D post = obj as Texture2D;
								if(post != null) {
									_dataManager.setTexDatas(spriteData.frontImgFilename, post);
								}
							}else {
								if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.frontImgFilename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("ani : " + spriteData.frontImgFilename);
								}
							}
							
							// AssetBundle Unload
							if(bundle != null){
								bundle.Unload (false);
								bundle = null;
							}
							
							isCompleteFront = true;
						});
					}else {
						isCompleteFront = true;
					}
				}else {
					isCompleteFront = true;
				}
				
				isLoadCheck = loadZMGTexture(spriteData.Directory, spriteData.centerImgFilename);
				if(!isLoadCheck) {
					if(!string.IsNullOrEmpty(spriteData.centerImgFilename) && !_dataManager.isHaveTexData(spriteData.centerImgFilename)){
						ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						loadRear.LoadFile(spriteData.Directory, spriteData.centerImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
							if(obj != null && bundle != null){
								Texture2D post = obj as Texture2D;
								if(post != null) {
									_dataManager.setTexDatas(spriteData.centerImgFilename, post);
								}
							}else {
								if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.centerImgFilename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("ani : " + spriteData.centerImgFilename);
								}
							}
							
							// AssetBundle Unload
							
							if(bundle != null){
								bundle.Unload (false);
								bundle = null;
							}
							
							isCompleteCenter = true;
						});
					}else {
						isCompleteCenter = true;
					}
				}else {
					isCompleteCenter = true;
				}
				
				isCompleteRear = isComplete = true;
			}else {
				// Animation entries have no separate single file, so isSingle is set at once.
				isSingle = true;

				// An entry with no filename, or with neither animation name, is skipped entirely:
				// no textures load and no progress is reported for its index.
				if(string.IsNullOrEmpty(spriteData.filename) || (string.IsNullOrEmpty(spriteData.aniname) && string.IsNullOrEmpty(spriteData.aninameMouth))){
					continue;
				}

				// Rear, front and center textures each load from a bundle only when named and not
				// yet cached, and each has its own flag.
				if(!string.IsNullOrEmpty(spriteData.rearImgFilename) && !_dataManager.isHaveTexData(spriteData.rearImgFilename)){
					ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
					loadRear.LoadFile(spriteData.Directory, spriteData.rearImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
						if(obj != null && bundle != null){
							Texture2D post = obj as Texture2D;
							if(post != null) {
								_dataManager.setTexDatas(spriteData.rearImgFilename, post);
							}
						}else {
							if(C.IsShowStoryDataManagerDebugLog) {
								MyDebug.Log("NOT FOUND FILE = " + spriteData.rearImgFilename + ", org = " + spriteData.Org);
								
								_dataManager.listFailLoadList.Add("ani : " + spriteData.rearImgFilename);
							}
						}
						
						// AssetBundle Unload
						
						if(bundle != null){
							bundle.Unload (false);
							bundle = null;
						}
						
						isCompleteRear = true;
					});
				}else {
					isCompleteRear = true;
				}
			
				if(!string.IsNullOrEmpty(spriteData.frontImgFilename) && !_dataManager.isHaveTexData(spriteData.frontImgFilename)){
					ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
					loadRear.LoadFile(spriteData.Directory, spriteData.frontImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
						if(obj != null && bundle != null){
							Texture2D post = obj as Texture2D;
							if(post != null) {
								_dataManager.setTexDatas(spriteData.frontImgFilename, post);
							}
						}else {
							if(C.IsShowStoryDataManagerDebugLog) {
								MyDebug.Log("NOT FOUND FILE = " + spriteData.frontImgFilename + ", org = " + spriteData.Org);
								
								_dataManager.listFailLoadList.Add("ani : " + spriteData.frontImgFilename);
							}
						}
						
						// AssetBundle Unload
						
						if(bundle != null){
							bundle.Unload (false);
							bundle = null;
						}
						
						isCompleteFront = true;
					});
				}else {
					isCompleteFront = true;
				}
				
				if(!string.IsNullOrEmpty(spriteData.centerImgFilename) && !_dataManager.isHaveTexData(spriteData.centerImgFilename)){
					ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
					loadRear.LoadFile(spriteData.Directory, spriteData.centerImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
						if(obj != null && bundle != null){
							Texture2D post = obj as Texture2D;
							if(post != null) {
								_dataManager.setTexDatas(spriteData.centerImgFilename, post);
							}
						}else {
							if(C.IsShowStoryDataManagerDebugLog) {
								MyDebug.Log("NOT FOUND FILE = " + spriteData.centerImgFilename + ", org = " + spriteData.Org);
								
								_dataManager.listFailLoadList.Add("ani : " + spriteData.centerImgFilename);
							}
						}
					
						// AssetBundle Unload
											
						if(bundle != null){
							bundle.Unload (false);
							bundle = null;
						}
							
						isCompleteCenter = true;
					});
				}else {
					isCompleteCenter = true;
				}
				
				// Decides whether the animation bundle must be read. ANI needs Fullname cached.
				// ANIMSG needs every non-empty one of Fullname and FullnameMouse cached, and
				// counts as present when both are empty. Any other type stays false and always
				// reads the bundle.
				bool isHaveAnimationData = false;
				if (spriteData.fileType == SceneData.SpriteData.FileType.ANI)  {
					if(!string.IsNullOrEmpty(spriteData.Fullname) && _dataManager.isHaveAniData(spriteData.Fullname)){
						isHaveAnimationData = true;
					}
				}else if(spriteData.fileType == SceneData.SpriteData.FileType.ANIMSG) {
					if(!string.IsNullOrEmpty(spriteData.FullnameMouse) && !string.IsNullOrEmpty(spriteData.Fullname)) {
						if(_dataManager.isHaveAniData(spriteData.FullnameMouse) && _dataManager.isHaveAniData(spriteData.Fullname)){
							isHaveAnimationData = true;
						}
					}else if(!string.IsNullOrEmpty(spriteData.FullnameMouse) && string.IsNullOrEmpty(spriteData.Fullname)) {
						if(_dataManager.isHaveAniData(spriteData.FullnameMouse)){
							isHaveAnimationData = true;
						}
					}else if(string.IsNullOrEmpty(spriteData.FullnameMouse) && !string.IsNullOrEmpty(spriteData.Fullname)) {
						if(_dataManager.isHaveAniData(spriteData.Fullname)){
							isHaveAnimationData = true;
						}
					}else {
						isHaveAnimationData = true;
					}
				}

				
				if(!isHaveAnimationData){
					ResourcesLoadFromLocal load = gameObject.AddComponent<ResourcesLoadFromLocal> ();
					load.LoadFile(spriteData.Directory, spriteData.filename, typeof(SsAnimation), delegate(object obj, AssetBundle bundle) {

						// When no main object comes back, the animations are loaded from the
						// bundle by name: aniname is stored under Fullname and aninameMouth under
						// FullnameMouse. When a main object comes back, it is stored under
						// Fullname only.
						if(obj == null && bundle != null){
							if(!string.IsNullOrEmpty(spriteData.aniname)){
								obj = bundle.Load(spriteData.aniname, typeof(SsAnimation));
								if(obj != null){
									SsAnimation post = (SsAnimation)obj;
									_dataManager.setAnimDatas(spriteData.Fullname, post);
								}else {
									if(C.IsShowStoryDataManagerDebugLog) {
										MyDebug.Log("NOT FOUND FILE = " + spriteData.filename + ", org = " + spriteData.Org);
										
										_dataManager.listFailLoadList.Add("ani : " + spriteData.Org);
									}
								}
							}
							
							if(!string.IsNullOrEmpty(spriteData.aninameMouth)){
								obj = bundle.Load(spriteData.aninameMouth, typeof(SsAnimation));
								
								if(obj != null){
									SsAnimation post = (SsAnimation)obj;
									_dataManager.setAnimDatas(spriteData.FullnameMouse, post);
								}else {
									if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.filename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("ani : " + spriteData.Org);
									}
								}
							}
						}else if(obj != null && bundle != null){
							SsAnimation post = (SsAnimation)obj;
							_dataManager.setAnimDatas(spriteData.Fullname, post);
						}
						
					
						// AssetBundle Unload
						
						if(bundle != null){
							bundle.Unload (false);
							bundle = null;
						}
						
						isComplete = true;
					});
				}else {
					isComplete = true;
				}
			}
			
			// Polls once per frame until every callback started for this entry has run.
			while (!isComplete || !isCompleteRear || !isCompleteCenter|| !isCompleteFront || !isSingle) {
				yield return null;
			}
			
			// The percent uses the index before this entry is counted. With four entries the
			// reports are 0, 25, 50 and 75, and the 100 sent after the loop marks the end.
			int percent = Mathf.CeilToInt ((float)index / (float)max * 100);
			
			if (evProgress != null) {
				evProgress(percent);
			}
		}

		if (evProgress != null) {
			evProgress(100);
		}
		
		// evFinishedTemporaryData takes precedence and is cleared after one call; evFinished stays
		// registered for later loads.
		if (evFinishedTemporaryData != null) {
			evFinishedTemporaryData(_key);
			evFinishedTemporaryData = null;
		} else if (evFinished != null) {
			evFinished(_key);
		}

		// Stops only the overlay that startLoad drew; startLoadFromStory drew none.
		if(!_isDontShowLoading) {
			C.GM().StopLoading();
		}
	}

	/// <summary>
	/// Drives the concurrent path. With nothing left, it fires the same end events as load.
	/// Otherwise it starts loadOnceResource for entries until the in-flight cap is passed. Each
	/// finishing entry calls this again, so freed slots are refilled until the list is empty.
	/// </summary>
	private void loadStart(){
		if (_listSpriteData.Count == 0) {
			if (evProgress != null) {
				evProgress(100);
			}

			if (evFinishedTemporaryData != null) {
				evFinishedTemporaryData(_key);
				evFinishedTemporaryData = null;
			} else if (evFinished != null) {
				evFinished(_key);
			}
			
			if(!_isDontShowLoading) {
				C.GM().StopLoading();
			}
			return;
		}
	
		int max = _listSpriteData.Count;
		if (evProgress != null) {
			evProgress(max);
		}

		foreach (SceneData.SpriteData spriteData in _listSpriteData) {
			if(_listLoadingFiles.Count > multiMaxCnt) {
				break;
			}
			bool isContinue = false; 
			// An entry is passed over while the same object, or one whose filename, front or rear
			// names overlap it, is still loading; it is picked up by a later call once that one
			// finishes.
			foreach (SceneData.SpriteData loading in _listLoadingFiles) {
				if(spriteData == loading) {
					isContinue = true;
					break;
				}else if(isContinue = checkContainData(spriteData, loading)){
					break;
				}
			}
			
			if(isContinue) {
				continue;
			}

			_listLoadingFiles.Add(spriteData);
			StartCoroutine(loadOnceResource(spriteData));
		}
	}

	/// <summary>
	/// Loads one entry like a step of load, but with fewer files: ZMG loads only the main texture,
	/// and animation entries load rear and front textures and the animation but no center texture.
	/// An entry with no filename or no animation names sets every flag at once instead of being
	/// skipped, so it still reaches the cleanup below.
	/// </summary>
	private IEnumerator loadOnceResource(SceneData.SpriteData spriteData){
		if (spriteData != null) {
			bool isComplete = false;
			bool isCompleteRear = false;
			bool isCompleteFront = false;
			bool isSingle = false;
			
			if(spriteData.fileType == SceneData.SpriteData.FileType.ATLAS){
				bool isLoadCheck = loadAtlas(spriteData.Directory, spriteData.filename);
				
				isSingle = isCompleteFront = isCompleteRear = isComplete = true;
			}else if(spriteData.fileType == SceneData.SpriteData.FileType.ZMG){
				bool isLoadCheck = loadZMGTexture(spriteData.Directory, spriteData.filename);
				if(!isLoadCheck) {
					
					if(!string.IsNullOrEmpty(spriteData.filename)){
						ResourcesLoadFromLocal loadzmg = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						loadzmg.LoadFile(spriteData.Directory, spriteData.filename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
							if(obj != null && bundle != null){
								Texture2D post = obj as Texture2D;
								if(post != null) {
									_dataManager.setTexDatas(spriteData.filename, post);
								}
							}else {
								if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.filename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("img : " + spriteData.filename);
								}
							}
							
							// AssetBundle Unload
							if(bundle != null){
								bundle.Unload (false);
								bundle = null;
							}
							
							isSingle = true;
						});
					} else {
						isSingle = true;
					}
				}else {
					isSingle = true;
				}
				
				
				isCompleteFront = isCompleteRear = isComplete = true;
			}else {
				isSingle = true;
				
				if(string.IsNullOrEmpty(spriteData.filename) || (string.IsNullOrEmpty(spriteData.aniname) && string.IsNullOrEmpty(spriteData.aninameMouth))){
					isSingle = isCompleteFront = isCompleteRear = isComplete = true;
				}else {
					if(!string.IsNullOrEmpty(spriteData.rearImgFilename) && !_dataManager.isHaveTexData(spriteData.rearImgFilename)){
						ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						loadRear.LoadFile(spriteData.Directory, spriteData.rearImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
							if(obj != null && bundle != null){
								Texture2D post = obj as Texture2D;
								if(post != null) {
									_dataManager.setTexDatas(spriteData.rearImgFilename, post);
								}
							}else {
								if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.rearImgFilename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("ani : " + spriteData.rearImgFilename);
								}
							}
							
							// AssetBundle Unload
							
							if(bundle != null){
								bundle.Unload (false);
								bundle = null;
							}
							
							isCompleteRear = true;
						});
					}else {
						isCompleteRear = true;
					}
					
					if(!string.IsNullOrEmpty(spriteData.frontImgFilename) && !_dataManager.isHaveTexData(spriteData.frontImgFilename)){
						ResourcesLoadFromLocal loadRear = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						loadRear.LoadFile(spriteData.Directory, spriteData.frontImgFilename, typeof(Texture2D), delegate(object obj, AssetBundle bundle) {
							if(obj != null && bundle != null){
								Texture2D post = obj as Texture2D;
								if(post != null) {
									_dataManager.setTexDatas(spriteData.frontImgFilename, post);
								}
							}else {
								if(C.IsShowStoryDataManagerDebugLog) {
									MyDebug.Log("NOT FOUND FILE = " + spriteData.frontImgFilename + ", org = " + spriteData.Org);
									
									_dataManager.listFailLoadList.Add("ani : " + spriteData.frontImgFilename);
								}
							}
							
							// AssetBundle Unload
							
							if(bundle != null){
								bundle.Unload (false);
								bundle = null;
							}
							
							isCompleteFront = true;
						});
					}else {
						isCompleteFront = true;
					}
					
					bool isHaveAnimationData = false;
					if (spriteData.fileType == SceneData.SpriteData.FileType.ANI)  {
						if(!string.IsNullOrEmpty(spriteData.Fullname) && _dataManager.isHaveAniData(spriteData.Fullname)){
							isHaveAnimationData = true;
						}
					}else if(spriteData.fileType == SceneData.SpriteData.FileType.ANIMSG) {
						if(!string.IsNullOrEmpty(spriteData.FullnameMouse) && !string.IsNullOrEmpty(spriteData.Fullname)) {
							if(_dataManager.isHaveAniData(spriteData.FullnameMouse) && _dataManager.isHaveAniData(spriteData.Fullname)){
								isHaveAnimationData = true;
							}
						}else if(!string.IsNullOrEmpty(spriteData.FullnameMouse) && string.IsNullOrEmpty(spriteData.Fullname)) {
							if(_dataManager.isHaveAniData(spriteData.FullnameMouse)){
								isHaveAnimationData = true;
							}
						}else if(string.IsNullOrEmpty(spriteData.FullnameMouse) && !string.IsNullOrEmpty(spriteData.Fullname)) {
							if(_dataManager.isHaveAniData(spriteData.Fullname)){
								isHaveAnimationData = true;
							}
						}else {
							isHaveAnimationData = true;
						}
					}
					
					
					if(!isHaveAnimationData){
						ResourcesLoadFromLocal load = gameObject.AddComponent<ResourcesLoadFromLocal> ();
						load.LoadFile(spriteData.Directory, spriteData.filename, typeof(SsAnimation), delegate(object obj, AssetBundle bundle) {
							
							if(obj == null && bundle != null){
								if(!string.IsNullOrEmpty(spriteData.aniname)){
									obj = bundle.Load(spriteData.aniname, typeof(SsAnimation));
									if(obj != null){
										SsAnimation post = (SsAnimation)obj;
										_dataManager.setAnimDatas(spriteData.Fullname, post);
									}else {
										if(C.IsShowStoryDataManagerDebugLog) {
											MyDebug.Log("NOT FOUND FILE = " + spriteData.filename + ", org = " + spriteData.Org);
											
											_dataManager.listFailLoadList.Add("ani : " + spriteData.Org);
										}
									}
								}
								
								if(!string.IsNullOrEmpty(spriteData.aninameMouth)){
									obj = bundle.Load(spriteData.aninameMouth, typeof(SsAnimation));
									
									if(obj != null){
										SsAnimation post = (SsAnimation)obj;
										_dataManager.setAnimDatas(spriteData.FullnameMouse, post);
									}else {
										if(C.IsShowStoryDataManagerDebugLog) {
											MyDebug.Log("NOT FOUND FILE = " + spriteData.filename + ", org = " + spriteData.Org);
											
											_dataManager.listFailLoadList.Add("ani : " + spriteData.Org);
										}
									}
								}
							}else if(obj != null && bundle != null){
								SsAnimation post = (SsAnimation)obj;
								_dataManager.setAnimDatas(spriteData.Fullname, post);
							}
							
							
							// AssetBundle Unload
							
							if(bundle != null){
								bundle.Unload (false);
								bundle = null;
							}
							
							isComplete = true;
						});
					}else {
						isComplete = true;
					}
				}
			}
			
			// Waits until every callback for this entry has run; a null entry goes straight to
			// cleanup.
			while (!isComplete || !isCompleteRear || !isCompleteFront || !isSingle ) {
				yield return null;
			}
		}



		// Removing the entry from the in-flight list frees a slot before loadStart runs again.
		_listLoadingFiles.Remove (spriteData);

		// Drops assets nothing references any more and runs a garbage collection after each entry.
		Resources.UnloadUnusedAssets ();
		GC.Collect ();

		yield return null;
		// The entry leaves the pending list one frame later. Only then does loadStart look for the
		// next entries, or fire the end events when the list is empty.
		_listSpriteData.Remove (spriteData);

		loadStart ();
	}
	#endregion

}
