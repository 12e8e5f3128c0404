// Stand-in for the Plugin.Settings plug-in's settings interface (see CrossSettings.cs).
using System;

namespace Plugin.Settings.Abstractions
{
    /// <summary>
    /// Unlike the plug-in's interface, this one has no decimal, float or Guid overloads and no
    /// fileName argument.
    /// </summary>
    public interface ISettings
    {
        bool GetValueOrDefault(string key, bool defaultValue);
        int GetValueOrDefault(string key, int defaultValue);
        long GetValueOrDefault(string key, long defaultValue);
        double GetValueOrDefault(string key, double defaultValue);
        string GetValueOrDefault(string key, string defaultValue);
        DateTime GetValueOrDefault(string key, DateTime defaultValue);

        bool AddOrUpdateValue(string key, bool value);
        bool AddOrUpdateValue(string key, int value);
        bool AddOrUpdateValue(string key, long value);
        bool AddOrUpdateValue(string key, double value);
        bool AddOrUpdateValue(string key, string value);
        bool AddOrUpdateValue(string key, DateTime value);

        void Remove(string key);
    }
}
