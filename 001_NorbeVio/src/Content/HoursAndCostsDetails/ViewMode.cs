/*
 * Modes for opening the hours and costs details screen, covering add, edit, view, copy, GPS travel
 * log, quicklist and moving to another order.
 */
namespace NorbeVio.Content.HoursAndCostsDetails
{
    public enum ViewMode
    {
        Add = 0,
        AddWithMultipleEmployee = 1,
        Edit = 2,
        View = 3,
        Copy = 4,
        CopyFromQuote = 5,
        GpsTravelLog = 6,
        Quicklist = 7,
        MoveToAnotherOrder = 8
    }
}
