/*
 * A view model for adding, copying, editing or viewing one hours-and-cost line on a quote order.
 * OnInitializeAsync loads the existing line and its quote order and builds the pricing, groupings
 * and picker sub-models. It then derives unit labels, input mode and prices from the selected
 * salary code or income category. Picker callbacks feed SetSalaryCodeRelatedValues,
 * SetIncomeCategoryRelatedValues and EvaluateIsValid. EvaluateIsValid sets IsValid, which controls
 * whether SaveCommand can run. Save writes a new or updated record, marks the quote order changed,
 * remembers the last-used codes in local settings and navigates back.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using NorbeVio.Shared.IncomeCategory;
using NorbeVio.Shared.Pricing;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.QuoteHoursEdit
{
    public class QuoteHoursEditViewModel : ContentViewModel<QuoteHoursEditViewModel.NavigationData>
    {
        /// <summary>
        /// The injected services are marked JsonIgnore so that JSON serialization of the view model
        /// skips them and only its state is written.
        /// </summary>
        [JsonIgnore]
        private readonly IQuoteOrderHoursAndCostsManager _quoteOrderHoursAndCostsManager;
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore]
        private readonly ISalaryCodeManager _salaryCodeManager;
        [JsonIgnore]
        private readonly IIncomeCategoryManager _incomeCategoryManager;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Copied from the navigation context at initialization and used by SetTitle, editability,
        /// loading and Save to choose between add, copy, edit and view behaviour.
        /// </summary>
        private ViewMode _mode;
        /// <summary>
        /// Null in Add mode. In Copy mode it only prefills the form, because Save builds a fresh
        /// model. In Edit mode this same object is changed and passed to the update call.
        /// </summary>
        private QuoteOrderHoursAndCostsModel _quoteOrderHoursAndCost;
        private QuoteOrderModel _quoteOrder;
        private bool _isEditable;
        private IncomeCategoryPickerViewModel _incomeCategoryPickerViewModel;
        private SalaryCodePickerViewModel _salaryCodePickerViewModel;
        private string _amountText;
        private double _amount;
        private int _amountPickerIncrementIndex;
        private ValuePickerButtonSet _amountNumericButtonSet;
        private bool _isAmountTime;
        private bool _isAmountInvalid;
        private double _rate;
        private double _rateMaxValue;
        private bool _isRateVisible;
        private bool _isGroupingValid;
        private PricingInfoViewModel _pricingInfoSettings;
        private GroupingsEditorPropertyModel _groupingsBindableModel;

        public bool IsEditable
        {
            get { return _isEditable; }
            private set { SetField(ref _isEditable, value); }
        }

        public IncomeCategoryPickerViewModel IncomeCategoryPickerViewModel
        {
            get { return _incomeCategoryPickerViewModel; }
            private set { SetField(ref _incomeCategoryPickerViewModel, value); }
        }

        public SalaryCodePickerViewModel SalaryCodePickerViewModel
        {
            get { return _salaryCodePickerViewModel; }
            private set { SetField(ref _salaryCodePickerViewModel, value); }
        }

        public string AmountText
        {
            get { return _amountText; }
            private set { SetField(ref _amountText, value); }
        }

        public double Amount
        {
            get { return _amount; }
            set
            {
                // Only when SetField reports a change does the negative check run, so a negative
                // quantity marks the form invalid through IsAmountInvalid.
                if (SetField(ref _amount, value))
                {
                    IsAmountInvalid = Amount < 0;
                }
            }
        }

        public int AmountPickerIncrementIndex
        {
            get { return _amountPickerIncrementIndex; }
            private set { SetField(ref _amountPickerIncrementIndex, value); }
        }

        public ValuePickerButtonSet AmountNumericButtonSet
        {
            get { return _amountNumericButtonSet; }
            private set { SetField(ref _amountNumericButtonSet, value); }
        }

        public bool IsAmountTime
        {
            get { return _isAmountTime; }
            private set { SetField(ref _isAmountTime, value); }
        }

        public bool IsAmountInvalid
        {
            get { return _isAmountInvalid; }
            set
            {
                // A change here re-runs EvaluateIsValid, which in turn refreshes SaveCommand
                // through IsValidChanged.
                if (SetField(ref _isAmountInvalid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public double Rate
        {
            get { return _rate; }
            set { SetField(ref _rate, value); }
        }

        public double RateMaxValue
        {
            get { return _rateMaxValue; }
            private set { SetField(ref _rateMaxValue, value); }
        }

        public bool IsRateVisible
        {
            get { return _isRateVisible; }
            private set { SetField(ref _isRateVisible, value); }
        }

        public bool IsGroupingValid
        {
            get { return _isGroupingValid; }
            set
            {
                // Nothing in this class sets IsGroupingValid, so it stays false until it is set
                // from outside through its public setter. Until then EvaluateIsValid reports
                // invalid and Save stays disabled.
                if (SetField(ref _isGroupingValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public PricingInfoViewModel PricingInfoSettings
        {
            get { return _pricingInfoSettings; }
            private set { SetField(ref _pricingInfoSettings, value); }
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get { return _groupingsBindableModel; }
            set { SetField(ref _groupingsBindableModel, value); }
        }

        public CustomCommand CancelCommand { get; }

        public CustomCommand SaveCommand { get; }

        public QuoteHoursEditViewModel(
            IQuoteOrderHoursAndCostsManager quoteOrderHoursAndCostsManager,
            IQuoteOrderManager quoteOrderManager,
            ISettingsManager settingsManager,
            ITerminologyManager terminologyManager,
            ISalaryCodeManager salaryCodeManager,
            IIncomeCategoryManager incomeCategoryManager,
            ISharedPreferences sharedPreferences)
        {
            _quoteOrderHoursAndCostsManager = quoteOrderHoursAndCostsManager;
            _quoteOrderManager = quoteOrderManager;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _salaryCodeManager = salaryCodeManager;
            _incomeCategoryManager = incomeCategoryManager;
            _sharedPreferences = sharedPreferences;

            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });

            // canExecute reads the base class IsValid. The IsValidChanged handler below makes the
            // command re-query it each time validity changes.
            SaveCommand = new CustomCommand(
                execute: async () => { await Save(); },
                canExecute: () => IsValid);
            IsValidChanged += (sender, args) => { SaveCommand.RaiseCanExecuteChanged(); };
        }

        protected override Task OnInitializeAsync()
        {
            _mode = Context.Mode;
            SetTitle();
            // View mode makes the form read-only. The same flag is passed to the pricing settings
            // and both pickers.
            IsEditable = _mode != ViewMode.View;

            // Edit, Copy and View all load the stored line by id. Only Add starts with no record.
            _quoteOrderHoursAndCost = _mode == ViewMode.Add
                ? null
                : _quoteOrderHoursAndCostsManager.GetQuoteOrderHoursAndCostsById(Context.QuoteOrderHoursAndCostsId);
            // The quote order id comes from the context first, then from the loaded line, then
            // falls back to 0. View may be opened with a null quote order id and still resolve it
            // from the record.
            var quoteOrderId = Context.QuoteOrderId ?? _quoteOrderHoursAndCost?.QuoteOrderId ?? 0;
            _quoteOrder = _quoteOrderManager.GetQuoteOrder(quoteOrderId);

            // False when there is no record, so a new line starts without an agreed price.
            var isAgreedPrice = _quoteOrderHoursAndCost?.PriceOrigin == Dal.Enums.EPriceOriginCostElement.AgreedCustomerPrice;
            // The pricing sub-model must exist before SetSalaryCodeRelatedValues runs, because
            // that method writes PricingInfoSettings.IsVisible and prices. In the initializer the
            // conditional binds looser than ??, so an agreed price always shows a zero discount,
            // and otherwise the stored discount or 0 is shown.
            PricingInfoSettings = new PricingInfoViewModel(Navigation, _settingsManager, PricingSourceType.HoursAndCost, PricingModeType.Quote)
            {
                IsReadOnly = !IsEditable,
                IsAgreedPriceChecked = isAgreedPrice,
                DefaultCustomerPriceValue = _quoteOrderHoursAndCost?.Price ?? 0,
                CostPriceValue = _quoteOrderHoursAndCost?.Cost ?? 0,
                PriceBasis = _quoteOrderHoursAndCost?.PriceBasis ?? 0,
                PriceDiscount = isAgreedPrice ? 0 : _quoteOrderHoursAndCost?.PriceDiscount ?? 0,
                PriceOrigin = (int)(_quoteOrderHoursAndCost?.PriceOrigin ?? 0),
                CostOrigin = (int)(_quoteOrderHoursAndCost?.CostOrigin ?? 0)
            };

            // The boolean passed to BuildGroupingsSetting is true only in Add mode. Missing
            // grouping levels become empty strings, not null.
            var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
            GroupingsBindableModel = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = groupingsSettingsBuilder.BuildGroupingsSetting(_quoteOrder, _mode == ViewMode.Add),
                Level1Value = _quoteOrderHoursAndCost?.Grouping1 ?? string.Empty,
                Level2Value = _quoteOrderHoursAndCost?.Grouping2 ?? string.Empty,
                Level3Value = _quoteOrderHoursAndCost?.Grouping3 ?? string.Empty
            };

            Amount = _quoteOrderHoursAndCost?.Quantity ?? 0;
            Rate = _quoteOrderHoursAndCost?.Rate ?? 0;

            var salaryCodeId = _quoteOrderHoursAndCost?.SalaryCodeId ?? 0;
            // Each picker receives its own derive callback and EvaluateIsValid as its second
            // callback, so a selection change in either picker updates dependent values and form
            // validity.
            SalaryCodePickerViewModel = new SalaryCodePickerViewModel(_salaryCodeManager, _settingsManager, _sharedPreferences,
                IsEditable, SetSalaryCodeRelatedValues, EvaluateIsValid);
            IncomeCategoryPickerViewModel = new IncomeCategoryPickerViewModel(_incomeCategoryManager, _settingsManager,
                _quoteOrderHoursAndCost?.IncomeCategoryId ?? 0, IsEditable, SetIncomeCategoryRelatedValues, EvaluateIsValid);

            // The list is filled before SetupSalaryCode so the stored salary code id can be found
            // among the choices. The current salary code id is passed to the query together with
            // the settings and machine-owner ids.
            SalaryCodePickerViewModel.SalaryCodes = _salaryCodeManager
                .GetSalaryCodes(null, SalaryCodeFilteringType.All, new List<int> { _settingsManager.GetSettings().IdAns },
                    salaryCodeId, _settingsManager.GetMachineOwner().Id)
                .Select(model => new SalaryCodeViewModel(model))
                .ToList();
            // The second argument is true when the form is not editable.
            SalaryCodePickerViewModel.SetupSalaryCode(salaryCodeId, !IsEditable);
            // The income category picker is set up only after the salary code is selected, because
            // it is told whether that code requires an income category.
            IncomeCategoryPickerViewModel.Setup_IncomeCategory(SalaryCodePickerViewModel.IsICRequiredForSelectedSalaryCode());

            // Both derivations run once at the end so the initial labels, input mode, prices and
            // validity match the loaded record. This holds whether or not the picker callbacks ran
            // during setup.
            SetSalaryCodeRelatedValues();
            EvaluateIsValid();
            return Task.CompletedTask;
        }

        private void SetTitle()
        {
            // Any mode not listed leaves Title unchanged.
            switch (_mode)
            {
                case ViewMode.Add:
                    Title = SharedStrings.Common_Add;
                    break;
                case ViewMode.Copy:
                    Title = SharedStrings.MenuItem_Copy;
                    break;
                case ViewMode.Edit:
                    Title = SharedStrings.Common_Edit;
                    break;
                case ViewMode.View:
                    Title = SharedStrings.Common_View;
                    break;
                default:
                    break;
            }
        }

        private void SetIncomeCategoryRelatedValues()
        {
            UpdatePricing();
        }

        /// <summary>
        /// Derives rate visibility, pricing visibility, amount label, input mode and rate limit
        /// from the selected salary code, then reprices.
        /// </summary>
        private void SetSalaryCodeRelatedValues()
        {
            // Returns early if called before SalaryCodePickerViewModel is assigned in
            // OnInitializeAsync.
            if (SalaryCodePickerViewModel == null)
            {
                return;
            }

            IsRateVisible = SalaryCodePickerViewModel.SelectedSalaryCode.Value?.Model.RequiredRate ?? false;
            // Pricing is hidden when the salary code's unit is an amount. Save then treats the
            // line as a total sum.
            PricingInfoSettings.IsVisible = !SalaryCodePickerViewModel.IsSelectedSalaryCodeAmountUnit;

            var isAmountTime = SalaryCodePickerViewModel.SelectedSalaryCode.Value != null && Bll.Converters.SalaryCodeHelper.IsTimeForAmount(SalaryCodePickerViewModel.SelectedSalaryCode.Value.Model.Unit, SalaryCodePickerViewModel.SelectedSalaryCode.Value.Model.HoursType);
            // Hours-and-minutes input is used only when the local setting HoursMinutesInput is on
            // and either an income category is shown or the salary code's unit and hours type
            // count as time.
            IsAmountTime = (IncomeCategoryPickerViewModel.IsICVisible || isAmountTime) && _settingsManager.GetSettings().HoursMinutesInput;

            if (!IsAmountTime)
            {
                // Without time input, the numeric picker uses the work-hours button set for
                // time-like amounts and the default double set otherwise.
                AmountNumericButtonSet = IncomeCategoryPickerViewModel.IsICVisible || isAmountTime
                    ? ValuePickerButtonSet.WorkHoursAmount
                    : ValuePickerButtonSet.DefaultDouble;
            }
            else
            {
                SetupAmountIncrementIndex();
            }

            SetupAmountUnit();

            // With no salary code selected, the rate has no upper limit.
            RateMaxValue = SalaryCodePickerViewModel.SelectedSalaryCode.Value?.Model.MaxRate ?? double.PositiveInfinity;

            UpdatePricing();
        }

        /// <summary>
        /// Sets the pricing basis and default customer price. It keeps stored values while the
        /// selected salary code and income category still match the saved line, and otherwise takes
        /// prices from the current selection.
        /// </summary>
        private void UpdatePricing()
        {
            if (Context.Mode.Equals(ViewMode.View))
            {
                return;
            }

            // Example: a saved line with Id 7, salary code 12 and no income category, while the
            // pickers still show code 12 and no category. The stored PriceBasis is restored. The
            // default price is the stored Price, or the PriceBasis when the price was agreed.
            if (_quoteOrderHoursAndCost != null
                && _quoteOrderHoursAndCost.Id != 0
                && _quoteOrderHoursAndCost.SalaryCodeId == (SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Id ?? 0)
                && _quoteOrderHoursAndCost.IncomeCategoryId == (IncomeCategoryPickerViewModel.SelectedIncomeCategory?.Value?.Id ?? 0))
            {
                PricingInfoSettings.PriceBasis = _quoteOrderHoursAndCost.PriceBasis;
                if (_quoteOrderHoursAndCost.PriceOrigin != Dal.Enums.EPriceOriginCostElement.AgreedCustomerPrice)
                {
                    PricingInfoSettings.DefaultCustomerPriceValue = _quoteOrderHoursAndCost.Price;
                }
                else
                {
                    PricingInfoSettings.DefaultCustomerPriceValue = _quoteOrderHoursAndCost.PriceBasis;
                }
                return;
            }

            // When an income category is visible its price is used, otherwise the salary code's
            // customer price. Either falls back to 0 when nothing is selected.
            double priceBasis = IncomeCategoryPickerViewModel?.IsICVisible == true
                ? IncomeCategoryPickerViewModel.SelectedIncomeCategory?.Value?._innerModel.Price ?? 0
                : SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Model.CustomerPrice ?? 0;
            PricingInfoSettings.PriceBasis = priceBasis;
            // The basis is already updated above. The default customer price is kept if the stored
            // price is nonzero, both codes still match and the agreed-price box is unchecked.
            if (_quoteOrderHoursAndCost != null
                && _quoteOrderHoursAndCost.Price != 0
                && _quoteOrderHoursAndCost.IncomeCategoryId == (IncomeCategoryPickerViewModel.SelectedIncomeCategory?.Value?.Id ?? 0)
                && _quoteOrderHoursAndCost.SalaryCodeId == (SalaryCodePickerViewModel?.SelectedSalaryCode?.Value?.Id ?? 0)
                && !PricingInfoSettings.IsAgreedPriceChecked)
            {
                return;
            }

            PricingInfoSettings.DefaultCustomerPriceValue = priceBasis;
        }

        private void SetupAmountUnit()
        {
            if (IncomeCategoryPickerViewModel.IsICVisible)
            {
                AmountText = SharedStrings.Common_Time;
                return;
            }

            // Traced cases: unit 0 with hours type 5 shows Quantity and with other hours types
            // shows Time. Unit 2 shows Days. Unit 3 shows kilometres when MileageUnit is 0 and
            // miles otherwise. Any other unit, or no selection, shows Amount.
            switch (SalaryCodePickerViewModel.SelectedSalaryCode.Value?.Model.Unit)
            {
                case 0:
                    AmountText = SalaryCodePickerViewModel.SelectedSalaryCode.Value?.Model.HoursType == 5
                        ? SharedStrings.Common_Quantity
                        : SharedStrings.Common_Time;
                    break;
                case 2:
                    AmountText = SharedStrings.Common_Days;
                    break;
                case 3:
                    AmountText = _settingsManager.GetSettings().MileageUnit == 0
                        ? SharedStrings.Common_Kilometres
                        : SharedStrings.Common_Miles;
                    break;
                default:
                    AmountText = SharedStrings.Common_Amount;
                    break;
            }
        }

        /// <summary>
        /// Maps the local TidIntervall setting to a picker index in reverse order. Setting 0 gives
        /// index 4, 1 gives 3, 2 gives 2, 3 gives 1, and 4 or any other value gives 0.
        /// </summary>
        private void SetupAmountIncrementIndex()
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
                    return;
                case 3:
                    AmountPickerIncrementIndex = 1;
                    return;
                case 4:
                default:
                    AmountPickerIncrementIndex = 0;
                    return;
            }
        }

        private void EvaluateIsValid()
        {
            // A picker that is still null counts as valid, because each check only fails on an
            // explicit true.
            IsValid = IncomeCategoryPickerViewModel?.IsICInvalid != true
                && SalaryCodePickerViewModel?.IsSCInvalid != true
                && !IsAmountInvalid
                && IsGroupingValid;
        }

        private async Task Save()
        {
            // Add and Copy build a new model from Context.QuoteOrderId, which their factories
            // always set. Edit and View reuse and change the loaded record.
            var quoteHoursAndCost = _mode == ViewMode.Add || _mode == ViewMode.Copy
                ? new QuoteOrderHoursAndCostsModel { CreationDate = DateTime.Now, QuoteOrderId = Context.QuoteOrderId.Value }
                : _quoteOrderHoursAndCost;

            var isTotalSum = false;
            // Only one source is kept. An income category clears the salary code, and otherwise
            // the income category is cleared and the salary code is stored. Only the salary-code
            // path can make the line a total sum.
            if (IncomeCategoryPickerViewModel != null && IncomeCategoryPickerViewModel.IsICVisible && IncomeCategoryPickerViewModel.SelectedIncomeCategory != null)
            {
                quoteHoursAndCost.IncomeCategoryId = IncomeCategoryPickerViewModel?.SelectedIncomeCategoryId ?? 0;
                quoteHoursAndCost.SalaryCodeId = 0;
            }
            else
            {
                quoteHoursAndCost.IncomeCategoryId = 0;
                quoteHoursAndCost.SalaryCodeId = SalaryCodePickerViewModel.SelectedSalaryCodeId;
                isTotalSum = SalaryCodePickerViewModel.IsSelectedSalaryCodeAmountUnit;
            }

            quoteHoursAndCost.Quantity = Amount;
            quoteHoursAndCost.IsChanged = true;
            quoteHoursAndCost.Rate = Rate;
            // A total-sum line stores a price of 1, presumably so that the quantity itself carries
            // the sum. Otherwise the price comes from the pricing sub-model.
            quoteHoursAndCost.Price = isTotalSum ? 1 : PricingInfoSettings.CustomerPriceValue;
            quoteHoursAndCost.Grouping1 = GroupingsBindableModel.Level1Value;
            quoteHoursAndCost.Grouping2 = GroupingsBindableModel.Level2Value;
            quoteHoursAndCost.Grouping3 = GroupingsBindableModel.Level3Value;
            quoteHoursAndCost.ArePricesSynced = false;

            // The non-short-circuit | evaluates both flags. Either one marks the price as agreed
            // and stores the current basis with it.
            if (PricingInfoSettings.IsAgreedPriceChecked | isTotalSum)
            {
                quoteHoursAndCost.PriceOrigin = Dal.Enums.EPriceOriginCostElement.AgreedCustomerPrice;
                quoteHoursAndCost.PriceBasis = PricingInfoSettings.PriceBasis;
            }
            else if (quoteHoursAndCost.PriceOrigin == Dal.Enums.EPriceOriginCostElement.AgreedCustomerPrice)
            {
                quoteHoursAndCost.PriceOrigin = quoteHoursAndCost.IncomeCategoryId != 0
                    ? Dal.Enums.EPriceOriginCostElement.CompanyIncomeCategory
                    : Dal.Enums.EPriceOriginCostElement.SalaryCode;
            }

            if (_mode == ViewMode.Add || _mode == ViewMode.Copy)
            {
                _quoteOrderHoursAndCostsManager.AddQuoteOrderHoursAndCosts(quoteHoursAndCost);
            }
            else
            {
                _quoteOrderHoursAndCostsManager.UpdateQuoteOrderHoursAndCosts(quoteHoursAndCost);
            }

            // After the line is stored, the parent quote order is flagged as changed using the
            // line's QuoteOrderId.
            _quoteOrderManager.MarkQuoteOrderAsChanged(quoteHoursAndCost.QuoteOrderId);

            // The last-used income category is remembered only when one was saved. The salary code
            // is remembered whenever the picker has a selection, even if the line was saved with
            // an income category.
            var settingsLocal = _settingsManager.GetSettingsLocal();
            if (quoteHoursAndCost.IncomeCategoryId != 0)
            {
                settingsLocal.LastUsedIncomeCategory = quoteHoursAndCost.IncomeCategoryId;
            }
            if (SalaryCodePickerViewModel.SelectedSalaryCode != null)
            {
                settingsLocal.SistLonnsart = SalaryCodePickerViewModel.SelectedSalaryCodeId;
            }
            _settingsManager.UpdateSettingsLocal(settingsLocal);

            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// Carries the mode and ids into the view model. The private constructor limits creation to
        /// the four factories, and each factory fixes its mode.
        /// </summary>
        public class NavigationData
        {
            public ViewMode Mode { get; private set; }

            public int QuoteOrderHoursAndCostsId { get; private set; }

            public int? QuoteOrderId { get; }

            private NavigationData(int? quoteOrderId)
            {
                QuoteOrderId = quoteOrderId;
            }

            /// <summary>
            /// Add sets no line id, so QuoteOrderHoursAndCostsId stays 0, and nothing is loaded in
            /// that mode.
            /// </summary>
            public static NavigationData Add(int quoteOrderId)
            {
                return new NavigationData(quoteOrderId)
                {
                    Mode = ViewMode.Add,
                };
            }

            public static NavigationData Edit(int quoteOrderHoursAndCostsId, int quoteOrderId)
            {
                return new NavigationData(quoteOrderId)
                {
                    Mode = ViewMode.Edit,
                    QuoteOrderHoursAndCostsId = quoteOrderHoursAndCostsId
                };
            }

            public static NavigationData Copy(int quoteOrderHoursAndCostsId, int quoteOrderId)
            {
                return new NavigationData(quoteOrderId)
                {
                    Mode = ViewMode.Copy,
                    QuoteOrderHoursAndCostsId = quoteOrderHoursAndCostsId
                };
            }

            /// <summary>
            /// Only View accepts a null quote order id. OnInitializeAsync then takes the id from
            /// the loaded line.
            /// </summary>
            public static NavigationData View(
                int quoteOrderHoursAndCostsId,
                int? quoteOrderId)
            {
                return new NavigationData(quoteOrderId)
                {
                    Mode = ViewMode.View,
                    QuoteOrderHoursAndCostsId = quoteOrderHoursAndCostsId
                };
            }
        }
    }
}
