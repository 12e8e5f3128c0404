/*
 * Reports whether the screen is in landscape or portrait from the rotation of the default display.
 * The assembly-level Dependency attribute registers the class so shared Xamarin.Forms code can
 * resolve it through DependencyService.
 */
using Xamarin.Forms;
using Android.App;
using Android.Runtime;
using Android.Views;
using Android.Content;
using NorbeVio.Core.Navigation;

[assembly: Xamarin.Forms.Dependency(typeof(NorbeVio.Droid.Dependency.DeviceOrientationImplementation))]
namespace NorbeVio.Droid.Dependency
{
    public class DeviceOrientationImplementation : IGetDeviceOrientation
    {
        #region Public Methods
        public DeviceOrientation GetDeviceOrientation()
        {
            // Quellcode: https://developer.xamarin.com/recipes/android/os_device_info/display/get_device_orientation/
            IWindowManager windowManager = global::Android.App.Application.Context.GetSystemService(Context.WindowService).JavaCast<IWindowManager>();
            // Rotation90 and Rotation270 map to Landscape, while Rotation0 and Rotation180 map to
            // Portrait.
            SurfaceOrientation rotation = windowManager.DefaultDisplay.Rotation;

            // erzeuge Flag
            return rotation == SurfaceOrientation.Rotation90 || rotation == SurfaceOrientation.Rotation270 ? DeviceOrientation.Landscape : DeviceOrientation.Portrait;
        }
        #endregion
    }
}
