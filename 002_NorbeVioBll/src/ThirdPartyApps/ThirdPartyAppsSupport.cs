/*
 * Reports both third-party apps as not installed; each property returns a constant false.
 */
using NorbeVio.Resource;
using Xamarin.Essentials;

namespace NorbeVio.Bll.ThirdPartyApps
{
    public class ThirdPartyAppsSupport : IThirdPartyAppsSupport
    {
        public bool MasterLinkInstalled
        {
            get => false;
        }

        public bool EuroLinkInstalled
        {
            get => false;
        }
    }
}
