/*
 * Decides which entries of an order row's context menu to hide. In history mode it hides a fixed
 * set of action entries and returns at once, without loading anything; the service order report is
 * hidden too unless the row is a service order. Otherwise it loads the order model and queries the
 * order manager, category manager, phone service, installation repository and timer manager,
 * adding one id per rule to a HashSet so repeated additions collapse. The last block compares the
 * active timer with this row's order to choose between plain start, start-with-warning and stop
 * entries for travel, work and break timers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;

namespace NorbeVio.Bll.Menu
{
    public class OrderListItemContextMenuManager : AMenuManager
    {
        private readonly IOrderManager _orderManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IPhoneMessagingService _phoneMessagingService;
        private readonly IInstallationRepository _installationRepository;
        private readonly ITimerManager _timerManager;

        public OrderListItemContextMenuManager(
            ISettingsManager settings,
            IOrderManager orderManager,
            ICategoryManager categoryManager,
            ITimerManager timerManager,
            IPhoneMessagingService phoneMessagingService,
            IInstallationRepository installationRepository) : base(settings)
        {
            _orderManager = orderManager;
            _categoryManager = categoryManager;
            _timerManager = timerManager;
            _phoneMessagingService = phoneMessagingService;
            _installationRepository = installationRepository;
        }

        public override MenuItemModelId[] GetHiddenItems(MenuParameters menuParams)
        {
            var parameters = (OrderListItemMenuParameters)menuParams;
            // Parameters.Order must be non-null, since its Id is read before any branch.
            int orderId = parameters.Order.Id;
            HashSet<MenuItemModelId> hiddenItems = new HashSet<MenuItemModelId>();
            if (parameters.HistoryMode)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextTimers);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextMap);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextHoursReport);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextPurhcaseOrders);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextAddPurchaseOrder);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextFinish);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextUnfinish);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextSignature);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextActivateFreeOrder);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextChangeToFreeOrder);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextDelete);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextReject);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCall);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextAddToFavorites);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextRemoveFromFavorites);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
                if (!parameters.ServiceOrder)
                {
                    hiddenItems.Add(MenuItemModelId.EquipmentHistoryServiceOrderReport);
                }

                return hiddenItems.ToArray();
            }

            // Outside history mode the service order report is always hidden.
            hiddenItems.Add(MenuItemModelId.EquipmentHistoryServiceOrderReport);
            var order = _orderManager.GetOrderModel(orderId);
            // order is the loaded model and orderRow is the row passed in. Phones, type,
            // installation status and flags such as RushOrder come from the row, while finished
            // state and participants come from the model.
            var orderRow = parameters.Order;

            bool internalOrder = parameters.Order.InternalOrder;
            bool isFree = _orderManager.IsOrderFree(orderId);
            _ = _orderManager.IsOrderLocked(orderId);
            bool isPOUsed = _orderManager.IsPurchaseOrdersConnected(orderId);

            bool isHasPhone = !string.IsNullOrEmpty(orderRow.Phone1) || !string.IsNullOrEmpty(orderRow.Phone2);
            // Call is offered only when the row has at least one of Phone1 and Phone2 and the
            // phone service can place calls. For example, an empty Phone1 with Phone2 set still
            // counts as having a phone.
            bool callHidden = !isHasPhone || !_phoneMessagingService.CanMakePhoneCall;

            if (callHidden)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCall);
            }

            bool rushOrder = parameters.Order.RushOrder;

            // Signature is hidden for free orders, for orders under a checklist lock, and where
            // order.IsMainParticipant is false.
            if (isFree || _orderManager.OrderHasChecklistLock(orderId) || !order.IsMainParticipant)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextSignature);
            }

            if (!isFree)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextActivateFreeOrder);
            }

            // Delete is hidden when DisableOrderDelete is non-zero and orderId is 0 or more. It is
            // also hidden when the order is free and either orderId is 0 or more or the row has a
            // timer. With DisableOrderDelete 0, a free order with id -3 and no timer stays
            // deletable; the same order with HasTimer set does not.
            if ((Settings.DisableOrderDelete != 0 && orderId >= 0) || (isFree && ((!isFree || orderId >= 0) || parameters.HasTimer)))
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextDelete);
            }

            // Reject needs a non-free order and at least one reject reason category.
            if (isFree || !_categoryManager.GetCategoriesForRejectOrderReason().Any())
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextReject);
            }

            // ChangeToFreeOrder stays visible only when every condition holds: the
            // RessursplanleggerAvailable right, LedigeVis, an unfinished non-free order with
            // IsMainParticipant set, and all other participants Finished. All returns true for an
            // empty list, so an order with no other participants passes the last test.
            if (!Settings.Rettigheter.HasFlag(SettingsRights.RessursplanleggerAvailable) || order.IsFinished ||
                order.IsFree || !order.IsMainParticipant || !Settings.LedigeVis ||
                !order.OtherParticipants.All(participant => participant.Status == ParticipantStatus.Finished))
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextChangeToFreeOrder);
            }

            // The purchase order list needs connected purchase orders and the
            // LicenseHoursAndCostsClientWithOrWithoutChecklist setting turned off.
            if (!isPOUsed || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextPurhcaseOrders);
            }

             // Adding a purchase order also needs the HPCBestillingOrdre flag and an order that
             // IsOrderValidForPurchase accepts.
             if (!Settings.RettigheterFlags.HPCBestillingOrdre || Settings.LicenseHoursAndCostsClientWithOrWithoutChecklist ||
                !_orderManager.IsOrderValidForPurchase(order))
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextAddPurchaseOrder);
            }

            // Both operands of | are always evaluated. Finished state hides exactly one of Finish
            // and Unfinish, while a free order hides both.
            if (!order.IsFinished | isFree)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextUnfinish);
            }

            if (order.IsFinished | isFree)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextFinish);
            }

            // Free, internal or rush orders get no favorites entries. Otherwise OrderInExtraFolder
            // decides which of the pair shows: when set, Remove shows; when clear, Add shows.
            if (parameters.IsFreeOrder | internalOrder | rushOrder)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextAddToFavorites);
                hiddenItems.Add(MenuItemModelId.OrderListItemContextRemoveFromFavorites);
            }
            else if (parameters.Order.OrderInExtraFolder)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextAddToFavorites);
            }
            else
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextRemoveFromFavorites);
            }

            // Only the first matching branch of this chain runs. When CreateOrdersOnEquipmentOnly
            // is set and the order has an installation, only an Alarm equipment type hides Copy,
            // and the status, type and RegelNyeOrdre checks below are skipped even for service
            // orders.
            if (Settings.CreateOrdersOnEquipmentOnly && order.InstallationID != 0)
            {
                EquipmentType equipmentType = _installationRepository.GetEquipmentType(order.Id);
                if (equipmentType == EquipmentType.Alarm)
                {
                    hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
                }
            }
            else if (orderRow.InstallationStatus == InstallationStatus.Alarm24hours || orderRow.InstallationStatus == InstallationStatus.Alarm ||
                     (orderRow.InstallationStatus == InstallationStatus.Undefined && orderRow.Type == OrderType.Reklamasjonsordre))
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
            }
            else if (!Settings.OrderAllowToCreateWorkOrders && orderRow.Type == OrderType.Arbeidsordre)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
            }
            else if (!Settings.OrderAllowToCreateInstallationOrders && orderRow.Type == OrderType.Installasjonsordre)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
            }
            else if (orderRow.Type == OrderType.ServiceOrder)
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
            }
            else if (Settings.RegelNyeOrdre != 2 && Settings.RegelNyeOrdre != 0)
            {
                // Any RegelNyeOrdre value other than 0 or 2 hides Copy when no earlier branch
                // matched.
                hiddenItems.Add(MenuItemModelId.OrderListItemContextCopy);
            }

            _ = Settings.TMSSettings;
            // The Timers entry depends on the timer manager's view of this order; the start and
            // stop entries below are decided separately.
            if (!_timerManager.IsTimerMenuAvailableInList(order))
            {
                hiddenItems.Add(MenuItemModelId.OrderListItemContextTimers);
            }

            var summary = _timerManager.GetTimersSummary();
            bool isTravelTimerRunning = false;
            bool isWorkTimerRunning = false;
            bool isBreakTimerRunning = false;

            // showWarning starts true and turns false only when an active timer belongs to a
            // different order, so it means either no active timer or one on this row's order. With
            // no summary or no active timer, all three running flags stay false and only plain
            // start entries can show.
            bool showWarning = true;
            if (summary != null && summary.ActiveTimerInfo != null)
            {
                if (parameters.Order.Id != summary.ActiveTimerInfo.OrderId)
                {
                    showWarning = false;
                }

                // A TimerType outside these three cases leaves every running flag false.
                switch (summary.ActiveTimerInfo.Timer)
                {
                    case TimerType.Travel:
                        isTravelTimerRunning = true;
                        break;
                    case TimerType.Work:
                        isWorkTimerRunning = true;
                        break;
                    case TimerType.Break:
                        isBreakTimerRunning = true;
                        break;
                }
            }

            // Example with travel running on order 7 and the menu opened for order 9: showWarning
            // is false, so StartTravel is hidden, StartTravelWithWarning shows and StopTravel is
            // hidden. Opened for order 7, only StopTravel shows of the three. All nine entries are
            // hidden when IsTimersAvailable returns false.
            if (!_timerManager.IsTimersAvailable() | isTravelTimerRunning)
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStartTravel);
            }

            if (!_timerManager.IsTimersAvailable() || !isTravelTimerRunning || showWarning)
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStartTravelWithWarning);
            }

            if (!_timerManager.IsTimersAvailable() || !(isTravelTimerRunning & showWarning))
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStopTravel);
            }

            if (!_timerManager.IsTimersAvailable() | isWorkTimerRunning)
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStartWork);
            }

            if (!_timerManager.IsTimersAvailable() || !isWorkTimerRunning || showWarning)
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStartWorkWithWarning);
            }

            if (!_timerManager.IsTimersAvailable() || !(isWorkTimerRunning & showWarning))
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStopWork);
            }

            if (!_timerManager.IsTimersAvailable() | isBreakTimerRunning)
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStartBreak);
            }

            if (!_timerManager.IsTimersAvailable() || !isBreakTimerRunning || showWarning)
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStartBreakWithWarning);
            }

            if (!_timerManager.IsTimersAvailable() || !(isBreakTimerRunning & showWarning))
            {
                hiddenItems.Add(MenuItemModelId.ContextTimersStopBreak);
            }

            return hiddenItems.ToArray();
        }
    }
}
