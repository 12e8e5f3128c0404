/*
 * Decides which copy, delete and move entries to hide for an hours-and-cost line. With an order
 * id, it checks the order's lock and checklist state and loads the record to judge timers, the
 * record's own lock and the quantity. Without an order id, copy and delete are always hidden. The
 * quote filter mode and whether the line is already added to an order then settle the two move
 * entries.
 */
using System.Linq;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Menu
{
    public class HoursAndCostListItemContextMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;

        private readonly IHoursAndCostsListViewRepository _hoursAndCostsRepository;
        private readonly IChecklistManager _checklistManager;

        public HoursAndCostListItemContextMenuManager(ISettingsManager settings, IOrderManager orderManager,
            IHoursAndCostsListViewRepository hoursAndCostsRepository,
            IChecklistManager checklistManager) : base(settings)
        {
            _orderManager = orderManager;
            _hoursAndCostsRepository = hoursAndCostsRepository;
            _checklistManager = checklistManager;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (HoursAndCostItemMenuParameters) menuParams;

            var hiddenMenuItemModels = new HashSet<MenuItemModelId>();

            // order mode
            if (parameters.OrderId.HasValue)
            {
                var hoursAndCostId = parameters.HoursAndCostId;
                var orderId = parameters.OrderId.Value;
                // These calls need a value in OrderId. The record lookup by HoursAndCostId is used
                // directly below, so the id must resolve to a record.
                var orderHasUncompletedPointMandatory = _checklistManager.OrderHasUnfinishedMandatoryPoints(orderId);

                var quote = parameters.IsInQuoteFilterMode;
                var hoursAndCost = _hoursAndCostsRepository.FindById(hoursAndCostId);
                var isRecordFromTimer = false; // default

                var isOrderLocked = _orderManager.IsOrderLocked(orderId);
                // Copy is hidden for locked orders, orders with unfinished mandatory checklist
                // points, and lines viewed in quote filter mode.
                if (isOrderLocked || orderHasUncompletedPointMandatory || isRecordFromTimer || quote)
                {
                    hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextCopy);
                }

                // Records made by a timer are protected only while the TMS and continuous timers
                // setting is on.
                var timersInUse = Settings.TmsAndContinuousTimersInUse && hoursAndCost.Fromtimer;
                var isLocked = hoursAndCost.Locked;
                // A non-negative IdTid marks a defined line. Such a line with a positive Antall
                // cannot be deleted: IdTid 3 with Antall 2 hides delete, and IdTid -1 with Antall
                // 2 does not hide it on this term.
                var isDefined = hoursAndCost.IdTid >= 0;
                var hideDeleteMenuItem = isOrderLocked || orderHasUncompletedPointMandatory || timersInUse ||
                                         (isDefined && hoursAndCost.Antall > 0) || isLocked ||
                                         (hoursAndCost.Antall >= 0 && isRecordFromTimer);

                if (hideDeleteMenuItem)
                {
                    hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextDelete);
                }
            }
            else
            {
                // Without an order there is nothing to copy into or delete from, so both entries
                // are hidden.
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextCopy);
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextDelete);
            }

            // Moving is offered only for quote lines that have not yet been added to an order.
            if (parameters.IsInQuoteFilterMode == false || parameters.IsAddedToOrder)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextMove);
            }
            
            // Moving to another order applies to order lines only, so it is hidden in quote filter
            // mode.
            if (parameters.IsInQuoteFilterMode)
            {
                hiddenMenuItemModels.Add(MenuItemModelId.HoursAndCostListItemContextMoveToAnotherOrder);
            }

            return hiddenMenuItemModels.ToArray();
        }
    }
}
