/*
 * Forwards story sound commands to the sound manager of the shared csGameManager, prefixing file
 * names with "Sound/". Each method fetches the manager when _gm is still null, so calls made
 * before Start still work. "NONE" is a command: for BGM it passes the bare folder path, for SE it
 * stops the current effect.
 */
using UnityEngine;

public class csStoryBgmManager : MonoBehaviour {

    private csGameManager _gm;
	// Use this for initialization
	private void Start () {
        _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
	}

    public void playBGM(string fileName)
    {
        if(_gm == null) {
            _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
        }
		// A null name is logged and ignored; an empty name falls through both branches and does
		// nothing.
		if (fileName == null) {
			Debug.Log("file_name = null");
			return;
		}
        
        if(fileName.Equals("NONE")) {
            _gm.SoundMgr.playBGM("Sound/");
        } else if(!string.IsNullOrEmpty(fileName)) {
    		_gm.SoundMgr.playBGM("Sound/" + fileName);
        }
	}

	public void playSE(string fileName)
    {
        if(string.IsNullOrEmpty(fileName)) {
            return;
        }
        
        if(_gm == null) {
            _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
        }
		
        if(fileName.Equals("NONE")) {
            stopSE();
        } else {
            _gm.SoundMgr.play("Sound/" + fileName);
        }
	}

    public void playVib()
    {
        if(_gm == null) {
            _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
        }

        _gm.SoundMgr.playVib();
    }

    public void stopSEWithoutNocut()
    {
        if(_gm == null) {
            _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
        }
        
        string playingFlieName = _gm.SoundMgr.getPlaySEName();
        if(string.IsNullOrEmpty(playingFlieName)) {
            return;
        }
        
        // Stops the playing effect unless its name starts with "nocut_"; for example "nocut_rain"
        // keeps playing while "door" is stopped.
        if(playingFlieName.IndexOf("nocut_") != 0) {
            stopSE();
        }
    }

	public void stopSE() {
        if(_gm == null) {
            _gm = SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
        }
        
        _gm.SoundMgr.StopSE();
	}

}
