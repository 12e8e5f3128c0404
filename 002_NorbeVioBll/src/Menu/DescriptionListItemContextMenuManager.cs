/*
 * Decides which copy and delete entries to hide in the context menu of an order description line.
 * It looks up the order, its lock state and its checklist state by the order id in the parameters.
 * Without an order id it hides nothing.
 */
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Menu
{
    public class DescriptionListItemContextMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;
        private readonly IOrderRepository _orderRepository;
        private readonly IChecklistManager _checklistManager;

        public DescriptionListItemContextMenuManager(ISettingsManager settings, IOrderManager orderManager, IOrderRepository orderRepository, IChecklistManager checklistManager) : base(settings)
        {
            _orderManager = orderManager;
            _orderRepository = orderRepository;
            _checklistManager = checklistManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var orderDescriptionModel = (DescriptionItemMenuParameters) menuParams;
            // A set is used so that adding the same id more than once leaves one entry.
            var hiddenMenuItemModels = new HashSet<MenuItemModelId>();

            var orderId = orderDescriptionModel.OrderId;
            // An order id of 0 returns an empty array before any repository or manager call, so
            // both entries stay visible.
            if (orderId == 0)
            {
                return hiddenMenuItemModels.ToArray();
            }
            
            var order = _orderRepository.GetOrder(orderId);
            // A locked order, or one with unfinished mandatory checklist points, hides both copy
            // and delete.
            var isOrderLocked = _orderManager.IsOrderLocked(orderId);
            var orderHasUnfinishedMandatoryPoints = _checklistManager.OrderHasUnfinishedMandatoryPoints(orderId);
            if (isOrderLocked || orderHasUnfinishedMandatoryPoints)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.DescriptionListItemContextCopy);
            }

            // The order's Ledig flag hides delete only. Copy stays available for such an order.
            var orderLibre = order.Ledig;
            if (isOrderLocked || orderHasUnfinishedMandatoryPoints || orderLibre)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.DescriptionListItemContextDelete);
            }

            return hiddenMenuItemModels.ToArray();
        }
    }
}
