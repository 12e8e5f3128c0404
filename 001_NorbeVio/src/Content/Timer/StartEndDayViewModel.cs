/*
 * Drives the screen that starts or ends a working day. OnInitializeAsync reads the TMS settings
 * for the requested DayAction to decide which steps are shown: odometer, GPS position, checklist
 * and a manual time. It then starts location retrieval, creates the checklist and sets up time
 * validation. Sub-screens hand their values back through the ReactivateAsync overloads, and every
 * change re-runs EvaluateIsValid, whose IsValid result enables DoActionCommand. Ending a day is
 * recorded straight from DoActionCommandHandler, while starting a day is recorded only after the
 * StartTimer screen returns its result.
 */
namespace NorbeVio.Content.Timer
{
    using Bll.Interfaces;
    using Bll.Managers;
    using Bll.SharedPreferences;
    using Core.Extensions;
    using Core.Helpers;
    using Core.Validation;
    using Core.ViewModels;
    using NorbeVio.Services;
    using Plugin.Geolocator.Abstractions;
    using Resource;
    using Resource.LocalizedStrings;
    using Shared;
    using Sync;
    using System.Collections.Generic;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Graphics = NorbeVio.Resource.Graphics;
    using TmsSettings = NorbeVio.Dal.Enums.TmsSettings;

    /// <summary>
    /// Implements IAcceptsResult once for each sub-screen (start timer, odometer, GPS), so each
    /// screen's result comes back through its own ReactivateAsync overload.
    /// </summary>
    public class StartEndDayViewModel : NavigationContentViewModel<StartEndDayViewModel.NavigationData>,
        IAcceptsResult<StartTimerViewModel.ScreenResult>, IAcceptsResult<OdometerValueViewModel.ScreenResult>,
        IAcceptsResult<GpsPositionViewModel.ScreenResult>
    {
        /// <summary>
        /// Created in OnInitializeAsync only when a checklist type is configured, otherwise null.
        /// It is passed unchanged into StartEndDayInfo and shared with the checklist screen, so
        /// edits made there are seen here.
        /// </summary>
        private ChecklistInMemory _checklistInMemory;
        private readonly ITimerManager _timerManager;
        private readonly ISettingsManager _settingsManager;
        private int _orderId;
        /// <summary>
        /// Read from settings for the current day action; 0 means no checklist, which hides the
        /// checklist row and counts it as complete.
        /// </summary>
        private int _checklistTypeId;
        /// <summary>
        /// Seeded from the stored LastOdometerValue and replaced by the odometer screen's result.
        /// It is written back to preferences after the day is started or ended.
        /// </summary>
        private double _odometerValue;
        private readonly ISharedPreferences _preferences;
        private Position _gpsPosition;

        public Position GpsPosition
        {
            get => _gpsPosition;
            private set
            {
                // SetField returns true only when the value actually changes, so the dependent
                // PositionIsCompleted notification and the validity check run only then.
                if (SetField(ref _gpsPosition, value))
                {
                    OnPropertyChanged(nameof(PositionIsCompleted));
                    EvaluateIsValid();
                }
            }
        }

        private bool _allowToUseLastPosition;
        private bool _odometerIsCompleted;
        private NextActionButtonModel _selectedNextAction;
        private readonly LocationRetriever _locationRetriever;
        /// <summary>
        /// Last known fix, handed to the GPS screen when the user chooses to reuse it.
        /// </summary>
        private Position _lastGpsPosition;

        public bool PositionIsVisible { get; set; }
        public bool PositionIsCompleted => GpsPosition != null;

        public bool AllowToUseLastPosition
        {
            get => _allowToUseLastPosition;
            private set => SetField(ref _allowToUseLastPosition, value);
        }

        /// <summary>
        /// Shown only when a checklist type is configured and the license-based setting allows
        /// checklists.
        /// </summary>
        public bool ChecklistIsVisible => _checklistTypeId != 0 && _settingsManager.GetSettings().ChecklistAvailableBasedOnHCLicense;

        /// <summary>
        /// With no checklist type this is true. With a type set but no checklist created, it is
        /// false.
        /// </summary>
        public bool ChecklistIsCompleted => _checklistTypeId != 0 ? _checklistInMemory?.Checklist.Ferdig ?? false : true;

        public bool OdometerIsVisible { get; set; }

        public bool OdometerIsCompleted
        {
            get => _odometerIsCompleted;
            set
            {
                if (SetField(ref _odometerIsCompleted, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public ICommand OpenChecklistCommand { get; }
        public ICommand OpenOdometerCommand { get; }
        public ICommand OpenGpsCommand { get; }

        public bool StartStopDateTimeIsVisible { get; private set; }
        public Validatable<System.DateTime> StartStopDateTime { get; }

        public List<NextActionButtonModel> NextActionsList { get; private set; }

        public NextActionButtonModel SelectedNextAction
        {
            get => _selectedNextAction;
            set
            {
                if (SetField(ref _selectedNextAction, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// Before Context is set, the comparison fails and the end-day text and icon are used.
        /// </summary>
        public string DoActionText => Context?.DayAction == NextAction.StartDay ? SharedStrings.Timers_StartDay : SharedStrings.Timers_EndDay;
        public string DoActionIcon => Context?.DayAction == NextAction.StartDay ? Graphics.Forms.Sun : Graphics.Forms.MoonHalf;
        public ICommand DoActionCommand { get; }

        private System.DateTime _dateTimeMin;
        public StartEndDayViewModel(MenuController menuController, ITimerManager timerManager, ISettingsManager settingsManager, ISharedPreferences preferences) :
            base(menuController)
        {
            _timerManager = timerManager;
            _settingsManager = settingsManager;
            _preferences = preferences;
            // The retriever reports fetched positions through FetchPositionCallback.
            _locationRetriever = new LocationRetriever(Dialog, FetchPositionCallback);

            NavigationBarVM.CanGoBack = true;

            OpenChecklistCommand = new CustomCommand(OpenChecklistCommandHandler);
            OpenOdometerCommand = new CustomCommand(OpenOdometerCommandHandler);
            // Enabled only while AllowToUseLastPosition is true, so it must be re-queried after
            // that flag changes during initialization.
            OpenGpsCommand = new CustomCommand(OpenGpsCommandHandler, () => AllowToUseLastPosition);
            DoActionCommand = new CustomCommand(DoActionCommandHandler, () => IsValid);

            StartStopDateTime = new Validatable<System.DateTime>();

            // Keeps the action button's enabled state in step with IsValid.
            IsValidChanged += (sender, args) => DoActionCommand.RaiseCanExecuteChanged();
        }

        private void FetchPositionCallback(Position position)
        {
            // The setter raises change notifications and re-validates, so it is marshalled to the
            // main thread. Once a live position is reported, the option to reuse the last position
            // is switched off.
            ThreadHelper.BeginInvokeOnMainThread(() => GpsPosition = position);
            AllowToUseLastPosition = false;
        }

        private async Task DoActionCommandHandler()
        {
            if (Context.DayAction == NextAction.StartDay)
            {
                StartTimerViewModel.NavigationData navigationData = StartTimerViewModel.NavigationData.CreateForStartDay(StartStopDateTime.Value, SelectedNextAction.Tag);
                await Navigation.NavigateToAsync<StartTimerViewModel, StartTimerViewModel.NavigationData>(navigationData);
            }
            else
            {
                // The day ends immediately. _gpsPosition is null here if no position was reported
                // or chosen.
                _timerManager.EndDay(new StartEndDayInfo(StartStopDateTime.Value, _odometerValue, _gpsPosition, _checklistInMemory));
                _preferences.LastOdometerValue = _odometerValue;
                if (Context.FullSyncAfterEndDay)
                {
                    // The literal "LogOut" is passed to the sync screen when logout was requested,
                    // an empty string otherwise.
                    string logout = Context.LogOut ? "LogOut" : "";
                    SyncViewModel.SyncParameters parameter = new SyncViewModel.SyncParameters(NorbeVio.Sync.Enums.SyncType.All, logout);
                    await Navigation.NavigateToRootAsync<SyncViewModel, SyncViewModel.SyncParameters>(parameter);
                }
                else
                {
                    // Returns to the caller with DayEnded set to true when no full sync is wanted.
                    await Navigation.NavigateBackAsync(new ScreenResult(true));
                }
            }
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            NavigationBarVM.Title = DoActionText;

            // Each branch reads the start-day or end-day variant of the same order, checklist type
            // and flag settings.
            if (Context.DayAction == NextAction.StartDay)
            {
                _orderId = _settingsManager.GetSettings().TMSDefaultOrderChecklistStartDay;
                _checklistTypeId = _settingsManager.GetSettings().TMSDefaultChecklistTypeStartDay;
                OdometerIsVisible = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.StartDayOdometer);
                PositionIsVisible = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.StartDayGps);
                AllowToUseLastPosition = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.StartDayGpsUseLastPosition);
            }
            else
            {
                _orderId = _settingsManager.GetSettings().TMSDefaultOrderChecklistEndDay;
                _checklistTypeId = _settingsManager.GetSettings().TMSDefaultChecklistTypeEndDay;
                OdometerIsVisible = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.EndDayOdometer);
                PositionIsVisible = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.EndDayGps);
                AllowToUseLastPosition = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.EndDayGpsUseLastPosition);
            }

            await ThreadHelper.BeginInvokeOnMainThread(async () =>
            {
                _lastGpsPosition = await _locationRetriever.GetLastGpsPosition();
                // Example: a last fix stamped 08:00 UTC plus 4 hours is 12:00, which is earlier
                // than 12:30 UTC, so reuse is disabled; a null fix disables it too. The timestamp
                // is compared against UTC time.
                if (_lastGpsPosition == null || _lastGpsPosition.Timestamp.AddHours(4) < System.DateTime.UtcNow)
                {
                    AllowToUseLastPosition = false;
                }
                // Retrieval is started here with an argument that is true when the position row is
                // hidden.
                await _locationRetriever.Start(!PositionIsVisible);

            });

            if (_checklistTypeId != 0)
            {
                // true is passed for a start-day checklist, false for end day.
                _checklistInMemory = _timerManager.CreateChecklist(Context.DayAction == NextAction.StartDay);
                OnPropertyChanged(nameof(ChecklistIsVisible));
            }

            // The last stored reading becomes the starting value handed to the odometer screen.
            _odometerValue = _preferences.LastOdometerValue;
            OnPropertyChanged(nameof(OdometerIsVisible));
            OnPropertyChanged(nameof(PositionIsVisible));
            OnPropertyChanged(nameof(ChecklistIsCompleted));

            // AllowToUseLastPosition may have changed above, so the GPS command's enabled state is
            // re-queried.
            OpenGpsCommand.RaiseCanExecuteChanged();

            //datetime
            StartStopDateTimeIsVisible = _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.AllowManualAdjustments);
            OnPropertyChanged(nameof(StartStopDateTimeIsVisible));
            // Lower bound for the chosen time, taken from the timer manager for this day action.
            _dateTimeMin = _timerManager.GetMinimumStartStopDateTime(Context.DayAction == NextAction.StartDay);
            // The rule and validity subscription are registered before the value is set to the
            // current local time.
            StartStopDateTime.AddRule(StartStopDateTimeValidator);
            StartStopDateTime.SubscribeValidityChange(EvaluateIsValid);
            StartStopDateTime.Value = System.DateTime.Now;

            if (Context.DayAction == NextAction.StartDay)
            {
                // Only start day offers a next action. A button is added only for each timer kind
                // the manager allows, and if none is allowed, SelectedNextAction stays null and
                // the screen cannot become valid.
                NextActionsList = new List<NextActionButtonModel>();
                if (_timerManager.CanStartTravel())
                {
                    NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_TravelTime, NextAction.Travel) { Icon = Graphics.Forms.CarSedan });
                }
                if (_timerManager.CanStartWork())
                {
                    NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_WorkTime, NextAction.Work) { Icon = Graphics.Forms.Stopwatch });
                }
                if (_timerManager.CanStartBreak())
                {
                    NextActionsList.Add(new NextActionButtonModel(SharedStrings.Timers_BreakTime, NextAction.Break) { Icon = Graphics.Forms.Cup });
                }
                OnPropertyChanged(nameof(NextActionsList));
            }

            OnPropertyChanged(nameof(DoActionText));
            OnPropertyChanged(nameof(DoActionIcon));

            EvaluateIsValid();
        }

        /// <summary>
        /// Both bounds are inclusive and "now" is read at each check. Example: with a minimum of
        /// 07:00 and now 09:15, 06:59 fails, 09:15 passes and 09:16 fails.
        /// </summary>
        private bool StartStopDateTimeValidator(System.DateTime dt)
        {
            return _dateTimeMin <= dt && dt <= System.DateTime.Now;
        }

        private async Task OpenOdometerCommandHandler()
        {
            var navigationData = new OdometerValueViewModel.NavigationData(_odometerValue);
            await Navigation.NavigateToAsync<OdometerValueViewModel, OdometerValueViewModel.NavigationData>(navigationData);
            // Marked complete once the navigation call returns; the actual value arrives
            // separately through the odometer ReactivateAsync.
            OdometerIsCompleted = true;
        }

        public Task ReactivateAsync(OdometerValueViewModel.ScreenResult result)
        {
            // Only stores the reading; completion is set by OpenOdometerCommandHandler.
            _odometerValue = result.Value;
            return Task.CompletedTask;
        }

        public async Task ReactivateAsync(StartTimerViewModel.ScreenResult result)
        {
            // The day start is recorded only once the start-timer screen returns. It uses the
            // values collected on this screen, then the timers screen becomes the navigation root.
            _timerManager.StartDay(new StartEndDayInfo(StartStopDateTime.Value, _odometerValue, _gpsPosition, _checklistInMemory));
            _preferences.LastOdometerValue = _odometerValue;
            await Navigation.NavigateToRootAsync<TimersViewModel, TimersViewModel.NavigationData>(new TimersViewModel.NavigationData(false));
        }

        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();

            // The shared checklist may have been finished on the checklist screen, so its
            // completion is re-announced and validity re-checked on return.
            OnPropertyChanged(nameof(ChecklistIsCompleted));

            EvaluateIsValid();
        }

        private async Task OpenChecklistCommandHandler()
        {
            // Without a created checklist, a message is shown instead of opening the checklist
            // screen.
            if (_checklistInMemory == null)
            {
                await Dialog.ShowMessage(SharedStrings.Timers_OrderIsMissing);
                return;
            }

            await Navigation.NavigateToAsync<Content.CommonItemContent.CommonItemContentChecklistViewModel, Content.CommonItemContent.CommonItemContentViewModel.NavigationData>(
                new Content.CommonItemContent.CommonItemContentChecklistViewModel.NavigationDataChecklist()
                {
                    OrderId = _orderId,
                    ChecklistId = _checklistTypeId,
                    ChecklistInMemory = _checklistInMemory,
                    SourceType = ChecklistList.ChecklistSourceType.Timer
                });
        }

        private async Task OpenGpsCommandHandler()
        {
            var navigationData = new GpsPositionViewModel.NavigationData(_lastGpsPosition);
            await Navigation.NavigateToAsync<GpsPositionViewModel, GpsPositionViewModel.NavigationData>(navigationData);
        }

        public Task ReactivateAsync(GpsPositionViewModel.ScreenResult result)
        {
            // A chosen last position is applied only if no position is set yet. The retriever is
            // stopped first so a later callback cannot overwrite it.
            if (_gpsPosition == null)
            {
                _locationRetriever.Stop();
                GpsPosition = result.Position;
            }
            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // Location retrieval is stopped whenever the view model is disposed.
            _locationRetriever.Stop();
        }

        private void EvaluateIsValid()
        {
            // Each step counts only when its row is visible, and a next action is required only
            // for start day. Example: with odometer visible but not completed, IsValid is false
            // whatever else is set.
            IsValid = (!OdometerIsVisible || OdometerIsCompleted)
                && (!ChecklistIsVisible || ChecklistIsCompleted)
                && (!PositionIsVisible || PositionIsCompleted)
                && (!StartStopDateTimeIsVisible || StartStopDateTime.IsValid)
                && (Context?.DayAction == NextAction.EndDay || SelectedNextAction != null);
        }

        /// <summary>
        /// Built only through the StartDay and EndDay factories, since the setters are private.
        /// </summary>
        public class NavigationData
        {
            public NextAction DayAction { get; private set; }
            public bool LogOut { get; private set; }
            public bool FullSyncAfterEndDay { get; private set; }

            public static NavigationData StartDay()
            {
                return new NavigationData() { DayAction = NextAction.StartDay };
            }

            /// <summary>
            /// By default, ending the day is followed by a full sync.
            /// </summary>
            public static NavigationData EndDay(bool logOut, bool fullSyncAfterEndDay = true)
            {
                return new NavigationData() { DayAction = NextAction.EndDay, LogOut = logOut, FullSyncAfterEndDay = fullSyncAfterEndDay };
            }
        }

        /// <summary>
        /// Returned to the previous screen when the day is ended without a full sync.
        /// </summary>
        public class ScreenResult
        {
            public bool DayEnded { get; }

            public ScreenResult(bool dayEnded)
            {
                DayEnded = dayEnded;
            }
        }
    }
}
