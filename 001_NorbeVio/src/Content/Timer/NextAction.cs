/*
 * Next timer step: start day, travel, work, break or end day.
 */
namespace NorbeVio.Content.Timer
{
    public enum NextAction
    {
        StartDay,
        Travel,
        Work,
        Break,
        EndDay
    }
}
