/*
 * Five material search list options, numbered 0 to 4.
 */
namespace NorbeVio.Bll.Enums
{
    public enum MaterialSearchListOption
    {
        Article2,
        Unit,
        Wholesaler,
        Price,
        Category
    }
}
