/*
 * Gives each task status an explicit value from 0 to 10, so reordering the members keeps their
 * numbers.
 */
namespace NorbeVio.Dal.Models
{
    public enum AppointmentTaskStatus
    {
        NotActive = 0,
        Started = 1,
        Paused = 2,
        Finished = 3,
        PersonalAppointment = 4,
        Active = 5,
        Completed = 6,
        Next = 7,
        NotStarted = 8,
        Zero = 9,
        Deleted = 10
    }
}
