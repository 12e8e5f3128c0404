/*
 * View model for a circuit detail screen. OnInitializeAsync copies the fields of the Circuit
 * passed in the navigation context into bindable properties, the user edits them through entries
 * and pickers, and ExecuteOkCommand writes them back into that same Circuit before navigating back
 * with a ScreenResult. Each picker works as a one-shot chooser: a pick copies the item's text into
 * its target property and then clears the selection. Description and RefInstMethod must be
 * non-empty, and together they drive IsValid, which enables OkCommand. Choosing a rated current of
 * 10, 16, 20 or 25 also fills in a matching cross section.
 */
using System;
using System.Collections.Generic;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.CircuitList;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.DocumentEdit
{
    public class DocumentCircuitDetailsViewModel : ContentViewModel<DocumentCircuitDetailsViewModel.NavigationData>
    {
        private string _circuitNo;
        private string _circuitType;
        private PickerItem _pickerSelectedCircuitType;
        /// <summary>
        /// The Circuit instance taken from the context; OK edits it in place, and Cancel leaves it
        /// unchanged because values are only copied back on OK.
        /// </summary>
        private Circuit _circuitModel;
        private double? _ratedCurrent;
        private PickerItem _pickerSelectedRatedCurrent;
        private string _protectionCharacteristic;
        private PickerItem _pickerSelectedProtectionCharacteristic;
        private string _crossS;
        private PickerItem _pickerSelectedCrossS;
        private double? _length;
        private PickerItem _pickerSelectedRefInstMethod;
        private string _terminalStripNo;
        private double? _dropOutCurrentELB;
        private bool _isEditMode;

        public bool IsEditMode
        {
            get => _isEditMode;
            set => SetField(ref _isEditMode, value);
        }

        public string CircuitNo
        {
            get => _circuitNo;
            set => SetField(ref _circuitNo, value);
        }

        public Validatable<string> Description { get; }

        public string CircuitType
        {
            get => _circuitType;
            set => SetField(ref _circuitType, value);
        }
        public List<PickerItem> CircuitTypeList { get; }
        public PickerItem PickerSelectedCircuitType
        {
            get => _pickerSelectedCircuitType;
            set
            {
                // SetField reports a change only when the value differs. The backing field is then
                // reset to null and the change is raised again, so the picker shows no selection
                // and choosing the same item again still counts as a new pick.
                if (SetField(ref _pickerSelectedCircuitType, value))
                {
                    CircuitType = value.Text;
                    _pickerSelectedCircuitType = null;
                    OnPropertyChanged(nameof(PickerSelectedCircuitType));
                }
            }
        }

        public double? RatedCurrent
        {
            get => _ratedCurrent;
            set
            {
                // The cross-section suggestion runs only when the value actually changes, and a
                // null value leaves CrossS as it is.
                if (SetField(ref _ratedCurrent, value))
                {
                    if (value.HasValue)
                    {
                        var currentRatedCurrent = value.GetValueOrDefault();
                        // Only exact values set CrossS. For example, 10 gives 1.5, 16 gives 2.5,
                        // 20 gives 4 and 25 gives 6, each formatted by NumberHelper. Any other
                        // value, such as 15, keeps the current CrossS.
                        if (currentRatedCurrent <= 16)
                        {
                            if (Math.Abs(currentRatedCurrent - 10) == 0)
                            {
                                CrossS = NumberHelper.Format(1.5);
                            }
                            else if (Math.Abs(currentRatedCurrent - 16) == 0)
                            {
                                CrossS = NumberHelper.Format(2.5);
                            }
                        }
                        else
                        {
                            if (Math.Abs(currentRatedCurrent - 20) == 0)
                            {
                                CrossS = NumberHelper.Format(4);
                            }
                            else if (Math.Abs(currentRatedCurrent - 25) == 0)
                            {
                                CrossS = NumberHelper.Format(6);
                            }
                        }
                    }
                }
            }
        }
        public List<PickerItem> RatedCurrentList { get; }
        public PickerItem PickerSelectedRatedCurrent
        {
            get => _pickerSelectedRatedCurrent;
            set
            {
                if (SetField(ref _pickerSelectedRatedCurrent, value))
                {
                    RatedCurrent = Convert.ToDouble(value.Text);
                    _pickerSelectedRatedCurrent = null;
                    OnPropertyChanged(nameof(PickerSelectedRatedCurrent));
                }
            }
        }

        public string ProtectionCharacteristic
        {
            get => _protectionCharacteristic;
            set => SetField(ref _protectionCharacteristic, value);
        }
        public List<PickerItem> ProtectionCharacteristicList { get; }
        public PickerItem PickerSelectedProtectionCharacteristic
        {
            get => _pickerSelectedProtectionCharacteristic;
            set
            {
                if (SetField(ref _pickerSelectedProtectionCharacteristic, value))
                {
                    ProtectionCharacteristic = value.Text;
                    _pickerSelectedProtectionCharacteristic = null;
                    OnPropertyChanged(nameof(PickerSelectedProtectionCharacteristic));
                }
            }
        }

        /// <summary>
        /// Holds formatted text rather than a number, so a picked item and an auto-suggested value
        /// compare as strings produced by NumberHelper.Format.
        /// </summary>
        public string CrossS
        {
            get => _crossS;
            set => SetField(ref _crossS, value);
        }
        public List<PickerItem> CrossSList { get; }
        public PickerItem PickerSelectedCrossS
        {
            get => _pickerSelectedCrossS;
            set
            {
                if (SetField(ref _pickerSelectedCrossS, value))
                {
                    CrossS = value.Text;
                    _pickerSelectedCrossS = null;
                    OnPropertyChanged(nameof(PickerSelectedCrossS));
                }
            }
        }
        public double? Length
        {
            get => _length;
            set => SetField(ref _length, value);
        }
        public Validatable<string> RefInstMethod { get; }
        public List<PickerItem> RefInstMethodList { get; }
        public PickerItem PickerSelectedRefInstMethod
        {
            get => _pickerSelectedRefInstMethod;
            set
            {
                if (SetField(ref _pickerSelectedRefInstMethod, value))
                {
                    // Assigning Value re-runs the non-empty rule, which can change IsValid and
                    // therefore whether OK is enabled.
                    RefInstMethod.Value = value.Text;
                    _pickerSelectedRefInstMethod = null;
                    OnPropertyChanged(nameof(PickerSelectedRefInstMethod));
                }
            }
        }

        public string TerminalStripNo
        {
            get => _terminalStripNo;
            set => SetField(ref _terminalStripNo, value);
        }

        public double? DropOutCurrentELB
        {
            get => _dropOutCurrentELB;
            set => SetField(ref _dropOutCurrentELB, value);
        }

        /// <summary>
        /// The localized label and its unit are joined with a single space.
        /// </summary>
        public string CrossSTitle => SharedStrings.Circuitlist_CrossS + " " + SharedStrings.Circuitlist_mm2;
        public string LengthTitle => SharedStrings.Circuitlist_Length + " " + SharedStrings.Circuitlist_Length_M;
        public string DropOutCurrentELBTitle => SharedStrings.Circuitlist_DropOutCurrent + " " + SharedStrings.CircuitListReport_Breaker;

        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }

        public DocumentCircuitDetailsViewModel()
        {
            Description = new Validatable<string>();
            Description.AddRule(new IsNotNullOrEmptyRule<string>());

            RefInstMethod = new Validatable<string>();
            RefInstMethod.AddRule(new IsNotNullOrEmptyRule<string>());

            // Both validated fields feed one combined IsValid, so a change in either one
            // re-evaluates the whole form.
            Description.SubscribeValidityChange(EvaluateIsValid);
            RefInstMethod.SubscribeValidityChange(EvaluateIsValid);
            // The handler reads OkCommand when the event fires, so it works even though the
            // command is created a few lines later.
            IsValidChanged += (sender, args) => { OkCommand.RaiseCanExecuteChanged(); };

            CancelCommand = new CustomCommand(async () => { await Navigation.NavigateBackAsync(); });
            // OK can run only while IsValid is true. CanExecute is re-queried through the
            // IsValidChanged handler above.
            OkCommand = new CustomCommand(ExecuteOkCommand, () => IsValid);

            CircuitTypeList = new List<PickerItem>
            {
                new PickerItem(1, SharedStrings.Circuitlist_CircuitType_CircuitBreaker),
                new PickerItem(2, SharedStrings.Circuitlist_CircuitType_Fuse),
                new PickerItem(3, SharedStrings.Circuitlist_CircuitType_MCB),
                new PickerItem(4, SharedStrings.Circuitlist_CircuitType_EarthCircuitBreaker),
                new PickerItem(5, SharedStrings.Circuitlist_CircuitType_Equipment)
            };
            // Listed in descending order. Values 10, 16, 20 and 25 have cross-section suggestions
            // in RatedCurrent, but 15 has none.
            RatedCurrentList = new List<PickerItem>()
            {
                new PickerItem(1, "25"),
                new PickerItem(2, "20"),
                new PickerItem(3, "16"),
                new PickerItem(4, "15"),
                new PickerItem(5, "10"),
            };
            ProtectionCharacteristicList = new List<PickerItem>
            {
                new PickerItem(1, "B"),
                new PickerItem(2, "C"),
                new PickerItem(3, "D"),
                new PickerItem(4, "OV"),
                new PickerItem(5, "K")
            };
            // Built with NumberHelper.Format so the texts match what the RatedCurrent setter
            // assigns to CrossS.
            CrossSList = new List<PickerItem>()
            {
                new PickerItem(1, NumberHelper.Format(6)),
                new PickerItem(2, NumberHelper.Format(4)),
                new PickerItem(3, NumberHelper.Format(2.5)),
                new PickerItem(4, NumberHelper.Format(1.5)),
                new PickerItem(5, NumberHelper.Format(1))
            };
            RefInstMethodList = new List<PickerItem>()
            {
                new PickerItem(1, SharedStrings.Circuitlist_RefInstMethod_AHidden),
                new PickerItem(2, SharedStrings.Circuitlist_RefInstMethod_COpen),
                new PickerItem(3, SharedStrings.Circuitlist_RefInstMethod_DGround),
                new PickerItem(4, SharedStrings.Circuitlist_RefInstMethod_FAir),
                new PickerItem(5, SharedStrings.Circuitlist_RefInstMethod_Equipment)
            };
        }

        protected override Task OnInitializeAsync()
        {
            _circuitModel = Context.CircuitModel;
            // A locked context opens read-only. Otherwise the title reads Add only for Add mode,
            // and both Edit and Copy show Edit.
            IsEditMode = !Context.IsLocked;
            Title = IsEditMode
                ? Context.Mode == NavigationData.EditMode.Add ? SharedStrings.Common_Add : SharedStrings.Common_Edit :
                SharedStrings.Common_View;

            CircuitNo = _circuitModel.CircuitNo;
            Description.Value = _circuitModel.Description;
            CircuitType = _circuitModel.ProtectionType;
            // Setting RatedCurrent can overwrite CrossS with a suggestion. The CrossS assignment
            // below comes after it, so the circuit's stored cable size wins.
            RatedCurrent = _circuitModel.ProtectionNominalCurrent;
            ProtectionCharacteristic = _circuitModel.ProtectionCharacteristic;
            CrossS = _circuitModel.CableSize;
            Length = _circuitModel.CableLength;
            RefInstMethod.Value = _circuitModel.CableRefInst;
            TerminalStripNo = _circuitModel.TerminalStrip;
            DropOutCurrentELB = _circuitModel.EarthLeakageBreakerDropOutCurrent;

            // No asynchronous work is done here, so a completed task is returned.
            return Task.FromResult(false);
        }

        private async Task ExecuteOkCommand()
        {
            // All edited values, including unchanged ones, are written back into the context's
            // Circuit instance.
            _circuitModel.CircuitNo = CircuitNo;
            _circuitModel.Description = Description.Value;
            _circuitModel.ProtectionType = CircuitType;
            _circuitModel.ProtectionNominalCurrent = RatedCurrent;
            _circuitModel.ProtectionCharacteristic = ProtectionCharacteristic;
            _circuitModel.CableSize = CrossS;
            _circuitModel.CableLength = Length;
            _circuitModel.CableRefInst = RefInstMethod.Value;
            _circuitModel.TerminalStrip = TerminalStripNo;
            _circuitModel.EarthLeakageBreakerDropOutCurrent = DropOutCurrentELB;

            // The same Circuit object is returned together with the mode, which tells the caller
            // whether it was an Add, Edit or Copy.
            await Navigation.NavigateBackAsync(new ScreenResult(_circuitModel, Context.Mode));
        }

        private void EvaluateIsValid()
        {
            // The form is valid only when both Description and RefInstMethod pass their non-empty
            // rules.
            IsValid = Description.IsValid && RefInstMethod.IsValid;
        }

        /// <summary>
        /// Input for the screen: the circuit to edit, whether it is locked, and the edit mode.
        /// </summary>
        public class NavigationData
        {
            public bool IsLocked { get; set; }
            public Circuit CircuitModel { get; set; }
            /// <summary>
            /// The constructor does not set Mode, so it stays Add, the enum's default value, unless
            /// the caller assigns it.
            /// </summary>
            public EditMode Mode { get; set; }
            public NavigationData(Circuit circuit, bool isLocked)
            {
                CircuitModel = circuit;
                IsLocked = isLocked;
            }

            public enum EditMode
            {
                Add,
                Edit,
                Copy
            }
        }

        /// <summary>
        /// Result passed back on OK. It carries the edited circuit and the mode the screen was
        /// opened with.
        /// </summary>
        public class ScreenResult
        {
            public Circuit CircuitModel { get; }
            public NavigationData.EditMode Mode { get; set; }

            public ScreenResult(Circuit circuit, NavigationData.EditMode mode)
            {
                CircuitModel = circuit;
                Mode = mode;
            }
        }
    }
}
