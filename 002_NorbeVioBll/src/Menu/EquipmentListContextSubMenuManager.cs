/*
 * Hides the checklist history entry when the HC-license-based checklist setting is off, and
 * ignores the menu parameters.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal;
using NorbeVio.Dal.Enums;
using NorbeVio.Core.Extensions;

namespace NorbeVio.Bll.Menu
{
    public class EquipmentListContextSubMenuManager : AMenuManager
    {
        public EquipmentListContextSubMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {

            var hiddenItems = new List<MenuItemModelId>();
            // This is the only rule, so the result is either empty or that single id.
            if (Settings.ChecklistAvailableBasedOnHCLicense == false)
            {
                hiddenItems.Add(MenuItemModelId.EquipmentHistoryChecklists);
            }

            return hiddenItems.ToArray();
        }
    }
}
