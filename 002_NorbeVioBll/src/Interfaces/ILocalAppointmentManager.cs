/*
 * Declares storage of LocalAppointmentModel records. Records can be fetched by an int appointment
 * id or a string local id, listed, deleted by appointment id, or all removed with Clear.
 */
using NorbeVio.Bll.Models;
using System.Collections.Generic;

namespace NorbeVio.Bll.Interfaces
{
    public interface ILocalAppointmentManager
    {
        void AddOrUpdateLocalAppointment(LocalAppointmentModel model);
        LocalAppointmentModel GetByAppointmentId(int appointmentId);

        LocalAppointmentModel GetByLocalId(string localId);
        List<LocalAppointmentModel> GetAll();
        void DeleteByAppointmentId(int appointmentId);
        void Clear();
    }
}
