/*
 * Tracks a worker's day and the timers that run within it. A Timer row of type StartDay marks an
 * open day, and the first row of any other type is treated as the running timer. StartTimerAsync
 * first stops whatever timer is running, turning it into an hours record unless it is discarded,
 * then stores a new Timer row and a start TimerEvent. StartDay must follow StartTimerAsync because
 * it dates its marker from that running timer; EndDay stops the running timer and deletes every
 * day marker. Each start saves its time into local settings as TMSLastTimerStartTime, which
 * GetMinimumStartStopDateTime later returns. IsLocked and Unlock depend on the day marker and on
 * the IsUnlockedByTimer preference.
 */
using NorbeVio.Bll.Enums;
using System;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Messages;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using Plugin.Geolocator.Abstractions;
using Timer = NorbeVio.Dal.Models.Timer;
using TimerType = NorbeVio.Dal.Models.TimerType;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Inherits _timerRepository, _preferences and _syncHelper from TimersCommon, along with
    /// helpers such as SkipSecondsIfRequired and the timer-type converters used below.
    /// </summary>
    public class TimerManager : TimersCommon, ITimerManager
    {
        private readonly IHoursAndCostsRepository _hoursAndCostsRepository;
        private readonly ITimerEventRepository _timerEventRepository;
        private readonly IHoursAndCostsManager _hoursAndCostsManager;
        private readonly IChecklistRepository _checklistRepository;
        private readonly ILonnsArtRepository _lonnsArtRepo;
        private readonly IOrderRepository _orderRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly IDialogService _dialogService;
        private readonly IOrderManager _orderManager;
        private readonly IMessenger _messenger;

        /// <summary>
        /// The settings manager goes to the base class and is also kept here, so both read the same
        /// settings source.
        /// </summary>
        public TimerManager(ITMSAvailableTimersViewRepository availableTimersViewRepository,
            ITMSTimerDayDurationsViewRepository dayDurationsViewRepository,
            IHoursAndCostsRepository hoursAndCostsRepository,
            ITimerEventRepository timerEventRepository,
            IHoursAndCostsManager hoursAndCostsManager,
            IChecklistRepository checklistRepository,
            IAppointmentRepository appointmentRepo,
            ITimerRepository timerRepository,
            ILonnsArtRepository lonnsArtRepo,
            IOrderRepository orderRepository,
            ISettingsManager settingsManager,
            ISharedPreferences preferences,
            IDialogService dialogService,
            IOrderManager orderManager,
            ISyncHelper syncHelper,
            IMessenger messenger)
            : base(settingsManager, appointmentRepo, preferences, timerRepository, availableTimersViewRepository, dayDurationsViewRepository, syncHelper)
        {
            _hoursAndCostsRepository = hoursAndCostsRepository;
            _hoursAndCostsManager = hoursAndCostsManager;
            _timerEventRepository = timerEventRepository;
            _checklistRepository = checklistRepository;
            _orderRepository = orderRepository;
            _settingsManager = settingsManager;
            _dialogService = dialogService;
            _lonnsArtRepo = lonnsArtRepo;
            _orderManager = orderManager;
            _messenger = messenger;
        }

        /// <summary>
        /// Returns false when no timer is running, and true only when the running timer's FR_Order
        /// cannot be loaded by GetOrder.
        /// </summary>
        public bool TimerIsRunningOnNonExistingOrder()
        {
            var timer = _timerRepository.FirstOrDefault(t => t.Type != TimerType.StartDay);
            if (timer == null)
            {
                return false;
            }

            return _orderRepository.GetOrder(timer.FR_Order) == null;
        }

        public bool IsLocked()
        {
            // Starting a day clears this condition, so IsLocked is true only before StartDay runs
            // or after EndDay has removed the markers.
            var dayNotStarted = !IsDayStarted();
            var isTmsExclusiveMode = _settingsManager.GetSettings().TMSRestrictAccessType == 1;
            // Mode 2 locks only while a sync password exists and nothing has unlocked the app;
            // with an empty SyncPassword this part is false.
            var isTmsAndTimerNotUnlocked = _settingsManager.GetSettings().TMSRestrictAccessType == 2
                                           && !string.IsNullOrEmpty(_preferences.SyncPassword)
                                           && !_preferences.IsUnlockedByTimer;
            var afterTimerSet = _settingsManager.GetSettings().TmsAndContinuousTimersInUse;
            // All three parts must hold. For example, with continuous timers on, no day started
            // and restrict type 1, the app is locked even if it was unlocked before.
            return afterTimerSet && dayNotStarted && (isTmsExclusiveMode || isTmsAndTimerNotUnlocked);
        }

        /// <summary>
        /// Accepts the password either as typed or after encryption with the shared key, so a match
        /// works whether the stored value is plain or encrypted.
        /// </summary>
        public bool CanUnlock(string password)
        {
            return password == _preferences.SyncPassword
                   || EncryptionHelper.EncryptSyncPassword(password, SharedConstants.EncryptSyncPasswordCodeKey) == _preferences.SyncPassword;
        }

        public bool Unlock(string password)
        {
            // On success the flag is saved and a lock-state message is sent, so listeners can
            // query IsLocked again.
            if (CanUnlock(password))
            {
                _preferences.IsUnlockedByTimer = true;
                _messenger.Send(new AppLockStateChangedMessage(), null);
                return true;
            }

            return false;
        }

        public void StartDay(StartEndDayInfo startEndDayInfo)
        {
            // Only one day may be open; a second call without EndDay in between throws.
            if (_timerRepository.Any(t => t.Type == TimerType.StartDay))
            {
                throw new InvalidOperationException($"{nameof(StartDay)} can't be called if other day is already started.");
            }

            // this method is supposed to be called after StartTimerAsync because it assumes that a timer
            // is active to obtain the StartDateTime in the TimerEvent record that is logged into
            // the database and not for the UI (the UI needs the timer for the particular click on Start/End Day).
            var timer = _timerRepository.FirstOrDefault(t => t.Type != TimerType.StartDay);
            if (timer == null)
            {
                throw new InvalidOperationException($"{nameof(StartDay)} should be called after {nameof(StartTimerAsync)}.");
            }

            // startDayMode is true, so CreateDailyTimerEvent ignores the previous start time
            // passed here and writes a DateTrav event.
            var timerEvent = CreateDailyTimerEvent(startEndDayInfo.DateTime, true, startEndDayInfo.Position, startEndDayInfo.Odometer, timer.StartDateTime);
            // The marker is stored under the start-day default order with zero codes and empty
            // texts. Its StartDay type keeps it out of every "running timer" lookup, which filters
            // on Type != StartDay.
            var newRow = new Timer
            {
                IdTimer = 0,
                StartDateTime = timerEvent.DateDateTime,
                RealStartDateTime = timerEvent.RealDateDateTime,
                StopDateTime = null,
                RealStopDateTime = null,
                Type = TimerType.StartDay,
                FR_Order = _settingsManager.GetSettings().TMSDefaultOrderChecklistStartDay,
                OrdreNummer = string.Empty,
                KundeNavn = string.Empty,
                FR_Employee = timerEvent.FR_Employee,
                FR_SalaryCode = 0,
                FR_IncomeCategory = 0,
                FR_Task = 0,
                StartMileage = 0,
                StopMileage = 0,
                Longitude = timerEvent.Longitude,
                Latitude = timerEvent.Latitude,
                GPSTimestampDateTime = timerEvent.GPSTimestampDateTime,
                OdometerReading = timerEvent.Odometer,
                Info = string.Empty,
                KB1 = string.Empty,
                KB2 = string.Empty,
                Fase = string.Empty,
            };

            _timerRepository.Create(newRow);

            // ChecklistInMemory is null when CreateChecklist found no order, so saving is skipped.
            if (startEndDayInfo.ChecklistInMemory != null)
            {
                SaveChecklistIntoDb(startEndDayInfo.ChecklistInMemory.Checklist);
            }

            // With GPS enabled, the odometer reading typed at day start becomes the last known
            // mileage in local settings.
            if (_settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.GPS))
            {
                var settingsLocal = _settingsManager.GetSettingsLocal();
                settingsLocal.LastMileage = newRow.OdometerReading;
                _settingsManager.UpdateSettingsLocal(settingsLocal);
            }

            UpdateLastTimerStartTime(timerEvent.DateDateTime);
            // Opening the day also marks the app unlocked and announces the change.
            _preferences.IsUnlockedByTimer = true;
            _messenger.Send(new AppLockStateChangedMessage(), null);
        }

        public void EndDay(StartEndDayInfo startEndDayInfo)
        {
            // The running timer is read before it is stopped, because StopCurrentActiveTimer
            // removes its row and its StartDateTime is still needed below.
            var timer = _timerRepository.FirstOrDefault(t => t.Type != TimerType.StartDay);
            if (timer == null)
            {
                throw new InvalidOperationException($"An active timer should be running before calling {nameof(EndDay)}.");
            }

            // The wall-clock time is the real stop time and the user's chosen time is the booked
            // stop time; throwIfNotFound can no longer fire because the check above passed.
            StopCurrentActiveTimer(DateTime.Now, startEndDayInfo.DateTime, false, true);

            if (startEndDayInfo.ChecklistInMemory != null)
            {
                SaveChecklistIntoDb(startEndDayInfo.ChecklistInMemory.Checklist);
            }

            var timerEvent = CreateDailyTimerEvent(startEndDayInfo.DateTime, false, startEndDayInfo.Position, startEndDayInfo.Odometer, timer.StartDateTime);

            // Every StartDay marker is deleted, so IsDayStarted turns false and IsLocked may apply
            // again.
            foreach (var dayMarker in _timerRepository.Get(t => t.Type == TimerType.StartDay))
            {
                _timerRepository.Remove(dayMarker);
            }

            UpdateLastTimerStartTime(timerEvent.DateDateTime);
        }

        /// <summary>
        /// Builds and stores the DateTrav (start) or DateSlutt (end) event for a day boundary and
        /// returns it to the caller.
        /// </summary>
        private TimerEvent CreateDailyTimerEvent(DateTime dateTime, bool startDayMode, Position position, double odometer, DateTime prevStartDateTime)
        {
            dateTime = SkipSecondsIfRequired(dateTime);

            // At day end without SecondsInTimes, if the end time and the running timer's start
            // normalize to the same value, the end moves one minute later. For example, both at
            // 08:15 gives an end event dated 08:16, so the day never ends at the moment its last
            // timer began.
            if (!startDayMode
                && !_settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.SecondsInTimes)
                && dateTime - SkipSecondsIfRequired(prevStartDateTime) == TimeSpan.Zero)
            {
                dateTime = dateTime.AddMinutes(1);
            }

            // The booked time is normalized again here, while the real time always comes from the
            // clock at creation.
            var newRow = new TimerEvent
            {
                IdTimerEvent = 0,
                DateDateTime = SkipSecondsIfRequired(dateTime),
                RealDateDateTime = DateTime.Now,
                Duration = 0,
                FR_Order = 0,
                FR_Employee = _settingsManager.GetSettings().IdAns,
                FR_Salarycode = 0,
                FR_IncomeCategory = 0,
                Status = 0
            };

            // GetMinimumStartStopDateTime reads DateSlutt events, so the event type matters beyond
            // display.
            newRow.TimerEventType = startDayMode
                ? TimerEventType.DateTrav
                : TimerEventType.DateSlutt;

            // Coordinates are stored as integers in millionths of a degree, truncated by the cast:
            // 10.7522459 becomes 10752245. A missing position stores 0.
            newRow.Longitude = (int)(position?.Longitude * 1_000_000 ?? 0);
            newRow.Latitude = (int)(position?.Latitude * 1_000_000 ?? 0);
            // Without a position, the GPS timestamp stays null.
            newRow.GPSTimestampDateTime = position?.Timestamp.DateTime.ToLocalTime();
            newRow.Odometer = odometer;

            _timerEventRepository.Create(newRow);

            return newRow;
        }

        public async Task<StartTimerAsyncResult> StartTimerAsync(TimerStartingInfo timerStartingInfo, bool discardActiveTimer)
        {
            bool throwTimerValidationException = false;
            // The previous timer stops at the new timer's start times, so there is no gap between
            // them. With discardActiveTimer it leaves no hours record.
            StopCurrentActiveTimer(timerStartingInfo.RealStartDateTime, timerStartingInfo.StartDateTime, discardActiveTimer, false);
            // The order's number and customer name are copied onto the new timer row and later
            // onto its events.
            var ordre = _orderRepository.FindById(timerStartingInfo.OrderId);

            var newRow = new Timer
            {
                IdTimer = 0,
                StartDateTime = SkipSecondsIfRequired(timerStartingInfo.StartDateTime),
                RealStartDateTime = SkipSecondsIfRequired(timerStartingInfo.RealStartDateTime),
                StopDateTime = null,
                RealStopDateTime = null,
                Type = ToTimerType(timerStartingInfo.Timer),
                FR_Order = timerStartingInfo.OrderId,
                OrdreNummer = ordre.Ordrenummer,
                KundeNavn = ordre.KundeNavn,
                FR_Employee = _settingsManager.GetSettings().IdAns,
                FR_SalaryCode = timerStartingInfo.SalaryCodeId,
                FR_IncomeCategory = timerStartingInfo.IncomeCategoryId,
                FR_Task = timerStartingInfo.TaskId,
                StartMileage = timerStartingInfo.StartMileage,
                StopMileage = 0,
                Longitude = (int)((timerStartingInfo.Position?.Longitude ?? 0) * 1_000_000),
                Latitude = (int)((timerStartingInfo.Position?.Latitude ?? 0) * 1_000_000),
                GPSTimestampDateTime = timerStartingInfo.Position?.Timestamp.DateTime.ToLocalTime(),
                Info = timerStartingInfo.Info,
                KB1 = timerStartingInfo.Grouping1,
                KB2 = timerStartingInfo.Grouping2,
                Fase = timerStartingInfo.Grouping3,
                FR_Installation = timerStartingInfo.EquipmentId,
            };

            _timerRepository.Create(newRow);

            // An order with neither a real nor a planned start is started by this timer. Its real
            // start is set, it is activated, marked changed and its appointments are updated, and
            // the result reports this through throwTimerValidationException.
            if (ordre.RealStartDate == null && ordre.StartDate == null)
            {
                ordre.RealStartDate = newRow.RealStartDateTime;
                _orderRepository.Update(ordre);
                await _orderManager.ActivateOrderAsync(timerStartingInfo.OrderId, _syncHelper, _dialogService);
                _orderRepository.MarkOrderAsChanged(ordre.IdOrdre);
                throwTimerValidationException = true;
                _orderManager.UpdateAppointmentsWhenOrderChanged(ordre);
            }

            // The start event copies the new row's times, order, codes and position; the odometer
            // is 0 for normal timers.
            var timerEvent = new TimerEvent
            {
                IdTimerEvent = 0,
                DateDateTime = newRow.StartDateTime,
                RealDateDateTime = newRow.RealStartDateTime,
                Duration = 0,
                FR_Order = newRow.FR_Order,
                OrdreNummer = newRow.OrdreNummer,
                KundeNavn = newRow.KundeNavn,
                FR_Employee = newRow.FR_Employee,
                FR_Salarycode = newRow.FR_SalaryCode,
                FR_IncomeCategory = newRow.FR_IncomeCategory,
                TimerEventType = ToStartTimerEventType(newRow.Type),
                Status = 0,
                Longitude = newRow.Longitude,
                Latitude = newRow.Latitude,
                GPSTimestampDateTime = newRow.GPSTimestampDateTime,
                Odometer = 0,
            };

            _timerEventRepository.Create(timerEvent);

            // Tasks are updated using the caller's timer kind and the new row's order.
            UpdateTasksWhenTimerStarted(timerStartingInfo.Timer, newRow.FR_Order);

            // Sync is started without being awaited, so this method returns before the sync
            // finishes and its outcome does not affect the result.
            ThreadHelper.FireAndForget(() => _syncHelper.TMSTimerChangedAsync());

            // Stores this start as the lower bound that GetMinimumStartStopDateTime(false)
            // returns.
            UpdateLastTimerStartTime(newRow.StartDateTime);
            return new StartTimerAsyncResult(throwTimerValidationException);
        }

        public void StopCurrentActiveTimer(DateTime realStopDateTime, DateTime stopDateTime, bool discardActiveTimer, bool throwIfNotFound)
        {
            // Does nothing when no timer is running, unless throwIfNotFound asks for an exception.
            var activeTimer = _timerRepository.FirstOrDefault(t => t.Type != TimerType.StartDay);
            if (activeTimer == null)
            {
                if (throwIfNotFound)
                {
                    throw new InvalidOperationException("There is no active timer to be stoped");
                }

                return;
            }

            TidAnnet tidAnnet = null;
            // Unless the timer is discarded, it becomes a TidAnnet hours entry covering its start
            // to the given stop time.
            if (!discardActiveTimer)
            {
                tidAnnet = new TidAnnet
                {
                    IdTid = _hoursAndCostsRepository.GetNextId(),
                    LokalID = _hoursAndCostsRepository.GenerateLocalId(),
                    DatoDate = activeTimer.StartDateTime,
                    RealStartDateTime = activeTimer.RealStartDateTime,
                    RealStopDateTime = SkipSecondsIfRequired(activeTimer.RealStopDateTime ?? realStopDateTime),
                    StartDateTime = activeTimer.StartDateTime,
                    StopDateTime = SkipSecondsIfRequired(stopDateTime),
                    Ordrenummer = activeTimer.FR_Order,
                    IdLonn = activeTimer.FR_SalaryCode,
                    FR_IncomeCategory = activeTimer.FR_IncomeCategory,
                    IdAns = activeTimer.FR_Employee,
                    FR_Appointment = activeTimer.FR_Task,
                    Info = activeTimer.Info,
                    KB1 = activeTimer.KB1,
                    KB2 = activeTimer.KB2,
                    Fase = activeTimer.Fase,
                    FR_Installation = activeTimer.FR_Installation,
                };

                // Without SecondsInTimes, the span is rounded to whole minutes with Math.Round's
                // default to-even rule. For example, 89 min 40 s becomes 90 min, so Antall is 1.5
                // hours; exactly 30.5 min rounds to 30.
                var timeSpan = tidAnnet.StopDateTime - tidAnnet.StartDateTime;
                if (!_settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.SecondsInTimes))
                {
                    timeSpan = TimeSpan.FromMinutes(Math.Round(timeSpan.TotalMinutes));
                }

                tidAnnet.Antall = timeSpan.TotalHours;

                _hoursAndCostsRepository.Create(tidAnnet);

                // The saved entry is loaded again through the manager before the timelist is
                // saved, and its order is then flagged for sync.
                var newTidAnnet = _hoursAndCostsManager.GetHoursAndCostById(tidAnnet.IdTid);
                _hoursAndCostsManager.SaveHourTimelist(newTidAnnet);
                _orderRepository.MarkOrderAsChanged(newTidAnnet.OrderId);
            }

            // A stop event is written even for a discarded timer; its Duration is then 0.
            var timerEvent = new TimerEvent
            {
                DateDateTime = SkipSecondsIfRequired(stopDateTime),
                RealDateDateTime = SkipSecondsIfRequired(activeTimer.RealStopDateTime ?? realStopDateTime),
                Duration = tidAnnet?.Antall ?? 0,
                FR_Order = activeTimer.FR_Order,
                OrdreNummer = activeTimer.OrdreNummer,
                KundeNavn = activeTimer.KundeNavn,
                FR_Employee = _settingsManager.GetSettings().IdAns,
                FR_Salarycode = activeTimer.FR_SalaryCode,
                FR_IncomeCategory = activeTimer.FR_IncomeCategory,
                TimerEventType = ToStopTimerEventType(activeTimer.Type),
                Status = 0,
                Longitude = activeTimer.Longitude,
                Latitude = activeTimer.Latitude,
                GPSTimestampDateTime = activeTimer.GPSTimestampDateTime,
                Odometer = activeTimer.OdometerReading,
            };

            _timerEventRepository.Create(timerEvent);
            // Removing the row is what ends the timer; after this, lookups for a running timer
            // return nothing.
            _timerRepository.Remove(activeTimer);
        }

        public bool IsDayStarted()
        {
            // Looks only for the StartDay marker, so a running timer alone does not count as a
            // started day.
            return _timerRepository.Any(t => t.Type == TimerType.StartDay);
        }

        public ChecklistInMemory CreateChecklist(bool createForStartDay)
        {
            int idOrder;
            int checklistType;
            // Start and end checklists each use their own default order and checklist type from
            // settings.
            if (createForStartDay)
            {
                idOrder = _settingsManager.GetSettings().TMSDefaultOrderChecklistStartDay;
                checklistType = _settingsManager.GetSettings().TMSDefaultChecklistTypeStartDay;
            }
            else
            {
                idOrder = _settingsManager.GetSettings().TMSDefaultOrderChecklistEndDay;
                checklistType = _settingsManager.GetSettings().TMSDefaultChecklistTypeEndDay;
            }

            var order = _orderRepository.GetOrder(idOrder);
            // Returns null when the default order is missing, and StartDay/EndDay then skip saving
            // a checklist.
            if (order == null)
            {
                return null;
            }

            var checklistInMemory = new SluttReg
            {
                Ordrenummer = idOrder,
                FR_SluttkontrollType = checklistType,
                Navn = $"{(createForStartDay ? SharedStrings.Timers_StartDay : SharedStrings.Timers_EndDay)} {DateTime.Now:dd.MM}.",
                Endret = TrueOrFalse.True,
                FR_Ansatt = _settingsManager.GetSettings().IdAns,
                KundeSignaturKreves = false
            };

            // With default groupings enabled, the order's standard KB values are copied, and its
            // phase is decoded from the stored blob.
            if (_settingsManager.GetSettings().KBBrukDefault)
            {
                checklistInMemory.KB1 = order.Std_KB1;
                checklistInMemory.KB2 = order.Std_KB2;
                checklistInMemory.Fase = BlobParser.DecodeByteArray(order.Std_Fase);
            }


            // Nothing is written to the database here; SaveChecklistIntoDb does that once the day
            // actually starts or ends.
            return new ChecklistInMemory(checklistInMemory);
        }

        public DateTime GetMinimumStartStopDateTime(bool forStartDay)
        {
            if (forStartDay)
            {
                // For a new day, the earliest allowed time is the latest day-end event. If none
                // exist, DefaultIfEmpty yields DateTime.MinValue, so any time is allowed.
                var lastDayStop = _timerEventRepository
                    .Get(t => t.TimerEventType == TimerEventType.DateSlutt)
                    .Select(t => t.DateDateTime)
                    .DefaultIfEmpty(DateTime.MinValue)
                    .Max();

                return lastDayStop;
            }

            // For timers and day end, the bound is the last start saved by
            // UpdateLastTimerStartTime.
            return _settingsManager.GetSettingsLocal().TMSLastTimerStartTime;
        }

        public bool CanStartTravel()
        {
            // True when any salary code has the travel bit set in its option flags; the work and
            // break checks below follow the same rule with their own bits.
            return _lonnsArtRepo.Any(t => (t.Innstillinger & SalaryCodeOptions.TravelTimerAllowed) != 0);
        }

        public bool CanStartWork()
        {
            return _lonnsArtRepo.Any(t => (t.Innstillinger & SalaryCodeOptions.WorkTimerAllowed) != 0);
        }

        public bool CanStartBreak()
        {
            return _lonnsArtRepo.Any(t => (t.Innstillinger & SalaryCodeOptions.BreakTimerAllowed) != 0);
        }

        public bool DiscardTimerRequired(DateTime newTimerStartDateTime)
        {
            // A running timer starting at the same normalized time as the new one would stop with
            // zero length, and this returns true for exactly that case.
            var runningTimerInfo = GetActiveTimerInfo();
            newTimerStartDateTime = SkipSecondsIfRequired(newTimerStartDateTime);
            return runningTimerInfo != null && runningTimerInfo.StartDateTime == newTimerStartDateTime;
        }

        private void SaveChecklistIntoDb(SluttReg sluttReg)
        {
            // The next id is assigned to the passed object before it is created, so the caller's
            // checklist instance is changed.
            sluttReg.ID_Sluttkontrollreg = _checklistRepository.GetNextId();
            _checklistRepository.Create(sluttReg);
            // The checklist's order is flagged as changed so it is included in the next sync.
            _orderRepository.MarkOrderAsChanged(sluttReg.Ordrenummer);
        }

        private void UpdateLastTimerStartTime(DateTime newValue)
        {
            // Reads, changes and writes back the whole local settings object, so only
            // TMSLastTimerStartTime changes.
            var settingsLocal = _settingsManager.GetSettingsLocal();
            settingsLocal.TMSLastTimerStartTime = newValue;
            _settingsManager.UpdateSettingsLocal(settingsLocal);
        }

        public bool IsTimerMenuAvailableInList(OrderModel order)
        {
            // Bit 1 of TMSSettings counts as TMS-exclusive mode here; in that mode the menu needs
            // an open day.
            var isTmsExclusive = (_settingsManager.GetSettings().TMSSettings & 1) != 0;
            var isOrderFree = _orderManager.IsOrderFree(order.Id);
            var orderLocked = _orderManager.IsOrderLocked(order.Id);
            // The menu needs the Tid license and at least one timer kind allowed by some salary
            // code.
            if (_settingsManager.GetSettings().LisensInfo.HasFlag(LicenseInfo.Tid))
            {
                if (CanStartTravel() || CanStartWork() || CanStartBreak())
                {
                    if (!isTmsExclusive || IsDayStarted())
                    {
                        // The order must be taken, unfinished, unlocked and not of any listed
                        // non-work type; sales orders are rejected by the return value below.
                        if (!isOrderFree && !order.IsFinished && !orderLocked && order.Type != OrderType.Mails && order.Type != OrderType.Worksheet && order.Type != OrderType.Voicemails && order.Type != OrderType.Orderbank && order.Type != OrderType.Materiellbestilling && order.Type != OrderType.Inspection)
                        {
                            return order.Type != OrderType.SalesOrder;
                        }
                    }
                }
            }

            return false;
        }
    }
}
