// Stand-in for Mono.Android's Java.* and Android.Runtime types that 005 uses: Java.IO.File over System.IO.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Java.Lang
{
    public class Object : IDisposable, Android.Runtime.IJavaObject
    {
        public Object() { }
        public Object(IntPtr handle, Android.Runtime.JniHandleOwnership transfer) { }
        /// <summary>
        /// Always IntPtr.Zero because no Java peer exists in this stub, whereas in Mono.Android a
        /// live object's Handle is its non-zero JNI reference.
        /// </summary>
        public IntPtr Handle => IntPtr.Zero;
        public void Dispose() { Dispose(true); }
        protected virtual void Dispose(bool disposing) { }
    }
}

namespace Java.IO
{
    public class File : Java.Lang.Object
    {
        private readonly string _path;
        public File(string path) { _path = path; }
        public File(File parent, string child) { _path = System.IO.Path.Combine(parent.Path, child); }
        public string Path => _path;
        public string AbsolutePath => System.IO.Path.GetFullPath(_path);
        public string Parent => System.IO.Path.GetDirectoryName(AbsolutePath);
        public string Name => System.IO.Path.GetFileName(_path);
        public bool Exists() => System.IO.File.Exists(_path) || System.IO.Directory.Exists(_path);
        public bool Mkdirs()
        {
            if (Exists()) return false;
            System.IO.Directory.CreateDirectory(_path);
            return true;
        }
        public bool Delete()
        {
            // Directory.Delete is not recursive and throws IOException on a non-empty directory,
            // whereas java.io.File.delete returns false there.
            if (System.IO.Directory.Exists(_path)) { System.IO.Directory.Delete(_path); return true; }
            if (!System.IO.File.Exists(_path)) return false;
            System.IO.File.Delete(_path);
            return true;
        }
        public bool CreateNewFile()
        {
            if (Exists()) return false;
            System.IO.File.Create(_path).Dispose();
            return true;
        }
        /// <summary>
        /// Neither this nor SetWritable changes any permission. Both only report whether the path
        /// exists, unlike Java, which changes the access bits.
        /// </summary>
        public bool SetReadable(bool readable) => Exists();
        public bool SetWritable(bool writable) => Exists();
        public override string ToString() => _path;
    }

    public class FileDescriptor : Java.Lang.Object
    {
        public FileDescriptor(string path) { Path = path; }
        public string Path { get; }
    }
}

namespace Java.Net
{
    public class URL : Java.Lang.Object
    {
        public URL(string spec) { Uri = new System.Uri(spec); }
        public System.Uri Uri { get; }
        public override string ToString() => Uri.AbsoluteUri;
    }

    public class URI : Java.Lang.Object
    {
        private readonly System.Uri _uri;
        public URI(System.Uri uri) { _uri = uri; }
        public override string ToString() => _uri.AbsoluteUri;
    }

    public class InetAddress : Java.Lang.Object
    {
        public InetAddress(System.Net.IPAddress address) { Address = address; }
        public System.Net.IPAddress Address { get; }
        internal static InetAddress From(System.Net.IPAddress address) =>
            address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork ? new Inet4Address(address) : new InetAddress(address);
    }

    public class Inet4Address : InetAddress
    {
        public Inet4Address(System.Net.IPAddress address) : base(address) { }
    }
}

namespace Java.Util.Concurrent
{
    public sealed class TimeUnit : Java.Lang.Object
    {
        private readonly long _ticks;
        private TimeUnit(long ticks) { _ticks = ticks; }
        public static TimeUnit Seconds { get; } = new TimeUnit(TimeSpan.TicksPerSecond);
        public static TimeUnit Milliseconds { get; } = new TimeUnit(TimeSpan.TicksPerMillisecond);
        public TimeSpan ToTimeSpan(long value) => TimeSpan.FromTicks(value * _ticks);
    }
}

namespace Android.Runtime
{
    public interface IJavaObject : IDisposable
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute { }

    public static class Extensions
    {
        public static T JavaCast<T>(this IJavaObject instance) where T : class, IJavaObject => instance as T;
    }

    public static class ResourceIdManager
    {
        public static void UpdateIdValues() { }
    }
}

namespace Android
{
    public static class Manifest
    {
        public static class Permission
        {
            public const string Camera = "android.permission.CAMERA";
            public const string Nfc = "android.permission.NFC";
        }
    }
}
