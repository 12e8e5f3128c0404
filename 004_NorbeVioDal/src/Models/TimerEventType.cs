/*
 * Numbers the events 1 to 10 from StartDay. DateSlutt is an alias of EndDay (8) and DateTrav an
 * alias of StartDay (1).
 */
namespace NorbeVio.Dal.Models
{
    public enum TimerEventType
    {
        StartDay = 1,

        StartTravel,

        StopTravel,

        StartWork,

        StopWork,

        StartBreak,

        StopBreak,

        EndDay,

        StartMileage,

        StopMileage,
        DateSlutt = EndDay,
        DateTrav = StartDay
    }
}
