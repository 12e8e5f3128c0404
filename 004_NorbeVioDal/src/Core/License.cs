namespace NorbeVio.Dal.Core
{
    using NorbeVio.Dal.Enums;

    /// <summary>
    /// LicenseInfo bits under the names StoreUpdateManager reads them by.
    /// </summary>
    public static class License
    {
        public static class LisensFlags
        {
            public const LicenseInfo HPCLager = LicenseInfo.LicenseStore;
        }
    }
}
