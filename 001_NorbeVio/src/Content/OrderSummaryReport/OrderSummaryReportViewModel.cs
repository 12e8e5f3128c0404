/*
 * Shows the summary report for one order, built either from local data or, in history mode, from a
 * report fetched for an equipment and order pair. Initialization picks the matching data provider,
 * wraps it in a report manager, records the order type used to select templates and hands the
 * manager to the base report view model before letting the base finish initializing. The base
 * class drives the report and e-mail flow; this class supplies the order id, subject, attachment
 * name and report parameters for it, and can hide the e-mail button through the navigation data.
 */
using System;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.OrderSummary;
using NorbeVio.Bll.Reporting;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;

namespace NorbeVio.Content.OrderSummaryReport
{
    [Modal(true)]
    public class OrderSummaryReportViewModel : BaseReportViewModel<OrderSummaryReportParameters, OrderSummaryReportViewModel.NavigationData>
    {
        private readonly IFileRepository _fileRepository;
        private readonly IReportOrderSummaryRepository _reportOrderSummaryRepository;
        private readonly IEquipmentHistoryManager _equipmentHistoryManager;
        private readonly ICategoryManager _categoryManager;
        /// <summary>
        /// Order type taken from the data provider during initialization; it is zero until then and
        /// is returned as the template type id.
        /// </summary>
        private int _orderType;

        protected override int TypeIdForTemplates => _orderType;

        private readonly IOrderRepository _orderRepository;
        private readonly IOrderManager _orderManager;
        private readonly IReportChecklistRepository _checklistRepository;
        private readonly IChecklistManager _checklistManager;

        public OrderSummaryReportViewModel(MenuController menuController,
            ISharedPreferences sharedPreferences,
            IDocumentConverterService documentConverterService,
            IExtendedMessagingService phoneMessaging,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IReportOrderSummaryRepository reportOrderSummaryRepository,
            IOrderRepository orderRepository,
            IOrderManager orderManager,
            IEquipmentHistoryManager equipmentHistoryManager,
            IEmployeeManager employeeManager,
            ICategoryManager categoryManager,
            IChecklistManager checklistManager,
            IReportChecklistRepository checklistRepository)
            : base(menuController, sharedPreferences, documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            _fileRepository = fileRepository;
            _reportOrderSummaryRepository = reportOrderSummaryRepository;
            _orderRepository = orderRepository;
            _orderManager = orderManager;
            _equipmentHistoryManager = equipmentHistoryManager;
            _categoryManager = categoryManager;
            _checklistRepository = checklistRepository;
            _checklistManager = checklistManager;

            // Back navigation is allowed, while the timer button stays hidden on this screen.
            NavigationBarVM.Title = SharedStrings.Settings_OrderSummary;
            NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.CanGoBack = true;
        }

        protected override async Task OnInitializeAsync()
        {
            IOrderReportDataProvider dataProvider;
            // History mode awaits the equipment history manager for the report of that equipment
            // and order, while the local path builds a provider over the repositories for the
            // order id without awaiting anything.
            if (Context.HistoryMode)
            {
                var orderSummaryReport = await _equipmentHistoryManager.GetOrderSummaryReport(Context.EquipmentId, Context.OrderId);
                dataProvider = new RemoteOrderReportDataProvider(orderSummaryReport, _reportOrderSummaryRepository);
            }
            else
            {
                dataProvider = new LocalOrderReportDataProvider(_orderRepository, _reportOrderSummaryRepository, _categoryManager, Context.OrderId);
            }
            var reportManager = new OrderSummaryReportManager(_orderManager, _settingsManager, _fileRepository, _checklistManager, _checklistRepository, dataProvider);
            // The type and the manager are set before the base initialization so both are in place
            // when it runs.
            _orderType = dataProvider.GetOrderType();
            SetReportManager(reportManager);

            await base.OnInitializeAsync();
        }

        protected override int GetEmailOrderId => Context.OrderId;

        /// <summary>
        /// Subject and attachment name share the same text: the summary label followed by the
        /// formatted order id.
        /// </summary>
        protected override string GetEmailSubject => $"{SharedStrings.Report_SummaryOrder} {_orderManager.GetFormattedOrderId(Context.OrderId)}";

        protected override string GetEmailMessage => string.Empty;

        /// <summary>
        /// Hidden only when the context explicitly disables sending; a null context gives null !=
        /// true, which is true, so the base rule decides.
        /// </summary>
        public override bool IsEmailButtonVisible => Context?.DisableOrderSending != true && base.IsEmailButtonVisible;

        protected override string GetEmailAttachmentFileName => $"{SharedStrings.Report_SummaryOrder} {_orderManager.GetFormattedOrderId(Context.OrderId)}";

        protected override OrderSummaryReportParameters GetReportParameters()
        {
            // Only the order id and the header flag reach the report; equipment id and history
            // mode act solely through the chosen data provider.
            var reportParams = new OrderSummaryReportParameters(Context.OrderId, Context.ShowHeader);
            return reportParams;
        }

        public class NavigationData
        {
            public int OrderId { get; }

            public int EquipmentId { get; }

            public bool ShowHeader { get; }

            public bool HistoryMode { get; }

            /// <summary>
            /// The date the order's installation was finished, when the summary is shown for that
            /// finish; null otherwise.
            /// </summary>
            public DateTime? FinishInstallationDate { get; }

            /// <summary>
            /// The summary only shows the order: it is not e-mailed from here.
            /// </summary>
            public bool DisableOrderSending { get; }

            /// <summary>
            /// Only the order id is required; new NavigationData(42) reads order 42 locally, with a
            /// header, no finish date and e-mail allowed.
            /// </summary>
            public NavigationData(int orderId, int equipmentId = 0, bool showHeader = true, bool historyMode = false,
                DateTime? finishInstallationDate = null, bool disableOrderSending = false)
            {
                OrderId = orderId;
                EquipmentId = equipmentId;
                ShowHeader = showHeader;
                HistoryMode = historyMode;
                FinishInstallationDate = finishInstallationDate;
                DisableOrderSending = disableOrderSending;
            }
        }
    }
}
