/*
 * Polls the screen every frame and publishes its size in the static SCWidth and SCHeight, with the
 * long side matching the reported orientation, while keeping the static IsPortrait flag. On the
 * first frame and on each orientation change it raises evFixUpdateOrient and then evUpdateOrient,
 * which the orientation-aware components subscribe to.
 */
using UnityEngine;

public class csOrientChekcer : SingletonMonoBehaviour<csOrientChekcer>
{
	public delegate void UpdateOrient(bool isPortrait);
	
	public static event UpdateOrient evUpdateOrient;
	public static event UpdateOrient evFixUpdateOrient;

	public static bool IsPortrait = false;

	public static float SCWidth;
	public static float SCHeight;

	[SerializeField] private bool _isTestForPC;

	// 実画面サイズ
	[SerializeField] private float _screenWidth;
	[SerializeField] private float _screenHeight;

	public static bool isNarrowView()
	{
		// GameCanvasのアスペクト比と比較して判定
		if (IsPortrait == false)
		{
			// Landscape case: the view counts as narrow when the screen's height-to-width ratio
			// exceeds the canvas's, so the screen is relatively taller than the canvas.
			float gameCanvasAspect = C.kSC_HEIGHT / C.kSC_WIDTH;
			float screenAspect = SCHeight / SCWidth;
			
			return (gameCanvasAspect < screenAspect);
		}
		else
		{
			float gameCanvasAspect = C.kSC_WIDTH / C.kSC_HEIGHT;
			float screenAspect = SCHeight / SCWidth;

			return (gameCanvasAspect > screenAspect);
		}
	}

	// 実画面サイズ
	public float Width { get { return _screenWidth; } }
	/// <summary>
	/// Height and Width return the raw Screen size, without the swap applied to SCWidth and
	/// SCHeight.
	/// </summary>
	public float Height { get { return _screenHeight; } }

	#region MonoBehaviour methods.
	protected override void Awake()
	{
		base.Awake();

		_isTestForPC = false;
	}

	private void Start()
	{
	}

	private bool _isFirstUpdate = true;
	private void Update()
	{
		SCWidth = _screenWidth = Screen.width;
		SCHeight = _screenHeight = Screen.height;

		bool oldState = IsPortrait;
		// Any orientation other than the three landscape values, including unknown or
		// auto-rotation, is treated as portrait.
		if (Screen.orientation == ScreenOrientation.LandscapeLeft ||
			Screen.orientation == ScreenOrientation.LandscapeRight ||
			Screen.orientation == ScreenOrientation.Landscape)
		{
			if (SCWidth < SCHeight)
			{
				float tmp = SCWidth;
				SCWidth = SCHeight;
				SCHeight = tmp;
			}
			IsPortrait = false;
		}
		else
		{
			if (SCWidth > SCHeight)
			{
				float tmp = SCWidth;
				SCWidth = SCHeight;
				SCHeight = tmp;
			}
			IsPortrait = true;
		}
		if (_isFirstUpdate || IsPortrait != oldState)
		{
			_isFirstUpdate = false;
			IsPortrait = (SCWidth < SCHeight);
			sendEventMessage();
		}
	}
	#endregion

	void sendEventMessage()
	{
		if (evFixUpdateOrient != null) evFixUpdateOrient(IsPortrait);
		if (evUpdateOrient != null) evUpdateOrient(IsPortrait);
	}
}
