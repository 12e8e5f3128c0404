// Stand-in for the Android parts of the plug-ins 005 uses (Xamarin.Essentials' Android start-up, Plugin.CurrentActivity,
// Plugin.Messaging's file attachments, FFImageLoading, Firebase, ZXing.Net.Mobile, Xamarin.Forms.GoogleMaps with
// Android.Gms.Maps, Syncfusion's auto-complete renderer): their start-up calls do nothing; CrossCurrentActivity keeps
// the activity; the street view panorama is never ready (no map service here).
using System;

namespace Xamarin.Essentials
{
    public static class Platform
    {
        /// <summary>
        /// Does nothing here, while the real Platform.Init starts tracking the activity's
        /// lifecycle.
        /// </summary>
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) { }
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace Plugin.CurrentActivity
{
    public interface ICurrentActivity
    {
        global::Android.App.Activity Activity { get; set; }
        void Init(global::Android.App.Application application);
    }

    public static class CrossCurrentActivity
    {
        public static ICurrentActivity Current { get; } = new CurrentActivityImplementation();

        private sealed class CurrentActivityImplementation : ICurrentActivity
        {
            public global::Android.App.Activity Activity { get; set; }
            /// <summary>
            /// Ignores the application here, unlike the plug-in, which registers lifecycle
            /// callbacks that keep Activity up to date, so Activity changes only when it is set
            /// directly.
            /// </summary>
            public void Init(global::Android.App.Application application) { }
        }
    }
}

namespace FFImageLoading
{
    public class ImageService
    {
        public static ImageService Instance { get; } = new ImageService();
        public Config.Configuration Config { get; private set; } = new Config.Configuration();
        public void Initialize(Config.Configuration configuration) => Config = configuration;
    }
}

namespace FFImageLoading.Config
{
    public class Configuration
    {
        public bool VerboseLogging { get; set; }
        public bool VerbosePerformanceLogging { get; set; }
        public bool VerboseMemoryCacheLogging { get; set; }
        public bool VerboseLoadingCancelledLogging { get; set; }
        public bool BitmapOptimizations { get; set; }
        public Work.InterpolationMode DownsampleInterpolationMode { get; set; }
        public bool FadeAnimationEnabled { get; set; }
        public int DelayInMs { get; set; }
    }
}

namespace FFImageLoading.Work
{
    public enum InterpolationMode { Default = 0, None = 1, Low = 2, Medium = 3, High = 4 }
}

namespace FFImageLoading.Forms.Platform
{
    public class CachedImageRenderer
    {
        public static void Init(bool? enableFastRenderer) { }
    }
}

namespace Firebase
{
    public class FirebaseApp
    {
        public static FirebaseApp InitializeApp(global::Android.Content.Context context) => new FirebaseApp();
    }
}

namespace ZXing.Net.Mobile.Forms.Android
{
    public static class Platform
    {
        public static void Init() { }
    }
}

namespace ZXing.Net.Mobile.Android
{
    public static class PermissionsHandler
    {
        public static void OnRequestPermissionsResult(int requestCode, string[] permissions, global::Android.Content.PM.Permission[] grantResults) { }
    }
}

namespace Xamarin
{
    public static class FormsGoogleMaps
    {
        public static bool IsInitialized { get; private set; }
        public static void Init(global::Android.App.Activity activity, global::Android.OS.Bundle bundle) => IsInitialized = true;
    }
}

namespace Xamarin.Forms.GoogleMaps.Android
{
    public class PlatformConfig
    {
    }
}

namespace Android.Gms.Maps
{
    public interface IOnStreetViewPanoramaReadyCallback
    {
        void OnStreetViewPanoramaReady(StreetViewPanorama panorama);
    }

    public class StreetViewPanorama : Java.Lang.Object
    {
        public bool UserNavigationEnabled { get; set; }
        public bool StreetNamesEnabled { get; set; }
        public bool PanningGesturesEnabled { get; set; }
        public bool ZoomGesturesEnabled { get; set; }
        public Model.LatLng Position { get; private set; }
        public void SetPosition(Model.LatLng position) => Position = position;
    }

    public class StreetViewPanoramaView : global::Android.Views.ViewGroup
    {
        public StreetViewPanoramaView(global::Android.Content.Context context) : base(context) { }
        public void OnCreate(global::Android.OS.Bundle savedInstanceState) { }
        public void OnDestroy() { }
        /// <summary>
        /// Never calls back in this stub, unlike the library, which hands the ready panorama to the
        /// callback, so OnStreetViewPanoramaReady never runs.
        /// </summary>
        public void GetStreetViewPanoramaAsync(IOnStreetViewPanoramaReadyCallback callback) { }
    }
}

namespace Android.Gms.Maps.Model
{
    public class LatLng : Java.Lang.Object
    {
        public LatLng(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }
}

namespace Plugin.Messaging
{
    public static class EmailMessageBuilderExtensions
    {
        public static EmailMessageBuilder WithAttachment(this EmailMessageBuilder builder, Java.IO.File file) => builder.WithAttachment(file.AbsolutePath);
    }
}

namespace Syncfusion.SfAutoComplete.XForms.Droid
{
    public class SfAutoCompleteRenderer : Xamarin.Forms.Platform.Android.ViewRenderer<global::Syncfusion.SfAutoComplete.XForms.SfAutoComplete, global::Android.Views.ViewGroup>
    {
        public SfAutoCompleteRenderer(global::Android.Content.Context context) : base(context) { }
        protected override global::Android.Views.ViewGroup CreateNativeControl() => new global::Android.Views.ViewGroup(Context);
    }
}
