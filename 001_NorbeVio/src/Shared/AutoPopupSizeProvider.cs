/*
 * Reports a popup size of -1, which its comment marks as automatic.
 */
using NorbeVio.Core.Navigation;

namespace NorbeVio.Shared
{
    public class AutoPopupSizeProvider : IPopupSizeProvider
    {
        public double GetSize() => -1; // automatic size
    }
}
