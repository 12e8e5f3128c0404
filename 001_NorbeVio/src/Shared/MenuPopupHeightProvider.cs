/*
 * Computes a menu popup's height as 41 units per item plus 25, so three items give 148.
 */
using NorbeVio.Core.Navigation;
namespace NorbeVio.Shared
{

    internal class MenuPopupHeightProvider : IPopupSizeProvider
    {
        private static readonly int _menuPopupItemHeight = 41;

        private readonly int _itemsCount;

        public MenuPopupHeightProvider(int itemsCount)
        {
            _itemsCount = itemsCount;
        }

        public double GetSize()
        {
            return _itemsCount * _menuPopupItemHeight + 25;
        }
    }
}
