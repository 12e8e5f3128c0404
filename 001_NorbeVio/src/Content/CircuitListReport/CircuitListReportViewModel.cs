/*
 * Shows a modal circuit list report for one order and supplies the report base class with what it
 * needs. OnInitializeAsync loads the stored document, builds a data provider and a report manager,
 * records the order type and registers the manager before the base initialization runs.
 * Afterwards, GetReportParameters and the email members all read the order id from Context, and
 * the parameters also use the document loaded during initialization.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.CircuitListReport;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Reporting;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.XmlModels.EquipmentHistory;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using Newtonsoft.Json;
using System.Threading.Tasks;

namespace NorbeVio.Content.CircuitListReport
{
    [Modal(true)]
    public class CircuitListReportViewModel : BaseReportViewModel<CircuitListReportParameter, CircuitListReportViewModel.NavigationData>
    {
        [JsonIgnore]
        private readonly IReportOrderSummaryRepository _orderSummaryRepository;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly IDocumentManager _documentManager;
        private readonly ICategoryManager _categoryManager;
        /// <summary>
        /// Holds 0 until OnInitializeAsync fills it from the data provider, so TypeIdForTemplates
        /// only reflects the real order type after initialization.
        /// </summary>
        private int _orderType;
        private readonly IFileRepository _fileRepository;
        private readonly IOrderRepository _orderRepository;
        /// <summary>
        /// Created once in the constructor, then refilled on each GetReportParameters call instead
        /// of being replaced.
        /// </summary>
        private readonly CircuitListReportParameter _reportParameter;
        public CircuitListReportViewModel(MenuController menuController, IReportOrderSummaryRepository orderSummaryRepository, IOrderManager orderManager, ISettingsManager settingsManager, IFileRepository fileRepository, IOrderRepository orderRepository, IDocumentManager documentManager, ISharedPreferences sharedPreferences, IDocumentConverterService documentConverterService, IEmployeeManager employeeManager, IExtendedMessagingService phoneMessaging, ICategoryManager categoryManager)
             : base(menuController, sharedPreferences, documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            NavigationBarVM.Title = SharedStrings.CircuitList_Title;
            NavigationBarVM.ShowTimerButton = false;
            _orderSummaryRepository = orderSummaryRepository;
            _orderManager = orderManager;
            _orderRepository = orderRepository;
            _fileRepository = fileRepository;
            _documentManager = documentManager;
            _categoryManager = categoryManager;
            _reportParameter = new CircuitListReportParameter();
        }

        protected override int TypeIdForTemplates => _orderType;
        protected override CircuitListReportParameter GetReportParameters()
        {
            // This method needs OnInitializeAsync to have run first: until then _model is null and
            // reading its ContentData throws.
            _reportParameter.OrderId = Context.OrderId;
            _reportParameter.CircuitListDocument = _documentManager.DeserializeCircuitListDocument(_model.ContentData);
            return _reportParameter;
        }

        protected override int GetEmailOrderId => Context.OrderId;
        /// <summary>
        /// The order model is fetched again each time the subject is read.
        /// </summary>
        protected override string GetEmailSubject
            => $"{SharedStrings.CircuitList_Title}: {_orderManager.GetOrderModel(Context.OrderId).CustomerName}";
        protected override string GetEmailMessage => string.Empty;
        /// <summary>
        /// The localized title and the customer name are joined by a hyphen, and the name first
        /// goes through RemoveFilenameSpecialChars before it is used as the attachment name.
        /// </summary>
        protected override string GetEmailAttachmentFileName
            => SharedStrings.CircuitList_Title + "-" + RemoveFilenameSpecialChars(_orderManager.GetOrderModel(Context.OrderId).CustomerName);

        private DocumentModel _model;
        protected override Task OnInitializeAsync()
        {
            // Back navigation is only offered when the navigation stack allows going back.
            NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;
            _model = _documentManager.GetDocument(Context.DocumentId);
            // The report model only carries the order id, and the data provider resolves the rest
            // from the order summary, order and category sources.
            var source = new CircuitListReportModel { OrderId = Context.OrderId };
            var dataProvider = new CircuitListReportDataProvider(source, _orderSummaryRepository, _orderRepository, _categoryManager);
            var reportManager = new CircuitListReportManager(_orderManager, _settingsManager, _fileRepository, dataProvider);
            // The order type comes from the same data provider that the report manager uses, so
            // template selection matches the data being reported.
            _orderType = dataProvider.GetOrderType();
            // The manager and the order type are both set before the base initialization runs.
            SetReportManager(reportManager);
            return base.OnInitializeAsync();
        }

        /// <summary>
        /// Carries the order and document ids used when navigating to this report.
        /// </summary>
        public class NavigationData
        {
            public int OrderId { get; set; }
            public int DocumentId { get; set; }
        }
    }
}
