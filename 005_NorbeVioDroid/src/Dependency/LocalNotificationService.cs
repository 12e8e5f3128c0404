/*
 * Shows notifications either at once or at a set time. The immediate Show posts directly through
 * NotificationManager. The timed Show serializes a LocalNotification to XML and puts it in an
 * intent for ScheduledAlarmHandler. An AlarmManager alarm then delivers that broadcast, and the
 * receiver posts the notification. Cancel rebuilds the same intent from the id to match the
 * scheduled PendingIntent, then clears both the alarm and any notification already shown.
 * NotificationIconId is shared static state, and while it is 0 a fixed fallback value is used as
 * the small icon.
 */
using System;
using System.IO;
using System.Xml.Serialization;
using Android.App;
using Android.Content;
using Android.Media;
using Android.OS;
using AndroidX.Core.App;
using Color = Android.Graphics.Color;
using NorbeVio.Core.Services.Notification;
using NorbeVio.Droid.Dependency.Helpers;
using static Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.LocalNotificationService))]
namespace NorbeVio.Droid.Dependency
{
    public class LocalNotificationService : ILocalNotificationService
    {
        public static int NotificationIconId { get; set; }

        private static Context Context => Application.Context;

        public void Show(string title, string body, int id, NotificationType type)
        {
            var context = Context;

            var notificationManager = (NotificationManager)context.GetSystemService(Context.NotificationService);

            var resultIntent = new Intent(context, typeof(MainActivity));
            resultIntent.PutExtra("NotificationId", id);
            resultIntent.PutExtra("NotificationType", (int)type);

            // The request code comes from the tick count, which keeps each tap intent distinct so
            // a later notification does not overwrite an earlier one's extras.
            var pendingIntent = PendingIntent.GetActivity(context.ApplicationContext, (int)DateTime.Now.Ticks, resultIntent, PendingIntentFlags.UpdateCurrent);

            // Same sound, vibration and light settings as ScheduledAlarmHandler uses for scheduled
            // notifications.
            var builder = new NotificationCompat.Builder(context)
                                  .SetContentIntent(pendingIntent)
                                  .SetTicker(body)
                                  .SetAutoCancel(true)
                                  .SetContentTitle(title)
                                  .SetSound(RingtoneManager.GetDefaultUri(RingtoneType.Notification))
                                  .SetVibrate(new long[] { 0, 100, 1000 })
                                  .SetLights((int)new Color(248, 152, 29), 1000, 5000)
                                  .SetContentText(body)
                                  .SetSmallIcon(NotificationIconId != 0 ? NotificationIconId : 2131165556);

            // A channel is required from API 26; creating one whose id already exists adds no
            // duplicate.
            if ((int)Build.VERSION.SdkInt >= 26)
            {
                var notificationChannel = new NotificationChannel("Handyman_channel_01", "Handyman channel", NotificationImportance.High);
                var notifManager = (NotificationManager)context.GetSystemService(Context.NotificationService);
                notifManager.CreateNotificationChannel(notificationChannel);
                builder.SetChannelId("Handyman_channel_01");
            }

            notificationManager.Notify(id, builder.Build());
        }

        public void Show(string title, string body, int id, DateTime notifyTime, NotificationType type)
        {
            var intent = CreateIntent(id);
            var localNotification = new LocalNotification
            {
                Title = title,
                Body = body,
                Id = id,
                NotifyTime = notifyTime,
                IconId = NotificationIconId != 0 ? NotificationIconId : 2131165556
            };
            var serializedNotification = SerializeNotification(localNotification);

            intent.PutExtra(ScheduledAlarmHandler.LocalNotificationKey, serializedNotification);
            intent.PutExtra(ScheduledAlarmHandler.NotificationTypeKey, (int)type);

            // Request code and action both derive from id, so scheduling the same id again targets
            // the same PendingIntent and UpdateCurrent swaps in the new extras.
            var pendingIntent = PendingIntent.GetBroadcast(Context, id, intent, PendingIntentFlags.UpdateCurrent);

            var triggerTime = NotifyTimeInMilliseconds(localNotification.NotifyTime);
            // RtcWakeup reads the trigger as wall-clock milliseconds since the Unix epoch and
            // wakes the device when it fires.
            GetAlarmManager().Set(AlarmType.RtcWakeup, triggerTime, pendingIntent);
        }

        public void Cancel(int id)
        {
            var intent = CreateIntent(id);
            // Matches the PendingIntent from the timed Show because action, component and request
            // code are rebuilt from the same id.
            var pendingIntent = PendingIntent.GetBroadcast(Context, id, intent, PendingIntentFlags.CancelCurrent);
            GetAlarmManager().Cancel(pendingIntent);
            NotificationManagerCompat.From(Context).Cancel(id);
        }

        private Intent CreateIntent(int id)
        {
            // The id in the action keeps intents for different ids distinct, since Android ignores
            // extras when comparing intents.
            return new Intent(Context, typeof(ScheduledAlarmHandler))
                   .SetAction("LocalNotifierIntent" + id);
        }

        private AlarmManager GetAlarmManager()
        {
            return Context.GetSystemService(Context.AlarmService) as AlarmManager;
        }

        private string SerializeNotification(LocalNotification notification)
        {
            var xmlSerializer = new XmlSerializer(typeof(LocalNotification));
            using (var stringWriter = new StringWriter())
            {
                xmlSerializer.Serialize(stringWriter, notification);
                return stringWriter.ToString();
            }
        }

        private long NotifyTimeInMilliseconds(DateTime notifyTime)
        {
            // A DateTime whose Kind is Unspecified is treated as local time here.
            var utcTime = TimeZoneInfo.ConvertTimeToUtc(notifyTime);
            // Seconds from 0001-01-01 to 1970-01-01, that is 62,135,596,800.
            var epochDifference = (new DateTime(1970, 1, 1) - DateTime.MinValue).TotalSeconds;

            // Shifting back by that span and dividing ticks by 10,000 per millisecond gives Unix
            // milliseconds; e.g. 1970-01-01 00:00:10 UTC yields 10,000.
            var utcAlarmTimeInMillis = utcTime.AddSeconds(-epochDifference).Ticks / TimeSpan.TicksPerMillisecond;
            return utcAlarmTimeInMillis;
        }
    }
}
