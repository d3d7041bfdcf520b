/*
 * Plays a movie file through a MediaPlayerBehavior added to the same object. It raises
 * evFinishPlay when playback ends or when there is nothing to play. The file name also serves as a
 * PlayerPrefs key that marks the movie as watched, which later lets a touch during playback open a
 * dialog.
 */
using UnityEngine;
using System.Collections;

public class csStoryAniMovie : MonoBehaviour {

    public delegate void FinishedPlayMovie();
    public event FinishedPlayMovie evFinishPlay;

    /// <summary>
    /// Stored under the movie's file name; a missing key reads as notReadThisVideoFlag.
    /// </summary>
    private const int notReadThisVideoFlag = 0;
    private const int readThisVideoFlag = 1;

    private bool isPlaying = false;
    public string filename;
    MediaPlayerBehavior mediaPlayer;

    void Awake() {
        mediaPlayer = this.gameObject.AddComponent<MediaPlayerBehavior>();
    }

    public IEnumerator playMovie(string filename) {
        // A call while a movie is playing returns at once without raising evFinishPlay; only
        // MoveNextScene clears isPlaying.
        if(isPlaying == true) {
            yield break;
        }

        if(string.IsNullOrEmpty(filename)) {
            if(evFinishPlay != null) {
                evFinishPlay();
            }
            yield break;
        }

        isPlaying = true;
        
        this.filename = filename;
        
        yield return new WaitForSeconds(1.0f);
        
        C.GM().SoundMgr.StopBGM(false);

        mediaPlayer.Initialize(filename);
        // Handlers are added on every play; the player is released on finish, so any earlier
        // handlers are removed first to keep a single subscription.
        mediaPlayer.OnVideoFinish -= OnVideoFinish;
        mediaPlayer.OnVideoTouch -= OnVideoTouch;
        mediaPlayer.OnVideoFinish += OnVideoFinish;
        mediaPlayer.OnVideoTouch += OnVideoTouch;
    }

    private IEnumerator MoveNextScene(float val) {
        yield return new WaitForSeconds(val);
        isPlaying = false;
        if(evFinishPlay != null) {
            evFinishPlay();
        }
    }

    private void OnVideoFinish(MediaPlayerBehavior mp, string str) {
        mp.Release();
        
        PlayerPrefs.SetInt(filename, readThisVideoFlag);
        PlayerPrefs.Save();
        
        StartCoroutine(MoveNextScene(0f));
    }

    private void OnVideoTouch(MediaPlayerBehavior mp) {
        // Only a movie already watched to the end on this device shows the dialog; on a first
        // viewing touches are ignored.
        int readFlag = PlayerPrefs.GetInt(filename, notReadThisVideoFlag);
        
        if(readFlag == readThisVideoFlag) {
            mp.ShowDialog(csGameManager.GetString("CM000158"), csGameManager.GetString("CM000159"), csGameManager.GetString("CM000160"), csGameManager.GetString("CM000161"));
        }
    }
}
