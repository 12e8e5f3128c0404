/*
 * Hides edit and delete in an equipment comment's context menu unless the parameters mark the
 * comment as the user's own.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Resource;

namespace NorbeVio.Bll.Menu
{
    public class EquipmentCommentListItemContextMenuManager : AMenuManager
    {
        public EquipmentCommentListItemContextMenuManager(ISettingsManager settingsManager) : base(settingsManager)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new List<MenuItemModelId>();
            var parameters = (EquipmentCommentListItemContextMenuParameters) menuParams;

            // IsOwnComment is the only input, so comments by others can only be viewed from this
            // menu.
            if (parameters.IsOwnComment == false)
            {
                hiddenItems.Add(MenuItemModelId.EquipmentCommentListItemContextMenuEdit);
                hiddenItems.Add(MenuItemModelId.EquipmentCommentListItemContextMenuDelete);
            }

            return hiddenItems.ToArray();
        }
    }
}
