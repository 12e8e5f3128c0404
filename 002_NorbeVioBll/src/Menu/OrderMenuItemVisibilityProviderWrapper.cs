/*
 * Stands in for the visibility provider by passing every IsMenuItemHidden call through to
 * _lazy.Value of the ContainerObjectWrapper base, which receives the factory from the constructor.
 */
using System;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Composition;

namespace NorbeVio.Bll.Menu
{
    public class OrderMenuItemVisibilityProviderWrapper : ContainerObjectWrapper<IOrderMenuItemVisibilityProvider>, IOrderMenuItemVisibilityProvider
    {
        public OrderMenuItemVisibilityProviderWrapper(Func<IOrderMenuItemVisibilityProvider> factory) : base(factory)
        {
        }

        public bool IsMenuItemHidden(MenuItemModelId menuItemModelId, OrderModel orderModel)
        {
            return _lazy.Value.IsMenuItemHidden(menuItemModelId, orderModel);
        }
    }
}
