/*
 * Extends ITimersCommon with starting and stopping timers and the odometer, discarding the current
 * timer of a given type, and reading or updating a timer entry by hcId.
 */
using Plugin.Settings;
using NorbeVio.Bll.Models;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface ISimpleTimersManager : ITimersCommon
    {
        TimerModel GetTimerModel(int hcId);
        Task StartTimer(SimpleTimerStartingInfo startingInfo);
        Task StartOdometer(SimpleTimerStartingInfo timerStartingInfo);
        Task StopTimer(SimpleTimerStoppingInfo stoppingInfo, TimerType timerType);
        Task StopOdometer();
        void UpdateTimerEntry(TimerModel hcTimerModel, SimpleTimerStoppingInfo timerEntryInfo);
        Task DiscardCurrentTimer(TimerType timerType);
    }
}
