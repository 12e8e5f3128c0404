/*
 * Hides the call and SMS actions of a store request list item's context menu when the parameters
 * say they are not possible; each flag controls its own item.
 */
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;

namespace NorbeVio.Bll.Menu
{
    public class StoreRequestListItemContextMenuManager : AMenuManager
    {
        public StoreRequestListItemContextMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenIndexes = new List<MenuItemModelId>();

            // A direct cast, so any other parameter type throws InvalidCastException.
            var menuParameters = (StoreRequestListItemMenuParameters)menuParams;

            if (!menuParameters.CanCall)
            {
                hiddenIndexes.Add(MenuItemModelId.StoreItemRequestResultCall);
            }

            if (!menuParameters.CanSendSms)
            {
                hiddenIndexes.Add(MenuItemModelId.StoreItemRequestResultSendSms);
            }

            return hiddenIndexes.ToArray();
        }
    }
}
