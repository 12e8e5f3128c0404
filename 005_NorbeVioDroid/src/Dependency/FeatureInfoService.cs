/*
 * Answers two device questions through the package manager. It reports whether the hardware
 * declares a camera feature. It also scans the full list of installed applications for a package
 * matching either of the two ids held in the fields.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using NorbeVio.Core.Services.Device;
using System.Linq;
using Xamarin.Forms;
using Application = Android.App.Application;

[assembly: Dependency(typeof(NorbeVio.Droid.Dependency.FeatureInfoService))]
namespace NorbeVio.Droid.Dependency
{
    class FeatureInfoService : IFeatureInfoService
    {
        string MasterLinkAppId = "com.masterlink";
        string MasterLinkAppFullId = "com.android.masterlink";

        public bool HasCamera()
        {
            return Application.Context.PackageManager.HasSystemFeature(PackageManager.FeatureCamera);
        }
        public bool IsMasterLinkAppInstalled()
        {
            return Application.Context.PackageManager.GetInstalledApplications(0).Any(info => info.PackageName == MasterLinkAppFullId || info.PackageName == MasterLinkAppId);
        }

    }
}
