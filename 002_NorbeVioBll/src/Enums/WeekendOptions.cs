/*
 * Bit flags for weekend days, combined with the | operator.
 */
namespace NorbeVio.Bll.Enums
{
    [System.Flags]
    public enum WeekendOptions
    {
        /// <summary>
        /// Because No is zero, HasFlag(No) is true for every value.
        /// </summary>
        No = 0,
        Saturdays = 1,
        Sundays = 2,
        /// <summary>
        /// FullWeekend is 1 + 2 = 3, the same value as Saturdays | Sundays.
        /// </summary>
        FullWeekend = Saturdays + Sundays
    }
}
