// Stand-in for Xamarin.Essentials on the device: the members 001-003 call. The served package (1.8.1) is portable only;
// off a device each of these throws NotImplementedInReferenceAssemblyException, so this assembly replaces it. The
// device is a phone whose user allows what is asked: permissions are granted, the file picker hands over the file the
// host names in FilePicker.HostFile, links are printed as the phone would open them, the network is this machine's.
using System;
using System.IO;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace Xamarin.Essentials
{
    public enum PermissionStatus
    {
        Unknown,
        Granted
    }

    public static class Permissions
    {
        public abstract class BasePermission
        {
        }

        public class CalendarRead : BasePermission
        {
        }

        public class CalendarWrite : BasePermission
        {
        }

        public class Camera : BasePermission
        {
        }

        public class LocationWhenInUse : BasePermission
        {
        }

        public class StorageWrite : BasePermission
        {
        }

        public static Task<PermissionStatus> CheckStatusAsync<TPermission>() where TPermission : BasePermission, new() =>
            Task.FromResult(PermissionStatus.Granted);

        public static Task<PermissionStatus> RequestAsync<TPermission>() where TPermission : BasePermission, new()
        {
            Console.WriteLine("[device] permission " + typeof(TPermission).Name + " granted");
            return Task.FromResult(PermissionStatus.Granted);
        }
    }

    public class FileResult
    {
        public FileResult(string fullPath)
        {
            FullPath = fullPath;
        }

        public string FullPath { get; }

        public Task<Stream> OpenReadAsync() => Task.FromResult<Stream>(File.OpenRead(FullPath));
    }

    public static class FilePicker
    {
        /// <summary>The file the user picks (full path), set by the host; null: the user cancels the picker.</summary>
        public static string HostFile { get; set; }

        public static Task<FileResult> PickAsync()
        {
            Console.WriteLine("[device] file picker: " + (HostFile ?? "cancelled"));
            return Task.FromResult(HostFile == null ? null : new FileResult(Path.GetFullPath(HostFile)));
        }
    }

    public static class Launcher
    {
        public static Task OpenAsync(string uri) => OpenAsync(new Uri(uri));

        public static Task OpenAsync(Uri uri)
        {
            Console.WriteLine("[device] open " + uri);
            return Task.CompletedTask;
        }
    }

    public enum NetworkAccess
    {
        None,
        Internet
    }

    public static class Connectivity
    {
        public static NetworkAccess NetworkAccess => NetworkInterface.GetIsNetworkAvailable() ? NetworkAccess.Internet : NetworkAccess.None;
    }

    public static class DeviceInfo
    {
        public static Version Version => Environment.OSVersion.Version;
    }
}
