// Stand-in for the Unity engine: Application, the running player's settings and flags.
// Settings (environment variables, read at start and again by PlayerLoop.Reset):
//   UNITY_PERSISTENT_DATA_PATH  folder for saved data (PlayerPrefs file); default <system temp>/unity-standin/persistent
//   UNITY_PLATFORM              a RuntimePlatform name; default Android (the game's main target: its Android branches
//                               use the Android stand-ins, the others lead to store/device code that does not run here)
//   UNITY_SYSTEM_LANGUAGE       a SystemLanguage name; default English
//   UNITY_BUNDLE_IDENTIFIER     the bundle identifier; default empty
// Tests and the host may also set platform, systemLanguage and internetReachability (default ReachableViaLocalAreaNetwork)
// directly. Quit() sets PlayerLoop.QuitRequested (the loop then sends OnApplicationQuit); OpenURL records the url in
// OpenedUrls.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public delegate void LogCallback(string condition, string stackTrace, LogType type);

        private static readonly object s_lock = new object();
        private static LogCallback s_logCallbacks;
        private static string s_persistentDataPath;

        static Application()
        {
            ResetState();
        }

        public static string persistentDataPath
        {
            get
            {
                if (!Directory.Exists(s_persistentDataPath))
                {
                    Directory.CreateDirectory(s_persistentDataPath);
                }
                return s_persistentDataPath;
            }
        }

        public static RuntimePlatform platform { get; set; }

        public static bool isEditor
        {
            get { return platform == RuntimePlatform.WindowsEditor || platform == RuntimePlatform.OSXEditor || platform == RuntimePlatform.LinuxEditor; }
        }

        public static SystemLanguage systemLanguage { get; set; }

        public static NetworkReachability internetReachability { get; set; }

        public static string bundleIdentifier { get; set; }

        public static int targetFrameRate { get; set; }

        public static string loadedLevelName
        {
            get { return SceneManagement.SceneManager.GetActiveScene().name; }
        }

        // Urls given to OpenURL, oldest first.
        public static List<string> OpenedUrls { get; private set; }

        public static void OpenURL(string url)
        {
            OpenedUrls.Add(url);
            Debug.Log("Application.OpenURL: " + url);
        }

        public static void Quit()
        {
            PlayerLoop.RequestQuit();
        }

        public static void RegisterLogCallbackThreaded(LogCallback handler)
        {
            lock (s_lock)
            {
                s_logCallbacks = handler;
            }
        }

        internal static void NotifyLog(string condition, string stackTrace, LogType type)
        {
            LogCallback callbacks;
            lock (s_lock)
            {
                callbacks = s_logCallbacks;
            }
            if (callbacks != null)
            {
                callbacks(condition, stackTrace, type);
            }
        }

        internal static void ResetState()
        {
            s_persistentDataPath = Setting("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "unity-standin", "persistent"));
            platform = ParseSetting("UNITY_PLATFORM", RuntimePlatform.Android);
            systemLanguage = ParseSetting("UNITY_SYSTEM_LANGUAGE", SystemLanguage.English);
            bundleIdentifier = Setting("UNITY_BUNDLE_IDENTIFIER", string.Empty);
            internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            targetFrameRate = -1;
            OpenedUrls = new List<string>();
            lock (s_lock)
            {
                s_logCallbacks = null;
            }
        }

        private static string Setting(string name, string fallback)
        {
            string value = Environment.GetEnvironmentVariable(name);
            return string.IsNullOrEmpty(value) ? fallback : value;
        }

        private static T ParseSetting<T>(string name, T fallback) where T : struct
        {
            T value;
            return Enum.TryParse(Setting(name, string.Empty), true, out value) ? value : fallback;
        }
    }
}
