/*
 * Modal screen that starts a mileage timer for an order from an odometer reading. On
 * initialization it loads the order from navigation data or the last used order, restores the last
 * reading, loads salary codes, preselects one, sets up groupings and checks validity. Picking
 * another order through the order list popup repeats these steps for the new order. Submitting
 * starts the odometer through the simple timers manager, stores the salary code, reading and
 * grouping values in shared preferences, and navigates back with a result requesting an update.
 */
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.OrderList;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SimpleTimers.Base;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls;
using System.Collections.Generic;

namespace NorbeVio.Content.SimpleTimers
{
    [Modal]
    public class StartOdometerViewModel : AbstractOdometerViewModel<StartOdometerViewModel.NavigationData>
    {
        /// <summary>
        /// Carries the order to open the screen with; an OrderId of 0 makes initialization fall
        /// back to the last used order id from shared preferences.
        /// </summary>
        public class NavigationData
        {
            public int OrderId { get; }

            public NavigationData(int orderId)
            {
                OrderId = orderId;
            }
        }

        /// <summary>
        /// Passed back on navigation after a successful submit, with RequestsUpdate set to true.
        /// </summary>
        public class ScreenResult
        {
            public bool RequestsUpdate { get; }

            public ScreenResult(bool requestsUpdate)
            {
                RequestsUpdate = requestsUpdate;
            }
        }

        private ICommand _pickOrderCommand;
        /// <summary>
        /// Created on first access and then reused.
        /// </summary>
        public ICommand PickOrderCommand => _pickOrderCommand ??
                                            (_pickOrderCommand = new CustomCommand(ExecutePickOrderCommand));

        /// <summary>
        /// Column descriptors for the salary code list, showing the back-office id and the name.
        /// </summary>
        public List<FieldDescriptor> SalaryCodeFieldDescriptors { get; }

        private double _startValue;
        public override double StartValue
        {
            get => _startValue;
            set
            {
                // SetField returns true only when the value changed, so the reading is written to
                // shared preferences only on a real change.
                if (SetField(ref _startValue, value))
                {
                    SharedPreferences.LastOdometerValue = value;
                }
            }
        }

        public ICommand CancelCommand { get; }

        public StartOdometerViewModel(MenuController menuController,
                          IOrderManager orderManager,
                          ITimerManager timerManager,
                          ISimpleTimersManager simpleTimersManager,
                          ISettingsManager settingsManager,
                          ISharedPreferences sharedPreferences,
                          ISalaryCodeManager salarysCodeManager,
                          ITerminologyManager terminologyManager) : base(menuController, orderManager, timerManager, simpleTimersManager, settingsManager,
                                                                         salarysCodeManager, terminologyManager, sharedPreferences)
        {
            IsOrderPickerEnabled = true;
            NavigationBarVM.Title = SharedStrings.Timers_OdometerReading;
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            SalaryCodeFieldDescriptors = new List<FieldDescriptor>
            {
                new FieldDescriptor("BackofficeId", SharedStrings.HoursAndCost_CostElementId),
                new FieldDescriptor("Name", SharedStrings.HoursAndCost_CostElementName)
            };
        }

        protected override async Task ExecuteSubmitCommand()
        {
            var simpleTimerDto = new SimpleTimerStartingInfo
            {
                TimerType = TimerType.Mileage,
                OrderId = Order.Id,
                OrderNumber = Order.OrderNumber,
                CustomerName = Order.CustomerName,
                SalaryCodeId = SelectedSalaryCode?.Id ?? 0,
                StartMileage = StartValue,
                Grouping1 = GroupingsBindableModel.Level1Value,
                Grouping2 = GroupingsBindableModel.Level2Value,
                Grouping3 = GroupingsBindableModel.Level3Value
            };

            // Starting is awaited before preferences are written, so if it throws, no last-used
            // values are stored and the screen stays open.
            await SimpleTimersManager.StartOdometer(simpleTimerDto);
            SharedPreferences.LasUsedSalaryCodeForMileageTimer = SelectedSalaryCode?.Id ?? 0;
            SharedPreferences.LastOdometerValue = StartValue;
            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(SharedPreferences, Order.Id);
            await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult(true));
        }

        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();
            // Example: navigation with OrderId 0 and a stored last order id of 57 loads order 57.
            var orderId = Context.OrderId != 0 ? Context.OrderId : SharedPreferences.OrderListLastUsedOrderId;
            Order = OrderManager.GetOrderModel(orderId);
            // Assigning through the property writes the value back to shared preferences only if
            // it differs from the current field.
            StartValue = SharedPreferences.LastOdometerValue;

            // Salary codes must be loaded before UpdateSelectedSalaryCode, which searches them for
            // the preselected id.
            UpdateSalaryCodes();
            UpdateSelectedSalaryCode();
            SetupGroupings();

            // Raised by hand because OrderName depends on Order, which was just replaced.
            OnPropertyChanged(nameof(OrderName));

            // Runs last so validity reflects the order, salary code and groupings set above.
            EvaluateIsValid();

            return Task.CompletedTask;
        }

        /// <summary>
        /// Priority is the last used mileage salary code, then the TMSDefaultSalCodeTravelKm
        /// setting, else 0; for example, a stored 0 and a setting of 12 give 12.
        /// </summary>
        private int GetPreselectedId()
        {
            var tmsDefaultSalCodeTravelKm = _settingsManager.GetSettings().TMSDefaultSalCodeTravelKm;
            var sharedPrefsSalaryCodeId = SharedPreferences.LasUsedSalaryCodeForMileageTimer;

            if (sharedPrefsSalaryCodeId != 0)
            {
                return sharedPrefsSalaryCodeId;
            }

            if (tmsDefaultSalCodeTravelKm != 0)
            {
                return tmsDefaultSalCodeTravelKm;
            }

            return 0;
        }

        private void UpdateSelectedSalaryCode()
        {
            PreselectedSalaryCodeId = GetPreselectedId();
            // If no loaded code has that id, SelectedSalaryCode becomes null and the screen is
            // invalid until one is chosen.
            SelectedSalaryCode = SalaryCodes.FirstOrDefault(salaryCode => salaryCode.Id == PreselectedSalaryCodeId);
        }

        private async Task ExecutePickOrderCommand()
        {
            // The picker hides the none option and is not limited to calendar orders; the chosen
            // id comes back through SetOrderFromPicker.
            var navigationData = OrderListViewModel.NavigationData.PickerMode(SetOrderFromPicker, showNone: false, showOnlyFromCalendar: false);
            await Dialog.ShowPopupAsync<OrderListViewModel, OrderListViewModel.NavigationData>(navigationData, PopupStyles.FullModal());

        }

        protected override void EvaluateIsValid()
        {
            IsValid = Order != null
                      && SelectedSalaryCode != null
                      && GroupingIsValid;
        }


        private Task SetOrderFromPicker(int selectedOrderId)
        {
            // Repeats the initialization steps for the newly picked order, so salary codes,
            // selection and groupings are rebuilt before validity is checked.
            Order = OrderManager.GetOrderModel(selectedOrderId);
            OnPropertyChanged(nameof(OrderName));
            PreselectedSalaryCodeId = GetPreselectedId();
            UpdateSalaryCodes();
            UpdateSelectedSalaryCode();
            SetupGroupings();
            EvaluateIsValid();
            return Task.CompletedTask;
        }
    }
}
