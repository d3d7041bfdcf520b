using UnityEngine;

/// <summary>
/// Add this script to a camera and assign a source camera to it. Useful for displaying scenes
/// that are larger than the actual viewport. An example of this would be a mini-map.
/// The script works by attaching it to a camera you wish to see the larger world with, then
/// telling it to display another camera's scene using the specified viewport rectangle.
/// </summary>
[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	/// <summary>
	/// Camera whose view should be displayed by this script's camera.
	/// </summary>
	public Camera sourceCamera;

	/// <summary>
	/// Top-left corner of the portion of the screen we should see.
	/// </summary>
	public Transform topLeft;

	/// <summary>
	/// Bottom-right corner of the portion of the screen we should see.
	/// </summary>
	public Transform bottomRight;

	/// <summary>
	/// How much is shown if the screen is at its full size, in world coordinates.
	/// </summary>
	
	public float fullSize = 1f;

	/// <summary>
	/// Cached in Start; LateUpdate reads it without a null check, so Start must have run first.
	/// </summary>
	Camera mCam;

	/// <summary>
	/// Initial positioning of the script as well as the camera.
	/// </summary>
	
	void Start ()
	{
		// Uses the legacy camera shortcut property; RequireComponent guarantees a Camera on this
		// object.
		mCam = camera;

		// The viewport camera needs a source camera
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	/// <summary>
	/// We need to know where the corners are already updated and displaced, so LateUpdate is more appropriate.
	/// </summary>
	
	void LateUpdate ()
	{
		// Both corner transforms are required; with either unset the rect and size are left
		// unchanged.
		if (topLeft != null && bottomRight != null)
		{
			Vector3 tl = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 br = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Converts pixel corners to a normalized 0..1 rect, e.g. tl.x 100, br.x 300 on an
			// 800-wide screen gives x 0.125 and width 0.25.
			Rect rect = new Rect(tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);
			// Scales the view with the rect height, e.g. fullSize 1 and height 0.25 gives
			// orthographic size 0.25.
			float size = fullSize * rect.height;

			// Assigns only on change to avoid touching camera state every frame.
			if (rect != mCam.rect) mCam.rect = rect;
			if (mCam.orthographicSize != size) mCam.orthographicSize = size;
		}
	}
}
