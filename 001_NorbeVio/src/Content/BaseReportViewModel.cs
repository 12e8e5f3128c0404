/*
 * Builds a report for viewing, emailing and sharing. Initialization fetches the XSLT template for
 * the subclass's template type id, has the report manager generate XML from subclass-supplied
 * parameters, saves that XML to a temporary file and transforms it into HTML. The web view is then
 * pointed at a padded copy of that HTML. Every step goes through _reportManager, so
 * SetReportManager must be called before initialization. The results are kept in _reportData,
 * which later feeds PDF conversion: both email and share convert the HTML to PDF first and show an
 * error dialog if conversion fails.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ExceptionHandling;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services;
using NorbeVio.Core.Services.Device;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.Services.PhoneMessaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Shared;
using Xamarin.Forms;

namespace NorbeVio.Content
{
    public abstract class BaseReportViewModel<ReportParameters, ReportContext> : NavigationContentViewModel<ReportContext> where ReportContext : class
    {

        protected readonly ISharedPreferences _sharedPreferences;
        protected readonly IDocumentConverterService _documentConverterService;
        protected readonly IExtendedMessagingService _phoneMessaging;
        protected readonly ISettingsManager _settingsManager;
        protected readonly IEmployeeManager _employeeManager;

        protected ReportData _reportData;
        private WebViewSource _reportSource;
        protected IReportManager<ReportParameters> _reportManager;

        private IFileSystemService _fileService;

        /// <summary>
        /// Resolved from DependencyService on first use and cached for later calls.
        /// </summary>
        private IFileSystemService FileService => _fileService ??
            (_fileService = DependencyService.Resolve<IFileSystemService>());

        public WebViewSource ReportSource
        {
            get => _reportSource;
            set => SetField(ref _reportSource, value);
        }

        private IShareService _shareService;

        /// <summary>
        /// Resolved lazily on first share and cached, like FileService.
        /// </summary>
        private IShareService ShareService => _shareService ??
                                              (_shareService = DependencyService.Resolve<IShareService>());


        protected BaseReportViewModel(MenuController menuController,
            ISharedPreferences sharedPreferences,
            IDocumentConverterService documentConverterService,
            IExtendedMessagingService phoneMessaging,
            ISettingsManager settingsManager,
            IEmployeeManager employeeManager)
            : base(menuController)
        {
            _sharedPreferences = sharedPreferences;
            _documentConverterService = documentConverterService;
            _phoneMessaging = phoneMessaging;
            _settingsManager = settingsManager;
            _employeeManager = employeeManager;
        }

        /// <summary>
        /// Must run before OnInitializeAsync reaches InitReportAsync, otherwise every report step
        /// dereferences a null manager.
        /// </summary>
        public void SetReportManager(IReportManager<ReportParameters> reportManager) => _reportManager = reportManager;

        /// <summary>
        /// Passed to both the XSLT lookup and XML generation, so both use the same template type.
        /// </summary>
        protected abstract int TypeIdForTemplates { get; }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            NavigationBarVM.ShowPageMenuButton = true;
            await InitReportAsync();
        }

        protected override MenuParameters GetContextMenuParameters() =>
            new MenuParameters(MenuId.ReportMenu);

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            // The share item converts the report to PDF and opens the platform share dialog with
            // that file; IsBusy is cleared once that completes, and every other item goes to the
            // base handler.
            if (menuItem.MenuId == MenuItemModelId.CommonShare)
            {
                IsBusy = true;
                await SendWithAttachment(async (htmlInfo, path) =>
                {
                    var fileName = Path.GetFileName(htmlInfo.PdfFilePath);
                    var pdfFileData = new FileData { Name = fileName, Path = htmlInfo.PdfFilePath };
                    await ShareService.ShowShareDialog(new[] { pdfFileData });
                });
                IsBusy = false;
                return;
            }

            await base.ProcessContextMenuItemAsync(menuItem);
        }

        protected virtual async Task InitReportAsync()
        {
            // Order matters: XML generation needs this info's custom XSLT, and HTML generation
            // needs the XML file path produced next.
            var xsltFileInfo = await _reportManager.GetReportXsltAsync(TypeIdForTemplates);

            var reportXmlFilePath = await GenerateXml(xsltFileInfo);

            await GenerateHtml(xsltFileInfo, reportXmlFilePath);
        }

        protected async Task<string> GenerateXml(XsltFileInfo reportXsltFileInfo)
        {
            // Replaces _reportData as a whole, so the earlier HTML path and content are gone until
            // GenerateHtml fills them again.
            _reportData = await _reportManager.GenerateReportXmlAsync(GetReportParameters(), TypeIdForTemplates, reportXsltFileInfo.CustomXslt);
            _reportData.XmlFilePath = await SaveXmlReportToFileAsync(_reportData.Xml);

            return _reportData.XmlFilePath;
        }

        protected async Task GenerateHtml(XsltFileInfo reportXsltFileInfo, string reportXmlFilePath)
        {
            var fileName = _reportManager.GetFileNamePrefix() + BaseReportManager.ReportHtmlFilenamePostfix;
            _reportData.HtmlFilePath = CreateReportFile(fileName);
            var result = await DependencyService.Get<IXsltManager>()
                .TransformToHtmlAsync(reportXmlFilePath, reportXsltFileInfo.FilePath, _reportData.HtmlFilePath);

            // If the transform fails, Html and ReportSource are left as they were, so the web view
            // keeps its previous source, which is null on first load.
            if (result)
            {
                _reportData.Html = FileHelper.GetFileContent(_reportData.HtmlFilePath);
                await _reportManager.LoadUsedImagesAsync(_reportData);
                UpdateReportSourceForWebView(fileName);
            }
        }

        protected abstract ReportParameters GetReportParameters();

        /// <summary>
        /// Subclasses can return false to still build the HTML file and content but leave
        /// ReportSource unchanged.
        /// </summary>
        protected virtual bool CanUpdateReportSourceForWebView() => true;

        protected void UpdateReportSourceForWebView(string fileName)
        {
            if (CanUpdateReportSourceForWebView())
            {
                var baseForWebView = FileService.GetBasePathForWebView(
                    BaseReportManager.ReportTemporaryDirectory);
                // Both the bare name and the full path swap the postfix the same way, so the URL
                // built below points at the file that CreateHtmlFileForDisplay writes.
                var fileNameForDisplay = fileName
                    .Replace(BaseReportManager.ReportHtmlFilenamePostfix,
                        BaseReportManager.ReportHtmlDisplayFilenamePostfix);
                var fileForDisplay = _reportData.HtmlFilePath
                    .Replace(BaseReportManager.ReportHtmlFilenamePostfix,
                        BaseReportManager.ReportHtmlDisplayFilenamePostfix);
                CreateHtmlFileForDisplay(fileForDisplay);

                ReportSource = new ReportUrlWebViewSource { Url = Path.Combine(baseForWebView, fileNameForDisplay) };
            }
        }

        private void CreateHtmlFileForDisplay(string displayFileFullName)
        {
            // Padding goes before "</body>", otherwise before "</html>", otherwise at the end.
            // Because the test is <= 0, a tag at index 0 counts as missing. Example: for
            // "<html><body>x</body></html>", "</body>" is found at 13, so the padding lands right
            // after "x".
            var htmlClosingTagIndex = _reportData.Html.IndexOf("</body>", StringComparison.OrdinalIgnoreCase);
            if (htmlClosingTagIndex <= 0)
            {
                htmlClosingTagIndex = _reportData.Html.IndexOf("</html>", StringComparison.OrdinalIgnoreCase);
            }

            if (htmlClosingTagIndex <= 0)
            {
                htmlClosingTagIndex = _reportData.Html.Length;
            }

            // Twenty line breaks add blank space below the content in the display copy only.
            // _reportData.Html and the original HTML file stay unpadded, and the PDF is built from
            // that original.
            var addition = "<br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/><br/>";
            var changedHtml = _reportData.Html.Insert(htmlClosingTagIndex, addition);
            File.WriteAllText(displayFileFullName, changedHtml);
        }

        public async Task<string> SaveXmlReportToFileAsync(string xmlReport) =>
            await SaveReportToFileAsync(xmlReport, _reportManager.GetFileNamePrefix() + BaseReportManager.ReportXmlFilenamePostfix);

        public async Task<string> SaveHtmlReportToFileAsync(string htmlReport) =>
            await SaveReportToFileAsync(htmlReport, _reportManager.GetFileNamePrefix() + BaseReportManager.ReportHtmlFilenamePostfix);

        /// <summary>
        /// Returns the path the file system service gives for fileName inside the report temporary
        /// directory; callers write to that path afterwards.
        /// </summary>
        private string CreateReportFile(string fileName)
        {
            return DependencyService.Get<IFileSystemService>().CreateOrTruncateFile(
                directory: BaseReportManager.ReportTemporaryDirectory,
                fileName);
        }

        /// <summary>
        /// The file is created first and then written, and the returned path is what callers store
        /// in _reportData.
        /// </summary>
        public async Task<string> SaveReportToFileAsync(string reportContent, string fileName)
        {
            var reportFilePath = CreateReportFile(fileName);
            await FileHelper.WriteToFile(reportFilePath, reportContent);
            return reportFilePath;
        }

        #region Email methods

        /// <summary>
        /// A new command object is built on each property read. It takes the subject, body and
        /// recipients (looked up by GetEmailOrderId) from the subclass and report manager, then
        /// attaches the converted PDF and sends through the messaging service.
        /// </summary>
        public ICommand EmailCommand => new CustomCommand(async () =>
        {
            IsBusy = true;

            var message = new EmailMessage
            {
                Subject = GetEmailSubject,
                Message = GetEmailMessage
            };
            message.Recipients.AddRange(_reportManager.GetEmailRecipients(GetEmailOrderId));

            await SendWithAttachment(async (htmlInfo, path) =>
            {
                message.Attachments.Add(path);
                await _phoneMessaging.SendEmail(Dialog, message);
            });

            IsBusy = false;
        });

        protected abstract int GetEmailOrderId { get; }

        /// <summary>
        /// Example: "A/B's" becomes "ABs"; null or empty input gives an empty string.
        /// </summary>
        protected string RemoveFilenameSpecialChars(string source)
        {
            if (!string.IsNullOrEmpty(source))
            {
                return source.Replace("/", string.Empty)
                    .Replace("'", string.Empty);
            }
            return string.Empty;
        }

        protected abstract string GetEmailSubject { get; }

        protected abstract string GetEmailMessage { get; }

        protected abstract string GetEmailAttachmentFileName { get; }

        /// <summary>
        /// Before any report data exists the button shows; afterwards it follows the report's
        /// EmailAvailable flag.
        /// </summary>
        public virtual bool IsEmailButtonVisible => _reportData?.EmailAvailable ?? true;

        #endregion Email methods

        protected HtmlToPdfInfo GetPdfInfo()
        {
            // Example: "Trip 12/3 Day's: A" becomes "Trip_12/3_Day's:_A", then "Trip_123_Days_A",
            // then "Trip_123_Days_A.pdf".
            var pdfFileName = GetEmailAttachmentFileName
                .Replace(" ", "_")
                .Replace("/", string.Empty)
                .Replace("'", string.Empty)
                .Replace(":", string.Empty) + ".pdf";
            // The converter reads the unpadded HTML file, uses the report temporary directory as
            // its base directory and writes into a PDF file created there.
            var htmlToPdfInfo = new HtmlToPdfInfo
            {
                HtmlFilePath = _reportData.HtmlFilePath,
                BaseDirectory = FileService.GetDirectory(BaseReportManager.ReportTemporaryDirectory),
                PdfFilePath = CreateReportFile(pdfFileName)
            };
            // Image attachments are mapped to FileData only when the report has some; otherwise
            // ImageAttachments keeps its default value.
            if (_reportData.Attachments != null && _reportData.Attachments.Any())
            {
                htmlToPdfInfo.ImageAttachments = _reportData.Attachments.Select(x => new FileData
                {
                    Name = x.Name,
                    Path = x.Path
                }).ToList();
            }

            return htmlToPdfInfo;
        }

        /// <summary>
        /// On success, sendFunction receives the conversion info and the converter's result path.
        /// On failure, a generic unknown-error dialog shows the converter's message, or empty
        /// details when it has none.
        /// </summary>
        private async Task SendWithAttachment(Func<HtmlToPdfInfo, string, Task> sendFunction)
        {
            var htmlToPdfInfo = GetPdfInfo();
            var result = await _documentConverterService.ConvertHtmlToPdfAsync(htmlToPdfInfo);
            if (result.IsSuccessFul)
            {
                await sendFunction(htmlToPdfInfo, result.Path);
            }
            else
            {
                var error = new ErrorMessage(message: SharedStrings.Error_UnknownError,
                    details: result.ErrorMessage ?? "");
                await Dialog.ShowErrorMessage<ErrorDialogViewModel>(error, PopupStyles.AutoModal());
            }
        }
    }
}
