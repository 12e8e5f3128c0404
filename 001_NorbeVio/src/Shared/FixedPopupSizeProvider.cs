/*
 * Popup size provider that always returns the size given at construction.
 */
using NorbeVio.Core.Navigation;

namespace NorbeVio.Shared
{
    public class FixedPopupSizeProvider : IPopupSizeProvider
    {
        private readonly double _size;

        public FixedPopupSizeProvider(double size)
        {
            _size = size;
        }

        public double GetSize() => _size;
    }
}
