/*
 * Defers building the real order manager until an order operation is first used, then forwards
 * every IOrderManager call to that single instance unchanged. The constructor only stores the
 * factory in a Lazy. The first member call on the wrapper reads Lazy.Value, which runs the
 * factory, and all later calls reuse the same instance. No member adds logic, checks arguments or
 * catches exceptions, so results, nulls and failures are exactly those of the wrapped manager.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.Navigation;
using NorbeVio.Dal.Models;

namespace NorbeVio.Bll.Managers
{
    public class OrderManagerWrapper : IOrderManager
    {
        /// <summary>
        /// Holds the only reference to the inner manager, and every member reads .Value, so
        /// whichever member runs first triggers creation. The default Lazy mode is thread-safe:
        /// concurrent first calls run the factory once and share its result. If the factory throws,
        /// that exception is cached and rethrown on each later call.
        /// </summary>
        private readonly Lazy<IOrderManager> _orderManagerImplementation;

        /// <summary>
        /// The factory is not called here. A null factory makes the Lazy constructor throw
        /// ArgumentNullException at construction, not on first use.
        /// </summary>
        public OrderManagerWrapper(Func<IOrderManager> factory)
        {
            _orderManagerImplementation = new Lazy<IOrderManager>(factory);
        }

        public OrderListItemModel GetOrderListItemModel(int orderId)
        {
            // The factory must return a non-null manager: Value caches whatever it returns, so a
            // null would make this and every other call fail with NullReferenceException.
            return _orderManagerImplementation.Value.GetOrderListItemModel(orderId);
        }

        /// <summary>
        /// All six arguments are passed through in the same order. Filtering, sorting and search
        /// are applied by the inner manager, not here.
        /// </summary>
        public IEnumerable<OrderListItemModel> GetOrderList(bool pickerMode, OrdersListFilterType orderType, SortingInfo sortingInfo, OrderListSearchInfo searchInfo, bool isRushMode, bool showOnlyFromCalendar)
        {
            return _orderManagerImplementation.Value.GetOrderList(pickerMode, orderType, sortingInfo, searchInfo, isRushMode, showOnlyFromCalendar);
        }

        public Ordre GetOrder(int orderId)
        {
            return _orderManagerImplementation.Value.GetOrder(orderId);
        }

        public Ordre GetOrderByOrderNumber(string orderNumber)
        {
            return _orderManagerImplementation.Value.GetOrderByOrderNumber(orderNumber);
        }

        public OrderModel GetOrderModel(int orderId)
        {
            return _orderManagerImplementation.Value.GetOrderModel(orderId);
        }

        public OrderModel GetOrderModelByOrderNumber(string orderNumber)
        {
            return _orderManagerImplementation.Value.GetOrderModelByOrderNumber(orderNumber);
        }

        public bool IsOrderLocked(int orderId)
        {
            // IsOrderLocked and IsOrderLockedForView are separate calls to the inner manager, and
            // the wrapper does not derive one from the other.
            return _orderManagerImplementation.Value.IsOrderLocked(orderId);
        }

        public bool IsOrderLockedForView(int orderId)
        {
            return _orderManagerImplementation.Value.IsOrderLockedForView(orderId);
        }

        /// <summary>
        /// Void members like this one only trigger creation and delegate; any state change happens
        /// in the inner manager.
        /// </summary>
        public void MarkOrderAsChanged(int orderId)
        {
            _orderManagerImplementation.Value.MarkOrderAsChanged(orderId);
        }

        public void MarkOrderAsFinished(int orderId)
        {
            _orderManagerImplementation.Value.MarkOrderAsFinished(orderId);
        }

        public OrdersListFilterType[] GetAvailableOrderFilterTypes(bool pickerMode, bool showOnlyFromCalendar)
        {
            return _orderManagerImplementation.Value.GetAvailableOrderFilterTypes(pickerMode, showOnlyFromCalendar);
        }

        public OrdersListFilterType[] GetAvailableHistoricalOrderFilterTypes(List<OrderListItemModel> models)
        {
            return _orderManagerImplementation.Value.GetAvailableHistoricalOrderFilterTypes(models);
        }

        public void Update(Ordre order)
        {
            _orderManagerImplementation.Value.Update(order);
        }

        /// <summary>
        /// The member name is kept exactly as IOrderManager declares it, because this class must
        /// implement that signature.
        /// </summary>
        public void MarOrderAsFoldered(int orderId)
        {
            _orderManagerImplementation.Value.MarOrderAsFoldered(orderId);
        }

        public void MarkOrderAsUnFoldered(int orderId)
        {
            _orderManagerImplementation.Value.MarkOrderAsUnFoldered(orderId);
        }

        public string GetFormattedOrderId(int orderId)
        {
            return _orderManagerImplementation.Value.GetFormattedOrderId(orderId);
        }

        /// <summary>
        /// Not marked async: the inner Task is returned as is. If creating the inner manager
        /// throws, the exception surfaces synchronously from this call rather than inside the
        /// returned Task.
        /// </summary>
        public System.Threading.Tasks.Task<bool> TrySetRealStartDateForOrderAsync(int orderId, bool startBackgroundSync, ISyncHelper syncHelper, IDialogService dialogService)
        {
            return _orderManagerImplementation.Value.TrySetRealStartDateForOrderAsync(orderId, startBackgroundSync, syncHelper, dialogService);
        }

        public System.Threading.Tasks.Task SetRealStartDateForOrderAsync(int orderId, bool startBackgroundSync, DateTime realStartDate, ISyncHelper syncHelper, IDialogService dialogService)
        {
            return _orderManagerImplementation.Value.SetRealStartDateForOrderAsync(orderId, startBackgroundSync, realStartDate, syncHelper, dialogService);
        }

        public void SetOrderToFree(int orderId)
        {
            _orderManagerImplementation.Value.SetOrderToFree(orderId);
        }

        public bool IsOrderFree(int orderId)
        {
            return _orderManagerImplementation.Value.IsOrderFree(orderId);
        }

        public bool IsOrderFinished(int orderId)
        {
            return _orderManagerImplementation.Value.IsOrderFinished(orderId);
        }

        public System.Threading.Tasks.Task ActivateOrderAsync(int orderId, ISyncHelper syncHelper, IDialogService dialogService)
        {
            return _orderManagerImplementation.Value.ActivateOrderAsync(orderId, syncHelper, dialogService);
        }

        /// <summary>
        /// syncAction and refreshAction are handed over without being invoked, so when and whether
        /// they run is decided by the inner manager alone.
        /// </summary>
        public System.Threading.Tasks.Task ActivateFreeOrderAsync(int orderId, IDialogService dialogService, IParticipantsManager participantsManager, Func<System.Threading.Tasks.Task> syncAction, Func<System.Threading.Tasks.Task> refreshAction)
        {
            return _orderManagerImplementation.Value.ActivateFreeOrderAsync(orderId, dialogService, participantsManager, syncAction, refreshAction);
        }

        /// <summary>
        /// needConfirmation and activateFreeOrder are forwarded untouched, and the returned
        /// Task&lt;bool&gt; is the inner manager's own.
        /// </summary>
        public System.Threading.Tasks.Task<bool> DeleteOrderAsync(int orderId, IDialogService dialogService, bool needConfirmation, bool activateFreeOrder)
        {
            return _orderManagerImplementation.Value.DeleteOrderAsync(orderId, dialogService, needConfirmation, activateFreeOrder);
        }

        public int SaveOrderModel(OrderModel model)
        {
            return _orderManagerImplementation.Value.SaveOrderModel(model);
        }

        public bool OrderHasFreeLock(int orderId)
        {
            return _orderManagerImplementation.Value.OrderHasFreeLock(orderId);
        }

        public bool OrderHasEditLock(int orderId)
        {
            return _orderManagerImplementation.Value.OrderHasEditLock(orderId);
        }

        public bool OrderHasChecklistLock(int orderId)
        {
            return _orderManagerImplementation.Value.OrderHasChecklistLock(orderId);
        }

        public int NumberOfAppintmentsLinkedToOrder(int orderId)
        {
            return _orderManagerImplementation.Value.NumberOfAppintmentsLinkedToOrder(orderId);
        }

        public void CreateDefaultAppointment(int orderId)
        {
            _orderManagerImplementation.Value.CreateDefaultAppointment(orderId);
        }

        public List<ContactModel> GetOrderContactsLinkedToCustomer(int customerId)
        {
            return _orderManagerImplementation.Value.GetOrderContactsLinkedToCustomer(customerId);
        }

        public List<ContactModel> GetOrderContacts(int orderId)
        {
            return _orderManagerImplementation.Value.GetOrderContacts(orderId);
        }

        /// <summary>
        /// The three CanAddNewOrder checks are forwarded independently. None of their results is
        /// cached, so each call asks the inner manager again.
        /// </summary>
        public bool CanAddNewOrder()
        {
            return _orderManagerImplementation.Value.CanAddNewOrder();
        }

        public bool CanAddNewOrderForCustomer(int customerId)
        {
            return _orderManagerImplementation.Value.CanAddNewOrderForCustomer(customerId);
        }

        public bool CanAddNewOrderWithKnownNumber()
        {
            return _orderManagerImplementation.Value.CanAddNewOrderWithKnownNumber();
        }

        public List<ParticipantItemModel> GetOrderParticipants(string orderParticipantsSource, bool existingParticipants)
        {
            return _orderManagerImplementation.Value.GetOrderParticipants(orderParticipantsSource, existingParticipants);
        }

        /// <summary>
        /// Takes an already built sequence of list items and enumerates nothing here, so any
        /// laziness of the returned IEnumerable comes from the inner manager.
        /// </summary>
        public IEnumerable<OrderListItemModel> FilterOrdersHistoryMode(IEnumerable<OrderListItemModel> orderModels, OrdersListFilterType orderType, OrderListSearchInfo searchInfo)
        {
            return _orderManagerImplementation.Value.FilterOrdersHistoryMode(orderModels, orderType, searchInfo);
        }

        public bool IsPurchaseOrdersConnected(int orderId)
        {
            return _orderManagerImplementation.Value.IsPurchaseOrdersConnected(orderId);
        }

        public bool IsCustomerSignatureRequired(int orderId)
        {
            return _orderManagerImplementation.Value.IsCustomerSignatureRequired(orderId);
        }

        public bool OrderHasChecklistsToBeSignedLater(int orderId)
        {
            return _orderManagerImplementation.Value.OrderHasChecklistsToBeSignedLater(orderId);
        }

        public ParticipantItemModel BuildMainParticipantModel(OrderMainParticipant mainParticipantInfo, int orderId)
        {
            return _orderManagerImplementation.Value.BuildMainParticipantModel(mainParticipantInfo, orderId);
        }

        public void UpdateAppointmentsWhenOrderChanged(Ordre orderModel)
        {
            _orderManagerImplementation.Value.UpdateAppointmentsWhenOrderChanged(orderModel);
        }

        public void UpdateOrderStartAndFinishDates(int orderId)
        {
            _orderManagerImplementation.Value.UpdateOrderStartAndFinishDates(orderId);
        }

        public bool OrderCanBeFinishedOrUnfinished(OrderModel order)
        {
            return _orderManagerImplementation.Value.OrderCanBeFinishedOrUnfinished(order);
        }

        public string GetIdBaksystem(int orderId)
        {
            return _orderManagerImplementation.Value.GetIdBaksystem(orderId);
        }

        public bool IsOrderValidForPurchase(OrderModel order)
        {
            return _orderManagerImplementation.Value.IsOrderValidForPurchase(order);
        }

        public void ApplySecondaryCustomer(OrderModel order, Customer secondaryCustomer)
        {
            _orderManagerImplementation.Value.ApplySecondaryCustomer(order, secondaryCustomer);
        }

        /// <summary>
        /// The old and new start and finish dates are passed in the order the interface declares.
        /// All four share the DateTime type, so arguments swapped at a call site are not caught
        /// here.
        /// </summary>
        public void UpdateSingleOrderTaskWithOrderDates(int orderId, DateTime oldStartDate, DateTime oldFinishDate, DateTime newStartDate, DateTime newFinishDate)
        {
            _orderManagerImplementation.Value.UpdateSingleOrderTaskWithOrderDates(orderId, oldStartDate, oldFinishDate, newStartDate, newFinishDate);
        }
    }
}
