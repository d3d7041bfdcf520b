/*
 * Places a native video view over this object's RectTransform on screen. Initialize releases any
 * earlier player, converts the rect's corners to screen pixels and creates the Android player,
 * passing along the GameObject's GUID name. Native events arrive through the lowercase on*
 * methods, which raise the public Action fields. Release drops the player, and OnDestroy sets a
 * flag so a later Initialize does nothing.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(RectTransform))]
public class MediaPlayerBehavior : MonoBehaviour, IMediaPlayerCallback {

	private IMediaPlayer videoView;

    private RectTransform rectTransform;

    private bool isDestroyed;

    public Action<MediaPlayerBehavior, string> OnVideoFinish;

    public Action<MediaPlayerBehavior, string> OnVideoError;

    public Action<MediaPlayerBehavior> OnVideoTouch;

    // Use this for initialization
    void Awake()
    {
        gameObject.name = Guid.NewGuid().ToString();
        rectTransform = GetComponent<RectTransform>();
    }

    void OnDestroy()
    {
        isDestroyed = true;
        Release();
    }

	public void Initialize (string url)
	{
        Release();
        // After destruction no new player is created, and the Release call above has already
        // cleared any old one.
        if (isDestroyed) { return; }

		videoView = new IMediaPlayerAndroid();

		Vector3 topLeft = rectTransform.TransformPoint(rectTransform.rect.min);
		Vector3 bottomRight = rectTransform.TransformPoint(rectTransform.rect.max );

		
		// Viewport coordinates run from 0 to 1, so a corner at x 0.25 on a 1080-pixel-wide screen
		// gives left = 270.
		topLeft = Camera.main.WorldToViewportPoint( topLeft );
		bottomRight = Camera.main.WorldToViewportPoint( bottomRight );

		float left = topLeft.x * Screen.width ;
		float right = bottomRight.x * Screen.width;

		float top = topLeft.y * Screen.height;
		float bottom = bottomRight.y * Screen.height;

		videoView.Initialize (gameObject.name, url, bottom, left, top, right);
	}

	public  void Play () {
		if (videoView != null) {
			videoView.Play ();
		}
	}

	public  void Pause () {
		if (videoView != null) {
			videoView.Pause ();
		}
	}

	public void Release () {
		if (videoView != null) {
			videoView.Release();
			videoView = null;
		}
	}

	public  void ShowDialog (string title, string message, string positiveButtonTitle, string negativeButtonTitle) {
		if (videoView != null) {
			videoView.ShowDialog (title, message, positiveButtonTitle, negativeButtonTitle);
		}
	}

	public void onVideoFinish (string data)
    {
        if (OnVideoFinish != null) { OnVideoFinish(this, data); }
	}

	public void onVideoError (string data)
	{
        if (OnVideoError != null) { OnVideoError(this, data); }
	}

	public void onVideoTouch ()
	{
        if (OnVideoTouch != null) { OnVideoTouch(this); }
	}
}
