/*
 * Drives the checklist screen: it loads one checklist into `_commonItemModel`, builds a view model
 * for each item and can overlay answers from earlier orders on the same equipment. Timer-sourced
 * checklists read from and write to a repository built from in-memory navigation data instead of
 * the injected one. When the base class reports a list event, the screen compares the item state
 * with the finished flag. If every item is done, it starts a chain that asks for the user
 * signature first, then the customer signature, and finally finishes the checklist. Each step
 * returns through a `ReactivateAsync` overload when its signature screen closes, and the last step
 * finishes the checklist and navigates back.
 */
using NorbeVio.Bll;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.EquipmentHistory;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.ChecklistItemDetails;
using NorbeVio.Content.ChecklistList;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Content.CommonItemDetails;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Signature;
using NorbeVio.Content.Timer;
using NorbeVio.Controls;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Interfaces;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared;
using NorbeVio.Wizards.OrderWizard;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Syncfusion.DataSource.Extensions;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Content.CommonItemContent
{
    /// <summary>
    /// The three IAcceptsResult implementations pair with the three ReactivateAsync overloads
    /// below, one for each screen whose result is handled here.
    /// </summary>
    [MasterViewModel]
    public class CommonItemContentChecklistViewModel : CommonItemContentViewModel,
        IAcceptsResult<SignatureViewModel.ScreenResult>,
        IAcceptsResult<DocumentDetailsViewModel.ScreenResult>,
        IAcceptsResult<CommonItemDetailsViewModel.ScreenResult>
    {
        [JsonIgnore] private readonly IChecklistItemManager _checklistItemManager;

        [JsonIgnore] private readonly IChecklistManager _checklistManager;

        /// <summary>
        /// Not readonly because PopulateCommonItemModel replaces it for timer checklists; every
        /// later read and save goes through this field, so they all hit the same store.
        /// </summary>
        [JsonIgnore] private IChecklistRepository _checklistRepository;

        /// <summary>
        /// History entries from other orders, kept so ShowDetailsForm can hand them to the details
        /// screen while in history mode.
        /// </summary>
        private List<ChecklistListHistoryDataModel> _historyItems;
        private ICommand _cameraCommand;

        /// <summary>
        /// A customer signature is outstanding only when the model requires one and no customer
        /// signature date has been stored yet.
        /// </summary>
        private bool IsCustomerSignatureNeeded => _commonItemModel.CustomerSignatureRequired &&
                                                  _commonItemModel.SignatureDateCustomer is null;

        /// <summary>
        /// The user signature requirement comes from a permission flag in Settings, not from the
        /// checklist model.
        /// </summary>
        private bool IsUserSignatureNeeded => Settings.RettigheterFlags.SignaturKreves &&
                                              _commonItemModel.SignatureDateUser is null;

        /// <summary>
        /// Used by ShowToastAndNavigateBack; the screen only closes itself once neither signature
        /// is outstanding.
        /// </summary>
        private bool IsSignatureNeeded => IsCustomerSignatureNeeded || IsUserSignatureNeeded;

        /// <summary>
        /// Created on first access through ??=, so bindings always get the same command instance.
        /// </summary>
        public ICommand CameraCommand => _cameraCommand ??= new CustomCommand(async () => { await CameraCommandHandler(); });

        /// <summary>
        /// Collects changes to the "SluttReg" table; ProcessDatabaseChanges checks it before
        /// refreshing the floating buttons.
        /// </summary>
        private readonly TableChangeCollector _checklistChangesCollector;

        /// <summary>
        /// Explicit cast: any context that is not a NavigationDataChecklist throws
        /// InvalidCastException here.
        /// </summary>
        private NavigationDataChecklist ContextChecklist => (NavigationDataChecklist) Context;

        public override bool IsTimerChecklist => ContextChecklist.SourceType == ChecklistSourceType.Timer;

        /// <summary>
        /// The null-conditional chain makes a missing settings manager or missing local settings
        /// count as not collapsing.
        /// </summary>
        public override bool ShouldCollapseGroups => SettingsManager?.GetSettingsLocal()?.ChecklistCollapseGroups == true;

        /// <summary>
        /// Navigation payload for this screen; ChecklistInMemory builds the repository for Timer
        /// sources and is also passed along to every signature screen opened from here.
        /// </summary>
        public class NavigationDataChecklist : NavigationData
        {
            public ChecklistInMemory ChecklistInMemory { get; set; }
            public ChecklistSourceType SourceType { get; set; }
            public int ChecklistId { get; set; }
            public string Title { get; set; }
        }

        public CommonItemContentChecklistViewModel(ISharedPreferences sharedPreferences, MenuController menuController,
            TimerMenuController timerMenuController, ISettingsManager settingsManager, IChecklistItemManager checklistItemManager, IOrderManager orderManager,
            IChecklistManager checklistManager, ITakePictureService takePictureService, ISyncHelper syncHelper,
            IOrderWizardLauncher orderWizardLauncher, IEventNotificationService eventNotificationService,
            IEquipmentHistoryManager equipmentHistoryManager, IInstallationManager installationManager,
            IServiceTasksManager serviceTasksManager, IChecklistRepository checklistRepository)
            : base(sharedPreferences, menuController, timerMenuController, settingsManager, orderManager, takePictureService, syncHelper, orderWizardLauncher,
                eventNotificationService, equipmentHistoryManager, installationManager, serviceTasksManager)
        {
            _checklistItemManager = checklistItemManager;
            _checklistManager = checklistManager;
            _checklistRepository = checklistRepository;
            // Subscribed in the constructor so the collector already exists when the first
            // database change is processed.
            _checklistChangesCollector = SubscribeTableChanges("SluttReg");
        }

        protected override void UpdateFloatingButtonsVisibility()
        {
            // The visibility flags are bindable properties, so they are set on the main thread.
            ThreadHelper.BeginInvokeOnMainThread(() =>
            {
                base.UpdateFloatingButtonsVisibility();
                var visibilityHelper = new FloatingButtonsVisibilityHelper();
                // The camera is offered only while a model exists, no customer signature date is
                // set and the order is not locked.
                visibilityHelper.SetVisibility(() => IsCameraButtonVisible = _commonItemModel != null && !_commonItemModel.SignatureDateCustomer.HasValue && !_orderManager.IsOrderLocked(Context.OrderId), () => IsCameraButtonVisible = false);
                // A null property name raises change notification for all properties of the view
                // model.
                OnPropertyChanged(null);
                // `== true` makes a null model hide the equipment history button.
                visibilityHelper.SetVisibility(() => CanShowEquipmentHistory = _commonItemModel?.IsLinkedToNotNewEquipment == true, () => CanShowEquipmentHistory = false);
                // Repair quotes are never offered from a timer checklist.
                visibilityHelper.SetVisibility(() => CanCreateRepairQuote = !IsTimerChecklist && _installationManager.CanCreateRepairQuoteForInstallation(LinkedInstallationModel, null),
                    () => CanCreateRepairQuote = false);
            });
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // The timer button appears only for Standard checklists, so a checklist already opened
            // from a timer cannot start another one.
            NavigationBarVM.ShowTimerButton = ContextChecklist.SourceType == ChecklistSourceType.Standard;

            // A null or empty title falls back to the generic checklist list title.
            if (!string.IsNullOrEmpty(ContextChecklist.Title))
            {
                NavigationBarVM.Title = ContextChecklist.Title;
            }
            else
            {
                NavigationBarVM.Title = SharedStrings.ChecklistList_Title;
            }

            // `_commonItemModel` is dereferenced here, so it has to be populated by the time base
            // initialization returns. The snapshot lets ShowToastAndNavigateBack skip the
            // automatic close for a checklist that was already finished when opened.
            _checklistFinishedPreviously = _commonItemModel.IsFinished;
            // IsTimerChecklist is computed from the context, so the view is told explicitly to
            // re-read it.
            OnPropertyChanged(nameof(IsTimerChecklist));
        }

        protected override void PopulateCommonItemModel()
        {
            // Timer checklists swap in a repository built from the in-memory checklist before the
            // model is read, so the read below comes from that store.
            if (ContextChecklist.SourceType == ChecklistSourceType.Timer)
            {
                _checklistRepository = ContextChecklist.ChecklistInMemory.CreateRepository();
            }
            _commonItemModel = _checklistItemManager.GetChecklistById(ContextChecklist.ChecklistId, _checklistRepository);
        }

        protected override async Task LoadHistoryData(bool forceReload = false, ObservableCollection<CommmonItemContentItemViewModel> items = null)
        {
            // GetItems passes its freshly built collection before it becomes Items; other callers
            // fall back to the current Items.
            items ??= Items;
            var data = await _equipmentHistoryMenuHandler.Handle(
                manager => manager.GetChecklistHistoryData(_commonItemModel.EquipmentId, _commonItemModel.Type, forceReload));
            // A null result from the history handler leaves the items without historical info.
            if (data is null) return;
            // Entries from the current order and entries without any items are dropped.
            _historyItems = data.Items.Where(model => model.OrderId != Context.OrderId && model.Items != null && model.Items.Any()).ToList();
            if (_historyItems.Any())
            {
                foreach (var checklistContentItemViewModel in items)
                {
                    // First() cannot throw here because the list was checked to be non-empty. Only
                    // that first remaining entry is searched: if it lacks an item with a given Id,
                    // that item gets no HistoricalInfo even when a later entry has it. The
                    // anonymous object is never null, so the check below effectively tests Model.
                    var historyContentItem = _historyItems
                        .Select(model => new { Model = model.Items.FirstOrDefault(itemModel => itemModel.Id == checklistContentItemViewModel.Id), model.Date }).First();
                    if (historyContentItem?.Model != null)
                    {
                        checklistContentItemViewModel.HistoricalInfo = new HistoricalInfo()
                        {
                            Date = historyContentItem.Date,
                            Value = historyContentItem.Model.StateText,
                            MeasuringValue = historyContentItem.Model.MeasuringValue
                        };
                    }
                }
                HistorySyncDateTimeText = $@"{SharedStrings.Common_StatusLastUpdate} {data.SyncDateTime.GetDateStringWithOptionalYear(true, true)}";
                // History mode is switched on only when at least one usable history entry exists.
                IsHistoryMode = true;
            }
            else if (forceReload)
            {
                // The no-history message appears only on an explicit reload; passive loads stay
                // silent.
                await Dialog.ShowMessage(SharedStrings.EquipmentHistory_NoHistoryFound, SharedStrings.Common_Sorry);
            }
        }

        /// <summary>
        /// Reconciles the finished flag with the item state. All done but not finished starts the
        /// signature chain. Not all done but finished unfinishes the checklist. Both done and
        /// finished, or neither, does nothing.
        /// </summary>
        private async Task ShowSignaturePopupsIfDone()
        {
            var allItemsAreDone = AllItemsAreDone();
            var checklistIsFinished = _commonItemModel.IsFinished;

            if (allItemsAreDone && !checklistIsFinished)
            {
                await ShowSignaturesAndFinish();
            }

            if (!allItemsAreDone && checklistIsFinished)
            {
                _checklistManager.UnfinishChecklist(_commonItemModel, _checklistRepository);
                // Reloaded after unfinishing so the model reflects what the repository now holds
                // before the items are refreshed.
                _commonItemModel = _checklistItemManager.GetChecklistById(ContextChecklist.ChecklistId, _checklistRepository);
                RefreshAllItems();
            }
        }

        /// <summary>
        /// First step of the chain. When the user signature screen opens, the chain continues in
        /// ReactivateAsync with the signature result, and only if the user signed.
        /// </summary>
        private async Task ShowSignaturesAndFinish()
        {
            if (IsUserSignatureNeeded)
            {
                var signatureParameters = new SingleSignatureParameters(SignatureType.Checklist_User, ContextChecklist.ChecklistId, Context.OrderId, _commonItemModel.Name, true)
                {
                    ChecklistInMemory = ContextChecklist.ChecklistInMemory
                };
                await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(signatureParameters);
            }
            else
            {
                await OnUserSignatureChecked();
            }
        }

        /// <summary>
        /// Second step: a required customer signature opens the signature screen; otherwise the
        /// checklist is finished immediately.
        /// </summary>
        private async Task OnUserSignatureChecked()
        {
            if (IsCustomerSignatureNeeded)
            {
                var signatureParameters = new SingleSignatureParameters(SignatureType.Checklist_Customer, ContextChecklist.ChecklistId, Context.OrderId, _commonItemModel.Name, true)
                {
                    ChecklistInMemory = ContextChecklist.ChecklistInMemory
                };
                await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(signatureParameters);
            }
            else
            {
                await OnCustomerSignatureChecked();
            }
        }

        /// <summary>
        /// Last step. The model is reloaded after finishing, then items become read-only only when
        /// a customer signature exists and the ChecklistSignedReadonly setting is on.
        /// </summary>
        private async Task OnCustomerSignatureChecked()
        {
            _checklistManager.FinishChecklist(_commonItemModel, _checklistRepository);
            _commonItemModel = _checklistItemManager.GetChecklistById(ContextChecklist.ChecklistId, _checklistRepository);
            Items.ForEach(item => item.ReadOnly = _commonItemModel.HasCustomerSignature && SettingsManager.GetSettings().ChecklistSignedReadonly);

            await ShowToastAndNavigateBack();
        }

        private async Task<bool> ShowToastAndNavigateBack()
        {
            // Closes the screen only if the checklist was not finished when opened, all items are
            // done and no signature is outstanding; it returns whether it navigated. The toast is
            // shown after the back navigation.
            if (_checklistFinishedPreviously == false && AllItemsAreDone() && IsSignatureNeeded == false)
            {
                await Navigation.NavigateBackAsync();
                await Dialog.ShowToast(SharedStrings.Checklist_ChecklistIsFinished);
                return true;
            }

            return false;
        }

        public async Task ReactivateAsync(SignatureViewModel.ScreenResult signatureResult)
        {
            await OnReactivateAsync();
            // Only SingleSignatureParameters with HandleResult set continue the chain. An unsigned
            // result falls through the switch, so FinishChecklist is not called.
            if (signatureResult.Context is SingleSignatureParameters p)
            {
                if (p.HandleResult)
                {
                    switch (p.SignatureType)
                    {
                        // A signed user signature moves on to the customer step, which may finish
                        // the checklist directly.
                        case SignatureType.Checklist_User when signatureResult.IsSigned:
                            await OnUserSignatureChecked();
                            break;
                        case SignatureType.Checklist_Customer when signatureResult.IsSigned:
                            await OnCustomerSignatureChecked();
                            break;
                    }
                }
            }
        }

        protected override async Task<ObservableCollection<CommmonItemContentItemViewModel>> GetItems(bool forceReloadHistoryData)
        {
            // Each item gets a state behavior whose callback routes changes to HandleStateChange.
            // The read-only rule matches the one in OnCustomerSignatureChecked.
            var items = new ObservableCollection<CommmonItemContentItemViewModel>(
                _commonItemModel.Items.Select(model => new CommmonItemContentItemViewModel(model,
            _checkboxStateBehaviorResolver.GetStateBehavior(model, async (updateResponse, item) => await HandleStateChange(updateResponse, item)),
            _commonItemModel.HasCustomerSignature && SettingsManager.GetSettings().ChecklistSignedReadonly,
            CommmonItemContentItemViewModel.CommmonItemTypeEnum.ChecklistItem)));

            // History is loaded on a forced reload or when local history data already exists for
            // this equipment and checklist type.
            if (forceReloadHistoryData || _equipmentHistoryManager.HasLocalChecklistHistoricalData(_commonItemModel.EquipmentId, _commonItemModel.Type))
            {
                await LoadHistoryData(forceReloadHistoryData, items);
            }

            return items;
        }

        protected override async Task UpdateItemsImplAsync()
        {
            // Items is replaced before the base update runs, so the base works on the rebuilt
            // collection.
            Items = await GetItems(false);
            await base.UpdateItemsImplAsync();
        }

        /// <summary>
        /// The no-items, finished and unfinished list events all lead to the same reconciliation in
        /// ShowSignaturePopupsIfDone.
        /// </summary>
        protected override async Task OnNoItemsFoundAsync(object sender, EventArgs e)
        {
            await ShowSignaturePopupsIfDone();
        }

        protected override async Task OnListFinishedAsync(object sender, EventArgs e)
        {
            await ShowSignaturePopupsIfDone();
        }

        protected override async Task OnListUnfinishedAsync(object sender, EventArgs e)
        {
            await ShowSignaturePopupsIfDone();
        }

        protected override async Task ShowDetailsForm(CommmonItemContentItemViewModel viewModel)
        {
            // The details screen shares the navigation controller and gets callbacks for saving
            // and state changes, so its edits flow back through this view model. IsReadOnly here
            // checks SignatureDateCustomer rather than HasCustomerSignature.
            await Navigation.NavigateToAsync<CommonItemChecklistDetailsViewModel, CommonItemDetailsViewModel.NavigationData>(new CommonItemChecklistDetailsViewModel.NavigationDataChecklist()
            {
                NavigationController = _checklistNavigationController,
                IsReadOnly = _commonItemModel.SignatureDateCustomer.HasValue && SettingsManager.GetSettings().ChecklistSignedReadonly,
                IsHistoryMode = IsHistoryMode,
                CommonItemContent = viewModel,
                OrderId = Context.OrderId,
                ChecklistRegId = ContextChecklist.ChecklistId,
                HistoryItems = IsHistoryMode ? _historyItems : null,
                Model = viewModel,
                SaveCurrentItem = SaveItemAsync,
                HandleModelStateChange = async (updateResponse, item) => await HandleStateChange(updateResponse, item)
            });
        }

        protected override async Task ShowSetRealStartDateDialog()
        {
            // The date dialog is shown only when the real start date was actually changed and no
            // navigation is in progress.
            var realDateChanged = await _orderManager.TrySetRealStartDateForOrderAsync(Context.OrderId, true, _syncHelper, Dialog);
            var isNavigating = Navigation.Model?.IsNavigating ?? false;

            if (realDateChanged && !isNavigating)
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, Context.OrderId, () =>
                {
                    // The dialog callback saves the current item, if any, and reschedules event
                    // notifications; it always returns false.
                    if (_checklistNavigationController.CurrentItem != null)
                    {
                        _checklistItemManager.SaveCommonItemValue(_commonItemModel.Items, _checklistNavigationController.CurrentItem.Model, _checklistRepository);
                    }
                    _eventNotificationService.ScheduleNotifications();
                    return Task.FromResult(false);
                });
            }
        }

        protected override async Task SaveItemAsync(CommonItemContentItemModel model, bool showSetRealStartDateDialog)
        {
            // The base save runs first, then the value is written to this checklist's repository,
            // and only after that is the date dialog optionally shown.
            await base.SaveItemAsync(model, showSetRealStartDateDialog);
            _checklistItemManager.SaveCommonItemValue(_commonItemModel.Items, model, _checklistRepository);
            if (showSetRealStartDateDialog)
            {
                await ShowSetRealStartDateDialog();
            }
        }

        private async Task SignatureCommandHandler()
        {
            // Acts only for timer checklists. The popup is sized by the number of signature menu
            // items, and its signed flags come from a freshly read model.
            if (IsTimerChecklist)
            {
                var items = MenuController.GetMenuItems(new SignatureMenuParameters(MenuId.SignatureMenu, Context.OrderId, true));
                var numberOfItems = items.Length;
                var model = _checklistItemManager.GetChecklistById(ContextChecklist.ChecklistId, _checklistRepository);
                var signaturePopupParameters = new SignaturePopupParameters(
                    items, OnSignatureSelected,
                    ContextChecklist.ChecklistId)
                {
                    IsSignedByUser = model.HasUserSignature,
                    IsSignedByCustomer = model.HasCustomerSignature,
                    HasNoSignatureReason = model.HasNoSignatureReason
                };

                await Dialog.ShowPopupAsync<SignaturePopupViewModel, SignaturePopupParameters>(signaturePopupParameters, PopupStyles.Menu(numberOfItems), true);
            }
        }

        private async Task CameraCommandHandler()
        {
            var result = await _takePictureService.TakePhoto();
            // A null photo result ends the command without opening the document screen.
            if (result == null)
            {
                return;
            }

            // The photo is attached to this checklist as a document of type Other.
            var parameters = SingleDocumentDetailsParameters.CreateParameters(Context.OrderId, DocumentType.Other, result.Image, ContextChecklist.ChecklistId, null, 0, true);
            
            await Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
        }

        public async Task ReactivateAsync(DocumentDetailsViewModel.ScreenResult screenResult)
        {
            await OnReactivateAsync();
            // Items are rebuilt only when the document screen reports a change.
            if (screenResult?.IsChanged == true)
            {
                await UpdateItemsAsync();
            }
        }

        private async Task OnSignatureSelected(ContentViewModel viewModel, MenuItemModelId itemModelId, int checklistId)
        {
            await Dialog.ClosePopupAsync();
            // The popup is closed before navigating; any selected item other than UserSignature
            // opens the customer signature.
            var parameters = new SingleSignatureParameters(itemModelId == MenuItemModelId.UserSignature
                    ? SignatureType.Checklist_User
                    : SignatureType.Checklist_Customer, ContextChecklist.ChecklistId, Context.OrderId,
                _commonItemModel?.Name, false)
            {
                ChecklistInMemory = ContextChecklist.ChecklistInMemory
            };
            await Navigation.NavigateToAsync<SignatureViewModel, SignatureParametersBase>(parameters);
        }

        public async Task ReactivateAsync(CommonItemDetailsViewModel.ScreenResult result)
        {
            // Result from the item details screen. Finished and signed resumes the chain after the
            // reported signature: customer finishes, any other type goes to the customer step.
            // Finished but unsigned reloads the model and restarts the chain. Anything else
            // unfinishes the checklist.
            if (result.AllItemsFinished)
            {
                if (result.ChecklistSigned)
                {
                    if (result.SignatureType == SignatureType.Checklist_Customer)
                    {
                        await OnCustomerSignatureChecked();
                    }
                    else
                    {
                        await OnUserSignatureChecked();
                    }
                }
                else
                {
                    _commonItemModel = _checklistItemManager.GetChecklistById(ContextChecklist.ChecklistId, _checklistRepository);
                    await ShowSignaturesAndFinish();
                }
            }
            else
            {
                _checklistManager.UnfinishChecklist(_commonItemModel, _checklistRepository);
            }
        }

        protected override Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            // Relies on the "SluttReg" collector rather than the changes list passed in; the
            // floating buttons are refreshed only when that table changed.
            if (_checklistChangesCollector.GetChanges().Any())
            {
                UpdateFloatingButtonsVisibility();
            }

            return Task.CompletedTask;
        }
    }
}
