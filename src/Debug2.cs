/*
 * Wraps Unity's Debug logging so that messages reach the console only when a static flag is on.
 * Every method except LogG checks isDebugBuild before passing the message on. LogG checks isDebugG
 * instead, so the two channels are switched independently. Both flags start false, so nothing is
 * logged until other code sets them.
 */
using System;
using UnityEngine;


public static class Debug2
{
    public static bool isDebugG = false;

    public static bool isDebugBuild = false;
    public static void Log(System.Object message)
    {
        if (isDebugBuild)
        {
            // Prefixes the time as hours-minutes-seconds-hundredths, for example "14-05-09-37 :
            // msg". The overload that takes a context adds no timestamp.
            Debug.Log(System.DateTime.Now.ToString("HH-mm-ss-ff") + " : " + message);
        }
    }
    public static void Log(System.Object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
        {
            Debug.Log(message, context);
        }
    }
    public static void LogError(System.Object message)
    {
        if (isDebugBuild)
        {
            Debug.LogError(message);
        }
    }
    public static void LogError(System.Object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
        {
            Debug.LogError(message, context);
        }
    }
    public static void LogWarning(System.Object message)
    {
        if (isDebugBuild)
        {
            // message must not be null here, because ToString is called on it before logging.
            Debug.LogWarning(message.ToString());
        }
    }
    public static void LogWarning(System.Object message, UnityEngine.Object context)
    {
        if (isDebugBuild)
        {
            Debug.LogWarning(message.ToString(), context);
        }
    }
    public static void WriteLine(System.Object message)
    {
        if (isDebugBuild)
            Debug.Log(message);
    }
    public static void Assert(bool b, System.Object message)
    {
        if (isDebugBuild && b)
            Debug.Log(message);
    }

    public static void LogG(string msg)
    {
        if (isDebugG)
        {
            UnityEngine.Debug.Log(msg);
        }
    }


}
