/*
 * Delegate type for any parameterless method that returns a string.
 */
namespace NorbeVio.Bll.Models
{
    public delegate string GetStringDelegate();
}
