/*
 * Modes of the quote hours editor: add, edit, copy or view, numbered 0 to 3.
 */
namespace NorbeVio.Content.QuoteHoursEdit
{
    public enum ViewMode
    {
        Add = 0,
        Edit = 1,
        Copy = 2,
        View = 3
    }
}
