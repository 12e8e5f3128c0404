/*
 * Supplies the app's version name and a device description string.
 */
using Android.Content.PM;
using Android.OS;
using NorbeVio.Core.Services.Device;
using static Android.App.Application;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.VersionProvider))]
namespace NorbeVio.Droid.Dependency
{
    internal class VersionProvider : IVersionProvider
    {
        public string Version
        {
            get
            {
                // Read from the package manager on every access.
                var pInfo = Context.PackageManager.GetPackageInfo(Context.PackageName, 0);
                return pInfo.VersionName;
            }
        }

        public string OsInfo
        {
            get
            {
                var release = Build.VERSION.Release;
                // Gives the device model, followed in parentheses by the Android release and the
                // app version name.
                return Build.Model + " (Android " + release + ", Handyman " + Version + ")";
            }
        }

        public bool IsIphoneX()
        {
            // Always false on Android.
            return false;
        }
    }
}
