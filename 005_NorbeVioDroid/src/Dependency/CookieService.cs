/*
 * Clears every cookie in the Android WebView cookie store in one synchronous call and returns an
 * already completed task.
 */
using Android.Webkit;
using NorbeVio.Core.Services.Device;
using System.Threading.Tasks;
using Xamarin.Forms;

[assembly: Dependency(typeof(NorbeVio.Droid.Dependency.CookieService))]
namespace NorbeVio.Droid.Dependency
{
    public class CookieService : ICookieService
    {
        public Task ClearCookies()
        {
            CookieManager.Instance.RemoveAllCookie();
            return Task.CompletedTask;
        }
    }
}
