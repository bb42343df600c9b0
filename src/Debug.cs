/*
 * Wraps Unity's logger in a static class named Debug in the global namespace, so plain Debug.Log
 * calls in global-namespace code reach it rather than UnityEngine.Debug. Each method forwards to
 * the matching Unity method only when its flag is set. isDebugBuild gates every method except
 * LogG, which is gated by isDebugG alone. Both flags start false, so nothing is printed until one
 * of them is set.
 */
using UnityEngine;

public static class Debug{
        public static bool isDebugG = false;
        public static bool isDebugBuild = false;

        public static void Log(object message)
        {
                if (isDebugBuild)
                {
                        // Prefixes a wall-clock stamp in HH-mm-ss-ff form, for example
                        // "14-05-09-37 : message". The context overload below adds no stamp.
                        UnityEngine.Debug.Log(System.DateTime.Now.ToString("HH-mm-ss-ff") + " : " + message);
                }
        }
        public static void Log(object message, Object context)
        {
                if (isDebugBuild)
                {
                        UnityEngine.Debug.Log(message, context);
                }
        }

        public static void LogError(object message)
        {
                if (isDebugBuild)
                {
                        UnityEngine.Debug.LogError(message);
                }
        }

        public static void LogError(object message, Object context)
        {
                if (isDebugBuild)
                {
                        UnityEngine.Debug.LogError(message, context);
                }
        }

        public static void LogWarning(object message)
        {
                if (isDebugBuild)
                {
                        // ToString is called on message directly, so message must not be null
                        // here.
                        UnityEngine.Debug.LogWarning(message.ToString());
                }
        }

        public static void LogWarning(object message, Object context)
        {
                if (isDebugBuild)
                {
                        UnityEngine.Debug.LogWarning(message.ToString(), context);
                }
        }

        public static void WriteLine(object message)
        {
                if (isDebugBuild)
                {
                        UnityEngine.Debug.Log(message);
                }
        }

        public static void Assert(bool b, object message)
        {
                if (isDebugBuild && b)
                {
                        UnityEngine.Debug.Log(message);
                }
        }

        public static void LogG(string msg)
        {
                if (isDebugG)
                {
                        UnityEngine.Debug.Log(msg);
                }
        }
        
}
