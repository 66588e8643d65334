// Stand-in for UnityEngine's platform classes (Application, Screen, SystemInfo, Time, GUIUtility,
// the Android bridge) and the script attributes: the device is an Android phone; time is the
// engine's simulated time.
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
    public enum RuntimePlatform { IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static string version { get { return "1.0.0"; } }
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }
        public static int targetFrameRate { get; set; } = -1;

        /// <summary>
        /// A writable folder of the temp directory, one per PlayerPrefs file (so it goes with the
        /// saved games, and stays out of the working folder).
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Path.GetFullPath(PlayerPrefs.FilePath)));
                string dir = Path.Combine(Path.GetTempPath(), "schoolmaster-" + Convert.ToHexString(hash, 0, 6).ToLowerInvariant());
                Directory.CreateDirectory(dir);
                return dir;
            }
        }

        /// <summary>No browser here: the URL is logged.</summary>
        public static void OpenURL(string url) { Debug.Log("OpenURL " + url); }

        /// <summary>Stops the engine's loop.</summary>
        public static void Quit() { Engine.Quitting = true; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Screen
    {
        public static int width { get { return 1080; } }
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        static string _id;

        /// <summary>Stable per machine: a hash of the host and user names.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                if (_id == null)
                {
                    byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
                    _id = Convert.ToHexString(hash).ToLowerInvariant();
                }
                return _id;
            }
        }
    }

    public static class Time
    {
        public static float time { get { return (float)Engine.Now; } }
        public static float deltaTime { get { return Engine.FrameTime; } }
    }

    public static class GUIUtility
    {
        /// <summary>The clipboard.</summary>
        public static string systemCopyBuffer { get; set; } = string.Empty;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    /// <summary>No Java here: the Android bridge holds nothing and answers defaults.</summary>
    public class AndroidJavaObject
    {
        public AndroidJavaObject(string className) { }
        public T GetStatic<T>(string fieldName) { return default(T); }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }

    public class AndroidJavaProxy
    {
        public AndroidJavaProxy(string javaInterface) { }
    }
}
