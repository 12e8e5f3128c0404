// Stand-in for Syncfusion.Licensing (Syncfusion's licence registration). It accepts no key: a key handed
// to it is refused and reported; the stand-in controls draw nothing either way.
using System;

namespace Syncfusion.Licensing
{
    public static class SyncfusionLicenseProvider
    {
        public static void RegisterLicense(string licenseKey)
        {
            Console.WriteLine("Syncfusion stand-in: licence key refused.");
        }
    }
}
