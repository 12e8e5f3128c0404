/*
 * Base of ISimpleTimersManager and ITimerManager; returns the active timer's starting info.
 */
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ITimersCommon
    {
        TimerStartingInfo GetActiveTimerInfo();
    }
}
