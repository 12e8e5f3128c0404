/*
 * Lets the user view and edit the installation site data of a circuit list document, such as
 * system voltage, frequency, feeder cable, distributing system, protection, earth electrode and
 * connection place. OnInitializeAsync copies the document's SiteData into bindable properties.
 * Each picker-backed property has a companion PickerSelected* setter that copies the chosen item's
 * text into the plain property. ExecuteOkCommand writes the edited values back into the same
 * document object and returns it through ScreenResult. CancelCommand navigates back without
 * writing anything to the document.
 */
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.DocumentEdit
{
    public class DocumentCircuitInstallationViewModel : ContentViewModel<DocumentCircuitInstallationViewModel.NavigationData>
    {
        /// <summary>
        /// Set in OnInitializeAsync as the inverse of the navigation data's IsLocked flag, so a
        /// locked document opens with IsEditMode false.
        /// </summary>
        private bool _isEditMode;
        /// <summary>
        /// Set in OnInitializeAsync to the document from the navigation data; ExecuteOkCommand
        /// later mutates this same instance.
        /// </summary>
        private CircuitListDocument _documentModel;
        /// <summary>
        /// Never keeps a selection after a successful set, because the setter clears it straight
        /// away; the same holds for the other _pickerSelected* fields.
        /// </summary>
        private PickerItem _pickerSelectedSystemVoltage;
        private double? _systemVoltage;
        private double _frequency;
        private string _feederCable;
        private PickerItem _pickerSelectedFeederCable;
        private string _feederCableType;
        private PickerItem _pickerSelectedFeederCableType;
        private string _distributingSystem;
        private PickerItem _pickerSelectedDistributingSystem;
        private string _frontProtection;
        private string _earthElectrodeType;
        private PickerItem _pickerSelectedEarthElectrodeType;
        private string _connectionPlace;

        public bool IsEditMode
        {
            get { return _isEditMode; }
            set { SetField(ref _isEditMode, value); }
        }

        //System Voltage
        public double? SystemVoltage
        {
            get { return _systemVoltage; }
            set { SetField(ref _systemVoltage, value); }
        }

        public List<PickerItem> SystemVoltageList { get; }

        public PickerItem PickerSelectedSystemVoltage
        {
            get { return _pickerSelectedSystemVoltage; }
            // Takes a picker choice and converts its text to a number, so "400" becomes
            // SystemVoltage 400. The backing field is then reset to null and the change is
            // announced again, so the picker shows no selection and choosing the same item again
            // still counts as a change.
            set
            {
                if (SetField(ref _pickerSelectedSystemVoltage, value))
                {
                    // Convert.ToInt32 parses the text; the voltage items' texts are "230" and
                    // "400", so both parse.
                    SystemVoltage = Convert.ToInt32(value.Text);
                    _pickerSelectedSystemVoltage = null;
                    OnPropertyChanged();
                }
            }
        }

        //Frequency
        public double Frequency
        {
            get => _frequency;
            set => SetField(ref _frequency, value);
        }

        //FeederCable
        public string FeederCable
        {
            get { return _feederCable; }
            set { SetField(ref _feederCable, value); }
        }

        /// <summary>
        /// Built from the preferences' last-used feeder cable list, with each string used as both
        /// the value and the text of its item.
        /// </summary>
        public List<PickerItem> FeederCableList { get; }

        public PickerItem PickerSelectedFeederCable
        {
            get { return _pickerSelectedFeederCable; }
            // Works like the system voltage picker, but copies the text unchanged; the backing
            // field is then cleared so the picker resets.
            set
            {
                if (SetField(ref _pickerSelectedFeederCable, value))
                {
                    FeederCable = value.Text;
                    _pickerSelectedFeederCable = null;
                    OnPropertyChanged();
                }
            }
        }

        //FeederCableType
        public string FeederCableType
        {
            get { return _feederCableType; }
            set { SetField(ref _feederCableType, value); }
        }

        public List<PickerItem> FeederCableTypeList { get; }

        public PickerItem PickerSelectedFeederCableType
        {
            get { return _pickerSelectedFeederCableType; }
            set
            {
                // Copies only the item's Text, so FeederCableType receives the localized label,
                // for example the Cu entry's label, and not the numeric value 2.
                if (SetField(ref _pickerSelectedFeederCableType, value))
                {
                    FeederCableType = value.Text;
                    _pickerSelectedFeederCableType = null;
                    OnPropertyChanged();
                }
            }
        }

        //DistributingSystem
        public string DistributingSystem
        {
            get { return _distributingSystem; }
            set { SetField(ref _distributingSystem, value); }
        }

        public List<PickerItem> DistributingSystemList { get; }

        public PickerItem PickerSelectedDistributingSystem
        {
            get { return _pickerSelectedDistributingSystem; }
            set
            {
                // Stores the item's text, such as "TN-S", in DistributingSystem, then clears the
                // selection so the picker resets.
                if (SetField(ref _pickerSelectedDistributingSystem, value))
                {
                    DistributingSystem = value.Text;
                    _pickerSelectedDistributingSystem = null;
                    OnPropertyChanged();
                }
            }
        }

        //Front Protection
        public string FrontProtection
        {
            get { return _frontProtection; }
            set { SetField(ref _frontProtection, value); }
        }

        //EarthElectrodeType
        public string EarthElectrodeType
        {
            get { return _earthElectrodeType; }
            set { SetField(ref _earthElectrodeType, value); }
        }

        public List<PickerItem> EarthElectrodeTypeList { get; }

        public PickerItem PickerSelectedEarthElectrodeType
        {
            get { return _pickerSelectedEarthElectrodeType; }
            set
            {
                // Stores the localized label of the chosen earth electrode type, not its number
                // from 1 to 13, then clears the selection.
                if (SetField(ref _pickerSelectedEarthElectrodeType, value))
                {
                    EarthElectrodeType = value.Text;
                    _pickerSelectedEarthElectrodeType = null;
                    OnPropertyChanged();
                }
            }
        }

        //Connection Place
        public string ConnectionPlace
        {
            get { return _connectionPlace; }
            set { SetField(ref _connectionPlace, value); }
        }

        #region Localized Fields
        /// <summary>
        /// Joins each label and its unit with one space, for example the system voltage label
        /// followed by its volt unit string.
        /// </summary>
        public string SystemVoltageTitle => $"{SharedStrings.Circuitlist_SystemVoltage} {SharedStrings.Circuitlist_SystemVoltage_V}";
        public string FrequencyTitle => $"{SharedStrings.Circuitlist_Frequency} {SharedStrings.Circuitlist_Frequency_Hz}";
        public string FeederCableTitle => $"{SharedStrings.Circuitlist_FeederCable} {SharedStrings.Circuitlist_mm2}";
        #endregion

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public DocumentCircuitInstallationViewModel(ISharedPreferences preferences)
        {
            // Leaves the document untouched, because only ExecuteOkCommand writes the properties
            // back to SiteData.
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            // OK can run only while IsValid is true; the next line makes the command re-check this
            // whenever IsValidChanged fires.
            OkCommand = new CustomCommand(ExecuteOkCommand, () => IsValid);
            IsValidChanged += (sender, args) => OkCommand.RaiseCanExecuteChanged();

            //SystemVoltage
            SystemVoltageList = new List<PickerItem>()
            {
                new PickerItem(230, "230"),
                new PickerItem(400, "400")
            };

            //FeederCable
			FeederCableList = preferences.GetLastUsedFeederCableList().Select(item => new PickerItem(item, item)).ToList();

            //FeederCableType
            FeederCableTypeList = new List<PickerItem>()
            {
                new PickerItem(1, SharedStrings.Circuitlist_FeederCableType_Al),
                new PickerItem(2, SharedStrings.Circuitlist_FeederCableType_Cu)
            };

            //DistributingSystem
            DistributingSystemList = new List<PickerItem>()
            {
                new PickerItem(1, "IT"),
                new PickerItem(2, "TN-C-S"),
                new PickerItem(3, "TN-S"),
                new PickerItem(4, "TT"),
                new PickerItem(5, "DC")
            };

            //EarthElectrodeType
            EarthElectrodeTypeList = new List<PickerItem>()
            {
                new PickerItem(1, SharedStrings.Circuitlist_EarthElectrodeType_Rod),
                new PickerItem(2, SharedStrings.Circuitlist_EarthElectrodeType_Strip_wire),
                new PickerItem(3, SharedStrings.Circuitlist_EarthElectrodeType_Plate),
                new PickerItem(4, SharedStrings.Circuitlist_EarthElectrodeType_Foundation),
                new PickerItem(5, SharedStrings.Circuitlist_EarthElectrodeType_ConcreteArmour),
                new PickerItem(6, SharedStrings.Circuitlist_EarthElectrodeType_Strip_wire_foundation),
                new PickerItem(7, SharedStrings.Circuitlist_EarthElectrodeType_Strip_wire_rod),
                new PickerItem(8, SharedStrings.Circuitlist_EarthElectrodeType_Strip_wire_armour),
                new PickerItem(9, SharedStrings.Circuitlist_EarthElectrodeType_Strip_wire_plate),
                new PickerItem(10, SharedStrings.Circuitlist_EarthElectrodeType_Foundation_plate),
                new PickerItem(11, SharedStrings.Circuitlist_EarthElectrodeType_Foundation_armour),
                new PickerItem(12, SharedStrings.Circuitlist_EarthElectrodeType_Rod_plate),
                new PickerItem(13, SharedStrings.Circuitlist_EarthElectrodeType_Rod_armour)
            };
        }
        /// <summary>
        /// Called with the navigation data in Context. It loads every SiteData field into its
        /// property, so the first values shown come from the document and not from the pickers.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            IsEditMode = !Context.IsLocked;         

            _documentModel = Context.CircuitListDocument;

            SystemVoltage = _documentModel.SiteData.SystemVoltage;
            Frequency = _documentModel.SiteData.SystemFrequency;
            FeederCable = _documentModel.SiteData.FeedLine;
            FeederCableType = _documentModel.SiteData.FeedLineType;
            DistributingSystem = _documentModel.SiteData.DistributingSystem;
            FrontProtection = _documentModel.SiteData.ProtectionFront;
            EarthElectrodeType = _documentModel.SiteData.EarthElectrodeType;
            ConnectionPlace = _documentModel.SiteData.ConnectionPlace;

            // Returns a completed task because all the work here is synchronous.
            return Task.FromResult(false);
        }

        /// <summary>
        /// Copies each property back into SiteData and then navigates back with a ScreenResult that
        /// wraps the same document.
        /// </summary>
        private async Task ExecuteOkCommand()
        {
            // Casting to int? drops any fraction; for example 230.0 becomes 230, and a null
            // voltage stays null.
            _documentModel.SiteData.SystemVoltage = (int?)SystemVoltage;
            // The cast truncates toward zero, so a frequency of 50.9 is stored as 50.
            _documentModel.SiteData.SystemFrequency = (int)Frequency;
            _documentModel.SiteData.FeedLine = FeederCable;
            _documentModel.SiteData.FeedLineType = FeederCableType;
            _documentModel.SiteData.DistributingSystem = DistributingSystem;
            _documentModel.SiteData.ProtectionFront = FrontProtection;
            _documentModel.SiteData.EarthElectrodeType = EarthElectrodeType;
            _documentModel.SiteData.ConnectionPlace = ConnectionPlace;

            // The caller receives the same CircuitListDocument instance that came in through
            // Context, now with its SiteData updated.
            await Navigation.NavigateBackAsync(new ScreenResult(_documentModel));
        }

        /// <summary>
        /// Passed in when this screen is opened: the document to edit and whether the document is
        /// locked.
        /// </summary>
        public class NavigationData
        {
            /// <summary>
            /// When true, OnInitializeAsync sets IsEditMode to false.
            /// </summary>
            public bool IsLocked { get; set; }
            public CircuitListDocument CircuitListDocument { get; set; }

            public NavigationData(CircuitListDocument circuitListDocument, bool isLocked)
            {
                CircuitListDocument = circuitListDocument;
                IsLocked = isLocked;
            }
        }

        /// <summary>
        /// Returned on OK so the calling screen gets the edited document.
        /// </summary>
        public class ScreenResult
        {
            public CircuitListDocument DocumentModel { get; }

            public ScreenResult(CircuitListDocument documentModel) => DocumentModel = documentModel;
        }
    }
}
