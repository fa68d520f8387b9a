// Stand-in for the Unity engine (Debug, Application's log callback, ExternalCall and OpenURL, RuntimePlatform,
// LogType, MissingReferenceException): every log is a line on standard output and goes to the registered log callback.
using System;
using System.Linq;

namespace UnityEngine
{
    public enum LogType { Error = 0, Assert = 1, Warning = 2, Log = 3, Exception = 4 }

    public enum RuntimePlatform
    {
        OSXEditor = 0, OSXPlayer = 1, WindowsPlayer = 2, WindowsEditor = 7, IPhonePlayer = 8, Android = 11,
        LinuxPlayer = 13, LinuxEditor = 16
    }

    public class MissingReferenceException : Exception
    {
        public MissingReferenceException() { }
        public MissingReferenceException(string message) : base(message) { }
    }

    public static partial class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);
        internal static LogCallback logCallback;

        public static void RegisterLogCallback(LogCallback handler) { logCallback = handler; }

        public static void ExternalCall(string functionName, params object[] args)
        {
            // This only prints the call, while Unity calls the named JavaScript function in the
            // web page that hosts the player.
            Console.Out.WriteLine("ExternalCall " + functionName + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        /// <summary>
        /// This only prints the address, while Unity opens it in the system browser.
        /// </summary>
        public static void OpenURL(string url) { Console.Out.WriteLine("OpenURL " + url); }
    }

    public static class Debug
    {
        [ThreadStatic] static bool inCallback;

        public static void Log(object message) { Write(LogType.Log, Text(message), ""); }
        public static void LogWarning(object message) { Write(LogType.Warning, Text(message), ""); }
        public static void LogError(object message) { Write(LogType.Error, Text(message), new System.Diagnostics.StackTrace(1).ToString()); }
        public static void LogException(Exception exception)
        {
            Write(LogType.Exception, exception == null ? "Null" : exception.GetType().Name + ": " + exception.Message, exception?.StackTrace ?? "");
        }

        static string Text(object message) { return message == null ? "Null" : message.ToString(); }

        static void Write(LogType type, string message, string stackTrace)
        {
            string prefix = type == LogType.Log ? "" : type == LogType.Warning ? "Warning: " : type == LogType.Error ? "Error: " : "Exception: ";
            Console.Out.WriteLine(prefix + message);
            var cb = Application.logCallback;
            if (cb == null || inCallback) return;
            inCallback = true;
            try { cb(message, stackTrace, type); }
            finally { inCallback = false; }
        }
    }
}
