/*
 * Bridges Unity C# to Java methods on the current Android activity. Each Java call first gets the
 * static currentActivity from UnityPlayer, then invokes a Java method by its string name, and
 * using blocks dispose both Java handles once the call returns. GetUniqueID is the only method
 * that checks Application.platform, and the only one that keeps data, caching the ID in
 * PlayerPrefs; every other method calls straight into Java. Because the Java method names are
 * plain strings, nothing checks them at compile time.
 */
using UnityEngine;

public class Extras {
	//
	// Android
	//
	public Extras () {}

	/// <summary>
	/// Returns the string from the activity's GetAppVersion method, whose name is capitalised,
	/// unlike the other Java calls here.
	/// </summary>
	public static string GetAppVersion ()
	{
		using (var ajc = new AndroidJavaClass ("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject> ("currentActivity")) {
				return ajo.Call<string> ("GetAppVersion");
			}
		}
	}

    /// <summary>
    /// Both arguments default to null and are passed through unchanged to getAdvertisersID.
    /// </summary>
    public static string GetAdvertisersID(string target = null, string funcName = null)
    {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                return ajo.Call<string>("getAdvertisersID", target, funcName);
            }
        }
    }

	/// <summary>
	/// Off Android this returns "0" without touching PlayerPrefs. On Android it reads the cached
	/// ID, or fetches a new one from Java and caches it.
	/// </summary>
	public static string GetUniqueID()
	{
		string uuid = "0";

		if (Application.platform != RuntimePlatform.Android)
			return uuid;

		// The PlayerPrefs key name is itself the output of EncriptString, so the lookup finds the
		// stored value only if that function returns the same text for the same input on every
		// call.
		string RecodeKeyGenerator_Android = csAssistFunc.EncriptString ("user_dbwjdkdlel");

		// A cached value is used only when C.IsResetUUID is false. When it is true, the ID is
		// fetched again and overwrites the old entry.
		if (!C.IsResetUUID && PlayerPrefs.HasKey (RecodeKeyGenerator_Android)) {
			uuid = csAssistFunc.DecriptString (PlayerPrefs.GetString (RecodeKeyGenerator_Android));
		} else {
			using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
			{
				using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
				{
					string guidStr= ajo.Call<string>("getUniqueID");
					string guidStr2 = csAssistFunc.EncriptString (guidStr);
					PlayerPrefs.SetString (RecodeKeyGenerator_Android, guidStr2);

					// The caller gets the plain Java value, while PlayerPrefs holds only the
					// encrypted copy, which DecriptString turns back on later reads.
					uuid = guidStr;
				}
			}
		}

		return uuid;
	}

    public static void SetPushAppId(string userId)
    {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ajo.Call("setPushAppId", userId);
            }
        }
    }

	/// <summary>
	/// Schedules a notification through setLocalPush, passing the time as the caller's string
	/// unchanged. The log line appears only when MyDebug logging is on.
	/// </summary>
	public static void SetLocalPush(string title, string message, string strDateTime)
	{
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
                MyDebug.Log("set strDateTime message = " + message + ", time = " + strDateTime);
				ajo.Call("setLocalPush", title, message, strDateTime);
			}
		}
	}

    /// <summary>
    /// This overload adds an id and calls a different Java method, setLocalPushId, so
    /// ClearLocalPush(int) can later cancel that one notification.
    /// </summary>
    public static void SetLocalPush(string title, string message, string strDateTime, int notificationId)
    {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                MyDebug.Log("set strDateTime message = " + message + ", time = " + strDateTime + ", id = " + notificationId);
                ajo.Call("setLocalPushId", title, message, strDateTime, notificationId);
            }
        }
    }

	/// <summary>
	/// Calls clearLocalPush with no arguments, whereas the int overload below clears a single id
	/// through clearLocalPushId.
	/// </summary>
	public static void ClearLocalPush()
	{
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				ajo.Call("clearLocalPush");
			}
		}
	}

    public static void ClearLocalPush(int notificationId)
    {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
        {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
            {
                ajo.Call("clearLocalPushId", notificationId);
            }
        }
    }

	/// <summary>
	/// Sends Application.persistentDataPath to Java and returns the int it gives back, so the check
	/// is against the volume holding the app's persistent data.
	/// </summary>
	public static int GetFreeSpaceAtMB()
	{
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				return ajo.Call<int>("getFreeSpaceAtMB", Application.persistentDataPath);
			}
		}
	}

	//
    // GA
	//
    public static void sendGAUserId(string userId) {
        // This and the next three GA methods pass their arguments unchanged to Java methods of the
        // same name; sendGAEventValue adds the float as a fourth argument.
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
                ajo.Call("sendGAUserId", userId);
            }
        }
    }

    public static void sendGAEvent(string category, string action, string label) {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
                ajo.Call("sendGAEvent", category, action, label);
            }
        }
    }

    public static void sendGAEventValue(string category, string action, string label, float fValue) {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
                ajo.Call("sendGAEventValue", category, action, label, fValue);
            }
        }
    }

    public static void sendGAScreen(string screenName) {
        using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
            using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
                ajo.Call("sendGAScreen", screenName);
            }
        }
    }

	public static void SetAppId() {
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
				// Sends the constant C.kAPPID; the method takes no argument of its own.
				ajo.Call("setAppId", C.kAPPID);
			}
		}
	}

	public static void SetDebugMode() {
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
				// Passes the bool C.isDEBUGMODE to the Java setDebugMode method.
				ajo.Call("setDebugMode", C.isDEBUGMODE);
			}
		}
	}

	//
	// Share
	//
	public static void ShareListener(string objName, string methodName, string failMethodName) {
		// Registers a GameObject name and two method names with shareListener, and the Java side
		// keeps them for its later callbacks.
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
				ajo.Call("shareListener", objName, methodName, failMethodName);
			}
		}
	}

	public static void ShareFacebook(string str, string url) {
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
				// Only url goes to Java here; str is used only in the log line.
				ajo.Call("shareFacebook", url);
				MyDebug.Log("FACEBOOK = " + str);
			}
		}
	}

	public static void ShareTwitter(string str) {
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
				ajo.Call("shareTwitter", str);
				MyDebug.Log("TWITTER = " + str);
			}
		}
	}	

	public static void ShareLine(string str) {
		using (var ajc = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using (var ajo = ajc.GetStatic<AndroidJavaObject>("currentActivity")) {
				ajo.Call("shareLine", str);
				MyDebug.Log("LINE = " + str);
			}
		}
	}
}
