/*
 * Shows a purchase-order report in a modal screen and can also send that report to a wholesaler as
 * an emailed PDF. On screen, OnInitializeAsync installs a PurchaseOrderReportManager, and the base
 * class builds the report from GetReportParameters and the template type id. AcceptCommand closes
 * the screen and reports the order as confirmed sent. SendReportAsync sets the navigation context
 * itself and clears _initReport, so InitReportAsync and the web view update skip their display
 * work. It then builds the XML and HTML if no manager exists yet, converts the HTML to PDF and
 * emails it.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports;
using NorbeVio.Bll.Managers.Reports.PurchaseOrderReport;
using static NorbeVio.Bll.Services.SupplierRemote.PurchaseOrderRequest;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Dal.Models;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;

namespace NorbeVio.Content.PurchaseOrderReport
{
    [Modal(true)]
    public class PurchaseOrderReportViewModel : BaseReportViewModel<PurchaseOrderReportParameters, PurchaseOrderReportViewModel.NavigationData>
    {
        private readonly IOrderManager _orderManager;
        private readonly ISettingsManager _settingsManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly IEmployeeManager _employeeManager;
        private readonly IFileRepository _fileRepository;
        private readonly IAnsatteRepository _ansatteRepository;
        private readonly IGrossistRepository _grossistRepository;
        private readonly ISharedPreferences _sharedPreferences;
        /// <summary>
        /// True while the report is shown on screen; SendReportAsync sets it to false, which makes
        /// InitReportAsync skip the base setup and stops web view source updates.
        /// </summary>
        private bool _initReport = true;
        
        /// <summary>
        /// Context for this screen: the order to report on and the wholesaler connection whose
        /// FR_Grossist is used to look up the email recipient.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(OrderInfo purchaseOrderInfo, GrossistFTP wholesalerConnection)
            {
                PurchaseOrderInfo = purchaseOrderInfo;
                WholesalerConnection = wholesalerConnection;
            }
            
            public OrderInfo PurchaseOrderInfo { get; set; }
            public GrossistFTP WholesalerConnection { get; set; }
        }

        /// <summary>
        /// Result passed back to the previous screen; AcceptCommand is the only place here that
        /// creates one, always with true.
        /// </summary>
        public class ScreenResult
        {
            public bool IsPurchaseOrderConfirmedAsSent;

            public ScreenResult(bool isPurchaseOrderConfirmedAsSent)
            {
                IsPurchaseOrderConfirmedAsSent = isPurchaseOrderConfirmedAsSent;
            }
        }

        public PurchaseOrderReportViewModel(
            MenuController menuController,
            IExtendedMessagingService phoneMessaging,
            ISettingsManager settingsManager,
            ISharedPreferences sharedPreferences,
            IDocumentConverterService documentConverterService,
            IFileRepository fileRepository,
            IOrderManager orderManager, 
            ITerminologyManager terminologyManager,
            IEmployeeManager employeeManager, 
            IAnsatteRepository ansatteRepository,
            IGrossistRepository grossistRepository
            ) : base(menuController, sharedPreferences, documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            _orderManager = orderManager;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _employeeManager = employeeManager;
            _fileRepository = fileRepository;
            _ansatteRepository = ansatteRepository;
            _grossistRepository = grossistRepository;
            _sharedPreferences = sharedPreferences;
            NavigationBarVM.ShowTimerButton = false;

        }
        protected override Task OnInitializeAsync()
        {
            NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;
            // A new manager is built on each initialization; SendReportAsync treats a null
            // _reportManager as the sign that initialization has not run.
            SetReportManager(new PurchaseOrderReportManager(_orderManager, _settingsManager, _fileRepository, _terminologyManager, _employeeManager, _ansatteRepository, _sharedPreferences));
            return base.OnInitializeAsync();
        }

        public bool IsAcceptButtonVisible
        {
            get
            {
                return true;
            }
        }

        public ICommand AcceptCommand
        {
            get
            {
                // The getter returns a fresh command each time; executing it navigates back with a
                // result of true.
                return new CustomCommand(async () =>
                {
                    await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult(true));
                });
            }
        }

        protected override int TypeIdForTemplates
        {
            get
            {
                // Template type id that SendReportAsync passes to GetReportXsltAsync to pick the
                // report XSLT.
                return 0;
            }
        }

        protected override PurchaseOrderReportParameters GetReportParameters()
        {
            // Reads Context, so Context must be set before the report is generated.
            return new PurchaseOrderReportParameters()
            {
                PurchaseOrder = Context.PurchaseOrderInfo
            };
        }

        protected override int GetEmailOrderId
        {
            get
            {
                return 0;
            }
        }
        protected override string GetEmailSubject
        {
            get
            {
                // The localized format string gets the company name (FirmaNavn) from the current
                // settings; the attachment file name below uses the same text.
                return string.Format(NorbeVio.Resource.LocalizedStrings.SharedStrings.Report_PurchaseOrder_PurchaseOrderFrom, _settingsManager.GetSettings().FirmaNavn);
            }
        }

        protected override string GetEmailMessage
        {
            get
            {
                return string.Empty;
            }
        }

        protected override string GetEmailAttachmentFileName
        {
            get
            {
                return string.Format(NorbeVio.Resource.LocalizedStrings.SharedStrings.Report_PurchaseOrder_PurchaseOrderFrom, _settingsManager.GetSettings().FirmaNavn);
            }
        }
        
        public async Task SendReportAsync(OrderInfo orderInfo, GrossistFTP wholesalerConnection)
        {
            // Context is set first because GetReportParameters reads it during generation.
            Context = new NavigationData(orderInfo,wholesalerConnection);
            // Cleared before initialization so that any InitReportAsync call made during it skips
            // the base report setup.
            _initReport = false;
            
            // Runs only when the view model was never initialized for display. It then initializes
            // it and produces the XML and HTML directly; otherwise this step is skipped.
            if (_reportManager == null)
            {
                await OnInitializeAsync();
                var reportXsltFileInfo = await _reportManager.GetReportXsltAsync(TypeIdForTemplates);
                var outputXmlFilePath = await GenerateXml(reportXsltFileInfo);
                await GenerateHtml(reportXsltFileInfo, outputXmlFilePath);
            }

            var  pdfInfo = GetPdfInfo();

            DocumentConverterResult reportPath =
                await _documentConverterService.ConvertHtmlToPdfAsync(pdfInfo);


            try
            {
                // The null-conditional gives a null recipient when no wholesaler matches the id;
                // an empty or null address leaves the recipient list empty.
                var recipient = _grossistRepository.FindById(Context.WholesalerConnection.FR_Grossist)?.ePostAdresse;
                var message = new EmailMessage()
                {
                    Subject = SharedStrings.Purchase_Order_Si
                };
                if (!String.IsNullOrEmpty(recipient)) 
                {
                    message.Recipients.Add(new EmailRecipient(recipient, null));
                }
                // If PDF conversion failed, the email is still sent, only without the attachment.
                if(reportPath.IsSuccessFul) message.Attachments.Add(reportPath.Path);
                await _phoneMessaging.SendEmail(Dialog, message);
            }
            catch (Exception ex)
            {
                await HandleExceptionAsync(ex);
            }
        }

        protected override async Task InitReportAsync()
        {
            if (_initReport)
            {
                await base.InitReportAsync();
            }
            else
            {
                // Send mode does nothing here and just completes.
                await Task.FromResult(false);
            }
        }

        protected override bool CanUpdateReportSourceForWebView()
        {
            // The web view source is refreshed only in display mode, not while SendReportAsync is
            // running.
            return _initReport;
        }
    }
}
