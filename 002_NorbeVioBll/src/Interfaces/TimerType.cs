/*
 * Four timer kinds. Odometer and the names ending in Timer are aliases that share the same
 * underlying values.
 */
namespace NorbeVio.Bll.Interfaces
{
    public enum TimerType
    {
        Travel,
        Work,
        Break,
        Mileage,
        Odometer = Mileage,
        TravelTimer = Travel,
        WorkTimer = Work,
        BreakTimer = Break
    }
}
