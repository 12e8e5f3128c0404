/*
 * Units 0 to 3. Time (0) is the default value.
 */
namespace NorbeVio.Dal.Enums
{
    public enum UnitsOfMeasure
    {
        Time = 0,
        Amount = 1,
        Days = 2,
        Kilometers = 3,
    }
}
