// Stand-in for Plugin.DeviceInfo (the device-description plug-in): the members the UI (001) reads. The device
// is this machine playing an Android phone.
using System;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android
    }

    public enum Idiom
    {
        Phone,
        Tablet
    }

    public interface IDeviceInfo
    {
        Platform Platform { get; }

        Idiom Idiom { get; }

        string Version { get; }

        string Model { get; }

        string Id { get; }
    }
}

namespace Plugin.DeviceInfo
{
    using Plugin.DeviceInfo.Abstractions;

    public static class CrossDeviceInfo
    {
        public static IDeviceInfo Current { get; } = new MachineDeviceInfo();

        private sealed class MachineDeviceInfo : IDeviceInfo
        {
            /// <summary>
            /// This stub always reports Android and Phone, unlike Plugin.DeviceInfo, which reports
            /// the running device's real platform and idiom.
            /// </summary>
            public Platform Platform => Platform.Android;

            public Idiom Idiom => Idiom.Phone;

            public string Version => Environment.OSVersion.VersionString;

            public string Model => "stand-in device";

            public string Id => Environment.MachineName;
        }
    }
}
