/*
 * Wraps Debug.Log behind the C.IsShowMyDebugLog flag and appends every written message to a static
 * history string that getDebugHistoryString returns. It also offers three placeholder formats and
 * a stopwatch based on Time.time. All state is static and shared by every caller. Placeholder
 * substitution runs even when logging is off; only the output and the history append depend on the
 * flag.
 */
using System;
using UnityEngine;

public class MyDebug
{
    private static string _debugHistory = string.Empty;
	// Timer 표시 값
	private static float checkTimer = 0f;
	/// <summary>
	/// Holds the time of the last TimerStart or TimerCheck, so each check reports the time since
	/// the previous step, while checkTimer keeps the start time.
	/// </summary>
	private static float checkUnitTimer = 0f;
	private static string timerName = string.Empty;

    public static string getDebugHistoryString()
    {
        return _debugHistory;
    }
    public static void clearDebugHistoryString()
    {
        _debugHistory = string.Empty;
    }

    public static void LogFotmatOld(string format, params object[] args)
    {
        // Replaces @0, @1 and so on in order, for example "a @0 b @1" with (5, "x") becomes "a 5 b
        // x". Because @1 also matches the start of @10, LogFotmatOverTen uses two-digit tokens
        // such as @00 and @01.
        for (int i = 0; i < args.Length; i++)
        {
            format = format.Replace("@" + i, args[i].ToString());
        }

        if (C.IsShowMyDebugLog)
        {
            Debug.Log(format);
            addDebugHistory(format + "\n");
        }
    }

    public static void LogFotmatOverTen(string format, params object[] args)
    {
        for (int i = 0; i < args.Length; i++)
        {
            format = format.Replace("@" + i.ToString("00"), args[i].ToString());
        }

        if (C.IsShowMyDebugLog)
        {
            Debug.Log(format);
            addDebugHistory(format + "\n");
        }
    }

	public static void Log(object message)
	{
        if (C.IsShowMyDebugLog)
        {
            Debug.Log(message);
            addDebugHistory(message + "\n");
        } 
	}

	public static void LogFotmat(string format, params object[] args)
	{
        // Each "@@" takes the next argument in order, for example "x=@@, y=@@" with (1, 2) gives
        // "x=1, y=2". The search restarts from the start of the rebuilt string each time, so an
        // argument that contains "@@" is replaced too.
        int position = format.IndexOf("@@");
        
        int i = 0;
        while (position >= 0)
        {
            string first_str = format.Substring(0, position);
            string second_str = format.Substring(position + 2, format.Length - (position + 2));
            format = first_str + args[i] + second_str;
            i++;

            position = format.IndexOf("@@");
        }

        if (C.IsShowMyDebugLog)
        {
            Debug.Log(format);
            addDebugHistory(format + "\n");
        }
	}
	
	public static void TimerStart(string message)
	{
        if (C.IsShowMyDebugLog)
        {
            timerName = message;
            Debug.Log("Timer start : " + timerName);
            checkTimer = Time.time;
            checkUnitTimer = checkTimer;
        }
	}

	public static void TimerCheck(string message)
	{
        if (C.IsShowMyDebugLog)
        {
            Debug.Log("Timer check (" + (Time.time - checkUnitTimer) + ") : " + message);
            checkUnitTimer = Time.time;
        }
	}

	public static void TimerEnd()
	{
        if (C.IsShowMyDebugLog)
        {
            Debug.Log("Timer end (" + (Time.time - checkTimer) + ") : " + timerName);
        }
	}

	/// <summary>
	/// Unlike the other timer methods, this ignores the logging flag and returns seconds since the
	/// last start or check even when logging is off.
	/// </summary>
	public static float TimerCheckTime() {
		return Time.time - checkUnitTimer;
	}

    private static void addDebugHistory(string str)
    {
        _debugHistory += str;
        // Once the history passes 9,000,000 characters, its oldest 1,000,000 are dropped, which
        // keeps it to about 8,000,000 after each trim.
        if (_debugHistory.Length > 9000000)
        {
            _debugHistory = _debugHistory.Substring(1000000);
        }
    }
}
