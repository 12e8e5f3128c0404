/*
 * Reads stored timer rows and turns them into TimerStartingInfo objects, and reads two view
 * repositories for timer availability and daily totals. It maps timer types between the data
 * layer, this layer and start/stop event types, and trims seconds from times according to the
 * settings. When a travel or work timer starts, it can also activate the appointment task on that
 * order. GetTimersSummary ties the reads together by combining the durations row with the active,
 * simultaneous-break and odometer lookups. The protected fields and helpers are available to
 * derived classes.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using Plugin.Geolocator.Abstractions;
using System;
using System.ComponentModel;
using TimerType = NorbeVio.Bll.Interfaces.TimerType;

namespace NorbeVio.Bll.Managers
{
    public class TimersCommon : ITimersCommon
    {
        protected readonly ISettingsManager _settingsManager;
        protected readonly IAppointmentRepository _appointmentRepo;
        protected readonly ISharedPreferences _preferences;
        protected readonly ITimerRepository _timerRepository;
        protected readonly ITMSAvailableTimersViewRepository _availableTimersViewRepository;
        protected readonly ITMSTimerDayDurationsViewRepository _dayDurationsViewRepository;
        protected readonly ISyncHelper _syncHelper;

        public TimersCommon(ISettingsManager settingsManager,
            IAppointmentRepository appointmentRepo,
            ISharedPreferences preferences,
            ITimerRepository timerRepository,
            ITMSAvailableTimersViewRepository availableTimersViewRepository,
            ITMSTimerDayDurationsViewRepository dayDurationsViewRepository,
            ISyncHelper syncHelper)
        {
            _settingsManager = settingsManager;
            _appointmentRepo = appointmentRepo;
            _preferences = preferences;
            _timerRepository = timerRepository;
            _availableTimersViewRepository = availableTimersViewRepository;
            _dayDurationsViewRepository = dayDurationsViewRepository;
            _syncHelper = syncHelper;
        }

        #region Help functions

        /// <summary>
        /// Returns null for a null row, so callers can pass a FirstOrDefault result straight in.
        /// </summary>
        private TimerStartingInfo GetTimerInfo(Timer timer)
        {
            if (timer == null)
                return null;

            // Travel is the fallback when timer.Type matches none of the four cases below.
            TimerType type = TimerType.Travel;
            switch (timer.Type)
            {
                case Dal.Models.TimerType.Travel:
                    type = TimerType.Travel;
                    break;
                case Dal.Models.TimerType.Work:
                    type = TimerType.Work;
                    break;
                case Dal.Models.TimerType.Break:
                    type = TimerType.Break;
                    break;
                case Dal.Models.TimerType.Mileage:
                    type = TimerType.Mileage;
                    break;
            }

            // Coordinates are stored as integers scaled by one million, so 59123456 becomes
            // 59.123456.
            var position = new Position(timer.Latitude / 1e6, timer.Longitude / 1e6);
            return new TimerStartingInfo(timer.StartDateTime, type, timer.FR_Order, timer.FR_SalaryCode,
                timer.FR_IncomeCategory)
            {
                EquipmentId = timer.FR_Installation,
                Grouping1 = timer.KB1,
                Grouping2 = timer.KB2,
                Grouping3 = timer.Fase,
                Info = timer.Info,
                Position = position,
                StartMileage = timer.StartMileage
            };
        }

        /// <summary>
        /// Travel or work wins over break. When a break runs alongside a work timer, the work timer
        /// is reported here, and the break is reported by GetSimultaneousBreakTimerInfo instead.
        /// Mileage rows are never returned by this method.
        /// </summary>
        public TimerStartingInfo GetActiveTimerInfo()
        {
            var timer = _timerRepository.FirstOrDefault(t =>
                t.Type == Dal.Models.TimerType.Travel || t.Type == Dal.Models.TimerType.Work);
            if (timer == null)
                timer = _timerRepository.FirstOrDefault(t =>
                    t.Type == Dal.Models.TimerType.Break);

            return GetTimerInfo(timer);
        }

        /// <summary>
        /// Returns simultaneous break timer info if active travel or work timer exists.
        /// </summary>
        /// <returns></returns>
        public TimerStartingInfo GetSimultaneousBreakTimerInfo()
        {
            // This first query only tests whether a travel or work timer exists. Its result is
            // replaced by the break lookup below.
            var timer = _timerRepository.FirstOrDefault(t =>
                t.Type == Dal.Models.TimerType.Travel || t.Type == Dal.Models.TimerType.Work);

            if (timer == null)
                return null;

            // Can still be null when no break row exists; GetTimerInfo then returns null.
            timer = _timerRepository.FirstOrDefault(t => t.Type == Dal.Models.TimerType.Break);
            return GetTimerInfo(timer);
        }

        public TimerStartingInfo GetOdometerTimerInfo()
        {
            var timer = _timerRepository.FirstOrDefault(t =>
                t.Type == Dal.Models.TimerType.Mileage);
            return timer == null ? null : GetTimerInfo(timer);
        }

        public bool IsTimersAvailable()
        {
            // Only the first row of the view is read. The result is true when any of the break,
            // work or travel counts is above zero, and false when the row is missing. Mileage is
            // not part of the check.
            var states = _availableTimersViewRepository.FirstOrDefault();
            if (states != null && (states.BreakTimers > 0 || states.WorkTimers > 0 || states.TravelTimers > 0))
                return true;
            return false;
        }

        public TimersSummaryInfo GetTimersSummary()
        {
            // The view is expected to return a row here, because its fields are read without a
            // null check.
            var durations = _dayDurationsViewRepository.FirstOrDefault();

            // Durations are stored in hours, so a WorkDuration of 1.5 becomes a WorkTotal of 1
            // hour 30 minutes. Each of the three info lookups below queries the timer repository
            // separately.
            return new TimersSummaryInfo
            {
                BreakTotal = TimeSpan.FromHours(durations.BreakDuration),
                TravelTotal = TimeSpan.FromHours(durations.TravelDuration),
                WorkTotal = TimeSpan.FromHours(durations.WorkDuration),
                ActiveTimerInfo = GetActiveTimerInfo(),
                SimultaneousBreakTimerInfo = GetSimultaneousBreakTimerInfo(),
                OdometerTimerInfo = GetOdometerTimerInfo()
            };
        }

        /// <summary>
        /// Maps a stored timer type to its stop event. Any value outside the four known types
        /// throws InvalidEnumArgumentException rather than falling back.
        /// </summary>
        protected TimerEventType ToStopTimerEventType(Dal.Models.TimerType timerType)
        {
            switch (timerType)
            {
                case Dal.Models.TimerType.Travel:
                    return TimerEventType.StopTravel;
                case Dal.Models.TimerType.Work:
                    return TimerEventType.StopWork;
                case Dal.Models.TimerType.Break:
                    return TimerEventType.StopBreak;
                case Dal.Models.TimerType.Mileage:
                    return TimerEventType.StopMileage;

                default:
                    throw new InvalidEnumArgumentException(nameof(timerType), (int) timerType, typeof(Dal.Models.TimerType));
            }
        }

        /// <summary>
        /// Start-event counterpart of ToStopTimerEventType, with the same four cases and the same
        /// exception for other values.
        /// </summary>
        protected TimerEventType ToStartTimerEventType(Dal.Models.TimerType timerType)
        {
            switch (timerType)
            {
                case Dal.Models.TimerType.Travel:
                    return TimerEventType.StartTravel;
                case Dal.Models.TimerType.Work:
                    return TimerEventType.StartWork;
                case Dal.Models.TimerType.Break:
                    return TimerEventType.StartBreak;
                case Dal.Models.TimerType.Mileage:
                    return TimerEventType.StartMileage;

                default:
                    throw new InvalidEnumArgumentException(nameof(timerType), (int)timerType, typeof(Dal.Models.TimerType));
            }
        }

        /// <summary>
        /// Converts this layer's type to the stored type. Any other value throws.
        /// </summary>
        protected Dal.Models.TimerType ToTimerType(TimerType kind)
        {
            switch (kind)
            {
                case TimerType.Break:
                    return Dal.Models.TimerType.Break;
                case TimerType.Travel:
                    return Dal.Models.TimerType.Travel;
                case TimerType.Work:
                    return Dal.Models.TimerType.Work;
                case TimerType.Mileage:
                    return Dal.Models.TimerType.Mileage;
                default:
                    throw new InvalidEnumArgumentException(nameof(kind), (int)kind, typeof(Dal.Models.TimerType));
            }
        }

        /// <summary>
        /// Reverse of ToTimerType. Unlike GetTimerInfo, which falls back to Travel, this throws on
        /// an unknown stored type.
        /// </summary>
        protected TimerType ToBllTimerType(Dal.Models.TimerType timerType)
        {
            switch (timerType)
            {
                case Dal.Models.TimerType.Break:
                    return TimerType.Break;
                case Dal.Models.TimerType.Travel:
                    return TimerType.Travel;
                case Dal.Models.TimerType.Work:
                    return TimerType.Work;
                case Dal.Models.TimerType.Mileage:
                    return TimerType.Mileage;
                default:
                    throw new InvalidEnumArgumentException(nameof(timerType), (int)timerType, typeof(Dal.Models.TimerType));
            }
        }

        /// <summary>
        /// Dates that IsValueSet reports as unset are returned untouched. Otherwise seconds are
        /// dropped unless the ExactMinutes flag is set in the TMS settings. For example, 10:15:42
        /// becomes 10:15:00 without the flag and stays 10:15:42 with it.
        /// </summary>
        protected DateTime SkipSecondsIfRequired(DateTime dt)
        {
            if (!dt.IsValueSet())
                return dt;

            if (!_settingsManager.GetSettings().TmsSettingsEnum.HasFlag(Dal.Enums.TmsSettings.ExactMinutes))
                dt = SkipSeconds(dt);
            return dt;
        }

        /// <summary>
        /// Rebuilding from the components also drops milliseconds and yields
        /// DateTimeKind.Unspecified. For example, 10:15:42.350 becomes 10:15:00.000.
        /// </summary>
        public static DateTime SkipSeconds(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, 0);
        }

        /// <summary>
        /// Keeps whole seconds but drops sub-second ticks. For example, 10:15:42.350 becomes
        /// 10:15:42. The Kind is again Unspecified.
        /// </summary>
        protected static DateTime SkipMiliSeconds(DateTime dt)
        {
            return new DateTime(dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
        }

        /// <summary>
        /// Acts only when AutoTimerTaskActivation covers the timer's type: Travel or
        /// BothTravelAndWork for travel timers, and Work or BothTravelAndWork for work timers.
        /// Break and mileage timers never change tasks.
        /// </summary>
        protected void UpdateTasksWhenTimerStarted(TimerType timerType, int orderId)
        {
            // TMS Auto task activation
            if ((timerType == TimerType.Travel &&
                 (_settingsManager.GetSettings().AutoTimerTaskActivation == TimerAutoTaskActivationMode.Travel ||
                  _settingsManager.GetSettings().AutoTimerTaskActivation == TimerAutoTaskActivationMode.BothTravelAndWork)) ||
                (timerType == TimerType.Work &&
                 (_settingsManager.GetSettings().AutoTimerTaskActivation == TimerAutoTaskActivationMode.Work ||
                  _settingsManager.GetSettings().AutoTimerTaskActivation == TimerAutoTaskActivationMode.BothTravelAndWork)))
            {
                var oldTaskStatus = AppointmentTaskStatus.NotStarted;
                // Zero means no task is currently active, so there is nothing to pause.
                var taskId = _appointmentRepo.GetActiveTaskId();
                if (taskId != 0)
                {
                    var activeTask = _appointmentRepo.FindById(taskId);
                    // If the active task already belongs to this order, the method returns at
                    // once. Nothing is updated and no status change is synced.
                    if (activeTask.FrOrdre == orderId)
                        return;

                    // The active task on another order is paused first, so at most this one task
                    // is deactivated before another is made active.
                    activeTask.TaskStatus = AppointmentTaskStatus.Paused;
                    // A row still flagged New keeps that flag so it stays a new record. Any other
                    // flag becomes Changed.
                    activeTask.ChangeFlag = activeTask.ChangeFlag == Dal.Enums.AppointmentChangeFlag.New
                        ? Dal.Enums.AppointmentChangeFlag.New
                        : Dal.Enums.AppointmentChangeFlag.Changed;
                    _appointmentRepo.Update(activeTask);
                }

                // Picks the first task on the order that is neither completed nor flagged deleted.
                // If none exists, the paused task above stays paused and no new task is activated.
                var taskOnOrder = _appointmentRepo.FirstOrDefault(t =>
                    t.FrOrdre == orderId && t.TaskStatus != AppointmentTaskStatus.Completed &&
                    t.ChangeFlag != Dal.Enums.AppointmentChangeFlag.Deleted);

                if (taskOnOrder != null)
                {
                    // The previous status is captured before it is overwritten, so the sync call
                    // can report the transition from that status.
                    oldTaskStatus = taskOnOrder.TaskStatus;
                    taskOnOrder.TaskStatus = AppointmentTaskStatus.Active;
                    taskOnOrder.ChangeFlag = taskOnOrder.ChangeFlag == Dal.Enums.AppointmentChangeFlag.New
                        ? Dal.Enums.AppointmentChangeFlag.New
                        : Dal.Enums.AppointmentChangeFlag.Changed;
                    // The actual start time is set only on the first activation, using the current
                    // time without seconds. Later activations keep the original value.
                    taskOnOrder.ActualStartDateConverted = taskOnOrder.ActualStartDateConverted == null
                        ? DateHelper.GetCurrentDateTimeWithNoSeconds()
                        : taskOnOrder.ActualStartDateConverted;

                    _appointmentRepo.Update(taskOnOrder);
                    // The local update is saved first. The sync call then runs without being
                    // awaited, and the method returns without waiting for it. The last argument
                    // passes whether the order id is negative.
                    Core.Helpers.ThreadHelper.FireAndForget(() =>
                        _syncHelper.ChangeTaskStatusAsync(taskOnOrder.IdAppointment, oldTaskStatus, taskOnOrder.FrOrdre < 0));
                }
            }
        }
        #endregion
    }
}
