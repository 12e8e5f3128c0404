using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Enums
{
    /// <summary>
    /// Settings.LisensInfo bits under the names the travel log reads them by.
    /// </summary>
    public static class LisensInfo
    {
        public const LicenseInfo GuardSystems = LicenseInfo.LicenseGuardSystems;
    }
}
