/*
 * Plays sound effects and background music that are loaded asynchronously through
 * ResourcesLoadFromLocal components. One-shot effects go through an AudioSource on the game
 * manager's AudioListener object, and music goes through a csObjBGM instance. Volumes come from
 * the GameInfo Se and Bgm values, and BGM is scaled down in Option mode. Start must run before any
 * playback, because PlaySound and the volume getters read the cached manager.
 */
using UnityEngine;
using System.IO;

public class csSoundManager : MonoBehaviour {
	public delegate void FinishedLoadSe(AudioClip audio);
	public event FinishedLoadSe _evFinishedLoadSe;
	public enum BGMVolumeMode{
		Default,
		Option,
	};

	
	public AudioClip acPhoneButton;
	public AudioClip acPhoneCall;
	public AudioClip acPhoneRecieve;
	public AudioClip acPhoneMail;

	string _fileName = string.Empty;
	AudioClip _audioClip;
	string _fileNameBGM = string.Empty;
	csObjBGM _objBGM;
	AudioListener _listener;
	csGameManager _gm;

	BGMVolumeMode _bgmVolumeMode;

	public string FileNameBGM{
		get{ return _fileNameBGM; }
	}

	void Start () {
		_gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
	}

	void OnDestroy(){
	}

	void Update () {
	}
	
	public void playVib(){
		Handheld.Vibrate();
	}

	public void loadSeFile(string fileName,FinishedLoadSe ev){
		if( string.IsNullOrEmpty(fileName) ){
			ev(null);
			return;
		}
		if( !_fileName.Equals(fileName) && ev != null ){
			
			// Each load adds a new ResourcesLoadFromLocal component to this object. The path
			// splits into a folder with a trailing slash and a file name; e.g. "Sound/se_ok" gives
			// "Sound/" and "se_ok".
			ResourcesLoadFromLocal load = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;
			string folderPath = Path.GetDirectoryName (fileName) + "/";
			string fileNameWithExtension = Path.GetFileName (fileName);
			load.LoadFile ( folderPath, fileNameWithExtension, typeof(AudioClip),(obj)=>{
				ev((AudioClip)obj);
			});
		}
	}
	
	public void play(AudioClip audioClip){
		_audioClip = audioClip;
		if( _audioClip != null ){
			if( C.IsShowSoundDebugLog ){
				Debug.Log ("play = "+_audioClip.name);
			}
			PlaySound(_audioClip, getSEVolume(), 1.0f);
		}
	}



	public void play(string fileName){
		if( !_fileName.Equals(fileName) ){

			ResourcesLoadFromLocal load = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;
			string folderPath = Path.GetDirectoryName (fileName) + "/";
			string fileNameWithExtension = Path.GetFileName (fileName);
			// The callback runs after loading; a null result skips playback but still replaces
			// _audioClip.
			load.LoadFile ( folderPath, fileNameWithExtension, typeof(AudioClip),(obj)=>{

				_audioClip = (AudioClip)obj;
				if( C.IsShowSoundDebugLog ){
					Debug.Log ("play = "+fileName);
				}
				if( _audioClip != null ){
					PlaySound(_audioClip, getSEVolume(), 1.0f);
				}
			});
		}
	}

	public csObjBGM playBGM(string fileName){
		AudioClip clip = null;
		if( C.IsShowSoundDebugLog ){
			MyDebug.Log("SET BGM = "+fileName);
		}
		// A bare "Sound/" path stops the music instead of loading, then returns _objBGM, which
		// StopBGM has just set to null.
		if( fileName == "Sound/" ){
			StopBGM();
			return _objBGM;
		} 

		// Loading starts only for a new name. _fileNameBGM is set before the load, so repeated
		// calls with the same name while it loads do nothing.
		if( FileNameBGM == null || !FileNameBGM.Equals(fileName) ){
			ResourcesLoadFromLocal load = gameObject.AddComponent(typeof(ResourcesLoadFromLocal)) as ResourcesLoadFromLocal;
			string folderPath = Path.GetDirectoryName (fileName) + "/";
			string fileNameWithExtension = Path.GetFileName (fileName);
			_fileNameBGM = fileName;
			load.LoadFile ( folderPath, fileNameWithExtension, typeof(AudioClip),(obj)=>{
				clip = (AudioClip)obj;
				if( C.IsShowSoundDebugLog ){
					MyDebug.Log("play BGM = "+fileName);
				}
				if( clip != null ){
					StopBGM();
					_fileNameBGM = fileName;
					
					_objBGM = csObjBGM.getComponentFromPrefab(this.gameObject);
					_objBGM.Play(clip , getBGMVolume() , 1.5f,0.5f );
				}else{
					_fileNameBGM = null;
					MyDebug.Log("clip is null");
				}
			});
		}
		// Returns whatever _objBGM holds when LoadFile returns, which may be the previous player
		// or null if the callback has not run yet.
		return _objBGM;
	}

	public string getPlaySEName(){
		if( _listener == null ){
			return null;
		}
		AudioSource audio = _listener.audio;
		if( audio == null ){
			return null;
		}
		if( _audioClip != null ){
			return _audioClip.name;
		}
		return null;
	}

	public void StopSE(){
		if( C.IsShowSoundDebugLog ){
			MyDebug.Log("StopSE");
		}
		if( _listener == null ){
			return;
		}
		AudioSource audio = _listener.audio;
		if( audio == null ){
			return;
		}

		audio.Stop();
	}

	/// <summary>
	/// Without fade-out the volume is silenced before Stop. Either way the player and name are
	/// cleared, so the next playBGM reloads.
	/// </summary>
	public void StopBGM(bool isFadeOut=true){
		if( C.IsShowSoundDebugLog ){
			MyDebug.Log("StopBGM");
		}
		if( _objBGM != null ){
			if( !isFadeOut ){
				_objBGM.setVolumeSilent();
			}
			_objBGM.Stop();
		}
		_objBGM = null;
		_fileNameBGM = null;
	}

	public AudioSource PlaySound(AudioClip clip, float volume, float pitch){
		// Volumes at or below 0.01 count as muted and return null.
		if( clip != null  && volume > 0.01f ){
			if( _listener == null ){
				// The listener is looked up on the game manager's object, added there if absent,
				// and then cached for reuse.
				_listener = _gm.gameObject.GetComponent<AudioListener>();
				if( _listener == null ){
					_listener = _gm.gameObject.AddComponent<AudioListener>();
				}
			}
			// Playback needs the listener enabled and its object active. PlayOneShot lets effects
			// overlap on the shared source.
			if( _listener != null && _listener.enabled && NGUITools.GetActive(_listener.gameObject) ){
				AudioSource source = _listener.audio;
				if( source == null ){
					source = _listener.gameObject.AddComponent<AudioSource>();
				}
				source.pitch = pitch;
				source.PlayOneShot(clip, volume);
				return source;
			}
		}
		return null;
	}


	public void changeScene(csGameManager.SceneState state)
	{
		// NONE, OPENING, ZAPPALLAS and STORY stop the music, LOAD_STORY and STORY_RESULT keep what
		// is playing, and every other state plays the top BGM.
		switch (state) {
		case csGameManager.SceneState.NONE:
		case csGameManager.SceneState.OPENING:
		case csGameManager.SceneState.ZAPPALLAS:
			StopBGM();
			break;
		case csGameManager.SceneState.STORY:
			StopBGM();
			break;
		case csGameManager.SceneState.LOGIN:
		case csGameManager.SceneState.TOPPAGE:
		case csGameManager.SceneState.RESOURCE_DOWNLOAD:
		case csGameManager.SceneState.TEST_DATAUPDATE:
			// In the case below, playBGM may return null when nothing played before; setVolumeMax
			// is then skipped.
			csObjBGM objBGM = playBGM("Project/Thief/Sound/bgm_top");
			if( objBGM != null ){
				objBGM.setVolumeMax();
			}
			break;
		case csGameManager.SceneState.LOAD_STORY:
		case csGameManager.SceneState.STORY_RESULT:
			break;
		default:
			playBGM("Project/Thief/Sound/bgm_top");
			break;
		}
	}

	public void changedVolume(){
		changedVolume (_bgmVolumeMode);
	}
	public void changedVolume(BGMVolumeMode mode){
		_bgmVolumeMode = mode;
		if( _objBGM != null ){
			float volume = getBGMVolume ();
			if( volume != _objBGM.MasterVolume ){
				_objBGM.setMasterVolume (volume);
			}
		}
	}

	public float getBGMVolume()
	{
		float volumeFromMode = 1.0f;
		switch ( _bgmVolumeMode ) {
		case BGMVolumeMode.Option:
			// Option mode plays at 40%; e.g. a Bgm of 0.5 gives 0.2.
			volumeFromMode = 0.4f;
			break;
		case BGMVolumeMode.Default:
		default:
			break;
		}
		return _gm.GameInfo.Bgm * volumeFromMode;
	}

	public float getSEVolume()
	{
		return _gm.GameInfo.Se;
	}
}
