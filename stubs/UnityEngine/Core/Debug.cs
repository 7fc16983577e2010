// Stand-in for the Unity engine (Debug logging): not the engine. Messages go to Console.Out with a prefix
// ("[Log] ", "[Warning] ", "[Error] ", "[Exception] ") and to the 'logged' event (kind, message).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static event Action<string, string> logged;
        public static bool printToConsole = true;

        public static void Log(object message) { Write("Log", message); }
        public static void LogWarning(object message) { Write("Warning", message); }
        public static void LogError(object message) { Write("Error", message); }
        public static void LogException(Exception exception) { Write("Exception", exception); }

        internal static void ClearHandlers() { logged = null; }

        static void Write(string kind, object message)
        {
            string text = message == null ? "Null" : message.ToString();
            if (printToConsole) Console.Out.WriteLine("[" + kind + "] " + text);
            logged?.Invoke(kind, text);
        }
    }
}
