/*
 * Runs the screen that rejects either an order or a quote, picked by the mode in the navigation
 * data. Initialization builds a heading label and loads the reject reasons for that mode, and the
 * reject command stays disabled while reasons exist but none is chosen. Rejecting an order can
 * first detour to a next-action screen when this order's timer is running, and the result comes
 * back through ReactivateAsync, which then finishes the rejection. Rejecting a quote renders a PDF
 * summary through an internally built report view model, stores it with the rejection, then
 * returns to the quote menu.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.OrderDetails;
using NorbeVio.Content.QuoteMenu;
using NorbeVio.Content.QuoteSummaryReport;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Sync;
using NorbeVio.Content.Timer;
using NorbeVio.Core;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Services.DocumentConverter;
using Newtonsoft.Json;

namespace NorbeVio.Content.RejectOrder
{
    public class RejectOrderViewModel : ContentViewModel<RejectOrderViewModel.NavigationData>, IAcceptsResult<NextActionViewModel.ScreenResult>
    {
        /// <summary>
        /// JsonIgnore keeps the injected managers out of any Newtonsoft serialization of this view
        /// model's state.
        /// </summary>
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly ICategoryManager _categoryManager;
        [JsonIgnore]
        private readonly IMyTaskManager _myTaskManager;
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly ITimerManager _timerManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        private string _rejectLabel;
        private ObservableCollection<CategoryModel> _reasonList;
        private CategoryModel _selectedReason;

        public ICommand RejectCommand { get; }
        public ICommand CancelCommand { get; }
        public string RejectLabel { get => _rejectLabel; set => SetField(ref _rejectLabel, value); }

        public ObservableCollection<CategoryModel> ReasonList
        {
            get => _reasonList;
            set
            {
                // A new list can change IsReasonInvalid, so listeners and the command's enabled
                // state are refreshed only when SetField returns true.
                if (SetField(ref _reasonList, value))
                {
                    OnPropertyChanged(nameof(IsReasonInvalid));
                    RejectCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public CategoryModel SelectedReason
        {
            get => _selectedReason;
            set
            {
                // Choosing or clearing a reason flips IsReasonInvalid, so the reject button is
                // re-evaluated here.
                if (SetField(ref _selectedReason, value))
                {
                    OnPropertyChanged(nameof(IsReasonInvalid));
                    RejectCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// With three reasons and no selection this is true and rejecting is blocked; with a null
        /// or empty list it is false, so rejecting proceeds without a reason.
        /// </summary>
        public bool IsReasonInvalid => ReasonList != null && ReasonList.Count > 0 && SelectedReason == null;

        public class NavigationData
        {
            public int OrderId { get; private set; }
            public GeneralModeType OrderMode { get; private set; }

            public NavigationData(int orderId, GeneralModeType orderMode)
            {
                OrderId = orderId;
                OrderMode = orderMode;
            }
        }

        private readonly QuoteSummaryReportViewModel _quoteSummaryReportViewModel;

        public RejectOrderViewModel(IOrderManager orderManager, ICategoryManager categoryManager, IMyTaskManager myTaskManager, IQuoteOrderManager quoteOrderManager, MenuController menuController, ISettingsManager settingsManager, IFileRepository fileRepository, IReportQuoteSummaryRepository reportQuoteSummaryRepository, ITerminologyManager terminologyManager, IExtendedMessagingService phoneMessaging, ISharedPreferences sharedPreferences, IDocumentConverterService documentConverterService, IEmployeeManager employeeManager, ITimerManager timerManager)
        {
            _orderManager = orderManager;
            _categoryManager = categoryManager;
            _myTaskManager = myTaskManager;
            _quoteOrderManager = quoteOrderManager;
            _timerManager = timerManager;
            _settingsManager = settingsManager;
            CancelCommand = new CustomCommand(CancelAsync);
            // The CanExecute predicate ties the reject button to the reason rules above.
            RejectCommand = new CustomCommand(RejectAsync, () => !IsReasonInvalid);
            // Built directly from the injected dependencies and used only to render the quote
            // summary PDF when a quote is rejected.
            _quoteSummaryReportViewModel = new QuoteSummaryReportViewModel(menuController, settingsManager, fileRepository, orderManager, quoteOrderManager, reportQuoteSummaryRepository, terminologyManager, phoneMessaging, sharedPreferences, documentConverterService, employeeManager, categoryManager);
        }

        protected override Task OnInitializeAsync()
        {
            switch (Context.OrderMode)
            {
                case GeneralModeType.OrderMode:
                    var orderModel = _orderManager.GetOrderModel(Context.OrderId);
                    // Falls back to the absolute order id, so id -42 with no order number shows as
                    // "42".
                    var orderNumber = string.IsNullOrEmpty(orderModel.OrderNumber) ? Math.Abs(Context.OrderId).ToString() : orderModel.OrderNumber;
                    // Produces "1001 - customer" or just "1001" when the customer name is empty.
                    var labelText = string.IsNullOrEmpty(orderModel.CustomerName) ? orderNumber : $"{orderNumber} - {orderModel.CustomerName}";

                    RejectLabel = string.Format(SharedStrings.OrderReject_LabelOrder, labelText);
                    ReasonList = new ObservableCollection<CategoryModel>(_categoryManager.GetCategoriesForRejectOrderReason());
                    break;

                case GeneralModeType.QuoteMode:
                    var quoteOrderModel = _quoteOrderManager.GetQuoteOrder(Context.OrderId);
                    var labelText2 = string.IsNullOrEmpty(quoteOrderModel.CustomerName) ? quoteOrderModel.QuoteOrderId.ToString() : $"{quoteOrderModel.QuoteOrderId} - {quoteOrderModel.CustomerName}";

                    RejectLabel = string.Format(SharedStrings.OrderReject_LabelQuote, labelText2);
                    ReasonList = new ObservableCollection<CategoryModel>(_categoryManager.GetCategoriesForRejectQuoteReason());
                    break;

                default:
                    // Any mode other than order or quote cannot be shown on this screen.
                    throw new NotSupportedException("Only OrderMode and QuoteMode is supported on reject order form");
            }

            // All loading above is synchronous, so an already completed task is returned.
            return Task.FromResult(false);
        }

        private async Task CancelAsync()
        {
            await Navigation.NavigateBackAsync();
        }

        private async Task RejectAsync()
        {
            switch (Context.OrderMode)
            {
                case GeneralModeType.OrderMode:
                    // The detour applies only when this setting is on and the active timer belongs
                    // to this order; with no active timer the null OrderId never equals the
                    // context id, so rejection goes ahead directly.
                    if (_settingsManager.GetSettings().TmsAndContinuousTimersInUse)
                    {
                        var activeTimerInfo = _timerManager.GetActiveTimerInfo();
                        var isThisOrder = activeTimerInfo?.OrderId == Context.OrderId;
                        if (isThisOrder)
                        {
                            // The break skips RejectOrder here; the rejection is completed later
                            // in ReactivateAsync if the next-action screen asks for it.
                            await Navigation.NavigateToAsync<NextActionViewModel, NextActionViewModel.NavigationData>(new NextActionViewModel.NavigationData(Context.OrderId, false, null));
                            break;
                        }
                    }
                    await RejectOrder();
                    break;
                case GeneralModeType.QuoteMode:
                    var quoteOrderModel = _quoteOrderManager.GetQuoteOrder(Context.OrderId);
                    
                    // The PDF is produced before RejectQuote so the bytes can be stored together
                    // with the rejection.
                    var pdfBytes = await _quoteSummaryReportViewModel.GenerateQuoteReportAsync(quoteOrderModel.QuoteOrderId);
                    _quoteOrderManager.RejectQuote(quoteOrderModel, SelectedReason, pdfBytes);

                    // Navigates back to the most recent quote menu in the stack, dropping the
                    // screens above it.
                    await Navigation.NavigateBackAsync<string>(null, Navigation.NavigationStack.LastOrDefault(vm => vm is QuoteMenuViewModel));
                    break;

                default:
                    throw new NotSupportedException("Only OrderMode and QuoteMode is supported on reject order form");
            }
        }

        /// <summary>
        /// Marks the loaded order rejected, saves it, updates its appointments and restarts at the
        /// sync screen with an after-reject sync.
        /// </summary>
        private async Task RejectOrder()
        {
            var orderModel = _orderManager.GetOrderModel(Context.OrderId);

            // The reason is optional because the reason list may be empty, in which case any
            // existing ReasonToReject is left as is.
            if (SelectedReason != null)
                orderModel.ReasonToReject = SelectedReason.Id;
            orderModel.Lest = Dal.Enums.OrderLest.Rejected;

            // An active order becomes ActiveRejected; every other state becomes plain Rejected.
            if (orderModel.State == Dal.Enums.OrderStatus.Active)
                orderModel.State = Dal.Enums.OrderStatus.ActiveRejected;
            else
                orderModel.State = Dal.Enums.OrderStatus.Rejected;

            orderModel.ActualFinishDate = DateTime.Now;
            _orderManager.SaveOrderModel(orderModel);
            // Appointments are updated only after the order has been saved.
            _myTaskManager.UpdateOrderAppointmentsWhenReject(orderModel.Id);

            // Navigating to root makes the sync screen the new stack root, so the user cannot go
            // back into the rejected order.
            await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(new SyncViewModel.SyncParameters(NorbeVio.Sync.Enums.SyncType.AfterOrderReject, string.Empty, 0, 0));
        }

        /// <summary>
        /// Receives the next-action screen's result; only a request to finalize completes the
        /// rejection, with IsBusy held true while it runs.
        /// </summary>
        public async Task ReactivateAsync(NextActionViewModel.ScreenResult result)
        {
            if (result.RequestsProcessFinalize)
            {
                IsBusy = true;

                await RejectOrder();

                IsBusy = false;
            }
        }
    }
}
