/*
 * Implements the player interface without any native video: the lifecycle calls only log to the
 * Unity console, while the setters and the dialog do nothing.
 */
using UnityEngine;

public class IMediaPlayerNull : IMediaPlayer {


	public void Initialize(string name, string url, float top, float left, float botton, float right)
	{
		Debug.Log ("Initialize " + top + " " + left + " " + botton + " " + right);
		// Width is right minus left, and height is top minus botton.
		Debug.Log ("Initialize w:" + (right - left) + " h:" + (top - botton));
	}

	public void Release()
	{
		Debug.Log ("Release");
	}

	public void Play ()
	{
		Debug.Log ("Play");
	}

	public void Pause ()
	{
		Debug.Log ("Pause");
	}

	public void SetFullScreen (bool fullScreen)
	{

	}

	public void SetLoop (bool loop)
	{

	}

	public void ShowDialog (string title, string message, string positiveButtonTitle, string negativeButtonTitle)
	{

	}
}
