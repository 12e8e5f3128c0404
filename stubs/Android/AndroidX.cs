// Stand-in for the AndroidX libraries 005 uses: FileProvider maps files to content: URIs that ContentResolver opens
// again, NotificationCompat builds a Notification, NotificationManagerCompat cancels from the same store.
using Android.App;
using Android.Content;
using Android.Host;

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        internal const string RootPath = "/root/";

        /// <summary>
        /// Builds the URI under a fixed root for any file and never throws, unlike AndroidX, which
        /// maps the path through the provider's configured roots and throws when none contains the
        /// file.
        /// </summary>
        public static Android.Net.Uri GetUriForFile(Context context, string authority, Java.IO.File file) =>
            Android.Net.Uri.Parse("content://" + authority + RootPath.TrimEnd('/') + new System.Uri(file.AbsolutePath).AbsolutePath);
    }
}

namespace AndroidX.Core.App
{
    public static class NotificationCompat
    {
        public class Builder : Java.Lang.Object
        {
            private readonly Notification _notification = new Notification();

            public Builder(Context context) { }

            public Builder SetContentIntent(PendingIntent intent) { _notification.ContentIntent = intent; return this; }
            /// <summary>
            /// Ticker, auto-cancel, sound, vibration and lights are ignored here, whereas AndroidX
            /// records them on the built notification.
            /// </summary>
            public Builder SetTicker(string tickerText) => this;
            public Builder SetAutoCancel(bool autoCancel) => this;
            public Builder SetContentTitle(string title) { _notification.Title = title; return this; }
            public Builder SetContentText(string text) { _notification.Text = text; return this; }
            public Builder SetSound(Android.Net.Uri sound) => this;
            public Builder SetVibrate(long[] pattern) => this;
            public Builder SetLights(int argb, int onMs, int offMs) => this;
            public Builder SetSmallIcon(int icon) { _notification.SmallIcon = icon; return this; }
            public Builder SetChannelId(string channelId) { _notification.ChannelId = channelId; return this; }
            public Notification Build() => _notification;
        }
    }

    public class NotificationManagerCompat : Java.Lang.Object
    {
        public static NotificationManagerCompat From(Context context) => new NotificationManagerCompat();
        public void Cancel(int id) => Phone.Notifications.Remove(id);
    }
}

namespace AndroidX.AppCompat.Widget
{
    public class SwitchCompat : Android.Widget.CompoundButton
    {
        public SwitchCompat(Context context) : base(context) { }
        public Android.Graphics.Drawables.Drawable ThumbDrawable { get; set; } = new Android.Graphics.Drawables.Drawable();
        public Android.Graphics.Drawables.Drawable TrackDrawable { get; set; } = new Android.Graphics.Drawables.Drawable();
    }
}

namespace AndroidX.Fragment.App
{
    public class FragmentTransaction : Java.Lang.Object
    {
        public FragmentTransaction SetCustomAnimations(int enter, int exit, int popEnter, int popExit) => this;
    }
}
