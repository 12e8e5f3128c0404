/*
 * Shows the service tasks of one order and installation as a checklist, built on the shared
 * common-item content base. PopulateCommonItemModel loads the task model into _commonItemModel.
 * GetItems turns its items into item view models, filtering them when finished tasks are hidden,
 * and adds history from other orders when local history exists or a reload is forced. Saves write
 * through the service tasks manager and may then prune finished tasks from Items. Toggling
 * FinishedTasksHidden rebuilds the list, and Installation table changes refresh the floating
 * buttons.
 */
namespace NorbeVio.Content.CommonItemContent
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Threading.Tasks;
    using System.Windows.Input;

    using NorbeVio.Bll.Converters;
    using NorbeVio.Bll.Enums;
    using NorbeVio.Bll.Interfaces;
    using NorbeVio.Bll.Models;
    using NorbeVio.Bll.Models.EquipmentHistory;
    using NorbeVio.Bll.SharedPreferences;
    using NorbeVio.Content.ChecklistItemDetails;
    using NorbeVio.Content.CommonItemDetails;
    using NorbeVio.Content.ServiceReport;
    using NorbeVio.Content.SetRealStartDate;
    using NorbeVio.Content.Shared;
    using NorbeVio.Content.Timer;
    using NorbeVio.Core.Enums;
    using NorbeVio.Core.Helpers;
    using NorbeVio.Core.Messaging;
    using NorbeVio.Core.ViewModels;
    using NorbeVio.Dal.Enums;
    using NorbeVio.Resource.LocalizedStrings;
    using NorbeVio.Services.EventNotification;
    using NorbeVio.Services.TakePicture;
    using NorbeVio.Shared;
    using NorbeVio.Wizards.OrderWizard;

    [MasterViewModel]
    public class CommonItemContentServiceTasksViewModel : CommonItemContentViewModel
    {
        /// <summary>
        /// Service task records from orders other than the current one, set by LoadHistoryData;
        /// ShowDetailsForm filters them by task type when in history mode.
        /// </summary>
        private List<ServiceTaskItemModel>
            _historyItems;

        /// <summary>
        /// When true, GetItems and RemoveFinishedTasks drop tasks that
        /// ItemShowWhenFinishedTaskHidden rejects.
        /// </summary>
        private bool _finishedTasksHidden;

        public class NavigationDataServiceTasks : NavigationData
        {
        }

        private ICommand _serviceReportCommand;
        /// <summary>
        /// Collects Installation table changes; it is created in the constructor and read in
        /// ProcessDatabaseChanges.
        /// </summary>
        private readonly TableChangeCollector _installationChangesCollector;

        public CommonItemContentServiceTasksViewModel(ISharedPreferences sharedPreferences,
            MenuController menuController, TimerMenuController timerMenuController,
            ISettingsManager settingsManager,
            IOrderManager orderManager, ITakePictureService takePictureService, ISyncHelper syncHelper,
            IOrderWizardLauncher orderWizardLauncher, 
            IEventNotificationService eventNotificationService,
            IEquipmentHistoryManager equipmentHistoryManager, 
            IInstallationManager installationManager,
            IServiceTasksManager serviceTasksManager)
            : base(sharedPreferences, menuController, timerMenuController, settingsManager,
                orderManager, takePictureService, syncHelper, orderWizardLauncher, eventNotificationService,
                equipmentHistoryManager, 
                installationManager, serviceTasksManager)
        {
            // Subscribing here lets installation edits refresh floating button visibility without
            // a full reload.
            _installationChangesCollector = SubscribeTableChanges("Installation");
        }

        public bool FinishedTasksHidden
        {
            get => _finishedTasksHidden;
            set
            {
                // Work runs only when SetField reports a change. UpdateItemsAsync is not awaited,
                // so the setter returns before Items is replaced.
                if (SetField(ref _finishedTasksHidden, value))
                {
                    ThreadHelper.FireAndForget(() => CloseListDetails());
                    UpdateItemsAsync();
                }
            }
        }

        public override bool IsFinishedTasksHiddenVisible => true;

        protected override bool IsServiceTasks => true;

        /// <summary>
        /// Created lazily on first access and reused afterwards.
        /// </summary>
        public ICommand ServiceReportCommand => _serviceReportCommand ?? (_serviceReportCommand =
                                                   new CustomCommand(async () => await ShowServiceReportCommandHandler()));

        protected override void PopulateCommonItemModel()
        {
            // Replaces the shared model that GetItems, RemoveFinishedTasks and SaveItemAsync read.
            _commonItemModel = _serviceTasksManager.GetServiceTaskItemsForCommonScreen(Context.OrderId, Context.InstallationId);
        }

        protected override async Task<ObservableCollection<CommmonItemContentItemViewModel>> GetItems(bool forceReloadHistoryData)
        {
            // When finished tasks are hidden, an item is kept if ItemShowWhenFinishedTaskHidden
            // accepts it, judged against the full item list, or if it is a group. Groups are
            // always kept here, and RemoveFinishedTasks later drops headers left without tasks.
            // Items become read-only when the model has a customer signature and the
            // ChecklistSignedReadonly setting is on. Each state behavior routes its changes to
            // HandleStateChange.
            ObservableCollection<CommmonItemContentItemViewModel> items =
                new ObservableCollection<CommmonItemContentItemViewModel>(
                    _commonItemModel.Items.Where(model =>
                        !FinishedTasksHidden || model.ItemShowWhenFinishedTaskHidden(_commonItemModel.Items) ||
                        model.Type == ChecklistItemType.Group)
                    .Select(model =>
                        new CommmonItemContentItemViewModel(model,
                            _checkboxStateBehaviorResolver.GetStateBehavior(model,
                                async (updateResponse, item) => await HandleStateChange(updateResponse, item)), _commonItemModel.HasCustomerSignature && SettingsManager.GetSettings().ChecklistSignedReadonly,CommmonItemContentItemViewModel.CommmonItemTypeEnum.ServiceTask)));

            // History is only added when a reload is forced or the equipment already has local
            // service task history.
            if (forceReloadHistoryData || _equipmentHistoryManager.HasLocalServiceTasksHistoricalData(_commonItemModel.EquipmentId))
            {
                // The new collection is passed explicitly because Items has not been assigned yet.
                await LoadHistoryData(forceReloadHistoryData, items);
            }
            return items;
        }

        protected override async Task UpdateItemsImplAsync()
        {
            // Items is rebuilt from the current model before the base update runs, without forcing
            // a history reload.
            Items = await GetItems(false);
            await base.UpdateItemsImplAsync();
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // Falls back to the localized service tasks title when there is no linked installation
            // or its equipment name is null.
            NavigationBarVM.Title = LinkedInstallationModel?.EquipmentName ?? SharedStrings.Service_Tasks;
        }

        protected override void UpdateFloatingButtonsVisibility()
        {
            base.UpdateFloatingButtonsVisibility();

            // Each SetVisibility call gets a show callback and a hide callback; the helper decides
            // which one runs.
            FloatingButtonsVisibilityHelper fabVisibilityHelper = new FloatingButtonsVisibilityHelper();
            fabVisibilityHelper.SetVisibility(
                () => CanShowEquipmentHistory = true, 
                () => CanShowEquipmentHistory = false);
            fabVisibilityHelper.SetVisibility(
                () => CanShowServiceReport = true,
                () => CanShowServiceReport = false);
        }

        protected override async Task LoadHistoryData(bool forceReload = false, ObservableCollection<CommmonItemContentItemViewModel> items = null)
        {
            // Callers that pass no collection, such as a plain history reload, work on the current
            // Items.
            items = items ?? Items;
            var history = await _equipmentHistoryMenuHandler.Handle(manager => manager.GetServiceTasksHistoryData(Context.InstallationId, forceReload));
            if (history != null)
            {
                // Records from this order are excluded, so only other orders supply historical
                // values.
                _historyItems = history.Items.Where(model => model.OrderId != Context.OrderId).ToList();
                if (_historyItems.Any())
                {
                    if (items.Count > 0)
                    {
                        // The discrepancy items of the first current item are copied to every
                        // history record. This step is skipped when the list is empty, because
                        // items[0] would fail.
                        _historyItems.ForEach(item => item.DiscrepancyItems = items[0].Model.ServiceTaskDiscrepancyItems);
                    }

                    foreach (CommmonItemContentItemViewModel taskListItemViewModel in items)
                    {
                        // The newest record of the same task type wins. For example, with two
                        // records of type 7, the one with the later Date fills HistoricalInfo.
                        ServiceTaskItemModel log = _historyItems.Where(item => item.TypeId == taskListItemViewModel.Model.ServiceTaskTaskType).OrderByDescending(item => item.Date).FirstOrDefault();
                        if (log != null)
                        {
                            taskListItemViewModel.HistoricalInfo = new NorbeVio.Controls.HistoricalInfo
                            {
                                Date = log.Date,
                                Value = log.StateText,
                                MeasuringValue = log.MeasuringValue,
                                MeasuringValueUnit = log.Units,
                                Comment = log.Comment
                            };
                        }
                    }

                    HistorySyncDateTimeText = $"{SharedStrings.Common_StatusLastUpdate} {DateHelper.GetDateStringWithOptionalYear(history.SyncDateTime, descriptive: true, allowHours: true)}";
                    // History mode is switched on only when at least one record from another order
                    // exists.
                    IsHistoryMode = true;
                }
                else if (forceReload)
                {
                    // This message appears only on a forced reload, so automatic loads with no
                    // history stay silent. A null history result shows nothing at all.
                    await Dialog.ShowMessage(SharedStrings.EquipmentHistory_NoHistoryFound, SharedStrings.Common_Sorry);
                }
            }
        }

        protected override void OnItemsChanged(ObservableCollection<CommmonItemContentItemViewModel> oldValue, ObservableCollection<CommmonItemContentItemViewModel> newValue)
        {
            // Pruning happens before the base handler, so the base handler sees the reduced
            // collection.
            RemoveFinishedTasks();
            base.OnItemsChanged(oldValue, newValue);
        }

        private void RemoveFinishedTasks()
        {
            if (!FinishedTasksHidden)
            {
                return;
            }
            // Iterating a snapshot lets items be removed from the ObservableCollection without
            // breaking the enumeration.
            foreach (var item in Items.ToList())
            {
                if (!item.IsHeader && !item.Model.ItemShowWhenFinishedTaskHidden(_commonItemModel.Items))
                {
                    Items.Remove(item);
                }
            }
            // In this second pass, a header is removed when the first item in the collection with
            // a greater Position and the same group name (compared case-insensitively) is missing
            // or is itself a header. That happens when the first pass left the group without
            // tasks.
            foreach (var normalItem in Items.ToList())
            {
                if (normalItem.IsHeader)
                {
                    CommmonItemContentItemViewModel nextRealItem = Items.FirstOrDefault(item => item.Position > normalItem.Position && string.Equals(item.Model.GroupName, normalItem.GroupName, System.StringComparison.OrdinalIgnoreCase));
                    if (nextRealItem == null || nextRealItem.IsHeader)
                    {
                        Items.Remove(normalItem);
                    }
                }
            }
        }

        private void RemoveItemIfDone(CommonItemContentItemModel serviceTask)
        {
            // Returns without doing anything when there are no items or no task.
            if (Items == null || serviceTask == null || Items.Count() == 0)
            {
                return;
            }
            // The work is posted to the main thread, so the item is looked up by Id when the work
            // runs. It is removed only if IsDone is then true, and RemoveFinishedTasks clears any
            // header this leaves empty.
            ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                CommmonItemContentItemViewModel serviceTaskItem = Items.FirstOrDefault(item => item.Id == serviceTask.Id);
                if (serviceTaskItem != null && serviceTaskItem.IsDone)
                {
                    Items.Remove(serviceTaskItem);
                    RemoveFinishedTasks();
                }
            });
        }

        private async Task ShowServiceReportCommandHandler()
        {
            // Opens the service report for the whole order.
            await Navigation.NavigateToAsync<ServiceReportViewModel, ServiceReportViewModel.NavigationData>(
                new ServiceReportViewModel.NavigationData(Context.OrderId, 0, false));
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                // Only the report entry is handled here; every other menu item goes to the base.
                case MenuItemModelId.CommonItemContentShowReport:
                    await ShowServiceReportCommandHandler();
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        protected override Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            // Only the Installation collector decides whether to refresh; the passed change list
            // is not consulted.
            if (_installationChangesCollector.GetChanges().Any())
            {
                UpdateFloatingButtonsVisibility();
            }
            return Task.CompletedTask;
        }

        protected override async Task ShowDetailsForm(CommmonItemContentItemViewModel viewModel)
        {
            // History items are filtered to the task's type in history mode and are null
            // otherwise. The save and state-change callbacks make the details screen save through
            // this view model's SaveItemAsync.
            await Navigation.NavigateToAsync<CommonItemServiceTaskDetailsViewModel, CommonItemDetailsViewModel.NavigationData>(
                new CommonItemServiceTaskDetailsViewModel.NavigationDataServiceTask
                {
                    NavigationController = _checklistNavigationController,
                    IsHistoryMode = IsHistoryMode,
                    CommonItemContent = viewModel,
                    OrderId = Context.OrderId,
                    InstallationId = Context.InstallationId,
                    HistoryItems = IsHistoryMode ? _historyItems.Where(model => model.TypeId == viewModel.Model.ServiceTaskTaskType).ToList() : null,
                    SaveCurrentItem = SaveItemAsync,
                    HandleModelStateChange = async (updateResponse, item) => await HandleStateChange(updateResponse, item),
                    Model = viewModel
                });
        }

        protected override async Task ShowSetRealStartDateDialog()
        {
            // The dialog appears only when the order start succeeds and no navigation is in
            // progress.
            bool isStarted = await _orderManager.TrySetRealStartDateForOrderAsync(Context.OrderId, true, _syncHelper, Dialog);
            var isNavigating = Navigation.Model?.IsNavigating ?? false;

            if (isStarted && !isNavigating)
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, Context.OrderId, () =>
                {
                    // The callback saves the currently shown item against the full list,
                    // reschedules notifications, and returns false.
                    if (_checklistNavigationController.CurrentItem is CommmonItemContentItemViewModel currentItem)
                    {
                        _serviceTasksManager.SaveCommonItemValue(_commonItemModel.Items, currentItem.Model);
                    }

                    _eventNotificationService.ScheduleNotifications();
                    return Task.FromResult(false);
                });
            }
        }

        protected override async Task SaveItemAsync(CommonItemContentItemModel model, bool showSetRealStartDateDialog)
        {
            // The base save runs first, then the manager stores the value against the full item
            // list.
            await base.SaveItemAsync(model, showSetRealStartDateDialog);

            _serviceTasksManager.SaveCommonItemValue(_commonItemModel.Items,
                model);

            // Removal is attempted only when finished tasks are hidden and this item no longer
            // qualifies. RemoveItemIfDone still requires IsDone before removing anything.
            if (FinishedTasksHidden && !model.ItemShowWhenFinishedTaskHidden(_commonItemModel.Items))
            {
                RemoveItemIfDone(model);
            }

            // The start date dialog comes last, after the value has been saved.
            if (showSetRealStartDateDialog)
            {
                await ShowSetRealStartDateDialog();
            }
        }
    }
}
