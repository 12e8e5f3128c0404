/*
 * Acts as the Android entry point: it starts the image, maps, Forms, Firebase, app-link and
 * barcode libraries, then builds the shared App according to how the activity was launched. Launch
 * intents follow three paths, here in OnCreate and again in OnNewIntent. A main intent with
 * migration extras copies two content URIs into a temp directory and hands their paths to App.
 * Send and send-multiple intents gather file URIs, load their bytes over HTTP or the content
 * resolver, and pass them to App.ProcessExternalFiles. NFC tag and notification intents go to the
 * NFC helper or the notification dialog, with NFC foreground dispatch enabled in OnResume and
 * disabled in OnPause.
 */
using Android;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Nfc;
using Android.OS;
using Android.Runtime;
using Android.Views;
using FFImageLoading.Config;
using FFImageLoading.Forms.Platform;
using Firebase;
using NorbeVio.Bll.Dependency;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Droid;
using NorbeVio.Droid.Dependency;
using NorbeVio.Droid.Renderer;
using NorbeVio.Resource.LocalizedStrings;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.ExternalFileReceiver;
using Poz1.NFCForms;
using Poz1.NFCForms.Abstract;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps.Android;
using Xamarin.Forms.Platform.Android;
using Xamarin.Forms.Platform.Android.AppLinks;
using ZXing.Net.Mobile.Android;

namespace NorbeVio.Droid
{
    /// <summary>
    /// SingleTask means a later launch is delivered to OnNewIntent of the existing instance rather
    /// than creating a new activity, which is why OnNewIntent repeats the intent handling done in
    /// OnCreate.
    /// </summary>
    [Activity(Label = "Handyman", Icon = "@drawable/icon", MainLauncher = true, LaunchMode = LaunchMode.SingleTask, ConfigurationChanges = ConfigChanges.ScreenSize | ConfigChanges.Orientation)]
    [IntentFilter(new[] { Intent.ActionSend, Intent.ActionSendMultiple }, Categories = new[] { Intent.CategoryDefault }, DataMimeType = "*/*")]
    [IntentFilter(new[] { NfcAdapter.ActionTechDiscovered })]
    [IntentFilter(new[] { Intent.ActionView }, Categories = new[] { Intent.ActionView, Intent.CategoryDefault, Intent.CategoryBrowsable }, DataScheme = "handyman", AutoVerify = true)]
    [MetaData(NfcAdapter.ActionTechDiscovered, Resource = "@xml/nfc")]
    public class MainActivity : FormsAppCompatActivity
    {
        // True only while DispatchTouchEvent runs, and while it is true CurrentFocus reports null.
        private bool _lieAboutCurrentFocus;
        // Stays null on devices without NFC hardware; OnResume and OnPause both check for that.
        public NfcAdapter NfcAdapter;
        // Resolved through DependencyService in OnCreate, so the INfcForms instance that other
        // code gets is the one fed tag intents in OnNewIntent.
        public CustomNfcForms NfcForms;
        public override bool DispatchTouchEvent(MotionEvent ev)
        {
            // When the focused view sits inside a BorderlessEntryRenderer with KeepFocus set, the
            // base touch dispatch is shown no focused view, so focus logic inside it that reads
            // CurrentFocus does not act on that entry.
            _lieAboutCurrentFocus = this.CurrentFocus?.Parent is BorderlessEntryRenderer { KeepFocus: true };
            bool value = base.DispatchTouchEvent(ev);
            // Cleared right after dispatch so every other caller of CurrentFocus gets the real
            // focused view.
            _lieAboutCurrentFocus = false;
            return value;
        }
        public override global::Android.Views.View CurrentFocus => _lieAboutCurrentFocus ? null : base.CurrentFocus;
        public static MainActivity Instance { get; set; }
        public MainActivity()
        {
            // Each constructed activity overwrites Instance, so it points at the most recently
            // created one.
            MainActivity.Instance = this;
        }
        protected override void OnActivityResult(int requestCode, [GeneratedEnum] Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            //If the CreateFile is requested, with this code we can read the content of the returned
            if (requestCode == 1001 && (int)resultCode == (int)Result.Ok && data != null)
            {
                var uri = data.Data;
                (DependencyService.Get<IExternalDataViewer>() as ExternalDataViewer).HandleFileCreationResult(uri);
            }
        }
        protected override void OnApplyThemeResource(global::Android.Content.Res.Resources.Theme theme, int resId, bool first)
        {
            // The requested resId is discarded and a fixed theme resource is applied instead, so
            // every theme application uses that one theme.
            base.OnApplyThemeResource(theme, 2131689693, first);
        }
        protected override void OnCreate(Bundle bundle)
        {
            // Tab and toolbar layouts are set before base.OnCreate so the Forms base activity uses
            // them when it builds its layout.
            FormsAppCompatActivity.TabLayoutResource = 2131427457;
            FormsAppCompatActivity.ToolbarResource = 2131427472;
            base.OnCreate(bundle);
            Xamarin.Essentials.Platform.Init(this, bundle);
            CachedImageRenderer.Init(true);
            // Image loader settings: verbose logging off, bitmap optimizations on, no downsampling
            // interpolation, no fade-in and zero delay; they take effect through
            // ImageService.Initialize below.
            Configuration ffimgconfig = new Configuration();
            ffimgconfig.VerboseLogging = false;
            ffimgconfig.VerbosePerformanceLogging = false;
            ffimgconfig.VerboseMemoryCacheLogging = false;
            ffimgconfig.VerboseLoadingCancelledLogging = false;
            ffimgconfig.BitmapOptimizations = true;
            ffimgconfig.DownsampleInterpolationMode = FFImageLoading.Work.InterpolationMode.None;
            ffimgconfig.FadeAnimationEnabled = false;
            ffimgconfig.DelayInMs = 0;
            Xamarin.FormsGoogleMaps.Init(this, bundle);
            FFImageLoading.ImageService.Instance.Initialize(ffimgconfig);
            CachedImageRenderer.Init(true);
            // Forms must be initialised before any App is constructed and loaded in the branches
            // below.
            Forms.Init(this, bundle);
            Firebase.FirebaseApp.InitializeApp(this);
            AndroidAppLinks.Init(this);
            ZXing.Net.Mobile.Forms.Android.Platform.Init();
            // DefaultAdapter is null when the device has no NFC.
            var manager = (NfcManager)global::Android.App.Application.Context.GetSystemService(Context.NfcService);
            NfcAdapter = manager.DefaultAdapter;
            // Registering before Get makes the cached NfcForms the same instance that later
            // DependencyService lookups return.
            DependencyService.Register<INfcForms, CustomNfcForms>();
            NfcForms = DependencyService.Get<INfcForms>() as CustomNfcForms;
            // A migration launch is recognised by ActionMain together with the MigrationData
            // extra, which defaults to false when absent.
            var isMainWithSave = this.Intent.GetBooleanExtra("MigrationData", false);
            if (this.Intent.Action == Intent.ActionMain && isMainWithSave)
            {
                // Migrate does not throw; it returns either both file paths or the caught
                // exception.
                var migrateResult = this.Migrate(this.Intent);
                if (migrateResult != null && migrateResult.exceptionWhileLoadingData == null)
                {
                    // On success the App receives the migration model directly and gets no startup
                    // actions.
                    var app = new App(null, migrateResult);
                    LoadApplication(app);
                    app.InitializeNavigationWrapper();
                }
                else
                {
                    // On failure the error dialog is not shown here; it is handed to App as a
                    // startup action together with the model holding the exception.
                    var app = new App(new Action[] { () => { this.ShowMigrationErrorMessage(migrateResult); } }, null);
                    LoadApplication(app);
                    app.InitializeNavigationWrapper();
                }
            }
            else if ((this.Intent.Action == Intent.ActionSend) || (this.Intent.Action == Intent.ActionSendMultiple))
            {
                // File import is wrapped as an App startup action and is not awaited, so startup
                // does not wait for downloads or reads.
                var app = new App(new Action[] { () => { this.ProcessExternalFiles(this.Intent).ConfigureAwait(false); } }, null);
                LoadApplication(app);
                app.InitializeNavigationWrapper();
            }
            else
            {
                var app = new App();
                LoadApplication(app);
                app.InitializeNavigationWrapper();
                // Notification launches carry NotificationId and NotificationType extras; a
                // missing id reads as -1 and a missing type as Unknown, and the dialog is shown
                // only after the App is loaded.
                if (this.Intent.HasExtra("NotificationId"))
                {
                    var notificationId = this.Intent.GetIntExtra("NotificationId", -1);
                    var notificationType = (NotificationType)this.Intent.GetIntExtra("NotificationType", (int)NotificationType.Unknown);
                    App.Current.ShowNotificationDialog(notificationId, notificationType);
                }
            }
            // AdjustResize shrinks the window when the soft keyboard opens, rather than letting
            // the keyboard cover the content.
            this.Window.SetSoftInputMode(SoftInput.AdjustResize);
        }
        protected override void OnNewIntent(Intent intent)
        {
            base.OnNewIntent(intent);
            // The App already exists here, so a migration goes through App.Current.Migrate and a
            // failure is shown at once instead of as a startup action.
            var isMainWithSave = intent.GetBooleanExtra("MigrationData", false);
            if (intent.Action == Intent.ActionMain && isMainWithSave)
            {
                var migrateResult = this.Migrate(intent);
                if (migrateResult != null && migrateResult.exceptionWhileLoadingData == null)
                {
                    App.Current.Migrate(migrateResult).ConfigureAwait(false);
                }
                else
                {
                    this.ShowMigrationErrorMessage(migrateResult);
                }
            }
            else if ((intent.Action == Intent.ActionSend) || (intent.Action == Intent.ActionSendMultiple))
            {
                this.ProcessExternalFiles(intent).ConfigureAwait(false);
            }
            else if ((intent.Action == NfcAdapter.ActionNdefDiscovered) || (intent.Action == NfcAdapter.ActionTechDiscovered) || (intent.Action == NfcAdapter.ActionTagDiscovered))
            {
                try
                {
                    var tag = (Tag)intent.GetParcelableExtra(NfcAdapter.ExtraTag);
                    this.NfcForms.OnNewIntent(this, intent);
                }
                catch (Exception e)
                {
                    Logger.Error(e);
                    App.Current.ShowMessage(LocalizedStrings.SharedStrings.Common_Error, LocalizedStrings.SharedStrings.Nfc_ReadFailed, LocalizedStrings.SharedStrings.Common_OK);
                }
            }
            else if (intent.HasExtra("NotificationId"))
            {
                var notificationId = intent.GetIntExtra("NotificationId", -1);
                var notificationType = (NotificationType)intent.GetIntExtra("NotificationType", (int)NotificationType.Unknown);
                App.Current.ShowNotificationDialog(notificationId, notificationType);
            }
        }
        public override void OnRequestPermissionsResult(int requestCode, string[] permissions,[GeneratedEnum] global::Android.Content.PM.Permission[] grantResults)
        {
            // PermissionsHandler is told only when at least one result exists and every permission
            // was granted, while Essentials and the base class receive every result.
            if (grantResults.Any() && grantResults.All(permission => permission == Android.Content.PM.Permission.Granted))
            {
                PermissionsHandler.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            }
            Xamarin.Essentials.Platform.OnRequestPermissionsResult(requestCode, permissions, grantResults);
            base.OnRequestPermissionsResult(requestCode, permissions, grantResults);
        }
        protected override void OnResume()
        {
            base.OnResume();
            if (this.NfcAdapter != null)
            {
                // While the activity is resumed, tech-discovered intents for tags supporting Ndef
                // or MifareClassic come back to this activity; each inner array is a required tech
                // set, and a tag matching either set qualifies.
                Intent intent = new Intent(this, this.GetType()).AddFlags(ActivityFlags.SingleTop);
                this.NfcAdapter.EnableForegroundDispatch(this, PendingIntent.GetActivity(this, 0, intent, (PendingIntentFlags)0), new IntentFilter[] { new IntentFilter(NfcAdapter.ActionTechDiscovered) }, new string[][] { new string[] { "android.nfc.tech.Ndef" }, new string[] { "android.nfc.tech.MifareClassic" } });
            }
        }
        protected override void OnPause()
        {
            base.OnPause();
            // Foreground dispatch must be turned off when the activity pauses, so tags are no
            // longer routed here while it is not in the foreground.
            this.NfcAdapter?.DisableForegroundDispatch(this);
        }
        // Copies the content URIs in the HandymanDatabase and Settings extras into the app's temp
        // directory as Handyman.sqlite and Settings.xml, replacing files of those names. Any
        // exception, including one from a missing extra, is returned in exceptionWhileLoadingData
        // instead of being thrown, so both callers branch on the result.
        private MigrateFromOldClientModel Migrate(Intent intent)
        {
            try
            {
                var fileDatabase = (global::Android.Net.Uri)intent.GetParcelableExtra("HandymanDatabase");
                var settingsDatabase = (global::Android.Net.Uri)intent.GetParcelableExtra("Settings");
                Stream streamSettings = this.ContentResolver.OpenInputStream(settingsDatabase);
                string pathSettings = global::Android.App.Application.Context.GetDir("temp", 0).AbsolutePath + "//Settings.xml";
                using (Stream outputSettingsDestination = File.Create(pathSettings))
                {
                    streamSettings.CopyTo(outputSettingsDestination);
                    outputSettingsDestination.Close();
                }
                Stream streamDatabase = this.ContentResolver.OpenInputStream(fileDatabase);
                string pathDatabase = global::Android.App.Application.Context.GetDir("temp", 0).AbsolutePath + "//Handyman.sqlite";
                using (Stream outputDatabaseDestination = File.Create(pathDatabase))
                {
                    streamDatabase.CopyTo(outputDatabaseDestination);
                    outputDatabaseDestination.Close();
                }
                return new MigrateFromOldClientModel()
                {
                    filePathDatabase = pathDatabase,
                    filePathSettings = pathSettings,
                };
            }
            catch (Exception e)
            {
                return new MigrateFromOldClientModel()
                {
                    exceptionWhileLoadingData = e,
                };
            }
        }
        // The message appends the exception text in brackets only when it is non-empty; with the
        // text "disk full", the dialog reads MigrationFailed followed by " [disk full]". The
        // failure is logged whether or not a dialog was shown.
        private async void ShowMigrationErrorMessage(MigrateFromOldClientModel migrationData)
        {
            if (migrationData != null && migrationData.exceptionWhileLoadingData != null)
            {
                await App.Current.ShowMessage(LocalizedStrings.SharedStrings.Migrate, LocalizedStrings.SharedStrings.MigrationFailed + (string.IsNullOrEmpty(migrationData.exceptionWhileLoadingData.Message) ? "" : " [" + migrationData.exceptionWhileLoadingData.Message + "]"), LocalizedStrings.SharedStrings.Common_Close);
            }
            App.Current.LogErrorMessage(LocalizedStrings.SharedStrings.MigrationFailed, migrationData.exceptionWhileLoadingData);
        }
        private async Task ProcessExternalFiles(Intent intent)
        {
            var fileUris = this.GetFileUrisFromIntent(intent);
            // Nothing happens when the intent yielded no URIs.
            if (fileUris.Any())
            {
                // When the sending app has that package host and any URI is an http(s) link, a
                // warning is shown and none of the files are imported.
                if (this.Referrer.Host == "com.microsoft.skydrive")
                {
                    if (fileUris.Any(x => x.Scheme.StartsWith("http")))
                    {
                        await App.Current.ShowMessage(LocalizedStrings.SharedStrings.Share_ProcessFiles, LocalizedStrings.SharedStrings.Share_OneDriveWarning, LocalizedStrings.SharedStrings.Common_OK);
                        return;
                    }
                }
                var externalFiles = new List<ExternalFile>();
                foreach (var fileUri in fileUris)
                {
                    byte[] bytesFile;
                    // http(s) URIs are downloaded with a fresh HttpClient, and all other URIs are
                    // read fully into memory through the content resolver.
                    if (fileUri.Scheme != null && fileUri.Scheme.StartsWith("http"))
                    {
                        using (var httpClient = new System.Net.Http.HttpClient())
                        {
                            bytesFile = await httpClient.GetByteArrayAsync(fileUri.ToString());
                        }
                    }
                    else
                    {
                        var stream = this.ContentResolver.OpenInputStream(fileUri);
                        using (var memoryStream = new MemoryStream())
                        {
                            stream.CopyTo(memoryStream);
                            bytesFile = memoryStream.ToArray();
                        }
                    }
                    // The URI path serves as the file name, and when it has no extension one is
                    // taken from the intent's MIME type; for example, path "/document/42" with
                    // type "image/png" becomes "/document/42.png".
                    var fileUriString = fileUri.Path;
                    var fileExtension = Path.GetExtension(fileUriString);
                    if (string.IsNullOrEmpty(fileExtension))
                    {
                        fileExtension = this.GetExtensionFromIntent(intent.Type);
                        if (!string.IsNullOrEmpty(fileExtension))
                        {
                            fileUriString = fileUriString + "." + fileExtension;
                        }
                    }
                    externalFiles.Add(new ExternalFile { Path = fileUriString, Content = bytesFile });
                }
                await App.Current.ProcessExternalFiles(externalFiles).ConfigureAwait(false);
            }
        }
        private string GetExtensionFromIntent(string intentType)
        {
            var extension = Android.Webkit.MimeTypeMap.Singleton.GetExtensionFromMimeType(intentType);
            if (!string.IsNullOrEmpty(extension))
            {
                return extension;
            }
            if(intentType.StartsWith("image"))
            {
                extension = intentType.EndsWith("*") ? "jpg" : intentType.Substring("image/".Length);
                return extension;
            }
            return string.Empty;
        }
        // A single send takes the EXTRA_STREAM URI, or for text/plain parses EXTRA_TEXT as a link
        // URI. A multiple send takes the stream list, or for text/plain the string array. Any
        // other case returns an empty list.
        private List<global::Android.Net.Uri> GetFileUrisFromIntent(Intent intent)
        {
            var fileUris = new List<global::Android.Net.Uri>();
            if (intent.Action == Intent.ActionSend)
            {
                var parcelableExtra = intent.GetParcelableExtra(Intent.ExtraStream);
                if (parcelableExtra != null)
                {
                    var uri = parcelableExtra as global::Android.Net.Uri;
                    fileUris.Add(uri);
                }
                else if (intent.Type == "text/plain")
                {
                    //It sould contains http(w) link
                    var extraStringContent = intent.GetStringExtra(Intent.ExtraText);
                    if (!string.IsNullOrEmpty(extraStringContent))
                    {
                        var uri = global::Android.Net.Uri.Parse(extraStringContent);
                        fileUris.Add(uri);
                    }
                }
            }
            else if (intent.Action == Intent.ActionSendMultiple)
            {
                var parcelableArray = intent.GetParcelableArrayListExtra(Intent.ExtraStream);
                if (parcelableArray!= null)
                {
                    var uris = parcelableArray.Cast<global::Android.Net.Uri>();
                    fileUris.AddRange(uris);
                }
                else if(intent.Type == "text/plain")
                {
                    var extraStringContent = intent.GetStringArrayExtra(Intent.ExtraText);
                    if(extraStringContent != null)
                    {
                        var uris = extraStringContent.Select(x => global::Android.Net.Uri.Parse(x));
                        fileUris.AddRange(uris);
                    }
                }
            }
            return fileUris;
        }
    }
}
