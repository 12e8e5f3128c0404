/*
 * Hides the add-new-order entry on an address list item when the parameters say a new order cannot
 * be added.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class AddressListItemMenuManager : AMenuManager
    {
        public AddressListItemMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            // The parameters must be AddressItemMenuParameters. Any other type throws on the cast,
            // and null fails on the next property read.
            var p = (AddressItemMenuParameters)menuParams;

            var hidedItems = new List<MenuItemModelId>();
            if (!p.CanAddNewOrder)
            {
                hidedItems.Add(MenuItemModelId.AddressListAddNewOrder);
            }

            return hidedItems.ToArray();
        }
    }
}
