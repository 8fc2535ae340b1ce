/*
 * Writes messages to the Unity console after passing each one through a replaceable LogModifier
 * function, which by default returns its input unchanged. The public methods are conditional, so
 * calls to them are removed from builds that define neither DEBUG_BUILD nor UNITY_EDITOR, and
 * their arguments are not evaluated there.
 */
using System;
using System.Diagnostics;
using UnityEngine;
using Debug = UnityEngine.Debug;

public static class Logger
{
    public static Func<System.Object, System.Object> LogModifier;

    static Logger()
    {
        ResetModifier();
    }

    /// <summary>
    /// Restores the pass-through modifier after a custom one has been assigned.
    /// </summary>
    public static void ResetModifier()
    {
        LogModifier = (data) => { return data; };
    }

    [Conditional("DEBUG_BUILD")]
    [Conditional("UNITY_EDITOR")]
    public static void Log(System.Object data)
    {
        LogInternal(data);
    }

    [Conditional("DEBUG_BUILD")]
    [Conditional("UNITY_EDITOR")]
    public static void LogError(System.Object data)
    {
        LogErrorInternal(data);
    }

    [Conditional("DEBUG_BUILD")]
    [Conditional("UNITY_EDITOR")]
    public static void LogWarning(System.Object data)
    {
        LogWarningInternal(data);
    }

    private static void LogInternal(System.Object data)
    {
    	Debug.Log(LogModifier(data));
    }

    private static void LogErrorInternal(System.Object data)
    {
        Debug.LogError(LogModifier(data));
    }

    private static void LogWarningInternal(System.Object data)
    {
        Debug.LogWarning(LogModifier(data));
    }
}
