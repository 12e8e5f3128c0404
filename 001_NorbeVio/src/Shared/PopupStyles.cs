/*
 * Factory of named popup presets. Each method builds and returns a new PopupViewSettings, so a
 * caller can change the result without affecting other callers. Modal variants are built by
 * passing a base preset through SetModal, which turns on IsModal on that same instance.
 */
using NorbeVio.Core.Navigation;
using Xamarin.Forms;

namespace NorbeVio.Shared
{
    public static class PopupStyles
    {
        /// <summary>
        /// Unconfigured settings; every value is whatever PopupViewSettings sets by default.
        /// </summary>
        public static PopupViewSettings Default()
        {
            return new PopupViewSettings();
        }

        public static PopupViewSettings Modal()
        {
            return SetModal(new PopupViewSettings());
        }

        /// <summary>
        /// Width is 50% of the page in landscape and 90% in portrait. The height is left to
        /// AutoPopupSizeProvider.
        /// </summary>
        public static PopupViewSettings Auto()
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new PercentagePopupSizeProvider(50, 90),
                HeightProvider = new AutoPopupSizeProvider()
            };
        }

        public static PopupViewSettings AutoModal()
        {
            return SetModal(Auto());
        }

        /// <summary>
        /// Same width as Auto, but the height uses 90% in both orientations, and the preset sets
        /// IsModal directly instead of going through SetModal.
        /// </summary>
        public static PopupViewSettings FullModal()
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new PercentagePopupSizeProvider(50, 90),
                HeightProvider = new PercentagePopupSizeProvider(90, 90),
                IsModal = true
            };
        }

        public static PopupViewSettings Medium()
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new PercentagePopupSizeProvider(50, 90),
                HeightProvider = new PercentagePopupSizeProvider(50, 90)
            };
        }

        public static PopupViewSettings MediumModal()
        {
            return SetModal(Medium());
        }

        /// <summary>
        /// Height is fixed at 180 while the width follows the 50/90 orientation rule.
        /// </summary>
        public static PopupViewSettings MessageModal()
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new PercentagePopupSizeProvider(50, 90),
                HeightProvider = new FixedPopupSizeProvider(180),
                IsModal = true
            };
        }

        /// <summary>
        /// The height provider is built with isHeightProvider true, so its 50% (landscape) and 75%
        /// (portrait) are taken of the page height.
        /// </summary>
        public static PopupViewSettings NoteCustomHeight()
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new PercentagePopupSizeProvider(50, 90),
                HeightProvider = new PercentagePopupSizeProvider(50, 75, true)
            };
        }

        /// <summary>
        /// Centered, 250 wide, with the height derived from the number of menu items.
        /// </summary>
        public static PopupViewSettings Menu(int menuItemsCount)
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new FixedPopupSizeProvider(250),
                HeightProvider = new MenuPopupHeightProvider(menuItemsCount)
            };
        }

        /// <summary>
        /// Anchored to the given element and 280 wide, compared with 250 for Menu and
        /// ItemContextMenu.
        /// </summary>
        public static PopupViewSettings ContextMenu(int menuItemsCount, VisualElement anchor)
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Anchored,
                WidthProvider = new FixedPopupSizeProvider(280),
                HeightProvider = new MenuPopupHeightProvider(menuItemsCount),
                Anchor = anchor
            };
        }

        public static PopupViewSettings ItemContextMenu(int menuItemsCount, VisualElement anchor)
        {
            // With no anchor there is nothing to position against, so the centered Menu preset is
            // used instead, with the same 250 width.
            if (anchor == null)
                return Menu(menuItemsCount);
            else
                return new PopupViewSettings
                {
                    PopupPosition = PopupPosition.Anchored_Left_Bottom,
                    WidthProvider = new FixedPopupSizeProvider(250),
                    HeightProvider = new MenuPopupHeightProvider(menuItemsCount),
                    Anchor = anchor
                };
        }

        public static PopupViewSettings DatePickerModal()
        {
            return new PopupViewSettings
            {
                PopupPosition = PopupPosition.Center,
                WidthProvider = new PercentagePopupSizeProvider(50, 90),
                HeightProvider = new PercentagePopupSizeProvider(70, 70),
                IsModal = true,
            };
        }

        /// <summary>
        /// Mutates the passed instance and returns it, so it is only used on freshly built
        /// settings.
        /// </summary>
        private static PopupViewSettings SetModal(PopupViewSettings param)
        {
            param.IsModal = true;
            return param;
        }
    }
}
