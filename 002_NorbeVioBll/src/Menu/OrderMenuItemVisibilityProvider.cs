/*
 * Answers whether a single menu entry of an opened order is hidden. Most section entries read the
 * bitmask in order.Elementer: zero means no restriction, and otherwise an entry is hidden when its
 * bit is clear. Other entries depend on order type, contract, calendar flag, licence rights in the
 * settings, the repository's event count or connected purchase orders. Any id without a case
 * throws, so callers may only ask about the ids listed in the switch.
 */
using System;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Menu
{
    public class OrderMenuItemVisibilityProvider : IOrderMenuItemVisibilityProvider
    {
        private readonly ISettingsManager _settingsManager;
        private readonly IOrderRepository _orderRepository;
        private readonly IOrderManager _orderManager;

        public OrderMenuItemVisibilityProvider(
            ISettingsManager settingsManager,
            IOrderRepository orderRepository,
            IOrderManager orderManager)
        {
            _settingsManager = settingsManager;
            _orderRepository = orderRepository;
            _orderManager = orderManager;
        }

        public bool IsMenuItemHidden(MenuItemModelId menuItemModelId, OrderModel order)
        {
            switch (menuItemModelId)
            {
                case MenuItemModelId.OrderMenuMaterial:
                    // Example for the mask cases: Elementer 6 has bits 2 and 4 set, so Contacts,
                    // Customer and Descriptions stay visible, while General (bit 1) and Material
                    // (bit 8) are hidden. Elementer 0 shows all of them.
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 8);
                case MenuItemModelId.OrderMenuHoursAndCosts:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 16);
                case MenuItemModelId.OrderMenuDefectDescription:
                    return order.Type != OrderType.Reklamasjonsordre;
                case MenuItemModelId.OrderMenuServiceTasks:
                    // Service tasks need a ServiceOrder that is not free.
                    return order.Type != OrderType.ServiceOrder || order.IsFree;
                case MenuItemModelId.OrderMenuMyTasks:
                    return !order.ShowInCalendar || !_settingsManager.GetSettings().RettigheterFlags.ResourcePlannerLicence;
                case MenuItemModelId.OrderMenuCheckLists:
                    // && binds tighter than ||, so this reads as (mask non-zero and bit 32 clear)
                    // or checklists unavailable under the HC licence setting. The setting hides
                    // checklists even when Elementer is 0.
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 32) || !_settingsManager.GetSettings().ChecklistAvailableBasedOnHCLicense;
                case MenuItemModelId.OrderMenuDescriptions:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 4);
                case MenuItemModelId.OrderMenuDocuments:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 128);
                case MenuItemModelId.OrderMenuContacts:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 2);
                case MenuItemModelId.OrderMenuEquipment:
                    // Equipment shows only for the Installasjonsordre, Reklamasjonsordre and
                    // ServiceOrder types.
                    return (order.Type != OrderType.Installasjonsordre 
                        && order.Type !=OrderType.Reklamasjonsordre 
                        && order.Type != OrderType.ServiceOrder);
                case MenuItemModelId.OrderMenuGeneral:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 1);
                case MenuItemModelId.OrderMenuMessages:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 64);
                case MenuItemModelId.OrderMenuEvents:
                    // Each call queries the repository, and an order with no events hides the
                    // entry.
                    return _orderRepository.GetEventsCount(order.Id) == 0;
                case MenuItemModelId.OrderMenuCustomer:
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 2);
                case MenuItemModelId.OrderMenuCustomer2:
                    // Customer2 shares bit 2 with Contacts and Customer, and it is also hidden
                    // whenever UseSecondaryCustomer is 0.
                    return order.Elementer != 0 && !IsBitSet(order.Elementer, 2) || _settingsManager.GetSettings().UseSecondaryCustomer == 0;
                case MenuItemModelId.OrderMenuContract:
                    return order.ContractId == 0;
                case MenuItemModelId.OrderMenuPurchaseOrders:
                    return !_settingsManager.GetSettings().RettigheterFlags.HPCBestilling || !_orderManager.IsPurchaseOrdersConnected(order.Id);
                default:
                    throw new Exception($"No visibility logic registered for {menuItemModelId} menu type.");
            }
        }

        /// <summary>
        /// Returns true only when every bit of mask is set in bitArray. For example, IsBitSet(6, 4)
        /// compares 4 == 4 and is true, while IsBitSet(6, 5) compares 4 == 5 and is false; every
        /// case above passes a single-bit mask.
        /// </summary>
        protected bool IsBitSet(int bitArray, int mask)
        {
            return (bitArray & mask) == mask;
        }
    }
}
