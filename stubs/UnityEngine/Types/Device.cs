// Stands in for the Unity engine's device queries (UnityEngine.Screen, ScreenCapture, SystemInfo, Caching).
// Screen: a portrait 640x960 screen by default (the game's native resolution), changed with Screen.SetResolution;
// orientation and sleepTimeout keep what code sets. ScreenCapture.CaptureScreenshot writes a PNG of the screen's
// size; nothing is drawn, so its pixels are blank. SystemInfo describes this machine; deviceUniqueIdentifier is a
// random id made on first use and kept in "device_id" under Application.persistentDataPath, so it stays the same
// across runs. Caching: the cache is always ready; a bundle URL counts as cached (for any version) once
// WWW.LoadFromCacheOrDownload fetched it without error in this process, and CleanCache forgets them all.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;

namespace UnityEngine
{
    public static class Screen
    {
        public static int width { get; private set; } = 640;
        public static int height { get; private set; } = 960;
        public static ScreenOrientation orientation { get; set; } = ScreenOrientation.Portrait;
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;

        public static void SetResolution(int newWidth, int newHeight, bool fullscreen)
        {
            width = newWidth;
            height = newHeight;
        }
    }

    public static class ScreenCapture
    {
        public static void CaptureScreenshot(string filename)
        {
            File.WriteAllBytes(filename, new Texture2D(Screen.width, Screen.height).EncodeToPNG());
        }
    }

    public static class SystemInfo
    {
        private static string s_deviceId;

        public static string deviceModel
        {
            get { return "Desktop " + RuntimeInformation.OSArchitecture; }
        }

        public static string deviceName
        {
            get { return Environment.MachineName; }
        }

        public static string operatingSystem
        {
            get { return RuntimeInformation.OSDescription; }
        }

        public static string deviceUniqueIdentifier
        {
            get
            {
                if (s_deviceId == null)
                {
                    string path = Path.Combine(Application.persistentDataPath, "device_id");
                    if (File.Exists(path))
                    {
                        s_deviceId = File.ReadAllText(path).Trim();
                    }
                    if (string.IsNullOrEmpty(s_deviceId))
                    {
                        s_deviceId = Guid.NewGuid().ToString("N");
                        Directory.CreateDirectory(Application.persistentDataPath);
                        File.WriteAllText(path, s_deviceId);
                    }
                }
                return s_deviceId;
            }
        }
    }

    public static class Caching
    {
        private static readonly HashSet<string> s_cached = new HashSet<string>();

        public static bool ready
        {
            get { return true; }
        }

        public static bool IsVersionCached(string url, int version)
        {
            lock (s_cached)
            {
                return s_cached.Contains(url);
            }
        }

        public static bool CleanCache()
        {
            lock (s_cached)
            {
                s_cached.Clear();
            }
            return true;
        }

        internal static void MarkCached(string url)
        {
            lock (s_cached)
            {
                s_cached.Add(url);
            }
        }
    }
}
