using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Bll.Menu
{
    /// <summary>
    /// The rules read _order, so InitAsync must run before GetHiddenItems or _order is null.
    /// </summary>
    internal class MaterialListMenuManager : AMenuManager
    {
        private OrderModel _order;

        private readonly IOrderManager _orderManager;
        private readonly IChecklistManager _checklistManager;
        private readonly IQuoteOrderMaterialManager _quoteOrderMaterialManager;
        private readonly IMaterialManager _materialManager;

        private readonly OrderStatus[] _finishedOrderStatuses = new OrderStatus[]
            {OrderStatus.OrderStatusNewNoNumberFinished, OrderStatus.OrderStatusNewNumberFinished, OrderStatus.OrderStatusFinishedTA, OrderStatus.OrderStatusFinishedEM};

        public MaterialListMenuManager(ISettingsManager settingsManager, IOrderManager orderManager, IChecklistManager checklistManager,
            IQuoteOrderMaterialManager quoteOrderMaterialManager, IMaterialManager materialManager) : base(settingsManager)
        {
            _orderManager = orderManager;
            _checklistManager = checklistManager;
            _quoteOrderMaterialManager = quoteOrderMaterialManager;
            _materialManager = materialManager;
        }

        public override void InitAsync(MenuParameters menuParams)
        {
            base.InitAsync(menuParams);
            MaterialListMenuParameters parameters = (MaterialListMenuParameters) menuParams;
            _order = _orderManager.GetOrderModel(parameters.OrderId);
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenItems = new HashSet<MenuItemModelId>();
            var parameters = (MaterialListMenuParameters) menuParams;
            int orderId = _order.Id;
            // The lock state is evaluated again on each call, while _order stays as loaded in
            // InitAsync.
            bool isOrderLocked = _orderManager.IsOrderLocked(orderId) || _checklistManager.OrderHasUnfinishedMandatoryPoints(orderId);

            bool isOrderOrderingEnabled = Settings.RettigheterFlags.HPCBestilling;
            bool isOrderOrderingForSelectedOrderEnabled = Settings.RettigheterFlags.HPCBestillingOrdre;
            // An empty or null order number marks the order as an offer, which cannot order
            // articles.
            bool isOrderAnOffer = string.IsNullOrEmpty(_order.OrderNumber);
            bool isOrderFree = _order.IsFree;
            bool isOrderFinished = _finishedOrderStatuses.Contains(_order.State);

            // Ordering from the quicklist needs both rights flags and an open, unlocked, non-free
            // order with a number; any single failing condition hides it.
            bool shouldRemoveOrderArticlesMenuItem = isOrderLocked || !isOrderOrderingEnabled || !isOrderOrderingForSelectedOrderEnabled || isOrderAnOffer || isOrderFree || isOrderFinished;

            if (shouldRemoveOrderArticlesMenuItem)
            {
                //if the order is locked or no allowed to add articles, remove article menu item
                hiddenItems.Add(MenuItemModelId.HoursAndCostListAddFromQuicklist);
            }

            if (!parameters.IsQuoteFilterMode)
            {
                // if we do not filter quote items we can't move quote order
                hiddenItems.Add(MenuItemModelId.MaterialListMoveQuoteOrder);
            }
            else
            {
                //if we are in filter mode but there are no items to show then we should remove this menu item also in all other cases when we have nothing to show
                OrderModel orderModel = _orderManager.GetOrderModel(orderId);
                // The entry is hidden when the quote has nothing left to move, that is, when the
                // list is empty.
                if (_quoteOrderMaterialManager.GetQuoteMaterialsNotAddedToOrderByQuoteId(orderModel.QuoteOrderId).Count == 0)
                {
                    hiddenItems.Add(MenuItemModelId.MaterialListMoveQuoteOrder);
                }
            }

            if (!_materialManager.HasUnsyncedEntries(orderId))
            {
                // if we do not have unsynced entries we can't move all articles to another order
                hiddenItems.Add(MenuItemModelId.MaterialListItemContextMoveToAnotherOrderAll);
            }
            
            return hiddenItems.ToArray();
        }
    }
}
