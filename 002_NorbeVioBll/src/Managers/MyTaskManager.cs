/*
 * Builds MyTaskModel lists for a calendar view from order task list rows, public holidays and
 * personal timeliste entries, creates a default appointment for an order, and refreshes an order's
 * appointments and calendar events. MyTaskManager reads settings through ISettingsManager to
 * decide whether appointments update on finish and to place personal entries at the start of the
 * work day. MyTaskManagerWrapper implements the same interface by forwarding each call to the
 * instance from its factory.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Services.Calendar;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Bll.Managers;

public class MyTaskManager(IAppointmentRepository myTasksRepository,
                           IOrderRepository orderRepository,
                           ICalendarService calendarService,
                           IAppointmentManager appointmentManager,
                           IOrderTaskListViewRepository orderTaskListViewRepository,
                           ISettingsManager settingsManager,
                           IHolidayRepository holidayRepository,
                           ITimelisteRepository timelisteRepository) : InvalidatingManagerBase, IMyTaskManager
{
    /// <summary>
    /// The constructor parameter myTasksRepository is stored under the name _appointmentRepository.
    /// </summary>
    private readonly IAppointmentRepository _appointmentRepository = myTasksRepository;
    private readonly IOrderTaskListViewRepository _orderTaskListViewRepository = orderTaskListViewRepository;
    private readonly IOrderRepository _orderRepository = orderRepository;
    private readonly ICalendarService _calendarService = calendarService;
    private readonly IAppointmentManager _appointmentManager = appointmentManager;
    private readonly ISettingsManager _settingsManager = settingsManager;
    private readonly IHolidayRepository _holidayRepository = holidayRepository;
    private readonly ITimelisteRepository _timelisteRepository = timelisteRepository;

    #region IMyTasksManager Members

    public void UpdateOrderAppointmentsWhenReject(int orderId)
    {
        var order = _orderRepository.FindById(orderId);
        // The flag passed is true unless the notUpdateOrderDeviceProjectCalendarOnRegisterComplete
        // bit is set in AutoSyncInnstillinger, and the order's stored FinishDate is handed on
        // together with it.
        _appointmentRepository.UpdateAppointmentsOnFinishOrder(orderId, order.FinishDate, !_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.notUpdateOrderDeviceProjectCalendarOnRegisterComplete));
        _calendarService.AddOrUpdateEventsForOrderAsync(orderId);
    }

    public List<MyTaskModel> GetTaskLists() => _orderTaskListViewRepository.Get().Select(x => new MyTaskModel(x)).ToList();

    public List<MyTaskModel> GetHolidays()
    {
        // Each holiday spans its whole day, for example a value on day D at 15:30 becomes D
        // 00:00:00 to D 23:59:59; a null DateValue falls back to DateTime.MinValue.
        return _holidayRepository.Get().ToList().Select(x => new MyTaskModel
        {
            StartDate = x.DateValue.GetValueOrDefault().Date,
            FinishDate = x.DateValue.GetValueOrDefault().Date.AddDays(1).AddSeconds(-1),
            Subject = x.Description
        }).ToList();
    }

    public List<MyTaskModel> GetPersonalHolidaysAndSickleave()
    {
        // When WorkDayStartTime is null or DateTime.MinValue, the start falls back to 07:00; only
        // TimeOfDay is used later, so the date part of the fallback does not matter.
        var workDayStart = _settingsManager.GetSettings().WorkDayStartTime.GetValueOrDefault();
        if (workDayStart == DateTime.MinValue)
            workDayStart = new DateTime(new TimeSpan(7, 0, 0).Ticks);

        var holidays = _timelisteRepository.GetPersonalHolidays().Select(x => new MyTaskModel
        {
            StartDate = x.DatoDate.Date + workDayStart.TimeOfDay,
            FinishDate = (x.DatoDate.Date + workDayStart.TimeOfDay).AddHours(x.Antall),
            Subject = SharedStrings.Holiday
        }).ToList();

        var sickleave = _timelisteRepository.GetPersonalSickleave().Select(x => new MyTaskModel
        {
            StartDate = x.DatoDate.Date + workDayStart.TimeOfDay,
            FinishDate = (x.DatoDate.Date + workDayStart.TimeOfDay).AddHours(x.Antall),
            Subject = SharedStrings.Sickness
        }).ToList();

        // Sick-leave entries are appended after the holidays with no sorting, so order follows the
        // two repository results.
        holidays.AddRange(sickleave);

        return holidays;
    }

    public MyTaskModel GetTaskById(int id)
    {
        // GetTaskById returns null when no view row has this appointment id.
        var vTask = _orderTaskListViewRepository.FirstOrDefault(model => model.ID_Appointment == id);

        if (vTask != null) return new MyTaskModel(vTask);

        return null;
    }

    public void CreateDefaultOrderAppointment(OrderModel order)
    {
        // A null StartDate or FinishDate on the order becomes DateTime.Now, read separately for
        // each field, so the appointment always has both dates set.
        var appointmentModel = new AppointmentModel
        {
            OrderId = order.Id,
            EmployeeId = order.EmployeeId,
            StartDate = order.StartDate ?? DateTime.Now, // neccessaire datefield
            FinishDate = order.FinishDate ?? DateTime.Now, // neccessaire datefield
            ChangeFlag = AppointmentChangeFlag.InsertSendToBackOffice | AppointmentChangeFlag.ExternalId,
        };

        _appointmentManager.CreateAppointment(appointmentModel);
    }

    /// <summary>
    /// FR_Ordre is compared with orderId to keep only that order's rows.
    /// </summary>
    public List<MyTaskModel> GetTaskListsByOrderId(int orderId) => _orderTaskListViewRepository.Get(model => model.FR_Ordre == orderId).Select(x => new MyTaskModel(x)).ToList();

    #endregion IMyTasksManager Members
}

/// <summary>
/// Each member forwards unchanged to _lazy.Value, so results and nulls are those of MyTaskManager.
/// </summary>
public class MyTaskManagerWrapper(Func<IMyTaskManager> factory) :
    ContainerObjectWrapper<IMyTaskManager>(factory), IMyTaskManager
{
    #region IMyTasksManager Members

    public void UpdateOrderAppointmentsWhenReject(int orderId)
    {
        _lazy.Value.UpdateOrderAppointmentsWhenReject(orderId);
    }

    public List<MyTaskModel> GetTaskLists() => _lazy.Value.GetTaskLists();

    public void CreateDefaultOrderAppointment(OrderModel order)
    {
        _lazy.Value.CreateDefaultOrderAppointment(order);
    }

    public List<MyTaskModel> GetTaskListsByOrderId(int orderId) => _lazy.Value.GetTaskListsByOrderId(orderId);

    public MyTaskModel GetTaskById(int id) => _lazy.Value.GetTaskById(id);

    public List<MyTaskModel> GetHolidays() => _lazy.Value.GetHolidays();

    public List<MyTaskModel> GetPersonalHolidaysAndSickleave() => _lazy.Value.GetPersonalHolidaysAndSickleave();

    #endregion IMyTasksManager Members
}
