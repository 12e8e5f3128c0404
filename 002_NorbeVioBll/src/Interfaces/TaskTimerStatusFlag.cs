/*
 * Timer status codes: StopMode is -1, and the three timer kinds are 1 to 3.
 */
namespace NorbeVio.Bll.Interfaces
{
    public enum TaskTimerStatusFlag
    {
        StopMode = -1,
        TravelTimer = 1,
        WorkTimer = 2,
        BreakTimer = 3
    }
}
