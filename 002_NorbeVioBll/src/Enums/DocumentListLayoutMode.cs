/*
 * List layout choices: Linear is 0 and Grid is 1.
 */
namespace NorbeVio.Bll.Enums
{
    public enum DocumentListLayoutMode
    {
        Linear,
        Grid
    }
}
