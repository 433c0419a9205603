// Stand-in for the Unity engine: Debug, the log.
// Each message is printed to stdout as "[Log] ...", "[Warning] ...", "[Error] ..." or "[Exception] ...", kept in
// Debug.Messages (cleared by PlayerLoop.Reset) and handed to Debug.MessageLogged and to the callbacks registered
// with Application.RegisterLogCallback(Threaded).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Debug
    {
        public struct Entry
        {
            public LogType type;
            public string message;
            public string stackTrace;

            public override string ToString()
            {
                return "[" + type + "] " + message;
            }
        }

        private static readonly object s_lock = new object();
        private static List<Entry> s_messages = new List<Entry>();

        // Raised for every message, on the thread that logged it.
        public static event Action<Entry> MessageLogged;

        // A snapshot of the messages logged since the last PlayerLoop.Reset.
        public static List<Entry> Messages
        {
            get
            {
                lock (s_lock)
                {
                    return new List<Entry>(s_messages);
                }
            }
        }

        internal static void ResetLog()
        {
            lock (s_lock)
            {
                s_messages = new List<Entry>();
            }
        }

        public static void Log(object message)
        {
            Write(LogType.Log, message, null);
        }

        public static void LogWarning(object message)
        {
            Write(LogType.Warning, message, null);
        }

        public static void LogError(object message)
        {
            Write(LogType.Error, message, null);
        }

        public static void LogException(Exception exception)
        {
            LogException(exception, null);
        }

        public static void LogException(Exception exception, Object context)
        {
            Write(LogType.Exception, exception.GetType().FullName + ": " + exception.Message, exception.StackTrace);
        }

        private static void Write(LogType type, object message, string stackTrace)
        {
            var entry = new Entry { type = type, message = message != null ? message.ToString() : "Null", stackTrace = stackTrace ?? string.Empty };
            string label = type == LogType.Log ? "Log" : type == LogType.Warning ? "Warning" : type == LogType.Exception ? "Exception" : "Error";
            lock (s_lock)
            {
                s_messages.Add(entry);
                Console.Out.WriteLine("[" + label + "] " + entry.message + (type == LogType.Exception ? Environment.NewLine + entry.stackTrace : string.Empty));
            }
            Action<Entry> handler = MessageLogged;
            if (handler != null)
            {
                handler(entry);
            }
            Application.NotifyLog(entry.message, entry.stackTrace, type);
        }
    }
}
