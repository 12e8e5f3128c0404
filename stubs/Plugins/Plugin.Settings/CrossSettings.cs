// Stand-in for the Plugin.Settings plug-in (Xam.Plugins.Settings): keeps the app's settings as
// text in settings.json in the app's data folder (see AppDataFolder).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text.Json;
using Plugin.Settings.Abstractions;

namespace Plugin.Settings
{
    public static class CrossSettings
    {
        private static readonly Lazy<ISettings> _current =
            new Lazy<ISettings>(() => new FileSettings(Path.Combine(AppDataFolder.Path, "settings.json")));

        public static ISettings Current => _current.Value;
    }

    /// <summary>
    /// The app's data folder on this machine: NORBEVIO_DATA when set, else ~/.norbevio.
    /// </summary>
    public static class AppDataFolder
    {
        public const string EnvironmentVariable = "NORBEVIO_DATA";

        public static string Path
        {
            get
            {
                var path = Environment.GetEnvironmentVariable(EnvironmentVariable);
                if (string.IsNullOrEmpty(path))
                {
                    path = System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".norbevio");
                }
                // The folder is created on each read of Path, so settings.json can be written
                // under it without a separate setup step.
                Directory.CreateDirectory(path);
                return path;
            }
        }
    }

    public class FileSettings : ISettings
    {
        private readonly string _filePath;
        private readonly object _lock = new object();
        private Dictionary<string, string> _values;

        public FileSettings(string filePath)
        {
            _filePath = filePath;
        }

        public bool GetValueOrDefault(string key, bool defaultValue) => Get(key, defaultValue, v => bool.Parse(v));
        public int GetValueOrDefault(string key, int defaultValue) => Get(key, defaultValue, v => int.Parse(v, CultureInfo.InvariantCulture));
        public long GetValueOrDefault(string key, long defaultValue) => Get(key, defaultValue, v => long.Parse(v, CultureInfo.InvariantCulture));
        public double GetValueOrDefault(string key, double defaultValue) => Get(key, defaultValue, v => double.Parse(v, CultureInfo.InvariantCulture));
        public string GetValueOrDefault(string key, string defaultValue) => Get(key, defaultValue, v => v);
        public DateTime GetValueOrDefault(string key, DateTime defaultValue) =>
            Get(key, defaultValue, v => DateTime.FromBinary(long.Parse(v, CultureInfo.InvariantCulture)));

        public bool AddOrUpdateValue(string key, bool value) => Set(key, value.ToString());
        public bool AddOrUpdateValue(string key, int value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, long value) => Set(key, value.ToString(CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, double value) => Set(key, value.ToString("R", CultureInfo.InvariantCulture));
        public bool AddOrUpdateValue(string key, string value) => Set(key, value);
        public bool AddOrUpdateValue(string key, DateTime value) => Set(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));

        public void Remove(string key)
        {
            lock (_lock)
            {
                if (Values.Remove(key))
                {
                    Save();
                }
            }
        }

        private T Get<T>(string key, T defaultValue, Func<string, T> parse)
        {
            lock (_lock)
            {
                if (key == null || !Values.TryGetValue(key, out var text) || text == null)
                {
                    return defaultValue;
                }
                try
                {
                    return parse(text);
                }
                catch (FormatException)
                {
                    return defaultValue;
                }
                catch (OverflowException)
                {
                    return defaultValue;
                }
            }
        }

        private bool Set(string key, string value)
        {
            lock (_lock)
            {
                if (Values.TryGetValue(key, out var old) && old == value)
                {
                    return false;
                }
                Values[key] = value;
                Save();
                return true;
            }
        }

        private Dictionary<string, string> Values
        {
            get
            {
                // The file is read once, on first access, and then cached. Later edits to
                // settings.json by another process are not seen, and the next Save overwrites
                // them.
                if (_values == null)
                {
                    _values = File.Exists(_filePath)
                        ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(_filePath)) ?? new Dictionary<string, string>()
                        : new Dictionary<string, string>();
                }
                return _values;
            }
        }

        private void Save()
        {
            var tempPath = _filePath + ".tmp";
            File.WriteAllText(tempPath, JsonSerializer.Serialize(_values, new JsonSerializerOptions { WriteIndented = true }));
            // The text is written to a .tmp file first and then moved over settings.json, so a
            // failed write leaves the previous file in place.
            File.Move(tempPath, _filePath, true);
        }
    }
}
