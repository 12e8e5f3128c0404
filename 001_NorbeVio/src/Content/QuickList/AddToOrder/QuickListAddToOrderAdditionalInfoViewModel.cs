/*
 * Collects extra details (a time span, a driver log, a rate, an info text, groupings and
 * equipment) for a set of quick-list items about to be added to an order. OnInitializeAsync reads
 * the NavigationData context to decide which sections show and to seed defaults from the items'
 * salary codes and recorded times. The date, rate, info and grouping-validity setters, the
 * driver-log callback and the equipment picker's validity subscription all call EvaluateIsValid,
 * and the IsValidChanged handler then refreshes SubmitCommand's enabled state. Submitting packs
 * the values into a ScreenResult and navigates back with it, while cancelling navigates back
 * without one.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.HoursAndCostsDetails;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Shared;
using NorbeVio.Dal.Enums;

namespace NorbeVio.Content.QuickList.AddToOrder
{
    public class QuickListAddToOrderAdditionalInfoViewModel : ContentViewModel<QuickListAddToOrderAdditionalInfoViewModel.NavigationData>
    {
        private readonly ISettingsManager _settingsManager;
        private readonly ITerminologyManager _terminologyManager;
        private readonly IInstallationManager _installationManager;
        private readonly IOrderManager _orderManager;
        private readonly ISharedPreferences _sharedPreferences;

        private DateTime _startDate;
        private DateTime _finishDate;
        private double _rate;
        private double _rateMaxValue;
        private string _infoText;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private bool _isGroupingValid;
        private EquipmentPickerViewModel _equipmentPicker;

        #region TimePicker

        public DateTime StartDate
        {
            get { return _startDate; }
            set
            {
                if (SetField(ref _startDate, value))
                {
                    OnPropertyChanged(nameof(IsDateInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public DateTime FinishDate
        {
            get { return _finishDate; }
            set
            {
                if (SetField(ref _finishDate, value))
                {
                    OnPropertyChanged(nameof(IsDateInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public bool IsTimeVisible { get; set; }
        /// <summary>
        /// Only checked when the time section is shown, and equal start and finish times pass.
        /// IsTimeVisible raises no change notification, so it must be set before the dates for this
        /// check to use it.
        /// </summary>
        public bool IsDateInvalid => IsTimeVisible && StartDate > FinishDate;

        #endregion

        #region DriverLog

        public bool IsDriverLogButtonVisible { get; set; }
        private bool IsDriverLogPrivateFieldsVisible { get; set; }
        private DriverLogMainParams DriverLogMainParams { get; set; }
        /// <summary>
        /// A driver log that was never opened leaves DriverLogMainParams null, which counts as
        /// missing a purpose while the button is visible.
        /// </summary>
        public bool IsDriverLogInvalid => IsDriverLogButtonVisible && string.IsNullOrEmpty(DriverLogMainParams?.Purpose);

        #endregion

        #region Rate

        public bool IsRateVisible { get; set; }

        public double Rate
        {
            get { return _rate; }
            set
            {
                if (SetField(ref _rate, value))
                {
                    OnPropertyChanged(nameof(IsRateInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public double RateMaxValue
        {
            get { return _rateMaxValue; }
            private set { SetField(ref _rateMaxValue, value); }
        }

        /// <summary>
        /// Only a rate of exactly 0 counts as missing, so a required rate with no default shows as
        /// invalid until the user enters one.
        /// </summary>
        public bool IsRateInvalid => IsRateVisible && Rate == 0;

        #endregion

        #region Info

        public bool IsInfoVisible { get; set; }

        public string InfoText
        {
            get { return _infoText; }
            set
            {
                if (SetField(ref _infoText, value))
                {
                    OnPropertyChanged(nameof(IsInfoTextInvalid));
                    EvaluateIsValid();
                }
            }
        }

        public bool IsInfoTextInvalid => IsInfoVisible && string.IsNullOrEmpty(InfoText);

        #endregion

        #region Groupings

        /// <summary>
        /// A new DictionarySupport wrapping the current Navigation is built on every read.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get { return _groupingsBindableModel; }
            set { SetField(ref _groupingsBindableModel, value); }
        }

        public bool IsGroupingValid
        {
            get { return _isGroupingValid; }
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        #endregion

        #region Equipment

        public EquipmentPickerViewModel EquipmentPicker
        {
            get { return _equipmentPicker; }
            private set { SetField(ref _equipmentPicker, value); }
        }

        #endregion

        #region Commands

        public ICommand CancelCommand { get; set; }
        public ICommand SubmitCommand { get; set; }
        public ICommand OpenDriverLogSublayout { get; }

        #endregion

        #region Constructors

        public QuickListAddToOrderAdditionalInfoViewModel
            (ISettingsManager settingsManager,
                ITerminologyManager terminologyManager,
                IInstallationManager installationManager,
                ISharedPreferences sharedPreferences)
        {
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _installationManager = installationManager;
            _sharedPreferences = sharedPreferences;

            // Each change of IsValid re-queries the submit command's can-execute delegate, so the
            // button enables and disables with form validity.
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();

            SubmitCommand = new CustomCommand(SubmitCommandHandler, () => IsValid);
            CancelCommand = new CustomCommand(async () => { await Navigation.NavigateBackAsync(); });
            OpenDriverLogSublayout = new CustomCommand(async () => { await OpenDriverLogSublayoutScreen(); });
        }

        #endregion

        #region EventHandlers

        private async Task SubmitCommandHandler()
        {
            // Re-checks validity because the command can still run after IsValid turns false,
            // before the button state is refreshed.
            if (!IsValid) return;

            // Values from hidden sections are still passed on. If the time section is hidden, the
            // dates were never seeded and keep their default DateTime value.
            var resultData =
                new ScreenResult(Context)
                {
                    DriverLogMainParams = DriverLogMainParams,
                    GroupingsBindableModel = GroupingsBindableModel,
                    StartTime = StartDate,
                    StopTime = FinishDate,
                    Rate = Rate,
                    Info = InfoText
                };

            await Navigation.NavigateBackAsync(resultData);
        }

        private async Task OpenDriverLogSublayoutScreen()
        {
            await Navigation.NavigateToAsync<DriverLogMainViewModel, DriverLogMainParams>(SetupDriversLogFields());
        }

        private DriverLogMainParams SetupDriversLogFields()
        {
            // The parameters are created once and reused on later openings, so values the user
            // already entered survive reopening the driver log screen.
            if (DriverLogMainParams == null)
            {
                DriverLogMainParams = new DriverLogMainParams
                {
                    FromAddress = TextFormatters.GetDepartmentAddress(_settingsManager.GetSettings()),
                    ToAddress = TextFormatters.GetWorkplaceAddress(Context.Order, true),
                    PassengerListKm = string.Empty
                };
            }

            // These settings are reapplied on every opening. This points the callback back at this
            // view model and keeps the unit text and field visibility current even for reused
            // parameters.
            DriverLogMainParams.MilageUnitText = TravelLogHelper.GetMilageUnitText(_settingsManager.GetSettings());
            DriverLogMainParams.SubmitCallback = ApplyDriversLogFields;
            DriverLogMainParams.IsDriverLogPrivateFieldsVisible = IsDriverLogPrivateFieldsVisible;
            DriverLogMainParams.IsEnabledGeneral = true;

            return DriverLogMainParams;
        }

        private void ApplyDriversLogFields(DriverLogMainParams parameters)
        {
            // The returned parameters replace the stored ones, so the next opening starts from
            // what was submitted.
            DriverLogMainParams = parameters;

            OnPropertyChanged(nameof(IsDriverLogInvalid));

            EvaluateIsValid();
        }


        #endregion

        #region BaseImplementation

        protected override Task OnInitializeAsync()
        {
            // Set first because the dates below trigger IsDateInvalid, which reads this flag.
            IsTimeVisible = Context.IsTimeVisible;

            if (IsTimeVisible)
            {
                // Only the time of day is kept from each item. Items with no start or stop time
                // are skipped.
                var startTimes = Context.ItemsForSave.Where(x => x.ItemViewModel.Model.StartTime.HasValue).Select(x => x.ItemViewModel.Model.StartTime.Value.TimeOfDay).ToList();
                var stopTimes = Context.ItemsForSave.Where(x => x.ItemViewModel.Model.StopTime.HasValue).Select(x => x.ItemViewModel.Model.StopTime.Value.TimeOfDay).ToList();

                // Seeds the span from the earliest start and latest stop, placed on today's date.
                // For example, starts of 08:00 and 09:30 with stops of 16:00 and 17:15 give today
                // 08:00 to today 17:15. With no recorded times, the current moment is used
                // instead.
                StartDate = startTimes.Any() ? DateTime.Now.Date.Add(startTimes.Min()) : DateTime.Now;
                FinishDate = stopTimes.Any() ? DateTime.Now.Date.Add(stopTimes.Max()) : DateTime.Now;
            }

            IsDriverLogButtonVisible = Context.IsDriverLogButtonVisible;
            // Private driver-log fields show when at least one item's salary code has a travel-log
            // car type other than Unknown.
            IsDriverLogPrivateFieldsVisible =
                Context.ItemsForSave.Any(x =>
                    x.SalaryCode.TravelLogCarType != (int)TravelLogCarType.Unknown);

            IsRateVisible = Context.IsRateVisible;

            // The rate comes from the first item whose salary code requires a rate. With none,
            // FirstOrDefault yields 0, which IsRateInvalid treats as missing.
            Rate = Context.ItemsForSave.Where(x => x.SalaryCode.RequiredRate).Select(x => x.SalaryCode.DefaultRate)
                .FirstOrDefault();
            // Max over an empty item list throws, so at least one item is expected here.
            RateMaxValue = Context.ItemsForSave.Select(x => x.SalaryCode.MaxRate).Max();
            // Written as a negated comparison so that 0, negatives and NaN all fall through to
            // double.MaxValue, which leaves the rate with no upper bound.
            if (!(RateMaxValue > 0))
            {
                RateMaxValue = double.MaxValue;
            }

            IsInfoVisible = Context.IsInfoVisible;

            // The grouping rules of all items' salary codes are merged into one setting that
            // drives the grouping editor.
            var salaryCodeGroupingSettings =
                GetSalaryCodeGroupingSettings(Context.ItemsForSave.Select(x => x.SalaryCode).ToList());

            var groupingSettingsBuilder =
                new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);

            var groupingSettings = groupingSettingsBuilder.BuildGroupingsSetting(Context.Order, true, salaryCodeGroupingSettings);
            GroupingsBindableModel = new GroupingsEditorPropertyModel() { GroupingsSettings = groupingSettings };

            var pickerViewModel = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, Context.Order.Id, 0);
            // Equipment selection changes feed into the same validity check as the other fields.
            pickerViewModel.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);
            EquipmentPicker = pickerViewModel;

            return Task.CompletedTask;
        }

        private void EvaluateIsValid()
        {
            // Every shown section must pass. IsGroupingValid starts false, and EquipmentPicker is
            // null until initialization creates it, so IsValid stays false until both are in
            // place.
            IsValid =
                !IsDateInvalid &&
                !IsDriverLogInvalid &&
                !IsRateInvalid &&
                !IsInfoTextInvalid &&
                IsGroupingValid &&
                EquipmentPicker != null &&
                EquipmentPicker.SelectedEquipment.IsValid;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// Each grouping is merged the same way: Mandatory if any code makes it mandatory, Hidden
        /// if every code hides it, otherwise the default of a new SalaryCode. For example, Hidden
        /// plus Mandatory gives Mandatory, and Hidden plus Hidden gives Hidden. For an empty list,
        /// All is true, so every grouping becomes Hidden.
        /// </summary>
        private ISalaryCodeGroupingsSettings GetSalaryCodeGroupingSettings
            (List<SalaryCode> usedSalaryCodes)
        {
            var result = new SalaryCode();

            if (usedSalaryCodes.Any(x => x.Grouping1Rule.Equals(GroupingRule.Mandatory)))
            {
                result.Grouping1Rule = GroupingRule.Mandatory;
            }
            else if (usedSalaryCodes.All(x => x.Grouping1Rule.Equals(GroupingRule.Hidden)))
            {
                result.Grouping1Rule = GroupingRule.Hidden;
            }
            else if (usedSalaryCodes.All(x => x.Grouping1Rule.Equals(GroupingRule.Hidden)))
            {
                result.Grouping1Rule = GroupingRule.Hidden;
            }

            if (usedSalaryCodes.Any(x => x.Grouping2Rule.Equals(GroupingRule.Mandatory)))
            {
                result.Grouping2Rule = GroupingRule.Mandatory;
            }
            else if (usedSalaryCodes.All(x => x.Grouping2Rule.Equals(GroupingRule.Hidden)))
            {
                result.Grouping2Rule = GroupingRule.Hidden;
            }
            else if (usedSalaryCodes.All(x => x.Grouping2Rule.Equals(GroupingRule.Hidden)))
            {
                result.Grouping2Rule = GroupingRule.Hidden;
            }

            if (usedSalaryCodes.Any(x => x.Grouping3Rule.Equals(GroupingRule.Mandatory)))
            {
                result.Grouping3Rule = GroupingRule.Mandatory;
            }
            else if (usedSalaryCodes.All(x => x.Grouping3Rule.Equals(GroupingRule.Hidden)))
            {
                result.Grouping3Rule = GroupingRule.Hidden;
            }
            else if (usedSalaryCodes.All(x => x.Grouping3Rule.Equals(GroupingRule.Hidden)))
            {
                result.Grouping3Rule = GroupingRule.Hidden;
            }

            return result;
        }

        #endregion

        /// <summary>
        /// The input handed to this screen: the items being added, their order and the flags that
        /// choose which sections are shown.
        /// </summary>
        public class NavigationData
        {
            public List<QuickListAddToOrderViewModel.ItemForSave> ItemsForSave { get; set; }
            public OrderModel Order { get; set; }
            public bool IsTimeVisible { get; set; }
            public bool IsDriverLogButtonVisible { get; set; }
            public bool IsRateVisible { get; set; }
            public bool IsInfoVisible { get; set; }
            public bool IsEquipmentVisible { get; set; }
            public bool IsGroupingVisible { get; set; }
        }

        /// <summary>
        /// The result returned on submit. It carries the original context back so the caller can
        /// match the entered values to the items they apply to.
        /// </summary>
        public class ScreenResult
        {
            public NavigationData Context { get; }
            public ScreenResult(NavigationData context)
            {
                Context = context;
            }

            public DriverLogMainParams DriverLogMainParams { get; set; }
            public GroupingsEditorPropertyModel GroupingsBindableModel { get; set; }
            public DateTime StartTime { get; set; }
            public DateTime StopTime { get; set; }
            public double Rate { get; set; }
            public string Info { get; set; }
        }
    }
}
