using UnityEngine;

public class IMediaPlayerAndroid : IMediaPlayer {

    private AndroidJavaObject mediaPlayer;

    public void Initialize(string name, string url, float top, float left, float botton, float right)
    {
        Debug.Log("Initialize w:" + (right - left) + " h:" + (top - botton));

#if UNITY_ANDROID
        mediaPlayer = new AndroidJavaObject("com.lannelia.toypare.VideoViewPlugin");
        SafeCall("Initialize", name, url, (int)top, (int)left, (int)botton, (int)right);
#endif
    }

    public void Play ()
    {
        SafeCall("Play");
    }

    public void Pause ()
    {
        SafeCall("Pause");
    }

    public void Release ()
    {
        SafeCall("Destroy");
    }

    public void SetFullScreen (bool fullScreen)
    {
        SafeCall("SetFullScreen", fullScreen);
    }

    public void SetLoop (bool loop)
    {
        SafeCall("SetLoop", loop);
    }

	public void ShowDialog(string title, string message, string positiveButtonTitle, string negativeButtonTitle)
	{
		SafeCall ("ShowDialog", title, message, positiveButtonTitle, negativeButtonTitle);
	}

    private void SafeCall(string method, params object[] args)
    {
        if (mediaPlayer != null) {
            mediaPlayer.Call(method, args);
        } else {
            Debug.LogError("mediaPlayer is not created. you check is a call 'Init' method");
        }
    }
	
}
