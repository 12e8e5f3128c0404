/*
 * Three date states for an event, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum EventDateStatus
    {
        Warning,
        Upcoming,
        Overdue
    }
}
