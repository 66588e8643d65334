// Stand-in for UnityEngine.Debug: Log lines go to stdout, errors and exceptions to stderr, as the
// console of the Unity player would show them.
using System;

namespace UnityEngine
{
    public interface ILogger
    {
        void Log(string tag, object message);
    }

    public static class Debug
    {
        sealed class Logger : ILogger
        {
            public void Log(string tag, object message) { Console.Out.WriteLine(tag + ": " + message); }
        }

        public static ILogger unityLogger { get; } = new Logger();

        public static void Log(object message) { Console.Out.WriteLine(message); }
        public static void LogWarning(object message) { Console.Out.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine(message); }

        /// <summary>The exception with its stack trace.</summary>
        public static void LogException(Exception e) { Console.Error.WriteLine(e.ToString()); }
    }
}
