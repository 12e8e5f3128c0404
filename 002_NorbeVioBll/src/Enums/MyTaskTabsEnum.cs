/*
 * Task tabs: List is 0 and Schedule is 1.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MyTaskTabsEnum
    {
        List,
        Schedule
    }
}
