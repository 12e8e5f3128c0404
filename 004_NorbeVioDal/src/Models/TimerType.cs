/*
 * Timer kinds are numbered implicitly from 0: Travel is 0 and StartDay is 4.
 */
namespace NorbeVio.Dal.Models
{
    public enum TimerType
    {
        Travel,
        Work,
        Mileage,
        Break,
        StartDay
    }
}
