/*
 * Shows a message as a long Android toast using the application context and returns an already
 * completed task.
 */
using System.Threading.Tasks;
using Android.App;
using Android.Widget;
using NorbeVio.Core.Services.Notification;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.ToastService))]
namespace NorbeVio.Droid.Dependency
{
    class ToastService : IToast
    {
        public Task Show(string message)
        {
            Toast.MakeText(Application.Context, message, ToastLength.Long).Show();
            return Task.CompletedTask;
        }
    }
}
