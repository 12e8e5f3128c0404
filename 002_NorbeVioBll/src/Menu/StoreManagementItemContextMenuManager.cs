/*
 * Hides the return and discard items of the store management item context menu when the
 * StoreAdjustmentsRequiresFromToStore setting is on; otherwise nothing is hidden, and the
 * parameters are never read.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class StoreManagementItemContextMenuManager : AMenuManager
    {
        public StoreManagementItemContextMenuManager(ISettingsManager settingsManager) : base(settingsManager)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            // A HashSet, so each id appears at most once in the returned array.
            var hiddenIndexes = new HashSet<MenuItemModelId>();

            if (Settings.StoreAdjustmentsRequiresFromToStore)
            {
                hiddenIndexes.Add(MenuItemModelId.StoreManagementReturnItem);
                hiddenIndexes.Add(MenuItemModelId.StoreManagementDiscardItem);
            }

            return hiddenIndexes.ToArray();
        }
    }
}
