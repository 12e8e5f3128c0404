namespace NorbeVio.Dal.Enums
{
    using System;

    /// <summary>
    /// The LicenseInfo bits under the names MaterialManager casts them to.
    /// </summary>
    [Flags]
    public enum LicenseInfoFlags
    {
        vLisensStore = (int)LicenseInfo.LicenseStore
    }
}
