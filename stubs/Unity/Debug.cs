// Stand-in for UnityEngine.Debug: Log lines go to stdout, errors and exceptions to stderr, as the
// console of the Unity player would show them.
using System;

namespace UnityEngine
{
    public enum LogType { Error, Assert, Warning, Log, Exception }

    public interface ILogger
    {
        bool logEnabled { get; set; }
        void Log(string tag, object message);
    }

    public class Logger : ILogger
    {
        public bool logEnabled { get; set; }

        public void Log(string tag, object message)
        {
            if (logEnabled) { Console.Out.WriteLine(tag + ": " + message); }
        }
    }

    public static class Debug
    {
        static readonly Logger _logger = new Logger { logEnabled = true };
        public static ILogger unityLogger { get { return _logger; } }

        public static void Log(object message)
        {
            if (_logger.logEnabled) { Console.Out.WriteLine(message); }
        }


        public static void LogWarning(object message)
        {
            if (_logger.logEnabled) { Console.Out.WriteLine(message); }
        }

        public static void LogError(object message)
        {
            if (_logger.logEnabled) { Console.Error.WriteLine(message); }
        }


        public static void LogException(Exception e)
        {
            Console.Error.WriteLine(e.ToString());
        }
    }
}
