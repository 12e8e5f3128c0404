/*
 * Runs the equipment-history context menu for an installation, checking that history exists before
 * opening any history screen or report. ShowPopupMenu fetches the sub-menu items and shows them in
 * a popup, and each picked item is routed to Handle with the installation id. Handle first calls
 * TryGetEquipmentHistory, which asks IsEquipmentHistoryHasData to query the manager for the
 * matching data while the owner view model is marked busy. Only when that check passes does Handle
 * navigate to the list or report view. The generic Handle overload gives callers the same busy
 * flag, empty-result message and error dialogs around their own manager call.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Exceptions;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Content.ChecklistReport;
using NorbeVio.Content.Documents;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.OrderSummaryReport;
using NorbeVio.Content.ServiceReport;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Sync.Exceptions;

namespace NorbeVio.Content.InstallationList
{
    public class EquipmentHistoryMenuHandler : IEquipmentHistoryMenuHandler
    {
        /// <summary>
        /// Supplies every history query; IsEquipmentHistoryHasData and the generic Handle overload
        /// read all their data through it.
        /// </summary>
        private readonly IEquipmentHistoryManager _equipmentHistoryManager;
        private readonly MenuController _menuController;
        /// <summary>
        /// The view model that owns this handler, whose Dialog, Navigation and IsBusy members carry
        /// all user feedback and screen changes.
        /// </summary>
        private readonly ContentViewModel _ownerModel;

        public EquipmentHistoryMenuHandler(IEquipmentHistoryManager equipmentHistoryManager,
            MenuController menuController,
            ContentViewModel ownerModel)
        {
            _equipmentHistoryManager = equipmentHistoryManager;
            _menuController = menuController;
            _ownerModel = ownerModel;
        }

        public async Task ShowPopupMenu(int installationId)
        {
            // With no menu items, the method returns before any popup is shown.
            var menuParameters = new MenuParameters(MenuId.EquipmentListContextSubMenu, true);
            var menuItems = _menuController.GetMenuItems(menuParameters);
            if (menuItems.Length == 0) return;

            // Each picked item goes to Handle with secondaryId left at 0, which suits the list
            // entries that need only the installation id.
            var data = new MenuInitializeParameters(menuItems,
                m => Handle(m.MenuId, installationId));

            // The popup style is sized from the item count, e.g. three items give
            // PopupStyles.Menu(3).
            await _ownerModel.Dialog.ShowPopupAsync<MenuPopupViewModel, MenuInitializeParameters>(data, PopupStyles.Menu(menuItems.Length));
        }

        /// <summary>
        /// Returns true only for the checklists, orders and service-orders lists. The documents
        /// list and the three report screens still navigate but return false, and false also comes
        /// back when the history check fails.
        /// </summary>
        public async Task<bool> Handle(MenuItemModelId menuItemId, int primaryId, int secondaryId = 0)
        {
            var result = false;
            
            // An id not handled in IsEquipmentHistoryHasData fails this check, so the "no history
            // found" message shows and nothing navigates.
            if (!await TryGetEquipmentHistory(menuItemId, primaryId, secondaryId)) return result;

            switch (menuItemId)
            {
                case MenuItemModelId.EquipmentHistoryChecklists:
                    // primaryId is the equipment or installation id throughout. The report cases
                    // below also use secondaryId as the checklist or order id.
                    await _ownerModel.Navigation.NavigateToAsync<ChecklistListViewModel, ChecklistListViewModel.NavigationData>(
                        ChecklistListViewModel.NavigationData.EquipmentHistoryMode(primaryId));
                    result = true;
                    break;

                case MenuItemModelId.EquipmentHistoryOrders:
                    await _ownerModel.Navigation.NavigateToAsync<OrderListViewModel, OrderListViewModel.NavigationData>(
                        OrderListViewModel.NavigationData.OrdersHistory(primaryId));
                    result = true;
                    break;

                case MenuItemModelId.EquipmentHistoryServiceOrders:
                    await _ownerModel.Navigation.NavigateToAsync<OrderListViewModel, OrderListViewModel.NavigationData>(
                        OrderListViewModel.NavigationData.ServiceOrdersHistory(primaryId));
                    result = true;
                    break;

                case MenuItemModelId.EquipmentHistoryDocuments:
                    await _ownerModel.Navigation.NavigateToAsync<DocumentsListViewModelOrder, DocumentsListViewModel.NavigationData>(
                        DocumentsListViewModel.NavigationData.EquipmentHistoryMode(primaryId));
                    break;

                case MenuItemModelId.ChecklistListItemReport:
                    // orderId is 0 and checklistName is null here, so the report is identified
                    // only by checklistId and equipmentId in history mode.
                    await _ownerModel.Navigation.NavigateToAsync<ChecklistReportViewModel, ChecklistReportViewModel.NavigationData>(
                        new ChecklistReportViewModel.NavigationData(orderId: 0, checklistId: secondaryId, checklistName: null, equipmentId: primaryId, isHistoryReport: true, showHeader: true));
                    break;

                case MenuItemModelId.OrderListItemContextReport:
                    await _ownerModel.Navigation.NavigateToAsync<OrderSummaryReportViewModel, OrderSummaryReportViewModel.NavigationData>(
                        new OrderSummaryReportViewModel.NavigationData(orderId: secondaryId, equipmentId: primaryId, showHeader: true, historyMode: true));
                    break;

                case MenuItemModelId.EquipmentHistoryServiceOrderReport:
                    await _ownerModel.Navigation.NavigateToAsync<ServiceReportViewModel, ServiceReportViewModel.NavigationData>(
                        new ServiceReportViewModel.NavigationData(orderId: secondaryId, equipmentId: primaryId, historyMode: true));
                    break;
            }

            return result;
        }

        /// <summary>
        /// The caller chooses which manager query to run. A holder comes back only when it is
        /// non-null and HasData is true; an empty or null result shows the "no history found"
        /// message and the method returns null. Failed retrieval or sync also returns null, after
        /// an error dialog.
        /// </summary>
        public async Task<HistoryListItemsHolder<T>> Handle<T>(Func<IEquipmentHistoryManager, Task<HistoryListItemsHolder<T>>> callFunction) where T : class
        {
            try
            {
                _ownerModel.IsBusy = true;
                var result = await callFunction(_equipmentHistoryManager);
                if (result != null && result.HasData)
                {
                    return result;
                }
                
                // Reached only when the result was null or empty, since the data case returned
                // above.
                await _ownerModel.Dialog.ShowMessage(SharedStrings.EquipmentHistory_NoHistoryFound, SharedStrings.Common_Sorry);
            }
            catch (HistoryDataRetrievingException historyDataRetrievingException)
            {
                // Both caught exception types show the same failure title with the exception's own
                // message. Any other exception is not caught here and passes to the caller.
                await _ownerModel.Dialog.ShowErrorMessage<ErrorDialogViewModel>(
                    new ErrorMessage(SharedStrings.Sync_FailedMessage, historyDataRetrievingException.Message, true), PopupStyles.AutoModal());
            }
            catch (SyncFailedException syncFailedException)
            {
                await _ownerModel.Dialog.ShowErrorMessage<ErrorDialogViewModel>(
                    new ErrorMessage(SharedStrings.Sync_FailedMessage, syncFailedException.Message, true), PopupStyles.AutoModal());
            }
            finally
            {
                // Runs on every exit path, including the early return of data, so the busy state
                // is always cleared.
                _ownerModel.IsBusy = false;
            }

            return null;
        }

        /// <summary>
        /// Maps each menu id to its manager query and reports only HasData; the fetched data itself
        /// is discarded. The two order cases differ only in the second argument of
        /// GetOrdersHistory, which is true for service orders.
        /// </summary>
        private async Task<bool> IsEquipmentHistoryHasData(MenuItemModelId menuItemId, int primaryId, int secondaryId)
        {
            switch (menuItemId)
            {
                case MenuItemModelId.EquipmentHistoryChecklists: return (await _equipmentHistoryManager.GetEquipmentHistoryChecklists(primaryId)).HasData;
                case MenuItemModelId.EquipmentHistoryOrders: return (await _equipmentHistoryManager.GetOrdersHistory(primaryId, false, false)).HasData;
                case MenuItemModelId.EquipmentHistoryServiceOrders: return (await _equipmentHistoryManager.GetOrdersHistory(primaryId, true, false)).HasData;
                case MenuItemModelId.EquipmentHistoryDocuments: return (await _equipmentHistoryManager.GetEquipmentHistoryDocuments(primaryId)).HasData;
                case MenuItemModelId.ChecklistListItemReport: return (await _equipmentHistoryManager.GetChecklistHistoryReport(primaryId, secondaryId)).HasData;
                case MenuItemModelId.OrderListItemContextReport: return (await _equipmentHistoryManager.GetOrderSummaryReport(primaryId, secondaryId)).HasData;
                case MenuItemModelId.EquipmentHistoryServiceOrderReport: return (await _equipmentHistoryManager.GetServiceReport(primaryId, secondaryId)).HasData;
                default: return false;
            }
        }

        /// <summary>
        /// Returns true only when history data exists. Each failure path has already shown its own
        /// message or error dialog, so the caller just stops on false.
        /// </summary>
        private async Task<bool> TryGetEquipmentHistory(MenuItemModelId menuItemId, int primaryId, int secondaryId)
        {
            var result = false;

            try
            {
                _ownerModel.IsBusy = true;

                if (!await IsEquipmentHistoryHasData(menuItemId, primaryId, secondaryId))
                {
                    await _ownerModel.Dialog.ShowMessage(SharedStrings.EquipmentHistory_NoHistoryFound, SharedStrings.Common_Sorry);
                    return result;
                }

                result = true;
            }
            catch (HistoryDataRetrievingException historyDataRetrievingException)
            {
                await _ownerModel.Dialog.ShowErrorMessage<ErrorDialogViewModel>(
                    new ErrorMessage(SharedStrings.Sync_FailedMessage, historyDataRetrievingException.Message, true), PopupStyles.AutoModal());
            }
            catch (SyncFailedException syncFailedException)
            {
                await _ownerModel.Dialog.ShowErrorMessage<ErrorDialogViewModel>(
                    new ErrorMessage(SharedStrings.Sync_FailedMessage, syncFailedException.Message, true), PopupStyles.AutoModal());
            }
            finally
            {
                // Clears the busy flag before Handle starts navigating, whatever the outcome of
                // the check.
                _ownerModel.IsBusy = false;
            }

            return result;
        }
    }
}
