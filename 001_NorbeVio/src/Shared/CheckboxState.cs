/*
 * Four-valued checkbox state with implicit numbering, so No is 0 and Checked is 3.
 */
namespace NorbeVio.Shared
{
    public enum CheckboxState
    {
        No,
        None,
        NotDone,
        Checked
    }
}
