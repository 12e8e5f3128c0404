// Stand-in for Mono.Android's Android.App: the manifest attributes, Application and Activity driven by the host
// (Perform* calls), and notification and alarm managers that keep what they are given.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Host;
using Android.OS;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Icon { get; set; }
        public bool MainLauncher { get; set; }
        public Content.PM.LaunchMode LaunchMode { get; set; }
        public Content.PM.ConfigChanges ConfigurationChanges { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class IntentFilterAttribute : Attribute
    {
        public IntentFilterAttribute(string[] actions) { Actions = actions; }
        public string[] Actions { get; }
        public string[] Categories { get; set; }
        public string DataMimeType { get; set; }
        public string DataScheme { get; set; }
        public bool AutoVerify { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Assembly, AllowMultiple = true)]
    public sealed class MetaDataAttribute : Attribute
    {
        public MetaDataAttribute(string name) { Name = name; }
        public string Name { get; }
        public string Resource { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ApplicationAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class BroadcastReceiverAttribute : Attribute
    {
        public bool Enabled { get; set; }
        public string Label { get; set; }
    }

    public enum Result { Canceled = 0, FirstUser = 1, Ok = -1 }

    public class Application : ContextWrapper
    {
        private static readonly List<IActivityLifecycleCallbacks> Callbacks = new List<IActivityLifecycleCallbacks>();

        public static Context Context { get; private set; }

        public Application() { Context = this; }
        public Application(IntPtr javaReference, Runtime.JniHandleOwnership transfer) : this() { }

        public virtual void OnCreate() { }
        public virtual void OnTerminate() { }

        public void RegisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Add(callback);
        public void UnregisterActivityLifecycleCallbacks(IActivityLifecycleCallbacks callback) => Callbacks.Remove(callback);

        internal static void Dispatch(Action<IActivityLifecycleCallbacks> call)
        {
            foreach (var callback in Callbacks.ToList())
            {
                call(callback);
            }
        }

        public interface IActivityLifecycleCallbacks
        {
            void OnActivityCreated(Activity activity, Bundle savedInstanceState);
            void OnActivityDestroyed(Activity activity);
            void OnActivityPaused(Activity activity);
            void OnActivityResumed(Activity activity);
            void OnActivitySaveInstanceState(Activity activity, Bundle outState);
            void OnActivityStarted(Activity activity);
            void OnActivityStopped(Activity activity);
        }
    }

    public class Activity : ContextWrapper
    {
        public Intent Intent { get; set; } = new Intent(Intent.ActionMain);
        public Views.Window Window { get; } = new Views.Window();
        /// <summary>
        /// With no referrer extra this stub returns a fixed URI, whereas Android falls back to the
        /// calling package and can return null.
        /// </summary>
        public Net.Uri Referrer => Intent.GetParcelableExtra(Intent.ExtraReferrer) as Net.Uri ?? Net.Uri.Parse("android-app://com.android.documentsui");
        /// <summary>
        /// Always null here, and touch events are never dispatched, unlike Android, which reports
        /// the focused view and routes touches through the window.
        /// </summary>
        public virtual Views.View CurrentFocus => null;
        public bool IsFinishing { get; private set; }
        public List<(Intent Intent, int RequestCode)> RequestedResults { get; } = new List<(Intent, int)>();

        public virtual bool DispatchTouchEvent(Views.MotionEvent ev) => false;
        protected virtual void OnActivityResult(int requestCode, Result resultCode, Intent data) { }
        protected virtual void OnApplyThemeResource(Content.Res.Resources.Theme theme, int resid, bool first) { }
        protected virtual void OnCreate(Bundle savedInstanceState) => Application.Dispatch(c => c.OnActivityCreated(this, savedInstanceState));
        protected virtual void OnStart() => Application.Dispatch(c => c.OnActivityStarted(this));
        protected virtual void OnRestart() { }
        protected virtual void OnResume() => Application.Dispatch(c => c.OnActivityResumed(this));
        protected virtual void OnPause() => Application.Dispatch(c => c.OnActivityPaused(this));
        protected virtual void OnStop() => Application.Dispatch(c => c.OnActivityStopped(this));
        protected virtual void OnDestroy() => Application.Dispatch(c => c.OnActivityDestroyed(this));
        protected virtual void OnNewIntent(Intent intent) { }
        public virtual void OnRequestPermissionsResult(int requestCode, string[] permissions, Content.PM.Permission[] grantResults) { }
        public virtual void OnBackPressed() => Finish();

        /// <summary>
        /// Ignores nonRoot and always reports success, whereas Android returns false for a non-root
        /// activity when nonRoot is false.
        /// </summary>
        public virtual bool MoveTaskToBack(bool nonRoot)
        {
            Phone.MovedToBack = true;
            Phone.Log("task moved to back");
            return true;
        }

        public virtual void StartActivityForResult(Intent intent, int requestCode)
        {
            RequestedResults.Add((intent, requestCode));
            StartActivity(intent);
        }

        /// <summary>
        /// Only sets the flag; unlike Android, no pause, stop or destroy callbacks follow, so the
        /// host must call the Perform methods itself.
        /// </summary>
        public virtual void Finish()
        {
            IsFinishing = true;
            Phone.Log("activity finished");
        }

        public void PerformCreate(Bundle savedInstanceState)
        {
            OnApplyThemeResource(new Content.Res.Resources.Theme(), 0, true);
            OnCreate(savedInstanceState);
        }

        public void PerformStart() => OnStart();
        public void PerformRestart() => OnRestart();
        public void PerformResume() { Phone.MovedToBack = false; OnResume(); }
        public void PerformPause() => OnPause();
        public void PerformStop() => OnStop();
        public void PerformDestroy() => OnDestroy();
        public void PerformNewIntent(Intent intent) { Intent = intent; OnNewIntent(intent); }
        public void PerformActivityResult(int requestCode, Result resultCode, Intent data) => OnActivityResult(requestCode, resultCode, data);
    }

    [Flags]
    public enum PendingIntentFlags { CancelCurrent = 0x10000000, UpdateCurrent = 0x8000000 }

    public sealed class PendingIntent : Java.Lang.Object
    {
        private PendingIntent(string kind, int requestCode, Intent intent) { Kind = kind; RequestCode = requestCode; Intent = intent; }

        public string Kind { get; }
        public int RequestCode { get; }
        public Intent Intent { get; }

        /// <summary>
        /// The flags argument is ignored here, whereas Android uses UpdateCurrent to replace the
        /// extras of a matching pending intent and CancelCurrent to cancel it first.
        /// </summary>
        public static PendingIntent GetActivity(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent("activity", requestCode, intent);
        public static PendingIntent GetBroadcast(Context context, int requestCode, Intent intent, PendingIntentFlags flags) => new PendingIntent("broadcast", requestCode, intent);

        /// <summary>Two pending intents are the same when kind, request code, action and component match, as on Android.</summary>
        public bool Matches(PendingIntent other) =>
            other.Kind == Kind && other.RequestCode == RequestCode && other.Intent.Action == Intent.Action && other.Intent.Component?.ToString() == Intent.Component?.ToString();

        public override string ToString() => Kind + " #" + RequestCode + " " + Intent;
    }

    public enum NotificationImportance { Default = 3, High = 4 }

    public class NotificationChannel : Java.Lang.Object
    {
        public NotificationChannel(string id, string name, NotificationImportance importance) { Id = id; Name = name; Importance = importance; }
        public string Id { get; }
        public string Name { get; }
        public NotificationImportance Importance { get; }
    }

    public class Notification : Java.Lang.Object
    {
        public string Title { get; set; }
        public string Text { get; set; }
        public string ChannelId { get; set; }
        public int SmallIcon { get; set; }
        public PendingIntent ContentIntent { get; set; }
        public override string ToString() => Title + ": " + Text;
    }

    public class NotificationManager : Java.Lang.Object
    {
        public Dictionary<string, NotificationChannel> Channels { get; } = new Dictionary<string, NotificationChannel>();

        /// <summary>
        /// A second call with an existing id is ignored entirely, whereas Android updates the name
        /// of the existing channel.
        /// </summary>
        public void CreateNotificationChannel(NotificationChannel channel)
        {
            if (!Channels.ContainsKey(channel.Id))
            {
                Channels[channel.Id] = channel;
            }
        }

        public void Notify(int id, Notification notification)
        {
            Phone.Notifications[id] = notification;
            Phone.Log("notification " + id + " " + notification);
        }

        public void Cancel(int id) => Phone.Notifications.Remove(id);
    }

    public enum AlarmType { RtcWakeup = 0, Rtc = 1 }

    public class AlarmManager : Java.Lang.Object
    {
        /// <summary>
        /// The alarm type is ignored and the trigger time is stored exactly, whereas Android treats
        /// Set alarms as inexact from API 19 onwards.
        /// </summary>
        public void Set(AlarmType type, long triggerAtMillis, PendingIntent operation)
        {
            Phone.Alarms.RemoveAll(a => a.Operation.Matches(operation));
            Phone.Alarms.Add((operation, triggerAtMillis));
            Phone.Log("alarm at " + DateTimeOffset.FromUnixTimeMilliseconds(triggerAtMillis).LocalDateTime + " " + operation);
        }

        public void Cancel(PendingIntent operation) => Phone.Alarms.RemoveAll(a => a.Operation.Matches(operation));
    }
}
