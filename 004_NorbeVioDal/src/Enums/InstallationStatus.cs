/*
 * Equipment states 0 to 9. ACTIVE, Operational and Operative all equal Installed (1), so ToString
 * of 1 may return any of these four names.
 */
namespace NorbeVio.Dal.Enums
{
    public enum InstallationStatus
    {
        New = 0,
        Installed = 1,
        Paused = 2,
        Historical = 3,
        Alarm = 4,
        Alarm24hours = 5,
        Scrapped = 6,
        ToBeScrapped = 7,
        Undefined = 8,
        WrittenOff = 9,
        ACTIVE = Installed,
        Operational = Installed,
        Operative = Installed
    }
}
