/*
 * Collects what is needed to start a travel, work or break timer and hands it to the timer
 * manager: an order, a salary code, an optional income category, grouping values, equipment, info
 * text, a start time and an optional GPS position. OnInitializeAsync reads the mode from the
 * navigation context and starts location lookup. It then loads the order, which reruns the salary
 * code, equipment, grouping and income category setup, and only after that prepares the date
 * picker. Choosing another salary code rebuilds groupings, the info field and income categories in
 * turn. Every input change ends in EvaluateIsValid, whose IsValid result enables or disables
 * StartTimerCommand. A successful start remembers the choices per mode in shared preferences and
 * navigates back with an empty ScreenResult.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Core.Helpers;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services;
using NorbeVio.Services.EventNotification;
using Plugin.Geolocator.Abstractions;
using NorbeVio.Core.Extensions;
using NorbeVio.Shared;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.Timer
{
    public class StartTimerViewModel : NavigationContentViewModel<StartTimerViewModel.NavigationData>,
        IAcceptsResult<StartTimerInfoViewModel.ScreenResult>, IAcceptsResult<GpsPositionViewModel.ScreenResult>
    {
        /// <summary>
        /// The private constructor forces creation through the four factories. Every factory sets
        /// StartEndDayDateTime, which SetupDateTimePicker reads with .Value when no timer is
        /// active. Only CreateForStartDay takes that time from the caller; the others use
        /// DateTime.Now.
        /// </summary>
        public class NavigationData
        {
            public NextAction Action { get; set; }
            public int? OrderId { get; private set; }
            public bool IsFinishingOrder { get; private set; }
            public DateTime? StartEndDayDateTime { get; private set; }
            public int? TaskId { get; private set; }

            private NavigationData() { }

            /// <summary>
            /// With isFinishingOrder true, InitializeOrder preselects nothing, and SetOrder treats
            /// the order with this id as invalid, so the user must pick a different order.
            /// </summary>
            public static NavigationData CreateForOrder(int orderId, NextAction action, bool isFinishingOrder)
            {
                return new NavigationData {OrderId = orderId, Action = action, IsFinishingOrder = isFinishingOrder, StartEndDayDateTime = DateTime.Now};
            }

            public static NavigationData CreateForStartDay(DateTime startEndDayDateTime, NextAction action)
            {
                return new NavigationData {StartEndDayDateTime = startEndDayDateTime, Action = action};
            }

            public static NavigationData CreateForNextAction(NextAction action)
            {
                return new NavigationData {Action = action, StartEndDayDateTime = DateTime.Now};
            }

            /// <summary>
            /// Both ids may be null. A null order id falls through to the other preselection rules
            /// in InitializeOrder, and a null task id is sent as 0 when the timer starts.
            /// </summary>
            public static NavigationData CreateForOrderList(int? orderId, int? taskId, NextAction action)
            {
                return new NavigationData {Action = action, StartEndDayDateTime = DateTime.Now, OrderId = orderId, TaskId = taskId};
            }
        }

        private readonly IOrderManager _orderManager;
        private readonly ITimerManager _timerManager;
        private readonly ISalaryCodeManager _salarysCodeManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ISettingsManager _settingsManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly IInstallationManager _installationManager;
        private readonly IEventNotificationService _eventNotificationService;
        private readonly IIncomeCategoryManager _incomeCategoryManager;
        private OrderModel _selectedOrder;
        private Position _gpsPosition;
        private bool _allowToUseLastPosition;
        private string _selectedOrderName;
        private bool _isIncomeVisible;
        private IncomeCategoryViewModel _incomeCategory;
        private SalaryCodeViewModel _selectedSalaryCode;
        /// <summary>
        /// Placeholder entry shown first in the income category list. IsIncomeCategoryInvalid
        /// compares against this exact instance, so choosing it while the picker is visible blocks
        /// the start.
        /// </summary>
        private readonly IncomeCategoryViewModel _nullIncomeCategory = new IncomeCategoryViewModel(new Dal.Models.IncomeCategory { Name = LocalizedStrings.SharedStrings.Common_Date_Null, ID_IncomeCategory = 0, IdBaksystem = null });
        /// <summary>
        /// Lower bound for ActualDateTimeValidator. It keeps default(DateTime), the minimum value,
        /// unless SetupDateTimePicker enables the editor, so a locked picker is checked only
        /// against the current time.
        /// </summary>
        private DateTime _dateTimeMin;
        private bool _infoIsVisible;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private bool _groupingIsValid;
        private EquipmentPickerViewModel _equipmentPicker;
        private bool _orderIsValid;
        /// <summary>
        /// Chosen from Mode in OnInitializeAsync. It keys the per-type last-used income category
        /// lookup and is passed into TimerStartingInfo.
        /// </summary>
        private TimerType _startingTimerType;
        public NextAction Mode { get; private set; }

        public Position GpsPosition
        {
            get => _gpsPosition;
            private set
            {
                // PositionIsCompleted is derived from this field, so it is raised by hand whenever
                // the position actually changes.
                if (SetField(ref _gpsPosition, value))
                {
                    OnPropertyChanged(nameof(PositionIsCompleted));
                    EvaluateIsValid();
                }
            }
        }
        private readonly LocationRetriever _locationRetriever;
        public bool PositionIsVisible { get; set; }

        public bool PositionIsCompleted => GpsPosition != null;
        private Position _lastGpsPosition;

        public bool AllowToUseLastPosition
        {
            get => _allowToUseLastPosition;
            private set
            {
                // OpenGpsCommand's can-execute predicate reads this flag, so the button has to be
                // told to re-query it.
                if (SetField(ref _allowToUseLastPosition, value))
                {
                    OpenGpsCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string SelectedOrderName
        {
            get => _selectedOrderName;
            set => SetField(ref _selectedOrderName, value);
        }

        public bool OrderIsValid
        {
            get => _orderIsValid;
            private set => SetField(ref _orderIsValid, value);
        }

        public List<SalaryCodeViewModel> SalaryCodes { get; private set; }
        public ObservableCollection<IncomeCategoryViewModel> IncomeCategories { get; private set; }

        public bool IsIncomeVisible
        {
            get => _isIncomeVisible;
            private set
            {
                if (SetField(ref _isIncomeVisible, value))
                {
                    OnPropertyChanged(nameof(IsIncomeCategoryInvalid));
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// False whenever the picker is hidden. When visible, it is true only while the placeholder
        /// itself is selected; a null selection does not count as invalid here.
        /// </summary>
        public bool IsIncomeCategoryInvalid => IsIncomeVisible && SelectedIncomeCategory == _nullIncomeCategory;

        public IncomeCategoryViewModel SelectedIncomeCategory
        {
            get => _incomeCategory;
            set
            {
                if (SetField(ref _incomeCategory, value))
                {
                    OnPropertyChanged(nameof(IsIncomeCategoryInvalid));
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// The category list is built once and then reused. The placeholder is inserted only when
        /// the manager returns at least one category, so an empty list stays empty and keeps the
        /// picker hidden.
        /// </summary>
        private void SetupIncomeCategories()
        {
            if (IncomeCategories == null)
            {
                var dic = new ObservableCollection<IncomeCategoryViewModel>(_incomeCategoryManager.GetIncomeCategories()
                    .Select(x => new IncomeCategoryViewModel(x)).ToList());
                if (dic.Count > 0)
                {
                    dic.Insert(0, _nullIncomeCategory);
                }

                IncomeCategories = dic;
                OnPropertyChanged(nameof(IncomeCategories));
            }

            // Re-resolves an existing selection by id to the matching entry in the current list.
            // If no entry matches, the selection becomes null and the preselection rules below
            // run.
            if (SelectedIncomeCategory?.Id > 0)
            {
                SelectedIncomeCategory = IncomeCategories.FirstOrDefault(s => s.Id == SelectedIncomeCategory?.Id);
            }

            if (SelectedIncomeCategory == null)
            {
                PreselectIncomeCategory();
            }

            // The picker shows only when categories exist and SalaryCodeHelper says the selected
            // salary code's unit and hours type need one. It therefore has to run after
            // SelectedSalaryCode is set.
            IsIncomeVisible = IncomeCategories != null && IncomeCategories.Any() && SalaryCodeHelper.IsIncomeCategoryRequired(SelectedSalaryCode?.Model.Unit, SelectedSalaryCode?.Model.HoursType);
        }

        /// <summary>
        /// The first non-zero id wins: the last used id for this timer type, then the settings
        /// default, then the local last used id, and finally the placeholder. For example, last
        /// used 0 and default 7 selects category 7. If nothing in the list has id 7, the selection
        /// becomes null.
        /// </summary>
        private void PreselectIncomeCategory()
        {
            int GetPreselectedIncomeId()
            {
                var lastUsedIncomeCategory =
                    _sharedPreferences.GetLastUsedIncomeCategoryId(_startingTimerType); //lastUsed per timerType
                if (lastUsedIncomeCategory != 0)
                {
                    return lastUsedIncomeCategory;
                }

                var defaultIncomeCategory = _settingsManager.GetSettings().DefaultIncomeCategory; // defSettings
                if (defaultIncomeCategory != 0)
                {
                    return defaultIncomeCategory;
                }

                var lastUsedIncome = _settingsManager.GetSettingsLocal().LastUsedIncomeCategory; // lastUsed
                if (lastUsedIncome != 0)
                {
                    return lastUsedIncome;
                }

                return _nullIncomeCategory.Id;
            }

            var incomeCategoryId = GetPreselectedIncomeId();
            SelectedIncomeCategory = IncomeCategories.FirstOrDefault(s => s.Id == incomeCategoryId);
        }

        public SalaryCodeViewModel SelectedSalaryCode
        {
            get => _selectedSalaryCode;
            set
            {
                // The order of these calls matters. Groupings and the info field depend on the new
                // salary code, and income category visibility reads its unit and hours type, so
                // all of them finish before validity is re-evaluated.
                if (SetField(ref _selectedSalaryCode, value))
                {
                    SetupGroupings();
                    SetupInfoButton();
                    SetupIncomeCategories();
                    EvaluateIsValid();
                }
            }
        }

        public bool DateTimeEditorIsEnabled { get; private set; }
        public DateTime InitialDateTime { get; private set; }
        public string EarliestDateTimeText { get; private set; }
        public Validatable<DateTime> ActualDateTime { get; }
        public bool ShowInfoOnMainForm
        {
            get => _infoIsVisible;
            private set => SetField(ref _infoIsVisible, value);
        }

        public Validatable<string> Info { get; private set; }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        public bool GroupingIsValid
        {
            get => _groupingIsValid;
            set
            {
                if (SetField(ref _groupingIsValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public EquipmentPickerViewModel EquipmentPicker
        {
            get => _equipmentPicker;
            private set => SetField(ref _equipmentPicker, value);
        }

        public string ActionIcon { get; private set; }
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public ICommand SelectOrderCommand { get; }
        public ICommand OpenGpsCommand { get; }
        public ICommand OpenInfoCommand { get; }
        public ICommand StartTimerCommand { get; }


        /// <summary>
        /// This only wires up dependencies, commands and validation; loading data waits for
        /// OnInitializeAsync, when the navigation context is available.
        /// </summary>
        public StartTimerViewModel(MenuController menuController, IOrderManager orderManager, ITimerManager timerManager,
            ISharedPreferences sharedPreferences, ISalaryCodeManager salarysCodeManager, ISettingsManager settingsManager, 
            ITerminologyManager terminologyManager, IInstallationManager installationManager, IEventNotificationService eventNotificationService,
            IIncomeCategoryManager incomeCategoryManager)
            : base(menuController)
        {
            NavigationBarVM.CanGoBack = true;
            _orderManager = orderManager;
            _timerManager = timerManager;
            _sharedPreferences = sharedPreferences;
            _salarysCodeManager = salarysCodeManager;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _installationManager = installationManager;
            _eventNotificationService = eventNotificationService;
            _incomeCategoryManager = incomeCategoryManager;

            // The retriever reports fixes through FetchPositionCallback, which may run off the UI
            // thread.
            _locationRetriever = new LocationRetriever(Dialog, FetchPositionCallback);

            SelectedOrderName = LocalizedStrings.SharedStrings.Common_OptionNone;

            // This is assigned through the type, so it applies to every SalaryCodeViewModel, not
            // just the ones on this screen.
            SalaryCodeViewModel.ShowCostElementNo = _settingsManager.GetSettingsLocal().VisLonnNr;
        
            OpenGpsCommand = new CustomCommand(OpenGpsCommandHandler, () => AllowToUseLastPosition);
            SelectOrderCommand = new CustomCommand(async () => await SelectOrderCommandHandler());
            // The start command is enabled only while IsValid holds. The IsValidChanged handler
            // below keeps the button in step with it.
            StartTimerCommand = new CustomCommand(async () => await StartTimerCommandHandler(), () => IsValid);
            OpenInfoCommand = new CustomCommand(OpenInfoCommandHandler);
            
            // Changes to the chosen time re-run this rule, and any change in its validity feeds
            // into EvaluateIsValid.
            ActualDateTime = new Validatable<DateTime>().AddRule(ActualDateTimeValidator);
            ActualDateTime.SubscribeValidityChange(EvaluateIsValid);
            IsValidChanged += (sender, args) => StartTimerCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Both bounds are inclusive, and the current time is read at each check. With a minimum of
        /// 08:00 and a check at 10:00, 09:30 passes and 10:05 fails.
        /// </summary>
        private bool ActualDateTimeValidator(DateTime dt)
        {
            return _dateTimeMin <= dt && dt <= DateTime.Now;
        }

        /// <summary>
        /// If the mode is not one of the three handled cases, the title stays empty and the timer
        /// type keeps its default.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            Mode = Context.Action;
            
            string title = string.Empty;
            switch (Mode)
            {
                case NextAction.Travel:
                    title = LocalizedStrings.SharedStrings.StartTimer_TitleTravel;
                    ActionIcon = Graphics.Forms.CarSedanWhite;
                    _startingTimerType = TimerType.TravelTimer;
                    break;
                case NextAction.Work:
                    ActionIcon = Graphics.Forms.StopwatchWhite;
                    title = LocalizedStrings.SharedStrings.StartTimer_TitleWork;
                    _startingTimerType = TimerType.WorkTimer;
                    break;
                case NextAction.Break:
                    ActionIcon = Graphics.Forms.CupWhite;
                    title = LocalizedStrings.SharedStrings.StartTimer_TitleBreak;
                    _startingTimerType = TimerType.BreakTimer;
                    break;
            }

            OnPropertyChanged(nameof(ActionIcon));
            NavigationBarVM.Title = title;
            // && binds tighter than ||, so each mode is paired only with its own settings flag. A
            // required position makes the position field visible.
            if (Mode == NextAction.Travel &&
                _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.RestTimerStopReq) ||
                Mode == NextAction.Work && _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.StartStopReq) ||
                Mode == NextAction.Break && _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.BreakStopReq))
            {
                PositionIsVisible = true;
            }

            // Each mode's own flag decides whether the user may fall back to the last known
            // position through OpenGpsCommand.
            if (Mode == NextAction.Travel && _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.RestTimerStopBtn) ||
                Mode == NextAction.Work && _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.StartStopBtn) ||
                Mode == NextAction.Break && _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.BreakStopBtn))
            {
                AllowToUseLastPosition = true;
            }

           
            // Runs on the main thread. A last fix that is missing, or more than four hours older
            // than the current UTC time, disables the last-position option. The retriever is then
            // started with the inverse of PositionIsVisible.
            await ThreadHelper.BeginInvokeOnMainThread(async () =>
            {
                _lastGpsPosition = await _locationRetriever.GetLastGpsPosition();
                if (_lastGpsPosition == null || _lastGpsPosition.Timestamp.AddHours(4) < DateTime.UtcNow)
                    AllowToUseLastPosition = false;

                await _locationRetriever.Start(!PositionIsVisible);
            });

            // InitializeOrder must come first, because the salary code and equipment setup return
            // early without a selected order. The date picker setup reads the active timer and the
            // context afterwards.
            await InitializeOrder();
            SetupInfoButton();
            SetupGroupings();
            SetupSalaryCodes();
            SetupDateTimePicker();
            SetupEquipmentPicker();
            await CheckOrderPickerNeedsToBeOpenedImmediately();
        }

        /// <summary>
        /// The position is assigned on the main thread because its setter raises UI notifications.
        /// Once a live fix arrives, the last-position option is switched off.
        /// </summary>
        private void FetchPositionCallback(Position position)
        {
            ThreadHelper.BeginInvokeOnMainThread(() => GpsPosition = position);
            AllowToUseLastPosition = false;
        }

        /// <summary>
        /// Rebuilds grouping settings from the current order and salary code. The level values
        /// already entered are copied into the new model, so switching order or salary code keeps
        /// them.
        /// </summary>
        private void SetupGroupings()
        {
            var searchModelValue = GroupingsBindableModel;
            var groupingsSettings = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
            var groupingsSettingsModel = groupingsSettings.BuildGroupingsSetting(
                _selectedOrder,
                true,
                SelectedSalaryCode?.Model);
            var model = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = groupingsSettingsModel,
                Level1Value = searchModelValue?.Level1Value, // preserve search settings
                Level2Value = searchModelValue?.Level2Value,
                Level3Value = searchModelValue?.Level3Value
            };
            // With no order selected, the grouping control is disabled outright.
            model.GroupingsSettings.ForceDisableGroupings = _selectedOrder == null; // disable groupings controll -> used when searching without order
            GroupingsBindableModel = model;
        }

        /// <summary>
        /// Replaces Info with a fresh Validatable each time while keeping its text. The field
        /// becomes required only when the selected salary code has the TMSInfoShow flag. Raising
        /// Info lets bindings pick up the new instance.
        /// </summary>
        private void SetupInfoButton()
        {
            var preservedInfo = Info?.Value;
            if (SelectedSalaryCode == null)
            {
                ShowInfoOnMainForm = false;
            }
            else
            {
                SalaryCode selectedSalaryCode = _salarysCodeManager.GetSalaryCodeById(SelectedSalaryCode.Id);
                ShowInfoOnMainForm = selectedSalaryCode.Settings.HasFlag(SalaryCodeSettings.TMSInfoShow);
            }
            Info = new Validatable<string>();
            Info.SubscribeValidityChange(EvaluateIsValid);
            Info.Value = preservedInfo;
            if (ShowInfoOnMainForm)
            {
                Info.AddRule(new IsNotNullOrEmptyRule<string>());
            }
            OnPropertyChanged(nameof(Info));
        }

        private void SetupSalaryCodes()
        {
            // Without an order, no salary codes are loaded and the selection is left unchanged.
            if (_selectedOrder == null)
                return;
            var filteringType = Mode == NextAction.Break ? SalaryCodeFilteringType.StopTimer_Pause : (Mode == NextAction.Travel ? SalaryCodeFilteringType.StopTimer_Travel : SalaryCodeFilteringType.StopTimer_Work);
            var salaryCodes = _salarysCodeManager.GetSalaryCodes(_selectedOrder.Order, filteringType, new List<int> { _settingsManager.GetSettings().IdAns }, 0, _settingsManager.GetSettings().IdAns); // always filtered by AnsatMobil
            SalaryCodes = new List<SalaryCodeViewModel>(salaryCodes.Select(model => new SalaryCodeViewModel(model)));
            OnPropertyChanged(nameof(SalaryCodes));

            // Preselection order: keep the current selection's id if there is one. Otherwise try
            // the mode's default from settings and stop if it is in the list. If not, use the
            // mode's last used id from shared preferences. For example, no selection, a default
            // break code 12 not in the list, and a last used break code 5 selects 5.
            var preselectedId = SelectedSalaryCode?.Id ?? 0;
            if (preselectedId == 0)
            {
                var tmpId = Mode == NextAction.Break ? _settingsManager.GetSettings().TMSDefaultSalCodeBreak : (Mode == NextAction.Travel ? _settingsManager.GetSettings().TMSDefaultSalCodeTravel : _settingsManager.GetSettings().TMSDefaultSalCodeWork);
                SelectedSalaryCode = SalaryCodes.FirstOrDefault(s => s.Id == tmpId);
                if (SelectedSalaryCode != null)
                    return;
            }

            if (preselectedId == 0)
            {
                preselectedId = Mode == NextAction.Break ? _sharedPreferences.LastUsedSalaryCodeForBreakTimer : (Mode == NextAction.Travel ? _sharedPreferences.LastUsedSalaryCodeForTravelTimer : _sharedPreferences.LastUsedSalaryCodeForWorkTimer);
            }

            // Assigning here runs the SelectedSalaryCode setter chain. An id missing from the new
            // list leaves no salary code selected, which keeps the start disabled.
            SelectedSalaryCode = SalaryCodes.FirstOrDefault(s => s.Id == preselectedId);
        }

        private void SetupDateTimePicker()
        {
            DateTimeEditorIsEnabled = true;

            var activeTimer = _timerManager.GetActiveTimerInfo();
            // With no running timer, the start is fixed to the context's start-of-day time and
            // cannot be edited. Otherwise it starts at the current time.
            if (activeTimer == null) // there are no other timers -> this is the New Day
            {
                ActualDateTime.Value = Context.StartEndDayDateTime.Value; // value set by previous noted time
                DateTimeEditorIsEnabled = false;
            }
            else
            {
                ActualDateTime.Value = DateTime.Now; // init value
            }

            // Settings can lock the editor even when a timer is running: it is disabled when
            // timestamps are not allowed or the lock flag is set.
            if (!_settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.TimestampAllow) || _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.TimestampLock))
            {
                DateTimeEditorIsEnabled = false;
            }

            if (DateTimeEditorIsEnabled)
            {
                // Editor is allowed to change time
                _dateTimeMin = _settingsManager.GetSettingsLocal().TMSLastTimerStartTime;
                // The "g" format is the culture's short date and short time pattern. The hint is
                // shown only when a last timer start time has been stored.
                EarliestDateTimeText = _dateTimeMin.IsValueSet() ? (LocalizedStrings.SharedStrings.Timers_Earliest + ": " + _dateTimeMin.ToString("g")) : null;
            }
            OnPropertyChanged(nameof(DateTimeEditorIsEnabled));
            OnPropertyChanged(nameof(EarliestDateTimeText));
            // Remembered so StartTimerCommandHandler can tell whether the user edited the time.
            InitialDateTime = ActualDateTime.Value;
        }

        private void SetupEquipmentPicker()
        {
            // A new picker is built for each order. Its selected equipment's validity feeds
            // EvaluateIsValid, which also requires the picker to exist.
            if (_selectedOrder == null)
                return;
            EquipmentPicker = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, _selectedOrder.Id, _selectedOrder.InstallationID);
            EquipmentPicker.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);
        }

        private async Task StartTimerCommandHandler()
        {
            var removeConfirmed = false;
            // When the timer manager says existing timers must be discarded for this start time,
            // the user must confirm. Cancelling leaves everything unchanged, and the confirmation
            // is passed on to StartTimerAsync.
            if (_timerManager.DiscardTimerRequired(ActualDateTime.Value))
            {
                var confirmed = await Dialog.ShowMessage(LocalizedStrings.SharedStrings.Timers_DiscardMessage,
                    LocalizedStrings.SharedStrings.TimersTitle, LocalizedStrings.SharedStrings.Yes, LocalizedStrings.SharedStrings.Common_Cancel);
                if (!confirmed)
                {
                    return;
                }

                removeConfirmed = true;
            }

            StartTimerAsyncResult result = null;

            // A hidden picker always sends 0, even if a category is still selected.
            int incomeCategoryId = IsIncomeVisible ? SelectedIncomeCategory?.Id ?? 0 : 0;
            TimerStartingInfo startingTimer = new TimerStartingInfo(ActualDateTime.Value, _startingTimerType, _selectedOrder.Id, SelectedSalaryCode.Id, incomeCategoryId)
            {
                Grouping1 = GroupingsBindableModel.Level1Value,
                Grouping2 = GroupingsBindableModel.Level2Value,
                Grouping3 = GroupingsBindableModel.Level3Value,
                RealStartDateTime = ActualDateTime.Value == InitialDateTime ? InitialDateTime : DateTime.Now,
                Info = Info.Value,
                Position = _gpsPosition,
                EquipmentId = EquipmentPicker.SelectedEquipment.Value?.Id ?? EquipmentPicker.Equipments.FirstOrDefault()?.Id ?? 0,
                TaskId = Context.TaskId ?? 0,
            };

            result = await _timerManager.StartTimerAsync(startingTimer, removeConfirmed);
           
            if (result.RescheduleEventNotifications)
                _eventNotificationService.ScheduleNotifications();

           // Salary code and income category are remembered per mode for the next preselection. A
           // 0 income category is not stored, so an earlier non-zero choice survives.
           switch (Context.Action)
            {
                case NextAction.Break:
                    _sharedPreferences.LastUsedSalaryCodeForBreakTimer = SelectedSalaryCode.Id;
                    if (incomeCategoryId != 0)
                    {
                        _sharedPreferences.LastUsedIncomeCategoryForBreakTimer = incomeCategoryId;
                    }

                    break;
                case NextAction.Travel:
                    _sharedPreferences.LastUsedSalaryCodeForTravelTimer = SelectedSalaryCode.Id;
                    if (incomeCategoryId != 0)
                    {
                        _sharedPreferences.LastUsedIncomeCategoryForTravelTimer = incomeCategoryId;
                    }

                    break;
                case NextAction.Work:
                    _sharedPreferences.LastUsedSalaryCodeForWorkTimer = SelectedSalaryCode.Id;
                    if (incomeCategoryId != 0)
                    {
                        _sharedPreferences.LastUsedIncomeCategoryForWorkTimer = incomeCategoryId;
                    }

                    break;
            }

            // Whenever we work or travel, it's an interesting order that we want to list by default.
            if (Context.Action != NextAction.Break)
            {
                _sharedPreferences.OrderListLastUsedOrderId = _selectedOrder.Id;
                GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, _selectedOrder.Id);
            }
               
            // Returns to the previous screen with an empty result to signal that a timer was
            // started.
            await Navigation.NavigateBackAsync(new ScreenResult());
        }

        /// <summary>
        /// Opens the order picker right away only when the setting asks for it and the context
        /// carries no order id. Break mode skips this when a default break order is configured,
        /// since InitializeOrder already uses it.
        /// </summary>
        private async Task CheckOrderPickerNeedsToBeOpenedImmediately()
        {
            if (_settingsManager.GetSettings().StoppeklokkeVelgOrdre) //select order in nested orderlist
            {
                if (Context.OrderId == null)
                {
                    if (Mode != NextAction.Break ||
                        _settingsManager.GetSettings().TMSDefaultOrderPause == 0) //TMSDefOrderPause
                    {
                        await SelectOrderCommandHandler();
                    }
                }
            }
        }

        private Task InitializeOrder()
        {
            // The first applicable rule wins. A finishing flow gets 0. Then come a non-zero
            // context order id, the configured default break order in break mode, the running
            // timer's order, and finally the last order used from the order list.
            int GetPreselectedOrderId()
            {
                if (Context.IsFinishingOrder)
                {
                    return 0;
                }

                if (Context.OrderId != null && Context.OrderId.Value != 0)
                {
                    return Context.OrderId.Value;
                }

                if (Mode == NextAction.Break &&
                    _settingsManager.GetSettings().TMSDefaultOrderPause != 0) //TMSDefOrderPause
                {
                    return _settingsManager.GetSettings().TMSDefaultOrderPause; //preselectedOrderId
                }

                var activeTimer = _timerManager.GetActiveTimerInfo();
                if (activeTimer != null)
                {
                    return activeTimer.OrderId;
                }

                // Continue with a new order, preselect same as previously
                return _sharedPreferences.OrderListLastUsedOrderId;
            }

            var preselectedOrderId =
                GetPreselectedOrderId();
            // The lookup runs synchronously, so the method returns an already completed task.
            var preselectedOrder = _orderManager.GetOrderModel(preselectedOrderId); // load from DB
            SetOrder(preselectedOrder);
            return Task.CompletedTask;
        }

        private async Task OpenGpsCommandHandler()
        {
            // Hands the last known position to the GPS screen, whose result comes back through
            // ReactivateAsync.
            var navData = new GpsPositionViewModel.NavigationData(_lastGpsPosition);
            await Navigation.NavigateToAsync<GpsPositionViewModel, GpsPositionViewModel.NavigationData>(navData);
        }

        public Task ReactivateAsync(GpsPositionViewModel.ScreenResult result)
        {
            // A returned position is applied only if no live fix has arrived yet. Location
            // tracking stops first, so a later callback cannot overwrite the chosen position.
            if (GpsPosition == null)
            {
                _locationRetriever.Stop(); // we should not record our position anymore
                GpsPosition = result.Position;
            }

            return Task.CompletedTask;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // just in case we are still locating, stop it
            _locationRetriever.Stop();
        }

        private async Task OpenInfoCommandHandler()
        {
            await Navigation.NavigateToAsync<StartTimerInfoViewModel, StartTimerInfoViewModel.NavigationData>(new StartTimerInfoViewModel.NavigationData(Info.Value));
        }

        public Task ReactivateAsync(StartTimerInfoViewModel.ScreenResult result)
        {
            // Assigning the returned text re-runs Info's rules and so the overall validity.
            Info.Value = result.Value;
            return Task.CompletedTask;
        }
       
        private async Task SelectOrderCommandHandler()
        {
            // Opens the order list as a full-screen modal picker that reports the chosen id
            // through SetOrderFromPicker.
            var navData = OrderListViewModel.NavigationData.PickerMode(SetOrderFromPicker);
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navData, PopupStyles.FullModal());
        }

        private Task SetOrderFromPicker(int orderId)
        {
            var orderModel = _orderManager.GetOrderModel(orderId);
            SetOrder(orderModel);
            return Task.FromResult(false);
        }

        /// <summary>
        /// An order is valid only if it exists, is not free, is not finished and is not locked.
        /// While finishing an order, it must also differ from the context order: finishing order 42
        /// and picking 42 is rejected. Salary codes are set up first because their setter chain
        /// also rebuilds groupings, info and income categories.
        /// </summary>
        private void SetOrder(OrderModel orderModel)
        {
            _selectedOrder = orderModel;
            SelectedOrderName = orderModel != null ? TextFormatters.OrderCustomerFormatting(orderModel.OrderNumber, orderModel.Id, orderModel.CustomerName) : LocalizedStrings.SharedStrings.Common_OptionNone;
            OrderIsValid = orderModel != null && !orderModel.IsFree && !orderModel.IsFinished && !_orderManager.IsOrderLocked(orderModel.Id) 
                           && (!Context.IsFinishingOrder || (orderModel.Id != Context.OrderId));
            SetupSalaryCodes();
            SetupEquipmentPicker();
            SetupGroupings();
            SetupIncomeCategories();
            EvaluateIsValid();
        }

        /// <summary>
        /// &amp;&amp; stops at the first false term, so while GroupingIsValid is false nothing else
        /// is read. EquipmentPicker is null-checked before its selection is used. The order's free
        /// and finished state is checked again here, independently of OrderIsValid.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = GroupingIsValid && SelectedSalaryCode != null && !IsIncomeCategoryInvalid && OrderIsValid && Info.IsValid && ActualDateTime.IsValid 
                        && EquipmentPicker != null && EquipmentPicker.SelectedEquipment.IsValid && _selectedOrder?.IsFree == false && _selectedOrder?.IsFinished == false;
        }

        /// <summary>
        /// Empty marker returned to the calling screen after a timer has been started.
        /// </summary>
        public class ScreenResult
        {
        }
    }
}
