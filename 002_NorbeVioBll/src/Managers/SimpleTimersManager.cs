/*
 * Manages simple timers. Starting a timer stores a Timer row. Stopping it turns that row into one
 * or two hours-and-cost (TidAnnet) records and deletes the row, while discarding deletes the row
 * and writes no record. A mileage record is written next to the main record when a mileage salary
 * code is given, and GetTimerModel and UpdateTimerEntry later read and edit that pair together.
 * Odometer timers are kept as separate Mileage rows. The timer repository, settings, preferences
 * and sync helper come from TimersCommon, and each start, stop or discard of a work, travel or
 * break timer also sends an unawaited status update through the sync helper.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using System;
using System.Threading.Tasks;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System.Linq;
using System.Linq.Expressions;
using NorbeVio.Core.Helpers;
using Xamarin.Forms.Internals;
using TimerType = NorbeVio.Bll.Interfaces.TimerType;
using Timer = NorbeVio.Dal.Models.Timer;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Every public method here does its work synchronously and returns an already completed Task,
    /// so awaiting it adds no asynchrony.
    /// </summary>
    class SimpleTimersManager : TimersCommon, ISimpleTimersManager
    {
        private readonly IHoursAndCostsRepository _hoursAndCostsRepository;
        private readonly ILonnsArtRepository _lonnsArtRepo;
        private readonly IHoursAndCostsManager _hoursAndCostsManager;
        private readonly ISalaryCodeManager _salaryCodeManager;
        private readonly IOrderManager _orderManager;

        /// <summary>
        /// The shared dependencies go to the TimersCommon base, which exposes _settingsManager,
        /// _timerRepository, _preferences and _syncHelper used below; only the five hours, salary
        /// and order services are kept here.
        /// </summary>
        public SimpleTimersManager(
            IHoursAndCostsRepository hoursAndCostsRepository,
            ILonnsArtRepository lonnsArtRepo,
            ITimerRepository timerRepository,
            ISettingsManager settingsManager,
            ISharedPreferences preferences,
            IAppointmentRepository appointmentRepo,
            ISyncHelper syncHelper,
            IHoursAndCostsManager hoursAndCostsManager,
            ITMSAvailableTimersViewRepository availableTimersViewRepository,
            ITMSTimerDayDurationsViewRepository dayDurationsViewRepository,
            ISalaryCodeManager salaryCodeManager,
            IOrderManager orderManager) : base(
                settingsManager,
                appointmentRepo,
                preferences,
                timerRepository,
                availableTimersViewRepository,
                dayDurationsViewRepository,
                syncHelper)
        {
            _hoursAndCostsRepository = hoursAndCostsRepository;
            _lonnsArtRepo = lonnsArtRepo;
            _hoursAndCostsManager = hoursAndCostsManager;
            _salaryCodeManager = salaryCodeManager;
            _orderManager = orderManager;
        }

        public TimerModel GetTimerModel(int hcId)
        {
            var hcRecord = _hoursAndCostsRepository.FindById(hcId);
            // A single linked record means the entry has no mileage part and becomes a model with
            // only the main record.
            var anotherRecords = _hoursAndCostsRepository.GetLinkedRecords(hcRecord);
            if (anotherRecords.Length == 1)
                return new TimerModel(
                    CreateHoursAndCostModel(anotherRecords[0]));

            // Any count other than one or two, including zero, throws here, although the message
            // mentions only more than two.
            if (anotherRecords.Length != 2)
                throw new System.InvalidOperationException($"There are more then 2 registrations at the same times for provided id {hcId}");

            // Salary codes whose Enhet equals 3 decide which of the two linked records goes into
            // the mileage slot of the model.
            var salaryCodesKM = _lonnsArtRepo.Get(l => l.Enhet == 3);
            var hoursIndex = anotherRecords.IndexOf(
                record => salaryCodesKM.Any(s => s.IdLonn == record.IdLonn));
            // The other record is found by 1 minus the index. If the matching record sits at index
            // 0, the other is at index 1, and if it sits at index 1, the other is at index 0.
            var hours = anotherRecords[hoursIndex];
            var km = anotherRecords[1 - hoursIndex];

            // The record that matched a salary code with Enhet 3 is passed second, as the mileage
            // record, and the other record is passed first, as the main record.
            return new TimerModel(
                CreateHoursAndCostModel(km),
                CreateMileageModel(hours));
        }

        public Task StartOdometer(SimpleTimerStartingInfo startingInfo)
        {
            // An odometer row stores only the starting mileage and order details, with no start
            // time, and unlike StartTimer it writes no preferences and sends no sync status.
            var timer = new Timer()
            {
                IdTimer = 0,
                Type = ToTimerType(startingInfo.TimerType),
                FR_Order = startingInfo.OrderId,
                FR_SalaryCode = startingInfo.SalaryCodeId,
                OrdreNummer = startingInfo.OrderNumber,
                KundeNavn = startingInfo.CustomerName,
                StartMileage = startingInfo.StartMileage,
                FR_Employee = _settingsManager.GetSettings().IdAns,
                KB1 = startingInfo.Grouping1,
                KB2 = startingInfo.Grouping2,
                Fase = startingInfo.Grouping3
            };
            _timerRepository.Create(timer);
            return Task.CompletedTask;
        }

        public Task StartTimer(SimpleTimerStartingInfo startingInfo)
        {
            // RealStartDateTime records the actual clock time without milliseconds, while
            // StartDateTime is the time the user chose; StopTimer later copies RealStartDateTime
            // into the record.
            var timer = new Timer()
            {
                Type = ToTimerType(startingInfo.TimerType),
                FR_Order = startingInfo.OrderId,
                OrdreNummer = startingInfo.OrderNumber,
                KundeNavn = startingInfo.CustomerName,
                FR_SalaryCode = startingInfo.SalaryCodeId,
                FR_IncomeCategory = startingInfo.IncomeCategoryId,
                StartDateTime = startingInfo.StartTime,
                RealStartDateTime = SkipMiliSeconds(DateTime.Now),
                StopDateTime = null,
                RealStopDateTime = null,
                FR_Employee = _settingsManager.GetSettings().IdAns,
                FR_Task = startingInfo.TaskId
            };
            _timerRepository.Create(timer);

            // The last used salary code, and income category when it is not 0, are stored per
            // timer type, so each type keeps its own defaults.
            _preferences.SetLastUsedSalaryCodeId(startingInfo.TimerType, startingInfo.SalaryCodeId);
            if (startingInfo.IncomeCategoryId != 0)
                _preferences.SetLastUsedIncomeCategoryId(startingInfo.TimerType, startingInfo.IncomeCategoryId);

            UpdateTasksWhenTimerStarted(startingInfo.TimerType, startingInfo.OrderId);

            // Only travel, work and break map to a status flag; any other type throws, but only
            // after the timer row and the preferences are already saved.
            TaskTimerStatusFlag timerStatusFlag;
            if (timer.Type == Dal.Models.TimerType.Travel)
            {
                timerStatusFlag = TaskTimerStatusFlag.TravelTimer;
            }
            else if (timer.Type == Dal.Models.TimerType.Work)
            {
                timerStatusFlag = TaskTimerStatusFlag.WorkTimer;
            }
            else if (timer.Type == Dal.Models.TimerType.Break)
            {
                timerStatusFlag = TaskTimerStatusFlag.BreakTimer;
            }
            else throw new InvalidOperationException(timer.Type.ToString());

            if (startingInfo.OrderId != 0)
                _preferences.OrderListLastUsedOrderId = startingInfo.OrderId;

            // The status update is not awaited, so the method returns before it completes.
            ThreadHelper.FireAndForget(() => _syncHelper.TaskTimerStatusAsync(startingInfo.OrderId, timerStatusFlag));
            return Task.CompletedTask;
        }

        public Task StopOdometer()
        {
            // Only the first Mileage row is removed, so a single odometer timer at a time is
            // expected.
            var odometerTimer = _timerRepository.FirstOrDefault(t => t.Type.Equals(Dal.Models.TimerType.Mileage));
            _timerRepository.Remove(odometerTimer);
            return Task.CompletedTask;
        }

        public Task StopTimer(SimpleTimerStoppingInfo stoppingInfo, TimerType timerType)
        {
            // The predicate pairs each stored data-layer type with the same business type, so a
            // Mileage row is never matched here.
            var timer = _timerRepository.FirstOrDefault(t =>
                                          ((t.Type.Equals(Dal.Models.TimerType.Travel) && timerType.Equals(TimerType.Travel)) ||
                                          (t.Type.Equals(Dal.Models.TimerType.Work) && timerType.Equals(TimerType.Work)) ||
                                          (t.Type.Equals(Dal.Models.TimerType.Break) && timerType.Equals(TimerType.Break))));
            if (timer == null)
                throw new InvalidOperationException("There is no active timer to be stoped");

            var hoursAndCostSalaryCode = _salaryCodeManager.GetSalaryCodeById(stoppingInfo.SalaryCodeId);
            // Antall takes the calculator's duration for this salary code in hours rather than the
            // plain difference between the start and stop times.
            var salaryCodeCalculator = new HoursAndCostAmountCalc(hoursAndCostSalaryCode);

            // IdTid comes from GetNextId so the same id can be used to reload the record through
            // the hours-and-costs manager after it is created.
            var hoursAndCost = new Dal.Models.TidAnnet()
            {
                IdTid = _hoursAndCostsRepository.GetNextId(),
                LokalID = _hoursAndCostsRepository.GenerateLocalId(),
                DatoDate = SkipSeconds(stoppingInfo.StopTime),
                RealStartDateTime = timer.RealStartDateTime,
                RealStopDateTime = SkipMiliSeconds(DateTime.Now),
                Ordrenummer = stoppingInfo.OrderId,
                IdLonn = stoppingInfo.SalaryCodeId,
                FR_IncomeCategory = stoppingInfo.IncomeCategoryId,
                IdAns = _settingsManager.GetSettings().IdAns,
                FR_Appointment = timer.FR_Task,
                StartDateTime = SkipSeconds(stoppingInfo.StartTime),
                StopDateTime = SkipSeconds(stoppingInfo.StopTime),
                Antall = salaryCodeCalculator.CalcTimeDuration(stoppingInfo.StartTime, stoppingInfo.StopTime).TotalHours,
                Info = stoppingInfo.Info,
                Sats = stoppingInfo.Rate,
                KB1 = stoppingInfo.Grouping1,
                KB2 = stoppingInfo.Grouping2,
                Fase = stoppingInfo.Grouping3,
                FR_Installation = stoppingInfo.EquipmentId
            };

            _hoursAndCostsRepository.Create(hoursAndCost);

            // The stored record is reloaded as a business model and given the order number,
            // workplace address and customer name before the timelist entry is saved.
            var mappedhoursAndCost = _hoursAndCostsManager.GetHoursAndCostById(hoursAndCost.IdTid);
            var order = _orderManager.GetOrder(stoppingInfo.OrderId);
            mappedhoursAndCost.TimelistOrderNumber = order.Ordrenummer;
            mappedhoursAndCost.TimelisteWorkplaceAddress =
                TextFormatters.GetWorkplaceAddress(order, false);
            mappedhoursAndCost.TimelistCustomerName = order.KundeNavn;
            // When the salary code is not found, the entry is marked as not signable and
            // IsSignable is not called.
            mappedhoursAndCost.TimelisteSignable = hoursAndCostSalaryCode != null &&
                _hoursAndCostsManager.IsSignable(
                    order.OrdreKategori,
                    hoursAndCostSalaryCode.Id);
            _hoursAndCostsManager.SaveHourTimelist(mappedhoursAndCost);

            // Preferences are keyed by the stored timer's type converted back to the business
            // type, which matches the timerType that selected it.
            _preferences.SetLastUsedSalaryCodeId(ToBllTimerType(timer.Type), stoppingInfo.SalaryCodeId);
            if (stoppingInfo.IncomeCategoryId != 0)
                _preferences.SetLastUsedIncomeCategoryId(ToBllTimerType(timer.Type), stoppingInfo.IncomeCategoryId);

            // A mileage salary code of 0 means that no mileage record is written.
            if (stoppingInfo.MileageSalaryCodeId != 0)
            {
                // The mileage record copies the dates, order, employee, appointment, info,
                // grouping and equipment from the main record, but its Antall is the given mileage
                // amount and no rate is set.
                var mileageHoursAndCost = new Dal.Models.TidAnnet()
                {
                    IdTid = _hoursAndCostsRepository.GetNextId(),
                    LokalID = _hoursAndCostsRepository.GenerateLocalId(),
                    DatoDate = hoursAndCost.DatoDate,
                    RealStartDateTime = hoursAndCost.RealStartDateTime,
                    RealStopDateTime = hoursAndCost.RealStopDateTime,
                    Ordrenummer = hoursAndCost.Ordrenummer,
                    IdLonn = stoppingInfo.MileageSalaryCodeId,
                    FR_IncomeCategory = stoppingInfo.IncomeCategoryId,
                    IdAns = hoursAndCost.IdAns,
                    FR_Appointment = hoursAndCost.FR_Appointment,
                    StartDateTime = hoursAndCost.StartDateTime,
                    StopDateTime = hoursAndCost.StopDateTime,
                    Antall = stoppingInfo.MileageAmount,
                    Info = hoursAndCost.Info,
                    KB1 = hoursAndCost.KB1,
                    KB2 = hoursAndCost.KB2,
                    Fase = hoursAndCost.Fase,
                    FR_Installation = hoursAndCost.FR_Installation
                };
                _hoursAndCostsRepository.Create(mileageHoursAndCost);

                var mappedMileageHoursAndCost = _hoursAndCostsManager.GetHoursAndCostById(mileageHoursAndCost.IdTid);
                _hoursAndCostsManager.SaveHourTimelist(mappedMileageHoursAndCost);
            }

            // The timer row is deleted only after all records are saved, so an exception in an
            // earlier step leaves the timer running.
            _timerRepository.Remove(timer);
            // Order number 0 means that no order is attached, so the last used order is not
            // updated and no order is marked as changed.
            if (hoursAndCost.Ordrenummer != 0)
            {
                _preferences.OrderListLastUsedOrderId = hoursAndCost.Ordrenummer;
                _orderManager.MarkOrderAsChanged(hoursAndCost.Ordrenummer);
            }

            // A stop status is always sent with order id 0, whatever order the timer had.
            ThreadHelper.FireAndForget(() => _syncHelper.TaskTimerStatusAsync(0, TaskTimerStatusFlag.StopMode));
            return Task.CompletedTask;
        }

        /// <summary>
        /// Edits the pair returned by GetTimerModel in place, recomputing the main amount through
        /// the salary code's calculator, then saves each record and prepares its timelist.
        /// </summary>
        public void UpdateTimerEntry(TimerModel hcTimerModel, SimpleTimerStoppingInfo timerEntryInfo)
        {
            var salaryCodeCalculator = new HoursAndCostAmountCalc(_salaryCodeManager.GetSalaryCodeById(timerEntryInfo.SalaryCodeId));
            var hoursAndCost = hcTimerModel.MainTimerRecord;
            hoursAndCost.Date = SkipSeconds(timerEntryInfo.StopTime);
            hoursAndCost.SalaryCodeId = timerEntryInfo.SalaryCodeId;
            hoursAndCost.StartTime = SkipSeconds(timerEntryInfo.StartTime);
            hoursAndCost.StopTime = SkipSeconds(timerEntryInfo.StopTime);
            hoursAndCost.Amount = salaryCodeCalculator.CalcTimeDuration(timerEntryInfo.StartTime, timerEntryInfo.StopTime).TotalHours;
            hoursAndCost.Info = timerEntryInfo.Info;
            hoursAndCost.Rate = timerEntryInfo.Rate;
            hoursAndCost.Grouping1 = timerEntryInfo.Grouping1;
            hoursAndCost.Grouping2 = timerEntryInfo.Grouping2;
            hoursAndCost.Grouping3 = timerEntryInfo.Grouping3;
            hoursAndCost.FK_Installation = timerEntryInfo.EquipmentId;
            _hoursAndCostsManager.SaveHour(hoursAndCost);
            _hoursAndCostsManager.PrepareTimelist(hoursAndCost.Id);

            if (hcTimerModel.MileageRecord != null)
            {
                var mileageHoursAndCost = hcTimerModel.MileageRecord;
                mileageHoursAndCost.Date = hoursAndCost.Date;
                // The mileage record takes MileageSalaryCodeId and MileageAmount as given, with no
                // check for 0, and its times, info, grouping and equipment follow the main record.
                mileageHoursAndCost.SalaryCodeId = timerEntryInfo.MileageSalaryCodeId;
                mileageHoursAndCost.StartTime = hoursAndCost.StartTime;
                mileageHoursAndCost.StopTime = hoursAndCost.StopTime;
                mileageHoursAndCost.Amount = timerEntryInfo.MileageAmount;
                mileageHoursAndCost.Info = hoursAndCost.Info;
                mileageHoursAndCost.Grouping1 = hoursAndCost.Grouping1;
                mileageHoursAndCost.Grouping2 = hoursAndCost.Grouping2;
                mileageHoursAndCost.Grouping3 = hoursAndCost.Grouping3;
                mileageHoursAndCost.FK_Installation = hoursAndCost.FK_Installation;
                _hoursAndCostsManager.SaveHour(mileageHoursAndCost);
                _hoursAndCostsManager.PrepareTimelist(mileageHoursAndCost.Id);
            }
        }

        /// <summary>
        /// Both helpers map the same way; the two names only mark the slot in TimerModel that the
        /// record fills.
        /// </summary>
        private HoursAndCost CreateMileageModel(Dal.Models.TidAnnet tidAnnet)
        {
            return _hoursAndCostsManager.MapTidAnnetToHoursAndCost(tidAnnet);
        }

        private HoursAndCost CreateHoursAndCostModel(Dal.Models.TidAnnet tidAnnet)
        {
            return _hoursAndCostsManager.MapTidAnnetToHoursAndCost(tidAnnet);
        }

        /// <summary>
        /// Removes the matching work, travel or break timer without writing any hours-and-cost
        /// record, then sends the same stop status as StopTimer.
        /// </summary>
        public Task DiscardCurrentTimer(TimerType timerType)
        {
            var timer = _timerRepository.FirstOrDefault(t =>
                (t.Type.Equals(Dal.Models.TimerType.Travel) && timerType.Equals(TimerType.Travel)) ||
                (t.Type.Equals(Dal.Models.TimerType.Work) && timerType.Equals(TimerType.Work)) ||
                (t.Type.Equals(Dal.Models.TimerType.Break) && timerType.Equals(TimerType.Break)));
            _timerRepository.Remove(timer);
            ThreadHelper.FireAndForget(() => _syncHelper.TaskTimerStatusAsync(0, TaskTimerStatusFlag.StopMode));
            return Task.CompletedTask;
        }
    }
}
