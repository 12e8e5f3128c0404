/*
 * Context-menu manager for address list items that overrides the hidden-item query. It evaluates
 * the new-order rule and the work-order setting, then returns the base class's result.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class AddressListItemContextMenuManager : AMenuManager
    {
        public AddressListItemContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hidedItems = new List<MenuItemModelId>();
            // The add-new-order entry is marked when the rule allows neither address-only nor
            // address-and-device orders, or when creating work orders is allowed.
            if ((Settings.RegelNyeOrdre != RegisterNewOrderRuleEnum.AddressOnly &&
                Settings.RegelNyeOrdre != RegisterNewOrderRuleEnum.AddressAndDevice) ||
                Settings.OrderAllowToCreateWorkOrders)
            {
                hidedItems.Add(MenuItemModelId.AddressListAddNewOrder);
            }
            return base.GetHiddenItems(menuParams);
        }
    }
}
