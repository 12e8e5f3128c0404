/*
 * Three notification choices; AppAndAlarm and App alias the first two values.
 */
namespace NorbeVio.Bll.Enums
{
    public enum CalendarOrderTasksNotificationType
    {
        AppointmentAndAlarm,
        Appointment,
        None,
        AppAndAlarm = AppointmentAndAlarm,
        App = Appointment
    }
}
