/*
 * Decides which entries of the hours-and-costs list menu to hide for one order, using the
 * parameters the caller passes in. GetHiddenItems queries the stored services on each call. It
 * collects menu ids in a set, so an item hidden for several reasons appears once in the returned
 * array.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Menu.Parameters;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Menu
{
    internal class HoursAndCostListMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;
        private readonly IQuickListItemRepository _quickListItemRepo;
        private readonly IChecklistManager _checklistManager;
        private readonly IQuoteOrderHoursAndCostsManager _quoteOrderHoursAndCostsManager;
        private readonly ITravelLogManager _travelLogManager;
        private readonly IHoursAndCostsManager _hoursAndCostsManager;

        public HoursAndCostListMenuManager(
            ISettingsManager settings,
            IOrderManager orderManager,
            IQuickListItemRepository quickListItemRepo,
            IChecklistManager checklistManager,
            IQuoteOrderHoursAndCostsManager quoteOrderHoursAndCostsManager,
            ITravelLogManager travelLogManager,
            IHoursAndCostsManager hoursAndCostsManager) : base(settings)
        {
            _orderManager = orderManager;
            _quickListItemRepo = quickListItemRepo;
            _checklistManager = checklistManager;
            _quoteOrderHoursAndCostsManager = quoteOrderHoursAndCostsManager;
            _travelLogManager = travelLogManager;
            _hoursAndCostsManager = hoursAndCostsManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var hiddenMenuItemModels = new HashSet<MenuItemModelId>();

            // Any other MenuParameters type makes this cast throw InvalidCastException.
            var parms = (HoursAndCostsListMenuParameters)menuParams;

            int orderId = parms.OrderId;
            // Editing is blocked when the order is locked or its checklist still has unfinished
            // mandatory points; either one alone hides adding from the quick list.
            bool noEditMode = _orderManager.IsOrderLocked(orderId) || _checklistManager.OrderHasUnfinishedMandatoryPoints(orderId);
            bool isInQuoteFilter = parms.IsInQuoteFilterMode;

            if (noEditMode)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListAddFromQuicklist);
            }

            // Adding from the quick list is also hidden when the quick-list repository holds no
            // items at all, whatever the order.
            var notEmptyQuicklist = _quickListItemRepo.Any();

            if (!notEmptyQuicklist)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListAddFromQuicklist);
            }

            if (isInQuoteFilter)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListAddFromQuicklist);
            }

            // The move-from-quote action shows only in quote filter mode, and then only if the
            // quote linked through the order's QuoteOrderId still has hours and costs not yet
            // added to the order; an empty list hides it.
            if (!isInQuoteFilter)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListMoveRegistrationFromQuoteToOrder);
            }
            else
            {
                OrderModel order = _orderManager.GetOrderModel(orderId);
                if (_quoteOrderHoursAndCostsManager.GetQuoteHoursAndCostsNotAddedToOrderByQuoteId(order.QuoteOrderId).Count == 0)
                {
                    hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListMoveRegistrationFromQuoteToOrder);
                }
            }
            // Moving all entries to another order is offered only while this order has entries
            // that are not yet synced.
            bool unsyncedEntries = _hoursAndCostsManager.HasUnsyncedEntries(orderId);

            if (!unsyncedEntries)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrderAll);
            }

            // The travel log item depends only on the licence check, not on the order.
            if (!_travelLogManager.HasTravelLogLicense())
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListTravelLog);
            }

            return hiddenMenuItemModels.ToArray();
        }
    }
}
