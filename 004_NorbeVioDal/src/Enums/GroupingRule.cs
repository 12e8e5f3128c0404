/*
 * Grouping rules 0 to 3. The upper-case names alias the last three.
 */
namespace NorbeVio.Dal.Enums
{
    public enum GroupingRule
    {
        StandardBehaviour,
        Mandatory,
        Optional,
        Hidden,
        REQUIRED = Mandatory,
        OPTIONAL = Optional,
        HIDDEN = Hidden
    }
}
