/*
 * Drives the timers report screen on top of the shared report base class. The constructor loads
 * the stored period and computes the date range. OnInitializeAsync then creates a
 * TimersReportManager, hands it to the base class and resolves the date-range label and the
 * machine owner's employee name used in the email subject. FilterCommand opens the filter screen
 * with the current period and range. When that screen returns, ReactivateAsync applies the chosen
 * values, rebuilds the report and refreshes the label. Each report build also refreshes the timers
 * info bar from the report data.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers.Reports.TimersReport;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Services.DocumentConverter;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;

namespace NorbeVio.Content.TimersReport
{
  public class TimersReportViewModel : BaseReportViewModel<TimersReportParameters, NullContext>,
    IAcceptsResult<TimersReportFilterViewModel.ScreenResult>
  {
    private readonly IOrderManager _orderManager;
    private readonly IFileRepository _fileRepository;
    private readonly IReportTimersRepository _reportTimersRepository;
    /// <summary>
    /// Created once in the constructor and kept for the life of the view model; the filter result
    /// only replaces its Range.
    /// </summary>
    private TimersReportParameters _reportParameters;
    /// <summary>
    /// Last period chosen on the filter screen, which may be None.
    /// </summary>
    private TimersReportPeriod _period;
    /// <summary>
    /// Null until OnInitializeAsync runs, so UpdateDateRange must not be called before then.
    /// </summary>
    private TimersReportManager _timersReportManager;
    private String _dateRange { get; set; }

    private string _employeeName;

    public TimersReportViewModel(
      MenuController menuController,
      ISettingsManager settingsManager,
      ISharedPreferences sharedPreferences,
      IFileRepository fileRepository,
      IReportTimersRepository reportTimersRepository,
      IEmployeeManager employeeManager,
      IOrderManager orderManager,
      IExtendedMessagingService messagingService,
      IDocumentConverterService documentConverterService)
      : base(menuController, sharedPreferences, documentConverterService, messagingService, settingsManager,
        employeeManager)
    {
      _orderManager = orderManager;
      _fileRepository = fileRepository;
      _reportTimersRepository = reportTimersRepository;
      NavigationBarVM.Title = SharedStrings.Timers_TimeReport;
      NavigationBarVM.ShowTimerButton = false;
      TimersInfoBarViewModel = new TimersInfoBarViewModel();
      // Parameters must exist before the base class asks for them through GetReportParameters.
      InitializeReportParameters();
    }

    protected override Task OnInitializeAsync()
    {
      NavigationBarVM.CanGoBack = Navigation.CanNavigateBack;
      _timersReportManager = new TimersReportManager(_orderManager, _settingsManager, _fileRepository,
        _reportTimersRepository, null);
      // The manager is created here rather than in the constructor and must be registered before
      // the base initialization builds the report.
      SetReportManager(_timersReportManager);
      // Runs after the manager is created because the label comes from it.
      UpdateDateRange();

      var machineOwner = _settingsManager.GetMachineOwner();
      // The employee name is only used in the email subject.
      _employeeName = _employeeManager.GetEmployeeName(machineOwner);

      return base.OnInitializeAsync();
    }

    private void UpdateDateRange()
    {
      _dateRange = _timersReportManager.GetDateRangeLabel(_reportParameters.Range.From, _reportParameters.Range.To, true);
      // DateRange has no setter, so bindings are told explicitly that its backing value changed.
      OnPropertyChanged(nameof(DateRange));
    }

    protected override int TypeIdForTemplates => (int) ReportType.Timers;

    protected override TimersReportParameters GetReportParameters()
    {
      return _reportParameters;
    }

    protected override int GetEmailOrderId => 0;

    /// <summary>
    /// Produces, for example, "&lt;report title&gt;: &lt;date range label&gt;, &lt;employee
    /// name&gt;", using the label and name cached during initialization.
    /// </summary>
    protected override string GetEmailSubject => SharedStrings.CCS323_IDS_TMSREPORTS + ": " + _dateRange + ", " +
                                                 _employeeName;

    protected override string GetEmailMessage => String.Empty;

    protected override string GetEmailAttachmentFileName => SharedStrings.CCS323_IDS_TMSREPORTS;

    public String DateRange => _dateRange;

    /// <summary>
    /// Each read of this property builds a new command instance.
    /// </summary>
    public ICommand FilterCommand =>
      new CustomCommand(async () =>
      {
        await Navigation.NavigateToAsync<TimersReportFilterViewModel, TimersReportFilterParams>(
          new TimersReportFilterParams
          {
            Period = _period,
            Range = _reportParameters.Range
          });
      });

    private void InitializeReportParameters()
    {
      _period = _sharedPreferences.ReportTimersPeriod;
      _reportParameters = new TimersReportParameters();
      // Range is derived from the stored period, not restored directly from preferences.
      _reportParameters.Range = TimersReportManager.GetDateRange(_period);
    }

    public async Task ReactivateAsync(TimersReportFilterViewModel.ScreenResult result)
    {
      _period = result.Period;
      // A None period is stored as Weekly, while the in-memory _period keeps None for the next
      // filter screen.
      _sharedPreferences.ReportTimersPeriod = _period == TimersReportPeriod.None
        ? TimersReportPeriod.Weekly
        : _period;
      _reportParameters.Range = result.Range;
      // The report is rebuilt first and the label updated afterwards, both from the new range.
      await InitReportAsync();
      UpdateDateRange();
    }

    protected override async Task InitReportAsync()
    {
      await base.InitReportAsync();
      // The base class fills _reportData; it is cast to TimersReportData to reach the info bar
      // model.
      TimersInfoBarViewModel.Invalidate(((TimersReportData)_reportData).InfoModel);
    }

    public TimersInfoBarViewModel TimersInfoBarViewModel { get; }

    public class ScreenResult
    {
    }
  }
}
