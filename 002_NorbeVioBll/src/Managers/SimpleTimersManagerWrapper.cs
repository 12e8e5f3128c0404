/*
 * Exposes `ISimpleTimersManager` and `ITimersCommon` by passing every call, with its arguments,
 * straight to the instance held in the base class's `_lazy` member. That member is set up from the
 * factory given to the constructor. The tasks from the start, stop and discard operations are
 * returned as they are. Awaiting the wrapper therefore awaits the underlying manager, and any
 * fault reaches the caller unchanged.
 */
using System;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Managers
{
    public class SimpleTimersManagerWrapper : ContainerObjectWrapper<ISimpleTimersManager>, ISimpleTimersManager, ITimersCommon
    {
        public TimerStartingInfo GetActiveTimerInfo()
        {
            return _lazy.Value.GetActiveTimerInfo();
        }


        public TimerModel GetTimerModel(int hcId)
        {
            return _lazy.Value.GetTimerModel(hcId);
        }

        public System.Threading.Tasks.Task StartTimer(SimpleTimerStartingInfo startingInfo)
        {
            return _lazy.Value.StartTimer(startingInfo);
        }

        public System.Threading.Tasks.Task StartOdometer(SimpleTimerStartingInfo timerStartingInfo)
        {
            return _lazy.Value.StartOdometer(timerStartingInfo);
        }

        public System.Threading.Tasks.Task StopTimer(SimpleTimerStoppingInfo stoppingInfo, TimerType timerType)
        {
            return _lazy.Value.StopTimer(stoppingInfo, timerType);
        }

        public System.Threading.Tasks.Task StopOdometer()
        {
            return _lazy.Value.StopOdometer();
        }

        public void UpdateTimerEntry(TimerModel hcTimerModel, SimpleTimerStoppingInfo timerEntryInfo)
        {
            _lazy.Value.UpdateTimerEntry(hcTimerModel, timerEntryInfo);
        }


        public System.Threading.Tasks.Task DiscardCurrentTimer(TimerType timerType)
        {
            return _lazy.Value.DiscardCurrentTimer(timerType);
        }

        /// <summary>
        /// The factory is handed to the base class; this wrapper keeps no state of its own besides
        /// what the base holds.
        /// </summary>
        public SimpleTimersManagerWrapper(Func<ISimpleTimersManager> factory) : base(factory) { }
    }
}
