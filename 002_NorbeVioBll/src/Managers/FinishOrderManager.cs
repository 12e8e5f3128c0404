using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using DalAnsatte = NorbeVio.Dal.Models.Ansatte;

namespace NorbeVio.Bll.Managers
{
    /// <summary>
    /// Checks whether a work order can be finished and moves it between the finished and reopened
    /// states, using the order, appointment, calendar and timer repositories.
    /// </summary>
    public class FinishOrderManager : InvalidatingManagerBase, IFinishOrderManager
    {
        private readonly ICategoryRepository _categoryRepository;
        private readonly ISettingsManager _settingsManager;
        private readonly IFinishOrderViewRepository _finishOrderViewRepository;
        private readonly ITMSTimerGetRunningTimerRepository _tmsTimerGetRunningTimerRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IAppointmentRepository _myTasksRepository;
        private readonly IAnsatteRepository _employeeRepository;
        private readonly ICalendarService _calendarService;

        public FinishOrderManager(ICategoryRepository categoryRepository, ISettingsManager settingsManager,
            IFinishOrderViewRepository finishOrderViewRepository, ITMSTimerGetRunningTimerRepository tmsTimerGetRunningTimerRepository,
            IOrderRepository orderRepository, IAppointmentRepository myTasksRepository, IAnsatteRepository employeeRepository,
            ICalendarService calendarService)
        {
            _categoryRepository = categoryRepository;
            _settingsManager = settingsManager;
            _finishOrderViewRepository = finishOrderViewRepository;
            _tmsTimerGetRunningTimerRepository = tmsTimerGetRunningTimerRepository;
            _orderRepository = orderRepository;
            _myTasksRepository = myTasksRepository;
            _employeeRepository = employeeRepository;
            _calendarService = calendarService;
        }

        /// <summary>
        /// Repair causes for the user's own department plus those with department 0, which are
        /// shared by every department.
        /// </summary>
        public List<PickerItemModel> GetRepairCauseCategories()
        {
            var userDepartment = _settingsManager.GetSettings().FR_Avdeling;

            var categories = _categoryRepository.Get(kategori => kategori.Kategoritype == (int)KategoriType.RepairCause &&
                                                                 (kategori.FR_Avdeling == userDepartment || kategori.FR_Avdeling == 0));
            var result = new List<PickerItemModel>();
            foreach (var category in categories)
            {
                // Display text joins the back-office id and the name, e.g. id "12" and name "Leak"
                // give "12 - Leak".
                result.Add(new PickerItemModel(category.ID_Kategori, $"{category.IdBaksystem} - {category.Navn}"));
            }
            return result;
        }

        public FinishOrderModel GetFinishOrderModel(int orderId)
        {
            // A missing view row is passed on as null, and BuildModel then fails on its first
            // property read.
            var finishOrderView = _finishOrderViewRepository.FirstOrDefault(order => order.IdOrdre == orderId);
            return BuildModel(finishOrderView);
        }

        /// <summary>
        /// Any running timer on the order counts, whatever its type.
        /// </summary>
        public bool HasTimerRunning(int orderId)
        {
            var runningTimers = _tmsTimerGetRunningTimerRepository.Get(timer => timer.FR_Order == orderId);
            return runningTimers.Any();
        }

        /// <summary>
        /// Only timers of the work-time type count, so other timer types do not block this check.
        /// </summary>
        public bool HasWorkTimerRunning(int orderId)
        {
            var runningTimers = _tmsTimerGetRunningTimerRepository.Get(timer => timer.FR_Order == orderId && timer.Type == (byte)StartStopType.Time);
            return runningTimers.Any();
        }

        /// <summary>
        /// Records the finish date and repair cause before the order is marked finished; finishing
        /// itself happens separately in MarkOrderAsFinished.
        /// </summary>
        public void PreFinishOrder(int orderId, DateTime finishDate, int repairCauseId)
        {
            var order = _orderRepository.GetOrder(orderId);

            var mainParticipant = order.Hovedeier;

            // When SyncMark auto-sync is set, the planned FinishDate is kept and only the actual
            // finish date changes.
            if (!_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.SyncMark))
            {
                order.FinishDate = finishDate;
            }
            order.ActualFinishDateConverted = finishDate;
            order.FRRepairCause = repairCauseId;

            // A technician who is not the main owner only ticks their own part as done.
            if (!mainParticipant)
            {
                order.FerdigKryss = 1;
            }
            // The last argument repeats the SyncMark test above, so appointments are updated under
            // the same rule as FinishDate.
            _myTasksRepository.UpdateAppointmentsOnFinishOrder(order.IdOrdre, finishDate, !_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.SyncMark));
            // The returned task is not awaited, so the calendar update can still be running after
            // this method returns and any failure in it is not seen here.
            _calendarService.AddOrUpdateEventsForOrderAsync(orderId);
            _orderRepository.Update(order);
        }

        public void MarkOrderAsFinished(int orderId)
        {
            _orderRepository.MarkOrderAsFinished(orderId);
        }

        /// <summary>
        /// Finishing without a signature only sets the flag and marks the order changed; it does
        /// not call MarkOrderAsFinished.
        /// </summary>
        public void FinishOrderWithNoSignature(int orderId)
        {
            var order = _orderRepository.GetOrder(orderId);
            order.FinishedNotSigned = true;
            _orderRepository.Update(order);
            _orderRepository.MarkOrderAsChanged(orderId);
        }

        /// <summary>
        /// Reopens an order. The flag is read before it is cleared, because it decides whether the
        /// repository-level unfinish runs.
        /// </summary>
        public void UnfinishOrder(int orderId)
        {
            var order = _orderRepository.GetOrder(orderId);
            var finishedNotSigned = order.FinishedNotSigned;

            if (finishedNotSigned)
            {
                order.FinishedNotSigned = false;
            }

            order.FerdigKryss = 0;
            order.ActualFinishDateConverted = default(DateTime?);

            _orderRepository.Update(order);
            // An order finished without a signature never went through MarkOrderAsFinished, so
            // clearing the flag and fields is enough to reopen it.
            if (!finishedNotSigned)
            {
                _orderRepository.UnfinishOrder(orderId);
            }
        }

        /// <summary>
        /// Copies the view's counts and signature state onto the model the finish checks use.
        /// </summary>
        private FinishOrderModel BuildModel(VFinishOrder finishOrderView)
        {
            var result = new FinishOrderModel();
            result.OrderId = finishOrderView.IdOrdre;
            result.MaterialZeroCount = finishOrderView.MateriellCountZero;
            result.MaterialUnfinishedCount = finishOrderView.MateriellCountUnfinished;
            result.MaterialCount = finishOrderView.MateriellCount;
            result.HoursAndCostsZeroCount = finishOrderView.TidAnnetCountZero;
            result.HoursAndCostsCount = finishOrderView.TidAnnetCount;
            result.IsMainParticipant = finishOrderView.HovedEier;
            result.ChecklistCountNotFinished = finishOrderView.ChecklistCountNotFinished;
            result.ChecklistCount = finishOrderView.ChecklistCount;
            result.DeclarationOfConformityNotFilled = finishOrderView.DeclarationOfConformityNotFilled;
            result.OrderSignatureRequired = finishOrderView.OrdreSignaturKreves;
            result.SignatureDateUser = finishOrderView.SignatureDateUser;
            result.CustomerSignatureRequired = finishOrderView.KundeSignaturKreves;
            result.SignatureDateCustomer = finishOrderView.SignatureDateCustomer;
            result.SignatureNoReason = finishOrderView.KundeSignaturNoneReason;
            result.UnfinishedAppointmentCount = finishOrderView.UnfinishedAppointmentCount;
            result.ServiceTasksUnfinished = finishOrderView.OrderTasksUnfinished;
            result.SentPurchaseOrders = finishOrderView.SentPurchaseOrders;
            result.DescriptionCount = finishOrderView.DescriptionCount;

            // Participant lists may be null in the view; they stay null on the model instead of
            // becoming empty lists.
            if (finishOrderView.NewParticipants != null)
            {
                // One employee lookup runs per participant; unknown ids still produce an item,
                // just without name, phone or back-office id.
                result.NewParticipants = finishOrderView.NewParticipants.Select(participant => BuildParticipantItemModel(participant.Id, participant.Status, false, false, 
                    _employeeRepository.FirstOrDefault(item => item.IdAns == participant.Id))).ToList();
            }
            if (finishOrderView.OtherParticipants != null)
            {
                result.OtherParticipants = finishOrderView.OtherParticipants.Select(participant => BuildParticipantItemModel(participant.Id, participant.Status, false, false, 
                    _employeeRepository.FirstOrDefault(item => item.IdAns == participant.Id))).ToList();
            }

            return result;
        }

        private ParticipantItemModel BuildParticipantItemModel(int id, int status, bool existing, bool isMainParticipant, DalAnsatte entity)
        {
            // VisAnsNr comes from local settings, not synced settings, and is read again for each
            // participant.
            var item = new ParticipantItemModel(id, status, existing, isMainParticipant, _settingsManager.GetSettingsLocal().VisAnsNr);
            if (entity != null)
            {
                item.PhoneNumber = entity.Telefonnummer;
                item.BackOfficeId = entity.IdBaksystem;
                item.Name = entity.Navn;
            }
            return item;
        }
    }
}
