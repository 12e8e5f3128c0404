/*
 * Whether the store item editor adds a new item or edits an existing one.
 */
namespace NorbeVio.Content.StoreItemEdit
{
    public enum Mode
    {
        Add,
        Edit
    }
}
