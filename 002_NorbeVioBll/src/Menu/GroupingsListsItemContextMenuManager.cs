/*
 * Hides delete and copy in a groupings list item's context menu, starting from the base class's
 * hidden items. A locked item hides delete. A locked configuration hides both delete and copy.
 */
using System.Linq;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    internal class GroupingsListsItemContextMenuManager : AMenuManager
    {
        public GroupingsListsItemContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (GroupingsListsItemContextMenuParameters) menuParams;
            // This menu, unlike the others, first asks the base class for its hidden ids and then
            // adds its own. The set keeps delete once when both lock flags are true.
            var commonHiddenMenuItems = new HashSet<MenuItemModelId>(base.GetHiddenItems(menuParams));


            if (parameters.Model.IsLocked)
            {
                commonHiddenMenuItems.Add(MenuItemModelId.GroupingsListsItemDelete);
            }

            if (parameters.ConfigIsLocked)
            {
                commonHiddenMenuItems.Add(MenuItemModelId.GroupingsListsItemDelete);
                commonHiddenMenuItems.Add(MenuItemModelId.GroupingsListsItemCopy);
            }

            return commonHiddenMenuItems.ToArray();
        }
    }
}
