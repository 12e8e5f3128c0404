/*
 * Screen for stopping a running odometer timer. It preloads the timer's order, salary code and
 * start mileage, lets the user enter a stop reading and shows the driven distance. Both readings
 * share one validation rule that requires stop to be above start and sets IsOdometerValid.
 * EvaluateIsValid combines that flag with the order, salary code and grouping checks to enable
 * submit. Submitting saves an hours-and-costs entry with the distance as its amount, stops the
 * timer, stores last used values and navigates back with an update request. Discarding stops the
 * timer after confirmation without saving anything.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.SimpleTimers.Base;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.SimpleTimers
{
    [Modal(false)]
    public class StopOdometerViewModel : AbstractOdometerViewModel<NullContext>
    {
        private readonly IHoursAndCostsManager _hoursAndCostManager;

        private ICommand _discardCommand;
        public ICommand DiscardCommand
        {
            get
            {
                // Created lazily on first access and reused afterwards.
                return _discardCommand ?? (_discardCommand = new CustomCommand(ExecuteDiscardCommand));
            }
        }

        private Validatable<double> _stopValue;
        private Validatable<double> _startValue;

        public List<FieldDescriptor> SalaryCodeFieldDescriptors { get; }

        public Validatable<double> StopValue
        {
            get { return _stopValue; }
            set { SetField(ref _stopValue, value); }
        }

        /// <summary>
        /// Reads 0 when the backing validatable is absent. Writing pushes the value into the
        /// validatable and raises a change for this property.
        /// </summary>
        public override double StartValue
        {
            get => _startValue?.Value ?? 0;
            set
            {
                _startValue.Value = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Localized label whose unit is chosen from settings: kilometres when MileageUnit is 0,
        /// miles otherwise.
        /// </summary>
        public string CalculatedValueText { get; }

        public double CalculatedValue { get => GetCalculatedValue(); }

        public bool IsOdometerValid { get; set; }

        public ICommand CancelCommand { get; }

        public StopOdometerViewModel(MenuController menuController,
            IOrderManager orderManager,
            ITimerManager timerManager,
            ISimpleTimersManager simpleTimersManager,
            ISettingsManager settingsManager,
            ISalaryCodeManager salaryCodeManager,
            ITerminologyManager terminologyManager,
            Bll.SharedPreferences.ISharedPreferences sharedPreferences,
            IHoursAndCostsManager hoursAndCostManager) : base(
                menuController,
                orderManager,
                timerManager,
                simpleTimersManager,
                settingsManager,
                salaryCodeManager,
                terminologyManager,
                sharedPreferences)
        {
            _hoursAndCostManager = hoursAndCostManager;
            NavigationBarVM.Title = SharedStrings.Timers_OdometerReading;

            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            StopValue = new Validatable<double>();
            // The same rule is attached to both readings, so a check of either one re-evaluates
            // the pair.
            StopValue.AddRule(ValidateOdometer);

            _startValue = new Validatable<double>();
            _startValue.AddRule(ValidateOdometer);

            string unit = settingsManager.GetSettings().MileageUnit == 0 ? SharedStrings.Common_Km : SharedStrings.Common_Miles;
            CalculatedValueText = string.Format(SharedStrings.Common_Calculated_Unit, unit);

            // Pairs salary code property names with localized labels for the cost element id and
            // name.
            SalaryCodeFieldDescriptors = new List<FieldDescriptor>()
            {
                new FieldDescriptor("BackofficeId", SharedStrings.HoursAndCost_CostElementId),
                new FieldDescriptor("Name", SharedStrings.HoursAndCost_CostElementName)
            };
        }

        /// <summary>
        /// Ignores the incoming value and compares the stored readings, so it gives the same result
        /// for either field. For example, start 1200 with stop 1200 is invalid, while stop 1201 is
        /// valid. As a side effect, it refreshes the distance display and the overall validity.
        /// </summary>
        private bool ValidateOdometer(double newValue)
        {
            bool isValid = (StopValue.Value > StartValue);
            IsOdometerValid = isValid;

            OnPropertyChanged(nameof(IsOdometerValid));
            OnPropertyChanged(nameof(CalculatedValue));
            EvaluateIsValid();

            return isValid;
        }

        protected override async Task ExecuteSubmitCommand()
        {
            // Amount is the clamped, rounded distance. SalaryCodeId falls back to 0, and the date
            // is today with no time part.
            HoursAndCost model = new HoursAndCost
            {
                Date = DateTime.Now.Date,
                StartKmStand = StartValue,
                StopKmStand = StopValue.Value,
                OrderId = Order.Id,
                SalaryCodeId = SelectedSalaryCode?.Id ?? 0,
                EmployeeId = _settingsManager.GetSettings().IdAns,
                FK_Appointment = TimersSummaryInfo.OdometerTimerInfo.TaskId,
                Amount = CalculatedValue,
                Grouping1 = GroupingsBindableModel.Level1Value,
                Grouping2 = GroupingsBindableModel.Level2Value,
                Grouping3 = GroupingsBindableModel.Level3Value,
            };

            _hoursAndCostManager.SaveHour(model);
            await SimpleTimersManager.StopOdometer();

            // After the save, the chosen salary code, the final reading and this order's groupings
            // are stored in shared preferences.
            SharedPreferences.LasUsedSalaryCodeForMileageTimer = SelectedSalaryCode?.Id ?? 0;
            SharedPreferences.LastOdometerValue = StopValue?.Value ?? 0;
            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(SharedPreferences, Order.Id);

            await Navigation.NavigateBackAsync(new ScreenResult(requestsUpdate: true));
        }

        protected override Task OnInitializeAsync()
        {
            // Base initialization loads TimersSummaryInfo, which every following step reads.
            base.OnInitializeAsync();

            if(TimersSummaryInfo.OdometerTimerInfo?.OrderId != null)
            {
                Order = OrderManager.GetOrderModel(TimersSummaryInfo.OdometerTimerInfo.OrderId);
                OnPropertyChanged(nameof(OrderName));

                PreselectedSalaryCodeId = TimersSummaryInfo.OdometerTimerInfo.SalaryCodeId;
            }

            // The stop reading starts equal to the start reading, so the odometer stays invalid
            // until a higher stop reading is entered.
            StartValue = TimersSummaryInfo.OdometerTimerInfo?.StartMileage ?? 0;
            StopValue.Value = TimersSummaryInfo.OdometerTimerInfo?.StartMileage ?? 0;

            // Salary codes depend on Order, so they are loaded after it. Groupings are first built
            // here with no salary code selected.
            UpdateSalaryCodes();
            SetupGroupings();

            // Assign preselected salary code
            if (SalaryCodes.Select(salaryCode => salaryCode.Id).Contains(PreselectedSalaryCodeId))
            {
                // Assigning through the property setter rebuilds groupings for this code, keeping
                // the levels from the first setup, and re-evaluates validity. When no code
                // matches, the selection stays empty.
                SelectedSalaryCode = SalaryCodes.FirstOrDefault(salaryCode => salaryCode.Id == PreselectedSalaryCodeId);
            }

            return Task.CompletedTask;
        }

        private async Task ExecuteDiscardCommand()
        {
            // Only an explicit OK proceeds. The timer is then stopped without saving an
            // hours-and-costs entry.
            if (await Dialog.ShowMessage(SharedStrings.DiscardOdometer_Confirmation, null, SharedStrings.Common_OK, SharedStrings.Common_Cancel) == true)
            {
                await SimpleTimersManager.StopOdometer();
                await Navigation.NavigateBackAsync(new ScreenResult(requestsUpdate: true));
            }
        }

        protected override void EvaluateIsValid()
        {
            // All four conditions must hold. IsOdometerValid is updated only by the validation
            // rule.
            IsValid = Order != null && SelectedSalaryCode != null && GroupingIsValid && IsOdometerValid;
        }

        /// <summary>
        /// Computes stop minus start, treating a missing reading as 0. A result that is not
        /// positive becomes 0; otherwise it is rounded to two decimals. For example, start 100 and
        /// stop 142.567 give 42.57, and stop 90 gives 0.
        /// </summary>
        private double GetCalculatedValue()
        {
            double calculateValue = (_stopValue?.Value ?? 0) - (_startValue?.Value ?? 0);
            if (calculateValue <= 0)
            {
                return 0;
            }

            return Math.Round(calculateValue, 2);
        }

        /// <summary>
        /// Passed on back navigation. Both submit and discard pass true so the previous screen is
        /// asked to update.
        /// </summary>
        public class ScreenResult
        {
            public bool RequestsUpdate { get; }

            public ScreenResult(bool requestsUpdate)
            {
                RequestsUpdate = requestsUpdate;
            }
        }
    }
}
