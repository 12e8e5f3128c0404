/*
 * Drives the modal hours-summary report for one order. The constructor builds a single parameter
 * object from the stored period and the logged-in employee. Initialization then installs a report
 * manager fed by a local data provider for the order. The filter command's callback writes period,
 * range and employees back into that same object, and reactivation rebuilds the report from it.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.HoursSummary;
using NorbeVio.Bll.Reporting;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Bll.SharedPreferences;

namespace NorbeVio.Content.HoursSummaryReport
{
    [Modal(true)]
    public class HoursSummaryReportViewModel : BaseReportViewModel<HoursSummaryReportParameters, HoursSummaryReportViewModel.NavigationData>
    {
        protected override int TypeIdForTemplates => 0;

        private readonly ITerminologyManager _terminologyManager;
        private readonly IOrderManager _orderManager;
        private readonly IFileRepository _fileRepository;
        private readonly IReportHoursSummaryRepository _reportHoursSummaryRepository;
        private readonly string DateRangeLabelFormat = "{0} - {1}";
        /// <summary>
        /// Created once in the constructor and afterwards changed in place: GetReportParameters and
        /// ApplyFiltering write into this instance rather than replacing it.
        /// </summary>
        private HoursSummaryReportParameters _reportParameters;
        /// <summary>
        /// Kept beside the parameters because the range alone cannot tell a named period such as
        /// this week from a custom selection.
        /// </summary>
        private HoursSummaryReportPeriod _period;

        private readonly IOrderRepository _orderRepository;
        private readonly IReportOrderSummaryRepository _reportOrderSummaryRepository;
        private readonly ICategoryManager _categoryManager;

        public HoursSummaryReportViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences,
            IDocumentConverterService documentConverterService,
            IExtendedMessagingService phoneMessaging,
            ISettingsManager settingsManager,
            IFileRepository fileRepository,
            IReportHoursSummaryRepository reportHoursSummaryRepository,
            IEmployeeManager employeeManager,
            ITerminologyManager terminologyManager,
            IOrderManager orderManager,
            IOrderRepository orderRepository,
            IReportOrderSummaryRepository reportOrderSummaryRepository,
            ICategoryManager categoryManager): 
            base(menuController, sharedPreferences, documentConverterService, phoneMessaging, settingsManager, employeeManager)
        {
            this._terminologyManager = terminologyManager;
            this._orderManager = orderManager;

            this._orderRepository = orderRepository;
            this._reportOrderSummaryRepository = reportOrderSummaryRepository;
            this._categoryManager = categoryManager;

            this._fileRepository = fileRepository;
            this._reportHoursSummaryRepository = reportHoursSummaryRepository;
            NavigationBarVM.Title = SharedStrings.Common_HoursAndCosts;
            NavigationBarVM.ShowTimerButton = false;

            // Runs from the constructor, so the preference lookup and the employee query happen
            // before initialization. The employee returned for the settings id is read without a
            // null check, so that employee must exist.
            InitializeReportParameters();
        }

        protected override Task OnInitializeAsync()
        {
            NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;
            // The data provider is bound to the context's order id, so the manager built below
            // reports on that order only.
            var orderReportDataProvider = new LocalOrderReportDataProvider(this._orderRepository, this._reportOrderSummaryRepository, this._categoryManager, Context.OrderId);
            var tmpReport = new HoursSummaryReportManager(this._orderManager, _settingsManager, _fileRepository, _reportHoursSummaryRepository, orderReportDataProvider);
            SetReportManager(tmpReport);
            return base.OnInitializeAsync();
        }

        protected override HoursSummaryReportParameters GetReportParameters()
        {
            _reportParameters.OrderId = Context.OrderId;
            return _reportParameters;
        }

        /// <summary>
        /// Builds an employee label. It is empty for no employees and the name for one. For more,
        /// it is the count in angle brackets before the localized employees text, so three
        /// employees give "&lt;3&gt; " followed by that text.
        /// </summary>
        private string GetEmployees()
        {
            if (_reportParameters.Employees.Count == 0)
            {
                return string.Empty;
            }
            if (_reportParameters.Employees.Count == 1)
            {
                return _reportParameters.Employees[0].Name;
            }
            return string.Format("<{0}> " + SharedStrings.HoursAndCost_Employees, _reportParameters.Employees.Count);
        }

        /// <summary>
        /// Formats both range ends with the general "g" date-time pattern. Named periods get their
        /// localized name on a line above the range, while Selection and any unlisted value get the
        /// range alone. Both "last weeks" cases use the same localized format, filled with 2 or 4.
        /// </summary>
        private string GetPeriod()
        {
            string dateRange = string.Format(DateRangeLabelFormat, _reportParameters.Range.From.ToString("g"), _reportParameters.Range.To.ToString("g"));
            switch (_period)
            {
                case HoursSummaryReportPeriod.Selection:
                    return dateRange;
                case HoursSummaryReportPeriod.Today:
                    return SharedStrings.Report_Today + System.Environment.NewLine + dateRange;
                case HoursSummaryReportPeriod.ThisWeek:
                    return SharedStrings.Report_ThisWeek + System.Environment.NewLine + dateRange;
                case HoursSummaryReportPeriod.PreviousWeek:
                    return SharedStrings.Report_PreviousWeek + System.Environment.NewLine + dateRange;
                case HoursSummaryReportPeriod.LastTwoWeeks:
                    return string.Format(SharedStrings.Report_LastWeeks, 2) + System.Environment.NewLine + dateRange;
                case HoursSummaryReportPeriod.LastFourWeeks:
                    return string.Format(SharedStrings.Report_LastWeeks, 4) + System.Environment.NewLine + dateRange;
                default:
                    return dateRange;
            }
        }

        /// <summary>
        /// A new command is created each time the property is read. The filter page receives the
        /// current period, range and employee list, and its submit callback returns the task from
        /// ApplyFiltering.
        /// </summary>
        public ICommand FilterCommand => new CustomCommand(async () =>
        {
            await Navigation.NavigateToAsync<HoursSummaryReportFilterViewModel, HoursSummaryReportFilterParams>(
                new HoursSummaryReportFilterParams()
                {
                    Period = _period,
                    Range = _reportParameters.Range,
                    Employees = _reportParameters.Employees,
                    SubmitCallback = (filter) =>
                    {
                        return ApplyFiltering(filter);
                    }
                });
        });

        private Task ApplyFiltering(HoursSummaryReportFilterParams filter)
        {
            this._period = filter.Period;
            // A custom Selection is never stored; the preference falls back to ThisWeek instead.
            // The next hours-summary view model therefore starts from this week, while this one
            // keeps the custom range.
            _sharedPreferences.ReportHoursSummaryPeriod = this._period != HoursSummaryReportPeriod.Selection ? this._period : HoursSummaryReportPeriod.ThisWeek; 
            // Only the parameter object changes here; the report itself is rebuilt in
            // OnReactivateAsync.
            _reportParameters.Range = filter.Range;
            _reportParameters.Employees = filter.Employees;
            return Task.CompletedTask;
        }

        protected override int GetEmailOrderId => Context.OrderId;
        /// <summary>
        /// The subject and the attachment name both use the culture's short date pattern with no
        /// time of day. The subject puts a colon after the report title, and the attachment name
        /// uses a space instead.
        /// </summary>
        protected override string GetEmailSubject => $"{SharedStrings.Report_HoursSummary}: {string.Format(DateRangeLabelFormat, GetDateString(_reportParameters.Range.From), GetDateString(_reportParameters.Range.To))}";
        protected override string GetEmailMessage => string.Empty;
        protected override string GetEmailAttachmentFileName => $"{SharedStrings.Report_HoursSummary} {string.Format(DateRangeLabelFormat, GetDateString(_reportParameters.Range.From), GetDateString(_reportParameters.Range.To))}";

        private string GetDateString(System.DateTime date)
        {
            return date.ToString(CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern);
        }

        /// <summary>
        /// Base reactivation finishes first, then the report is rebuilt with the parameters as the
        /// filter callback left them.
        /// </summary>
        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            await InitReportAsync();
        }

        /// <summary>
        /// The range comes from the stored period, so a named period yields fresh dates each time
        /// the view model is created. The employee list starts with one entry, the employee whose
        /// id matches the settings' IdAns value.
        /// </summary>
        private void InitializeReportParameters()
        {
            this._period = _sharedPreferences.ReportHoursSummaryPeriod;
            _reportParameters = new HoursSummaryReportParameters();
            _reportParameters.Range = HoursSummaryReportManager.GetDateRange(this._period);
            var loggedInEmployee = this._employeeManager.GetEmployeeById(this._settingsManager.GetSettings().IdAns);
            var list = new List<SelectedEmployee>();
            list.Add(new SelectedEmployee(loggedInEmployee.Id, loggedInEmployee.Name, loggedInEmployee.BackofficeId));
            _reportParameters.Employees = list;
            _reportParameters.Groupings1Label = this._terminologyManager.GetGroupings1Label();
            _reportParameters.Groupings2Label = this._terminologyManager.GetGroupings2Label();
            _reportParameters.Groupings3Label = this._terminologyManager.GetGroupings3Label();
        }

        public class NavigationData
        {
            public int OrderId { get; }
            public NavigationData(int orderId = 0)
            {
                OrderId = orderId;
            }
        }
    }
}
