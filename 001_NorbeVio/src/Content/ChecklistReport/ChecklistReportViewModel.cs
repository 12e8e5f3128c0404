/*
 * Drives a modal checklist report screen. On initialization it picks a data provider and wraps it
 * in a ChecklistReportManager. For a history report the provider is built from the equipment's
 * fetched checklist history; otherwise a local provider reads the order, checklist and categories.
 * It then hands the manager to the base report view model and only after that runs the base
 * initialization. The overridden email subject, message, attachment name, order id and report
 * parameters are all derived from the navigation Context passed in through NavigationData.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.ChecklistReport;
using NorbeVio.Bll.Reporting;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using System.Threading.Tasks;

namespace NorbeVio.Content.ChecklistReport
{
    [Modal(true)]
    public class ChecklistReportViewModel : BaseReportViewModel<ChecklistReportParameters, ChecklistReportViewModel.NavigationData>
    {
        private readonly IFileRepository _fileRepository;
        private readonly IOrderManager _orderManager;
        private readonly IReportChecklistRepository _reportChecklistRepository;
        private readonly IEquipmentHistoryManager _equipmentHistoryManager;
        private readonly IReportOrderSummaryRepository _reportOrderSummaryRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly ICategoryManager _categoryManager;
        /// <summary>
        /// Stays 0 until OnInitializeAsync assigns it, so TypeIdForTemplates reports 0 before
        /// initialization.
        /// </summary>
        private int _checklistType;

        protected override int TypeIdForTemplates => _checklistType;

        public ChecklistReportViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences,
            IDocumentConverterService documentConverterService, 
            IExtendedMessagingService phoneMessaging,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IOrderManager orderManager,
            IReportChecklistRepository reportChecklistRepository, 
            IEquipmentHistoryManager equipmentHistoryManager,
            IReportOrderSummaryRepository reportOrderSummaryRepository, 
            IOrderRepository orderRepository,
            IEmployeeManager employeeManager,
            ICategoryManager categoryManager)
            : base(menuController, sharedPreferences, documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            _fileRepository = fileRepository;
            _orderManager = orderManager;
            _reportChecklistRepository = reportChecklistRepository;
            _equipmentHistoryManager = equipmentHistoryManager;
            _reportOrderSummaryRepository = reportOrderSummaryRepository;
            _orderRepository = orderRepository;
            _categoryManager = categoryManager;

            NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.CanGoBack = true;
        }

        protected override async Task OnInitializeAsync()
        {
            // A null or empty checklist name falls back to the generic checklist report title.
            NavigationBarVM.Title = string.IsNullOrEmpty(Context.ChecklistName) ? SharedStrings.Report_Checklist : Context.ChecklistName;

            // The history branch awaits the remote fetch for the equipment and checklist before
            // building its provider, so initialization waits on that call. The local branch takes
            // the order and checklist ids and reads through the repositories instead.
            IChecklistReportDataProvider reportProvider = Context.IsHistoryReport
                ? (IChecklistReportDataProvider) new RemoteChecklistReportDataProvider(await _equipmentHistoryManager.GetChecklistHistoryReport(Context.EquipmentId, Context.ChecklistId), _reportOrderSummaryRepository)
                : (IChecklistReportDataProvider) new LocalChecklistReportDataProvider(_orderRepository, _reportOrderSummaryRepository, _categoryManager, Context.OrderId, _reportChecklistRepository, Context.ChecklistId);
            var reportManager = new ChecklistReportManager(_orderManager, _settingsManager, _fileRepository, reportProvider);
            // A nonzero type from the navigation data wins; 0, the constructor default, means the
            // provider is asked. For example, ChecklistType 3 gives 3, while an omitted type gives
            // whatever GetChecklistTypeId returns.
            _checklistType = Context.ChecklistType != 0 ? Context.ChecklistType : reportProvider.GetChecklistTypeId();

            // The manager is set before the base initialization is awaited, so the base runs with
            // this manager already in place.
            SetReportManager(reportManager);
            await base.OnInitializeAsync();
        }

        protected override int GetEmailOrderId => Context.OrderId;

        /// <summary>
        /// Shows the formatted order id inside parentheses after the checklist title and order
        /// label. The attachment file name below is built from the same text.
        /// </summary>
        protected override string GetEmailSubject => SharedStrings.ChecklistList_Title + " (" + SharedStrings.Common_Order + " " + _orderManager.GetFormattedOrderId(Context.OrderId) + ")";

        /// <summary>
        /// The localized Report_Order string is used as a format pattern, with the formatted order
        /// id as its single argument.
        /// </summary>
        protected override string GetEmailMessage => string.Format(SharedStrings.Report_Order, _orderManager.GetFormattedOrderId(Context.OrderId));

        protected override string GetEmailAttachmentFileName => SharedStrings.ChecklistList_Title + " (" + SharedStrings.Common_Order + " " + _orderManager.GetFormattedOrderId(Context.OrderId) + ")";

        protected override ChecklistReportParameters GetReportParameters()
        {
            // A new parameters object is built from the current Context on each call.
            return new ChecklistReportParameters(Context.ChecklistId, Context.OrderId, Context.ChecklistId, Context.IsHistoryReport, Context.ShowHeader);
        }

        public class NavigationData
        {
            /// <summary>
            /// Only orderId, checklistId and checklistName are required. A checklistType of 0 lets
            /// the provider decide the type, equipmentId is read only on the history branch, and
            /// showHeader defaults to true.
            /// </summary>
            public NavigationData(int orderId, int checklistId, string checklistName, int checklistType = 0, int equipmentId = 0, bool isHistoryReport = false, bool showHeader = true, bool viewMode = false)
            {
                ViewMode = viewMode;
                OrderId = orderId;
                ChecklistId = checklistId;
                ChecklistName = checklistName;
                ChecklistType = checklistType;
                EquipmentId = equipmentId;
                IsHistoryReport = isHistoryReport;
                ShowHeader = showHeader;
            }

            public int OrderId { get; }

            public int ChecklistId { get; }

            public string ChecklistName { get; }

            public int ChecklistType { get; }

            public bool IsHistoryReport { get; }

            /// <summary>
            /// Unlike the other values, this one has a public setter and can be changed after
            /// construction.
            /// </summary>
            public int EquipmentId { get; set; }

            public bool ShowHeader { get; }

            /// <summary>
            /// Opened only to read the checklist's report (from the checklist list), not on the way
            /// to a signature. The report screen shows it the same way either way.
            /// </summary>
            public bool ViewMode { get; }
        }
    }
}
