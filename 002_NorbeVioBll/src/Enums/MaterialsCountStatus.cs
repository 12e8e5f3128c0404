/*
 * Count state None, Some or All, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MaterialsCountStatus
    {
        None,
        Some,
        All
    }
}
