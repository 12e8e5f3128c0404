/*
 * Shared base for odometer screens. It holds the selected order, the salary codes valid for that
 * order and the grouping editor state, and it wires a submit command whose availability follows
 * IsValid. Subclasses supply the start value, the validity rule and the submit action. After
 * OnInitializeAsync loads TimersSummaryInfo, a subclass sets Order and then calls
 * UpdateSalaryCodes and SetupGroupings. Each later salary code assignment rebuilds the groupings
 * and re-runs EvaluateIsValid, and a real change of GroupingIsValid re-runs EvaluateIsValid.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Linq;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Content.SharedListItems;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using NorbeVio.Bll.Enums;

namespace NorbeVio.Content.SimpleTimers.Base
{
    public abstract class AbstractOdometerViewModel<TContext> : NavigationContentViewModel<TContext> where TContext : class
    {
        [JsonIgnore]
        private readonly ISalaryCodeManager _salarysCodeManager;

        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;

        [JsonIgnore]
        protected readonly IOrderManager OrderManager;

        [JsonIgnore]
        protected readonly ISimpleTimersManager SimpleTimersManager;

        protected readonly ISettingsManager _settingsManager;

        [JsonIgnore]
        protected readonly ITimerManager TimerManager;

        protected readonly ISharedPreferences SharedPreferences;

        private SalaryCodeViewModel _selectedSalaryCode;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        private bool _groupingIsValid;

        public abstract double StartValue { get; set; }

        public OrderModel Order { get; set; }
        /// <summary>
        /// Shows the order formatted from its number, id and customer name, or the localized "none"
        /// option while no order is set.
        /// </summary>
        public string OrderName => Order != null ? TextFormatters.OrderCustomerFormatting(Order.OrderNumber, Order.Id, Order.CustomerName) : Resource.LocalizedStrings.SharedStrings.Common_OptionNone;
        public bool IsOrderPickerEnabled { get; protected set; }

        /// <summary>
        /// Snapshot of the running timers, taken in OnInitializeAsync. SetupGroupings reads its
        /// odometer timer groupings, so it must be loaded before the first grouping setup.
        /// </summary>
        protected TimersSummaryInfo TimersSummaryInfo { get; set; }
        protected int PreselectedSalaryCodeId { get; set; }

        public List<SalaryCodeViewModel> SalaryCodes { get; private set; }
        /// <summary>
        /// Setting a code rebuilds the grouping settings for that code and re-checks validity. This
        /// runs even when the same value is assigned again, because the SetField result is not
        /// checked.
        /// </summary>
        public SalaryCodeViewModel SelectedSalaryCode
        {
            get
            {
                return _selectedSalaryCode;
            }
            set
            {
                SetField(ref _selectedSalaryCode, value);

                SetupGroupings();
                EvaluateIsValid();
            }
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get
            {
                return _groupingsBindableModel;
            }
            set
            {
                SetField(ref _groupingsBindableModel, value);
            }
        }

        public bool GroupingIsValid
        {
            get
            {
                return _groupingIsValid;
            }
            set
            {
                // Validity is re-evaluated only when the flag actually changes value.
                if(SetField(ref _groupingIsValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public ICommand SubmitCommand { get; }

        protected AbstractOdometerViewModel(MenuController menuController,
            IOrderManager orderManager,
            ITimerManager timerManager,
            ISimpleTimersManager simpleTimersManager,
            ISettingsManager settingsManager,
            ISalaryCodeManager salaryCodeManager,
            ITerminologyManager terminologyManager,
            ISharedPreferences sharedPreferences) : base(menuController)
        {
            _salarysCodeManager = salaryCodeManager;
            _terminologyManager = terminologyManager;
            SharedPreferences = sharedPreferences;
            OrderManager = orderManager;
            SimpleTimersManager = simpleTimersManager;
            _settingsManager = settingsManager;
            TimerManager = timerManager;

            NavigationBarVM.CanGoBack = true;

            // The command can run only while IsValid holds. Each IsValidChanged notification
            // refreshes its CanExecute state, so bound buttons enable or disable with it.
            SubmitCommand = new CustomCommand(ExecuteSubmitCommand, () => IsValid);
            IsValidChanged += (sender, args) => SubmitCommand.RaiseCanExecuteChanged();
        }

        protected abstract Task ExecuteSubmitCommand();

        protected abstract void EvaluateIsValid();

        protected override Task OnInitializeAsync()
        {
            base.OnInitializeAsync();

            TimersSummaryInfo = TimerManager.GetTimersSummary();

            return Task.CompletedTask;
        }

        /// <summary>
        /// With no order, the list is replaced by an empty one and no query is made. Otherwise,
        /// codes come from the order, filtered for hours and costs and for the IdAns setting. They
        /// are wrapped in view models, and a change notification is raised.
        /// </summary>
        protected void UpdateSalaryCodes()
        {
            if (Order == null)
            {
                SalaryCodes = new List<SalaryCodeViewModel>();
                return;
            }

            IEnumerable<SalaryCode> salaryCodes = _salarysCodeManager.GetSalaryCodes(
                Order.Order,
                SalaryCodeFilteringType.HoursAndCosts,
                new List<int>(),
                0,
                _settingsManager.GetSettings().IdAns);
            SalaryCodes = new List<SalaryCodeViewModel>(salaryCodes.Select(model => new SalaryCodeViewModel(model)));
            OnPropertyChanged(nameof(SalaryCodes));
        }

        /// <summary>
        /// Rebuilds the grouping settings for the current order and salary code in add mode, and
        /// disables groupings entirely when there is no order. Level values carry over from the
        /// previous bindable model, so switching salary code keeps the user's choices. On the first
        /// call they start from the running odometer timer's groupings, or null when there is no
        /// such timer.
        /// </summary>
        protected void SetupGroupings()
        {
            // Captured before reassignment so the old level values can be copied into the new
            // model.
            var bindableModel = GroupingsBindableModel;

            GroupingsSettingsBuilder groupingsSettingsBuilder = new GroupingsSettingsBuilder(
                _settingsManager, 
                isAlwaysOptional: false,
                _terminologyManager, 
                SharedPreferences);
            GroupingsSettingsModel model = groupingsSettingsBuilder.BuildGroupingsSetting(Order, isAddMode: true, SelectedSalaryCode?.Model);
            model.ForceDisableGroupings = Order == null;

            GroupingsBindableModel = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = model,
                Level1Value = bindableModel != null ? bindableModel.Level1Value : TimersSummaryInfo.OdometerTimerInfo?.Grouping1,
                Level2Value = bindableModel != null ? bindableModel.Level2Value : TimersSummaryInfo.OdometerTimerInfo?.Grouping2,
                Level3Value = bindableModel != null ? bindableModel.Level3Value : TimersSummaryInfo.OdometerTimerInfo?.Grouping3,
            };
        }
    }
}
