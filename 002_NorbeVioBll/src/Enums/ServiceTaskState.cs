/*
 * Service task states, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum ServiceTaskState
    {
        NotDone,
        Done,
        Discrepancy
    }
}
