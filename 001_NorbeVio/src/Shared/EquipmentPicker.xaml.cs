/*
 * Backs an equipment picker for one order. The view model loads the installations linked to the
 * order and picks an initial selection by a fixed priority. It wraps that selection in a
 * Validatable whose rule requires a choice whenever the list is non-empty. Changes to the
 * selection's value or validity re-raise ShowWarning so bound views refresh. The parameterless
 * constructor gives an empty list, a selection with no rule and no subscriptions.
 */
using System.Linq;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentPicker : ListItemPicker
    {
        public EquipmentPicker()
        {
            InitializeComponent();
        }
    }

    public class EquipmentPickerViewModel : ViewModelBase
    {
        private bool _isEnabled = true;
        private bool _isLabelVisible = true;

        public ObservableCollection<EquipmentPickerItemModel> Equipments { get; }
        /// <summary>
        /// False when the list is null or holds zero or one items.
        /// </summary>
        public bool HasMoreThenOneEquipment => Equipments?.Count > 1;
        public Validatable<EquipmentPickerItemModel> SelectedEquipment { get; }

        public bool IsEnabled
        {
            get => _isEnabled;
            set => SetField(ref _isEnabled, value);
        }

        public bool IsLabelVisible
        {
            get => _isLabelVisible;
            set => SetField(ref _isLabelVisible, value);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this warns on a failed rule or on a chosen
        /// item whose installation does not exist.
        /// </summary>
        public bool ShowWarning => SelectedEquipment.HasErrors ||
                                   SelectedEquipment.Value != null && !SelectedEquipment.Value.InstallationExists;

        public EquipmentPickerViewModel(IInstallationManager installationManager,
            ISharedPreferences sharedPreferences, int orderId, int selectedInstallationId)
        {
            int defaultEquipmentForOrderId =
                installationManager.GetOrderInstallationId(orderId);

            var installations = installationManager
                .GetInstallationLinkedToOrder(orderId, selectedInstallationId);

            Equipments = new ObservableCollection<EquipmentPickerItemModel>(installations);
            
            // Zero means there is no last-used choice; a stored one counts only when it was saved
            // for this same order.
            int lastUsedEquipmentId = 0;
            if (sharedPreferences.LastUsedEquipmentId != null && sharedPreferences.LastUsedEquipmentId.OrderId == orderId)
            {
                lastUsedEquipmentId = sharedPreferences.LastUsedEquipmentId.EquipmentId;
            }

            SelectedEquipment =
                new Validatable<EquipmentPickerItemModel>
                {
                    Value = GetSelectedEquipment(selectedInstallationId, lastUsedEquipmentId,
                        defaultEquipmentForOrderId)
                }
                    .AddRule(new EquipmentRequiredRule(Equipments));

            // These handlers are subscribed after Value is set, so the initial selection raises no
            // ShowWarning notification through them.
            SelectedEquipment.ValueChanged += SelectedEquipment_ValueChanged;
            SelectedEquipment.IsValidChanged += SelectedEquipment_IsValidChanged;
        }

        private void SelectedEquipment_IsValidChanged(object sender, System.EventArgs e)
        {
            OnPropertyChanged(nameof(ShowWarning));
        }

        private void SelectedEquipment_ValueChanged(object sender, EquipmentPickerItemModel e)
        {
            OnPropertyChanged(nameof(ShowWarning));
        }

        public EquipmentPickerViewModel()
        {
            Equipments = new ObservableCollection<EquipmentPickerItemModel>();
            SelectedEquipment = new Validatable<EquipmentPickerItemModel>();
        }

        private class EquipmentRequiredRule : IValidationRule<EquipmentPickerItemModel>
        {
            public string ValidationMessage { get; set; }

            /// <summary>
            /// Holds the same collection instance as Equipments, so Check sees the current count
            /// rather than the count at construction.
            /// </summary>
            private readonly ObservableCollection<EquipmentPickerItemModel> _availableEquipments;

            public EquipmentRequiredRule(ObservableCollection<EquipmentPickerItemModel> availableEquipments)
            {
                _availableEquipments = availableEquipments;
            }

            /// <summary>
            /// An empty list passes even with a null value, so an order without installations is
            /// not flagged.
            /// </summary>
            public bool Check(EquipmentPickerItemModel value) => _availableEquipments.Count == 0 || value != null;
        }

        /// <summary>
        /// Picks by priority: the explicit id, then the only item, then the last used item for this
        /// order, then the order default, else null. Each non-zero id returns its match or null
        /// without falling through. For example, with two items and last used 7 absent, the result
        /// is null even if the default is present.
        /// </summary>
        private EquipmentPickerItemModel GetSelectedEquipment(int selectedInstallationId,
            int lastUsedEquipmentId, int defaultEquipmentForOrderId)
        {
            if (selectedInstallationId != 0)
                return Equipments.FirstOrDefault(x => x.Id == selectedInstallationId);
            if (Equipments.Count == 1)
                return Equipments.FirstOrDefault();
            if (lastUsedEquipmentId != 0)
                return Equipments.FirstOrDefault(x => x.Id == lastUsedEquipmentId);
            if (defaultEquipmentForOrderId != 0)
                return Equipments.FirstOrDefault(x => x.Id == defaultEquipmentForOrderId);
            return null;
        }
    }
}
