using System;
using System.Threading.Tasks;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace NorbeVio.Core.Helpers
{
    public static class PermissionsHelper
    {
        /// <summary>
        /// Returns false if requesting throws. Any exception is swallowed.
        /// </summary>
        public static async Task<bool> RequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            var granted = false;

            try
            {
                await ThreadHelper.BeginInvokeOnMainThread<Task>(async () =>
                {
                    var status = await Permissions.RequestAsync<TPermission>();
                    granted = status == PermissionStatus.Granted;
                });
            }
            catch (Exception)
            {
            }


            return granted;
        }

        //Android needs Manifest declarations for any permissions used
        //Plist descriptions for iOS (Privacy - Location When In Use Usage Description)
        //NOTE: pulled from https://github.com/xamarin/Essentials/issues/1003#issuecomment-738278745
        public static async Task<bool> CheckAndRequestAsync<TPermission>() where TPermission : Permissions.BasePermission, new()
        {
            try
            {
                // Checking first means an already granted permission is never requested again.
                var status = await Permissions.CheckStatusAsync<TPermission>();
                if (status != PermissionStatus.Granted)
                {
                    /*
                     * Starting on iOS 14, the heading and location updates can't happen at the same time on the same thread - in EssentialsLibrary v1.5.3
                     * then commonly used UIApplication.SharedApplication.KeyWindow.RootViewController.PresentViewController
                     * to show UI OnMainThread shows error about being unable to start 
                     * which is ok since location and heading services are supposed to be on their own dedicated thread
                     * Let's just launch the permission popup and wait for response
                    */
                    if (Device.RuntimePlatform == Device.iOS && DeviceInfo.Version.Major >= 14 && typeof(TPermission) == typeof(Permissions.LocationWhenInUse))
                    {
                        //launch permission popup - essentials doesn't account for calling await Permissions.CheckStatusAsync before CLLocationManager is setup to not perform AuthorizeUpdates would prevent the popup from showing in iOS 14 - we can't know whether the popup will show yet so we directly call PresentViewController which is what essential also does
                        //NOTE: this shouldn't interfere with UI flow when the popup isn't shown because GetLocation and GetHeading services are on their own dedicated thread now as necessitated by iOS 14
                        var waitTask = Permissions.RequestAsync<TPermission>();

                        //wait for permission status to find out whether the popup was shown
                        //NOTE: we could not wait for popup results and just let app continue init, but then we'll need a way to reinit the GetLocation and GetHeading services upon closing the popup
                        status = await Permissions.CheckStatusAsync<TPermission>();
                        // Polls every 50 ms while the status is Unknown. There is no timeout, so
                        // this waits as long as the status stays Unknown.
                        while (status == PermissionStatus.Unknown)
                        {
                            await Task.Delay(50);
                            status = await Permissions.CheckStatusAsync<TPermission>();
                        }
                    }
                    else
                    {
                        // The result is ignored because the status is read again below.
                        await RequestAsync<TPermission>();
                    }

                }

                // Re-read after either branch, so the return reflects the final status.
                status = await Permissions.CheckStatusAsync<TPermission>();
                return status == PermissionStatus.Granted;
            }
            catch (Exception ex)
            {
                // Any exception is reported as not granted.
                return false;
            }
        }
    }
}
