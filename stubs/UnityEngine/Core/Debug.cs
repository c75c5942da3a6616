// Stand-in for UnityEngine.Debug (Unity engine): log lines go to a sink (standard output by default).
using System;

namespace UnityEngine
{
    public static class Debug
    {
        public static Action<string> Sink = Console.WriteLine;

        public static void Log(object message) { Sink(message == null ? "Null" : message.ToString()); }
        public static void LogError(object message) { Sink("Error: " + message); }
        public static void LogException(Exception e) { Sink("Exception: " + e); }
    }
}
