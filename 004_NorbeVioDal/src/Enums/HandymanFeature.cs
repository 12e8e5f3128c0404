namespace NorbeVio.Dal.Enums
{
    /// <summary>
    /// LicenseInfo bits under the names the equipment list reads them by.
    /// </summary>
    public static class HandymanFeature
    {
        public const LicenseInfo EquipmentFull = LicenseInfo.LicenseService;
    }
}
