/*
 * Declares the order contract: list building and filtering, loading by id or order number, lock
 * and state checks, state changes, start dates and activation, deletion, contacts and
 * participants, and date updates for appointments and tasks. Most members take an int order id.
 * The async members receive ISyncHelper and IDialogService from the caller instead of holding
 * them, and ActivateFreeOrderAsync also takes the sync and refresh steps as Func<Task> callbacks.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace NorbeVio.Bll.Interfaces
{
    public interface IOrderManager
    {
        /// <summary>
        /// Returns a single list item by id, the same model type that GetOrderList yields.
        /// </summary>
        OrderListItemModel GetOrderListItemModel(int orderId);
        /// <param name="showOnlyFromCalendar">If true, only show orders that have active appointments in Calendar</param>
        IEnumerable<OrderListItemModel> GetOrderList(bool pickerMode, OrdersListFilterType orderType,
            SortingInfo sortingInfo, OrderListSearchInfo searchInfo, bool isRushMode, bool showOnlyFromCalendar);

        /// <summary>
        /// Marked obsolete: callers are pointed to GetOrderModel, which returns an OrderModel
        /// instead of the Ordre entity.
        /// </summary>
        [Obsolete("GetOrder is deprecated, please use GetOrderModel instead.")]
        Ordre GetOrder(int orderId);

        /// <summary>
        /// Marked obsolete in favour of GetOrderModelByOrderNumber; the lookup key is a string
        /// order number.
        /// </summary>
        [Obsolete("GetOrder is deprecated, please use GetOrderModelByOrderNumber instead.")]
        Ordre GetOrderByOrderNumber(string orderNumber);

        OrderModel GetOrderModel(int orderId);

        OrderModel GetOrderModelByOrderNumber(string orderNumber);

        bool IsOrderLocked(int orderId);

        bool IsOrderLockedForView(int orderId);

        void MarkOrderAsChanged(int orderId);

        void MarkOrderAsFinished(int orderId);

        /// <summary>
        /// The available filter types depend on pickerMode and showOnlyFromCalendar, the same two
        /// flags that GetOrderList takes.
        /// </summary>
        OrdersListFilterType[] GetAvailableOrderFilterTypes(bool pickerMode, bool showOnlyFromCalendar);
        /// <summary>
        /// For history mode, the filter types are taken from an already loaded list of models
        /// rather than from flags.
        /// </summary>
        OrdersListFilterType[] GetAvailableHistoricalOrderFilterTypes(List<OrderListItemModel> models);

        /// <summary>
        /// Takes the Ordre entity, while SaveOrderModel takes an OrderModel.
        /// </summary>
        void Update(Ordre order);

        /// <summary>
        /// MarOrderAsFoldered and MarkOrderAsUnFoldered are a matching pair that take only the
        /// order id.
        /// </summary>
        void MarOrderAsFoldered(int orderId);

        void MarkOrderAsUnFoldered(int orderId);

        string GetFormattedOrderId(int orderId);

        /// <summary>
        /// The Try variant returns a bool, while SetRealStartDateForOrderAsync takes an explicit
        /// realStartDate and returns a plain Task.
        /// </summary>
        Task<bool> TrySetRealStartDateForOrderAsync(int orderId, bool startBackgroundSync, ISyncHelper syncHelper, IDialogService dialogService);

        Task SetRealStartDateForOrderAsync(int orderId, bool startBackgroundSync, DateTime realStartDate, ISyncHelper syncHelper, IDialogService dialogService);

        void SetOrderToFree(int orderId);

        bool IsOrderFree(int orderId);

        bool IsOrderFinished(int orderId);

        Task ActivateOrderAsync(int orderId, ISyncHelper syncHelper, IDialogService dialogService);
        /// <summary>
        /// Unlike ActivateOrderAsync, this takes an IParticipantsManager and two callbacks,
        /// syncAction and refreshAction, each a Func&lt;Task&gt;.
        /// </summary>
        Task ActivateFreeOrderAsync(
            int orderId,
            IDialogService dialogService,
            IParticipantsManager participantsManager,
            Func<Task> syncAction,
            Func<Task> refreshAction);
        /// <summary>
        /// needConfirmation and activateFreeOrder are passed per call along with the dialog
        /// service, and the result is a bool wrapped in a Task.
        /// </summary>
        Task<bool> DeleteOrderAsync(int orderId, IDialogService dialogService, bool needConfirmation, bool activateFreeOrder);
        /// <summary>
        /// Returns an int from saving an OrderModel.
        /// </summary>
        int SaveOrderModel(OrderModel model);

        /// <summary>
        /// Three separate lock checks, for free, edit and checklist locks, each take only the order
        /// id.
        /// </summary>
        bool OrderHasFreeLock(int orderId);

        bool OrderHasEditLock(int orderId);

        bool OrderHasChecklistLock(int orderId);

        int NumberOfAppintmentsLinkedToOrder(int orderId);

        void CreateDefaultAppointment(int orderId);

        List<ContactModel> GetOrderContacts(int orderId);

        List<ContactModel> GetOrderContactsLinkedToCustomer(int customerId);

        bool CanAddNewOrder();

        bool CanAddNewOrderForCustomer(int customerId);

        bool CanAddNewOrderWithKnownNumber();

        List<ParticipantItemModel> GetOrderParticipants(string orderParticipantsSource, bool existingParticipants);

        /// <summary>
        /// Filters models the caller already holds, using the same filter type and search info as
        /// GetOrderList.
        /// </summary>
        IEnumerable<OrderListItemModel> FilterOrdersHistoryMode(
            IEnumerable<OrderListItemModel> orderModels,
            OrdersListFilterType orderType,
            OrderListSearchInfo searchInfo);

        bool IsPurchaseOrdersConnected(int orderId);

        bool IsCustomerSignatureRequired(int orderId);

        bool OrderHasChecklistsToBeSignedLater(int orderId);

        ParticipantItemModel BuildMainParticipantModel(OrderMainParticipant mainParticipantInfo, int orderId);

        void UpdateAppointmentsWhenOrderChanged(Ordre orderModel);

        void UpdateOrderStartAndFinishDates(int orderId);

        bool OrderCanBeFinishedOrUnfinished(OrderModel order);

        string GetIdBaksystem(int orderId);

        bool IsOrderValidForPurchase(OrderModel order);

        /// <summary>
        /// Both the old and new start and finish dates are passed in, so the implementation gets
        /// both versions of each date.
        /// </summary>
        void UpdateSingleOrderTaskWithOrderDates(int orderId, DateTime oldStartDate, DateTime oldFinishDate, DateTime newStartDate, DateTime newFinishDate);

        /// <summary>
        /// Takes the Dal Customer type directly and applies it to an OrderModel.
        /// </summary>
        void ApplySecondaryCustomer(OrderModel order, Customer secondaryCustomer);
    }
}
