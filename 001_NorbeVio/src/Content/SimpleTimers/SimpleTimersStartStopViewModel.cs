/*
 * Drives one modal screen that starts, stops, edits or views a simple work, travel or break timer,
 * depending on the ViewMode carried in the navigation data. OnInitializeAsync loads the source
 * record for the mode, sets the mode flags and title, and preselects an order. Choosing an order
 * rebuilds the salary codes, equipment picker, groupings and income categories. Choosing a salary
 * code in turn rebuilds dates, comment, rate, groupings and income categories. Every change ends
 * in EvaluateIsValid, whose IsValid result gates DoActionCommand. That command saves through
 * ISimpleTimersManager and navigates back with a ScreenResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using Newtonsoft.Json;
using NorbeVio.Dal.Models;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.SharedListItems;
using System.Collections.ObjectModel;
using TimerType = NorbeVio.Bll.Interfaces.TimerType;
using TmsSettings = NorbeVio.Dal.Enums.TmsSettings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.SimpleTimers
{
    /// <summary>
    /// Nearly every setup step branches on Context.Mode, so the navigation data must be in place
    /// before OnInitializeAsync runs. Setters here call each other in cascades, so the order in
    /// which the setup methods run matters.
    /// </summary>
    [Modal(false)]
    public class SimpleTimersStartStopViewModel : NavigationContentViewModel<SimpleTimersStartStopViewModel.NavigationData>
    {
        /// <summary>
        /// Assigned by SetupTitle, which then raises the change notification itself.
        /// </summary>
        public string DoActionText { get; set; }

        public string DoActionIcon { get; private set; }

        readonly IOrderManager _orderManager;
        readonly ISimpleTimersManager _simpleTimersManager;

        readonly ISharedPreferences _sharedPreferences;

        readonly ISalaryCodeManager _salarysCodeManager;

        readonly ISettingsManager _settingsManager;

        readonly ITerminologyManager _terminologyManager;

        readonly IInstallationManager _installationManager;

        readonly IIncomeCategoryManager _incomeCategoryManager;

        /// <summary>
        /// JsonIgnore keeps this dependency out of Newtonsoft.Json serialization of the view model.
        /// </summary>
        [JsonIgnore]
        readonly ISyncHelper? _syncHelper;

        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;

        public List<FieldDescriptor> SalaryCodeFieldDescriptors { get; }

        /// <summary>
        /// Assigned only in Start and Stop modes; in Edit and View it keeps the enum's default
        /// value.
        /// </summary>
        private TimerType _currentTimerType;
        /// <summary>
        /// Replaced by SetupOrder; may be null when no order could be loaded or preselected.
        /// </summary>
        private OrderModel? _selectedOrder;
        private string _selectedOrderName;
        public string? SelectedOrderName
        {
            get => _selectedOrderName;
            set => SetField(ref _selectedOrderName, value);
        }

        /// <summary>
        /// Recomputed only inside SetupOrder, so it reflects the order selected last.
        /// </summary>
        private bool _orderIsValid;
        public bool OrderIsValid
        {
            get => _orderIsValid;
            private set => SetField(ref _orderIsValid, value);
        }

        /// <summary>
        /// True only in Start and Stop. It is set in OnInitializeAsync before PreselectOrder, so
        /// the first SetupOrder call already sees the right requirement.
        /// </summary>
        public bool OrderIsRequired { get; private set; }

        public List<SalaryCodeViewModel> SalaryCodes { get; private set; }
        public ObservableCollection<IncomeCategoryViewModel> IncomeCategories { get; private set; }

        private bool _isIncomeVisible;
        public bool IsIncomeVisible
        {
            get => _isIncomeVisible;
            private set
            {
                // Visibility feeds IsIncomeCategoryInvalid, so that property's binding is
                // refreshed and overall validity is re-evaluated whenever visibility flips.
                if (SetField(ref _isIncomeVisible, value))
                {
                    OnPropertyChanged(nameof(IsIncomeCategoryInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public bool IsIncomeCategoryInvalid
        {
            // Compares against the placeholder instance, so only the inserted "none" entry counts
            // as invalid, and only while the picker is shown.
            get { return IsIncomeVisible && SelectedIncomeCategory == _nullIncomeCategory; }
        }

        /// <summary>
        /// Placeholder entry with ID 0, put at the top of the list so a required category can start
        /// out unselected and fail validation.
        /// </summary>
        private readonly IncomeCategoryViewModel _nullIncomeCategory = new IncomeCategoryViewModel(new IncomeCategory()
        {
            Name = SharedStrings.Common_Date_Null,
            ID_IncomeCategory = 0,
            IdBaksystem = null!
        });
        private IncomeCategoryViewModel? _incomeCategory;
        /// <summary>
        /// The setter refreshes the invalid flag and validity, because picking the placeholder
        /// makes the form invalid while the picker is visible.
        /// </summary>
        public IncomeCategoryViewModel? SelectedIncomeCategory
        {
            get { return _incomeCategory; }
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
        /// Builds the category list once, then on every order or salary code change re-resolves the
        /// selection and decides visibility. Visibility needs a non-empty list and a unit/hours
        /// type that SalaryCodeHelper marks as requiring a category.
        /// </summary>
        private void SetupIncomeCategories()
        {
            if (IncomeCategories == null)
            {
                var tmp = new ObservableCollection<IncomeCategoryViewModel>(_incomeCategoryManager.GetIncomeCategories().Select(x => new IncomeCategoryViewModel(x)).ToList());
                // The placeholder is added only when real categories exist. An empty source
                // therefore leaves the list empty, and IsIncomeVisible becomes false.
                if (tmp.Count > 0)
                    tmp.Insert(0, _nullIncomeCategory);
                IncomeCategories = tmp;

                OnPropertyChanged(nameof(IncomeCategories));
            }

            // Swaps the selection for the list's own instance with the same Id. If that Id is no
            // longer in the list, FirstOrDefault yields null and the preselection below takes
            // over.
            if (SelectedIncomeCategory?.Id > 0)
            {
                SelectedIncomeCategory = IncomeCategories.FirstOrDefault(s => s.Id == SelectedIncomeCategory?.Id);
            }

            if (SelectedIncomeCategory == null)
            {
                PreselectIncomeCategory();
            }

            IsIncomeVisible = IncomeCategories != null && IncomeCategories.Any() &&
                              SalaryCodeHelper.IsIncomeCategoryRequired(
                                  SelectedSalaryCode?.Model.Unit,
                                  SelectedSalaryCode?.Model.HoursType);
        }

        /// <summary>
        /// Edit and View take the record's category and Stop takes the one saved when the timer
        /// started. Start walks a fallback chain where 0 means "not set": last used for this timer
        /// type, the server default, the local last used, then the placeholder. For example, last
        /// used 0 and server default 7 gives 7. An id missing from the list leaves the selection
        /// null.
        /// </summary>
        private void PreselectIncomeCategory()
        {
            int incomeCategoryId;
            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
            {
                incomeCategoryId = _hcTimerModel.MainTimerRecord.FK_IncomeCategory;
            }
            else if (Context.Mode == ViewMode.Stop)
            {
                incomeCategoryId = _timerStartingInfo.IncomeCategoryId;
            }
            else
            {
                incomeCategoryId = SharedPreferencesExtensions.GetLastUsedIncomeCategoryId(_sharedPreferences, _currentTimerType);
                if (incomeCategoryId == 0)
                    incomeCategoryId = _settingsManager.GetSettings().DefaultIncomeCategory;

                if (incomeCategoryId == 0)
                    incomeCategoryId = _settingsManager.GetSettingsLocal().LastUsedIncomeCategory;

                if (incomeCategoryId == 0)
                    incomeCategoryId = _nullIncomeCategory.Id;
            }
            
            SelectedIncomeCategory = IncomeCategories.FirstOrDefault(s => s.Id == incomeCategoryId);
        }




        SalaryCodeViewModel? _selectedSalaryCode;
        /// <summary>
        /// A new salary code gets a fresh duration calculator, then dependent state is rebuilt.
        /// SetupDates runs first because it decides which date editors are enabled and may reset
        /// their values before validation.
        /// </summary>
        public SalaryCodeViewModel? SelectedSalaryCode
        {
            get => _selectedSalaryCode;

            set
            {
                if (SetField(ref _selectedSalaryCode, value))
                {
                    if (SelectedSalaryCode != null)
                    {
                        // The calculator is tied to the code's model; DurationText and the
                        // Stop-mode zero-duration check both use it.
                        _hoursAndCostAmountCalc = new HoursAndCostAmountCalc(SelectedSalaryCode.Model);
                    }
                    else
                    {
                        _hoursAndCostAmountCalc = null;
                    }

                    SetupDates();
                    SetupInfo();

                    SetupRate();

                    SetupGroupings();

                    SetupIncomeCategories();
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// Filled once in OnInitializeAsync with kilometer-only codes; it does not depend on the
        /// selected order.
        /// </summary>
        public List<SalaryCodeViewModel> MileageSalaryCodes { get; private set; }

        SalaryCodeViewModel? _selectedMileageSalaryCode;
        public SalaryCodeViewModel? SelectedMileageSalaryCode
        {
            get => _selectedMileageSalaryCode;

            // Plain setter with no validity re-evaluation; the mileage requirement is checked only
            // when EvaluateIsValid next runs.
            set => SetField(ref _selectedMileageSalaryCode, value);
        }

        double _mileageAmount;

        /// <summary>
        /// Initialised from the record's mileage entry, or 0. It is sent with Stop and Update even
        /// when the mileage code is sent as 0.
        /// </summary>
        public double MileageAmount
        {
            get => _mileageAmount;

            set => SetField(ref _mileageAmount, value);
        }

        public string MileageAmountTitle { get; private set; }

        double _rate;
        /// <summary>
        /// SetupRate overwrites this whenever the salary code changes.
        /// </summary>
        public double Rate
        {
            get => _rate;
            set => SetField(ref _rate, value);
        }

        bool _showRate;
        public bool ShowRate
        {
            get => _showRate;
            private set => SetField(ref _showRate, value);
        }
        double _rateMaxValue;
        /// <summary>
        /// Upper bound for the rate editor; double.MaxValue when the code sets no positive maximum.
        /// </summary>
        public double RateMaxValue
        {
            get => _rateMaxValue;
            private set => SetField(ref _rateMaxValue, value);
        }

        /// <summary>
        /// Comment text. In Edit and Stop mode it gets a rule requiring a value when the salary
        /// code has the RequiredComment flag.
        /// </summary>
        public Validatable<string?> Info { get; }


        /// <summary>
        /// Replaced as a whole by SetupGroupings; level values carry over from the previous model.
        /// </summary>
        GroupingsEditorPropertyModel _groupingsBindableModel;
        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        private bool _groupingIsValid;
        /// <summary>
        /// Set from outside this class. It only counts toward IsValid in Stop mode.
        /// </summary>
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

        EquipmentPickerViewModel? _equipmentPicker;
        /// <summary>
        /// Null in Start mode; otherwise rebuilt for each newly selected order.
        /// </summary>
        public EquipmentPickerViewModel? EquipmentPicker
        {
            get => _equipmentPicker;

            private set => SetField(ref _equipmentPicker, value);
        }

        /// <summary>
        /// Start mode saves ActualDateTime as the timer's start, while Stop and Edit save StartTime
        /// and StopTime. Their rules and validity hooks are attached in the constructor.
        /// </summary>
        public Validatable<DateTime> ActualDateTime { get; }
        public Validatable<DateTime> StartTime { get; }
        public Validatable<DateTime> StopTime { get; }

        /// <summary>
        /// Null when no salary code is selected; durations then fall back to TimeSpan.Zero.
        /// </summary>
        HoursAndCostAmountCalc _hoursAndCostAmountCalc;

        /// <summary>
        /// Empty while the duration is hidden. Reading it also runs EvaluateIsValid, so the
        /// Stop-mode check against a zero total follows the times the binding just read.
        /// </summary>
        public string DurationText
        {
            get
            {
                if (!ShowDuration)
                    return string.Empty;

                EvaluateIsValid();
                return DateHelper.ToHoursAndMinutes(_hoursAndCostAmountCalc?.CalcTimeDuration(StartTime.Value, StopTime.Value) ?? TimeSpan.Zero);
            }
        }

        /// <summary>
        /// Hidden in Start mode and until both times hold a value. The null check lets bindings
        /// read it before Context is available.
        /// </summary>
        public bool ShowDuration => (Context is null || Context.Mode != ViewMode.Start) && DateHelper.IsValueSet(StartTime.Value) && DateHelper.IsValueSet(StopTime.Value);

        /// <summary>
        /// Loaded only in Edit and View mode from the Hours&amp;Cost record.
        /// </summary>
        private TimerModel _hcTimerModel;
        /// <summary>
        /// Set only in Stop mode from the navigation data.
        /// </summary>
        private TimerStartingInfo _timerStartingInfo;

        public bool OnViewMode { get; private set; }
        public bool OnStartMode { get; private set; }
        public bool OnStopMode { get; private set; }

        /// <summary>
        /// These flags control which date editors the user can change. EvaluateIsValid skips
        /// validation of disabled editors.
        /// </summary>
        public bool DateEditorIsEnabled { get; private set; }
        public bool TimeEditorsAreEnabled { get; private set; }
        public bool ShowMileageSalaryCodeAndAmount { get; private set; }

        public ICommand DoActionCommand { get; }

        public ICommand SelectOrderCommand { get; }

        public ICommand DiscardCommand { get; }

        public ICommand CancelCommand { get; }

        public enum ViewMode
        {
            Start,
            Stop,
            Edit,
            View
        }

        /// <summary>
        /// Built only through the factories, so Mode and the matching payload stay consistent. Edit
        /// and View carry just the record id with TimerType.Break, and that Break value is what
        /// DoActionCommandHandler puts into the result for those modes.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// Set only by the Stop factory; OnInitializeAsync reads it with a null-forgiving
            /// operator in Stop mode.
            /// </summary>
            public TimerStartingInfo? StoppingTimerType;

            public ViewMode Mode { get; }

            public TimerType StartingTimerType { get; }

            public int CurrentTimerId { get; set; }

            /// <summary>
            /// Settable after creation. When present in Start mode, it wins over every other order
            /// preselection.
            /// </summary>
            public int? OrderId { get; set; }

            public int HoursAndCostRecordId { get; set; }

            /// <summary>
            /// Forwarded to the starting info, or 0 when null.
            /// </summary>
            public int? TaskId { get; set; }

            private NavigationData(ViewMode mode, TimerType startingTimerType, TimerStartingInfo? stoppingTimerType)
            {
                Mode = mode;
                StartingTimerType = startingTimerType;
                StoppingTimerType = stoppingTimerType;
            }

            public static NavigationData Start(TimerType timerType)
            {
                return new NavigationData(ViewMode.Start, timerType, null);
            }

            public static NavigationData Stop(TimerType timerType, TimerStartingInfo stoppingTimerType)
            {
                return new NavigationData(ViewMode.Stop, timerType, stoppingTimerType);
            }

            public static NavigationData Edit(int hcId)
            {
                return new NavigationData(ViewMode.Edit, TimerType.Break, null) { HoursAndCostRecordId = hcId };
            }

            public static NavigationData View(int hcId)
            {
                return new NavigationData(ViewMode.View, TimerType.Break, null) { HoursAndCostRecordId = hcId };
            }
        }

        /// <summary>
        /// Returned to the calling screen on navigate back. Discard always reports Stop mode with
        /// DiscardTimer set.
        /// </summary>
        public class ScreenResult
        {
            public ViewMode Mode { get; }

            public TimerType TimerType { get; }

            public bool DiscardTimer { get; private set; }

            public ScreenResult(ViewMode mode, TimerType timerType)
            {
                Mode = mode;
                TimerType = timerType;
            }

            public static ScreenResult Discard(TimerType timerType)
            {
                return new ScreenResult(ViewMode.Stop, timerType) { DiscardTimer = true };
            }
        }

        public SimpleTimersStartStopViewModel(MenuController menuController,
                                              IOrderManager orderManager,
                                              ISharedPreferences sharedPreferences,
                                              ISettingsManager settingsManager,
                                              ISalaryCodeManager salarysCodeManager,
                                              ISimpleTimersManager simpleTimersManager,
                                              ITerminologyManager terminologyManager,
                                              IInstallationManager installationManager,
                                              IIncomeCategoryManager incomeCategoryManager,
                                              ISyncHelper? syncHelper,
                                              IEventNotificationService eventNotificationService)
                                              : base(menuController)
        {
            _orderManager = orderManager;
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _salarysCodeManager = salarysCodeManager;
            _simpleTimersManager = simpleTimersManager;
            _terminologyManager = terminologyManager;
            _installationManager = installationManager;
            _incomeCategoryManager = incomeCategoryManager;
            _syncHelper = syncHelper;
            _eventNotificationService = eventNotificationService;

            NavigationBarVM.CanGoBack = true;

            // The command is enabled only while IsValid holds. IsValidChanged makes bound buttons
            // re-query it whenever validity flips.
            DoActionCommand = new CustomCommand(DoActionCommandHandler, () => IsValid);
            IsValidChanged += (sender, args) =>
                {
                    DoActionCommand.RaiseCanExecuteChanged();
                };

            SelectOrderCommand = new CustomCommand(async () => await SelectOrderCommandHandler());

            DiscardCommand = new CustomCommand(DiscardCommandHandlerAsync);

            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            SelectedOrderName = SharedStrings.Common_OptionNone;

            // Set through the type name, so it applies to every SalaryCodeViewModel instance and
            // not just this screen's.
            SalaryCodeViewModel.ShowCostElementNo = settingsManager.GetSettingsLocal().VisLonnNr;

            ActualDateTime = new Validatable<DateTime>();
            StartTime = new Validatable<DateTime>();
            StopTime = new Validatable<DateTime>();

            ActualDateTime.AddRule(ActualDateTimeValidator);
            ActualDateTime.SubscribeValidityChange(EvaluateIsValid);

            // Each time's rule reads the other time, so a change to either one re-validates both
            // through UpdateCalculatedTime.
            StartTime.AddRule(dt => dt <= StopTime.Value);
            StartTime.SubscribeValidityChange(EvaluateIsValid);
            StartTime.ValueChanged += (sender, time) => UpdateCalculatedTime();

            StopTime.AddRule(dt => dt >= StartTime.Value);
            StopTime.SubscribeValidityChange(EvaluateIsValid);
            StopTime.ValueChanged += (sender, time) => UpdateCalculatedTime();

            Info = new Validatable<string?>();
            Info.SubscribeValidityChange(EvaluateIsValid);

            // Property-name/header pairs that describe the salary code columns, ID and name.
            SalaryCodeFieldDescriptors = new List<FieldDescriptor>
            {
                new FieldDescriptor(nameof(SalaryCodeViewModel.BackofficeId), SharedStrings.HoursAndCost_CostElementId),
                new FieldDescriptor(nameof(SalaryCodeViewModel.Name), SharedStrings.HoursAndCost_CostElementName)
            };
        }

        /// <summary>
        /// Both rules are re-checked because each depends on the other value. For example, with
        /// start 10:00 and stop 09:30 both are invalid; moving stop to 11:00 must also clear the
        /// start's error.
        /// </summary>
        private void UpdateCalculatedTime()
        {
            OnPropertyChanged(nameof(ShowDuration));
            OnPropertyChanged(nameof(DurationText));
            StartTime.Validate();
            StopTime.Validate();
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            // Loads the mode's source data first, since PreselectOrder, InitDateTimes and the
            // preselect methods read these fields.
            if (Context.Mode == ViewMode.Start)
            {
                _currentTimerType = Context.StartingTimerType;
            }
            else if (Context.Mode == ViewMode.Stop)
            {
                _timerStartingInfo = Context.StoppingTimerType!;
                _currentTimerType = _timerStartingInfo.Timer;
            }
            else
            {
                _hcTimerModel = _simpleTimersManager.GetTimerModel(Context.HoursAndCostRecordId);
            }

            // Only Edit and Stop enforce a comment for codes with the RequiredComment flag. Start
            // and View add no rule.
            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.Stop)
            {
                Info.AddRule(s => !string.IsNullOrEmpty(s) || !(SelectedSalaryCode?.Model.Settings.HasFlag(SalaryCodeSettings.RequiredComment) ?? false));
            }

            OrderIsRequired = (Context.Mode != ViewMode.Edit && Context.Mode != ViewMode.View);
            OnPropertyChanged(nameof(OrderIsRequired));

            OnViewMode = (Context.Mode == ViewMode.View);
            OnPropertyChanged(nameof(OnViewMode));

            OnStartMode = (Context.Mode == ViewMode.Start);
            OnPropertyChanged(nameof(OnStartMode));

            OnStopMode = (Context.Mode == ViewMode.Stop);
            OnPropertyChanged(nameof(OnStopMode));

            // PreselectOrder cascades into salary code selection and SetupDates. InitDateTimes
            // runs afterwards as well, because SetupDates only calls it when time editors are
            // disabled.
            SetupTitle();
            PreselectOrder();

            InitDateTimes();

            // Mileage fields appear when stopping a travel timer with TMSTravelKmRequired on, or
            // when the edited or viewed record already has a mileage entry.
            ShowMileageSalaryCodeAndAmount =
                (Context.Mode == ViewMode.Stop && _currentTimerType == TimerType.Travel && _settingsManager.GetSettings().TMSTravelKmRequired)
                || _hcTimerModel?.MileageRecord != null;

            // Refreshes the duration display and re-validates both times after they were
            // initialised.
            UpdateCalculatedTime();

            SetupMileageSalaryCodes();
            MileageAmount = _hcTimerModel?.MileageRecord?.Amount ?? 0;
            MileageAmountTitle = _settingsManager.GetSettings().MileageUnit == MileageUnit.Kilometres ?
                SharedStrings.Common_Kilometres :
                SharedStrings.Common_Miles;

            // Runs last, so the picker opens over a fully prepared form.
            await CheckOrderPickerNeedsToBeOpenedImmediately();

        }

        /// <summary>
        /// Forbids a start in the future. It compares against the same TimersCommon.SkipSeconds
        /// adjustment that InitDateTimes applies to the default value.
        /// </summary>
        private bool ActualDateTimeValidator(DateTime dt) => dt <= TimersCommon.SkipSeconds(DateTime.Now);

        private async Task CheckOrderPickerNeedsToBeOpenedImmediately()
        {
            // Opens the order picker automatically in Start mode when the StoppeklokkeVelgOrdre
            // setting is on.
            if (Context.Mode == ViewMode.Start && _settingsManager.GetSettings().StoppeklokkeVelgOrdre) // Automatic Opener
            {
                await SelectOrderCommandHandler();
            }
        }

        /// <summary>
        /// Find order that should be preselected and call SetupOrder(OrderModel? order)
        /// </summary>
        private void PreselectOrder()
        {
            // Returns 0 when nothing qualifies. Start mode prefers the explicit Context.OrderId,
            // then the configured break order for Break timers. After that it tries the last used
            // order, but only if it is not free, not finished and not locked.
            int GetPreselectedOrderId()
            {
                if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
                {
                    return _hcTimerModel.MainTimerRecord.OrderId;
                }
                else if (Context.Mode == ViewMode.Stop)
                {
                    return _timerStartingInfo.OrderId;
                }
                else if (Context.Mode == ViewMode.Start) // If started the timer not from Schedule
                {
                    if (Context.OrderId.HasValue)
                    {
                        return Context.OrderId.Value;
                    }
                    // If stopwatch started with "Pause" type then we preselect default order that is specified in settings for Pause
                    else if (Context.StartingTimerType == TimerType.Break && _settingsManager.GetSettings().TMSDefaultOrderPause > 0)
                    {
                        return _settingsManager.GetSettings().TMSDefaultOrderPause;
                    }
                    else // Preselect last used order
                    {
                        var order = _orderManager.GetOrderModel(_sharedPreferences.OrderListLastUsedOrderId);
                        if (order != null && !order.IsFree && !order.IsFinished && !_orderManager.IsOrderLocked(order.Id))
                        {
                            return _sharedPreferences.OrderListLastUsedOrderId;
                        }
                    }
                }
                return 0;
            }

            // The id goes to GetOrderModel even when it is 0; SetupOrder copes with a null model.
            var id = GetPreselectedOrderId();
            var orderModel = _orderManager.GetOrderModel(id);
            SetupOrder(orderModel);
        }

        private async Task SelectOrderCommandHandler()
        {
            // Full-screen picker without a "none" entry. SetOrderFromPicker receives the chosen
            // order id.
            OrderListViewModel.NavigationData navigationData = OrderListViewModel.NavigationData.PickerMode(SetOrderFromPicker, showNone: false, showOnlyFromCalendar: false);
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navigationData, PopupStyles.FullModal());
        }

        private Task SetOrderFromPicker(int orderId)
        {
            var orderModel = _orderManager.GetOrderModel(orderId); //selected order
            SetupOrder(orderModel);
            // Completes synchronously with false once the order is applied.
            return Task.FromResult(false);
        }

        private async Task DoActionCommandHandler()
        {
            try
            {
                // The finally block clears IsBusy even if saving throws; in that case the
                // exception propagates and the screen does not navigate back.
                IsBusy = true;

                // View mode saves nothing and only navigates back.
                if (Context.Mode == ViewMode.Start) // Save starting timer
                    await StartTimer();
                else if (Context.Mode == ViewMode.Stop) // Save stopping timer
                    await StopTimer();
                else if (Context.Mode == ViewMode.Edit)
                    await UpdateTimerEntry();
            }
            finally
            {
                IsBusy = false;
            }

            await Navigation.NavigateBackAsync(new ScreenResult(Context!.Mode, Context.StartingTimerType));
        }

        private async Task DiscardCommandHandlerAsync()
        {
            try
            {
                // A cancelled confirmation returns early; the finally block still runs and resets
                // IsBusy.
                var confirm = await Dialog.ShowMessage(SharedStrings.DiscardTimer_Confirmation,
                    null, SharedStrings.Common_OK, SharedStrings.Common_Cancel);

                if (confirm)
                {
                    IsBusy = true;
                    // Navigation back with a Discard result happens only after the user confirms.
                    // When the confirmation is cancelled, the screen stays open.
                    await _simpleTimersManager.DiscardCurrentTimer(_currentTimerType);
                }
                else
                {
                    return;
                }
            }
            finally
            {
                IsBusy = false;
            }

            await Navigation.NavigateBackAsync(ScreenResult.Discard(_currentTimerType));
        }

        /// <summary>
        /// Edit mode does not send an order id, so the record keeps its order. Groupings are
        /// remembered under the record's order id.
        /// </summary>
        private Task UpdateTimerEntry()
        {
            var updateInfo = new SimpleTimerStoppingInfo()
            {
                StartTime = StartTime.Value,
                StopTime = StopTime.Value,
                SalaryCodeId = SelectedSalaryCode?.Id ?? 0,
                IncomeCategoryId = IsIncomeVisible ? SelectedIncomeCategory?.Id ?? 0 : 0,
                Rate = Rate,
                Info = Info.Value,
                Grouping1 = GroupingsBindableModel.Level1Value,
                Grouping2 = GroupingsBindableModel.Level2Value,
                Grouping3 = GroupingsBindableModel.Level3Value,
                EquipmentId = EquipmentPicker?.SelectedEquipment?.Value?.Id ?? 0,
                MileageSalaryCodeId = ShowMileageSalaryCodeAndAmount ? SelectedMileageSalaryCode?.Id ?? 0 : 0,
                MileageAmount = MileageAmount
            };

            _simpleTimersManager.UpdateTimerEntry(_hcTimerModel, updateInfo);

            // Remembers the mileage code for PreselectMileageSalaryCode next time.
            if (SelectedMileageSalaryCode != null)
                _sharedPreferences.LasUsedSalaryCodeForMileageTimer = SelectedMileageSalaryCode.Id;

            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, _hcTimerModel.MainTimerRecord.OrderId);
            return Task.CompletedTask;
        }

        /// <summary>
        /// _selectedOrder is non-null here. Stop mode requires an order, OrderIsValid requires a
        /// non-null order, and the command only runs while IsValid, which includes OrderIsValid.
        /// </summary>
        private async Task StopTimer()
        {
            var stoppingInfo = new SimpleTimerStoppingInfo()
            {
                EquipmentId = EquipmentPicker?.SelectedEquipment?.Value?.Id ?? 0,
                StartTime = StartTime.Value,
                StopTime = StopTime.Value,
                SalaryCodeId = SelectedSalaryCode?.Id ?? 0,
                IncomeCategoryId = IsIncomeVisible ? SelectedIncomeCategory?.Id ?? 0 : 0,
                Rate = Rate,
                OrderId = _selectedOrder!.Id,
                MileageSalaryCodeId = ShowMileageSalaryCodeAndAmount ? SelectedMileageSalaryCode?.Id ?? 0 : 0,
                MileageAmount = MileageAmount,
                Info = Info.Value,
                Grouping1 = GroupingsBindableModel.Level1Value,
                Grouping2 = GroupingsBindableModel.Level2Value,
                Grouping3 = GroupingsBindableModel.Level3Value
            };

            await _simpleTimersManager.StopTimer(stoppingInfo, _currentTimerType);

            if (SelectedMileageSalaryCode != null)
                _sharedPreferences.LasUsedSalaryCodeForMileageTimer = SelectedMileageSalaryCode.Id;
            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, _selectedOrder.Id);
        }

        private async Task StartTimer()
        {
            // When the order's real start date can be set, StartTimerReal is handed to the
            // real-start-date dialog helper as a callback, and notifications are rescheduled
            // afterwards. Otherwise the timer starts directly.
            if (await _orderManager.TrySetRealStartDateForOrderAsync(_selectedOrder!.Id, true, _syncHelper!, Dialog))
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, _selectedOrder.Id, async () =>
                {
                    await StartTimerReal();
                    return;
                });
                _eventNotificationService.ScheduleNotifications();
            }
            else
            {
                await StartTimerReal();
            }
        }

        /// <summary>
        /// Uses ActualDateTime as the start. The salary code is non-null because IsValid requires
        /// SelectedSalaryCode.
        /// </summary>
        private async Task StartTimerReal()
        {
            var startingInfo = new SimpleTimerStartingInfo()
            {
                TimerType = Context!.StartingTimerType,
                OrderId = _selectedOrder!.Id,
                OrderNumber = _selectedOrder.OrderNumber,
                CustomerName = _selectedOrder.CustomerName,
                SalaryCodeId = _selectedSalaryCode!.Id,
                IncomeCategoryId = IsIncomeVisible ? SelectedIncomeCategory?.Id ?? 0 : 0,
                StartTime = ActualDateTime.Value,
                TaskId = Context?.TaskId ?? 0
            };
            await _simpleTimersManager.StartTimer(startingInfo);
        }

        /// <summary>
        /// Salary codes are set up first, because groupings and income categories depend on the
        /// selected code; equipment depends only on the order. In Edit or View, OrderIsValid is
        /// true even with no order.
        /// </summary>
        private void SetupOrder(OrderModel? orderModel)
        {
            _selectedOrder = orderModel;
            SelectedOrderName = orderModel != null ? TextFormatters.OrderCustomerFormatting(orderModel.OrderNumber, orderModel.Id, orderModel.CustomerName) : SharedStrings.Common_OptionNone;
            OrderIsValid = !OrderIsRequired ||
                (
                    _selectedOrder is not null &&
                    _selectedOrder != null &&
                    !_selectedOrder.IsFree &&
                    !_selectedOrder.IsFinished &&
                    !_orderManager.IsOrderLocked(_selectedOrder.Id)
                );

            SetupSalaryCodes();
            SetupEquipmentPicker();
            SetupGroupings();
            SetupIncomeCategories();
            EvaluateIsValid();
        }

        /// <summary>
        /// Builds grouping settings for the current order and salary code and carries over previous
        /// level values. The first build takes values from the record in Edit and View, or defaults
        /// elsewhere.
        /// </summary>
        private void SetupGroupings()
        {
            GroupingsEditorPropertyModel oldModel = GroupingsBindableModel;

            var settingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
            var groupingsSettingsModel =
                settingsBuilder.BuildGroupingsSetting(_selectedOrder!, true, SelectedSalaryCode?.Model);
            var newModel = new GroupingsEditorPropertyModel { GroupingsSettings = groupingsSettingsModel };

            if (oldModel != null)
            {
                newModel.Level1Value = oldModel.Level1Value;
                newModel.Level2Value = oldModel.Level2Value;
                newModel.Level3Value = oldModel.Level3Value;
            }
            else if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
            {
                newModel.Level1Value = _hcTimerModel.MainTimerRecord.Grouping1;
                newModel.Level2Value = _hcTimerModel.MainTimerRecord.Grouping2;
                newModel.Level3Value = _hcTimerModel.MainTimerRecord.Grouping3;
            }
            else
            {
                newModel.SetDefaultValue(automaticallyFilled: true);
            }

            // Mobile won't let user pick any other value before selecting an order
            newModel.GroupingsSettings.ForceDisableGroupings = _selectedOrder == null || OnStartMode;

            GroupingsBindableModel = newModel;
        }

        /// <summary>
        /// Combines every form rule into IsValid. Date checks are skipped for disabled editors, the
        /// mileage code is needed only when shown, and groupings count only in Stop mode. Equipment
        /// must be valid when a picker exists. Stopping also needs a positive duration, so 10:00 to
        /// 10:00 is rejected.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = OrderIsValid &&
                SelectedSalaryCode != null &&
                (ActualDateTime.IsValid || !DateEditorIsEnabled) &&
                (StartTime.IsValid || !TimeEditorsAreEnabled) &&
                (StopTime.IsValid || !TimeEditorsAreEnabled) &&
                ((!ShowMileageSalaryCodeAndAmount || (SelectedMileageSalaryCode?.Id ?? 0) != 0)) &&
                !IsIncomeCategoryInvalid &&
                Info.IsValid &&
                (Context.Mode != ViewMode.Stop || GroupingIsValid) &&
                (EquipmentPicker == null || EquipmentPicker.SelectedEquipment?.IsValid == true) &&
                (Context.Mode == ViewMode.Stop ? (_hoursAndCostAmountCalc?.CalcTimeDuration(StartTime.Value, StopTime.Value) ?? TimeSpan.Zero).Ticks > 0 : true); // Prevent complete task when timer total is 00:00
        }

        /// <summary>
        /// With no order, the current picker is kept unchanged. Otherwise a new picker is built for
        /// the order's installation and wired into validity, preselecting the record's equipment in
        /// Edit and View.
        /// </summary>
        private void SetupEquipmentPicker()
        {
            if (_selectedOrder == null)
                return;

            //if start then no selection that's why remove object
            if (Context.Mode == ViewMode.Start)
            {
                EquipmentPicker = null;
                return;
            }

            var equipmentPicker = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, _selectedOrder.Id, _selectedOrder.InstallationID);
            equipmentPicker.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);
            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
            {
                equipmentPicker.SelectedEquipment.Value = equipmentPicker.Equipments.FirstOrDefault(e => e.Id == _hcTimerModel.MainTimerRecord.FK_Installation);
            }

            EquipmentPicker = equipmentPicker;
        }

        /// <summary>
        /// Fills the comment only while it is null, so user text survives salary code changes. It
        /// is re-validated because the RequiredComment rule depends on the current code.
        /// </summary>
        private void SetupInfo()
        {
            if (Info.Value == null)
            {
                if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
                {
                    Info.Value = _hcTimerModel.MainTimerRecord.Info;
                }
                else
                {
                    Info.Value = string.Empty;
                }
            }
            Info.Validate();
        }

        /// <summary>
        /// The rate editor is shown outside Start mode when the code requires a rate. Edit and View
        /// reload the stored rate on each code change; other modes take the code's default rate, or
        /// 0.
        /// </summary>
        private void SetupRate()
        {
            ShowRate = !Context.Mode.Equals(ViewMode.Start) && SelectedSalaryCode?.Model.RequiredRate == true;

            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
            {
                Rate = _hcTimerModel.MainTimerRecord.Rate;
            }
            else
            {
                Rate = SelectedSalaryCode?.Model.DefaultRate ?? 0;
            }

            RateMaxValue = SelectedSalaryCode?.Model.MaxRate > 0 ? SelectedSalaryCode.Model.MaxRate : double.MaxValue;
        }

        /// <summary>
        /// The date editor needs AllowManualAdjustments and the code's CostElementUseRegistration
        /// flag, while the time editors need either one; with no code the flag counts as set. For
        /// example, adjustments off with the flag set enables the time editors but not the date
        /// editor.
        /// </summary>
        private void SetupDates()
        {
            DateEditorIsEnabled = Context.Mode != ViewMode.View && _settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.AllowManualAdjustments) && (_selectedSalaryCode?.Model.Settings.HasFlag(SalaryCodeSettings.CostElementUseRegistration) ?? true);
            TimeEditorsAreEnabled = Context.Mode != ViewMode.View && (_settingsManager.GetSettings().TmsSettingsEnum.HasFlag(TmsSettings.AllowManualAdjustments) || (_selectedSalaryCode?.Model.Settings.HasFlag(SalaryCodeSettings.CostElementUseRegistration) ?? true));

            // Locked editors are re-initialised so their values come from the record, the starting
            // info or the current time rather than from earlier user input.
            if (!TimeEditorsAreEnabled)
                InitDateTimes();

            OnPropertyChanged(nameof(DateEditorIsEnabled));
            OnPropertyChanged(nameof(TimeEditorsAreEnabled));
            OnPropertyChanged(nameof(DurationText));
        }

        private void InitDateTimes()
        {
            // ActualDateTime is always a Start datetime! Also skip seconds, we don't need them to be displayed
            ActualDateTime.Value = TimersCommon.SkipSeconds(DateTime.Now);
            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View) // When Editing we get DateTimes from Hours&Cost record
            {
                StartTime.Value = (DateTime)_hcTimerModel.MainTimerRecord.StartTime!;
            }
            else if (Context.Mode == ViewMode.Stop) // When Stopping get stopping DateTime from stopping record
            {
                StartTime.Value = (DateTime)_timerStartingInfo.StartDateTime!;
            }
            // Covers Start mode and any source without a start time.
            if (!DateHelper.IsValueSet(StartTime.Value))
            {
                StartTime.Value = TimersCommon.SkipSeconds(DateTime.Now);
            }

            // Only Edit and View have a stored stop time; other modes keep a stop time that is
            // already set, or fall back to now.
            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View) // When Editing we get DateTimes from Hours&Cost record
            {
                StopTime.Value = (DateTime)_hcTimerModel.MainTimerRecord.StopTime!;
            }
            if (!DateHelper.IsValueSet(StopTime.Value))
            {
                StopTime.Value = TimersCommon.SkipSeconds(DateTime.Now);
            }
        }

        /// <summary>
        /// Without an order the salary code is cleared, which runs the salary code cascade with
        /// null. Start and Stop filter codes by timer type, while Edit and View use the default
        /// filtering.
        /// </summary>
        private void SetupSalaryCodes()
        {
            if (_selectedOrder == null)
            {
                SelectedSalaryCode = null;
                return;
            }

            var filteringType = default(SalaryCodeFilteringType);
            if (Context.Mode != ViewMode.Edit && Context.Mode != ViewMode.View)
            {
                filteringType = _currentTimerType == TimerType.Break ? SalaryCodeFilteringType.Break :
                            _currentTimerType == TimerType.Travel ? SalaryCodeFilteringType.KilometerTypes :
                            SalaryCodeFilteringType.Ordinary;
            }

            var salaryCodes = _salarysCodeManager.GetSalaryCodes(_selectedOrder.Order, filteringType,
                new List<int> { _settingsManager.GetSettings().IdAns }, 0, _settingsManager.GetSettings().IdAns);
            SalaryCodes = new List<SalaryCodeViewModel>(salaryCodes.Select(model => new SalaryCodeViewModel(model)));
            OnPropertyChanged(nameof(SalaryCodes));

            // Keeps the current code if the new order still offers it, matched by Id; otherwise
            // preselection runs.
            SelectedSalaryCode = SalaryCodes.FirstOrDefault(s => s.Id == SelectedSalaryCode?.Id);
            if (SelectedSalaryCode == null)
            {
                PreselectSalaryCode();
            }
        }

        /// <summary>
        /// Edit and View use the record's code and Stop uses the starting info. Start tries the
        /// settings default for the timer type, then the last used code for that type, then the
        /// local SistLonnsart, where 0 means "not set". An id missing from SalaryCodes leaves no
        /// selection, and IsValid stays false.
        /// </summary>
        private void PreselectSalaryCode()
        {
            int preselectSalaryCodeId;
            if (Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View)
            {
                preselectSalaryCodeId = _hcTimerModel.MainTimerRecord.SalaryCodeId;
            }
            else if (Context.Mode == ViewMode.Stop)
            {
                preselectSalaryCodeId = _timerStartingInfo.SalaryCodeId;
            }
            else
            {
                preselectSalaryCodeId = _currentTimerType == TimerType.Break ? _settingsManager.GetSettings().TMSDefaultSalCodeBreak :
                    _currentTimerType == TimerType.Travel ? _settingsManager.GetSettings().TMSDefaultSalCodeTravel :
                    _settingsManager.GetSettings().TMSDefaultSalCodeWork;
                if (preselectSalaryCodeId == 0)
                    preselectSalaryCodeId = SharedPreferencesExtensions.GetLastUsedSalaryCodeId(_sharedPreferences, _currentTimerType);

                if (preselectSalaryCodeId == 0)
                    preselectSalaryCodeId = _settingsManager.GetSettingsLocal().SistLonnsart;
            }
            SelectedSalaryCode = SalaryCodes.FirstOrDefault(s => s.Id == preselectSalaryCodeId);
        }

        private void SetupMileageSalaryCodes()
        {
            // Kilometer-only codes, loaded without an order or an employee filter.
            var salarycodes = _salarysCodeManager.GetSalaryCodes(null, SalaryCodeFilteringType.KilometersOnly, new List<int>(), 0, 0);

            MileageSalaryCodes = new List<SalaryCodeViewModel>(salarycodes.Select(model => new SalaryCodeViewModel(model)));
            OnPropertyChanged(nameof(MileageSalaryCodes));

            SelectedMileageSalaryCode = MileageSalaryCodes.FirstOrDefault(s => s.Id == SelectedMileageSalaryCode?.Id);
            if (SelectedMileageSalaryCode == null)
            {
                PreselectMileageSalaryCode();
            }
        }

        /// <summary>
        /// Uses the record's mileage code when one exists, then the last code saved by Stop or
        /// Update, then the local SistLonnsart.
        /// </summary>
        private void PreselectMileageSalaryCode()
        {
            int preselectSalaryCodeId;
            if ((Context.Mode == ViewMode.Edit || Context.Mode == ViewMode.View) && _hcTimerModel?.MileageRecord != null)
            {
                preselectSalaryCodeId = _hcTimerModel.MileageRecord.SalaryCodeId;
            }
            else if (_sharedPreferences.LasUsedSalaryCodeForMileageTimer != 0)
            {
                preselectSalaryCodeId = _sharedPreferences.LasUsedSalaryCodeForMileageTimer;
            }
            else
            {
                preselectSalaryCodeId = _settingsManager.GetSettingsLocal().SistLonnsart;
            }

            SelectedMileageSalaryCode = MileageSalaryCodes.FirstOrDefault(s => s.Id == preselectSalaryCodeId);
        }

        /// <summary>
        /// Start and Stop titles depend on the timer type and double as the action button text.
        /// Stop mode always shows the stop icon, and Edit and View show a Save button with a done
        /// icon.
        /// </summary>
        private void SetupTitle()
        {
            string title = string.Empty;
            if (Context.Mode == ViewMode.Start)
            {
                switch (_currentTimerType)
                {
                    case TimerType.Travel: title = SharedStrings.StartTimer_TitleTravel; break;
                    case TimerType.Work: title = SharedStrings.StartTimer_TitleWork; break;
                    case TimerType.Break: title = SharedStrings.StartTimer_TitleBreak; break;
                };
            }
            else if (Context.Mode == ViewMode.Stop)
            {
                switch (_currentTimerType)
                {
                    case TimerType.Travel: title = SharedStrings.StopTimer_TitleTravel; break;
                    case TimerType.Work: title = SharedStrings.StopTimer_TitleWork; break;
                    case TimerType.Break: title = SharedStrings.StopTimer_TitleBreak; break;
                };
            }
            else
            {
                title = SharedStrings.SimpleTimers_TimeEntry;
            }

            if (Context.Mode == ViewMode.Start || Context.Mode == ViewMode.Stop)
            {
                switch (_currentTimerType)
                {
                    case TimerType.Travel: DoActionIcon = Graphics.Forms.CarSedanWhite; break;
                    case TimerType.Work: DoActionIcon = Graphics.Forms.StopwatchWhite; break;
                    case TimerType.Break: DoActionIcon = Graphics.Forms.CupWhite; break;
                }
                if (Context.Mode == ViewMode.Stop)
                {
                    DoActionIcon = Graphics.Forms.StopTimer;
                }
                DoActionText = title;
            }
            else
            {
                DoActionIcon = Graphics.ListItem.Done;
                DoActionText = SharedStrings.Common_Save;
            }

            NavigationBarVM.Title = title;
            OnPropertyChanged(nameof(DoActionText));
            OnPropertyChanged(nameof(DoActionIcon));
        }
    }
}
