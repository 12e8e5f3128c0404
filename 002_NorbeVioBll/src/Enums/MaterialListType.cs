/*
 * Three kinds of material list, numbered 0 to 2.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MaterialListType
    {
        Standard,
        Installed,
        Quotes
    }
}
