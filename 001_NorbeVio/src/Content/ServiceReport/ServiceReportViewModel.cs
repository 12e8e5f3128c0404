/*
 * Builds the service report for a single order. During initialization it picks a data source: in
 * history mode it fetches the report through the equipment history manager, and otherwise it reads
 * the order from local repositories. That source is wrapped in a ServiceReportManager and handed
 * to the base class, and the order type is recorded before base initialization runs. The filter
 * command clears the displayed report and opens the filter screen, and reactivation rebuilds the
 * report. The email subject and attachment name both come from the formatted order id.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.ServiceReport;
using NorbeVio.Bll.Reporting;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using System;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.ServiceReport
{
    [Modal(true)]
    public class ServiceReportViewModel : BaseReportViewModel<ServiceReportParameters, ServiceReportViewModel.NavigationData>
    {
        #region Fields

        /// <summary>
        /// Holds the order type read from the data provider and stays 0 until OnInitializeAsync
        /// sets it.
        /// </summary>
        private int _orderType;

        private readonly IFileRepository _fileRepository;
        private readonly IOrderManager _orderManager;
        private readonly IReportServiceRepository _serviceRepository;
        private readonly ICategoryRepository _categoryRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IReportOrderSummaryRepository _reportRepository;
        private readonly IEquipmentHistoryManager _equipmentHistoryManager;
        private readonly ICategoryManager _categoryManager;

        #endregion

        #region Properties

        protected override int TypeIdForTemplates => _orderType;

        #endregion

        #region Constructor
        public ServiceReportViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences,
            IDocumentConverterService documentConverterService,
            IExtendedMessagingService phoneMessaging,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IOrderManager orderManager,
            IReportServiceRepository serviceRepository,
            ICategoryRepository categoryRepository,
            IOrderRepository orderRepository,
            IReportOrderSummaryRepository reportRepository,
            IEquipmentHistoryManager equipmentHistoryManager,
            IEmployeeManager employeeManager,
            ICategoryManager categoryManager
            ) :
            base(menuController, sharedPreferences, documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            _fileRepository = fileRepository;
            _orderManager = orderManager;
            _serviceRepository = serviceRepository;
            _categoryRepository = categoryRepository;
            _orderRepository = orderRepository;
            _reportRepository = reportRepository;
            _equipmentHistoryManager = equipmentHistoryManager;
            _categoryManager = categoryManager;

            NavigationBarVM.Title = SharedStrings.Report_ServiceReport;
            NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.CanGoBack = true;
        }

        #endregion

        #region Base methods 

        /// <summary>
        /// Uses Context, so the navigation data must already be assigned before this runs.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            IServiceOrderReportDataProvider provider;
            if (Context.HistoryMode)
            {

                // The history report is awaited once, here. The remote provider wraps that fetched
                // result together with the report repository.
                provider = new RemoteServiceOrderReportDataProvider(await _equipmentHistoryManager.GetServiceReport(Context.EquipmentId, Context.OrderId), _reportRepository);
            }
            else
            {
                // Gets only the order id, because EquipmentId is used only in history mode.
                provider = new LocalServiceOrderReportDataProvider(_orderRepository, _reportRepository, _categoryManager, Context.OrderId, _serviceRepository);
            }

            // The same manager type serves both modes, and only the provider passed in differs.
            var manager = new ServiceReportManager(_orderManager, _settingsManager, _fileRepository, _sharedPreferences, _categoryRepository, provider);

            SetReportManager(manager);

            // Read before the base initialization is awaited, so TypeIdForTemplates already
            // returns the provider's order type while that runs instead of 0.
            _orderType = provider.GetOrderType();

            await base.OnInitializeAsync();
        }

        /// <summary>
        /// Carries only the order id, whichever provider was chosen.
        /// </summary>
        protected override ServiceReportParameters GetReportParameters()
        {
            return new ServiceReportParameters(Context.OrderId);
        }

        #endregion

        public ICommand FilterCommand
        {
            get
            {
                // Every read of the property creates a new command instance.
                return new CustomCommand(async () =>
                {
                    // Drops the current report before the filter screen opens. When this view
                    // model is reactivated, OnReactivateAsync calls InitReportAsync to build it
                    // again.
                    ReportSource = null;
                    await Navigation.NavigateToAsync<ServiceReportFilterViewModel, NullContext>(null);
                });
            }
        }

        #region  Mail & Attachments

        protected override int GetEmailOrderId => Context.OrderId;
        /// <summary>
        /// For example, with a formatted id of 1042 this reads as the report title, " - ", the
        /// order label, a space and 1042.
        /// </summary>
        protected override string GetEmailSubject => SharedStrings.Report_ServiceReport + " - " + SharedStrings.Common_Order + " " + _orderManager.GetFormattedOrderId(Context.OrderId);
        /// <summary>
        /// Emails are sent with an empty body.
        /// </summary>
        protected override string GetEmailMessage => string.Empty;
        /// <summary>
        /// Produces the same text as the subject, built with interpolation.
        /// </summary>
        protected override string GetEmailAttachmentFileName => $"{SharedStrings.Report_ServiceReport} - {SharedStrings.Common_Order} {_orderManager.GetFormattedOrderId(Context.OrderId)}";

        #endregion


        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            // Runs after the base reactivation completes, so the report is regenerated each time
            // this view becomes active again.
            await InitReportAsync();
        }

        public class NavigationData
        {
            public int OrderId { get; }

            public int EquipmentId { get; }

            public bool HistoryMode { get; }

            /// <summary>
            /// With the defaults, new NavigationData(5) gives a local report for order 5 with
            /// EquipmentId 0.
            /// </summary>
            public NavigationData(int orderId, int equipmentId = 0, bool historyMode = false)
            {
                OrderId = orderId;
                EquipmentId = equipmentId;
                HistoryMode = historyMode;
            }
        }
    }
}
