/*
 * Drives the screen that creates, edits, copies, moves or views one hours-and-cost record for an
 * order, and in GPS travel-log mode turns a set of trips into several records. Reload rebuilds
 * everything from Context: LoadFromNavigationDataAsync resolves the order and the record, then the
 * setup methods fill the pickers for employees, salary codes, income categories, equipment, dates,
 * rate, groupings and pricing. Picker setters cascade into each other: an employee change reloads
 * salary codes, and a salary-code change re-runs SetupLayoutBasedOnModeAndSalaryCode. Three
 * Reactive fields hold state that other values depend on, and their constructor callbacks
 * recompute those values. Every relevant change ends in EvaluateIsValid, and SubmitCommand can run
 * only while IsValid holds; a submit writes through the hours-and-costs manager and then either
 * navigates back or reloads an empty form.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Controls.Form.ItemPicker;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Dal.Models.TravelLog;
using NorbeVio.Resource.Graphics;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using NorbeVio.Shared.Pricing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using EnumSettingsRights = NorbeVio.Dal.Enums.SettingsRights;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    /// <summary>
    /// The two IAcceptsResult implementations let the distance-calculation screen and the
    /// other-costs screen return their values through the ReactivateAsync overloads. Context, of
    /// type HoursAndCostDetailsParams, supplies the mode, order id, record id, preselections and
    /// trips that every setup step reads.
    /// </summary>
    public class HoursAndCostDetailsViewModel : ContentViewModel<HoursAndCostDetailsParams>, IAcceptsResult<CalculateDistanceViewModel.CalculateDistanceResults>, IAcceptsResult<OtherCostsViewModel.Result>
    {
        /// <summary>
        /// Every injected service is marked JsonIgnore, so Json.NET serialization of this view
        /// model leaves the service references out.
        /// </summary>
        [JsonIgnore]
        private readonly IHoursAndCostsManager _hoursAndCostManager;

        [JsonIgnore]
        private readonly IIncomeCategoryManager _incomeCategoryManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly ISalaryCodeManager _salaryCodeManager;
        
        [JsonIgnore]
        private readonly IDescriptionManager _descriptionManager;

        [JsonIgnore]
        private readonly IInstallationManager _installationManager;

        [JsonIgnore]
        private readonly ISyncHelper _syncHelper;

        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;

        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        /// <summary>
        /// Read once in the constructor. It is the fallback employee when nothing else is selected,
        /// the employee on every GPS travel-log record, and the id passed to each salary-code
        /// query.
        /// </summary>
        private readonly Employee _machineOwner;

        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;

        [JsonIgnore]
        private readonly IEventNotificationService _eventNotificationService;

        [JsonIgnore]
        private readonly ITravelLogManager _travelLogManager;

        [JsonIgnore]
        private readonly IQuoteOrderHoursAndCostsManager _quoteOrderHoursAndCostsManager;

        /// <summary>
        /// Set by SaveLastUsedValues after each save. SetupEmployee prefers it on the Reload that
        /// follows an add, so the next entry keeps the same employee. Zero means no save has
        /// happened yet.
        /// </summary>
        private int _lastUsedEmployeeId;
        /// <summary>
        /// The multi-employee selection from the last save. SetupEmployee puts it back as
        /// SelectedEmployees after a reload.
        /// </summary>
        private ObservableRangeCollection<object> _lastUsedEmployees;
        /// <summary>
        /// Filled only in GpsTravelLog mode, from Context.TravelLogTrips. The first trip supplies
        /// the from address, the travel date, the initial times and the date of every saved record.
        /// Sums over all trips give the duration, distance and cost values.
        /// </summary>
        private List<TravelLogTrip> _travelLogTrips;

        /// <summary>
        /// Result handed back through NavigateBackAsync. A cancel always carries zero. A save
        /// carries Context.ModelId as IdForNegativeRecord only when Context.ForceToCreateNewRecord
        /// is set, and zero otherwise.
        /// </summary>
        public class ScreenResult
        {
            public bool IsCancelled { get; }
            public int IdForNegativeRecord { get; }

            public ScreenResult(bool isCancelled, int idForNegativeRecord)
            {
                IsCancelled = isCancelled;
                IdForNegativeRecord = idForNegativeRecord;
            }
        }

        /// <summary>
        /// Raised from OnInitializeAsyncPagePresented in multi-employee mode so the view can open
        /// its employee selector. Dispose clears its subscribers.
        /// </summary>
        public event EventHandler SelectMultipleEmployees;

        /// <summary>
        /// Stores the services, reads the machine owner, wires the Reactive callbacks, and builds
        /// the commands and the employee prefilter. No record is loaded here; OnInitializeAsync
        /// does that through Reload.
        /// </summary>
        public HoursAndCostDetailsViewModel(
            IHoursAndCostsManager hoursAndCostManager,
            IOrderManager orderManager,
            ISalaryCodeManager salaryCodeManager,
            IIncomeCategoryManager incomeCategoryManager,
            ISettingsManager settingsManager,
            IDescriptionManager descriptionManager,
            ISharedPreferences sharedPreferences,
            IInstallationManager installationManager,
            ISyncHelper syncHelper,
            ITerminologyManager terminologyManager,
            IEventNotificationService eventNotificationService,
            ITravelLogManager travelLogManager,
            IQuoteOrderHoursAndCostsManager quoteOrderHoursAndCostsManager)
        {
            _hoursAndCostManager = hoursAndCostManager;
            _incomeCategoryManager = incomeCategoryManager;
            _orderManager = orderManager;
            _salaryCodeManager = salaryCodeManager;
            _descriptionManager = descriptionManager;
            _installationManager = installationManager;
            _syncHelper = syncHelper;
            _sharedPreferences = sharedPreferences;
            _settingsManager = settingsManager;
            _machineOwner = settingsManager.GetMachineOwner();
            _terminologyManager = terminologyManager;
            _eventNotificationService = eventNotificationService;
            _travelLogManager = travelLogManager;
            _quoteOrderHoursAndCostsManager = quoteOrderHoursAndCostsManager;

            // When the order changes, the parking, toll-road and ferry codes are rebuilt and the
            // record is pointed at the new order. The Model null check is needed because
            // LoadFromNavigationDataAsync assigns the order before the first record exists.
            _order = new Reactive<Ordre>(() =>
            {
                SetOtherCostSalaryCodes();
                if (Model != null &&
                    _order.Value != null)
                {
                    Model.OrderId = _order.Value.IdOrdre;
                }
            });

            // Time-based salary codes get the work-hours time button set and every other code gets
            // the amount set. The same callback then recomputes which travel and main amount
            // pickers are shown. The salary-code callback below sets this flag, and GPS mode
            // forces it to true.
            _isSalaryCodeTypeTimeForAmount = new Reactive<bool>(() =>
            {
                AmountNumericButtonSet = _isSalaryCodeTypeTimeForAmount.Value ?
                    ValuePickerButtonSet.WorkHoursTime :
                    ValuePickerButtonSet.WorkHoursAmount;

                SetTravelAmountPickersVisibility();
                SetAmountPickersVisibility();
            });

            // Any salary-code change first recomputes the latest allowed date. It then sets the
            // time-for-amount flag, which fires the callback above, and finally refreshes
            // IsIncomeVisible. Passing the code's Unit and HoursType through null-conditionals
            // lets a cleared code (null) flow through without throwing.
            _salaryCodeModel = new Reactive<SalaryCode>(() =>
            {
                DateMaximum = HoursAndCostsHelper.GetMaximumDate(_salaryCodeModel.Value);
                _isSalaryCodeTypeTimeForAmount.Value = SalaryCodeHelper.IsTimeForAmount(_salaryCodeModel.Value?.Unit, _salaryCodeModel.Value?.HoursType);
                OnPropertyChanged(nameof(IsIncomeVisible));
            });

            // The second lambda makes the command executable only while IsValid holds. The
            // IsValidChanged handler below re-queries it, so the button follows validation.
            SubmitCommand = new CustomCommand(
                async () => await SaveAsync(),
                () => IsValid);

            OpenCalculateDistanceScreenCommand = new CustomCommand(async () => await OpenCalculateDistanceScreen());

            OpenOtherCostsSublayoutCommand = new CustomCommand(async () => await OpenOtherCostsScreen());

            CreateOrderDescriptionCommand = new CustomCommand(async () => await CreateOrderDescriptionAsync());

            OpenHoursAndCostsInfo = new CustomCommand(async () => await OpenHoursAndCostInfoScreen());

            OpenDriverLogSublayout = new CustomCommand(async () => await OpenDriverLogSublayoutScreen());

            IsValidChanged += (_, __) => SubmitCommand.RaiseCanExecuteChanged();

            // Columns shown in the salary-code picker: the backoffice id and the name.
            SalaryCodeFieldDescriptors = new List<FieldDescriptor>
            {
                new FieldDescriptor("BackofficeId", SharedStrings.HoursAndCost_CostElementId),
                new FieldDescriptor("Name", SharedStrings.HoursAndCost_CostElementName),
            };

            // The employee picker can filter down to order participants
            // (EmployeeViewModel.IsOrderParticipant). The toggle's state is read from shared
            // preferences and written back on change, so it persists between openings.
            EmployeePickerParamsExtension = new ItemPickerParamsExtension
            {
                FilterExpression = x => ((EmployeeViewModel)x).IsOrderParticipant,
                IsPrefilterVisible = true,
                UpdatePrefilterEnabled = value => _sharedPreferences.IsPickerPrefilterEnabledEmployee = value,
                IsPrefilterEnabled = _sharedPreferences.IsPickerPrefilterEnabledEmployee,
                PrefilterText = SharedStrings.ShowOrderParticipantsOnly
            };
        }

        /// <summary>
        /// Detaches the CollectionChanged handler that SetupEmployee added and drops the
        /// SelectMultipleEmployees subscribers before the base class disposes.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (SelectedEmployees != null)
            {
                SelectedEmployees.CollectionChanged -= SelectedEmployees_CollectionChanged;
            }

            SelectMultipleEmployees = null;

            base.Dispose(disposing);
        }

        /// <summary>
        /// Copies the start and stop times, the duration and the distance back from the
        /// distance-calculation screen. Nothing is awaited, so an already completed task is
        /// returned.
        /// </summary>
        public Task ReactivateAsync(CalculateDistanceViewModel.CalculateDistanceResults result)
        {
            StartDate = result.StartTime;
            FinishDate = result.StopTime;
            TravelDuration = result.CalculatedDuration;
            DistanceAmount = result.CalculatedDistance;

            return Task.FromResult(true);
        }

        /// <summary>
        /// Takes the three cost amounts and their chosen salary code ids from the other-costs
        /// screen, then refreshes the summed text. GetModelsToSave reads these fields when it
        /// builds the parking, toll-road and ferry records.
        /// </summary>
        public Task ReactivateAsync(OtherCostsViewModel.Result result)
        {
            _parkingCost = result.ParkingAmount;
            _tollRoadCost = result.TollRoadAmount;
            _ferryCost = result.FerryAmount;
            _selectedParkingSalaryCodeId = result.SelectedParkingSalaryCodeId;
            _selectedTollRoadSalaryCodeId = result.SelectedTollRoadSalaryCodeId;
            _selectedFerrySalaryCodeId = result.SelectedFerrySalaryCodeId;
            
            SetOtherCostsAmountText();

            return Task.FromResult(true);
        }

        protected override async Task OnInitializeAsync()
        {
            await Reload();
        }

        protected override Task OnInitializeAsyncPagePresented()
        {
            // Multi-employee mode opens the employee selection right away when any employees
            // exist; the view listens only once it is bound, after initialization.
            if (IsMultipleEmployeeModeVisible && Employees.Any())
            {
                SelectMultipleEmployees?.Invoke(this, EventArgs.Empty);
            }
            return Task.FromResult(false);
        }

        /// <summary>
        /// Rebuilds the whole form from Context. It runs on initialization and again after each
        /// add-type save, so the next entry starts clean. The record must exist before the
        /// employee, salary code, equipment, dates and rate are set up, so the load comes first.
        /// Clearing _rateSalaryCode makes SetupRate assign a rate again for the new record.
        /// </summary>
        private async Task Reload()
        {
            OnPropertyChanged(nameof(Mode));
            IsGpsTravelLogMode = Mode == ViewMode.GpsTravelLog;
            _rateSalaryCode = null;

            await LoadFromNavigationDataAsync();

            SetupTitle();

            SetupCommandText();

            SetupEmployee();

            // The first load builds the salary-code list. On a reload after saving, the existing
            // list is kept and the current code is applied again through OnSalaryCodeChanged,
            // which redoes the layout, the validation and the groupings.
            if (SalaryCodes == null)
            {
                SetupSalaryCode();
            }
            else
            {
                OnSalaryCodeChanged(SelectedSalaryCode);
            }

            SetupEquipmentPicker();

            SetupStartAndFinishDates();

            SetupRate();

            UpdatedInfoText();

            OnPropertyChanged(nameof(Rate));

            SetOtherCostSalaryCodes();
        }

        /// <summary>
        /// Resolves the order and then the record: a new record built from a quote line, the stored
        /// record by id, or an empty new record. It then picks the date, applies GPS trip data, and
        /// creates the groupings editor and the pricing panel from the record's values.
        /// </summary>
        private async Task LoadFromNavigationDataAsync()
        {
            int orderId = Context.OrderId ?? 0;
            // With no order in Context, a full-modal order list opens in picker mode. The method
            // waits on the TaskCompletionSource until the picker's callback supplies the chosen id
            // and completes it.
            if (orderId == 0)
            {
                var tcs = new TaskCompletionSource<bool>();
                Func<int, Task> callback = (selectedId) =>
                {
                    orderId = selectedId;
                    tcs.TrySetResult(true);
                    return Task.CompletedTask;
                };

                var orderNavigationData = OrderListViewModel.NavigationData.PickerMode(callback);
                await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(orderNavigationData, PopupStyles.FullModal(), true);
                await tcs.Task;
            }

            // Assigning the Reactive order runs its callback, which reloads the other-cost codes
            // before Model is replaced below.
            _order.Value = _orderManager.GetOrder(orderId);

            if (Context.ModelId != null)
            {
                // A quote line becomes a new, unsaved record on this order. Text fields start
                // empty, while the code, installation, income category, quantity, info, groupings,
                // prices, creation date and rate come from the quote.
                if (Mode == ViewMode.CopyFromQuote)
                {
                    QuoteOrderHoursAndCostsModel qModel = _quoteOrderHoursAndCostsManager.GetQuoteOrderHoursAndCostsById(Context.ModelId.Value);
                    Model = new HoursAndCost()
                    {
                        DriverLogInfo = string.Empty,
                        DriverLogVisitedPerson = string.Empty,
                        FromAddress = string.Empty,
                        FromTime = string.Empty,
                        PassengerListKm = string.Empty,
                        Purpose = string.Empty,
                        RealStartTime = string.Empty,
                        RealStopTime = string.Empty,
                        ToAddress = string.Empty,
                        ToTime = string.Empty,
                        TrailerComment = string.Empty,
                        OrderId = orderId,
                        SalaryCodeId = qModel.SalaryCodeId,
                        FK_Installation = qModel.InstallationId,
                        FK_IncomeCategory = qModel.IncomeCategoryId,
                        Amount = qModel.Quantity,
                        Info = qModel.Info,
                        Grouping1 = qModel.Grouping1,
                        Grouping2 = qModel.Grouping2,
                        Grouping3 = qModel.Grouping3,
                        Price = qModel.Price,
                        PriceOrigin = qModel.PriceOrigin,
                        Cost = qModel.Cost,
                        CostOrigin = qModel.CostOrigin,
                        PriceBasis = qModel.PriceBasis,
                        PriceDiscount = qModel.PriceDiscount,
                        Date = qModel.CreationDate,
                        Rate = qModel.Rate
                    };
                }
                else
                {
                    Model = _hoursAndCostManager.GetHoursAndCostById(Context.ModelId.Value);
                }

                // A move gives the record the target order id from Context. Grouping values are
                // cleared for levels the target order doesn't use: KB1 false, KB2 false, or Fase
                // 0.
                if (Mode == ViewMode.MoveToAnotherOrder)
                {
                    if(Context.OrderId != null)
                    {
                        if (Context.OrderId.Value != 0)
                        {
                            Model.OrderId = Context.OrderId.Value;
                            if (!_order.Value.KB1) Model.Grouping1 = "";
                            if (!_order.Value.KB2) Model.Grouping2 = "";
                            if (_order.Value.Fase == 0) Model.Grouping3 = "";
                        }
                    }
                }
            }
            else
            {
                // New record: each grouping value from Context is kept only for a level the order
                // uses. For example, an order with KB2 false gets an empty Grouping2 whatever
                // Context holds.
                Model = new HoursAndCost
                {
                    DriverLogInfo = string.Empty,
                    DriverLogVisitedPerson = string.Empty,
                    FromAddress = string.Empty,
                    FromTime = string.Empty,
                    Grouping1 = _order.Value.KB1 ? Context.Grouping1 : string.Empty,
                    Grouping2 = _order.Value.KB2 ? Context.Grouping2 : string.Empty,
                    Grouping3 = _order.Value.Fase != 0 ? Context.Grouping3 : string.Empty,
                    Info = string.Empty,
                    PassengerListKm = string.Empty,
                    Purpose = string.Empty,
                    RealStartTime = string.Empty,
                    RealStopTime = string.Empty,
                    ToAddress = string.Empty,
                    ToTime = string.Empty,
                    TrailerComment = string.Empty,
                    OrderId = orderId
                };
            }

            // && binds tighter than ||, so the HuskDato test applies only to MoveToAnotherOrder.
            // Edit, View, copies, and moves with HuskDato off use the record's date, and an unset
            // date (null or MinValue) falls back to today.
            if (Mode == ViewMode.Edit ||
                Mode == ViewMode.View ||
                Mode == ViewMode.CopyFromQuote ||
                Mode == ViewMode.Copy ||
                Mode == ViewMode.MoveToAnotherOrder && !_settingsManager.GetSettingsLocal().HuskDato)
            {
                Date = Model?.Date != null && Model?.Date != DateTime.MinValue ? Model.Date : DateTime.Today;

            }
            else if (_settingsManager.GetSettingsLocal().HuskDato &&
                     _sharedPreferences.LastUsedDateInHoursAndCosts != DateTime.MinValue &&
                     _sharedPreferences.LastUsedDateInHoursAndCostsOrderId == orderId)
            {
                Date = _sharedPreferences.LastUsedDateInHoursAndCosts;
            }
            else
            {
                Date = DateTime.Today;
            }

            // Trip data seeds the record. The first trip gives the from address. The to address is
            // set only for exactly one trip, which also shows the refresh icon. The duration is
            // the sum of trip durations divided by 3600, so two trips of 1800 each give 1. The
            // distance is rounded to three decimals, and the parking, ferry and cost sums become
            // the three other costs. Setting TravelDuration also clears the start and finish
            // times.
            if (Mode == ViewMode.GpsTravelLog)
            {
                _travelLogTrips = Context.TravelLogTrips.ToList();
                var firstTrip = _travelLogTrips.First();

                Model.FromAddress = firstTrip.StartLocation;

                if (_travelLogTrips.Count == 1)
                {
                    Model.ToAddress = firstTrip.EndLocation;
                    CalculateDistanceIconSource = NorbeVio.Resource.Graphics.Controls.RefreshBlue;
                }
                else
                {
                    CalculateDistanceIconSource = null;
                }

                _isSalaryCodeTypeTimeForAmount.Value = true;
                TravelDate = firstTrip.StartTime;
                TravelDuration = _travelLogTrips.Sum(x => x.Duration) / 3600;

                var distance = _travelLogTrips.Sum(x => x.Distance);
                DistanceAmount = Math.Round(distance, 3);

                _parkingCost = _travelLogTrips.Sum(x => x.Parking);
                _ferryCost = _travelLogTrips.Sum(x => x.Ferry);
                _tollRoadCost = _travelLogTrips.Sum(x => x.Costs);
            }

            // forceInitialize builds a new groupings editor from the record's three grouping
            // values rather than reusing the existing one.
            UpdateGroupingModel(forceInitialize: true);

            // The pricing panel starts from the stored price, cost, basis and origins. It is
            // read-only when editing is off, and shows a discount of 0 when the stored origin is
            // an agreed customer price.
            PricingInfoSettings = new PricingInfoViewModel(
                Navigation,
                _settingsManager,
                PricingSourceType.HoursAndCost,
                PricingModeType.Order)
            {
                IsReadOnly = !IsEnabledGeneral,
                IsAgreedPriceChecked = Model != null && Model.PriceOrigin == EPriceOriginCostElement.AgreedCustomerPrice,
                IsVisible = _settingsManager.IsCustomerPriceVisible(),
                DefaultCustomerPriceValue = Model.Price,
                CostPriceValue = Model.Cost,
                PriceBasis = Model.PriceBasis,
                PriceDiscount = Model.PriceOrigin == EPriceOriginCostElement.AgreedCustomerPrice ? 0 : Model.PriceDiscount,
                PriceOrigin = (int)Model.PriceOrigin,
                CostOrigin = (int)Model.CostOrigin
            };

            // The record stores the voucher flag as a number; any value above zero counts as true.
            VoucherExists = Model.VoucherExists > 0;
        }

        /// <summary>
        /// Maps the mode to the page title. View and any other mode not listed get the view title.
        /// </summary>
        private void SetupTitle()
        {
            switch (Mode)
            {
                case ViewMode.Add:
                case ViewMode.AddWithMultipleEmployee:
                case ViewMode.GpsTravelLog:
                    Title = SharedStrings.Common_Add;
                    break;
                case ViewMode.Copy:
                case ViewMode.CopyFromQuote:
                    Title = SharedStrings.MenuItem_Copy;
                    break;
                case ViewMode.MoveToAnotherOrder:
                    Title = SharedStrings.MenuItem_Move;
                    break;
                case ViewMode.Edit:
                case ViewMode.Quicklist:
                    Title = SharedStrings.Common_Edit;
                    break;
                default:
                    Title = SharedStrings.Common_View;
                    break;
            }
        }

        /// <summary>
        /// Re-derives the amount, increment, rate, income categories and mileage fields after a
        /// salary-code or mode change. SetupAmount runs before CalculateAmountFromDates, so a valid
        /// start/finish range overwrites the initial amount. Pricing is recomputed last, after the
        /// property-change notification for all properties.
        /// </summary>
        private void SetupLayoutBasedOnModeAndSalaryCode()
        {
            SetupAmount();
            CalculateAmountFromDates();
            SetupAmountIncrement();
            SetupRate();
            SetupIncomeCategory();
            SetupMilageFields();

            InfoButtonText = Mode == ViewMode.GpsTravelLog
                ? SharedStrings.HoursAndCost_Comment
                : SharedStrings.HoursAndCost_Info;

            IsTravelDateVisible = IsGpsTravelLogMode;

            OnPropertyChanged(string.Empty); //refresh all
            UpdatePricing();
        }

        /// <summary>
        /// Recomputes the price basis and the default customer price. View mode leaves the panel as
        /// loaded.
        /// </summary>
        private void UpdatePricing()
        {
            if (Context.Mode.Equals(ViewMode.View))
            {
                return;
            }

            double priceBasis;
            
            // A saved record whose salary code and income category still match the stored ones
            // keeps its stored figures and returns early. Its default customer price is the stored
            // basis when the price is agreed, and the stored price otherwise.
            if (Model != null &&
                Model.Id != 0 &&
                Model.SalaryCodeId == (_salaryCodeModel?.Value?.Id ?? 0) &&
                Model.FK_IncomeCategory == (_incomeCategory?.Id ?? 0))
            {
                PricingInfoSettings.PriceBasis = Model.PriceBasis;
                
                if (Model.PriceOrigin != EPriceOriginCostElement.AgreedCustomerPrice)
                {
                    PricingInfoSettings.DefaultCustomerPriceValue = Model.Price;
                }
                else
                {
                    PricingInfoSettings.DefaultCustomerPriceValue = Model.PriceBasis;
                }

                return;
            }

            // Otherwise the basis is the income category's price when income applies, and the
            // salary code's customer price when it doesn't. A missing category or code gives 0.
            if (IsIncomeVisible)
            {
                priceBasis = _incomeCategory?._innerModel?.Price ?? 0;
            }
            else
            {
                priceBasis = _salaryCodeModel?.Value?.CustomerPrice ?? 0;
            }

            PricingInfoSettings.PriceBasis = priceBasis;

            // A non-zero stored price for the same code and category is left alone unless the
            // agreed price is checked. In every other case the default price resets to the basis,
            // and the origin names the source the basis came from.
            if (Model?.Price != 0 &&
                Model?.SalaryCodeId == (_salaryCodeModel?.Value?.Id ?? 0) &&
                Model?.FK_IncomeCategory == (_incomeCategory?.Id ?? 0) &&
                !PricingInfoSettings.IsAgreedPriceChecked)
            {
                return;
            }

            PricingInfoSettings.DefaultCustomerPriceValue = priceBasis;
            PricingInfoSettings.PriceOrigin = IsIncomeVisible ? (int)EPriceOriginCostElement.CompanyIncomeCategory : (int)EPriceOriginCostElement.SalaryCode;

        }

        /// <summary>
        /// Builds grouping settings from the order's model and the current salary code, passing
        /// whether the mode is one of the add modes. With no order nothing happens.
        /// </summary>
        public void UpdateGroupingModel(bool forceInitialize)
        {
            if (_order.Value == null)
            {
                return;
            }

            var groupingsModel = new GroupingsSettingsBuilder(
                _settingsManager,
                false,
                _terminologyManager,
                _sharedPreferences
                ).BuildGroupingsSetting(_orderManager.GetOrderModel(_order.Value.IdOrdre), (Context.Mode.Equals(ViewMode.Add) || Context.Mode.Equals(ViewMode.AddWithMultipleEmployee)), _salaryCodeModel.Value);

            // With forceInitialize or no editor yet, the level values come from the record.
            // Otherwise the current editor is cloned and only its settings are replaced, and
            // assigning the new instance raises the property change.
            if (GroupingsBindableModel == null || forceInitialize)
            {
                GroupingsBindableModel = new GroupingsEditorPropertyModel
                {
                    GroupingsSettings = groupingsModel,
                    Level1Value = Model.Grouping1,
                    Level2Value = Model.Grouping2,
                    Level3Value = Model.Grouping3
                };
            }
            else
            {
                var clone = GroupingsBindableModel.Clone();
                clone.GroupingsSettings = groupingsModel;
                GroupingsBindableModel = clone;
            }
        }

        /// <summary>
        /// Creates the equipment picker for the record's order and installation, editable only
        /// outside View mode. Its validity changes re-run EvaluateIsValid, and IsValid also needs
        /// the picker to be present.
        /// </summary>
        private void SetupEquipmentPicker()
        {
            var equipmentPicker = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, Model.OrderId, Model.FK_Installation)
            {
                IsEnabled = IsEnabledGeneral
            };

            equipmentPicker.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);

            EquipmentPicker = equipmentPicker;
        }

        /// <summary>
        /// Submit label: the add text for modes that create records, OK for edit, GPS, quicklist
        /// and move, and none for View or any unlisted mode.
        /// </summary>
        private void SetupCommandText()
        {
            switch (Mode)
            {
                case ViewMode.Add:
                case ViewMode.AddWithMultipleEmployee:
                case ViewMode.Copy:
                case ViewMode.CopyFromQuote:
                    SubmitCommandText = SharedStrings.Common_Add;
                    break;
                case ViewMode.Edit:
                case ViewMode.GpsTravelLog:
                case ViewMode.Quicklist:
                case ViewMode.MoveToAnotherOrder:
                    SubmitCommandText = SharedStrings.Common_OK;
                    break;
                default:
                    SubmitCommandText = null;
                    break;
            }
        }

        /// <summary>
        /// Reloads the salary codes for the current employee or employees and the order, then
        /// restores or chooses a selection. It runs on reload, on an employee change and on a
        /// multi-selection change, and it always ends by re-running the layout setup.
        /// </summary>
        private void SetupSalaryCode()
        {
            var localSettings = _settingsManager.GetSettingsLocal();

            SharedListItems.SalaryCodeViewModel.ShowCostElementNo = localSettings.VisLonnNr;

            // Only Edit and View pass the stored code id to the query; every other mode passes 0.
            var modelSalaryCodeId = Mode == ViewMode.Edit || Mode == ViewMode.View ? Model.SalaryCodeId : 0;

            var selectedSalaryCodeBeforeUpdate = 0;

            // The current choice is remembered by id and then cleared, so the rebuilt list can
            // select it again. Clearing the picker runs OnSalaryCodeChanged with null.
            if (SelectedSalaryCode != null)
            {
                selectedSalaryCodeBeforeUpdate = SelectedSalaryCode.Id;

                SelectedSalaryCode = null;
                _salaryCodeModel.Value = null;
            }

            // Employee ids used to filter codes: every selected employee in multi-employee mode,
            // otherwise the selected employee, then the record's employee for edit, copy or move,
            // and finally the machine owner.
            var employeesIds = new List<int>();
            if (IsMultipleEmployeeMode && SelectedEmployees != null)
            {
                var idsFromMultiElements = SelectedEmployees.Select(x => ((EmployeeViewModel)x).Id);
                employeesIds.AddRange(idsFromMultiElements);
            }
            else
            {
                int employeeId = 0;
                if (SelectedEmployee != null)
                {
                    employeeId = SelectedEmployee.Id;
                }
                else
                {
                    if (Mode == ViewMode.Edit || Mode == ViewMode.Copy || Mode == ViewMode.CopyFromQuote || Mode == ViewMode.MoveToAnotherOrder)
                    {
                        employeeId = Model.EmployeeId;
                    }
                    else 
                    {
                        employeeId = _machineOwner.Id;
                    }
                }
                employeesIds.Add(employeeId);
            }

            List<SalaryCodeViewModel> salaryCodes;
            // Absence contexts list absence cost elements only when an employee is selected; with
            // no employee the list is empty. Other contexts use GetSalaryCodes with a filter
            // chosen by GetFilteringType.
            if (Context.IsAbsence)
            {
                salaryCodes = SelectedEmployee != null ? new List<SalaryCodeViewModel>(_salaryCodeManager.GetAbsenceCostElements(_order.Value?.IdOrdre ?? 0, SelectedEmployee.Id, _machineOwner.Id).Select(model => new SalaryCodeViewModel(model))) : new List<SalaryCodeViewModel>();
            }
            else
            {
                salaryCodes = new List<SalaryCodeViewModel>(_salaryCodeManager.GetSalaryCodes(_order.Value, GetFilteringType(Mode), employeesIds, modelSalaryCodeId, _machineOwner.Id).Select(model => new SalaryCodeViewModel(model)));
            }

            // The leading None entry lets a GPS travel log be saved with only a distance code and
            // no time code.
            if (IsGpsTravelLogMode)
            {
                salaryCodes.Insert(0, SalaryCodeViewModel.None);
            }

            SalaryCodes = salaryCodes;
            // Outside GPS mode the salary picker is always shown. In GPS mode it is shown only
            // when some entry has an id above zero, so a list holding just None hides it.
            IsSalaryVisible = !IsGpsTravelLogMode || salaryCodes.Any(sc => sc.Id > 0);

            // Preselection order: Context.SalaryCode, then the code chosen before this rebuild,
            // then the record's code for edit, view, copy or move, then StandardLonnsart when
            // listed, then SistLonnsart. The first source that applies is used even when its id
            // isn't in the list, which leaves no selection.
            if (SelectedSalaryCode == null && _salaryCodeModel.Value == null)
            {
                SalaryCode preselectedSalaryCode = null;
                if (Context.SalaryCode != 0)
                {
                    preselectedSalaryCode = SalaryCodes
                        .Find(x => x.Id == Context.SalaryCode)?.Model;
                }
                else if (selectedSalaryCodeBeforeUpdate != 0)
                {
                    preselectedSalaryCode = SalaryCodes
                        .Find(x => x.Id == selectedSalaryCodeBeforeUpdate)?.Model;
                }
                else if (Mode == ViewMode.Edit ||
                         Mode == ViewMode.View ||
                         Mode == ViewMode.Copy ||
                         Mode == ViewMode.CopyFromQuote ||
                         Mode == ViewMode.MoveToAnotherOrder)
                {
                    preselectedSalaryCode = SalaryCodes
                        .Find(x => x.Id == Model.SalaryCodeId)?.Model;
                }
                else if (localSettings.StandardLonnsart > 0 &&
                         SalaryCodes.Find(m => m.Id == localSettings.StandardLonnsart) != null)
                {
                    preselectedSalaryCode = SalaryCodes
                        .Find(x => x.Id == localSettings.StandardLonnsart)?.Model;
                }
                else if (localSettings.SistLonnsart > 0)
                {
                    preselectedSalaryCode = SalaryCodes
                        .Find(x => x.Id == localSettings.SistLonnsart)?.Model;
                }

                // A found code is set on both the Reactive model and the picker. The picker setter
                // then runs OnSalaryCodeChanged, which redoes the layout for the new code.
                if (preselectedSalaryCode != null)
                {
                    var salaryCode = SalaryCodes.Find(m => m.Id == preselectedSalaryCode.Id);
                    if (salaryCode != null)
                    {
                        _salaryCodeModel.Value = preselectedSalaryCode;
                        SelectedSalaryCode = salaryCode;
                    }
                    else if (Mode == ViewMode.View)
                    {
                        SelectedSalaryCode = new SalaryCodeViewModel(preselectedSalaryCode);
                    }
                }
            }
            // GPS mode also builds the distance code list and sets the travel picker visibility,
            // which depends on the IsSalaryVisible value computed above.
            if (Mode == ViewMode.GpsTravelLog)
            {
                SetupDistanceSalaryCode();
                SetTravelAmountPickersVisibility();
            }

            SetupLayoutBasedOnModeAndSalaryCode();
        }

        /// <summary>
        /// Builds the mileage code list with a leading None entry and restores a selection. The
        /// query uses the same employee fallback as SetupSalaryCode, except that the record's
        /// employee is never used.
        /// </summary>
        private void SetupDistanceSalaryCode()
        {
            SharedListItems.SalaryCodeViewModel.ShowCostElementNo = _settingsManager.GetSettingsLocal().VisLonnNr;

            var selectedSalaryCodeBeforeUpdate = 0;
            if (SelectedDistanceSalaryCode != null)
            {
                selectedSalaryCodeBeforeUpdate = SelectedDistanceSalaryCode.Id;

                SelectedDistanceSalaryCode = null;
            }

            var employeesIds = new List<int>();
            if (IsMultipleEmployeeMode && SelectedEmployees != null)
            {
                employeesIds = SelectedEmployees.Select(x => ((EmployeeViewModel)x).Id).ToList();
            }
            else if (SelectedEmployee != null)
            {
                employeesIds.Add(SelectedEmployee.Id);
            }
            else
            {
                employeesIds.Add(_machineOwner.Id);
            }

            var distanceSalaryCodes = _salaryCodeManager.GetSalaryCodes(_order.Value, SalaryCodeFilteringType.Mileage, employeesIds, 0, _machineOwner.Id)
                .Select(model => new SalaryCodeViewModel(model)).ToList();
            distanceSalaryCodes.Insert(0, SalaryCodeViewModel.None);

            DistanceSalaryCodes = distanceSalaryCodes;

            // The distance picker is shown only in GPS mode when the list holds a code with an id
            // above zero. It is read-only in View mode, and the distance editor is shown exactly
            // when the picker is.
            IsDistanceSalaryPickerVisible = IsGpsTravelLogMode && DistanceSalaryCodes.Any(sc => sc.Id > 0);
            
            IsDistanceSalaryPickerEnabled = Mode != ViewMode.View && IsDistanceSalaryPickerVisible;

            IsDistanceEditorVisible = IsDistanceSalaryPickerVisible;

            // Selection order: the code chosen before the rebuild, even if it is now missing; then
            // the last distance code saved from a travel log, if it is listed; then the first
            // entry whose id isn't -1; then the first entry.
            if (SelectedDistanceSalaryCode == null)
            {
                if (selectedSalaryCodeBeforeUpdate != 0)
                {
                    SelectedDistanceSalaryCode = DistanceSalaryCodes
                        .Find(x => x.Id == selectedSalaryCodeBeforeUpdate);
                }
                else if (_sharedPreferences.LastUsedSalaryCodeForTravelLogDistance > 0 && DistanceSalaryCodes.Find(m => m.Id == _sharedPreferences.LastUsedSalaryCodeForTravelLogDistance) != null)
                {
                    SelectedDistanceSalaryCode = DistanceSalaryCodes
                        .Find(x => x.Id == _sharedPreferences.LastUsedSalaryCodeForTravelLogDistance);
                }
                else
                {
                    SelectedDistanceSalaryCode = DistanceSalaryCodes
                        .Find(x => x.Id != -1) ?? DistanceSalaryCodes.FirstOrDefault();
                }
            }
        }

        /// <summary>
        /// GPS mode lists travel-log hour codes, using the income-category variant when income
        /// categories exist. Every other mode lists all codes.
        /// </summary>
        private SalaryCodeFilteringType GetFilteringType(ViewMode mode)
        {
            if (mode == ViewMode.GpsTravelLog)
            {
                return !_incomeCategoryManager.IncomeCategoriesExist() ?
                    SalaryCodeFilteringType.HoursTravelLog :
                    SalaryCodeFilteringType.IncomeCategoryHoursTravelLog;
            }

            return SalaryCodeFilteringType.All;
        }

        /// <summary>
        /// Builds the employee list only on the first run, then restores a selection and wires the
        /// multi-selection collection on every run.
        /// </summary>
        private void SetupEmployee()
        {
            var localSettings = _settingsManager.GetSettingsLocal();
            var showEmployeeId = localSettings.VisAnsNr;

            if (Employees == null)
            {
                // The record's employee id is passed to the query whenever it is positive. The two
                // salary-code flags decide whether the machine owner and other employees are
                // requested.
                var employeeIds = new HashSet<int>();

                if (Model != null &&
                    Model.EmployeeId > 0)
                {
                    employeeIds.Add(Model.EmployeeId);
                }

                var orderParticipants = _order.Value.AllParticipants;

                int mainParticipantId = 0;
                if (_order.Value.MainParticipant != null)
                {
                    var participantModel = _orderManager.BuildMainParticipantModel(_order.Value.MainParticipant, _order.Value.IdOrdre);
                    mainParticipantId = participantModel.Id;
                }

                var includeOthers = _salaryCodeManager.IsIncludeOthersAtLeastOnce();
                var includeSelf = _salaryCodeManager.IsIncludeSelfAtLeastOnce();

                // Order participants plus the main participant form the set that the prefilter
                // treats as participants.
                HashSet<int> participantsIds = new HashSet<int>(orderParticipants.Select(x => x.Id));

                Func<EmployeeViewModel, bool> isParticipantPredicate = employee => participantsIds.Contains(employee.Id) || employee.Id == mainParticipantId;

                List<EmployeeViewModel> employees = _hoursAndCostManager.GetHoursAndCostsEmployees(includeSelf, includeOthers, employeeIds)
                   .Select((x => new EmployeeViewModel(x, showEmployeeId, _machineOwner.DepartmentName, isParticipantPredicate))).ToList();

                Employees = employees.Any() ? employees : new List<EmployeeViewModel>();

                // When self is included, the machine owner is placed as the pinned top item of the
                // picker.
                EmployeeTopItem = !includeSelf ? new List<EmployeeViewModel>() : new List<EmployeeViewModel>() { Employees.Find(vm => vm.Id == _machineOwner.Id) };
            }

            // Selection order: the employee from the last save, then the record's employee, then
            // the machine owner. Assigning a different employee makes the setter reload the salary
            // and other-cost codes.
            EmployeeViewModel employee = null;
            if (_lastUsedEmployeeId != 0)
            {
                employee = Employees.Find(vm => vm.Id == _lastUsedEmployeeId);
            }
            if (employee == null)
            {
                employee = Employees.Find(vm => vm.Id == Model.EmployeeId);
            }
            if (employee == null)
            {
                employee = Employees.Find(vm => vm.Id == _machineOwner.Id);
            }

            SelectedEmployee = employee;

            // The handler is removed before the collection is kept or swapped for the last-used
            // one, and added once afterwards. This keeps it attached exactly once however many
            // reloads happen.
            if (SelectedEmployees != null)
            {
                SelectedEmployees.CollectionChanged -= SelectedEmployees_CollectionChanged;
                if (_lastUsedEmployees != null)
                {
                    SelectedEmployees = _lastUsedEmployees;
                }
            }
            else
            {
                SelectedEmployees = new ObservableRangeCollection<object>();
            }
            SelectedEmployees.CollectionChanged += SelectedEmployees_CollectionChanged;
        }

        /// <summary>
        /// Any change to the multi-selection refreshes its invalid flag, reloads the salary codes
        /// for the new set of employees, and re-validates.
        /// </summary>
        private void SelectedEmployees_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            OnPropertyChanged(nameof(IsMultipleEmployeeInvalid));

            SetupSalaryCode();
            EvaluateIsValid();
        }

        /// <summary>
        /// Mode value 0 and multi-employee add start the amount at Context.Quantity, or 0 when that
        /// is 0, and at 1 whenever the salary code hides quantity. Other modes take the stored
        /// amount. The label text follows the code's unit and hours type.
        /// </summary>
        private void SetupAmount()
        {
            if (Context.Mode == 0 || Context.Mode == ViewMode.AddWithMultipleEmployee)
            {
                double account = 0;
                if (Context.Quantity != 0)
                {
                    account = Context.Quantity;
                }

                Amount = IsHideQuantity ? 1 : account;
            }
            else
            {
                Amount = Model.Amount;
            }

            AmountText = SalaryCodeHelper.GetAmountText(_salaryCodeModel.Value?.Unit, _salaryCodeModel.Value?.HoursType, _settingsManager.GetSettings());
        }

        /// <summary>
        /// Maps TidIntervall to the amount picker's increment index in reverse order: 0 gives 4, 1
        /// gives 3, 2 gives 2, 3 gives 1, and any other value gives 0.
        /// </summary>
        private void SetupAmountIncrement()
        {
            switch (_settingsManager.GetSettingsLocal().TidIntervall)
            {
                case 0:
                    AmountPickerIncrementIndex = 4;
                    return;
                case 1:
                    AmountPickerIncrementIndex = 3;
                    return;
                case 2:
                    AmountPickerIncrementIndex = 2;
                    break;
                case 3:
                    AmountPickerIncrementIndex = 1;
                    break;
                default:
                    AmountPickerIncrementIndex = 0;
                    break;
            }
        }

        /// <summary>
        /// Notifies bindings of the start and finish values and their validity, then re-validates.
        /// </summary>
        private void UpdatedStartStopDates()
        {
            OnPropertyChanged(nameof(FinishDate));
            OnPropertyChanged(nameof(StartDate));
            OnPropertyChanged(nameof(IsStartDateInvalid));
            OnPropertyChanged(nameof(IsFinishDateInvalid));

            EvaluateIsValid();
        }

        /// <summary>
        /// Notifies bindings of the info text, the description button and the info validity, then
        /// re-validates.
        /// </summary>
        private void UpdatedInfoText()
        {
            OnPropertyChanged(nameof(InfoText));
            OnPropertyChanged(nameof(IsCreateDescriptionVisible));
            OnPropertyChanged(nameof(IsInfoTextInvalid));

            EvaluateIsValid();
        }

        /// <summary>
        /// Initial picker times come from the first trip's start and end in GPS mode, or from the
        /// stored times when set. Otherwise, with UseDefaultStartFromPreviousStop on and a salary
        /// code that requires time, the last saved finish time becomes the initial start, but only
        /// when it is today; the initial end is left unset. When none of these apply, the initial
        /// dates stay as they were.
        /// </summary>
        private void SetupStartAndFinishDates()
        {
            if (Mode == ViewMode.GpsTravelLog)
            {
                var firstTrip = _travelLogTrips.First();
                InitialStartDate = firstTrip.StartTime;
                InitialEndDate = firstTrip.EndTime;
            }
            else if (DateHelper.IsValueSet(Model.StartTime))
            {
                InitialStartDate = Model.StartTime.Value;
                InitialEndDate = Model.StopTime.GetValueOrDefault();
            }
            else if (_sharedPreferences.UseDefaultStartFromPreviousStop && _selectedSalaryCode is {Model: {RequiredTime: true}})
            {
                var lastUsedFinishDateOn = _sharedPreferences.LastUsedHoursAndCostsFinishDate;
                if (lastUsedFinishDateOn != DateTime.MinValue && DateTime.Now.IsSameDay(lastUsedFinishDateOn))
                {
                    InitialStartDate = lastUsedFinishDateOn;
                    InitialEndDate = DateTime.MinValue;
                }
            }

            UpdatedStartStopDates();
        }

        /// <summary>
        /// Runs when the record date changes. If start and finish fall on the same day, both move
        /// to the new date and keep their time of day. Unset values both read as DateTime.MinValue,
        /// so they count as the same day too. Assigning StartDate and FinishDate through their
        /// setters recalculates the amount and re-validates.
        /// </summary>
        private void UpdateStartFinishDatesOnDateChanged()
        {
            if (StartDate.GetValueOrDefault().Date == FinishDate.GetValueOrDefault().Date)
            {
                if (StartDate.HasValue)
                {
                    StartDate = new DateTime(Date.Year, Date.Month, Date.Day, StartDate.Value.Hour,
                        StartDate.Value.Minute, StartDate.Value.Second);
                }

                if (FinishDate.HasValue)
                {
                    FinishDate = new DateTime(Date.Year, Date.Month, Date.Day, FinishDate.Value.Hour,
                        FinishDate.Value.Minute, FinishDate.Value.Second);
                }

                // Initial picker times also move to the new date. An unset one takes the current
                // hour and minute with seconds set to 0, so the picker opens near now on the
                // chosen day.
                if (DateHelper.IsValueSet(InitialStartDate))
                {
                    InitialStartDate = new DateTime(Date.Year, Date.Month, Date.Day, InitialStartDate.Hour,
                        InitialStartDate.Minute, InitialStartDate.Second);
                }
                else
                {
                    InitialStartDate = new DateTime(Date.Year, Date.Month, Date.Day, DateTime.Now.Hour,
                        DateTime.Now.Minute, 0);
                }

                if (DateHelper.IsValueSet(InitialEndDate))
                {
                    InitialEndDate = new DateTime(Date.Year, Date.Month, Date.Day,
                        InitialEndDate.Hour,
                        InitialEndDate.Minute, InitialEndDate.Second);
                }
                else
                {
                    InitialEndDate = new DateTime(Date.Year, Date.Month, Date.Day,
                        DateTime.Now.Hour,
                        DateTime.Now.Minute, 0);
                }
            }
        }

        /// <summary>
        /// Assigns a rate only when the salary code differs from the one it was last set up for, so
        /// a rate the user typed survives refreshes for the same code. Codes without RequiredRate
        /// get 0. Others keep a positive stored rate or take DefaultRate. The maximum is MaxRate
        /// when positive and double.MaxValue otherwise.
        /// </summary>
        private void SetupRate()
        {
            if (_salaryCodeModel.Value != null && _rateSalaryCode != SelectedSalaryCode)
            {
                if (_salaryCodeModel.Value.RequiredRate is false)
                {
                    Rate = 0;
                }
                else
                {
                    Rate = Model?.Rate > 0 ? Model.Rate : _salaryCodeModel.Value.DefaultRate;
                }

                _rateSalaryCode = _selectedSalaryCode;
            }

            RateMaxValue = _salaryCodeModel.Value?.MaxRate > 0 ? _salaryCodeModel.Value.MaxRate : double.MaxValue;
        }

        /// <summary>
        /// Income categories are loaded and preselected only once per view model; later layout
        /// passes reuse them.
        /// </summary>
        private void SetupIncomeCategory()
        {
            if (IncomeCategories == null)
            {
                IncomeCategories = GetIncomeCategories();

                SelectedIncomeCategory = GetSelectedIncomeCategory();
            }
        }

        /// <summary>
        /// The blank entry is added only when real categories exist, so an empty result stays empty
        /// and IsIncomeVisible stays false.
        /// </summary>
        private List<IncomeCategoryViewModel> GetIncomeCategories()
        {
            var incomeCategories = _incomeCategoryManager.GetIncomeCategories()
                .Select(x => new IncomeCategoryViewModel(x))
                .ToList();

            if (incomeCategories.Count > 0)
            {
                incomeCategories.Insert(0, _nullIncomeCategory);
            }

            return incomeCategories;
        }

        /// <summary>
        /// Preselection order: the record's stored category, which gives null when it isn't listed;
        /// then DefaultIncomeCategory when listed; then LastUsedIncomeCategory when listed; then
        /// the blank entry with id 0.
        /// </summary>
        private IncomeCategoryViewModel GetSelectedIncomeCategory()
        {
            var localSettings = _settingsManager.GetSettingsLocal();
            if (Model.FK_IncomeCategory != 0)
            {
                return IncomeCategories
                    .Find(m => m.Id == Model.FK_IncomeCategory);
            }
            if (_settingsManager.GetSettings().DefaultIncomeCategory != 0)
            {
                var incomeCategory = IncomeCategories
                    .Find(m => m.Id == _settingsManager.GetSettings().DefaultIncomeCategory);
                if (incomeCategory != null)
                {
                    return incomeCategory;
                }
            }
            if (localSettings.LastUsedIncomeCategory != 0)
            {
                var incomeCategory = IncomeCategories
                    .Find(m => m.Id == localSettings.LastUsedIncomeCategory);
                if (incomeCategory != null)
                {
                    return incomeCategory;
                }
            }

            return IncomeCategories
                .Find(m => m.Id == _nullIncomeCategory.Id);
        }

        /// <summary>
        /// For codes flagged MileageAllowed, the record's km stands are loaded, truncated to whole
        /// numbers by the long cast. The amount becomes their difference, and the salary code's
        /// Unit is overwritten with Km.
        /// </summary>
        private void SetupMilageFields()
        {
            if (MileageAllowed)
            {
                StartKm = (long)Model.StartKmStand;
                StopKm = (long)Model.StopKmStand;

                CalculateAmountFromKilometres();

                _salaryCodeModel.Value.Unit = (int)LonnsArtUnit.Km;
            }
        }

        /// <summary>
        /// Combines every validity check into IsValid, which gates the submit command. The
        /// driver-log check counts only while its button is shown, and the equipment picker must
        /// exist and report a valid selection.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = !IsDateInvalid &&
                      !IsEmployeeInvalid &&
                      !IsMultipleEmployeeInvalid &&
                      !IsSalaryInvalid &&
                      !IsIncomeCategoryInvalid &&
                      !IsDistanceSalaryInvalid &&
                      IsGroupingValid &&
                      !IsInfoTextInvalid &&
                      (!IsDriverLogInvalid || !IsDriverLogButtonVisible) &&
                      !IsStartDateInvalid &&
                      !IsFinishDateInvalid &&
                      !IsRateInvalid &&
                      EquipmentPicker != null &&
                      EquipmentPicker.SelectedEquipment.IsValid;
        }

        private async Task CancelAsync()
        {
            await Navigation.NavigateBackAsync(new ScreenResult(isCancelled: true, idForNegativeRecord: 0));
        }

        /// <summary>
        /// Saves only when the form is valid and editable. When TrySetRealStartDateForOrderAsync
        /// returns true, the save runs inside the callback of the real-start-date dialog and
        /// notifications are scheduled afterwards. Otherwise the save runs directly.
        /// </summary>
        private async Task SaveAsync()
        {
            if (IsValid && IsEnabledGeneral)
            {
                if (await _orderManager.TrySetRealStartDateForOrderAsync(Model.OrderId, true, _syncHelper, Dialog))
                {
                    await SetRealStartDateHelper.ShowSetRealStartDateDialog(
                        Dialog,
                           Model.OrderId,
                           async () =>
                           {
                               await SaveRecordsAndUpdateFormAfterSave();
                           });

                    _eventNotificationService.ScheduleNotifications();
                }
                else
                {
                    await SaveRecordsAndUpdateFormAfterSave();
                }
            }
        }

        /// <summary>
        /// After a successful save, GPS trips are marked as used with the busy flag on, and a quote
        /// line is marked as added to the order. Update-type modes and GPS then navigate back; the
        /// add modes reload an empty form and show a status line describing what was added.
        /// </summary>
        private async Task SaveRecordsAndUpdateFormAfterSave()
        {
            if (SaveRecords(Model))
            {
                if (IsGpsTravelLogMode)
                {
                    try
                    {
                        IsBusy = true;
                        await UpdateTripForTravelLogMode();
                    }
                    catch (Exception)
                    {
                        throw;
                    }
                    finally
                    {
                        IsBusy = false;
                    }
                }

                if (Mode == ViewMode.CopyFromQuote)
                {
                    SetOriginalToUsedForQuote();
                }

                if (Mode == ViewMode.Edit ||
                    IsGpsTravelLogMode ||
                    Mode == ViewMode.CopyFromQuote ||
                    Mode == ViewMode.MoveToAnotherOrder)
                {
                    await Navigation.NavigateBackAsync(new ScreenResult(
                        isCancelled: false,
                        Context.ForceToCreateNewRecord ? Context.ModelId.Value : 0));
                }
                else
                {
                    // The salary text, amount label and formatted amount are captured before
                    // Reload, because Reload sets up the salary code and amount again.
                    var salaryText = TextFormatters.FormatSalaryCode(_salaryCodeModel.Value.BackofficeId,
                        _salaryCodeModel.Value.Description, _settingsManager.GetSettingsLocal().VisLonnNr);

                    var amountText = AmountText;

                    string amountString = TextFormatters.FormatHoursAmount(Amount,
                        _salaryCodeModel.Value.Unit,
                        _salaryCodeModel.Value.HoursType,
                        IsShowTimeAsHoursAndMinutes);

                    // Pinning Context.OrderId to the saved order makes the reload skip the order
                    // picker and stay on the same order.
                    Context.OrderId = Model.OrderId;

                    await Reload();

                    StatusText =
                        string.Format(SharedStrings.HoursAndCost_RecordAddedStatus, salaryText, amountText,
                            amountString);
                }
            }
        }

        /// <summary>
        /// Copies form state onto the record, then expands it into records per employee, each
        /// checked against amount restrictions. Returns false when no record passes or when any
        /// database save fails. On the shown call path model and Model are the same instance, so
        /// writes through either reach the saved record.
        /// </summary>
        private bool SaveRecords(HoursAndCost model)
        {
            var models = new List<HoursAndCost>();

            Model.StartKmStand = StartKm;
            Model.StopKmStand = StopKm;

            // A chosen equipment id is stored and remembered per order as the last used. Choosing
            // id 0 falls back to the installation of the order in Context, when Context names an
            // order.
            if (EquipmentPicker.SelectedEquipment.Value != null)
            {
                model.FK_Installation = EquipmentPicker.SelectedEquipment.Value.Id;

                if (model.FK_Installation != 0)
                {
                    _sharedPreferences.LastUsedEquipmentId = new LastUsedEquipmentModel(
                        EquipmentPicker.SelectedEquipment.Value.Id, model.OrderId);
                }
                else
                {
                    if (Context.OrderId.HasValue)
                    {
                        OrderModel orderModel = _orderManager.GetOrderModel(Context.OrderId.Value);
                        if (orderModel != null)
                        {
                            model.FK_Installation = orderModel.InstallationID;
                        }
                    }
                }
            }
            // The income category is kept only when income applies; otherwise it is cleared to 0.
            if (IsIncomeVisible)
            {
                if (SelectedIncomeCategory != null)
                {
                    model.FK_IncomeCategory = SelectedIncomeCategory.Id;
                }
                else if (Model != null)
                {
                    model.FK_IncomeCategory = Model.FK_IncomeCategory;
                }
            }
            else
            {
                model.FK_IncomeCategory = 0;
            }
            if (Context.MyTaskId.HasValue)
            {
                model.FK_Appointment = Context.MyTaskId.Value;
            }
            
            model.Amount = Amount;
            model.VoucherExists = VoucherExists ? 1 : 0;

            HoursAndCostsHelper.ApplyGroupings(model, GroupingsBindableModel);

            // Prices are written only when the pricing panel is visible. The origin is the agreed
            // price when checked, otherwise the income category when income applies, otherwise the
            // salary code.
            if (PricingInfoSettings.IsVisible)
            {
                model.PriceOrigin = PricingInfoSettings.IsAgreedPriceChecked
                    ? EPriceOriginCostElement.AgreedCustomerPrice
                    : IsIncomeVisible
                        ? EPriceOriginCostElement.CompanyIncomeCategory
                        : EPriceOriginCostElement.SalaryCode;

                model.Price = PricingInfoSettings.CustomerPriceValue;
                model.PriceBasis = PricingInfoSettings.PriceBasis;
            }

            // Order number, workplace address and customer name are copied from the order. A
            // record with no salary code is marked as not signable.
            model.SalaryCodeId = _salaryCodeModel.Value?.Id ?? 0;
            model.TimelistOrderNumber = _order.Value.Ordrenummer;
            model.TimelisteWorkplaceAddress = TextFormatters.GetWorkplaceAddress(_order.Value, false);
            model.TimelistCustomerName = _order.Value.KundeNavn;
            model.TimelisteSignable = _salaryCodeModel.Value != null && _hoursAndCostManager.IsSignable(_order.Value.OrdreKategori, _salaryCodeModel.Value.Id);

            // One restriction checker, created with the record's local id, is shared across every
            // employee's records.
            var localId = model.LocalId;
            var restriction = new AmountRestrictionsBasedOnSalaryCode(
                _hoursAndCostManager,
                _settingsManager,
                Dialog,
                localId,
                true);

            // Multi-employee mode builds records for each selected employee; otherwise only for
            // SelectedEmployee.
            if (IsMultipleEmployeeMode)
            {
                foreach (EmployeeViewModel item in SelectedEmployees)
                {
                    models.AddRange(GetModelsToSave(model, item.Id, restriction));
                }
            }
            else
            {
                models.AddRange(GetModelsToSave(model, SelectedEmployee.Id, restriction));
            }

            return models.Count > 0 && SaveToDatabase(models);
        }

        /// <summary>
        /// Returns the records for one employee: a copy for the copy modes, a split set in GPS
        /// mode, or a single copy otherwise. An empty list means a restriction check failed and
        /// nothing is saved for that employee.
        /// </summary>
        private IEnumerable<HoursAndCost> GetModelsToSave(HoursAndCost model, int employeeId, AmountRestrictionsBasedOnSalaryCode restriction)
        {
            List<HoursAndCost> models = new List<HoursAndCost>();

            if ((Mode == ViewMode.Copy || Mode == ViewMode.CopyFromQuote) &&
                restriction.ValidateAmountRestriction(employeeId, _salaryCodeModel.Value, Date, Amount))
            {
                // Clearing LocalId, Id and Locked makes the copy save as a new record instead of
                // overwriting the source.
                Model.LocalId = string.Empty;
                Model.Id = 0;
                Model.Locked = false;
                model.EmployeeId = employeeId;
                models.Add(model.Copy());
            }
            else if (Mode == ViewMode.GpsTravelLog)
            {
                // GPS mode splits the trip into separate records for time, distance, parking, toll
                // road and ferry. Each part needs a code that isn't None, and each cost part also
                // needs an amount above 0. If any part fails its restriction check, the whole set
                // is dropped. The cost parts are checked against the machine owner.
                if (_salaryCodeModel.Value != null)
                {
                    if (restriction.ValidateAmountRestriction(employeeId, _salaryCodeModel.Value, TravelDate, Amount))
                    {
                        // The time record keeps the income category, and its travel fields are
                        // cleared because isDistance is false.
                        var modelForTimeAmount = GetModelForGpsTravelLogMode(model, SelectedSalaryCode.Id, TravelDuration, false, true);
                        models.Add(modelForTimeAmount);
                    }
                    else
                    {
                        return new List<HoursAndCost>();
                    }
                }
                
                if (SelectedDistanceSalaryCode.Id != SalaryCodeViewModel.None.Id)
                {
                    if (restriction.ValidateAmountRestriction(employeeId, SelectedDistanceSalaryCode.Model, TravelDate, DistanceAmount))
                    {
                        // The distance record keeps the driver-log fields but drops the income
                        // category.
                        var modelForDistanceAmount = GetModelForGpsTravelLogMode(model, SelectedDistanceSalaryCode.Id, DistanceAmount, true, false);
                        models.Add(modelForDistanceAmount);
                    }
                    else
                    {
                        return new List<HoursAndCost>();
                    }

                }

                if (_selectedParkingSalaryCodeId != SalaryCodeViewModel.None.Id &&
                    _parkingCost > 0)
                {
                    var parkingSalaryCode = _parkingSalaryCodes.Find(x => x.Id == _selectedParkingSalaryCodeId);

                    if (restriction.ValidateAmountRestriction(_machineOwner.Id, parkingSalaryCode.Model, TravelDate, _parkingCost))
                    {
                        var modelParking = GetModelForGpsTravelLogMode(model, _selectedParkingSalaryCodeId, _parkingCost, false, false);
                        models.Add(modelParking);
                    }
                    else
                    {
                        return new List<HoursAndCost>();
                    }
                }

                if (_selectedTollRoadSalaryCodeId != SalaryCodeViewModel.None.Id &&
                    _tollRoadCost > 0)
                {
                    var tollRoadSalaryCode = _tollRoadSalaryCodes.Find(x => x.Id == _selectedTollRoadSalaryCodeId);

                    if (restriction.ValidateAmountRestriction(_machineOwner.Id, tollRoadSalaryCode.Model, TravelDate, _tollRoadCost))
                    {
                        var modelTollRoad = GetModelForGpsTravelLogMode(model, _selectedTollRoadSalaryCodeId, _tollRoadCost, false, false);
                        models.Add(modelTollRoad);
                    }
                    else
                    {
                        return new List<HoursAndCost>();
                    }
                }

                if (_selectedFerrySalaryCodeId != SalaryCodeViewModel.None.Id &&
                    _ferryCost > 0)
                {
                    var ferryCodeModel = _ferrySalaryCodes.Find(x => x.Id == _selectedFerrySalaryCodeId);

                    if (restriction.ValidateAmountRestriction(_machineOwner.Id, ferryCodeModel.Model, TravelDate, _ferryCost))
                    {
                        var modelFerry = GetModelForGpsTravelLogMode(model, _selectedFerrySalaryCodeId, _ferryCost, false, false);
                        models.Add(modelFerry);
                    }
                    else
                    {
                        return new List<HoursAndCost>();
                    }
                }
            }
            else if (restriction.ValidateAmountRestriction(employeeId, _salaryCodeModel.Value, Date, Amount, Mode == ViewMode.Edit))
            {
                model.EmployeeId = employeeId;
                models.Add(model.Copy());
            }

            return models;
        }

        /// <summary>
        /// Builds a new unsaved record from the form record for one code and amount. It always
        /// belongs to the machine owner and is dated to the first trip's start day with the time
        /// cut off. Non-distance records lose purpose, addresses, bad road, trailer and passenger
        /// data. The income category is kept only when asked, and signability is looked up for the
        /// given code.
        /// </summary>
        private HoursAndCost GetModelForGpsTravelLogMode(HoursAndCost model, int salaryCodeId, double amount, bool isDistance, bool keepIncomeCategory)
        {
            var copiedModel = model.Copy();

            copiedModel.LocalId = string.Empty;
            copiedModel.Id = 0;
            copiedModel.Locked = false;

            copiedModel.EmployeeId = _machineOwner.Id;
            copiedModel.SalaryCodeId = salaryCodeId;

            var firstTripInTheDay = _travelLogTrips.First();
            copiedModel.Date = new DateTime(firstTripInTheDay.StartTime.Year, firstTripInTheDay.StartTime.Month, firstTripInTheDay.StartTime.Day);

            copiedModel.Amount = amount;

            if (isDistance is false)
            {
                copiedModel.Purpose = string.Empty;
                copiedModel.FromAddress = string.Empty;
                copiedModel.ToAddress = string.Empty;
                copiedModel.BadRoad = 0;
                copiedModel.DriverLogInfo = string.Empty;
                copiedModel.TrailerKm = 0;
                copiedModel.Trailer = 0;
                copiedModel.TrailerComment = string.Empty;
                copiedModel.PassengerListKm = string.Empty;
                copiedModel.PassengerCount = 0;
            }

            if (keepIncomeCategory is false)
            {
                copiedModel.FK_IncomeCategory = 0;
            }
            
            copiedModel.DriverLogVisitedPerson = string.Empty;
            copiedModel.TimelisteSignable = _hoursAndCostManager.IsSignable(_order.Value.OrdreKategori, salaryCodeId);

            return copiedModel;
        }

        /// <summary>
        /// SaveHour returning 0 marks the result as failed, but the loop goes on. Every record is
        /// then saved to the timelist, the order is marked as changed, and the last-used values are
        /// stored, whether or not a save failed.
        /// </summary>
        private bool SaveToDatabase(List<HoursAndCost> models)
        {
            var result = true;
            foreach (var hourAndCost in models)
            {
                // ForceToCreateNewRecord turns each record into a new insert by clearing Id,
                // LocalId and Locked.
                if (Context.ForceToCreateNewRecord)
                {
                    hourAndCost.Id = 0;
                    hourAndCost.LocalId = null;
                    hourAndCost.Locked = false;
                }

                if (_hoursAndCostManager.SaveHour(hourAndCost) == 0)
                {
                    result = false;
                }
            }

            foreach (var hoursAndCost in models)
            {
                _hoursAndCostManager.SaveHourTimelist(hoursAndCost);
            }

            _orderManager.MarkOrderAsChanged(Model.OrderId);

            SaveLastUsedValues();

            return result;
        }

        /// <summary>
        /// Remembers choices for the next entry. The income category and salary code go to local
        /// settings, and the employees go to the fields SetupEmployee reads. The order id pairs
        /// with the date for HuskDato, and the finish time feeds the default start. Purposes,
        /// travel-log codes and groupings are stored as well.
        /// </summary>
        private void SaveLastUsedValues()
        {
            var currentSettingsLocal = _settingsManager.GetSettingsLocal();

            if (SelectedIncomeCategory != null)
            {
                currentSettingsLocal.LastUsedIncomeCategory = SelectedIncomeCategory.Id;
            }

            if (_salaryCodeModel.Value != null)
            {
                currentSettingsLocal.SistLonnsart = _salaryCodeModel.Value.Id;
            }
            _settingsManager.UpdateSettingsLocal(currentSettingsLocal);

            _lastUsedEmployeeId = SelectedEmployee.Id;
            _lastUsedEmployees = SelectedEmployees;

            // GPS saves leave the last-used date and the purpose list unchanged, but still store
            // the order id and the finish time.
            if (IsGpsTravelLogMode is false)
            {
                _sharedPreferences.LastUsedDateInHoursAndCosts = Date;
            }

            _sharedPreferences.LastUsedDateInHoursAndCostsOrderId = Model.OrderId;
            _sharedPreferences.LastUsedHoursAndCostsFinishDate = FinishDate.GetValueOrDefault();

            if (IsGpsTravelLogMode is false)
            {
                _sharedPreferences.AddToHoursLastUsedPurposes(Model.Purpose);
            }

            // Only codes other than None are remembered, so choosing None keeps the previous
            // last-used code for the next travel log.
            if (IsGpsTravelLogMode)
            {
                if (SelectedDistanceSalaryCode.Id != SalaryCodeViewModel.None.Id)
                {
                    _sharedPreferences.LastUsedSalaryCodeForTravelLogDistance = SelectedDistanceSalaryCode.Id;
                }

                if (_selectedParkingSalaryCodeId != SalaryCodeViewModel.None.Id)
                {
                    _sharedPreferences.LastUsedSalaryCodeForTravelLogParking = _selectedParkingSalaryCodeId;
                }

                if (_selectedTollRoadSalaryCodeId != SalaryCodeViewModel.None.Id)
                {
                    _sharedPreferences.LastUsedSalaryCodeForTravelLogTollRoad = _selectedTollRoadSalaryCodeId;
                }

                if (_selectedFerrySalaryCodeId != SalaryCodeViewModel.None.Id)
                {
                    _sharedPreferences.LastUsedSalaryCodeForTravelLogFerry = _selectedFerrySalaryCodeId;
                }
            }

            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, Model.OrderId);
        }

        /// <summary>
        /// Sets every trip as used and changed. Trips whose Source is the first listed case also
        /// get a purpose line, trailer, off-road and passenger values, the trip type, and a private
        /// distance of 0. The updates are sent in a fire-and-forget task, so this method returns
        /// before they finish.
        /// </summary>
        private async Task UpdateTripForTravelLogMode()
        {
            foreach (var trip in _travelLogTrips)
            {
                switch (trip.Source)
                {
                    case TripSource.ABAX:
                        trip.UsedChanged = true;
                        trip.UsedTrip = true;

                        // Purpose format: "Order <formatted id>, <customer>", followed by ", info"
                        // and ", purpose" for each value that isn't empty.
                        var purpose = new StringBuilder();
                        purpose.Append("Order " + _orderManager.GetFormattedOrderId(Model.OrderId) + ", " + _order.Value.KundeNavn);
                        if (!string.IsNullOrEmpty(Model.Info))
                        {
                            purpose.Append($", {Model.Info}");
                        }
                        if (!string.IsNullOrEmpty(Model.Purpose))
                        {
                            purpose.Append($", {Model.Purpose}");
                        }

                        trip.Purpose = purpose.ToString();
                        trip.Trailer = Model.Trailer == 1;
                        trip.Offroad = Model.BadRoad == 1;
                        trip.PassengersCount = Model.PassengerCount;
                        // The trip type is private when IsDriverLogPrivateFieldsVisible is true,
                        // which in GPS mode follows the distance code's TravelLogCarType.
                        trip.TripType = IsDriverLogPrivateFieldsVisible ? TripType.PRIVATE : TripType.WORK;
                        trip.PrivateDistance = 0;

                        break;
                    case TripSource.GPS:
                        break;
                }

                trip.UsedTrip = true;
                trip.UsedChanged = true;
            }

            // Each trip is updated on its own. A failure is recorded in shared preferences by trip
            // id and logged with the network state, and the loop continues with the next trip.
            ThreadHelper.FireAndForget(async () =>
            {
                foreach (var trip in _travelLogTrips)
                {
                    try
                    {
                        await _travelLogManager.UpdateTripAsync(trip);
                    }
                    catch (Exception e)
                    {
                        _sharedPreferences.AddToTraveLogTripsFailedToMarkAsUsed(trip.Id);
                        Logger.Error($"Failed to mark GPS trip as used {trip.Id} {GetInternetAccessString()}", e);
                    }
                }
            });
        }

        /// <summary>
        /// Describes network access for the log line. If reading it throws, the text "Exception" is
        /// used instead.
        /// </summary>
        private string GetInternetAccessString()
        {
            string result;
            try
            {
                result = Connectivity.NetworkAccess.ToString();
            }
            catch (Exception)
            {
                result = "Exception";
            }
            
            return $"Network: [{result}]";
        }

        private void SetOriginalToUsedForQuote()
        {
            _quoteOrderHoursAndCostsManager.MarkAsAddedToOrder(Context.ModelId.Value);
        }

        /// <summary>
        /// Loads the parking, toll-road and ferry codes for the selected employee, in GPS mode
        /// only. A non-empty list gets None at index 0, and its selection is the last-used code
        /// when still listed, otherwise index 1, the first real code. An empty list stays empty and
        /// selects None.
        /// </summary>
        private void SetOtherCostSalaryCodes()
        {
            if (_order.Value == null || SelectedEmployee == null)
            {
                return;
            }

            if (!IsGpsTravelLogMode)
            {
                return;
            }

            _parkingSalaryCodes = GetSalaryCodesByFilteringType(SalaryCodeFilteringType.Parking, SelectedEmployee.Id);

            if (_parkingSalaryCodes.Any())
            {
                _parkingSalaryCodes.Insert(0, SalaryCodeViewModel.None);

                if (_sharedPreferences.LastUsedSalaryCodeForTravelLogParking > 0)
                {
                    var salaryCode = _parkingSalaryCodes.Find(x => x.Model.Id == _sharedPreferences.LastUsedSalaryCodeForTravelLogParking);
                    _selectedParkingSalaryCodeId = salaryCode?.Id ?? _parkingSalaryCodes[1].Id;
                }
                else
                {
                    _selectedParkingSalaryCodeId = _parkingSalaryCodes[1].Id;
                }
            }
            else
            {
                _selectedParkingSalaryCodeId = SalaryCodeViewModel.None.Id;
            }

            _tollRoadSalaryCodes = GetSalaryCodesByFilteringType(SalaryCodeFilteringType.TollRoad, SelectedEmployee.Id);

            if (_tollRoadSalaryCodes.Any())
            {
                _tollRoadSalaryCodes.Insert(0, SalaryCodeViewModel.None);

                if (_sharedPreferences.LastUsedSalaryCodeForTravelLogTollRoad > 0)
                {
                    var salaryCode = _tollRoadSalaryCodes.Find(x => x.Model.Id == _sharedPreferences.LastUsedSalaryCodeForTravelLogTollRoad);
                    _selectedTollRoadSalaryCodeId = salaryCode?.Id ?? _tollRoadSalaryCodes[1].Id;
                }
                else
                {
                    _selectedTollRoadSalaryCodeId = _tollRoadSalaryCodes[1].Id;
                }
            }
            else
            {
                _selectedTollRoadSalaryCodeId = SalaryCodeViewModel.None.Id;
            }

            _ferrySalaryCodes = GetSalaryCodesByFilteringType(SalaryCodeFilteringType.Ferry, SelectedEmployee.Id);

            if (_ferrySalaryCodes.Any())
            {
                _ferrySalaryCodes.Insert(0, SalaryCodeViewModel.None);

                if (_sharedPreferences.LastUsedSalaryCodeForTravelLogFerry > 0)
                {
                    var salaryCode = _ferrySalaryCodes.Find(x => x.Model.Id == _sharedPreferences.LastUsedSalaryCodeForTravelLogFerry);
                    _selectedFerrySalaryCodeId = salaryCode?.Id ?? _ferrySalaryCodes[1].Id;
                }
                else
                {
                    _selectedFerrySalaryCodeId = _ferrySalaryCodes[1].Id;
                }
            }
            else
            {
                _selectedFerrySalaryCodeId = SalaryCodeViewModel.None.Id;
            }

            SetOtherCostsButton();
        }

        /// <summary>
        /// The other-costs button shows in GPS mode when any cost list has codes, and its sum text
        /// is refreshed when it does. Outside GPS mode the button is hidden.
        /// </summary>
        private void SetOtherCostsButton()
        {
            if (_order.Value == null || SelectedEmployee == null)
            {
                return;
            }


            if (!IsGpsTravelLogMode)
            {
                IsOtherCostsButtonVisible = false;
                return;
            }

            IsOtherCostsButtonVisible = _parkingSalaryCodes.Any() || _tollRoadSalaryCodes.Any() || _ferrySalaryCodes.Any();

            if (IsOtherCostsButtonVisible)
            {
                SetOtherCostsAmountText();
            }
        }

        /// <summary>
        /// Adds up only the costs whose code isn't None. For example, parking 50 with a code and
        /// ferry 120 with None gives "50".
        /// </summary>
        private void SetOtherCostsAmountText()
        {
            double otherCostAmount = 0;
            if (_selectedParkingSalaryCodeId != SalaryCodeViewModel.None.Id)
            {
                otherCostAmount += _parkingCost;
            }
            if (_selectedTollRoadSalaryCodeId != SalaryCodeViewModel.None.Id)
            {
                otherCostAmount += _tollRoadCost;
            }
            if (_selectedFerrySalaryCodeId != SalaryCodeViewModel.None.Id)
            {
                otherCostAmount += _ferryCost;
            }

            OtherCostSumAmountText = otherCostAmount.ToString();
        }

        /// <summary>
        /// Saves the info text as an order description with the travel date in GPS mode or the
        /// record date otherwise, plus the three grouping values, then shows a toast. Requires
        /// non-empty info and a non-zero order.
        /// </summary>
        private async Task CreateOrderDescriptionAsync()
        {
            if (IsDescriptionValid && Model.OrderId != 0)
            {
                IsBusy = true;

                var description = new DescriptionModel
                {
                    Text = Model.Info,
                    OrderNumber = Model.OrderId,
                    Date = IsGpsTravelLogMode ? TravelDate : Date,
                    Kb1 = GroupingsBindableModel.Level1Value,
                    Kb2 = GroupingsBindableModel.Level2Value,
                    Phase = GroupingsBindableModel.Level3Value
                };

                _descriptionManager.SaveDescription(description);

                await Dialog.ShowToast(SharedStrings.HoursAndCost_DescriptionCreatedToastMessage);

                IsBusy = false;
            }

        }

        /// <summary>
        /// The other-employee toast appears only in editable modes and when the settings rights
        /// include the Hours flag.
        /// </summary>
        private void DisplayOtherEmployeeWarning()
        {
            if (IsEnabledGeneral && _settingsManager.GetSettings().Rettigheter.HasFlag(EnumSettingsRights.Hours))
            {
                Dialog.ShowToast(SharedStrings.HoursAndCost_DifferentEmplyeeWarning);
            }
        }

        /// <summary>
        /// Travel duration uses the time picker when the salary is shown, hours-and-minutes input
        /// is on and the code is time-based. Otherwise it uses the numeric picker, as long as the
        /// salary is shown.
        /// </summary>
        private void SetTravelAmountPickersVisibility()
        {
            IsTravelTimePickerVisible = IsSalaryVisible && IsShowTimeAsHoursAndMinutes && _isSalaryCodeTypeTimeForAmount.Value;
            IsTravelNumericPickerVisible = IsSalaryVisible && !IsTravelTimePickerVisible;
        }

        /// <summary>
        /// The main amount pickers are hidden in GPS mode and for codes that hide quantity. The
        /// time picker is used for time-based codes when hours-and-minutes input is on; otherwise
        /// the numeric picker is used.
        /// </summary>
        private void SetAmountPickersVisibility()
        {
            IsAmountTimePickerVisible = !IsGpsTravelLogMode && !IsHideQuantity && IsShowTimeAsHoursAndMinutes && _isSalaryCodeTypeTimeForAmount.Value;
            IsAmountNumericPickerVisible = !IsGpsTravelLogMode && !IsHideQuantity && !IsAmountTimePickerVisible;
        }

        /// <summary>
        /// Passes the first trip and tells the distance screen whether the amount and distance
        /// fields are shown. Results come back through the matching ReactivateAsync.
        /// </summary>
        private async Task OpenCalculateDistanceScreen()
        {
            bool isAmountFieldVisible = IsTravelNumericPickerVisible || IsTravelTimePickerVisible;

            var travelLogTrip = _travelLogTrips.First();

            var navigationData = new CalculateDistanceViewModel.CalculateDistanceParams(
                travelLogTrip,
                isAmountFieldVisible,
                IsDistanceEditorVisible);
            
            await Navigation.NavigateToAsync<CalculateDistanceViewModel, CalculateDistanceViewModel.CalculateDistanceParams>(navigationData);
        }

        /// <summary>
        /// Hands the current costs, code lists and selections to the other-costs screen. Results
        /// come back through the OtherCostsViewModel.Result overload of ReactivateAsync.
        /// </summary>
        private async Task OpenOtherCostsScreen()
        {
            var navigationData = new OtherCostsViewModel.NavigationData(_order.Value, SelectedEmployee.Id, _travelLogTrips, _parkingCost, _tollRoadCost, _ferryCost, _parkingSalaryCodes, _tollRoadSalaryCodes, _ferrySalaryCodes, _selectedParkingSalaryCodeId, _selectedTollRoadSalaryCodeId, _selectedFerrySalaryCodeId);

            await Navigation.NavigateToAsync<OtherCostsViewModel, OtherCostsViewModel.NavigationData>(navigationData);
        }

        /// <summary>
        /// Callback from the info screen. The amount is replaced only when the screen returns one,
        /// after the dates and the text are applied.
        /// </summary>
        private Task ApplyInfoScreenChanges(HoursAndCostDetailsInfoParams changes)
        {
            StartDate = changes.StartDate;
            FinishDate = changes.FinishDate;
            InfoText = changes.InfoText;

            if (changes.Amount.HasValue)
            {
                Amount = changes.Amount.Value;
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// The driver-log button is shown for codes whose TravelLog is 1. When it is, the defaults
        /// from SetupDriversLogFields are written straight into the record.
        /// </summary>
        private void EvaluateIsDriverLogButtonVisible(SalaryCodeViewModel salaryCode)
        {
            IsDriverLogButtonVisible = salaryCode?.Model.TravelLog == 1;

            if (IsDriverLogButtonVisible)
            {
                ApplyDriversLogFields(SetupDriversLogFields());
            }
        }

        /// <summary>
        /// The from address defaults to the department address. The to address defaults to the
        /// workplace address only for non-GPS records with none set, outside Edit and View.
        /// </summary>
        private DriverLogMainParams SetupDriversLogFields()
        {
            var driversLogParams = new DriverLogMainParams
            {
                DriversLogLastUsedPurposeList = _sharedPreferences.HoursLastUsedPurposes,
                FromAddress = string.IsNullOrEmpty(Model.FromAddress) ? GetDepartmentAddress() : Model.FromAddress,
                ToAddress = !IsGpsTravelLogMode &&
                            string.IsNullOrEmpty(Model.ToAddress) &&
                            Context.Mode != ViewMode.Edit &&
                            Context.Mode != ViewMode.View ?
                                TextFormatters.GetWorkplaceAddress(_order.Value, true) :
                                Model.ToAddress,
                BadRoadKm = Model.BadRoadKm,
                PassengerCount = Model.PassengerCount,
                PassengerListKm = Model.PassengerListKm,
                Trailer = Model.Trailer,
                TrailerComment = Model.TrailerComment,
                Comment = Model.DriverLogInfo,
                MilageUnitText = MilageUnitText,
                SubmitCallback = ApplyDriversLogFields,
                IsDriverLogPrivateFieldsVisible = IsDriverLogPrivateFieldsVisible,
                IsEnabledGeneral = IsEnabledGeneral,
                Purpose = Model.Purpose
            };

            // In GPS mode, empty purpose, bad-road km and trailer km are filled from the trips,
            // and the amount is the distance. Otherwise the amount is the form amount.
            if (Mode == ViewMode.GpsTravelLog)
            {
                var firstTrip = _travelLogTrips.First();

                if (string.IsNullOrEmpty(driversLogParams.Purpose))
                {
                    // Distinct trip purposes joined by semicolons. For example, trips with "A" and
                    // "A" give "A", while "A" and "B" give "A;B".
                    driversLogParams.Purpose = string.Join(";", _travelLogTrips.Select(x => x.Purpose).Distinct());
                }

                if (driversLogParams.BadRoadKm == 0)
                {
                    driversLogParams.BadRoadKm = firstTrip.BadRoad;
                }

                if (driversLogParams.TrailerKm == 0)
                {
                    driversLogParams.TrailerKm = firstTrip.HeavyLoad;
                }

                driversLogParams.Amount = DistanceAmount;
            }
            else
            {
                driversLogParams.Amount = Amount;
            }

            return driversLogParams;
        }

        /// <summary>
        /// Writes the driver-log values into the record, refreshes the purpose check and
        /// re-validates. It serves both as the driver-log screen's submit callback and as the way
        /// defaults are applied.
        /// </summary>
        private void ApplyDriversLogFields(DriverLogMainParams parameters)
        {
            NorbeVio.Shared.HoursAndCostsHelper.ApplyDriverLog(Model, parameters, true);
            OnPropertyChanged(nameof(IsDriverLogInvalid));

            EvaluateIsValid();
        }

        /// <summary>
        /// Date pickers are hidden in quicklist mode or when time is entered on the main page. The
        /// amount calculator is offered only for editable, time-based codes whose start and stop
        /// aren't on the main page.
        /// </summary>
        private async Task OpenHoursAndCostInfoScreen()
        {
            await Navigation.NavigateToAsync<HoursAndCostDetailsInfoViewModel, HoursAndCostDetailsInfoParams>(new HoursAndCostDetailsInfoParams()
            {
                Title = InfoButtonText,
                IsEnabled = IsEnabledGeneral,
                InfoTextLabel = InfoTextLabel,
                IsInfoTextVisible = !IsRequiredInfoOnMain,
                InfoText = InfoText,
                IsCreateDescriptionVisible = IsCreateDescriptionAvailable && !IsRequiredInfoOnMain,
                DescriptionOrderId = Model.OrderId,
                DescriptionDate = IsGpsTravelLogMode ? TravelDate : Date,
                ProhibitsEndBeforeStart = ProhibitsEndBeforeStart,
                StartDate = StartDate,
                FinishDate = FinishDate,
                InitialStartDate = InitialStartDate,
                InitialEndDate = InitialEndDate,
                IsDatesVisible = !IsQuickListMode && !IsRequiredTimeOnMain,
                IsCalculateAmountVisible = !IsQuickListMode && !IsStartStopVisibleOnMain && _isSalaryCodeTypeTimeForAmount.Value && IsEnabledGeneral,
                SubmitCallback = ApplyInfoScreenChanges
            });
        }

        private async Task OpenDriverLogSublayoutScreen()
        {
            await Navigation.NavigateToAsync<DriverLogMainViewModel, DriverLogMainParams>(SetupDriversLogFields());
        }

        private string GetDepartmentAddress()
        {
            return TextFormatters.GetDepartmentAddress(_settingsManager.GetSettings());
        }

        /// <summary>
        /// Queries the codes of one filter type for a single employee, passing 0 as the stored code
        /// id.
        /// </summary>
        private List<SalaryCodeViewModel> GetSalaryCodesByFilteringType(SalaryCodeFilteringType filteringType, int employeeId)
        {
            var salaryCodes = _salaryCodeManager.GetSalaryCodes(
                _order.Value,
                filteringType,
                new List<int>
                {
                    employeeId
                }, 0, _machineOwner.Id);

            return salaryCodes.Select(model => new SalaryCodeViewModel(model)).ToList();
        }

        #region IsValid/IsInvalid

        /// <summary>
        /// Null until SetupEmployee first runs, and set only once after that.
        /// </summary>
        public List<EmployeeViewModel> Employees { get; private set; }

        public List<EmployeeViewModel> EmployeeTopItem { get; private set; }

        /// <summary>
        /// Null assignments are ignored. Switching from one selected employee to a different one
        /// who isn't the machine owner shows a warning. An actual change reloads the salary and
        /// other-cost codes and re-validates, and the record's EmployeeId follows every non-null
        /// value.
        /// </summary>
        public EmployeeViewModel SelectedEmployee
        {
            get => _selectedEmployee;
            set
            {
                if (value != null)
                {
                    if (value.Id != _machineOwner.Id && value != _selectedEmployee && _selectedEmployee != null)
                    {
                        DisplayOtherEmployeeWarning();
                    }
                    if (SetField(ref _selectedEmployee, value))
                    {
                        OnPropertyChanged(nameof(ShowEmployeeWarning));
                        SetupSalaryCode();
                        SetOtherCostSalaryCodes();
                        EvaluateIsValid();
                    }

                    Model.EmployeeId = value.Id;
                }
            }
        }

        private EmployeeViewModel _selectedEmployee;

        /// <summary>
        /// Replacing the collection refreshes the multi-employee invalid flag; SetupEmployee takes
        /// care of moving the change handler.
        /// </summary>
        public ObservableRangeCollection<object> SelectedEmployees
        {
            get => _selectedEmployees;
            set
            {
                if (SetField(ref _selectedEmployees, value))
                {
                    OnPropertyChanged(nameof(IsMultipleEmployeeInvalid));
                }
            }
        }

        private ObservableRangeCollection<object> _selectedEmployees;

        private List<SalaryCodeViewModel> _salaryCodes;

        public List<SalaryCodeViewModel> SalaryCodes
        {
            get => _salaryCodes;
            private set => SetField(ref _salaryCodes, value);
        }

        /// <summary>
        /// A changed selection runs OnSalaryCodeChanged; assigning the same object again does
        /// nothing.
        /// </summary>
        public SalaryCodeViewModel SelectedSalaryCode
        {
            get => _selectedSalaryCode;
            set
            {

                if (SetField(ref _selectedSalaryCode, value))
                {
                    OnSalaryCodeChanged(value);
                }
            }
        }

        /// <summary>
        /// Propagates a salary-code choice. Outside GPS mode it sets the driver-log button, since
        /// in GPS mode the distance code drives it. It then sets the Reactive model, which the
        /// layout reads, the rate visibility from either code, the layout, the validity and the
        /// groupings.
        /// </summary>
        private void OnSalaryCodeChanged(SalaryCodeViewModel value)
        {
            if (IsGpsTravelLogMode is false)
            {
                EvaluateIsDriverLogButtonVisible(value);
            }
            _salaryCodeModel.Value = value?.Model;

            IsRateVisible = (_salaryCodeModel.Value?.RequiredRate ?? false) || 
                            (SelectedDistanceSalaryCode?.Model?.RequiredRate ?? false);
            
            OnPropertyChanged(nameof(IsRequiredTimeOnMain));

            SetupLayoutBasedOnModeAndSalaryCode();
            EvaluateIsValid();
            UpdateGroupingModel(false);
        }

        private SalaryCodeViewModel _selectedSalaryCode;

        public List<FieldDescriptor> SalaryCodeFieldDescriptors { get; }

        private List<SalaryCodeViewModel> _parkingSalaryCodes;

        public ItemPickerParamsExtension EmployeePickerParamsExtension { get; private set; }

        private List<SalaryCodeViewModel> _tollRoadSalaryCodes;

        private List<SalaryCodeViewModel> _ferrySalaryCodes;

        private List<SalaryCodeViewModel> _distanceSalaryCodes;

        public List<SalaryCodeViewModel> DistanceSalaryCodes
        {
            get => _distanceSalaryCodes;
            private set => SetField(ref _distanceSalaryCodes, value);
        }

        /// <summary>
        /// A changed distance code drives the driver-log button, the rate visibility, the layout
        /// and the validity.
        /// </summary>
        public SalaryCodeViewModel SelectedDistanceSalaryCode
        {
            get => _selectedDistanceSalaryCode;
            set
            {
                if (SetField(ref _selectedDistanceSalaryCode, value))
                {
                    EvaluateIsDriverLogButtonVisible(value);
                    IsRateVisible = (_salaryCodeModel.Value?.RequiredRate ?? false) ||
                                    (SelectedDistanceSalaryCode?.Model?.RequiredRate ?? false);
                    SetupLayoutBasedOnModeAndSalaryCode();
                    EvaluateIsValid();
                }
            }
        }

        private SalaryCodeViewModel _selectedDistanceSalaryCode;

        public bool IsGpsTravelLogMode
        {
            get => _isGpsTravelLogMode;
            private set => SetField(ref _isGpsTravelLogMode, value);
        }

        private bool _isGpsTravelLogMode;

        public HoursAndCost Model
        {
            get => _model;
            private set => SetField(ref _model, value);
        }

        private HoursAndCost _model;

        /// <summary>
        /// Without a Context the mode reads as Add.
        /// </summary>
        private ViewMode Mode => Context?.Mode ?? ViewMode.Add;
        private bool IsMultipleEmployeeMode => Mode == ViewMode.AddWithMultipleEmployee;
        private bool IsQuickListMode => Mode == ViewMode.Quicklist;
        private bool IsHideQuantity => _salaryCodeModel.Value?.HideQuantity == 1;
        private bool IsShowTimeAsHoursAndMinutes => _settingsManager.GetSettings().HoursMinutesInput;

        /// <summary>
        /// Time is required when either the salary code or the distance code requires it.
        /// </summary>
        private bool IsRequiredTimeOnMain =>
            (_salaryCodeModel?.Value?.RequiredTime ?? false) ||
            (SelectedDistanceSalaryCode?.Model?.RequiredTime ?? false);

        /// <summary>
        /// Info is required when either the salary code or the distance code has the TMSInfoShow
        /// flag.
        /// </summary>
        private bool IsRequiredInfoOnMain => _salaryCodeModel.Value != null &&
                                             _salaryCodeModel.Value.Settings.HasFlag(SalaryCodeSettings
                                                 .TMSInfoShow) ||
                                             SelectedDistanceSalaryCode != null &&
                                             SelectedDistanceSalaryCode.Model.Settings.HasFlag(
                                                 SalaryCodeSettings.TMSInfoShow);

        private bool MileageAllowed => _salaryCodeModel.Value?.Settings.HasFlag(SalaryCodeSettings.MileageAllowed) ??
                                       false;

        private bool IsDescriptionValid => InfoText?.Length > 0;

        /// <summary>
        /// Private driver-log fields follow the distance code's TravelLogCarType in GPS mode and
        /// the salary code's otherwise.
        /// </summary>
        private bool IsDriverLogPrivateFieldsVisible =>
            IsGpsTravelLogMode ?
            SelectedDistanceSalaryCode?.Model?.TravelLogCarType != 0 :
            SelectedSalaryCode?.Model?.TravelLogCarType != 0;

        private readonly Reactive<Ordre> _order;
        private List<IncomeCategoryViewModel> _incomeCategories;

        /// <summary>
        /// Setting a new list also refreshes IsIncomeVisible, which depends on the list being
        /// non-empty.
        /// </summary>
        public List<IncomeCategoryViewModel> IncomeCategories
        {
            get => _incomeCategories;
            private set
            {
                if (SetField(ref _incomeCategories, value))
                {
                    OnPropertyChanged(nameof(IsIncomeVisible));
                }
            }
        }

        /// <summary>
        /// A changed category refreshes its invalid flag, re-validates and recomputes pricing,
        /// because the price basis can come from the category.
        /// </summary>
        public IncomeCategoryViewModel SelectedIncomeCategory
        {
            get => _incomeCategory;
            set
            {

                if (SetField(ref _incomeCategory, value))
                {
                    OnPropertyChanged(nameof(IsIncomeCategoryInvalid));
                    EvaluateIsValid();
                    UpdatePricing();
                }
            }
        }
        private IncomeCategoryViewModel _incomeCategory;

        /// <summary>
        /// Changing either km stand recomputes the amount.
        /// </summary>
        public double StartKm
        {
            get => _startKm;
            set
            {
                if (SetField(ref _startKm, value))
                {
                    CalculateAmountFromKilometres();
                }
            }
        }

        public double StopKm
        {
            get => _stopKm;
            set
            {
                if (SetField(ref _stopKm, value))
                {
                    CalculateAmountFromKilometres();
                }
            }
        }

        /// <summary>
        /// StopKm is raised to StartKm when lower, so the amount is never negative. For example,
        /// start 1200 with stop 1150 becomes stop 1200 and amount 0, while start 1200 with stop
        /// 1275 gives 75.
        /// </summary>
        private void CalculateAmountFromKilometres()
        {
            if (StopKm < StartKm)
            {
                StopKm = StartKm;
            }

            Amount = StopKm - StartKm;
        }

        /// <summary>
        /// The field always updates. Only when it differs from the record's date is the record
        /// updated and the start and finish moved to the new day.
        /// </summary>
        public DateTime Date
        {
            get => _date;
            set
            {
                SetField(ref _date, value);
                if (Model != null && Model.Date != _date)
                {
                    Model.Date = _date;
                    UpdateStartFinishDatesOnDateChanged();
                }
            }
        }

        public string SelectedOrderName =>
            _order.Value == null ? string.Empty : TextFormatters.OrderCustomerFormatting(_order.Value.Ordrenummer, _order.Value.IdOrdre, _order.Value.KundeNavn);


        /// <summary>
        /// The order line shows only in GPS mode or when moving to another order.
        /// </summary>
        public bool IsSelectOrderVisible => _order.Value != null &&
                                             (IsGpsTravelLogMode || Mode == ViewMode.MoveToAnotherOrder);

        private DateTime _date = DateTime.Today;

        public DateTime InitialStartDate
        {
            get => _initialStartDate;
            private set => SetField(ref _initialStartDate, value);
        }

        public DateTime InitialEndDate
        {
            get => _initialEndDate;
            private set => SetField(ref _initialEndDate, value);
        }

        public int MinutesInterval => _settingsManager.GetSettingsLocal().TidIntervall;

        /// <summary>
        /// Reads null when DateHelper says the record's start isn't set, and writing null stores
        /// DateTime.MinValue. A changed value recalculates the amount, and every write
        /// re-validates.
        /// </summary>
        public DateTime? StartDate
        {
            get => DateHelper.IsValueSet(Model?.StartTime) ? Model?.StartTime : null;
            set
            {
                if (Model != null)
                {
                    var valueChanged = Model.StartTime != value;
                    Model.StartTime = value ?? DateTime.MinValue;
                    
                    if (valueChanged)
                    {
                        CalculateAmountFromDates();
                    }

                    UpdatedStartStopDates();
                }
            }
        }

        /// <summary>
        /// Writes straight to the record, then refreshes the rate check and re-validates.
        /// </summary>
        public double Rate
        {
            get => Model?.Rate ?? 0;
            set
            {
                if (Model != null)
                {
                    Model.Rate = value;
                    OnPropertyChanged(nameof(IsRateInvalid));
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// Same rules as StartDate, applied to the record's stop time.
        /// </summary>
        public DateTime? FinishDate
        {
            get => DateHelper.IsValueSet(Model?.StopTime) ? Model?.StopTime : null;
            set
            {
                if (Model != null)
                {
                    var valueChanged = Model.StopTime != value;
                    Model.StopTime = value ?? DateTime.MinValue;

                    if (valueChanged)
                    {
                        CalculateAmountFromDates();
                    }

                    UpdatedStartStopDates();
                }
            }
        }

        /// <summary>
        /// Derives the amount in hours from start and finish, rounded to 2 decimals. This happens
        /// only outside GPS mode, with start and stop on the main page, for a time-based code that
        /// doesn't hide quantity, and with the finish not before the start. For example, 08:00 to
        /// 10:20 gives 2.33.
        /// </summary>
        private void CalculateAmountFromDates()
        {
            if (!IsGpsTravelLogMode &&
                IsStartStopVisibleOnMain &&
                IsHideQuantity is false &&
                _isSalaryCodeTypeTimeForAmount.Value &&
                StartDate != null &&
                FinishDate != null &&
                FinishDate >= StartDate)
            {
                Amount = Math.Round(new TimeSpan(FinishDate.Value.Ticks - StartDate.Value.Ticks).TotalHours, 2);
            }
        }

        public double Amount
        {
            get => _amount;
            set => SetField(ref _amount, value);
        }

        public double DistanceAmount
        {
            get => _distanceAmount;
            set => SetField(ref _distanceAmount, value);
        }

        public double RateMaxValue
        {
            get => _rateMaxValue;
            private set => SetField(ref _rateMaxValue, value);
        }

        public int AmountPickerIncrementIndex
        {
            get => _amountPickerIncrementIndex;
            private set => SetField(ref _amountPickerIncrementIndex, value);
        }

        public ValuePickerButtonSet AmountNumericButtonSet
        {
            get => _amountNumericButtonSet;
            private set => SetField(ref _amountNumericButtonSet, value);
        }

        public string InfoText
        {
            get => Model?.Info;
            set
            {
                if (Model != null && Model.Info != value)
                {
                    Model.Info = value;
                    UpdatedInfoText();
                }
            }
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        public EquipmentPickerViewModel EquipmentPicker
        {
            get => _equipmentPicker;
            private set => SetField(ref _equipmentPicker, value);
        }

        public bool VoucherExists
        {
            get => _voucherExists;
            set => SetField(ref _voucherExists, value);
        }

        public PricingInfoViewModel PricingInfoSettings { get => _pricingInfoSettings; private set => SetField(ref _pricingInfoSettings, value); }

        public DateTime TravelDate
        {
            get => _travelDate;
            set => SetField(ref _travelDate, value);
        }

        /// <summary>
        /// A changed duration clears the start and finish times on the record.
        /// </summary>
        public double TravelDuration
        {
            get => _travelDuration;
            set
            {
                if (SetField(ref _travelDuration, value))
                {
                    StartDate = null;
                    FinishDate = null;
                }
            }
        }

        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public string CalculateDistanceIconSource
        {
            get => _calculateDistanceIconSource;
            private set => SetField(ref _calculateDistanceIconSource, value);
        }

        public string OtherCostSumAmountText
        {
            get => _otherCostSumAmountText;
            private set => SetField(ref _otherCostSumAmountText, value);
        }

        /// <summary>
        /// &amp;&amp; binds tighter than ||: the value is invalid when a required time is missing,
        /// or when the date order is invalid.
        /// </summary>
        public bool IsStartDateInvalid => IsRequiredTimeOnMain && StartDate == null || IsDateOrderInvalid;

        public bool IsFinishDateInvalid => IsRequiredTimeOnMain && FinishDate == null || IsDateOrderInvalid;

        /// <summary>
        /// While the rate is shown, 0 counts as invalid.
        /// </summary>
        public bool IsRateInvalid => IsRateVisible && Rate == 0;

        public bool IsDateInvalid
        {
            get => _isDateInvalid;
            set
            {
                if (SetField(ref _isDateInvalid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// AllowEndBeforeStart of 0 forbids a finish earlier than the start; with no salary code
        /// this reads false.
        /// </summary>
        private bool ProhibitsEndBeforeStart => _salaryCodeModel.Value?.AllowEndBeforeStart == 0;
        private bool IsDateOrderInvalid => ProhibitsEndBeforeStart && StartDate != null && FinishDate != null && (StartDate > FinishDate);

        /// <summary>
        /// Outside GPS mode a shown picker needs a real code. In GPS mode with both pickers shown,
        /// either a time code or a distance code is enough. With only the salary picker shown, the
        /// time code is needed; with it hidden, the distance code is needed.
        /// </summary>
        public bool IsSalaryInvalid
        {
            get
            {
                if (IsGpsTravelLogMode is false && IsSalaryVisible)
                {
                    return _salaryCodeModel.Value == null || _salaryCodeModel.Value.Id == SalaryCodeViewModel.None.Id;
                }

                if (IsSalaryVisible && IsDistanceSalaryPickerVisible)
                {
                    if (_salaryCodeModel.Value == null || _salaryCodeModel.Value.Id == SalaryCodeViewModel.None.Id)
                    {
                        return SelectedDistanceSalaryCode?.Model == null || SelectedDistanceSalaryCode.Model.Id == SalaryCodeViewModel.None.Id;
                    }

                    return false;
                }

                if (IsSalaryVisible)
                {
                    return _salaryCodeModel.Value == null || _salaryCodeModel.Value.Id == SalaryCodeViewModel.None.Id;
                }

                return SelectedDistanceSalaryCode?.Model == null || SelectedDistanceSalaryCode.Model.Id == SalaryCodeViewModel.None.Id;
            }
        }

        public bool IsIncomeCategoryInvalid => IsIncomeVisible && SelectedIncomeCategory == _nullIncomeCategory;


        /// <summary>
        /// The branches after the first repeat IsSalaryInvalid's GPS rules, so with both pickers
        /// shown either code satisfies both checks.
        /// </summary>
        public bool IsDistanceSalaryInvalid
        {
            get
            {
                if (IsGpsTravelLogMode is false && IsDistanceSalaryPickerVisible)
                {
                    return SelectedDistanceSalaryCode == null || SelectedDistanceSalaryCode.Model.Id == SalaryCodeViewModel.None.Id;
                }

                if (IsSalaryVisible && IsDistanceSalaryPickerVisible)
                {
                    if (_salaryCodeModel.Value == null || _salaryCodeModel.Value.Id == SalaryCodeViewModel.None.Id)
                    {
                        return SelectedDistanceSalaryCode?.Model == null || SelectedDistanceSalaryCode.Model.Id == SalaryCodeViewModel.None.Id;
                    }

                    return false;
                }

                if (IsSalaryVisible)
                {
                    return _salaryCodeModel.Value == null || _salaryCodeModel.Value.Id == SalaryCodeViewModel.None.Id;
                }

                return SelectedDistanceSalaryCode?.Model == null || SelectedDistanceSalaryCode.Model.Id == SalaryCodeViewModel.None.Id;
            }
        }

        /// <summary>
        /// Invalid without a record, or when info is required and empty.
        /// </summary>
        public bool IsInfoTextInvalid => Model == null || (IsRequiredInfoOnMain && string.IsNullOrEmpty(InfoText));

        /// <summary>
        /// EvaluateIsValid counts this only while the driver-log button is shown.
        /// </summary>
        public bool IsDriverLogInvalid => string.IsNullOrEmpty(Model?.Purpose);

        public bool IsStopKmInvalid => StopKm < StartKm;

        private bool IsEmployeeInvalid => !IsMultipleEmployeeMode && SelectedEmployee == null;

        /// <summary>
        /// Only multi-employee mode requires at least one selected employee.
        /// </summary>
        public bool IsMultipleEmployeeInvalid => SelectedEmployees?.Count == 0 && IsMultipleEmployeeMode;

        /// <summary>
        /// Shown when the selected employee isn't the machine owner, in single-employee, editable
        /// modes.
        /// </summary>
        public bool ShowEmployeeWarning => SelectedEmployee?.Id != _machineOwner.Id && !IsMultipleEmployeeMode && IsEnabledGeneral;

        /// <summary>
        /// Marks any date other than today for a warning.
        /// </summary>
        public Func<DateTime?, bool> DateWarningLogic => date => !date.IsSameDay(DateTime.Now);

        public DateTime? DateMinimum => HoursAndCostsHelper.GetMinimumDate(_settingsManager);

        public DateTime? DateMaximum
        {
            get => _dateMaximum;
            set => SetField(ref _dateMaximum, value);
        }

        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// Description creation is offered outside GPS and quicklist modes, unless the
        /// EnBeskrivelse setting is on.
        /// </summary>
        public bool IsCreateDescriptionAvailable => !IsGpsTravelLogMode && !IsQuickListMode && !_settingsManager.GetSettings().EnBeskrivelse;

        /// <summary>
        /// The button also needs the info field on the main page, editing enabled and non-empty
        /// info text.
        /// </summary>
        public bool IsCreateDescriptionVisible => IsCreateDescriptionAvailable && IsRequiredInfoOnMain && IsEnabledGeneral && IsDescriptionValid;

        public bool IsEmployeeModeVisible => !IsMultipleEmployeeMode && !IsGpsTravelLogMode;

        public bool IsMultipleEmployeeModeVisible => IsMultipleEmployeeMode && !IsGpsTravelLogMode;

        public bool IsDistanceLabelVisible => IsDistanceSalaryPickerVisible || IsDistanceEditorVisible;

        public bool IsSalaryVisible
        {
            get => _isSalaryVisible;
            private set => SetField(ref _isSalaryVisible, value);
        }

        public bool IsDistanceSalaryPickerVisible
        {
            get => _isDistanceSalaryPickerVisible;
            private set
            {
                if (SetField(ref _isDistanceSalaryPickerVisible, value))
                {
                    OnPropertyChanged(nameof(IsDistanceLabelVisible));
                }
            }
        }

        public bool IsDistanceEditorVisible
        {
            get => _isDistanceEditorVisible;
            private set
            {
                if (SetField(ref _isDistanceEditorVisible, value))
                {
                    OnPropertyChanged(nameof(IsDistanceLabelVisible));
                }
            }
        }

        /// <summary>
        /// An income category applies when categories exist and the salary code's Unit and
        /// HoursType require one.
        /// </summary>
        public bool IsIncomeVisible => IncomeCategories?.Any() == true &&
                                       _salaryCodeModel?.Value != null &&
                                       SalaryCodeHelper.IsIncomeCategoryRequired(
                                           _salaryCodeModel.Value.Unit,
                                           _salaryCodeModel.Value.HoursType);

        public bool IsStartStopVisible => MileageAllowed;

        /// <summary>
        /// Start and stop appear on the main page when time is required, except in quicklist mode.
        /// </summary>
        public bool IsStartStopVisibleOnMain => !IsQuickListMode && IsRequiredTimeOnMain;

        public bool IsInfoVisibleOnMain => IsRequiredInfoOnMain;

        public bool IsRateVisible
        {
            get => _isRateVisible;
            set => SetField(ref _isRateVisible, value);
        }

        /// <summary>
        /// The info button hides only when both the info and the times are on the main page.
        /// </summary>
        public bool IsInfoButtonVisible => !IsInfoVisibleOnMain || !IsRequiredTimeOnMain;

        public bool IsTravelTimePickerVisible
        {
            get => _isTravelTimePickerVisible;
            private set
            {
                if (SetField(ref _isTravelTimePickerVisible, value))
                {
                    OnPropertyChanged(nameof(IsTravelTimeDurationVisible));
                }
            }
        }

        public bool IsTravelTimeDurationVisible => IsTravelTimePickerVisible && IsGpsTravelLogMode;

        public bool IsTravelNumericPickerVisible
        {
            get => _isTravelNumericPickerVisible;
            private set
            {
                if (SetField(ref _isTravelNumericPickerVisible, value))
                {
                    OnPropertyChanged(nameof(IsTravelNumericDurationVisible));
                }
            }
        }

        public bool IsTravelNumericDurationVisible => IsTravelNumericPickerVisible && IsGpsTravelLogMode;

        public bool IsAmountTimePickerVisible
        {
            get => _isAmountTimePickerVisible;
            private set => SetField(ref _isAmountTimePickerVisible, value);
        }

        public bool IsAmountNumericPickerVisible
        {
            get => _isAmountNumericPickerVisible;
            private set => SetField(ref _isAmountNumericPickerVisible, value);
        }

        public bool IsOtherCostsButtonVisible
        {
            get => _isOtherCostsButtonVisible;
            private set => SetField(ref _isOtherCostsButtonVisible, value);
        }

        public bool IsDriverLogButtonVisible
        {
            get => _isDriverLogButtonVisible;
            private set => SetField(ref _isDriverLogButtonVisible, value);
        }

        public bool IsTravelDateVisible
        {
            get => _isTravelDateVisible;
            set => SetField(ref _isTravelDateVisible, value);
        }

        /// <summary>
        /// Only View mode turns editing off.
        /// </summary>
        public bool IsEnabledGeneral => Mode != ViewMode.View;

        /// <summary>
        /// Mileage codes derive the amount from km stands, so the amount field isn't editable for
        /// them.
        /// </summary>
        public bool IsAmountEnabled => IsEnabledGeneral && !MileageAllowed;

        public bool IsDistanceSalaryPickerEnabled
        {
            get => _isDistanceSalaryPickerEnabled;
            set => SetField(ref _isDistanceSalaryPickerEnabled, value);
        }

        public string SubmitCommandText
        {
            get => _submitCommandText;
            set => SetField(ref _submitCommandText, value);
        }

        public string AmountText
        {
            get => _amountText;
            set => SetField(ref _amountText, value);
        }

        /// <summary>
        /// Any non-zero MileageUnit selects the miles label.
        /// </summary>
        public string DistanceUnitText
        {
            get => _settingsManager.GetSettings().MileageUnit != 0
                ? SharedStrings.HoursAndCost_DistanceMiles
                : SharedStrings.HoursAndCost_DistanceKilometres;
        }

        public string InfoButtonText
        {
            get => _infoButtonText;
            set => SetField(ref _infoButtonText, value);
        }

        public string StatusText
        {
            get => _statusText;
            set => SetField(ref _statusText, value);
        }

        public string InfoTextLabel
        {
            get
            {
                if (!IsInfoVisibleOnMain)
                {
                    return string.Empty;
                }

                return !IsGpsTravelLogMode
                    ? SharedStrings.HoursAndCost_Info
                    : SharedStrings.HoursAndCost_Comment;
            }
        }

        public string MilageUnitText
        {
            get => _settingsManager.GetSettings().MileageUnit != 0 ? SharedStrings.Common_Miles : SharedStrings.Common_Kilometres;
        }

        #endregion IsValid/IsInvalid

        #region ICommands

        public ICommand SubmitCommand { get; }

        /// <summary>
        /// A new command object is created on every read of this property.
        /// </summary>
        public ICommand CancelCommand => new CustomCommand(async () => await CancelAsync());

        public ICommand OpenOtherCostsSublayoutCommand { get; }

        public ICommand OpenCalculateDistanceScreenCommand { get; }

        public ICommand CreateOrderDescriptionCommand { get; }

        public ICommand OpenHoursAndCostsInfo { get; }

        public ICommand OpenDriverLogSublayout { get; }
        #endregion ICommands

        /// <summary>
        /// Blank first entry of the income list, with id 0. Selecting it makes
        /// IsIncomeCategoryInvalid true while an income category applies.
        /// </summary>
        private readonly IncomeCategoryViewModel _nullIncomeCategory = new IncomeCategoryViewModel(new IncomeCategory { Name = SharedStrings.Common_Date_Null, ID_IncomeCategory = 0, IdBaksystem = null });

        private double _parkingCost;
        private double _tollRoadCost;
        private double _ferryCost;
        /// <summary>
        /// Other-cost selections; the value SalaryCodeViewModel.None.Id means no code is chosen and
        /// that cost is left out of the sum and the save.
        /// </summary>
        private int _selectedParkingSalaryCodeId = 0;
        private int _selectedTollRoadSalaryCodeId = 0;
        private int _selectedFerrySalaryCodeId = 0;

        /// <summary>
        /// The salary code the rate was last set up for. Null makes SetupRate assign a rate again.
        /// </summary>
        private SalaryCodeViewModel _rateSalaryCode;

        private double _startKm;
        private double _stopKm;
        private DateTime _initialStartDate;
        private DateTime _initialEndDate;
        private double _amount;
        private double _distanceAmount;
        private double _rateMaxValue;
        private int _amountPickerIncrementIndex;
        private ValuePickerButtonSet _amountNumericButtonSet;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private EquipmentPickerViewModel _equipmentPicker;

        /// <summary>
        /// These two fields are Reactive, so assigning their Value runs the callbacks wired in the
        /// constructor.
        /// </summary>
        private readonly Reactive<bool> _isSalaryCodeTypeTimeForAmount;
        private readonly Reactive<SalaryCode> _salaryCodeModel;
        private bool _voucherExists;
        private PricingInfoViewModel _pricingInfoSettings;
        private DateTime _travelDate;
        private double _travelDuration;
        private string _calculateDistanceIconSource;
        private string _otherCostSumAmountText;
        private bool _isDateInvalid;
        private DateTime? _dateMaximum;
        private bool _isGroupingValid;
        private bool _isSalaryVisible;
        private bool _isDistanceSalaryPickerVisible;
        private bool _isDistanceEditorVisible;
        private bool _isRateVisible;
        private bool _isTravelTimePickerVisible;
        private bool _isTravelNumericPickerVisible;
        private bool _isAmountTimePickerVisible;
        private bool _isAmountNumericPickerVisible;
        private bool _isOtherCostsButtonVisible;
        private bool _isDriverLogButtonVisible;
        private bool _isTravelDateVisible;
        private bool _isDistanceSalaryPickerEnabled;
        private string _submitCommandText;
        private string _amountText;
        private string _infoButtonText;
        private string _statusText;
    }
}
