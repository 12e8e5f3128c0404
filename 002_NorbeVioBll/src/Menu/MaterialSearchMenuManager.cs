/*
 * Hides the delete-picklist entry of the material search menu unless the selected search source is
 * picklists. In every other case nothing is hidden.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    internal class MaterialSearchMenuManager : AMenuManager
    {
        public MaterialSearchMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            // A plain list is enough here because at most one id is ever added, so no duplicates
            // can occur.
            List<MenuItemModelId> hiddenItems = new List<MenuItemModelId>();

            var param = (MaterialSearchMenuParameters)menuParams;
            if (param.SelectedSearchSourceTag != MaterialSearchSource.Picklists)
            {
                hiddenItems.Add(MenuItemModelId.MaterialSearchDeletePicklist);
            }

            return hiddenItems.ToArray();
        }
    }
}
