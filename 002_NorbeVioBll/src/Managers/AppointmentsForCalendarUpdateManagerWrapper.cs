/*
 * Exposes the appointment manager interface by forwarding each call to the instance read from the
 * base wrapper's _lazy field, which is built from the factory given to the constructor. Results
 * and exceptions come back from that instance unchanged.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Core.Composition;
using NorbeVio.Bll.Models;


namespace NorbeVio.Bll.Managers
{
    public class AppointmentsForCalendarUpdateManagerWrapper : ContainerObjectWrapper<IAppointmentsForCalendarUpdateManager>, IAppointmentsForCalendarUpdateManager
    {

        public AppointmentsForCalendarUpdateModel GetAppointment(int id) { return _lazy.Value.GetAppointment(id); }

        public List<AppointmentsForCalendarUpdateModel> GetAllAppointments() { return _lazy.Value.GetAllAppointments(); }

        /// <summary>
        /// Both bounds are passed on as given, so the inner manager decides whether they are
        /// inclusive.
        /// </summary>
        public List<AppointmentsForCalendarUpdateModel> GetAppointmentsInRange(DateTime minimumDate, DateTime maximumDate) { return _lazy.Value.GetAppointmentsInRange(minimumDate, maximumDate); }

        public bool IsAppointmentExists(int id) { return _lazy.Value.IsAppointmentExists(id); }

        /// <summary>
        /// Only hands the factory to the base wrapper.
        /// </summary>
        public AppointmentsForCalendarUpdateManagerWrapper(Func<IAppointmentsForCalendarUpdateManager> factory) : base(factory)
        {

        }

    }
}
