/*
 * Two detail tabs: Current is 0 and Historical is 1.
 */
namespace NorbeVio.Bll.Enums
{
    public enum DetailsTabs
    {
        Current,
        Historical
    }
}
