/*
 * Members without a value continue from 1, so WorkOnly is 2 and Always is 3.
 */
namespace NorbeVio.Dal.Models
{
    public enum TimerAutoTaskActivationMode
    {
        TravelOnly = 1,
        WorkOnly,
        Always,
        BothTravelAndWork = 4,
        Travel = 5,
        Work = 6
    }
}
