/*
 * Week hour norms 0 to 3. _40 aliases Normal and FixedValue aliases Fixed.
 */
namespace NorbeVio.Dal.Enums
{
    public enum NormOfWeekHours
    {
        Normal = 0,
        Fixed = 1,
        Variable = 2,
        Absence = 3,
        _40 = Normal,
        FixedValue = Fixed
    }
}
