// Stands in for Xam.Plugins.Settings: CrossSettings.Current keeps values by key, with the
// overloads Helpers/Settings.cs calls (string, int, bool, DateTime). As a phone keeps its settings
// between starts, they are kept in settings.json in the folder named by JALVORIA_SETTINGS_DIR
// (default: jalvoria-settings under the system temp folder), read at first use and written on
// each change. Values are stored as invariant text, DateTime in round-trip form.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Unlike the library's ISettings, these members take no fileName argument, and there is no
    /// Clear or Contains.
    /// </summary>
    public interface ISettings
    {
        string GetValueOrDefault(string key, string defaultValue);

        int GetValueOrDefault(string key, int defaultValue);

        bool GetValueOrDefault(string key, bool defaultValue);

        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, string value);

        bool AddOrUpdateValue(string key, int value);

        bool AddOrUpdateValue(string key, bool value);

        bool AddOrUpdateValue(string key, DateTime value);

        void Remove(string key);
    }
}

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> _current = new Lazy<ISettings>(() => new FileSettings(SettingsFilePath()));

        public static ISettings Current => _current.Value;

        /// <summary>
        /// For the launcher's `sleep MINUTES`: the times the app noted from <paramref name="since"/> on
        /// (on going to the background) are moved that much back, as if the phone had stayed away so long.
        /// </summary>
        public static void StayedAway(DateTime since, TimeSpan time) => ((FileSettings)Current).MoveBack(since, time);

        private static string SettingsFilePath()
        {
            var folder = Environment.GetEnvironmentVariable("JALVORIA_SETTINGS_DIR");
            if (string.IsNullOrEmpty(folder))
            {
                folder = Path.Combine(Path.GetTempPath(), "jalvoria-settings");
            }

            return Path.Combine(folder, "settings.json");
        }
    }

    internal sealed class FileSettings : ISettings
    {
        private readonly object _lock = new object();
        private readonly string _path;
        private readonly Dictionary<string, string> _values;

        public FileSettings(string path)
        {
            _path = path;
            _values = File.Exists(path)
                ? JsonConvert.DeserializeObject<Dictionary<string, string>>(File.ReadAllText(path)) ?? new Dictionary<string, string>()
                : new Dictionary<string, string>();
        }

        #region Reading

        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, text => text);

        public int GetValueOrDefault(string key, int defaultValue) =>
            Get(key, defaultValue, text => int.Parse(text, CultureInfo.InvariantCulture));

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, bool.Parse);

        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            Get(key, defaultValue, text => DateTime.Parse(text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind));

        private T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (_lock)
            {
                return _values.TryGetValue(key, out var text) ? (text == null ? default : parse(text)) : defaultValue;
            }
        }

        #endregion

        #region Writing

        public bool AddOrUpdateValue(string key, string value) => Set(key, value);

        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));

        public bool AddOrUpdateValue(string key, bool value) => Set(key, value ? "true" : "false");

        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToString("o", CultureInfo.InvariantCulture));

        public void Remove(string key)
        {
            lock (_lock)
            {
                if (_values.Remove(key))
                {
                    Save();
                }
            }
        }

        /// <summary>
        /// StayedAway and this method have no counterpart in Xam.Plugins.Settings. Each stored
        /// value that parses as an exact round-trip time and, converted to UTC, lies between since
        /// and now is moved back by time. Other values are left as they are, and the file is
        /// written even when nothing moved. Example: since 10:00Z, now 10:30Z, time 20 minutes: a
        /// value noted at 10:15Z becomes 09:55Z, while one noted at 09:50Z is kept.
        /// </summary>
        internal void MoveBack(DateTime since, TimeSpan time)
        {
            lock (_lock)
            {
                foreach (var key in new List<string>(_values.Keys))
                {
                    if (DateTime.TryParseExact(_values[key], "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var noted)
                        && noted.ToUniversalTime() >= since && noted.ToUniversalTime() <= DateTime.UtcNow)
                    {
                        _values[key] = (noted - time).ToString("o", CultureInfo.InvariantCulture);
                    }
                }
                Save();
            }
        }

        private bool Set(string key, string text)
        {
            lock (_lock)
            {
                if (_values.TryGetValue(key, out var stored) && stored == text)
                {
                    return false;
                }

                _values[key] = text;
                Save();
                return true;
            }
        }

        private void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(_path));
            File.WriteAllText(_path, JsonConvert.SerializeObject(_values, Formatting.Indented));
        }

        #endregion
    }
}
