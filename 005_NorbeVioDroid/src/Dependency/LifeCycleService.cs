/*
 * Android implementation of ILifeCycleService, registered with the Xamarin.Forms
 * DependencyService. It acts on the current activity's window and task, and sends a
 * migration-confirmation broadcast to a fixed component in another package. It also hands out the
 * OkHttp-based HTTP handler.
 */
using System.Net.Http;
using Android;
using Android.Content;
using Android.Views;
using Plugin.CurrentActivity;
using NorbeVio.Core.Navigation;
using NorbeVio.Droid.CustomHttpHandler;
using static Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.LifeCycleService))]
namespace NorbeVio.Droid.Dependency
{
    public class LifeCycleService : ILifeCycleService
    {
        const string MigrationFinishedSuccessfully = "MigrationFinishedSuccessfully";

        public bool KeepScreenOn
        {
            // Reports false when there is no current activity or window.
            get => CrossCurrentActivity.Current.Activity?.Window?.Attributes?.Flags.HasFlag(WindowManagerFlags.KeepScreenOn) ?? false;
            set
            {
                // With no current activity the setter does nothing.
                var window = CrossCurrentActivity.Current.Activity?.Window;

                if (value)
                {
                    window?.AddFlags(WindowManagerFlags.KeepScreenOn);
                    return;
                }

                window?.ClearFlags(WindowManagerFlags.KeepScreenOn);
            }
        }

        public void CloseApplication()
        {
            // Moves the task to the background instead of finishing the activity, so the process
            // keeps running.
            CrossCurrentActivity.Current.Activity.MoveTaskToBack(true);
        }

        public void ConfirmSuccesfullMigrationToOldClient()
        {
            var migrationSuccessfulIntent = new Intent();
            migrationSuccessfulIntent.SetAction("com.velretia.handyman.migrate");
            migrationSuccessfulIntent.PutExtra(Intent.ExtraText, MigrationFinishedSuccessfully);
            // Lets the broadcast reach the receiver even when its package is in the stopped state.
            migrationSuccessfulIntent.AddFlags(ActivityFlags.IncludeStoppedPackages);
            migrationSuccessfulIntent.SetComponent(new ComponentName("com.velretia.handyman.ui", "com.velretia.handyman.utl.MigrateReceiver"));

            global::Android.App.Application.Context.SendBroadcast(migrationSuccessfulIntent);
        }

        public HttpMessageHandler GetHttpMessageHandler()
        {
            // A new handler on each call, with Timeout left unset.
            return new AndroidCustomHttpHandler();
        }
    }
}
