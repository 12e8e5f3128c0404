namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// LicenseInfo bits under the names the main menu gates its modules by.
    /// </summary>
    public static class LicenceTablet
    {
        public const LicenseInfo FUNCTION_STORE_ORDERING = LicenseInfo.LicenseStore;
        public const LicenseInfo FUNCTION_ONTABLET_MOBILITY = LicenseInfo.LicenseService;
        public const LicenseInfo FUNCTION_HOURS_AND_COSTS_EXTENDED = LicenseInfo.LicenseMultiHoursCosts;
        public const LicenseInfo FUNCTION_URL_CIRCUIT_LIST = LicenseInfo.LicenseCircuitList;
    }
}
