// Stand-in for Plugin.DeviceInfo, the phone's description of itself: this machine's own id, name and
// OS version. Platform is Android unless the host sets iOS.
using System;
using System.IO;
using Plugin.DeviceInfo.Abstractions;

namespace Plugin.DeviceInfo.Abstractions
{
    public enum Platform
    {
        Android,
        iOS
    }

    public interface IDeviceInfo
    {
        Platform Platform { get; }
        string Id { get; }
        string Model { get; }
        string Version { get; }
    }
}

namespace Plugin.DeviceInfo
{
    public static class CrossDeviceInfo
    {
        public static MachineDeviceInfo Current { get; } = new MachineDeviceInfo();
    }

    public class MachineDeviceInfo : IDeviceInfo
    {
        public Platform Platform { get; set; } = Platform.Android;

        public string Id => File.Exists("/etc/machine-id") ? File.ReadAllText("/etc/machine-id").Trim() : Environment.MachineName;

        public string Model => Environment.MachineName;

        public string Version => Environment.OSVersion.VersionString;
    }
}
