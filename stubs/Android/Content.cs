// Stand-in for Mono.Android's Android.Content, Android.Content.PM and Android.Content.Res: the app's folders lie under
// the data folder, assets are read from the assets folder, system services are the ones of Android.Host.Phone.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Android.Host;

namespace Android.Content
{
    public enum FileCreationMode { Private = 0 }

    [Flags]
    public enum ActivityFlags
    {
        GrantReadUriPermission = 0x1,
        GrantWriteUriPermission = 0x2,
        IncludeStoppedPackages = 0x20,
        GrantPersistableUriPermission = 0x40,
        SingleTop = 0x20000000,
        NewTask = 0x10000000,
        ClearTop = 0x4000000,
    }

    public abstract class Context : Java.Lang.Object
    {
        public const string AlarmService = "alarm";
        public const string NfcService = "nfc";
        public const string NotificationService = "notification";
        public const string WindowService = "window";

        private static readonly Dictionary<string, Java.Lang.Object> Services = new Dictionary<string, Java.Lang.Object>
        {
            [AlarmService] = new App.AlarmManager(),
            [NfcService] = new Nfc.NfcManager(),
            [NotificationService] = new App.NotificationManager(),
            [WindowService] = new Views.WindowManager(),
        };

        /// <summary>
        /// Only these four names are known and any other gives null, while Android returns a
        /// manager for each of its system service names; one shared instance per name serves every
        /// context.
        /// </summary>
        public virtual Java.Lang.Object GetSystemService(string name) => Services.TryGetValue(name, out var service) ? service : null;

        /// <summary>
        /// The mode argument is ignored.
        /// </summary>
        public virtual Java.IO.File GetDir(string name, FileCreationMode mode) => new Java.IO.File(Phone.Folder("app_" + name));

        public virtual Java.IO.File GetExternalFilesDir(string type) =>
            new Java.IO.File(type == null ? Phone.Folder("sdcard", "Android", "data", PackageName, "files") : Phone.Folder("sdcard", "Android", "data", PackageName, "files", type));

        public virtual Java.IO.File GetDatabasePath(string name) => new Java.IO.File(Path.Combine(Phone.DataFolder, "databases", name));

        public virtual Res.AssetManager Assets { get; } = new Res.AssetManager();
        public virtual PM.PackageManager PackageManager { get; } = new PM.PackageManager();
        public virtual string PackageName => Phone.PackageName;
        public virtual ContentResolver ContentResolver { get; } = new ContentResolver();
        public virtual Context ApplicationContext => App.Application.Context;
        public virtual Res.Resources Resources { get; } = new Res.Resources();

        /// <summary>
        /// No receiver runs: the intent is only stored and logged, while Android delivers it to
        /// matching receivers.
        /// </summary>
        public virtual void SendBroadcast(Intent intent)
        {
            Phone.Broadcasts.Add(intent);
            Phone.Log("broadcast " + intent);
        }

        /// <summary>
        /// Nothing starts and ActivityNotFoundException is never thrown, even when Android would
        /// find no matching activity; the intent is only stored and logged.
        /// </summary>
        public virtual void StartActivity(Intent intent)
        {
            Phone.StartedActivities.Add(intent);
            Phone.Log("start activity " + intent);
        }
    }

    public class ContextWrapper : Context
    {
    }

    public class ComponentName : Java.Lang.Object
    {
        public ComponentName(string pkg, string cls) { PackageName = pkg; ClassName = cls; }
        public string PackageName { get; }
        public string ClassName { get; }
        public override string ToString() => PackageName + "/" + ClassName;
    }

    public class Intent : Java.Lang.Object, OS.IParcelable
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionSendMultiple = "android.intent.action.SEND_MULTIPLE";
        public const string ActionCreateDocument = "android.intent.action.CREATE_DOCUMENT";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string CategoryLauncher = "android.intent.category.LAUNCHER";
        public const string CategoryOpenable = "android.intent.category.OPENABLE";
        public const string ExtraStream = "android.intent.extra.STREAM";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraTitle = "android.intent.extra.TITLE";
        public const string ExtraIntent = "android.intent.extra.INTENT";
        public const string ExtraReferrer = "android.intent.extra.REFERRER";

        private readonly Dictionary<string, object> _extras = new Dictionary<string, object>();
        private readonly List<string> _categories = new List<string>();

        public Intent() { }
        public Intent(string action) { Action = action; }
        /// <summary>
        /// The context is ignored; the package is always Phone.PackageName rather than the
        /// context's own.
        /// </summary>
        public Intent(Context packageContext, System.Type type) { Component = new ComponentName(Phone.PackageName, type.FullName); TargetType = type; }

        public string Action { get; set; }
        public string Type { get; set; }
        public Net.Uri Data { get; set; }
        public ActivityFlags Flags { get; private set; }
        public ComponentName Component { get; private set; }
        public System.Type TargetType { get; }
        public IReadOnlyDictionary<string, object> Extras => _extras;
        public IList<string> Categories => _categories;

        public bool HasExtra(string name) => _extras.ContainsKey(name);
        public bool GetBooleanExtra(string name, bool defaultValue) => _extras.TryGetValue(name, out var v) && v is bool b ? b : defaultValue;
        public int GetIntExtra(string name, int defaultValue) => _extras.TryGetValue(name, out var v) && v is int i ? i : defaultValue;
        public string GetStringExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string : null;
        public string[] GetStringArrayExtra(string name) => _extras.TryGetValue(name, out var v) ? v as string[] : null;
        public Java.Lang.Object GetParcelableExtra(string name) => _extras.TryGetValue(name, out var v) ? v as Java.Lang.Object : null;
        public System.Collections.IList GetParcelableArrayListExtra(string name) => _extras.TryGetValue(name, out var v) ? v as System.Collections.IList : null;

        public Intent PutExtra(string name, bool value) => Put(name, value);
        public Intent PutExtra(string name, int value) => Put(name, value);
        public Intent PutExtra(string name, string value) => Put(name, value);
        public Intent PutExtra(string name, string[] value) => Put(name, value);
        public Intent PutExtra(string name, OS.IParcelable value) => Put(name, value);
        public Intent PutParcelableArrayListExtra(string name, IList<OS.IParcelable> value) => Put(name, value.ToList());

        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }
        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent SetAction(string action) { Action = action; return this; }
        public Intent SetType(string type) { Type = type; return this; }
        public Intent SetDataAndType(Net.Uri data, string type) { Data = data; Type = type; return this; }
        public Intent AddCategory(string category) { _categories.Add(category); return this; }
        public Intent SetComponent(ComponentName component) { Component = component; return this; }

        public static Intent CreateChooser(Intent target, string title) =>
            new Intent(ActionChooser).Put(ExtraIntent, target).Put(ExtraTitle, title);

        private Intent Put(string name, object value) { _extras[name] = value; return this; }

        /// <summary>
        /// Unlike Android's act=, cmp= and (has extras), keys are written out and every extra is
        /// listed with its value.
        /// </summary>
        public override string ToString()
        {
            var parts = new List<string>();
            if (Action != null) parts.Add("action=" + Action);
            if (Component != null) parts.Add("component=" + Component);
            if (Data != null) parts.Add("data=" + Data);
            if (Type != null) parts.Add("type=" + Type);
            parts.AddRange(_extras.Select(e => e.Key + "=" + (e.Value is Intent ? "{" + e.Value + "}" : e.Value)));
            return "Intent { " + string.Join(", ", parts) + " }";
        }
    }

    public class IntentFilter : Java.Lang.Object
    {
        public IntentFilter(string action) { Action = action; }
        public string Action { get; }
    }

    public abstract class BroadcastReceiver : Java.Lang.Object
    {
        public abstract void OnReceive(Context context, Intent intent);
    }

    public class ActivityNotFoundException : Exception
    {
        public ActivityNotFoundException(string message) : base(message) { }
    }

    /// <summary>Opens file: URIs and the content: URIs of FileProvider as files of this machine.</summary>
    public class ContentResolver : Java.Lang.Object
    {
        public Stream OpenInputStream(Net.Uri uri) => File.OpenRead(FilePath(uri));

        public Stream OpenOutputStream(Net.Uri uri)
        {
            var path = FilePath(uri);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            return File.Create(path);
        }

        /// <summary>
        /// Projection, selection, arguments and sort order are ignored: one row with one column,
        /// the file name, comes back whatever was asked.
        /// </summary>
        public Database.ICursor Query(Net.Uri uri, string[] projection, string selection, string[] selectionArgs, string sortOrder)
        {
            var path = FilePath(uri);
            return path == null ? null : new Database.ListCursor(new[] { new[] { Path.GetFileName(path) } });
        }

        internal static string FilePath(Net.Uri uri)
        {
            switch (uri.Scheme)
            {
                case "file":
                case null:
                    return uri.Path;
                case "content" when uri.Path.StartsWith(AndroidX.Core.Content.FileProvider.RootPath):
                    return uri.Path.Substring(AndroidX.Core.Content.FileProvider.RootPath.Length - 1);
                default:
                    throw new FileNotFoundException("No content provider for " + uri);
            }
        }
    }
}

namespace Android.Content.PM
{
    public enum LaunchMode { Multiple = 0, SingleTop = 1, SingleTask = 2, SingleInstance = 3 }

    [Flags]
    public enum ConfigChanges { Orientation = 0x80, ScreenSize = 0x400 }

    public enum Permission { Denied = -1, Granted = 0 }

    [Flags]
    public enum PackageInfoFlags { None = 0 }

    public class PackageInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
        public string VersionName { get; set; }
    }

    public class ApplicationInfo : Java.Lang.Object
    {
        public string PackageName { get; set; }
    }

    public class PackageManager : Java.Lang.Object
    {
        public const string FeatureCamera = "android.hardware.camera";

        /// <summary>
        /// Only this app's package is known; any other throws NameNotFoundException even where
        /// Android finds it installed.
        /// </summary>
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            if (packageName != Phone.PackageName)
            {
                throw new NameNotFoundException(packageName);
            }
            return new PackageInfo { PackageName = packageName, VersionName = Phone.VersionName };
        }

        public IList<ApplicationInfo> GetInstalledApplications(PackageInfoFlags flags) =>
            new List<ApplicationInfo> { new ApplicationInfo { PackageName = Phone.PackageName } };

        /// <summary>The camera is there when the host names its photo (NORBEVIO_PHOTO), as Plugin.Media's stand-in takes it.</summary>
        public bool HasSystemFeature(string name) => name == FeatureCamera && File.Exists(Environment.GetEnvironmentVariable("NORBEVIO_PHOTO"));

        public class NameNotFoundException : Exception
        {
            public NameNotFoundException(string name) : base(name) { }
        }
    }
}

namespace Android.Content.Res
{
    public class Resources : Java.Lang.Object
    {
        public Util.DisplayMetrics DisplayMetrics { get; } = new Util.DisplayMetrics();

        public class Theme : Java.Lang.Object
        {
        }
    }

    /// <summary>Reads the app's bundled assets from Phone.AssetsFolder.</summary>
    public class AssetManager : Java.Lang.Object
    {
        public Stream Open(string fileName) => File.OpenRead(Path.Combine(Phone.AssetsFolder, fileName));

        /// <summary>
        /// StartOffset is always 0 and Length the whole file, while on Android they give the
        /// asset's place inside the APK.
        /// </summary>
        public AssetFileDescriptor OpenFd(string fileName)
        {
            var path = Path.Combine(Phone.AssetsFolder, fileName);
            return new AssetFileDescriptor(new Java.IO.FileDescriptor(path), 0, new FileInfo(path).Length);
        }
    }

    public class AssetFileDescriptor : Java.Lang.Object
    {
        public AssetFileDescriptor(Java.IO.FileDescriptor fd, long startOffset, long length)
        {
            FileDescriptor = fd;
            StartOffset = startOffset;
            Length = length;
        }
        public Java.IO.FileDescriptor FileDescriptor { get; }
        public long StartOffset { get; }
        public long Length { get; }
    }
}
