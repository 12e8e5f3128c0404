/*
 * Contract for appointments. CreateAppointment returns an int id, and there are reads by id or for
 * all, an update, and per-order task queries.
 */
using System;
using System.Collections.Generic;
using Plugin.Calendars.Abstractions;
using Unity;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IAppointmentManager
    {
        int CreateAppointment(AppointmentModel model);

        AppointmentModel GetAppointmentById(int id);

        void UpdateAppointment(AppointmentModel model);

        List<AppointmentModel> GetAll();

        List<Appointment> GetTasksByOrderId(int orderId);

        DateTime GetStartOfLastTaskByOrderId(int orderId);

        /// <summary>
        /// Both prior actual dates are nullable, so either may be absent when the state changes.
        /// </summary>
        AppointmentModel AdjustActualDatesBasedOnState(AppointmentTaskStatus state, DateTime? actualStartDateOld, DateTime? actualFinishDateOld);
    }
}
