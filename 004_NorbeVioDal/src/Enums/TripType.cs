/*
 * Trip purposes 0 to 2. WORK (0) is the default value.
 */
namespace NorbeVio.Dal.Enums
{
    public enum TripType
    {
        WORK = 0,
        PRIVATE = 1,
        COMMUTE = 2,
    }
}
