/*
 * Time entry kinds 0 to 8. Both Unknown (0) and None (8) exist.
 */
namespace NorbeVio.Dal.Enums
{
    public enum TimeRegistrationType
    {
        Unknown = 0,
        Travel = 1,
        Work = 2,
        Break = 3,
        StartDay = 4,
        EndDay = 5,
        Holiday = 6,
        Sickness = 7,
        None = 8
    }
}
