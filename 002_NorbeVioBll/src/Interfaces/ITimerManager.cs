/*
 * Extends ITimersCommon with the day-level timer workflow. This covers starting and ending the
 * day, starting and stopping timers, password locking, a summary, checklists for starting or
 * ending the day, and checks for which timer kinds may start.
 */
using NorbeVio.Bll.Managers;
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface ITimerManager : ITimersCommon
    {
        bool TimerIsRunningOnNonExistingOrder();
        bool IsLocked();
        bool Unlock(string password);
        void StartDay(StartEndDayInfo startEndDayInfo);
        Task<StartTimerAsyncResult> StartTimerAsync(TimerStartingInfo timerStartingInfo, bool discardActiveTimer);
        /// <summary>
        /// Takes both a real stop time and a stop time, plus flags for discarding the timer and for
        /// throwing if no timer is found.
        /// </summary>
        void StopCurrentActiveTimer(DateTime realStopDateTime, DateTime stopDateTime, bool discardActiveTimer, bool throwIfNotFound);
        void EndDay(StartEndDayInfo startEndDayInfo);
        TimersSummaryInfo GetTimersSummary();
        bool IsDayStarted();
        bool IsTimersAvailable();
        ChecklistInMemory CreateChecklist(bool createForStartDay);
        DateTime GetMinimumStartStopDateTime(bool forStartDay);
        bool CanStartTravel();
        bool CanStartWork();
        bool CanStartBreak();
        bool DiscardTimerRequired(DateTime newTimerStartDateTime);
        bool CanUnlock(string password);
        bool IsTimerMenuAvailableInList(OrderModel order);
    }
}
