// Stand-in for the Unity engine: PlayerPrefs, a key/value store kept in the file
// <Application.persistentDataPath>/PlayerPrefs.json, so saved data survives a restart of the process.
// The file is read on first use (and again by PlayerLoop.Reset) and written on every change and on Save().
// Each key keeps its kind (string, int): a getter of another kind returns the default, as in Unity.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    public static class PlayerPrefs
    {
        private static readonly object s_lock = new object();
        private static Dictionary<string, string[]> s_values;
        private static string s_file;

        private static Dictionary<string, string[]> Values
        {
            get
            {
                if (s_values == null)
                {
                    s_file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                    s_values = File.Exists(s_file)
                        ? JsonConvert.DeserializeObject<Dictionary<string, string[]>>(File.ReadAllText(s_file)) ?? new Dictionary<string, string[]>()
                        : new Dictionary<string, string[]>();
                }
                return s_values;
            }
        }

        internal static void Reload()
        {
            lock (s_lock)
            {
                s_values = null;
            }
        }

        private static void Set(string key, string kind, string value)
        {
            lock (s_lock)
            {
                Values[key] = new[] { kind, value };
                Write();
            }
        }

        private static string Get(string key, string kind)
        {
            lock (s_lock)
            {
                string[] entry;
                return Values.TryGetValue(key, out entry) && entry.Length == 2 && entry[0] == kind ? entry[1] : null;
            }
        }

        private static void Write()
        {
            string tmp = s_file + ".tmp";
            File.WriteAllText(tmp, JsonConvert.SerializeObject(s_values, Formatting.Indented));
            File.Copy(tmp, s_file, true);
            File.Delete(tmp);
        }

        public static void SetString(string key, string value)
        {
            Set(key, "string", value ?? string.Empty);
        }

        public static string GetString(string key)
        {
            return GetString(key, string.Empty);
        }

        public static string GetString(string key, string defaultValue)
        {
            return Get(key, "string") ?? defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Set(key, "int", value.ToString(CultureInfo.InvariantCulture));
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            string value = Get(key, "int");
            return value != null ? int.Parse(value, CultureInfo.InvariantCulture) : defaultValue;
        }

        public static bool HasKey(string key)
        {
            lock (s_lock)
            {
                return Values.ContainsKey(key);
            }
        }

        public static void DeleteKey(string key)
        {
            lock (s_lock)
            {
                if (Values.Remove(key))
                {
                    Write();
                }
            }
        }

        public static void DeleteAll()
        {
            lock (s_lock)
            {
                Values.Clear();
                Write();
            }
        }

        public static void Save()
        {
            lock (s_lock)
            {
                Dictionary<string, string[]> unused = Values;
                Write();
            }
        }
    }
}
