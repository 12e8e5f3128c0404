/*
 * Exposes ITimerManager and ITimersCommon by forwarding every call unchanged to the manager
 * reached through the inherited _lazy field, which the base class builds from the factory given to
 * the constructor. No member adds logic, validation or state of its own. Arguments, return values
 * and exceptions pass straight through, so locking, day start and end, and timer start and stop
 * are decided entirely by the wrapped manager.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using System;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Managers
{
    public class TimerManagerWrapper : ContainerObjectWrapper<ITimerManager>, ITimerManager, ITimersCommon
    {
        /// <summary>
        /// The factory is only handed to the base class. This class never calls it itself and
        /// reaches the manager solely through _lazy.Value.
        /// </summary>
        public TimerManagerWrapper(Func<ITimerManager> factory) : base(factory) { }

        public TimerStartingInfo GetActiveTimerInfo()
        {
            return _lazy.Value.GetActiveTimerInfo();
        }

        public bool TimerIsRunningOnNonExistingOrder()
        {
            return _lazy.Value.TimerIsRunningOnNonExistingOrder();
        }

        public bool IsLocked()
        {
            return _lazy.Value.IsLocked();
        }

        public bool Unlock(string password)
        {
            return _lazy.Value.Unlock(password);
        }

        public void StartDay(StartEndDayInfo startEndDayInfo)
        {
            _lazy.Value.StartDay(startEndDayInfo);
        }

        /// <summary>
        /// The task is returned as is rather than awaited here, so a fault inside the manager
        /// surfaces only when the caller awaits the returned task.
        /// </summary>
        public Task<StartTimerAsyncResult> StartTimerAsync(TimerStartingInfo timerStartingInfo, bool discardActiveTimer)
        {
            return _lazy.Value.StartTimerAsync(timerStartingInfo, discardActiveTimer);
        }

        /// <summary>
        /// Both timestamps and both flags are forwarded in the same order, so swapping
        /// realStopDateTime and stopDateTime at a call site is not caught by this layer.
        /// </summary>
        public void StopCurrentActiveTimer(DateTime realStopDateTime, DateTime stopDateTime, bool discardActiveTimer, bool throwIfNotFound)
        {
            _lazy.Value.StopCurrentActiveTimer(realStopDateTime, stopDateTime, discardActiveTimer, throwIfNotFound);
        }

        public void EndDay(StartEndDayInfo startEndDayInfo)
        {
            _lazy.Value.EndDay(startEndDayInfo);
        }

        public TimersSummaryInfo GetTimersSummary()
        {
            return _lazy.Value.GetTimersSummary();
        }

        public bool IsDayStarted()
        {
            return _lazy.Value.IsDayStarted();
        }

        public bool IsTimersAvailable()
        {
            return _lazy.Value.IsTimersAvailable();
        }

        public ChecklistInMemory CreateChecklist(bool createForStartDay)
        {
            return _lazy.Value.CreateChecklist(createForStartDay);
        }

        public DateTime GetMinimumStartStopDateTime(bool forStartDay)
        {
            return _lazy.Value.GetMinimumStartStopDateTime(forStartDay);
        }

        public bool CanStartTravel()
        {
            return _lazy.Value.CanStartTravel();
        }

        public bool CanStartWork()
        {
            return _lazy.Value.CanStartWork();
        }

        public bool CanStartBreak()
        {
            return _lazy.Value.CanStartBreak();
        }

        /// <summary>
        /// Only forwards the check. Callers that need to discard must still pass discardActiveTimer
        /// to StartTimerAsync or StopCurrentActiveTimer themselves.
        /// </summary>
        public bool DiscardTimerRequired(DateTime newTimerStartDateTime)
        {
            return  _lazy.Value.DiscardTimerRequired(newTimerStartDateTime);
        }

        public bool CanUnlock(string password)
        {
            return  _lazy.Value.CanUnlock(password);
        }

        public bool IsTimerMenuAvailableInList(OrderModel order)
        {
            return _lazy.Value.IsTimerMenuAvailableInList(order);
        }
    }
}
