/*
 * Posts a scheduled notification when its alarm broadcast arrives. OnReceive reads the
 * XML-serialized LocalNotification and the notification type from the intent extras. It then
 * builds a notification that reopens MainActivity with the id and type, and posts it under the
 * notification's Id. The three key constants are also used by the scheduling side, so both must
 * agree for the extras to be found.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using NorbeVio.Droid.Dependency.Helpers;
using Color = Android.Graphics.Color;

namespace NorbeVio.Droid.Dependency.Helpers
{
    [BroadcastReceiver(Enabled = true, Label = "Local Notifications Plugin Broadcast Receiver")]
    public class ScheduledAlarmHandler : BroadcastReceiver
    {
        public const string LocalNotificationKey = "LocalNotification";
        public const string NotificationIdKey = "NotificationId";
        public const string NotificationTypeKey = "NotificationType";

        public override void OnReceive(Context context, Intent intent)
        {
            var localNotificationSerialized = intent.GetStringExtra(LocalNotificationKey);
            var localNotification = DeserializeNotification(localNotificationSerialized);
            // Defaults to 0 when the intent carries no type extra.
            var type = intent.GetIntExtra(NotificationTypeKey, 0);

            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            var resultIntent = new Intent(context, typeof(MainActivity));
            resultIntent.PutExtra(NotificationIdKey, localNotification.Id);
            resultIntent.PutExtra(NotificationTypeKey, type);

            // The request code is the tick count cast to int, so successive notifications get
            // distinct PendingIntents and one does not overwrite another's extras.
            var pendingIntent = PendingIntent.GetActivity(context.ApplicationContext, (int)DateTime.Now.Ticks, resultIntent, PendingIntentFlags.UpdateCurrent);

            // Vibrates 100 ms after no delay then pauses 1000 ms, blinks the light 1000 ms on and
            // 5000 ms off, and uses the icon id stored in the notification.
            var builder = new NotificationCompat.Builder(context)
                                  .SetContentIntent(pendingIntent)
                                  .SetTicker(localNotification.Body)
                                  .SetAutoCancel(true)
                                  .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                                  .SetVibrate(new long[] { 0, 100, 1000 })
                                  .SetLights((int)new Color(248, 152, 29), 1000, 5000)
                                  .SetContentTitle(localNotification.Title)
                                  .SetContentText(localNotification.Body)
                                  .SetSmallIcon(localNotification.IconId);

            // From API 26 a notification needs a channel; creating one whose id already exists
            // adds no duplicate.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var notificationChannel = new NotificationChannel("Handyman_channel_01", "Handyman channel", NotificationImportance.High);
                notificationManager.CreateNotificationChannel(notificationChannel);
                builder.SetChannelId("Handyman_channel_01");
            }

            // Posting again with the same Id replaces the earlier notification.
            notificationManager.Notify(localNotification.Id, builder.Build());
        }

        /// <summary>
        /// Expects XML produced by serializing a LocalNotification; a null string makes the
        /// StringReader constructor throw.
        /// </summary>
        private LocalNotification DeserializeNotification(string notificationString)
        {
            var xmlSerializer = new XmlSerializer(typeof(LocalNotification));
            using (var stringReader = new StringReader(notificationString))
            {
                return (LocalNotification)xmlSerializer.Deserialize(stringReader);
            }
        }
    }
}
