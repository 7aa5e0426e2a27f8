// Stand-in for the Unity engine: Application, Debug logging and SystemInfo, with host-settable platform facts (no engine runs here).
using System;
using System.IO;

namespace UnityEngine
{
    public enum RuntimePlatform
    {
        IPhonePlayer = 8,
        Android = 11,
    }

    /// <summary>The device languages the game maps, plus Unknown.</summary>
    public enum SystemLanguage
    {
        Arabic = 1,
        Chinese = 6,
        Dutch = 9,
        English = 10,
        French = 14,
        German = 15,
        Indonesian = 20,
        Italian = 21,
        Japanese = 22,
        Korean = 23,
        Norwegian = 26,
        Polish = 27,
        Portuguese = 28,
        Russian = 30,
        Spanish = 34,
        Swedish = 35,
        Thai = 36,
        Turkish = 37,
        ChineseSimplified = 40,
        ChineseTraditional = 41,
        Unknown = 42,
    }

    public enum LogType
    {
        Error,
        Assert,
        Warning,
        Log,
        Exception,
    }

    /// <summary>
    /// Facts about the running app. The stand-in plays a device build (Android, not the editor);
    /// the setters are host-side controls for example/ and tests.
    /// </summary>
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        /// <summary>Raised for every Debug.Log* call.</summary>
        public static event LogCallback logMessageReceived;

        public static bool isEditor { get; set; }

        public static RuntimePlatform platform { get; set; } = RuntimePlatform.Android;

        public static SystemLanguage systemLanguage { get; set; } = SystemLanguage.English;

        static string _persistentDataPath;

        /// <summary>
        /// A writable folder kept across runs: GAME_PERSISTENT_PATH when set, else
        /// ./persistent. Made when first read. Setting null goes back to the default.
        /// </summary>
        public static string persistentDataPath
        {
            get
            {
                if (_persistentDataPath == null)
                {
                    string fromEnv = Environment.GetEnvironmentVariable("GAME_PERSISTENT_PATH");
                    _persistentDataPath = string.IsNullOrEmpty(fromEnv)
                        ? Path.Combine(Directory.GetCurrentDirectory(), "persistent")
                        : fromEnv;
                }
                Directory.CreateDirectory(_persistentDataPath);
                return _persistentDataPath;
            }
            set { _persistentDataPath = value; }
        }

        /// <summary>Host-side: the last URL passed to OpenURL.</summary>
        public static string LastOpenedURL { get; set; }

        /// <summary>Host-side: true once Quit has been called.</summary>
        public static bool HasQuit { get; set; }

        public static void OpenURL(string url)
        {
            LastOpenedURL = url;
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            HasQuit = true;
            Debug.Log("Application.Quit");
        }

        internal static void RaiseLog(string condition, string stackTrace, LogType type)
        {
            LogCallback handlers = logMessageReceived;
            if (handlers != null)
                handlers(condition, stackTrace, type);
        }
    }

    /// <summary>
    /// Logging: every call raises Application.logMessageReceived.
    /// </summary>
    public static class Debug
    {
        public static void Log(object message) { Emit(LogType.Log, Text(message), Environment.StackTrace); }
        public static void LogWarning(object message) { Emit(LogType.Warning, Text(message), Environment.StackTrace); }
        public static void LogError(object message) { Emit(LogType.Error, Text(message), Environment.StackTrace); }

        public static void LogException(Exception exception)
        {
            Emit(LogType.Exception, exception.GetType().Name + ": " + exception.Message, exception.StackTrace ?? Environment.StackTrace);
        }

        static string Text(object message)
        {
            return message == null ? "Null" : message.ToString();
        }

        static void Emit(LogType type, string condition, string stackTrace)
        {
            Application.RaiseLog(condition, stackTrace, type);
        }
    }

    public static class SystemInfo
    {
        static string idPath;
        static string id;

        /// <summary>A stable id for this device, made once and kept in a file under persistentDataPath.</summary>
        public static string deviceUniqueIdentifier
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "device_id");
                if (id == null || idPath != file)
                {
                    idPath = file;
                    id = File.Exists(file) ? File.ReadAllText(file).Trim() : "";
                    if (id.Length == 0)
                    {
                        id = Guid.NewGuid().ToString("N");
                        File.WriteAllText(file, id);
                    }
                }
                return id;
            }
        }
    }
}
