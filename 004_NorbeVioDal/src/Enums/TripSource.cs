/*
 * Trip sources 0 to 2. GUARD (0) is the default value.
 */
namespace NorbeVio.Dal.Enums
{
    public enum TripSource
    {
        GUARD = 0,
        ABAX = 1,
        GPS = 2
    }
}
