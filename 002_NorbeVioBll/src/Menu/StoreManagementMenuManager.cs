/*
 * Hides the purchase item of the store management menu unless the Rettigheter setting has the
 * HPC_INTERNETT flag. A wrapper exposes this logic behind IStoreManagementMenuManager and forwards
 * to a factory-supplied instance.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    public class StoreManagementMenuManager : AMenuManager, IStoreManagementMenuManager
    {
        public StoreManagementMenuManager(ISettingsManager settings) : base(settings)
        {
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new List<MenuItemModelId>();

            // A HasFlag check: the item stays only if that bit is set in Rettigheter, whatever
            // other rights are present.
            if (!Settings.Rettigheter.HasFlag(SettingsRights.HPC_INTERNETT))
            {
                hiddenItems.Add(MenuItemModelId.StoreManagementPurchase);
            }

            return hiddenItems.ToArray();
        }
    }

    public class StoreManagementMenuManagerWrapper : ContainerObjectWrapper<IStoreManagementMenuManager>, IStoreManagementMenuManager
    {
        public MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            return _lazy.Value.GetHiddenItems(menuParams);
        }

        public StoreManagementMenuManagerWrapper(Func<IStoreManagementMenuManager> factory) : base(factory)
        {
        }
    }
}
