/*
 * Drives a screen that shows a quote summary report, lets the user change the quote's document
 * type, emails the report and accepts the quote. OnInitializeAsync reads the quote's document type
 * as the template id and registers a QuoteSummaryReportManager with the base report view model,
 * which then produces the report. Accepting either opens the signature screen, whose result comes
 * back through ReactivateAsync, or goes straight to AcceptQuoteAsync. AcceptQuoteAsync renders the
 * report to PDF bytes, stores them with the accepted quote and returns to a sync screen. The
 * _initReport flag is cleared while the PDF is generated, and after that later reactivations no
 * longer rebuild the shown report.
 */
using System;
using System.CodeDom;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.QuoteSummary;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Content.Sync;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Bll.Reporting;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Sync.Enums;

namespace NorbeVio.Content.QuoteSummaryReport
{
    /// <summary>
    /// The navigation context is NavigationData, and IAcceptsResult lets the signature screen hand
    /// its result back through ReactivateAsync.
    /// </summary>
    public class QuoteSummaryReportViewModel : BaseReportViewModel<QuoteSummaryReportParameters, QuoteSummaryReportViewModel.NavigationData>,  
        IAcceptsResult<SignatureViewModel.ScreenResult>

    {
        private readonly IFileRepository _fileRepository;
        private readonly IReportQuoteSummaryRepository _reportQuoteSummaryRepository;
        private readonly ITerminologyManager _terminologyManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IOrderManager _orderManager;
        private readonly IQuoteOrderManager _quoteOrderManager;
        /// <summary>
        /// The quote's document type as an int, returned as TypeIdForTemplates to choose the report
        /// template; ChangeDocumentDetails refreshes it.
        /// </summary>
        private int _quoteType;
        /// <summary>
        /// True while the shown report may be rebuilt; once GenerateQuoteReportAsync sets it to
        /// false, InitReportAsync skips base initialization and CanUpdateReportSourceForWebView
        /// returns false.
        /// </summary>
        private bool _initReport = true;

        public QuoteSummaryReportViewModel(MenuController menuController, ISettingsManager settingsManager,
            IFileRepository fileRepository, IOrderManager orderManager, IQuoteOrderManager quoteOrderManager,
            IReportQuoteSummaryRepository reportQuoteSummaryRepository,
            ITerminologyManager terminologyManager, IExtendedMessagingService phoneMessaging, 
            ISharedPreferences sharedPreferences, IDocumentConverterService documentConverterService, IEmployeeManager employeeManager,
            ICategoryManager categoryManager) : base(menuController, sharedPreferences,
            documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            _fileRepository = fileRepository;
            _reportQuoteSummaryRepository = reportQuoteSummaryRepository;
            _terminologyManager = terminologyManager;
            _categoryManager = categoryManager;
            _orderManager = orderManager;
            _quoteOrderManager = quoteOrderManager;
            // The navigation bar shows a localized quote title, hides the timer button and allows
            // going back.
            NavigationBarVM.Title = SharedStrings.QuoteInfo_Title;
			NavigationBarVM.ShowTimerButton = false;
            NavigationBarVM.CanGoBack = true;
        }

        protected override async Task OnInitializeAsync()
        {
            // The stored quote is read again on each initialization, so a document type saved by
            // ChangeDocumentDetails is picked up here.
            _quoteType = (int)_quoteOrderManager.GetQuoteOrder(Context.QuoteId).DocumentDetails;
            IsAcceptButtonVisible = Context.AcceptMode;
            // Raised by hand because IsAcceptButtonVisible is an auto-property with no change
            // notification of its own.
            OnPropertyChanged(nameof(IsAcceptButtonVisible));
            var dataProvider = new LocalQuoteReportDataProvider(_categoryManager, _quoteOrderManager, Context.QuoteId);
            var reportManager = new QuoteSummaryReportManager(_orderManager, _settingsManager, _fileRepository,
                dataProvider, 
                _reportQuoteSummaryRepository, _terminologyManager, _quoteOrderManager, _employeeManager);
            
            // The manager is registered before base initialization runs; GenerateQuoteReportAsync
            // also relies on this method to fill _reportManager when it is null.
            SetReportManager(reportManager);
            await base.OnInitializeAsync();
        }

        protected override int TypeIdForTemplates => _quoteType;

        protected override QuoteSummaryReportParameters GetReportParameters()
        {
            return new QuoteSummaryReportParameters(Context.QuoteId, Context.ShowHeader);
        }

        protected override int GetEmailOrderId => 0;

        /// <summary>
        /// Subject and attachment name are built the same way: the localized report title, a space,
        /// then the quote's formatted id.
        /// </summary>
        protected override string GetEmailSubject =>
            SharedStrings.Report_QuoteSummary + " " + _quoteOrderManager.GetQuoteOrder(Context.QuoteId).GetFormattedQuoteId();

        protected override string GetEmailMessage => string.Empty;

        protected override string GetEmailAttachmentFileName =>
            SharedStrings.Report_QuoteSummary + " " + _quoteOrderManager.GetQuoteOrder(Context.QuoteId).GetFormattedQuoteId();

        /// <summary>
        /// Each read of this property creates a new command. The command opens the settings screen
        /// with the current document type and passes ChangeDocumentDetails as the callback that
        /// applies the choice.
        /// </summary>
        public ICommand DocumentTypeCommand =>
            new CustomCommand(async () =>
            {
                var model = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);
                await Navigation.NavigateToAsync<QuoteSummaryReportSettingsViewModel,
                    QuoteSummaryReportSettingsViewModel.NavigationData>(
                    new QuoteSummaryReportSettingsViewModel.NavigationData(model.DocumentDetails, ChangeDocumentDetails));
            });

        /// <summary>
        /// Saves the chosen document type on the quote and updates the template id; the shown
        /// report reflects it once InitReportAsync runs again on reactivation while _initReport is
        /// still true.
        /// </summary>
        private Task ChangeDocumentDetails(QuoteOrderDocumentDetails documentDetails)
        {
            var model = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);
            model.DocumentDetails = documentDetails;
            _quoteOrderManager.SaveQuoteOrderModel(model);
            _quoteType = (int)documentDetails;
            return Task.CompletedTask;
        }

        #region Accept Methods

        /// <summary>
        /// Returning to this screen, for example from the settings screen, rebuilds the report
        /// through InitReportAsync.
        /// </summary>
        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            await InitReportAsync();
        }

        /// <summary>
        /// Set from Context.AcceptMode during initialization; GenerateQuoteReportAsync replaces
        /// Context with AcceptMode false, so any later initialization hides the button.
        /// </summary>
        public bool IsAcceptButtonVisible { get; set; }

        public ICommand AcceptCommand =>
            new CustomCommand(async () =>
            {
                // When the settings require a customer signature, acceptance waits for the
                // signature screen, and its result arrives in ReactivateAsync.
                if (_settingsManager.GetSettings().MobileQuoteCustomerSignatureRequired)
                {
                    var parameters = new SingleSignatureParameters(SignatureType.Quote_Customer, Context.QuoteId, 0, null, true);
                    await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(parameters);
                }
                else
                {
                    await AcceptQuoteAsync();
                }
            });

        /// <summary>
        /// Method that is called by the Signature View Model when the result is ready
        /// </summary>
        public async Task ReactivateAsync(SignatureViewModel.ScreenResult signatureResult)
        {
            // A null result or an unsigned one leaves the quote unaccepted and the screen
            // unchanged.
            if (signatureResult?.IsSigned == true)
            {
                await AcceptQuoteAsync();
            }
        }

        private async Task AcceptQuoteAsync()
        {
            // The PDF bytes are stored with the accepted quote; they are an empty array when no
            // file bytes could be read.
            var reportBuffer = await GenerateQuoteReportAsync(Context.QuoteId);
            _quoteOrderManager.AcceptQuote(Context.QuoteId, reportBuffer);
            // Replaces the navigation stack with the sync screen and requests a NotifyCore sync.
            await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(
                new SyncViewModel.SyncParameters(SyncType.NotifyCore, string.Empty, 0, 0));
        }
        #endregion

        /// <summary>
        /// generates a report for a quote and converts it to pdf
        /// </summary>
        /// <param name="quoteId">quote id</param>
        public async Task<byte[]> GenerateQuoteReportAsync(int quoteId)
        {
            try
            {
                // Started before any work and ended in the finally block, so the busy indicator
                // clears even if generation or conversion throws.
                IsBusyListener.IsBusyStart(this, false);
                // Replaces the context so that accept mode is off and the header is on, and clears
                // _initReport so the on-screen report is no longer rebuilt after this call.
                Context = new NavigationData(quoteId, false, true);
                _initReport = false;

                // Without a manager, the report is initialized and its XSLT, XML and HTML are
                // produced here before conversion; with one, these steps are skipped and
                // GetPdfInfo is used directly.
                if (_reportManager == null)
                {
                    await OnInitializeAsync();
                    var reportXslt = await _reportManager.GetReportXsltAsync(TypeIdForTemplates);
                    var xml = await GenerateXml(reportXslt);
                    await GenerateHtml(reportXslt, xml);
                }
                
                var pdfInfo = GetPdfInfo();
                var pdf = await _documentConverterService.ConvertHtmlToPdfAsync(pdfInfo);
                var resultReportFilePath = pdf.Path;
                // A null result from reading the file becomes an empty array, so callers always
                // get a non-null buffer.
                var buffer = FileHelper.GetFileBytes(resultReportFilePath) ?? new byte[0];
                return buffer;
            }
            finally
            {
                IsBusyListener.IsBusyFinished(this);
            }
        }

        protected override async Task InitReportAsync()
        {
             // Delegates to the base only while _initReport is true; otherwise it completes
             // without doing anything.
             if (_initReport)
             {
                 await base.InitReportAsync();
             }
             else
             {
                 await Task.FromResult(false);
             }
        }
        
        protected override bool CanUpdateReportSourceForWebView()
        {
            return _initReport;
        }

        /// <summary>
        /// Navigation context holding the quote id, whether the accept button shows and whether the
        /// report has a header; by default accept mode is off and the header is shown.
        /// </summary>
        public class NavigationData
        {
            public int QuoteId { get; }
            public bool AcceptMode { get; }
            
            public bool ShowHeader { get; }
            
            public NavigationData(int quoteid, bool acceptMode = false, bool showHeader = true)
            {
                QuoteId = quoteid;
                AcceptMode = acceptMode;
                ShowHeader = showHeader;
            }

        }
        
    }
}
