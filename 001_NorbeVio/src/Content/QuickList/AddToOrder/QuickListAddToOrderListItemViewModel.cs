/*
 * A list row for adding quick-list entries to an order: it wraps one quick-list item model, builds
 * its display strings from settings in the constructor, and ties a checked flag to the quantity.
 * Setting Quantity reformats it and checks the row when the quantity is nonzero. Each real change
 * of IsChecked runs the checked-changed command with the row, while tapping the row runs the
 * change-quantity command instead.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;

namespace NorbeVio.Content.QuickList.AddToOrder
{
    public class QuickListAddToOrderListItemViewModel : BaseListItemViewModel
    {
        private readonly ISettingsManager _settingsManager;

        private bool _isChecked;
        private double _quantity;
        private string _warningMessage;

        public VQuickListItemModel Model { get; }

        public string CostElementName { get; set; }
        public string IncomeCategoryName { get; set; }
        public string QuantityFormatted { get; set; }
        public string EmployeeName { get; set; }

        public string Info { get; set; }

        public bool IsChecked
        {
            get => _isChecked;
            set
            {
                // The command runs only when SetField reports a change, so assigning the same
                // value again does not run it a second time.
                if (SetField(ref _isChecked, value))
                {
                    CheckedChangedCommand?.Execute(this);
                }
            }
        }

        public double Quantity
        {
            get => _quantity;
            set
            {
                SetField(ref _quantity, value);
                QuantityFormatted = TextFormatters.FormatHoursAmount(Quantity, Model.Unit, Model.HoursType, _settingsManager.GetSettings().HoursMinutesInput);
                OnPropertyChanged(nameof(QuantityFormatted));
                // Any nonzero quantity, positive or negative, checks the row, and zero unchecks
                // it: for example, -1.5 checks and 0 unchecks.
                IsChecked = Quantity > 0 || Quantity < 0;
                OnPropertyChanged(nameof(IsChecked));
            }
        }

        public string WarningMessage
        {
            get => _warningMessage;
            set
            {
                SetField(ref _warningMessage, value);
                // WarningMessageVisible is computed from the message, so its change is raised here
                // by hand whenever the message is set.
                OnPropertyChanged(nameof(WarningMessageVisible));
            }
        }

        public bool WarningMessageVisible => !string.IsNullOrEmpty(WarningMessage);

        public ICommand ChangeQuantityCommand { get; }
        public ICommand CheckedChangedCommand { get; }

        public bool IsTimeInput { get; }
        public bool IsTimeForAmount { get; }

        public string StartTimeFormatted => Model.StartTimeFormatted;
        public string StopTimeFormatted => Model.StopTimeFormatted;

        public QuickListAddToOrderListItemViewModel(
            QuickListAddToOrderViewModel parent,
            VQuickListItemModel model,
            ISettingsManager settingsManager,
            ICommand changeQuantityCommand,
            ICommand checkedChangedCommand
        ) : base(parent)
        {
            Model = model;
            _settingsManager = settingsManager;
            ChangeQuantityCommand = changeQuantityCommand;
            CheckedChangedCommand = checkedChangedCommand;

            CostElementName = QuickListHelper.GetCostElementFormatted(model, _settingsManager.GetSettingsLocal().VisLonnNr);

            // The item's FrEmployee is compared with IdAns from the settings, and the result is
            // passed on to the employee formatter.
            var isCurrentEmployee = model.FrEmployee == _settingsManager.GetSettings().IdAns;
            EmployeeName = QuickListHelper.GetEmployeeFormatted(model, isCurrentEmployee, _settingsManager.GetSettingsLocal().VisAnsNr);

            IncomeCategoryName = QuickListHelper.GetIncomeCategoryFormatted(model);
            Info = Model.Info;
            // This assignment comes after Model, the settings manager and the commands are set,
            // because the Quantity setter reads the first two and can run CheckedChangedCommand
            // for a nonzero quantity.
            Quantity = model.Quantity;

            IsTimeInput = SalaryCodeHelper.IsTimeInput(model.Unit, model.HoursType, _settingsManager.GetSettings().HoursMinutesInput);
            IsTimeForAmount = SalaryCodeHelper.IsTimeForAmount(model.Unit, model.HoursType);
        }

        protected override Task ProcessTappedAsync()
        {
            // A tap does not toggle the check; it hands the row to the change-quantity command and
            // finishes synchronously.
            ChangeQuantityCommand?.Execute(this);

            return Task.CompletedTask;
        }
    }
}
