/*
 * Read-only contract for appointments kept for calendar updates: one by id, all of them, those
 * between two dates, and an existence check by id.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Interfaces
{
    public interface IAppointmentsForCalendarUpdateManager
    {
        AppointmentsForCalendarUpdateModel GetAppointment(int id);

        List<AppointmentsForCalendarUpdateModel> GetAllAppointments();

        List<AppointmentsForCalendarUpdateModel> GetAppointmentsInRange(DateTime minimumDate, DateTime
        maximumDate);

        bool IsAppointmentExists(int id);
    }
}
