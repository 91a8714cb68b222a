// Stand-in for part of the Unity engine, written for this project: the log.
using System;

namespace UnityEngine
{
    /// <summary>Log goes to stdout, warnings and errors to stderr, or all of it to Host.Log when a host taps it.</summary>
    public static class Debug
    {
        public static void Log(object message) { Write(message?.ToString() ?? "Null", false); }
        public static void LogWarning(object message) { Write("Warning: " + message, true); }
        public static void LogError(object message) { Write("Error: " + message, true); }
        public static void LogException(Exception exception) { Write("Exception: " + exception, true); }

        static void Write(string text, bool error)
        {
            if (Host.Log != null) Host.Log(text);
            else if (error) Console.Error.WriteLine(text);
            else Console.WriteLine(text);
        }
    }
}
