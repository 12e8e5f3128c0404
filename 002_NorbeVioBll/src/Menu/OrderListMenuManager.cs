/*
 * Hides entries of the order list's own menu by mode. History mode hides the add-order,
 * add-with-known-number, map, list options and unsigned items entries; any other mode hides only
 * the equipment history refresh entry. Each call therefore returns either five ids or one.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class OrderListMenuManager : AMenuManager
    {
        public OrderListMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (OrderListMenuParameters)menuParams;
            HashSet<MenuItemModelId> hiddenItems = new HashSet<MenuItemModelId>();

            if (parameters.HistoryMode)
            {
                hiddenItems.Add(MenuItemModelId.OrderListContextAddOrder);
                hiddenItems.Add(MenuItemModelId.OrderListContextAddOrderWithKnownNumber);
                hiddenItems.Add(MenuItemModelId.OrderListContextMap);
                hiddenItems.Add(MenuItemModelId.ListOptions);
                hiddenItems.Add(MenuItemModelId.UnsignedItems);
            }
            else
            {
                hiddenItems.Add(MenuItemModelId.EquipmentHistoryRefresh);
            }
            

            return hiddenItems.ToArray();
        }
    }
}
