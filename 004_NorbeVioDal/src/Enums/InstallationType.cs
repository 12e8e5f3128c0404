/*
 * Equipment levels 0 to 2. Installation and Tilsynsanlegg alias the first two.
 */
namespace NorbeVio.Dal.Enums
{
    public enum InstallationType
    {
        Equipment = 0,
        Site = 1,
        Location = 2,
        Installation = Equipment,
        Tilsynsanlegg = Site
    }
}
