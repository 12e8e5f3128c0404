/*
 * Base menu manager whose default answers do nothing: no hidden items, no root order, no extra
 * item info, and the model's items passed through unchanged. Subclasses override GetHiddenItems
 * and read the current settings through the Settings property.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Base;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Models;
using Unity;

namespace NorbeVio.Bll.Menu
{
    public class AMenuManager : InvalidatingManagerBase, IMenuManager
    {
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Fetched from the settings manager on every access, so each read sees the current
        /// settings.
        /// </summary>
        protected Settings Settings => _settingsManager.GetSettings();

        [InjectionConstructor]
        public AMenuManager(ISettingsManager settingsManager)
        {
            _settingsManager = settingsManager;
        }

        public virtual MenuItemInfo GetAdditionalInfoForItem(MenuItemModelId itemMenuId, MenuParameters menuParams)
        {
            return null;
        }

        public virtual MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidedItems = new HashSet<MenuItemModelId>();
            return hidedItems.ToArray();

        }

        public virtual MenuItemInfo[] GetMenuItems(MenuParameters menuParams, MenuModel menuModel)
        {
            return menuModel.MenuItems.ToArray();
        }

        public virtual MenuItemModelId[] GetRootItemsOrder(MenuParameters menuParams)
        {
            return new MenuItemModelId[0];
        }

        public virtual void InitAsync(MenuParameters menuParams)
        {

        }

        /// <summary>
        /// True only when every bit of mask is set. For example, 6 &amp; 2 is 2, so true. 6 &amp; 5
        /// is 4, not 5, so false. A zero mask is always true.
        /// </summary>
        protected bool IsBitSet(int bitArray, int mask)
        {
            return (bitArray & mask) == mask;
        }
    }
}
