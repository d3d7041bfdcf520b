using UnityEngine;

/// <summary>
/// Global settings and shortcuts: the GameManager and scene roots, the device code, the screen size,
/// label colours, the analytics ids and the build flags.
/// </summary>
public static class C
{
	// ====== scene shortcuts ============
	/// <summary>
	/// The GameManager singleton; null until one has woken up.
	/// </summary>
	public static csGameManager GM()
	{
		return SingletonMonoBehaviour<csGameManager>.ShareInstance<csGameManager>();
	}

	/// <summary>
	/// The scene's UI root, the object tagged "MainRoot".
	/// </summary>
	public static GameObject MAINROOT()
	{
		return GameObject.FindGameObjectWithTag("MainRoot");
	}

	/// <summary>
	/// The camera tagged "MainCamera".
	/// </summary>
	public static Camera MAINCAMERA()
	{
		return Camera.main;
	}

	// ====== device ============
	/// <summary>
	/// Device code sent to the server and used for the store and share keys: "A" Android, "I" iPhone,
	/// "P" anything else (editor, PC).
	/// </summary>
	public static string getDevice()
	{
		switch (Application.platform) {
		case RuntimePlatform.Android:
			return "A";
		case RuntimePlatform.IPhonePlayer:
			return "I";
		default:
			return "P";
		}
	}

	/// <summary>
	/// Extension of the package files, without the dot.
	/// </summary>
	public static string getBundleEx()
	{
		return "unity3d";
	}

	/// <summary>
	/// Folder of the image cache, ending with a separator so that a file name can follow directly.
	/// </summary>
	public static string GetTempFolderPath()
	{
		return Application.temporaryCachePath + System.IO.Path.DirectorySeparatorChar;
	}

	/// <summary>
	/// C-style atoi: optional sign and the leading digits; 0 when there are none ("12a" gives 12).
	/// </summary>
	public static int atoi(string str)
	{
		if (string.IsNullOrEmpty(str)) return 0;
		int i = 0;
		while (i < str.Length && char.IsWhiteSpace(str[i])) i++;
		int sign = 1;
		if (i < str.Length && (str[i] == '-' || str[i] == '+')) {
			if (str[i] == '-') sign = -1;
			i++;
		}
		int value = 0;
		while (i < str.Length && str[i] >= '0' && str[i] <= '9') {
			value = value * 10 + (str[i] - '0');
			i++;
		}
		return sign * value;
	}

	// ====== server ============
	/// <summary>
	/// Base URL of the game server, ending with '/'; csNetManager appends the request name. The host
	/// and the tests point it at the server they start.
	/// </summary>
	public static string ServerUrl = "http://127.0.0.1/";

	// ====== screen ============
	// Size of the game canvas (landscape); NGUI's root uses it as its manual size.
	public const float kSC_WIDTH = 1136f;
	public const float kSC_HEIGHT = 640f;

	/// <summary>
	/// Stand-in for the "AncLeftBottom" anchor when the scene has none: the canvas' left bottom corner
	/// in world units (the UI root scales the canvas height to 2).
	/// </summary>
	public static readonly Vector3 PLAYER_POS = new Vector3(-kSC_WIDTH / kSC_HEIGHT, -1f, 0f);

	// ====== label colours ============
	public static readonly Color kCOLOR_LABEL_BG_BLACK = Color.white;		// text on a black background
	public static readonly Color kCOLOR_LABEL_BG_GREEN = Color.white;		// text on a green background
	public static readonly Color kCOLOR_LABEL_BG_WHITE = new Color(0.2f, 0.2f, 0.2f);	// text on a white background
	public static readonly Color kCOLOR_LABEL_BUTTON_HIGHLIGHTED = new Color(1f, 0.85f, 0.3f);
	public static readonly Color kCOLOR_LABEL_BUTTON_NORMAL = Color.white;
	public static readonly Color kCOLOR_LABEL_BUTTON_OFF = new Color(0.5f, 0.5f, 0.5f);

	// ====== analytics ids ============
	// Placeholders, not the ids of any real account.
	public const string kAPPID = "APP_ID_PLACEHOLDER";
	public const string kAdjustAppid_and = "ADJUST_APP_TOKEN_PLACEHOLDER";
	public const string kAdjustApp_StartApp_and = "ADJUST_START_APP_EVENT_PLACEHOLDER";
	public const string kAdjustApp_Event_and = "ADJUST_EVENT_TOKEN_PLACEHOLDER";
	public const string kAdjustApp_Coin_and = "ADJUST_COIN_EVENT_PLACEHOLDER";

	/// <summary>
	/// Menu init types of the scene swap data.
	/// </summary>
	public enum SceMenuType : byte
	{
		STORY_MAP = 8,		// the thief story map, the value GameHandlerThief passes for it
	}

	// ====== build flags ============
	// Release settings: no debug modes, resources downloaded to the documents folder rather than read
	// from Resources, no test features.
	public const bool isDEBUGMODE = false;
	public const bool isDEVELOP_MODE = false;
	public const bool isQA_MODE = false;

	public const bool IsLoadResource = false;
	public const bool IsUseEncryptImg = true;
	public const bool IsForUnity434 = false;
	public const bool IsBGDownloadEveryTime = true;
	public const bool IsResourceDownloadSkip = false;

	// On: the first scene is started directly (there are no scene files holding a GameManager), so
	// it must create the GameManager from its prefab.
	public const bool IsStartCurrentScene = true;
	public const bool IsResetUUID = false;
	public const bool IsSampleStoryTestMode = false;

	public const bool IsCompareStoryJSon = false;
	public const bool IsDebugRewind = false;
	public const bool IsTestPlayTimeTracking = false;

	// Debug logs, all off.
	public const bool IsShowStoryDebugLog = false;
	public const bool IsShowFileLoadDebugLog = false;
	public const bool IsShowStoryDataManagerDebugLog = false;
	public const bool IsShowMyDebugLog = false;
	public const bool IsTutorialDebugLog = false;
	public const bool IsStoryDrawCharDebugLog = false;
	public const bool IsShowSoundDebugLog = false;
	public const bool IsShowEncryptImageDebugLog = false;
	public const bool IsCheckEndingFlagDebugLog = false;
	public const bool IsActiveLogDebugLog = false;
	public const bool IsArchiveDebugLog = false;
	public const bool IsShowComponentLifeCycleDebugLog = false;
	public const bool IsShowCameraworkDebugLog = false;
	public const bool IsShowBoxcolliderCntDebugLog = false;
	public const bool IsShowDebugLogsLog = false;
}
