/*
 * Picks the hidden entries of the context menu for one material-search result. It works only from
 * flags the caller passes in, with no service lookups.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class MaterialSearchListItemContextMenuManager : AMenuManager
    {
        public MaterialSearchListItemContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            MaterialSearchListItemMenuParameters parameters = (MaterialSearchListItemMenuParameters)menuParams;
            // Exactly one favourite action is always hidden: remove when the item is not a
            // favourite, and set when it already is.
            var hiddenItems = new HashSet<MenuItemModelId>
            {
                parameters.IsFavourite ? MenuItemModelId.MaterialSearchSetAsFavourite : MenuItemModelId.MaterialSearchRemoveFromFavourites
            };
            if (!parameters.IsItemPackageListFromSupplier)
            {
                hiddenItems.Add(MenuItemModelId.MaterialSearchListShowPackageContent);
            }
            // Plus/minus needs a package list or order materials, and read-only mode hides it
            // either way.
            if ((!parameters.IsPackageList && !parameters.IsOrderMaterials) || parameters.ReadOnly)
            {
                hiddenItems.Add(MenuItemModelId.MaterialSearchListPlusMinus);
            }
            return hiddenItems.ToArray();
        }
    }
}
