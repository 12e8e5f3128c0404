/*
 * A wizard step view model that collects an installation's origin, equipment type, name,
 * back-office number and placement texts, validates them and writes them into the shared wizard
 * context. OnInitializeAsync prepares the child name-and-category editor, loads the type lists
 * when the picker is shown, builds the two origin buttons, takes default texts from settings and
 * restores earlier input if the first step was already saved. Only after that does it subscribe
 * validity and type-change handlers. SaveDataToContext copies the values into
 * Context.WizardContext.InstallationModel and sets FirstStepSaved, which later re-entries into
 * this step rely on.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Shared.Equipment;
using NorbeVio.Dal.Enums;
using Newtonsoft.Json;
using NorbeVio.Core.ViewModels;
using NorbeVio.Core.Validation;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Wizards.EquipmentSite.Equipment;

namespace NorbeVio.Wizards.EquipmentSite.Equipment.Steps
{
    public class EquipmentWizardAddStepViewModel : WizardStepViewModel<EquipmentWizardController>
    {
        [JsonIgnore]
        private readonly IInstallationManager _installationManager;

        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        private OriginButtonViewModel _selectedOrigin;
        private Validatable<EquipmentTypeModel> _selectedInstallationType;
        private List<EquipmentTypeModel> _installationTypes;
        private List<EquipmentTypeModel> _topInstallationTypes;


        public EquipmentWizardAddStepViewModel(IInstallationManager installationManager, ICategoryManager categoryManager, ISettingsManager settingsManager)
        {
            EquipmentNameAndTypeEditorViewModel = new EquipmentNameAndTypeEditorViewModel(categoryManager, installationManager, settingsManager);
            _installationManager = installationManager;
            _settingsManager = settingsManager;

            BackOfficeId = new Validatable<string>();
            SelectedInstallationType = new Validatable<EquipmentTypeModel>().AddRule(new IsNotNullOrEmptyRule<EquipmentTypeModel>());
        }

        /// <summary>
        /// Fills in the other fields from the chosen type. The current name is kept if it already
        /// starts with the type's name prefix, and otherwise it is replaced by the prefix. For
        /// example, with prefix "PU" the name "PU-12" stays, but "XY-1" becomes "PU". If the prefix
        /// is null, the lifted length comparison is false, so the name is set to null.
        /// </summary>
        private void SelectedInstallationType_ValueChanged(object sender, EquipmentTypeModel newValue)
        {
            var assignName = true;

            if (!string.IsNullOrEmpty(EquipmentNameAndTypeEditorViewModel.EquipmentName.Value) && EquipmentNameAndTypeEditorViewModel.EquipmentName.Value.Length >= newValue.EquipmentNamePrefix?.Length && EquipmentNameAndTypeEditorViewModel.EquipmentName.Value.StartsWith(newValue.EquipmentNamePrefix))
            {
                assignName = false;
            }

            if (assignName)
            {
                EquipmentNameAndTypeEditorViewModel.EquipmentName.Value = newValue.EquipmentNamePrefix;
            }

            // The number prefix always overwrites the back-office id, even one the user typed.
            BackOfficeId.Value = SelectedInstallationType.Value.EquipmentNumberPrefix;

            // Becomes null when no loaded category has the type's CategoryId.
            EquipmentNameAndTypeEditorViewModel.SelectedCategory.Value = EquipmentNameAndTypeEditorViewModel.Categories.FirstOrDefault(category => category.Id == _selectedInstallationType.Value.CategoryId);
        }

        public EquipmentNameAndTypeEditorViewModel EquipmentNameAndTypeEditorViewModel { get; set; }

        public string Placed { get; set; }

        public string Serves { get; set; }

        public bool TypePickerIsVisible { get; set; }

        /// <summary>
        /// &amp;&amp; binds tighter than ||, so the field shows when the template setting is 0, or
        /// when the only-own setting is 1 and the selected origin's tag is 1. Settings are read
        /// again on every evaluation.
        /// </summary>
        public bool BackofficeNumberIsVisible => _settingsManager.GetSettings().InstallationNumberTemplate == 0 || _settingsManager.GetSettings().InstallationNumberOnlyOwn == 1 && SelectedOrigin != null && SelectedOrigin.Tag == 1;

        public Validatable<string> BackOfficeId { get; }

        public ReadOnlyCollection<OriginButtonViewModel> Origins { get; private set; }

        public OriginButtonViewModel SelectedOrigin
        {
            get { return _selectedOrigin; }
            set
            {
                // SetField reports a real change. Because the back-office field's visibility
                // depends on the origin, the dependent property is re-raised and validity is
                // recomputed.
                if (SetField(ref _selectedOrigin, value))
                {
                    OnPropertyChanged(nameof(BackofficeNumberIsVisible));
                    EvaluateIsValid();
                }
            }
        }

        public Validatable<EquipmentTypeModel> SelectedInstallationType
        {
            get
            {
                return _selectedInstallationType;
            }
            set
            {
                SetField(ref _selectedInstallationType, value);
            }
        }

        public List<EquipmentTypeModel> InstallationTypes
        {
            get
            {
                return _installationTypes;
            }
            set
            {
                SetField(ref _installationTypes, value);
            }
        }

        public List<EquipmentTypeModel> TopInstallationTypes
        {
            get
            {
                return _topInstallationTypes;
            }
            set
            {
                SetField(ref _topInstallationTypes, value);
            }
        }


        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // When no equipment types are available, the type lists stay null and the type no
            // longer counts toward validity.
            TypePickerIsVisible = _installationManager.EquipmentTypesAreAvailable();
            // As on the site step, the name editor gets the saved installation only once this step has been saved.
            await InitializeChildAsync(EquipmentNameAndTypeEditorViewModel, new EquipmentNameAndTypeEditorViewModel.NavigationData { Installation = Context.WizardContext.FirstStepSaved ? Context.WizardContext.InstallationModel : null });
            if (TypePickerIsVisible)
            {
                InstallationTypes = await _installationManager.GetInstallationTypesAsync();
                TopInstallationTypes = await _installationManager.GetTopInstallationTypesAsync();
            }
            // Own starts checked for a new entry and Preinstalled starts checked once the first
            // step has been saved. TryRestoreSession then replaces the selection from the saved
            // origin.
            Origins = new ReadOnlyCollection<OriginButtonViewModel>(new OriginButtonViewModel[]
            {
                new OriginButtonViewModel(SharedStrings.EquipmentWizard_OwnEquipment, (int) InstallationOriginType.Own) { Checked = !Context.WizardContext.FirstStepSaved },
                new OriginButtonViewModel(SharedStrings.EquipmentWizard_Preinstalled, (int) InstallationOriginType.Store) { Checked = Context.WizardContext.FirstStepSaved }
            });
            // Assigning the backing field skips change notification and EvaluateIsValid, which are
            // not needed before the handlers are wired.
            _selectedOrigin = Origins.FirstOrDefault(origin => origin.Checked);
            // These settings texts are only defaults and are overwritten by saved values when
            // restoring.
            Placed = _settingsManager.GetSettings().PlacedText;
            Serves = _settingsManager.GetSettings().ServesText;
            TryRestoreSession();
            // The name editor and the type decide this step's validity, evaluated at once; a type picked from now on
            // fills the name, number and category (the restored type keeps the saved ones).
            EquipmentNameAndTypeEditorViewModel.SubscribeValidityChange(EvaluateIsValid);
            SelectedInstallationType.SubscribeValidityChange(EvaluateIsValid);
            SelectedInstallationType.ValueChanged += SelectedInstallationType_ValueChanged;
        }
        /// <summary>
        /// Pokud už nějaké data existují, tak je obnovit
        /// </summary>
        private void TryRestoreSession()
        {
            var previousModel = Context.WizardContext.InstallationModel;
            if (previousModel != null && Context.WizardContext.FirstStepSaved)
            {
                // A missing type model gives id 0, which is matched against the loaded list like
                // any other id.
                int selectedInstallationTypeId = Context.WizardContext.InstallationModel.EquipmentTypeModel?.InstallationTypeId ?? 0;
                // InstallationTypes is loaded only when TypePickerIsVisible is true.
                SelectedInstallationType.Value = InstallationTypes?.FirstOrDefault(type => type.InstallationTypeId == selectedInstallationTypeId);
                // Going through the setter here raises the visibility change and re-runs
                // validation.
                SelectedOrigin = Origins.FirstOrDefault(origin=>origin.Tag == (int)previousModel.InstallationOrigin);
                BackOfficeId.Value = previousModel.BackSystemId;
                Placed = previousModel.EquipmentPlaced;
                Serves = previousModel.EquipmentServes;
                // Placed and Serves are plain auto-properties, so bindings are notified by hand.
                OnPropertyChanged(nameof(Placed));
                OnPropertyChanged(nameof(Serves));
            }
        }

        private bool IsSelectedOriginValid(OriginButtonViewModel origin)
        {
            return origin.Tag == _settingsManager.GetSettings().InstallationOrigin;
        }

        /// <summary>
        /// The type counts only while the picker is visible, and the back-office id counts only
        /// while its field is visible. A null type Validatable is treated as invalid.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = ((SelectedInstallationType?.IsValid ?? false) || !TypePickerIsVisible)
                && EquipmentNameAndTypeEditorViewModel.IsValid
                && (BackofficeNumberIsVisible ? BackOfficeId.IsValid : true);
        }

        public override void SaveDataToContext()
        {
            // Setting this flag makes later initializations restore from the context and pass the
            // saved installation to the name editor.
            Context.WizardContext.FirstStepSaved = true;

            Context.WizardContext.InstallationModel.InstallationName = EquipmentNameAndTypeEditorViewModel.EquipmentName.Value;
            // Requires a selected origin; a null SelectedOrigin would throw here.
            Context.WizardContext.InstallationModel.InstallationOrigin = (InstallationOriginType)SelectedOrigin.Tag;

            // When the field is hidden, any BackSystemId already in the model is left unchanged.
            if (BackofficeNumberIsVisible)
            {
                Context.WizardContext.InstallationModel.BackSystemId = BackOfficeId.Value;
            }
            Context.WizardContext.InstallationModel.EquipmentPlaced = Placed;
            Context.WizardContext.InstallationModel.EquipmentServes = Serves;
            Context.WizardContext.InstallationModel.Category = EquipmentNameAndTypeEditorViewModel.SelectedCategory.Value;

            // With the picker hidden, the model's existing type is kept rather than cleared.
            if (TypePickerIsVisible)
            {
	            Context.WizardContext.InstallationModel.EquipmentTypeModel = SelectedInstallationType.Value;
            }
        }
    }
}
