/*
 * Take starts a coroutine that waits for the frame to finish rendering, copies the whole screen
 * into a new RGB24 texture, keeps it as ScreenShot and passes it to evResultCapture listeners.
 * Each call makes a new texture that replaces the previous reference.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csScreenCapture : MonoBehaviour
{
	public delegate void ResultCapture(Texture2D tex);
	
	public event ResultCapture evResultCapture;
	
	Texture2D _screenShot;
	public Texture2D ScreenShot { get { return _screenShot; } }
	
	
	public void Take()
	{
		StartCoroutine(CaptureScreenshot());
	}

	private IEnumerator CaptureScreenshot()
	{
		// right before rendering the frame
		yield return new WaitForEndOfFrame();

		var screenShot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		var rect = new Rect(0, 0, screenShot.width, screenShot.height);
		screenShot.ReadPixels(rect, 0, 0);
		screenShot.Apply();
		_screenShot = screenShot;
		
		if (evResultCapture != null)
		{
			evResultCapture(screenShot);
		}
	}
	
	void OnDestroy()
	{
		evResultCapture = null;
	}

	public void ReleaseScreenshot()
	{
		_screenShot = null;
	}
}
