/*
 * Adapts the Java callback interface to C# delegates: Android code calls onSuccess or onError by
 * name, and each one forwards only when a matching delegate was supplied.
 */
using UnityEngine;

public class AndroidTDCallback : AndroidJavaProxy
{
    private OnSuccess cbOnSuccess = null;
    private OnError cbOnError = null;

    public AndroidTDCallback(string label, OnSuccess onSuccess, OnError onError)
        : base("com.treasuredata.android.TDCallback")
    {
        cbOnSuccess = onSuccess;
        cbOnError = onError;
    }

    private void onSuccess()
    {
        if (cbOnSuccess != null)
        {
            cbOnSuccess();
        }
    }

    private void onError(string errorCode, AndroidJavaObject ex)
    {
        if (cbOnError != null)
        {
            // Hands over the exception's getMessage result rather than the Java object itself.
            cbOnError(errorCode, ex.Call<string>("getMessage"));
        }
    }
}
