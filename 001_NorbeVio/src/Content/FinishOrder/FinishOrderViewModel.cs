/*
 * Validates an order, collects a repair cause and a finish date, and then finishes the order. On
 * initialization and on every reactivation it reloads the order, re-initializes every rule view
 * model with it and keeps the rules whose Validate returns true as ActiveValidationRules. IsValid
 * is true only when no active rule is high severity, the repair cause is acceptable and the
 * checked finish date is valid; it gates OkCommand. Ok may first open the customer signature
 * screen, and a signed result resumes in Finish, which may show the real-start-date dialog before
 * FinishOrderImpl records the order as finished. FinishOrderImpl then either opens the sync screen
 * at the root, or schedules notifications and navigates back. If continuous timers are in use and
 * the active timer belongs to this order, FinishOrderImpl instead opens the next-action screen,
 * whose result calls FinishOrderImpl again.
 */
namespace NorbeVio.Content.FinishOrder
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;
    using Core.ViewModels;
    using NorbeVio.Bll.Enums;
    using NorbeVio.Bll.Interfaces;
    using NorbeVio.Bll.Models;
    using NorbeVio.Content.CommonItemContent;
    using NorbeVio.Content.FinishOrder.ValidationRules;
    using NorbeVio.Content.InstallationList;
    using NorbeVio.Content.SetRealStartDate;
    using NorbeVio.Content.Shared;
    using NorbeVio.Content.Signature;
    using NorbeVio.Core.Extensions;
    using NorbeVio.Core.Helpers;
    using NorbeVio.Dal.Enums;
    using NorbeVio.Resource.LocalizedStrings;
    using NorbeVio.Services.EventNotification;
    using NorbeVio.Content.Timer;
    using NorbeVio.Sync.Enums;
    using Newtonsoft.Json;

    public class FinishOrderViewModel : NavigationContentViewModel<FinishOrderViewModel.FinishOrderParams>, 
        IAcceptsResult<SignatureViewModel.ScreenResult>,
        IAcceptsResult<NextActionViewModel.ScreenResult>,
        IAcceptsResult<InstallationListViewModel.ScreenResult>
    {
        /// <summary>
        /// The injected services are marked JsonIgnore so Json.NET skips them when this view model
        /// is serialized; the rule lists and picker state below have no such attribute.
        /// </summary>
        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly IFinishOrderManager _finishOrderManager;

        [JsonIgnore]
        private readonly IChecklistManager _checklistManager;

        [JsonIgnore]
        private readonly ISyncHelper _syncHelper;

        [JsonIgnore]
        private readonly ITimerManager _timerManager;

        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;

        /// <summary>
        /// Built once in the constructor and never replaced; each entry is re-initialized with
        /// fresh order data before the list is filtered again.
        /// </summary>
        private readonly List<OrderBaseValidationRuleViewModel> _allValidationRules;

        private bool _isRepairCauseVisible;

        private List<PickerItemModel> _repairCauseCategories;

        private PickerItemModel _selectedRepairCause;

        private List<DateTimeViewModel> _finishDateItems;

        private bool _areFinishDateItemsVisible;

        /// <summary>
        /// The subset of _allValidationRules whose Validate returned true at the last refresh, in
        /// the same order as the full list.
        /// </summary>
        private List<OrderBaseValidationRuleViewModel> _activeValidationRules;

        public bool IsRepairCauseVisible
        {
            get { return _isRepairCauseVisible; }
            set { SetField(ref _isRepairCauseVisible, value, nameof(IsRepairCauseVisible)); }
        }

        public List<PickerItemModel> RepairCauseCategories
        {
            get { return _repairCauseCategories; }
            set { SetField(ref _repairCauseCategories, value, nameof(RepairCauseCategories)); }
        }

        public PickerItemModel SelectedRepairCause
        {
            get { return _selectedRepairCause; }
            set
            {
                // Only when SetField returns true does the setter raise the dependent
                // IsRepairCauseValid notification and recompute IsValid.
                if (SetField(ref _selectedRepairCause, value, nameof(SelectedRepairCause)))
                {
                    OnPropertyChanged(nameof(IsRepairCauseValid));
                    EvaluateIsValid();
                }
            }
        }

        public List<DateTimeViewModel> FinishDateItems
        {
            get { return _finishDateItems; }
            set { SetField(ref _finishDateItems, value, nameof(FinishDateItems)); }
        }

        public bool AreFinishDateItemsVisible
        {
            get { return _areFinishDateItemsVisible; }
            set { SetField(ref _areFinishDateItemsVisible, value, nameof(AreFinishDateItemsVisible)); }
        }

        /// <summary>
        /// A hidden picker never blocks. A visible picker needs a selection whose Id is not 0, and
        /// Id 0 is the None option inserted by InitializeRepairCause. For example, a visible picker
        /// with None selected gives false, so OkCommand is disabled.
        /// </summary>
        public bool IsRepairCauseValid => !IsRepairCauseVisible || (SelectedRepairCause != null && SelectedRepairCause.Id != 0);

        /// <summary>
        /// All returns true on an empty list, so having no active rules never blocks finishing.
        /// ActiveValidationRules must be assigned before anything calls EvaluateIsValid, which is
        /// why OnInitializeAsync sets it before InitializeRepairCause.
        /// </summary>
        public bool NoHighPriorityRulesActive => ActiveValidationRules.All((rule) => !rule.IsHighSeverity);

        /// <summary>
        /// The comparison with true treats a null result from either null-conditional as valid. A
        /// missing list (date correction off) or no checked item passes, and only a checked item
        /// whose IsValueInvalid is true fails.
        /// </summary>
        private bool IsSelectedFinishDateValid => FinishDateItems?.FirstOrDefault(model => model.Checked)?.IsValueInvalid != true;

        public List<OrderBaseValidationRuleViewModel> ActiveValidationRules
        {
            get { return _activeValidationRules; }
            private set
            {
                SetField(ref _activeValidationRules, value, nameof(ActiveValidationRules));
                EvaluateIsValid(); // Must be evaluated because of IsValid check in OkCommand
            }
        }

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public FinishOrderViewModel(
            MenuController menuController,
            IOrderManager orderManager,
            IInstallationManager installationManager,
            IFinishOrderManager finishOrderManager,
            IOrderMenuItemVisibilityProvider orderMenuItemVisibilityProvider,
            IChecklistManager checklistManager,
            ISyncHelper syncHelper,
            ISettingsManager settingsManager,
            IEventNotificationService eventNotificationService,
            ITimerManager timerManager)
            : base(menuController)
        {
            _orderManager = orderManager;
            _finishOrderManager = finishOrderManager;
            _checklistManager = checklistManager;
            _syncHelper = syncHelper;
            _settingsManager = settingsManager;
            _eventNotificationService = eventNotificationService;
            _timerManager = timerManager;

            NavigationBarVM.CanGoBack = true;

            // The rules share this screen's Navigation and Dialog.
            // ServiceTasksCompletedRuleViewModel also gets the installation and order managers,
            // and the two timer rules get the timer manager.
            _allValidationRules = new List<OrderBaseValidationRuleViewModel>()
            {
                new ContinuousTimersRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider, timerManager),
                new DeclarationOfConformityEmptyRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new HoursCostsWithZeroAmountRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new MaterialWithZeroAmountRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new MisingCustomerSignatureRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new MisingUserSignatureRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new NoChecklistsRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new NoHoursAndCostsOnOrderRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new NoMaterialsOnOrderRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new NotFinishedAppointmentsRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new ParticipantsNotFinishedRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new PurchaseOrderNotReceivedRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new ServiceTasksCompletedRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, installationManager, orderMenuItemVisibilityProvider, orderManager),
                new SimpleTimersRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider, _timerManager),
                new UnfinishedChecklistsRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new UnfinishedMaterialRegistrationsRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider),
                new NoDescriptionsOnOrderRuleViewModel(Navigation, Dialog, _settingsManager, _finishOrderManager, orderMenuItemVisibilityProvider)
            };

            // CanExecute reads IsValid, and the IsValidChanged handler raises CanExecuteChanged so
            // the button follows every EvaluateIsValid result.
            OkCommand = new CustomCommand(async () => await ExecuteOkCommand(), () => IsValid);
            IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();
            // Cancelling returns this order's id with isOrderStateChanged false.
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync(new ScreenResult(Context.OrderId, false)));
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            OrderModel order = _orderManager.GetOrderModel(Context.OrderId);
            NavigationBarVM.Title = Context.OrderId.ToString();

            // The rules are initialized and filtered before the repair cause picker is set up,
            // because SelectedRepairCause's setter calls EvaluateIsValid, which reads
            // ActiveValidationRules.
            InitAllValidationRules(order);
            ActiveValidationRules = _allValidationRules.Where(model => model.Validate()).ToList();

            var repairCauseCategories = _finishOrderManager.GetRepairCauseCategories();
            InitializeRepairCause(repairCauseCategories, order);
            InitializeFinishDates(order);
        }

        private void InitializeFinishDates(OrderModel order)
        {
            // The picker appears only when AllowDateCorrection is 1. Otherwise FinishDateItems
            // stays null and FinishOrderImpl finishes with DateTime.Now.
            AreFinishDateItemsVisible = _settingsManager.GetSettings().AllowDateCorrection == 1;

            var withAutoSyncInnstillinger = (AutoSyncInnstillinger)_settingsManager.GetSettings().AutoSyncInnstillinger;
            var autoSyncOrderStartSelected = withAutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.AutoSyncActivateOrder);
            if (AreFinishDateItemsVisible)
            {
                var hasPlannedTime = order.FinishDate != null;

                // Comparisons with a null DateTime? evaluate to false. So with auto-sync on and
                // ActualStartDate null, the first clause fails and only a past StartDate together
                // with a planned FinishDate adds the Now option.
                var needsCurrentTime = (autoSyncOrderStartSelected && order.ActualStartDate <= DateTime.Now)
                    || (order.StartDate <= DateTime.Now && hasPlannedTime);

                var finishDateItemsList = new List<DateTimeViewModel>();

                DateTime otherTime;

                // The Other item defaults to the start date (actual when auto-sync on activation
                // is set, planned otherwise) when it is not in the future, else to now. For
                // example, a StartDate of tomorrow gives DateTime.Now.
                if (autoSyncOrderStartSelected)
                {
                    otherTime = order.ActualStartDate != null && order.ActualStartDate <= DateTime.Now ? order.ActualStartDate.Value : DateTime.Now;
                }
                else
                {
                    otherTime = order.StartDate != null && order.StartDate <= DateTime.Now ? order.StartDate.Value : DateTime.Now;
                }

                DateTimeViewModel currentTimeViewModel = null;
                DateTimeViewModel plannedTimeViewModel = null;
                // The last argument is the same start date used for otherTime, possibly null.
                var otherTimeViewModel = new DateTimeViewModel(SharedStrings.FinishOrder_Other, otherTime, true, autoSyncOrderStartSelected ? order.ActualStartDate : order.StartDate);

                // Items are added in the order Now, Planned, Other. Other is always present and
                // always last.
                if (needsCurrentTime)
                {
                    currentTimeViewModel = new DateTimeViewModel(SharedStrings.FinishOrder_Now, DateTime.Now);
                    finishDateItemsList.Add(currentTimeViewModel);
                }

                if (hasPlannedTime)
                {
                    plannedTimeViewModel = new DateTimeViewModel(SharedStrings.FinishOrder_Planned, order.FinishDate.Value);
                    finishDateItemsList.Add(plannedTimeViewModel);
                }
                else if (!finishDateItemsList.Any())
                {
                    otherTimeViewModel.IsTextVisible = false;
                }

                finishDateItemsList.Add(otherTimeViewModel);

                // Default selection: Now when auto-sync on activation is set and Now exists;
                // otherwise Planned when it exists and the flag is not set; otherwise Other. For
                // example, with the flag off and a FinishDate, Planned is checked, and with the
                // flag on but no Now item, Other is checked.
                if (needsCurrentTime && currentTimeViewModel != null && autoSyncOrderStartSelected)
                {
                    currentTimeViewModel.Checked = true;
                }
                else if (hasPlannedTime && plannedTimeViewModel != null && !_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.AutoSyncActivateOrder))
                {
                    plannedTimeViewModel.Checked = true;
                }
                else
                {
                    otherTimeViewModel.Checked = true;
                }

                // Handlers are attached after the default item is checked, so that initial check
                // does not run ResetSelection; afterwards checking one item unchecks the rest.
                foreach (var finishDateItem in finishDateItemsList)
                {
                    finishDateItem.ItemChecked += OnFinishDateViewModelChecked;
                }

                FinishDateItems = finishDateItemsList;
            }
        }

        private void InitializeRepairCause(List<PickerItemModel> repairCauseCategories, OrderModel order)
        {
            var isMainParticipant = order.IsMainParticipant;
            var isKsoOrder = order.Type == OrderType.Repair;

            // The picker is shown only for the main participant of a Repair order when at least
            // one category exists.
            IsRepairCauseVisible = isMainParticipant && isKsoOrder && repairCauseCategories.Any();

            if (IsRepairCauseVisible)
            {
                var noneOption = new PickerItemModel(0, SharedStrings.General_None);
                // None with Id 0 is inserted at the front of the list that was passed in. If
                // order.RepairCauseId matches no category, or is 0, None is selected, and
                // IsRepairCauseValid then stays false until a real cause is picked.
                repairCauseCategories.Insert(0, noneOption);
                RepairCauseCategories = repairCauseCategories;
                var selectedRepairCauseItem = repairCauseCategories.FirstOrDefault(model => model.Id == order.RepairCauseId);
                SelectedRepairCause = selectedRepairCauseItem ?? noneOption;
            }
        }

        private void OnFinishDateViewModelChecked(object sender, EventArgs e) => ResetSelection((DateTimeViewModel)sender);

        private void ResetSelection(DateTimeViewModel ignoredTime)
        {
            // Keeps a single checked item, then recomputes IsValid because the newly checked item
            // may carry an invalid value.
            foreach (DateTimeViewModel model in FinishDateItems.Where(model => model != ignoredTime))
            {
                model.Checked = false;
            }

            EvaluateIsValid();
        }

        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            // Returning from any screen re-runs all rules against freshly loaded data, so the
            // active list and IsValid reflect changes made elsewhere.
            UpdateValidationRules();
        }

        private void UpdateValidationRules()
        {
            OrderModel order = _orderManager.GetOrderModel(Context.OrderId);

            InitAllValidationRules(order);
            ActiveValidationRules = _allValidationRules.Where(model => model.Validate()).ToList();
        }

        private void InitAllValidationRules(OrderModel order)
        {
            // One finish-order model is loaded and shared by every rule in this pass.
            FinishOrderModel finishOrderModel = _finishOrderManager.GetFinishOrderModel(Context.OrderId);

            foreach (var rule in _allValidationRules)
            {
                rule.Init(order, finishOrderModel);
            }
        }

        private void EvaluateIsValid()
        {
            IsValid = NoHighPriorityRulesActive && IsRepairCauseValid && IsSelectedFinishDateValid;
        }

        private async Task ExecuteOkCommand()
        {
            // IsValid is checked again here as well as in CanExecute. A fresh finish-order model
            // is loaded so the signature check sees the current state.
            if (IsValid)
            {
                int orderId = Context.OrderId;
                FinishOrderModel finishOrderModel = _finishOrderManager.GetFinishOrderModel(orderId);

                // When a customer signature is still needed, finishing stops here and resumes in
                // the SignatureViewModel ReactivateAsync overload once a signature is captured.
                if (finishOrderModel.IsMainParticipant && IsCustomerSignatureNeeded(finishOrderModel))
                {
                    var signatureParameters = new SingleSignatureParameters(SignatureType.Order_Customer, orderId, orderId, null, true);

                    await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(signatureParameters);
                    return;
                }

                await Finish(finishOrderModel);
            }
        }

        public async Task ReactivateAsync(SignatureViewModel.ScreenResult result)
        {
            // Rules are refreshed whatever the result. Finish runs only for a signed result whose
            // context is SingleSignatureParameters of type Order_Customer with HandleResult set,
            // which is the kind ExecuteOkCommand sends.
            await OnReactivateAsync();

            if (result.IsSigned)
            {
                if (result.Context is SingleSignatureParameters signatureParameters 
                    && signatureParameters.SignatureType == SignatureType.Order_Customer
                    && signatureParameters.HandleResult)
                {
                    int orderId = Context.OrderId;
                    FinishOrderModel finishOrderModel = _finishOrderManager.GetFinishOrderModel(orderId);

                    await Finish(finishOrderModel);
                }
            }
        }

        public async Task ReactivateAsync(NextActionViewModel.ScreenResult result)
        {
            // A finalize request goes straight to FinishOrderImpl, skipping the signature and
            // real-start-date steps, and passes ForceFullSync through. IsBusy is set around the
            // call.
            if (result.RequestsProcessFinalize)
            {
                IsBusy = true;
                FinishOrderModel finishOrderModel = _finishOrderManager.GetFinishOrderModel(Context.OrderId);
                await FinishOrderImpl(finishOrderModel, forceFullSync: result.ForceFullSync);
                IsBusy = false;
            }
        }

        private async Task Finish(FinishOrderModel finishOrderModel)
        {
            // A true result means the real-start-date dialog must be shown. FinishOrderImpl is
            // then passed as the dialog's callback, so when it runs depends on
            // SetRealStartDateHelper.
            var shouldSegue = await _orderManager.TrySetRealStartDateForOrderAsync(finishOrderModel.OrderId, true, _syncHelper, Dialog);
            if (shouldSegue)
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, Context.OrderId,
                    async () => await FinishOrderImpl(finishOrderModel));
            }
            else
            {
                await FinishOrderImpl(finishOrderModel);
            }
        }

        private async Task FinishOrderImpl(FinishOrderModel finishOrderModel, bool forceFullSync = false)
        {
            if (_settingsManager.GetSettings().TmsAndContinuousTimersInUse)
            {
                // While continuous timers are in use and the active timer belongs to this order,
                // nothing is recorded here. The next-action screen opens instead, and its result
                // calls FinishOrderImpl again through ReactivateAsync.
                var activeOrdreId = _timerManager.GetActiveTimerInfo()?.OrderId;
                if (activeOrdreId == Context.OrderId)
                {
                    var ndp = new NextActionViewModel.NavigationData(Context.OrderId, false, null);

                    await Navigation.NavigateToAsync<NextActionViewModel, NextActionViewModel.NavigationData>(ndp);
                    return;
                }
            }

            // First expects a checked item, which InitializeFinishDates provides by checking one
            // item up front.
            var finishDate = AreFinishDateItemsVisible
                ? _finishDateItems.First(model => model.Checked).Date
                : DateTime.Now;

            // A hidden picker sends 0; otherwise the selected Id is cast to int.
            var repairCauseId = IsRepairCauseVisible
                ? (int)SelectedRepairCause.Id
                : 0;

            // The chosen date and repair cause are stored before the order is marked finished.
            _finishOrderManager.PreFinishOrder(finishOrderModel.OrderId, finishDate, repairCauseId);

            // Sign-later mode applies only to the main participant: SignatureNoReason is 1, or the
            // checklist manager reports checklists to sign later for this order.
            var isSignLaterMode = finishOrderModel.IsMainParticipant && IsSignLaterMode(finishOrderModel);
            if (isSignLaterMode)
            {
                _finishOrderManager.FinishOrderWithNoSignature(finishOrderModel.OrderId);
            }
            else
            {
                _finishOrderManager.MarkOrderAsFinished(finishOrderModel.OrderId);
            }

            var syncMethod = (AutoSyncInnstillinger) _settingsManager.GetSettings().AutoSyncInnstillinger;
            var doSync = syncMethod.HasFlag(AutoSyncInnstillinger.AutoSyncOrderFinished);
            // Negative order ids are not counted as server tasks, so they never start the
            // task-status sync.
            var isTaskFromServer = finishOrderModel.OrderId >= 0;
            var doSyncTaskStatus = syncMethod.HasFlag(AutoSyncInnstillinger.AutoSyncTaskStatusChanged);


            // A forced sync, or auto-sync on finish outside sign-later mode, opens the sync screen
            // at the navigation root and returns. That path skips notification scheduling and the
            // ScreenResult. For example, with the flag set in sign-later mode, execution falls
            // through.
            if (forceFullSync || (doSync && !isSignLaterMode))
            {
                await Navigation.NavigateToRootAsync<Sync.SyncViewModel, Sync.SyncViewModel.SyncParameters>(
                    new Sync.SyncViewModel.SyncParameters(SyncType.Synchronize));
                return;
            }

            if (isTaskFromServer && doSyncTaskStatus)
            {
                // Runs without awaiting, so back navigation does not wait for the task status
                // update.
                ThreadHelper.FireAndForget(() => _syncHelper.ChangeAllNotFinishedTaskStatusAsync(finishOrderModel.OrderId));
            }

            _eventNotificationService.ScheduleNotifications();
            // This is the only place that returns isOrderStateChanged true.
            await Navigation.NavigateBackAsync(new ScreenResult(Context.OrderId, true));
        }

        private bool IsCustomerSignatureNeeded(FinishOrderModel finishOrderModel)
        {
            // A signature is needed only when it is required, no customer signature date exists,
            // and SignatureNoReason is 0. For example, SignatureNoReason 1 skips the screen and,
            // for the main participant, selects sign-later mode.
            return finishOrderModel.CustomerSignatureRequired
                   && !finishOrderModel.SignatureDateCustomer.HasValue
                   && finishOrderModel.SignatureNoReason == 0;
        }

        private bool IsSignLaterMode(FinishOrderModel finishOrderModel)
        {
            return finishOrderModel.SignatureNoReason == 1
                   || _checklistManager.HasChecklistsToSignLater(finishOrderModel.OrderId);
        }

        public async Task ReactivateAsync(InstallationListViewModel.ScreenResult result)
        {
            // back button pressed
            if(result == null || result.InstallationId == 0)
                return;

            var ndp = new CommonItemContentServiceTasksViewModel.NavigationDataServiceTasks
            {
                OrderId = Context.OrderId,
                InstallationId = result.InstallationId
            };

            await Navigation.NavigateToAsync<CommonItemContentServiceTasksViewModel, CommonItemContentViewModel.NavigationData>(ndp);
        }

        /// <summary>
        /// Carries the order id this screen reads from Context throughout.
        /// </summary>
        public class FinishOrderParams
        {
            public FinishOrderParams(int orderId)
            {
                OrderId = orderId;
            }

            public int OrderId { get; set; }
        }

        /// <summary>
        /// Returned when navigating back. IsOrderStateChanged is true after a completed finish and
        /// false on cancel.
        /// </summary>
        public class ScreenResult
        {
            public ScreenResult(int orderId, bool isOrderStateChanged)
            {
                OrderId = orderId;
                IsOrderStateChanged = isOrderStateChanged;
            }

            public int OrderId { get; }
            public bool IsOrderStateChanged { get; }
        }
    }
}
