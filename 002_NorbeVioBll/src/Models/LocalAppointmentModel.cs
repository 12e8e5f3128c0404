/*
 * Holds an appointment's id, local id, finish time and order flag. One constructor converts stored
 * values (a date string via DateHelper.GetDateTime and an integer flag); the other copies
 * already-typed values unchanged.
 */
using NorbeVio.Dal.Core;
using System;

namespace NorbeVio.Bll.Models
{
    public class LocalAppointmentModel
    {
        public int AppointmentId { get; set; }
        public string LocalId { get; set; }
        public DateTime FinishDateTime { get; set; }
        public bool IsOrderAppointment { get; set; }

        public LocalAppointmentModel(int appointmentId, string localId, string finishDate, int isOrderAppointment)
        {
            AppointmentId = appointmentId;
            LocalId = localId;
            FinishDateTime = DateHelper.GetDateTime(finishDate);
            // Only exactly 1 gives true; 0, 2 or -1 all give false.
            IsOrderAppointment = isOrderAppointment == 1;
        }
        public LocalAppointmentModel(int appointmentId, string localId, DateTime finishDate, bool isOrderAppointment)
        {
            AppointmentId = appointmentId;
            LocalId = localId;
            FinishDateTime = finishDate;
            IsOrderAppointment = isOrderAppointment;
        }
    }
}
