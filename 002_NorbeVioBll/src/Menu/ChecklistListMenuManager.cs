/*
 * Hides the equipment-history refresh entry on a checklist list unless the list is showing
 * equipment history.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class ChecklistListMenuManager : AMenuManager
    {
        #region Init

        public ChecklistListMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        #endregion

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {

            // Requires ChecklistMenuParameters. Another type throws on the cast, and null fails
            // when the flag is read.
            var p = (ChecklistMenuParameters)menuParams;

            var hidedItems = new HashSet<MenuItemModelId>();


            if (!p.IsEquipmentHistory)
            {
                hidedItems.Add(MenuItemModelId.EquipmentHistoryRefresh);
            }

            return hidedItems.ToArray();
        }

    }
}
