/*
 * Backs a screen for the multiple-devices report. On initialization it builds a data provider from
 * the order repository and category manager, wraps it in a report manager with the other injected
 * services, and hands that manager to the base report view model. It then supplies fixed template
 * and email values, and offers yes/no commands that navigate back with a true or false result
 * flag.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.MultipleDevicesReport;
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

namespace NorbeVio.Content.MultipleDevicesReport
{
    public class MultipleDevicesReportViewModel : BaseReportViewModel<MultipleDevicesReportParameters, MultipleDevicesReportViewModel.NavigationData>
    {
        public MultipleDevicesReportViewModel(MenuController menuController,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IOrderRepository orderRepository,
            IOrderManager orderManager,
            IReportMultipleDevicesRepository reportMultipleDevicesRepository,
            IExtendedMessagingService messagingService,
            IDocumentConverterService documentConverterService,
            IEmployeeManager employeeManager,
            ICategoryManager categoryManager) : base(menuController, sharedPreferences, documentConverterService, messagingService, settingsManager, employeeManager)
        {
            _fileRepository = fileRepository;
            _orderRepository = orderRepository;
            _orderManager = orderManager;
            _reportMultipleDevicesRepository = reportMultipleDevicesRepository;
            _categoryManager = categoryManager;
        }

        protected override Task OnInitializeAsync()
        {
            // The provider and manager are created anew on each initialization, not in the
            // constructor.
            var orderReportDataProvider = new MultipleDevicesReportDataProvider(_orderRepository, _categoryManager);

            var reportManager = new MultipleDevicesReportManager(_orderManager,
                _settingsManager,
                _fileRepository,
                orderReportDataProvider, _reportMultipleDevicesRepository);

            // The manager is set before base initialization is awaited, so it is already in place
            // while base initialization runs.
            SetReportManager(reportManager);

            return base.OnInitializeAsync();
        }

        protected override int TypeIdForTemplates => 0;

        protected override MultipleDevicesReportParameters GetReportParameters()
        {
            // No properties are set, so every parameter keeps its type's default value.
            return new MultipleDevicesReportParameters
            {

            };
        }

        /// <summary>
        /// The email is tied to no order id and has an empty body.
        /// </summary>
        protected override int GetEmailOrderId => 0;
        protected override string GetEmailSubject => SharedStrings.Report_MultipleDevices + ": " + DateTime.Now.ToShortDateString();
        protected override string GetEmailMessage => string.Empty;
        /// <summary>
        /// The "s" format gives the local time to the second, so the file name changes with each
        /// send.
        /// </summary>
        protected override string GetEmailAttachmentFileName => SharedStrings.Report_MultipleDevices + " " + DateTime.Now.ToString("s");


        /// <summary>
        /// The getter builds a new CustomCommand on every access. No returns a false flag and Yes
        /// returns a true flag through ScreenResult.
        /// </summary>
        public ICommand NoCommand => new CustomCommand(async () =>
        {
            await Navigation.NavigateBackAsync(new ScreenResult(false));
        });

        public ICommand YesCommand => new CustomCommand(async () =>
        {
            await Navigation.NavigateBackAsync(new ScreenResult(true));
        });

        /// <summary>
        /// Does the same as the commands, but the caller chooses the flag.
        /// </summary>
        private async Task CloseReportAsync(bool discardChanges)
        {
            await Navigation.NavigateBackAsync(new ScreenResult(discardChanges));
        }

        /// <summary>
        /// Has no members. It only fills the navigation-data type argument of the base class.
        /// </summary>
        public class NavigationData
        {
            public NavigationData()
            {

            }
        }

        /// <summary>
        /// An immutable result that carries the chosen flag back to the previous screen.
        /// </summary>
        public class ScreenResult
        {
            public bool DiscardChanges { get; }

            public ScreenResult(bool discardChanges)
            {
                DiscardChanges = discardChanges;
            }
        }

        private readonly IFileRepository _fileRepository;
        private readonly IOrderRepository _orderRepository;
        private readonly IOrderManager _orderManager;
        private readonly IReportMultipleDevicesRepository _reportMultipleDevicesRepository;
        private readonly ICategoryManager _categoryManager;
    }
}
