// Stands in for Xamarin.Essentials.Preferences: values kept in a JSON file under the user's app data folder.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;

namespace Xamarin.Essentials
{
    /// <summary>
    /// Every value is stored as a string in one JSON file that each Get reloads and each Set
    /// rewrites whole, through a .tmp file and File.Replace, while Xamarin.Essentials keeps them in
    /// the platform's own store (SharedPreferences on Android).
    /// </summary>
    public static class Preferences
    {
        static readonly object gate = new object();

        /// <summary>
        /// LocalApplicationData/RadioTvModel/preferences.json ($XDG_DATA_HOME on Linux), read on every call.
        /// </summary>
        public static string FilePath => Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create),
            "RadioTvModel", "preferences.json");

        public static string Get(string key, string defaultValue) => Read(key) ?? defaultValue;

        public static int Get(string key, int defaultValue) =>
            int.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : defaultValue;

        public static bool Get(string key, bool defaultValue) => bool.TryParse(Read(key), out var v) ? v : defaultValue;

        public static DateTime Get(string key, DateTime defaultValue) =>
            long.TryParse(Read(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? DateTime.FromBinary(v) : defaultValue;

        public static void Set(string key, string value) => Write(key, value);

        public static void Set(string key, int value) => Write(key, value.ToString(CultureInfo.InvariantCulture));

        public static void Set(string key, bool value) => Write(key, value.ToString());

        public static void Set(string key, DateTime value) => Write(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));

        public static void Clear()
        {
            lock (gate)
            {
                Save(new Dictionary<string, string>());
            }
        }

        static string Read(string key)
        {
            lock (gate)
            {
                return Load().TryGetValue(key, out var v) ? v : null;
            }
        }

        static void Write(string key, string value)
        {
            lock (gate)
            {
                var all = Load();
                if (value == null)
                    all.Remove(key);
                else
                    all[key] = value;
                Save(all);
            }
        }

        static Dictionary<string, string> Load()
        {
            var path = FilePath;
            if (!File.Exists(path))
                return new Dictionary<string, string>();
            return JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>();
        }

        static void Save(Dictionary<string, string> all)
        {
            var path = FilePath;
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            var temp = path + ".tmp";
            File.WriteAllText(temp, JsonConvert.SerializeObject(all, Formatting.Indented));
            if (File.Exists(path))
                File.Replace(temp, path, null);
            else
                File.Move(temp, path);
        }
    }
}
