/*
 * Base view model for a list of checkable items belonging to an order or installation, with hooks
 * that subclasses fill in to load, save and finish the list. On initialization a subclass fills
 * _commonItemModel, the linked installation is looked up, and the items are rebuilt together with
 * a navigation controller that tracks the current item. Taps and controller position changes open
 * the detail form. Checkbox state behaviors report each update to HandleStateChange, which saves,
 * asks for confirmation, shows errors or opens a typed editor popup. Each popup turns its callback
 * into an awaitable result through a TaskCompletionSource. Floating buttons and the context menu
 * start the order wizard, reload equipment history or open installation comments.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Newtonsoft.Json;
using NorbeVio.Bll;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Content.CommonItemContent.StateBehaviors;
using NorbeVio.Content.Dictionary;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Timer;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core;
using NorbeVio.Core.Enums;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Services.TakePicture;
using NorbeVio.Shared;
using NorbeVio.Wizards.OrderWizard;
using Application = Xamarin.Forms.Application;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Enums;
using NorbeVio.Dal.Models;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.CommonItemContent
{
  [MasterViewModel]
  public class CommonItemContentViewModel : ListViewModel<CommmonItemContentItemViewModel, CommonItemContentViewModel.NavigationData>
  {
    /// <summary>
    /// [JsonIgnore] on these injected services and helpers keeps them out of Json.NET serialization
    /// of the view model.
    /// </summary>
    [JsonIgnore]
    protected readonly IOrderManager _orderManager;

    [JsonIgnore]
    protected readonly ITakePictureService _takePictureService;

    [JsonIgnore]
    protected readonly CheckboxStateBehaviorResolver _checkboxStateBehaviorResolver;

    [JsonIgnore]
    protected readonly IServiceTasksManager _serviceTasksManager;

    [JsonIgnore]
    protected readonly IEventNotificationService _eventNotificationService;

    [JsonIgnore]
    protected readonly IEquipmentHistoryMenuHandler _equipmentHistoryMenuHandler;

    [JsonIgnore]
    protected readonly IEquipmentHistoryManager _equipmentHistoryManager;

    [JsonIgnore]
    protected readonly IInstallationManager _installationManager;

    [JsonIgnore]
    protected readonly ISyncHelper _syncHelper;
    [JsonIgnore]
    private readonly IOrderWizardLauncher _orderWizardLauncher;
    /// <summary>
    /// Rebuilt on every UpdateItemsImplAsync, so any reference held from an earlier build may point
    /// at view models that are no longer in Items.
    /// </summary>
    [JsonIgnore]
    protected CommonItemNavigationController _checklistNavigationController;
    /// <summary>
    /// Stays null when Context.InstallationId is 0; otherwise loaded in OnInitializeAsync and
    /// passed on in the context menu parameters.
    /// </summary>
    protected InstallationModel LinkedInstallationModel;
    protected bool _checklistFinishedPreviously;
    /// <summary>
    /// Filled by PopulateCommonItemModel in subclasses and read by nearly every method here, so it
    /// must be set before items are built.
    /// </summary>
    protected CommonItemContentModel _commonItemModel;

    private string _listGroupingField;
    private string _historySyncDateTimeText;
    private bool _isHistoryMode;
    private bool _canCreateRepairOrder;
    private bool _canShowEquipmentHistory;
    private bool _canCreateRepairQuote;
    private bool _canShowServiceReport;
    private bool _isCameraButtonVisible;
    private ICommand _repairOrderCommand;
    private ICommand _repairQuoteCommand;
    private ICommand _equipmentHistoryCommand;

    /// <summary>
    /// One throttle helper is shared by all items, so bursts of text edits are coalesced through a
    /// single instance with a 300 interval.
    /// </summary>
    private ThrottleHelper _refreshThrottleHelper = new ThrottleHelper();

    protected override string ListItemNamePlural { get; }

    protected override string ListItemNameSingular { get; }

    public string ListGroupingField
    {
      get => _listGroupingField;
      set => SetField(ref _listGroupingField, value);
    }

    /// <summary>
    /// Virtual defaults that subclasses override to change behavior and menu contents; here they
    /// all return false.
    /// </summary>
    public virtual bool IsTimerChecklist => false;

    public string HistorySyncDateTimeText
    {
      get => _historySyncDateTimeText;
      protected set => SetField(ref _historySyncDateTimeText, value);
    }

    public bool IsHistoryMode
    {
      get => _isHistoryMode;
      protected set => SetField(ref _isHistoryMode, value);
    }

    public bool CanCreateRepairOrder
    {
      get => _canCreateRepairOrder;
      set => SetField(ref _canCreateRepairOrder, value);
    }

    public bool CanShowEquipmentHistory
    {
      get => _canShowEquipmentHistory;
      set => SetField(ref _canShowEquipmentHistory, value);
    }

    public bool CanCreateRepairQuote
    {
      get => _canCreateRepairQuote;
      set => SetField(ref _canCreateRepairQuote, value);
    }
    public bool CanShowServiceReport
    {
      get => _canShowServiceReport;
      set => SetField(ref _canShowServiceReport, value);
    }

    public bool IsCameraButtonVisible
    {
      get => _isCameraButtonVisible;
      set => SetField(ref _isCameraButtonVisible, value);
    }

    public virtual bool IsFinishedTasksHiddenVisible => false;

    /// <summary>
    /// Each command is created on first access and cached in its backing field, so bindings always
    /// get the same instance.
    /// </summary>
    public ICommand RepairOrderCommand => _repairOrderCommand ?? (_repairOrderCommand = new CustomCommand(async () => await RepairOrderCommandHandler()));

    public ICommand RepairQuoteCommand => _repairQuoteCommand ?? (_repairQuoteCommand = new CustomCommand(async () => await RepairQuoteCommandHandler()));

    public ICommand EquipmentHistoryCommand => _equipmentHistoryCommand ?? (_equipmentHistoryCommand = new CustomCommand(async () => await EquipmentHistoryCommandHandler()));

    public virtual bool ShouldCollapseGroups => false;

    public CommonItemContentViewModel(
      ISharedPreferences sharedPreferences,
      MenuController menuController,
      TimerMenuController timerMenuController,
      ISettingsManager settingsManager,
      IOrderManager orderManager,
      ITakePictureService takePictureService,
      ISyncHelper syncHelper,
      IOrderWizardLauncher orderWizardLauncher,
      IEventNotificationService eventNotificationService,
      IEquipmentHistoryManager equipmentHistoryManager,
      IInstallationManager installationManager,
      IServiceTasksManager serviceTasksManager)
            : base(sharedPreferences, menuController, settingsManager)
    {
      _orderManager = orderManager;
      _takePictureService = takePictureService;
      _syncHelper = syncHelper;
      _orderWizardLauncher = orderWizardLauncher;
      _eventNotificationService = eventNotificationService;
      // The history menu handler is built here, not injected, because it needs this view model as
      // an argument.
      _equipmentHistoryMenuHandler = new EquipmentHistoryMenuHandler(equipmentHistoryManager, menuController, this);
      _equipmentHistoryManager = equipmentHistoryManager;
      _installationManager = installationManager;
      _serviceTasksManager = serviceTasksManager;
      _checkboxStateBehaviorResolver = new CheckboxStateBehaviorResolver();
      NavigationBarVM.CanGoBack = true;
      // Back navigation passes two nulls, so nothing is returned to the previous page.
      NavigationBarVM.BackCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync(null, null));
      NavigationBarVM.ShowTimerCommand = timerMenuController.GetTimerMenuCommand();
      // Setting this flag makes the base list reload its items when the sort order changes.
      ReloadOnSortingChanged = true;
    }

    /// <summary>
    /// Hook for subclasses to fill _commonItemModel; OnInitializeAsync calls it before the items
    /// are built, which read its Items.
    /// </summary>
    protected virtual void PopulateCommonItemModel()
    {


    }

    /// <summary>
    /// The order matters: base init, then the model, then the optional installation, then the
    /// items, and only then the buttons and menu, which read the model and LinkedInstallationModel.
    /// </summary>
    protected override async Task OnInitializeAsync()
    {
      await base.OnInitializeAsync();
      PopulateCommonItemModel();
      // An InstallationId of 0 means no installation is linked, so the lookup is skipped.
      if (Context.InstallationId != 0)
        LinkedInstallationModel = _installationManager.GetInstallationById(Context.InstallationId);
      await UpdateItemsAsync();
      UpdateFloatingButtonsVisibility();
      InvalidatePageMenu();
    }

    /// <summary>
    /// Default does nothing; subclasses that show equipment history override it to load that data,
    /// optionally forcing a reload.
    /// </summary>
    protected virtual Task LoadHistoryData(bool forceReload = false, ObservableCollection<CommmonItemContentItemViewModel> items = null)
    {
      return Task.FromResult(false);
    }

    protected virtual void UpdateFloatingButtonsVisibility()
    {
      // FloatingButtonsVisibilityHelper decides which of the two actions runs; the first asks the
      // installation manager, using Context.InstallationId when it is set and the equipment id of
      // the model when it is 0.
      new FloatingButtonsVisibilityHelper().SetVisibility(() => CanCreateRepairOrder = _installationManager.CanCreateRepairOrderForInstallation(Context.InstallationId != 0 ? Context.InstallationId : _commonItemModel.EquipmentId), () => CanCreateRepairOrder = false);
    }

    /// <summary>
    /// Empty default; subclasses open their own item detail form here.
    /// </summary>
    protected virtual async Task ShowDetailsForm(CommmonItemContentItemViewModel viewModel)
    {
      await Task.CompletedTask;
    }

    /// <summary>
    /// Returning null means list items get no per-item menu.
    /// </summary>
    protected override MenuParameters GetListItemMenuParameters(CommmonItemContentItemViewModel itemViewModel) => null;

    protected override async Task ProcessItemTappedAsync(CommmonItemContentItemViewModel viewModel)
    {
      // Prevent open detail form for header and disablet subitem
      if (viewModel.IsHeader || (viewModel.IsSubitem && !viewModel.IsSubitemEnabled))
        return;
      // The selection is set and the controller moved before the form opens, so the form and the
      // controller agree on the current item.
      SelectedItem = viewModel;
      await _checklistNavigationController.GoToItem(viewModel);
      await ShowDetailsForm(viewModel);
    }

    /// <summary>
    /// Only Description and DiscrepancyText changes trigger a redraw, since those can change how
    /// the row is shown.
    /// </summary>
    private void OnItemModelPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      if (e.PropertyName != nameof(CommmonItemContentItemViewModel.Description) && e.PropertyName != nameof(CommmonItemContentItemViewModel.DiscrepancyText))
        return;

      var item = (CommmonItemContentItemViewModel)sender;

      // Refresh checklist items: category item can show different colors for checklist items
      if (Items.IndexOf(item) >= 0)
      {
        // The row refresh is throttled and run on the main thread so fast typing causes few UI
        // redraws.
        _refreshThrottleHelper.Throttle(task =>
        {
          ThreadHelper.BeginInvokeOnMainThread(() =>
          {
            ListViewItemUpdater.RefreshListViewItem(item);
          });
        }, 300);
      }
      else
      {
        // Remove handler if item is not part of the active collection
        item.PropertyChanged -= OnItemModelPropertyChanged;
      }
    }

    /// <summary>
    /// Re-initializes every row from the current model, unsubscribing first and subscribing again
    /// afterwards so each row keeps exactly one handler.
    /// </summary>
    protected void RefreshAllItems()
    {
      foreach (var item in Items)
      {
        item.PropertyChanged -= OnItemModelPropertyChanged;
        var commonItemContentModel = _commonItemModel.Items.FirstOrDefault(x => x.Id == item.Id);
        // Rows are read-only only when both the checklist has a customer signature and the
        // ChecklistSignedReadonly setting is on; a signed list with the setting off stays
        // editable.
        item.Initialize(commonItemContentModel, _checkboxStateBehaviorResolver.GetStateBehavior(commonItemContentModel, HandleStateChange), (_commonItemModel.HasCustomerSignature) && SettingsManager.GetSettings().ChecklistSignedReadonly);
        item.RaiseAllPropertiesChanged();
        item.PropertyChanged += OnItemModelPropertyChanged;
      }
    }

    /// <summary>
    /// Rebuilds the grouping, change monitoring and navigation controller for the current Items.
    /// </summary>
    protected override Task UpdateItemsImplAsync()
    {
      // Determine if the list should be grouped
      ListGroupingField = _commonItemModel.Items.Any(model => !string.IsNullOrEmpty(model.GroupName)) ? nameof(CommonItemContentItemModel.GroupName) : string.Empty;

      // Monitor view models
      foreach (var item in Items)
        item.PropertyChanged += OnItemModelPropertyChanged;

      // Get current checklist item: search for the current checklist item just when this function has been called by a manual refresh action because
      //                              currently updated items are not the same ViewModels stored by CommmonItemContentItemViewModel and updated UI items
      //                              can point to oldly invalide viewmodels (which wont update properly).
      //                              This is beacause when UpdateItemsAsync is called at initialization the Items collection gets refreshed twice: first by
      //                              by the function called before initialization which always perform navigation to the first element of the list
      //                              and a second time by this function, which refresh the Items collection.
      var currentChecklistItem = _checklistNavigationController?.CurrentItem != null ? Items.FirstOrDefault(model => model.Id == _checklistNavigationController?.CurrentItem?.Id) : null;
      // The new controller receives the matching view model from the new Items, found by Id, so
      // navigation keeps its place across a refresh; without a previous current item it gets null.
      _checklistNavigationController = new CommonItemNavigationController(Items, false, currentChecklistItem);
      // All four controller events go to handlers that are virtual, except position changes, which
      // are handled here.
      _checklistNavigationController.PositionChanged += OnPositionChangedAsync;
      _checklistNavigationController.ListFinished += OnListFinishedAsync;
      _checklistNavigationController.ListUnfinished += OnListUnfinishedAsync;
      _checklistNavigationController.NoItemsFound += OnNoItemsFoundAsync;
      return Task.CompletedTask;
    }

    /// <summary>
    /// ProcessItemTappedAsync calls GoToItem on the controller, so the early return keeps a repeat
    /// notification for the item already selected from tapping it again.
    /// </summary>
    private async Task OnPositionChangedAsync(object sender, EventArgs e)
    {
      if (SelectedItem == _checklistNavigationController.CurrentItem)
        return;

      SelectedItem = _checklistNavigationController.CurrentItem;
      await ProcessItemTappedAsync(SelectedItem);
    }

    /// <summary>
    /// Empty hooks for subclasses: list finished, list no longer finished, and no items found.
    /// </summary>
    protected virtual async Task OnListFinishedAsync(object sender, EventArgs e)
    {
      await Task.CompletedTask;
    }
    protected virtual async Task OnListUnfinishedAsync(object sender, EventArgs e)
    {
      await Task.CompletedTask;
    }



    protected virtual async Task OnNoItemsFoundAsync(object sender, EventArgs e)
    {
      await Task.CompletedTask;
    }

    protected virtual bool IsServiceTasks => false;

    /// <summary>
    /// Menu parameters carry the model, the linked installation and the mode flags so the menu can
    /// decide which entries to show.
    /// </summary>
    protected override MenuParameters GetContextMenuParameters()
    {
      return new ChecklistContentMenuParameters()
      {
        IsTimerChecklist = IsTimerChecklist,
        LinkedInstallationModel = LinkedInstallationModel,
        Checklist = _commonItemModel,
        IsHistoryMode = IsHistoryMode,
        IsServiceTasks = IsServiceTasks
      };
    }

    /// <summary>
    /// Callback given to each checkbox state behavior; it handles every response in order and
    /// returns false as soon as one is cancelled, unchanged or an error, and true otherwise.
    /// </summary>
    protected async Task<bool> HandleStateChange(CommonItemUpdateResponseModel responseModel, CommonItemContentItemModel item)
    {
      var responses = responseModel.Responses;

      // Confirmation responses clear this flag, so after a confirmed material or time change
      // OnListFinishedAsync is not called; with no responses at all it stays true and the finished
      // hook runs.
      bool checkIfChecklistIsDone = true;
      foreach (var response in responses)
        switch (response)
        {
          case ChecklistUpdateResponse.Ok:
            {
              // The detail form is closed before saving, then the matching row is reselected and
              // redrawn so it shows the saved state.
              await CloseListDetails();
              // Passing true lets the save also show the real start date dialog.
              await SaveItemAsync(item, true);
              CommmonItemContentItemViewModel viewModel = Items.FirstOrDefault(model => model.Model == item);

              // Update SelectedItem model and UI
              if (viewModel != null)
              {
                SelectedItem = viewModel;
                SelectedItem.RaiseAllPropertiesChanged();
                ThreadHelper.BeginInvokeOnMainThread(() =>
                {
                  ListViewItemUpdater.RefreshListViewItem(SelectedItem);
                });
              }
            }

            break;
          // Opens the detail form for the row of this model, if it is still in Items.
          case ChecklistUpdateResponse.OpenEdit:
            {
              CommmonItemContentItemViewModel viewModel = Items.FirstOrDefault(model => model.Model == item);

              if (viewModel != null)
                await ProcessItemTappedAsync(viewModel);
              break;
            }
          // Picks the editor popup by item type; any other type leaves isValueChanged false, so
          // the method returns false.
          case ChecklistUpdateResponse.OpenEditorPopup:
            {
              bool isValueChanged = false;
              SelectedItem = Items.FirstOrDefault(model => model.Model == item);
              await CloseListDetails();
              switch (item.Type)
              {
                case ChecklistItemType.Text:
                  isValueChanged = await ShowItemTextPickerPopup(item);
                  break;
                case ChecklistItemType.Numeric:
                  isValueChanged = await ShowItemNumericPickerPopup(item);
                  break;
                case ChecklistItemType.Date:
                  isValueChanged = await ShowItemDateTimePickerPopup(item);
                  break;
                case ChecklistItemType.List:
                  isValueChanged = await ShowItemPickerPopup(item);
                  break;
              }
              if (!isValueChanged)
                return false;
              // After a change the next editable item is opened automatically, unless every item
              // is done on a list that is not yet finished.
              if (!AllItemsAreDone() || _commonItemModel.IsFinished)
              {
                SelectNextItemAndRunEditor(item);
              }
            }
            break;
          // A cancelled confirmation ends the whole update with false; a confirmed one continues
          // with the next response.
          case ChecklistUpdateResponse.NeedConfirmationMaterial:
            if (!await ConfirmStateChange(LocalizedStrings.SharedStrings.ChecklistContent_Confirm_Material, item, responseModel))
              return false;
            checkIfChecklistIsDone = false;
            break;
          case ChecklistUpdateResponse.NeedConfirmationTime:
            if (!await ConfirmStateChange(LocalizedStrings.SharedStrings.Checklistcontent_Confirm_Hour, item, responseModel))
              return false;
            checkIfChecklistIsDone = false;
            break;
          // These errors show a message and stop handling, so later responses in the same list are
          // ignored.
          case ChecklistUpdateResponse.MaterialQuantityRequired:
            await Dialog.ShowMessage(LocalizedStrings.SharedStrings.ChecklistContent_Error_MaterialQuantityRequired);
            return false;
          case ChecklistUpdateResponse.TimeQuantityRequired:
            await Dialog.ShowMessage(LocalizedStrings.SharedStrings.ChecklistContent_Error_TimeQuantityRequired);
            return false;
          case ChecklistUpdateResponse.NoDescription:
            await Dialog.ShowMessage(LocalizedStrings.SharedStrings.ChecklistContent_Error_NoDescription);
            return false;
        }

      if (checkIfChecklistIsDone)
      {
        await OnListFinishedAsync(null, null);
      }

      return true;
    }

    /// <summary>
    /// On an empty Items this is true, since All on an empty sequence is true.
    /// </summary>
    protected bool AllItemsAreDone()
    {
      return Items.All(item => item.IsDone);
    }

    /// <summary>
    /// Chains editing: after one value is set, the next item in navigation order is selected and
    /// its change command runs, which leads back into HandleStateChange.
    /// </summary>
    private void SelectNextItemAndRunEditor(CommonItemContentItemModel item)
    {
      CommmonItemContentItemViewModel currentViewModel = Items.FirstOrDefault(model => model.Model == item);
      if (currentViewModel != null)
      {
        // GetNextPrevInternal returns -1 when there is no next item; then the current row stays
        // selected.
        int nextIndex = _checklistNavigationController.GetNextPrevInternal(Items.IndexOf(currentViewModel), true);

        if (nextIndex != -1)
        {
          SelectedItem = Items[nextIndex];
          // Only item types that open an editor popup are started automatically; other types are
          // just selected.
          if (SelectedItem.Type == ChecklistItemType.Text || SelectedItem.Type == ChecklistItemType.List
              || SelectedItem.Type == ChecklistItemType.Date || SelectedItem.Type == ChecklistItemType.Numeric)
          {
            SelectedItem?.ChangeStateCommand?.Execute(SelectedItem);
          }
        }
        else
          SelectedItem = currentViewModel;
      }
    }

    /// <summary>
    /// Empty hooks; subclasses save the item and may show a dialog for the real start date.
    /// </summary>
    protected virtual Task ShowSetRealStartDateDialog()
    {
      return Task.CompletedTask;
    }

    protected virtual Task SaveItemAsync(CommonItemContentItemModel model, bool showSetRealStartDateDialog)
    {
      return Task.CompletedTask;
    }

    /// <summary>
    /// Shows a date or date-and-time picker and returns true only when the chosen date differs from
    /// the stored one.
    /// </summary>
    public async Task<bool> ShowItemDateTimePickerPopup(CommonItemContentItemModel item)
    {
      bool resultCallbackCalled = false;
      bool stateChanged = false;
      var itemPickerPopupCompletionSource = new TaskCompletionSource<bool>();

      DateTime? existingDateTime = ChecklistSpecial.StateStringToDateTime(item.State);
      // A missing or DateTime.MinValue state is shown as no preselected date.
      if (existingDateTime == null || existingDateTime == DateTime.MinValue)
        existingDateTime = null;

      var parameters = new DatePickerPopupViewModelEx.NavigationData(
          isTimeSupported: !item.OnlyDate,
          resultCallback: async date =>
          {
            stateChanged = DateTime.Compare(ChecklistSpecial.StateStringToDateTime(item.State), date) != 0;
            if (stateChanged)
            {
              // The item is saved with false, so the start date dialog is not shown inside the
              // callback; it is shown once after the popup instead.
              item.State = ChecklistSpecial.StateDateTimeToString(date, !item.OnlyDate);
              await SaveItemAsync(item, false);
            }
            itemPickerPopupCompletionSource.SetResult(stateChanged);
            resultCallbackCalled = true;
          },
          existingDateTime,
          null,
          null,
          1,
          userHeaderText: item.CommonItemName);
      await Dialog.ShowPopupAsync<DatePickerPopupViewModelEx, DatePickerPopupViewModelEx.NavigationData>(parameters, PopupStyles.DatePickerModal());
      // If the popup closed without a pick, the result is completed with false so the final await
      // does not hang.
      if (!resultCallbackCalled)
        itemPickerPopupCompletionSource.SetResult(false);
      if (stateChanged)
        await ShowSetRealStartDateDialog();

      return await itemPickerPopupCompletionSource.Task;
    }

    /// <summary>
    /// Shows a dictionary text popup in picker mode; a null value from it means the user cancelled.
    /// </summary>
    public async Task<bool> ShowItemTextPickerPopup(CommonItemContentItemModel item)
    {
      bool stateChanged = false;
      var itemPickerPopupCompletionSource = new TaskCompletionSource<bool>();
      await Dialog.ShowPopupAsync<DictionaryInfoViewModel, DictionaryInfoViewModel.NavigationData>(
          new DictionaryInfoViewModel.NavigationData
          {
            Text = item.State,
            Title = item.CommonItemName,
            MaxLength = MaxLength.ChecklistItemState,
            Type = DictionaryType.CheckList,
            PickerMode = true,
            SetText = async newValue =>
            {
              if (newValue == null)
              {
                itemPickerPopupCompletionSource.SetResult(false);
                return;
              }

              // Null states count as empty and case is ignored, so changing only case, such as
              // "abc" to "ABC", is not saved and returns false.
              stateChanged = string.Compare(item.State ?? "", newValue ?? "", StringComparison.InvariantCultureIgnoreCase) != 0;
              if (stateChanged)
              {
                item.State = newValue;
                await SaveItemAsync(item, false);
              }
              itemPickerPopupCompletionSource.SetResult(stateChanged);
            }
          }, PopupStyles.AutoModal());
      bool returnValue = await itemPickerPopupCompletionSource.Task;
      if (stateChanged)
        await ShowSetRealStartDateDialog();
      return returnValue;
    }

    /// <summary>
    /// Shows a number picker limited to the item's minimum and maximum, both inclusive, in double
    /// or whole-number mode depending on StoreAsDouble.
    /// </summary>
    public async Task<bool> ShowItemNumericPickerPopup(CommonItemContentItemModel item)
    {
      bool stateChanged = false;
      var itemPickerPopupCompletionSource = new TaskCompletionSource<bool>();
      var parameters = new ValuePickerViewModel.NavigationData()
      {
        ValuePickerConfig = new ValuePickerConfig
        {
          Mode = item.StoreAsDouble ? ValuePickerMode.Double : ValuePickerMode.Number,
          Title = item.CommonItemName,
          MinValue = ChecklistSpecial.GetNumericItemMinValue(item),
          IsMinEqualityAllowed = true,
          MaxValue = ChecklistSpecial.GetNumericItemMaxValue(item),
          IsMaxEqualityAllowed = true,
          Value = item.State.GetDouble(),
        },
        ResultCallback = async result =>
        {
          var valuePickerResult = (ValuePickerResult)result;
          // The change check compares numbers, not text, and the callback closes the popup itself
          // before saving.
          stateChanged = item.State.GetDouble() != valuePickerResult.Value;
          await Dialog.ClosePopupAsync();
          // An empty State is written even when the picked value equals the current one, but the
          // returned result still reports only stateChanged.
          if (string.IsNullOrEmpty(item.State) | stateChanged)
          {
            item.State = ChecklistSpecial.StateNumericToString(valuePickerResult.Value, item.StoreAsDouble);
            await SaveItemAsync(item, false);
          }
          itemPickerPopupCompletionSource.SetResult(stateChanged);
        },
        CancelCallback = () => itemPickerPopupCompletionSource.SetResult(false)
      };

      await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(parameters, PopupStyles.AutoModal());
      bool returnValue = await itemPickerPopupCompletionSource.Task;
      if (stateChanged)
        await ShowSetRealStartDateDialog();
      return returnValue;
    }

    /// <summary>
    /// Shows a list picker whose first entry is a "none" choice with key -1, followed by the picker
    /// values keyed by their index.
    /// </summary>
    private async Task<bool> ShowItemPickerPopup(CommonItemContentItemModel item)
    {
      bool stateChanged = false;
      var itemPickerPopupCompletionSource = new TaskCompletionSource<bool>();

      const int noneValue = -1;

      var itemsSource = new List<PickerItem>
      {
        new PickerItem(noneValue, LocalizedStrings.SharedStrings.Common_OptionNone)
      };
      // With PickerValues "A" and "B", the keys are -1, 0 and 1, and the texts are the none label,
      // "A" and "B".
      var pickerItems = item.PickerValues.Select((value, index) => new PickerItem(index, value.Value));
      itemsSource.AddRange(pickerItems);

      // The current state is matched by text, so a state not found in the list leaves nothing
      // preselected.
      var selectedItem = itemsSource.FirstOrDefault(pickerItem => pickerItem.Text == item.State);

      async void ItemSelectedCallback(object pickerItem)
      {
        var selectedPickerItem = (PickerItem)pickerItem;
        bool isNoneItem = (int)selectedPickerItem.Key == noneValue;
        // Choosing the none entry stores an empty string; with State "A" this counts as a change,
        // is saved and returns true.
        string selectedValue = isNoneItem ? string.Empty : selectedPickerItem.Text;
        stateChanged = item.State != selectedValue;
        await Dialog.ClosePopupAsync();
        if (stateChanged)
        {
          item.State = selectedValue;
          await SaveItemAsync(item, false);
        }
        itemPickerPopupCompletionSource.SetResult(stateChanged);
      }

      var parameters = new ItemPickerParams(
          nameof(PickerItem.Text),
          null,
          item.CommonItemName,
          null,
          false,
          itemsSource.Count,
          itemsSource,
          null,
          selectedItem,
          ItemSelectedCallback);

      await Dialog.ShowPopupAsync<ItemPickerPopupViewModel, ItemPickerParams>(parameters, PopupStyles.Auto());
      bool returnValue = await itemPickerPopupCompletionSource.Task;
      if (stateChanged)
        await ShowSetRealStartDateDialog();
      return returnValue;
    }

    /// <summary>
    /// Asks OK or Cancel and returns the answer; only when the response model has no further
    /// responses is NewChecklistItemState written to the item and saved.
    /// </summary>
    private async Task<bool> ConfirmStateChange(string confirmationMessage, CommonItemContentItemModel item, CommonItemUpdateResponseModel responseModel)
    {
      bool changeConfirmed = await Dialog.ShowMessage(
          confirmationMessage,
          string.Empty,
          LocalizedStrings.SharedStrings.Common_OK,
          LocalizedStrings.SharedStrings.Common_Cancel);

      if (changeConfirmed && !responseModel.HasResponses)
      {
        item.State = responseModel.NewChecklistItemState.ToString();

        await SaveItemAsync(item, true);
      }
      return changeConfirmed;
    }

    /// <summary>
    /// Does nothing unless CanCreateRepairOrder is set; the customer comes from the current order
    /// and the installation from the equipment of the model.
    /// </summary>
    private async Task RepairOrderCommandHandler()
    {
      if (CanCreateRepairOrder)
        await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters
        {
          PredefinedOrderType = OrderType.RepairOrder,
          PredefinedCustomerId = _orderManager.GetOrderModel(Context.OrderId).CustomerId,
          PredefinedInstallationId = _commonItemModel.EquipmentId,
        }, this);
    }

    private async Task RepairQuoteCommandHandler()
    {
      await AddRepairQuote();
    }

    /// <summary>
    /// Both history menu entries take the same path; the comments entry opens installation details
    /// on the comments tab, and other ids are ignored here.
    /// </summary>
    protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
    {
      switch (menuItem.MenuId)
      {
        case MenuItemModelId.CommonItemContentAddRepairQuote:
          await AddRepairQuote();
          break;
        case MenuItemModelId.CommonItemContentEquipmentHistory:
        case MenuItemModelId.CommonItemContentRefreshEquipmentHistory:
          await EquipmentHistoryCommandHandler();
          break;
        case MenuItemModelId.CommonItemShowEquipmentComments:
          await Navigation.NavigateToAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(
              new InstallationDetailsViewModel.NavigationData(Context.InstallationId)
              {
                PreselectedTab = InstallationDetailsTabs.Comments
              });
          break;
        default:

          break;
      }
    }

    /// <summary>
    /// Replaces Items with a list built by GetItems, forcing the history data to be reloaded.
    /// </summary>
    private async Task EquipmentHistoryCommandHandler()
    {
      Items = await GetItems(true);
    }

    /// <summary>
    /// Subclasses override this to build the rows, optionally reloading history data first.
    /// </summary>
    protected virtual Task<ObservableCollection<CommmonItemContentItemViewModel>> GetItems(bool forceReloadHistoryData)
    {
      return null;
    }
    /// <summary>
    /// Starts the quote wizard with the customer of the current order and the equipment of the
    /// model.
    /// </summary>
    private async Task AddRepairQuote()
    {
      await _orderWizardLauncher.RunWizardNewQuoteFlow(new OrderWizardLauncherParameters
      {
        PredefinedOrderType = OrderType.RepairOrder,
        PredefinedCustomerId = _orderManager.GetOrderModel(Context.OrderId).CustomerId,
        PredefinedInstallationId = _commonItemModel.EquipmentId,
      }, this);
    }

    /// <summary>
    /// Subclasses extend this data; an InstallationId of 0 means no installation is linked.
    /// </summary>
    public abstract class NavigationData
    {
      public int OrderId { get; set; }

      public int InstallationId { get; set; }
    }
  }
}
