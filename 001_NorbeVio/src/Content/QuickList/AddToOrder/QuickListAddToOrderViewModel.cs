/*
 * Lets the user pick entries from a quick list, check their quantities and the date, and save them
 * as hours-and-costs records on one order. OnInitializeAsync loads the list items, the allowed
 * hours salary codes for the listed employees, the income-category flag and the order, and
 * validation needs all of these. Date, quantity and check changes run EvaluateIsValid, which sets
 * IsValid and through it enables or disables the confirm button. ConfirmAction turns the checked
 * items into ItemForSave records. When extra data is needed it opens the additional-info screen,
 * whose result comes back through ReactivateAsync; otherwise it calls SaveToDatabase directly,
 * which stores the records and navigates back.
 */
#region

using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.Shared;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using Newtonsoft.Json;

#endregion

namespace NorbeVio.Content.QuickList.AddToOrder
{
  public class QuickListAddToOrderViewModel : ListViewModel<QuickListAddToOrderListItemViewModel, QuickListAddToOrderViewModel.NavigationData>,
                                              IAcceptsResult<QuickListAddToOrderAdditionalInfoViewModel.ScreenResult>
  {
    #region Fields

    private readonly ISettingsManager _settingsManager;
    private readonly IQuicklistManager _quicklistManager;
    private readonly ISalaryCodeManager _salaryCodeManager;
    private readonly IOrderManager _orderManager;
    private readonly IEventNotificationService _eventNotificationService;
    private readonly ISyncHelper _syncHelper;
    private readonly IHoursAndCostsManager _hoursAndCostsManager;
    private readonly IIncomeCategoryManager _incomeCategoryManager;
    private readonly IInstallationManager _installationManager;
    /// <summary>
    /// Shared by every evaluation so that repeated requests to refresh changed list rows are
    /// throttled together.
    /// </summary>
    private readonly ThrottleHelper _refreshThrottleHelper = new ThrottleHelper();
    /// <summary>
    /// Holds each employee's allowed salary codes and all of the order's salary codes. It is filled
    /// in OnInitializeAsync and read by validation and by ConfirmAction.
    /// </summary>
    private OrderEmployeesSalaryCodes _allowedSalaryCodesMatrix;
    private DateTime _date;
    private bool _isDateValid;
    private readonly ICommand ChangeQuantityCommand;
    private readonly ICommand CheckedChangedCommand;
    private readonly ICommand ConfirmCommand;
    /// <summary>
    /// Cached once at initialization; when false, the receivable and income-category rule in
    /// EvaluateSalaryCodesValid is skipped.
    /// </summary>
    private bool _incomeCategoriesExist;
    /// <summary>
    /// Supplies the installation, order number, customer name, workplace address and grouping
    /// switches copied into each saved record.
    /// </summary>
    private OrderModel _order;
    /// <summary>
    /// True while a picked quantity is being applied, so that CheckedChangedCommandHandler does not
    /// start a second evaluation during that time.
    /// </summary>
    private bool _handlingQuantityChanged;

    #endregion

    #region Properties

    public DateTime Date
    {
      get { return _date; }

      // Validation runs again only when SetField reports that the value actually changed.
      set
      {
        if (SetField(ref _date, value))
        {
          EvaluateIsValid();
        }
      }
    }

    /// <summary>
    /// Null means there is no lower limit. Only its date part is compared, so a minimum of 10:30 on
    /// a given day still accepts that day at midnight.
    /// </summary>
    public DateTime? MinimumDate { get; set; }

    public bool IsDateValid
    {
      get { return _isDateValid; }
      set { SetField(ref _isDateValid, value); }
    }

    protected override string ListItemNamePlural => string.Empty;

    protected override string ListItemNameSingular => string.Empty;

    #endregion

    #region Construction

    public QuickListAddToOrderViewModel(ISharedPreferences sharedPreferences,
                                        MenuController menuController,
                                        ISettingsManager settingsManager,
                                        IQuicklistManager quicklistManager,
                                        ISalaryCodeManager salaryCodeManager,
                                        IOrderManager orderManager,
                                        IEventNotificationService eventNotificationService,
                                        ISyncHelper syncHelper,
                                        IHoursAndCostsManager hoursAndCostsManager,
                                        IIncomeCategoryManager incomeCategoryManager,
                                        IInstallationManager installationManager)
      : base(sharedPreferences, menuController, settingsManager)
    {
      _settingsManager = settingsManager;
      _quicklistManager = quicklistManager;
      _salaryCodeManager = salaryCodeManager;
      _orderManager = orderManager;
      _eventNotificationService = eventNotificationService;
      _syncHelper = syncHelper;
      _hoursAndCostsManager = hoursAndCostsManager;
      _incomeCategoryManager = incomeCategoryManager;
      _installationManager = installationManager;

      // The confirm command can run only while IsValid is true.
      ConfirmCommand = new CustomCommand(ConfirmAction, () => IsValid);
      ChangeQuantityCommand = new CustomCommand<QuickListAddToOrderListItemViewModel>(ChangeQuantityCommandHandler);
      CheckedChangedCommand = new CustomCommand<QuickListAddToOrderListItemViewModel>(CheckedChangedCommandHandler);

      // Without this, the command would not re-query its can-execute state, and the navigation
      // button would keep its old enabled state after validation changes.
      IsValidChanged += (sender, args) => ConfirmCommand?.RaiseCanExecuteChanged();

      NavigationBarVM.CanGoBack = true;
      NavigationBarVM.Title = SharedStrings.QuickListAddToOrder_Title;
      NavigationBarVM.CustomButtons = new List<CustomButtonInfo>
                                      {
                                        new CustomButtonInfo(Resource.Graphics.Controls.CheckGreen,
                                                             ConfirmCommand,
                                                             Resource.Graphics.Controls.CheckGrey)
                                      };
    }

    #endregion

    #region Methods

    protected override async Task OnInitializeAsync()
    {
      // Items are not loaded yet at this point, so the validation started by the Date setter finds
      // no items and does nothing.
      Date = DateTime.Now.Date;

      MinimumDate = HoursAndCostsHelper.GetMinimumDate(_settingsManager);
      
      // Items must exist before the next step, because the employee ids are taken from them.
      await UpdateItemsAsync(false);

      // Allowed salary codes are requested only for the distinct employees on the quick list,
      // filtered to hours codes.
      var employeeIds = Items.Select(x => x.Model.FrEmployee).Distinct().ToList();

      _allowedSalaryCodesMatrix = _salaryCodeManager.GetOrderEmployeesSalaryCodes(Context.OrderId,
                                                                                  SalaryCodeFilteringType.Hours,
                                                                                  employeeIds,
                                                                                  Settings.IdAns);

      _incomeCategoriesExist = _incomeCategoryManager.IncomeCategoriesExist();

      _order = _orderManager.GetOrderModel(Context.OrderId);

      // This first pass computes the warnings without asking the list to refresh its rows.
      EvaluateIsValid(false);
    }

    /// <summary>
    /// Does nothing when there are no items. The work is passed to FireAndForget, so callers return
    /// before IsValid is updated. IsValid ends true only if the date is not before the minimum,
    /// every checked item passes the salary-code rules, and at least one item is checked.
    /// </summary>
    private void EvaluateIsValid(bool refreshItemsInList = true)
    {
      if ((Items != null) && Items.Any())
      {
        ThreadHelper.FireAndForget(() =>
                                   {
                                     IsDateValid = !MinimumDate.HasValue || (Date >= MinimumDate.Value.Date);

                                     var allSalaryCodesValid = EvaluateSalaryCodesValid(refreshItemsInList);

                                     IsValid = IsDateValid && allSalaryCodesValid && Items.Any(x => x.IsChecked);

                                     return Task.CompletedTask;
                                   });
      }
    }

    /// <summary>
    /// Checks each checked item against a chain of rules. The first rule that fails sets that
    /// item's warning and skips the rest of its rules, while a fully valid or unchecked item gets
    /// an empty warning. Returns false if any checked item fails. Items whose warning text changed
    /// are collected so that only their rows are refreshed.
    /// </summary>
    private bool EvaluateSalaryCodesValid(bool refreshItemsInList)
    {
      var result = true;

      // One calculator serves all items, and its ErrorMessage is read right after a failed check.
      var calculator = new AmountRestrictionsBasedOnSalaryCode(_hoursAndCostsManager, _settingsManager, Dialog, null);

      var itemsToUpdate = new List<QuickListAddToOrderListItemViewModel>();

      foreach (var item in Items)
      {
        // Kept so that only rows whose warning actually changes are queued for a refresh.
        var oldWarning = item.WarningMessage;

        if (item.IsChecked)
        {
          var valid = true;

          // An item whose cost element, employee or income category is flagged as inconsistent
          // with the database fails at once.
          if (!item.Model.CostElementDbConsistent || !item.Model.EmployeeDbConsistent || !item.Model.IncomeCategoryDbConsistent)
          {
            valid = false;

            item.WarningMessage = SharedStrings.AddToOrder_InvalidSalaryCode;
          }

          if (valid)
          {
            // The item fails when its employee has no entry in the matrix, when that entry is
            // null, or when its cost element is not in the employee's allowed list.
            if (!_allowedSalaryCodesMatrix.EmployeeSalaryCodeMatrix.TryGetValue(item.Model.FrEmployee, out var allowedSalaryCodes) ||
                (allowedSalaryCodes == null) ||
                allowedSalaryCodes.All(x => x.Id != item.Model.FrCostElement))
            {
              valid = false;

              item.WarningMessage = SharedStrings.AddToOrder_InvalidSalaryCode;
            }
          }

          if (valid && _incomeCategoriesExist)
          {
            // An item counts as receivable when its unit is hours and its hours type is below
            // Regie. Receivable items must have an income category and all others must have none;
            // for example, an hours item below Regie with FrIncomeCategory 0 fails.
            var receivables = (item.Model.Unit == (int)LonnsArtUnit.Hours) && (item.Model.HoursType < (int)HoursType.Regie);

            if ((receivables && (item.Model.FrIncomeCategory == 0)) ||
                (!receivables && (item.Model.FrIncomeCategory != 0)))
            {
              valid = false;

              item.WarningMessage = SharedStrings.AddToOrder_InvalidIncomeCategory;
            }
          }

          if (valid)
          {
            // The latest allowed date comes from the item's own MaxWeekForward, so the same Date
            // can pass for one item and fail for another.
            var maxDate = HoursAndCostsHelper.GetMaximumDate(item.Model.MaxWeekForward);

            if ((Date > maxDate))
            {
              valid = false;

              item.WarningMessage = SharedStrings.QuickListAddToOrder_MaxDateInvalid;
            }
          }

          if (valid)
          {
            // FirstOrDefault yields null when the code is missing from the order's list, and that
            // result is passed on to the calculator as it is.
            var salaryCode = _allowedSalaryCodesMatrix.AllOrderSalaryCodes.FirstOrDefault(x => x.Id == item.Model.FrCostElement);

            // Checks the item's quantity on the chosen Date for this employee and salary code.
            if (!calculator.ValidateAmountRestriction(item.Model.FrEmployee, salaryCode, Date, item.Quantity, false))
            {
              valid = false;

              item.WarningMessage = calculator.ErrorMessage;
            }
          }

          if (valid)
          {
            item.WarningMessage = string.Empty;
          }
          else
          {
            result = false;
          }
        }
        else
        {
          item.WarningMessage = string.Empty;
        }

        // string.Equals also treats two nulls as equal, so an unset warning that stays unset
        // queues no refresh.
        if (!string.Equals(item.WarningMessage, oldWarning))
        {
          itemsToUpdate.Add(item);
        }
      }

      // Refreshes go through the throttle helper and run on the main thread, where list rows are
      // updated; they are skipped when the caller asked for no refresh or nothing changed.
      if (refreshItemsInList && itemsToUpdate.Any())
      {
        _refreshThrottleHelper.Throttle(task =>
                                        {
                                          ThreadHelper.BeginInvokeOnMainThread(() =>
                                                                               {
                                                                                 foreach (var item in itemsToUpdate)
                                                                                 {
                                                                                   ListViewItemUpdater?.RefreshListViewItem(item);
                                                                                 }
                                                                               });
                                        },
                                        300);
      }

      return result;
    }

    /// <summary>
    /// Rebuilds Items from the quick list, giving each row this view model and the two shared
    /// commands, and updates the total count in the info bar.
    /// </summary>
    protected override Task UpdateItemsImplAsync()
    {
      var rawItems = _quicklistManager.GetQuickListItemModels(Context.QuickListId);

      Items = new ObservableCollection<QuickListAddToOrderListItemViewModel>(rawItems.Select(x => new
                                                                                                  QuickListAddToOrderListItemViewModel(this,
                                                                                                                                       x,
                                                                                                                                       SettingsManager,
                                                                                                                                       ChangeQuantityCommand,
                                                                                                                                       CheckedChangedCommand)));

      ListInfoBarViewModel.TotalItemsCount = Items.Count;

      return Task.CompletedTask;
    }
    
    /// <summary>
    /// Opens a value picker for the item's quantity. The picker uses time mode for time-input items
    /// and number mode otherwise, with increment buttons chosen by input type, an unlimited range
    /// and the salary-code amount label as its title.
    /// </summary>
    private async Task ChangeQuantityCommandHandler(QuickListAddToOrderListItemViewModel item)
    {
      SelectedItem = item;

      var buttons = item.IsTimeInput ? ValuePickerButtonSet.WorkHoursTime :
                      item.IsTimeForAmount ? ValuePickerButtonSet.WorkHoursAmount :
                      ValuePickerButtonSet.DefaultDouble;

      var navigationData = new ValuePickerViewModel.NavigationData
                           {
                             ValuePickerConfig = new ValuePickerConfig
                                                 {
                                                   Mode = item.IsTimeInput ? ValuePickerMode.Time : ValuePickerMode.Number,
                                                   IncrementButtons = buttons,
                                                   Title = SalaryCodeHelper.GetAmountText(item.Model.Unit, item.Model.HoursType, Settings),
                                                   Value = item.Quantity,
                                                   MaxValue = double.MaxValue,
                                                   MinValue = double.MinValue
                                                 },
                             ResultCallback = async result => await HandleQuantityPickerResult(item, result)
                           };
      
      await Dialog.ShowPopupAsync<ValuePickerViewModel, ValuePickerViewModel.NavigationData>(navigationData, PopupStyles.AutoModal(), animate: true);
    }

    /// <summary>
    /// A cancelled or failed pick changes nothing. On success the new quantity is stored and
    /// validation is started while the guard flag is set.
    /// </summary>
    protected Task HandleQuantityPickerResult(QuickListAddToOrderListItemViewModel model, ValuePickerResult result)
    {
      if (result.Successed)
      {
        _handlingQuantityChanged = true;

        model.Quantity = result.Value;

        EvaluateIsValid();
        
        _handlingQuantityChanged = false;
      }
      
      return Task.FromResult(false);
    }

    /// <summary>
    /// Re-validates after a check toggle unless a quantity change is being applied at the same
    /// moment.
    /// </summary>
    private Task CheckedChangedCommandHandler(QuickListAddToOrderListItemViewModel item)
    {
      if (!_handlingQuantityChanged)
      {
        EvaluateIsValid();
      }

      return Task.CompletedTask;
    }

    /// <summary>
    /// Returning null gives the rows no item menu.
    /// </summary>
    protected override MenuParameters GetListItemMenuParameters(QuickListAddToOrderListItemViewModel itemViewModel)
    {
      return null;
    }

    /// <summary>
    /// IsValid is checked again before any work starts. Each checked item becomes a HoursAndCost
    /// for the order, and its stored start and stop times keep only their time of day, moved onto
    /// the chosen Date; a stored start of 07:30 becomes 07:30 on Date.
    /// </summary>
    private async Task ConfirmAction()
    {
      if (IsValid)
      {
        await ThreadHelper.BeginInvokeOnBackgroundThreadAsync(async () =>
                                                              {
                                                                IsBusy = true;

                                                                var itemsForSave = new List<ItemForSave>();

                                                                foreach (var item in Items)
                                                                {
                                                                  if (item.IsChecked)
                                                                  {
                                                                    var hoursAndCost = new HoursAndCost
                                                                                       {
                                                                                         OrderId = Context.OrderId,
                                                                                         FK_Installation = _order.InstallationID,

                                                                                         EmployeeId = item.Model.FrEmployee,
                                                                                         SalaryCodeId = item.Model.FrCostElement,
                                                                                         FK_IncomeCategory = item.Model.FrIncomeCategory,

                                                                                         Date = Date,
                                                                                         Amount = item.Quantity,

                                                                                         StartTime = item.Model.StartTime != null ? Date.Date.Add(item.Model.StartTime.Value.TimeOfDay) : (DateTime?)null,
                                                                                         StopTime = item.Model.StopTime != null ? Date.Date.Add(item.Model.StopTime.Value.TimeOfDay) : (DateTime?)null,

                                                                                         Info = item.Model.Info,

                                                                                         TimelistOrderNumber = _order.OrderNumber,
                                                                                         TimelisteWorkplaceAddress = TextFormatters.GetWorkplaceAddress(_order.Order, false),
                                                                                         TimelistCustomerName = _order.CustomerName
                                                                                       };

                                                                    var itemForSave = new ItemForSave
                                                                                      {
                                                                                        ItemViewModel = item,
                                                                                        Model = hoursAndCost,
                                                                                        SalaryCode = _allowedSalaryCodesMatrix.AllOrderSalaryCodes.First(x => x.Id == item.Model.FrCostElement)
                                                                                      };

                                                                    itemsForSave.Add(itemForSave);
                                                                  }
                                                                }

                                                                // Time input is needed when a salary code requires
                                                                // time and an item lacks a start or a stop.
                                                                var timeVisible = itemsForSave.Any(x => x.SalaryCode.RequiredTime &&
                                                                                                        (!x.Model.StartTime.IsValueSet() || !x.Model.StopTime.IsValueSet()));

                                                                var driverLogVisible = itemsForSave.Any(x => x.SalaryCode.TravelLog != (int)DriverLogType.Inactive);

                                                                var rateVisible = itemsForSave.Any(x => x.SalaryCode.RequiredRate);

                                                                // Info is asked for only when a salary code requires
                                                                // it and the quick-list entry has no info of its
                                                                // own.
                                                                var infoVisible = itemsForSave.Any(x => string.IsNullOrEmpty(x.ItemViewModel.Model.Info) && x.SalaryCode.InfoRequired);

                                                                // Since && binds tighter than ||, each order
                                                                // grouping switch pairs with its own check that some
                                                                // salary code shows that grouping. The third switch
                                                                // is compared with 0 rather than read as a bool.
                                                                var groupingsVisible = _order.Grouping1Enabled && itemsForSave.Any(x => x.SalaryCode.Grouping1Rule != GroupingRule.Hidden) ||
                                                                                       _order.Grouping2Enabled && itemsForSave.Any(x => x.SalaryCode.Grouping2Rule != GroupingRule.Hidden) ||
                                                                                       _order.Grouping3Enabled != 0 && itemsForSave.Any(x => x.SalaryCode.Grouping3Rule != GroupingRule.Hidden);

                                                                // Equipment choice is offered only when the order
                                                                // has an installation and more than one piece of
                                                                // equipment.
                                                                var equpimentVisible = (_order.InstallationID != 0) && (_installationManager.GetEquipmentCountForOrder(_order.Id) > 1); 
                                                                  
                                                                IsBusy = false;

                                                                // When any extra field is needed, saving waits for
                                                                // the additional-info screen, whose result returns
                                                                // through ReactivateAsync; otherwise the records are
                                                                // saved at once.
                                                                if (timeVisible || driverLogVisible || rateVisible || infoVisible || equpimentVisible || groupingsVisible)
                                                                {
                                                                  var navigationData = new QuickListAddToOrderAdditionalInfoViewModel.NavigationData
                                                                                       {
                                                                                         ItemsForSave = itemsForSave,
                                                                                         Order = _order,
                                                                                         IsTimeVisible = timeVisible,
                                                                                         IsDriverLogButtonVisible = driverLogVisible,
                                                                                         IsRateVisible = rateVisible,
                                                                                         IsInfoVisible = infoVisible,
                                                                                         IsEquipmentVisible = equpimentVisible,
                                                                                         IsGroupingVisible = groupingsVisible
                                                                                       };

                                                                  await Navigation.NavigateToAsync<QuickListAddToOrderAdditionalInfoViewModel, QuickListAddToOrderAdditionalInfoViewModel.NavigationData>(navigationData);
                                                                }
                                                                else
                                                                {
                                                                  await SaveToDatabase(itemsForSave);
                                                                }
                                                              });
      }
    }

    /// <summary>
    /// When TrySetRealStartDateForOrderAsync returns true, the real-start-date dialog is shown and
    /// notifications are rescheduled before saving. Each record is saved both as an hour and as a
    /// timelist entry, the order is marked as changed, and the screen navigates back.
    /// </summary>
    private async Task SaveToDatabase(List<ItemForSave> itemsForSave)
    {
      if (await _orderManager.TrySetRealStartDateForOrderAsync(Context.OrderId, true, _syncHelper, Dialog))
      {
        await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, Context.OrderId, () => Task.CompletedTask);

        _eventNotificationService.ScheduleNotifications();
      }

      IsBusy = true;

      var createdItemsIds = new List<int>();

      await ThreadHelper.BeginInvokeOnBackgroundThreadAsync(() =>
                                                            {
                                                              foreach (var itemForSave in itemsForSave)
                                                              {
                                                                _hoursAndCostsManager.SaveHour(itemForSave.Model);
                                                                _hoursAndCostsManager.SaveHourTimelist(itemForSave.Model);
                                                                createdItemsIds.Add(itemForSave.Model.Id);
                                                              }

                                                              _orderManager.MarkOrderAsChanged(Context.OrderId);

                                                              // Every record copies the order's InstallationID, so
                                                              // the first record stands for all of them when the
                                                              // last used equipment is stored.
                                                              var installationId = itemsForSave.FirstOrDefault()?.Model.FK_Installation;

                                                              if (installationId != 0)
                                                              {
                                                                SharedPreferences.LastUsedEquipmentId = new LastUsedEquipmentModel(installationId.GetValueOrDefault(), Context.OrderId);
                                                              }
                                                            });

      IsBusy = false;

      await Navigation.NavigateBackAsync();
    }

    #endregion

    #region IAcceptResult

    /// <summary>
    /// Fills in only the fields the additional-info screen showed. Start and stop times and info
    /// are set only where the record has none. Rate and info are applied only to salary codes that
    /// require them, and the driver log only to codes with an active travel log. After that, every
    /// record is saved through SaveToDatabase.
    /// </summary>
    public async Task ReactivateAsync(QuickListAddToOrderAdditionalInfoViewModel.ScreenResult result)
    {
      var itemsForSave     = result.Context.ItemsForSave;
      var navigationData   = result.Context;

      foreach (var itemForSave in itemsForSave)
      {
        var hoursAndCost = itemForSave.Model;
        var salaryCode   = itemForSave.SalaryCode;

        if (navigationData.IsTimeVisible)
        {
          if (!hoursAndCost.StartTime.IsValueSet())
          {
            hoursAndCost.StartTime = result.StartTime;
          }

          if (!hoursAndCost.StopTime.IsValueSet())
          {
            hoursAndCost.StopTime = result.StopTime;
          }
        }

        if (navigationData.IsGroupingVisible)
        {
          HoursAndCostsHelper.ApplyGroupings(hoursAndCost, result.GroupingsBindableModel);
        }

        if (result.Context.IsDriverLogButtonVisible)
        {
          var driverLogParams = result.DriverLogMainParams;

          if (salaryCode.TravelLog != (int)DriverLogType.Inactive)
          {
            // The last argument is true for every car type except bike.
            HoursAndCostsHelper.ApplyDriverLog(hoursAndCost, driverLogParams, salaryCode.TravelLogCarType != (int)TravelLogCarType.Bike);
          }
        }

        if (result.Context.IsRateVisible && salaryCode.RequiredRate)
        {
          hoursAndCost.Rate = result.Rate;
        }

        if (result.Context.IsInfoVisible && salaryCode.InfoRequired && string.IsNullOrEmpty(hoursAndCost.Info))
        {
          hoursAndCost.Info = result.Info;
        }
      }
      await SaveToDatabase(itemsForSave);
    }

    #endregion

    #region Nested Types

    /// <summary>
    /// Links a list row, the record to save and its salary code. The list goes to the
    /// additional-info screen and comes back in its result.
    /// </summary>
    public class ItemForSave
    {
      public QuickListAddToOrderListItemViewModel ItemViewModel { get; set; }

      public HoursAndCost Model { get; set; }

      public SalaryCode SalaryCode { get; set; }
    }

    /// <summary>
    /// Carries the order and quick list chosen by the caller; these values are read through
    /// Context.
    /// </summary>
    public class NavigationData
    {
      public int OrderId { get; }
      public int QuickListId { get; }

      public NavigationData(int orderId, int quickListId)
      {
        OrderId = orderId;
        QuickListId = quickListId;
      }
    }

    #endregion
  }
}
