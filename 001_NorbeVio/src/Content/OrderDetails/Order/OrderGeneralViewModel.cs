/*
 * Drives the general-details page of an existing order. On start it loads the order and hands it
 * to the shared general user control in order mode. On save it pushes the control's edits into the
 * order, reloads the stored order and copies a fixed set of fields into it. It then persists the
 * order, marks it changed, reschedules event notifications and navigates back. The cached order
 * and the reloaded one are separate objects.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Invoice;
using NorbeVio.Content.OrderDetails.Base;
using NorbeVio.Core.ViewModels;
using NorbeVio.Services.EventNotification;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace NorbeVio.Content.OrderDetails.Order
{
    public class OrderGeneralViewModel : GeneralViewModelBase, IAcceptsResult<InvoiceDetailsViewModel>
    {
        #region Fields

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        private OrderModel _order;

        #endregion

        public OrderGeneralViewModel(IOrderManager orderManager, GeneralUserControlViewModel childViewModel, IEventNotificationService eventNotificationService) :
            base(eventNotificationService, childViewModel)
        {
            _orderManager = orderManager;
        }

        protected override async Task OnInitializeAsync()
        {
            // Kept as the working copy that SaveAsync later compares against the control's values.
            _order = _orderManager.GetOrderModel(Context.OrderId);

            GeneralUserControlViewModel.NavigationData navigationData = new GeneralUserControlViewModel.NavigationData(_order);

            GeneralUserControl.OrderGeneralMode = GeneralModeType.OrderMode;

            await InitializeChildAsync<GeneralUserControlViewModel, GeneralUserControlViewModel.NavigationData>(GeneralUserControl, navigationData);
        }

        protected override async Task SaveAsync()
        {
            if (IsValid)
            {
                IsBusy = true;

                // save order dates to order tasks if needed
                _order.OrderName = GeneralUserControl.OrderName;
                // This runs before SaveToOrder, so _order still holds the old dates. Task dates
                // are updated only when all four dates exist and at least one of them changed.
                if (_order.StartDate.HasValue && _order.FinishDate != null && GeneralUserControl.StartDate != null && GeneralUserControl.FinishDate != null &&
                    (_order.StartDate != GeneralUserControl.StartDate || _order.FinishDate != GeneralUserControl.FinishDate))
                {
                    _orderManager.UpdateSingleOrderTaskWithOrderDates(Context.OrderId, _order.StartDate.Value, _order.FinishDate.Value, GeneralUserControl.StartDate.Value, GeneralUserControl.FinishDate.Value);
                }
                GeneralUserControl.SaveToOrder(_order);

                // Reloading and copying named fields keeps the stored order's other fields from
                // being replaced by the cached copy.
                OrderModel orderModel = _orderManager.GetOrderModel(Context.OrderId);

                orderModel.OrderName = _order.OrderName;
                orderModel.Requisition = _order.Requisition;
                orderModel.MainOrder = _order.MainOrder;
                orderModel.OfficialInChargeId = _order.OfficialInChargeId;
                orderModel.StartDate = _order.StartDate;
                orderModel.FinishDate = _order.FinishDate;

                // save date information about customer reference change
                if (orderModel.CustomerReference != _order.CustomerReference)
                {
                    // The date is copied only together with a changed reference, so an unchanged
                    // reference keeps its stored date.
                    orderModel.CustomerReference = _order.CustomerReference;
                    orderModel.CustomerReferenceDate = _order.CustomerReferenceDate;
                }

                _orderManager.SaveOrderModel(orderModel);
                _orderManager.MarkOrderAsChanged(_order.Id);

                EventNotificationService.ScheduleNotifications();

                IsBusy = false;

                await Navigation.NavigateBackAsync();
            }
        }

        public Task ReactivateAsync(InvoiceDetailsViewModel result)
        {
            // The child's reactivation is started without being awaited, and an already-completed
            // task is returned.
            GeneralUserControl.ReactivateAsync(result);
            return Task.FromResult(false);
        }
    }
}
