/*
 * Reminder states, numbered 0 to 3 in declaration order.
 */
namespace NorbeVio.Bll.Enums
{
    public enum ReminderState
    {
        Waiting,
        Displaying,
        Postponed,
        Accepted
    }
}
