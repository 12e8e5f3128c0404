/*
 * Static holder of one integer constant, NoEventsAndRegStates, set to 0.
 */
namespace NorbeVio.Content.OrderMenu
{
    public static class OrderCategory
    {
        public const int NoEventsAndRegStates = 0;
    }
}
