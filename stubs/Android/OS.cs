// Stand-in for Mono.Android's Android.OS, Android.Net, Android.Nfc, Android.Media, Android.Database, Android.Provider,
// Android.Security, Android.Text and Android.Util types that 005 uses.
using System;
using System.Collections.Generic;
using System.IO;
using Android.Host;

namespace Android.OS
{
    public interface IParcelable { }

    public sealed class Bundle : Java.Lang.Object
    {
        public static Bundle Empty { get; } = new Bundle();
    }

    public enum BuildVersionCodes { M = 23, O = 26, Q = 29, R = 30 }

    public static class Build
    {
        public static string Model => "NorbeVio host";
        public static string Manufacturer => "NorbeVio";

        public static class VERSION
        {
            /// <summary>
            /// SdkInt is always Q (API 29) and Release is always 10, whereas on a device these
            /// report its actual platform level.
            /// </summary>
            public static BuildVersionCodes SdkInt => BuildVersionCodes.Q;
            public static string Release => "10";
        }
    }

    public static class Environment
    {
        public const string MediaMounted = "mounted";
        public const string DirectoryDownloads = "Download";
        /// <summary>
        /// Storage always reports mounted, and the external storage folders are created under
        /// Phone's data folder on each access instead of being the device's shared storage.
        /// </summary>
        public static string ExternalStorageState => MediaMounted;
        public static Java.IO.File ExternalStorageDirectory => new Java.IO.File(Phone.Folder("sdcard"));
        public static Java.IO.File GetExternalStoragePublicDirectory(string type) => new Java.IO.File(Phone.Folder("sdcard", type));
    }

    public static class StrictMode
    {
        private static VmPolicy _policy = new VmPolicy();
        public static VmPolicy GetVmPolicy() => _policy;
        public static void SetVmPolicy(VmPolicy policy) => _policy = policy;

        public sealed class VmPolicy : Java.Lang.Object
        {
            public sealed class Builder : Java.Lang.Object
            {
                public VmPolicy Build() => new VmPolicy();
            }
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object, OS.IParcelable
    {
        private readonly string _text;
        private readonly System.Uri _uri;

        private Uri(string text)
        {
            _text = text;
            System.Uri.TryCreate(text, UriKind.Absolute, out _uri);
        }

        public static Uri Parse(string uriString) => new Uri(uriString);
        public static Uri FromFile(Java.IO.File file) => new Uri(new System.Uri(file.AbsolutePath).AbsoluteUri);
        public static string Encode(string s) => System.Uri.EscapeDataString(s);

        public string Scheme => _uri?.Scheme;
        public string Path => _uri == null ? _text : System.Uri.UnescapeDataString(_uri.AbsolutePath);
        public string Authority => _uri?.Authority;
        public string Host => _uri?.Host;
        public override string ToString() => _text;
    }
}

namespace Android.Nfc
{
    public class NfcManager : Java.Lang.Object
    {
        /// <summary>
        /// Always null, so the app behaves as on a device without NFC, whereas on NFC hardware
        /// Android returns the adapter.
        /// </summary>
        public NfcAdapter DefaultAdapter => null;
    }

    public class NfcAdapter : Java.Lang.Object
    {
        public const string ActionNdefDiscovered = "android.nfc.action.NDEF_DISCOVERED";
        public const string ActionTechDiscovered = "android.nfc.action.TECH_DISCOVERED";
        public const string ActionTagDiscovered = "android.nfc.action.TAG_DISCOVERED";
        public const string ExtraTag = "android.nfc.extra.TAG";

        /// <summary>
        /// Both dispatch calls do nothing in this stub, while on Android they route tag intents to
        /// the foreground activity.
        /// </summary>
        public void EnableForegroundDispatch(App.Activity activity, App.PendingIntent intent, Content.IntentFilter[] filters, string[][] techLists) { }
        public void DisableForegroundDispatch(App.Activity activity) { }
    }

    /// <summary>A tag the host holds to the phone: its tech list and the NDEF message bytes it carries.</summary>
    public sealed class Tag : Java.Lang.Object, OS.IParcelable
    {
        public Tag(string[] techList, byte[] ndefMessage) { GetTechList = techList; NdefMessage = ndefMessage; }
        public string[] GetTechList { get; }
        public byte[] NdefMessage { get; set; }
    }
}

namespace Android.Media
{
    public enum RingtoneType { Notification = 2, Alarm = 4 }

    public static class RingtoneManager
    {
        public static Net.Uri GetDefaultUri(RingtoneType type) => Net.Uri.Parse("content://settings/system/" + type.ToString().ToLowerInvariant());
    }

    public class MediaPlayer : Java.Lang.Object
    {
        private string _source;
        public bool Looping { get; set; }
        public void SetVolume(float left, float right) { }
        public void SetDataSource(Java.IO.FileDescriptor fd, long offset, long length) => _source = fd.Path;
        public void SetDataSource(Content.Context context, Net.Uri uri) => _source = uri.ToString();
        public void Prepare() { }
        /// <summary>
        /// Playback only logs the source and plays no sound, and Stop, SetVolume and Looping have
        /// no effect.
        /// </summary>
        public void Start() => Phone.Log("sound " + _source);
        public void Stop() { }
    }
}

namespace Android.Database
{
    public interface ICursor : IDisposable
    {
        bool MoveToFirst();
        string GetString(int columnIndex);
    }

    internal sealed class ListCursor : Java.Lang.Object, ICursor
    {
        private readonly IList<string[]> _rows;
        private int _position = -1;
        public ListCursor(IList<string[]> rows) { _rows = rows; }
        public bool MoveToFirst() { _position = 0; return _rows.Count > 0; }
        public string GetString(int columnIndex) => _rows[_position][columnIndex];
    }
}

namespace Android.Provider
{
    public static class DocumentsContract
    {
        public const string ExtraInitialUri = "android.provider.extra.INITIAL_URI";
        public static string GetDocumentId(Net.Uri documentUri) => System.Uri.UnescapeDataString(documentUri.Path.Substring(documentUri.Path.LastIndexOf('/') + 1));

        public static bool DeleteDocument(Content.ContentResolver content, Net.Uri documentUri)
        {
            var path = Content.ContentResolver.FilePath(documentUri);
            if (!File.Exists(path)) return false;
            File.Delete(path);
            return true;
        }
    }
}

namespace Android.Security
{
    public class NetworkSecurityPolicy : Java.Lang.Object
    {
        public static NetworkSecurityPolicy Instance { get; } = new NetworkSecurityPolicy();
        /// <summary>
        /// Always true here, whereas on Android the answer follows the app's network security
        /// configuration.
        /// </summary>
        public bool IsCleartextTrafficPermitted => true;
    }
}

namespace Android.Text
{
    [Flags]
    public enum InputTypes { ClassText = 1, ClassNumber = 2, NumberFlagSigned = 0x1000, NumberFlagDecimal = 0x2000 }

    public interface IInputFilter { }

    public class InputFilterLengthFilter : Java.Lang.Object, IInputFilter
    {
        public InputFilterLengthFilter(int max) { Max = max; }
        public int Max { get; }
    }

    public class TextChangedEventArgs : EventArgs
    {
    }
}

namespace Android.Text.Method
{
    public interface IKeyListener { }
    public interface IMovementMethod { }

    public class ScrollingMovementMethod : Java.Lang.Object, IMovementMethod
    {
    }

    public class DigitsKeyListener : Java.Lang.Object, IKeyListener
    {
        private DigitsKeyListener(string accepted) { Accepted = accepted; }
        public string Accepted { get; }
        public static DigitsKeyListener GetInstance(string accepted) => new DigitsKeyListener(accepted);
    }
}

namespace Android.Text.Style
{
    public class UnderlineSpan : Java.Lang.Object
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType { Px = 0, Dip = 1, Sp = 2 }

    public class DisplayMetrics : Java.Lang.Object
    {
        /// <summary>
        /// These are fixed defaults, density 2 on a 1080 by 1920 screen, instead of the device's
        /// values. With them, ApplyDimension with Dip turns 16 into 32 pixels.
        /// </summary>
        public float Density { get; set; } = 2f;
        public float ScaledDensity { get; set; } = 2f;
        public int WidthPixels { get; set; } = 1080;
        public int HeightPixels { get; set; } = 1920;
    }

    public static class TypedValue
    {
        public static float ApplyDimension(ComplexUnitType unit, float value, DisplayMetrics metrics) =>
            unit switch
            {
                ComplexUnitType.Dip => value * metrics.Density,
                ComplexUnitType.Sp => value * metrics.ScaledDensity,
                _ => value,
            };
    }
}
