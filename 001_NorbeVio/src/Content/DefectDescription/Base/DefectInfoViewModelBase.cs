/*
 * Base for a page where a contract and then a service level are chosen for one or more
 * installations, together with a customer defect description. Derived classes supply
 * InstallationList, ContractId and InstallationServiceLevelId and call SetupContracts, then
 * SetupServiceLevels, then Invalidate. Setting SelectedContract rebuilds ServiceLevels for that
 * contract and picks a default level, so a contract must be chosen before the stored level can be
 * restored. Both lists end with a single "none" entry taken from TopContracts or TopServiceLevels.
 * IsValid requires a valid contract, a valid service level and a valid description together.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.DefectDescription.Base
{
    public abstract class DefectInfoViewModelBase : ContentViewModel<DefectInfoViewModelBase.NavigationData>
    {
        #region Readonly Variables

        [JsonIgnore] protected readonly IInstallationManager InstallationManager;
        [JsonIgnore] protected readonly IContractManager ContractManager;
        [JsonIgnore] protected readonly ISettingsManager SettingsManager;

        #endregion

        #region Variables

        private List<ContractModel> _contracts;
        private List<ContractModel> _topContracts;
        private List<InstallationServiceLevelModel> _serviceLevels;
        private List<InstallationServiceLevelModel> _topServiceLevels;
        private ContractModel _selectedContract;
        private InstallationServiceLevelModel _selectedServiceLevel;
        private string _customerDefectDescription;

        #endregion

        #region Properties
        public string ContractInfoLabel { get; protected set; }

        /// <summary>
        /// A missing Context counts as editable.
        /// </summary>
        public bool IsFormReadOnly => Context?.IsReadOnly ?? false;

        public string Time
        {
            get
            {
                if (SelectedServiceLevel == null)
                    return string.Empty;

                // Each hour and minute is left-padded to two digits, e.g. 8 becomes "08"; PadLeft
                // never shortens, so 123 stays "123".
                return string.Format(SharedStrings.DefectInfo_Time,
                    CreatedStringValueWithPadding(SelectedServiceLevel.HoursFrom),
                    CreatedStringValueWithPadding(SelectedServiceLevel.MinutesFrom),
                    CreatedStringValueWithPadding(SelectedServiceLevel.HoursTo),
                    CreatedStringValueWithPadding(SelectedServiceLevel.MinutesTo)
                );
            }
        }

        /// <summary>
        /// The lists always end with the "none" entry, so a count above 1 means at least one real
        /// contract is present.
        /// </summary>
        public bool EquipmentHasContracts => Contracts != null && Contracts.Count > 1;

        public bool ServiceLevelIsNotNone => SelectedServiceLevel != TopServiceLevels.FirstOrDefault() && ServiceLevelsAvailable;

        public bool ServiceLevelsAvailable => ServiceLevels != null && ServiceLevels.Count > 1;

        /// <summary>
        /// More than two entries means at least two real levels to choose from; without an order
        /// the picker is offered regardless, unless the form is read-only.
        /// </summary>
        public bool ServiceLevelPickerAvailable => (ServiceLevels.Count > 2 || Context?.Order == null) && !IsFormReadOnly;

        /// <summary>
        /// A count of 2 is exactly one real contract plus "none", and SelectDefaultContract already
        /// picks that one.
        /// </summary>
        public bool ContractPickerIsDisabled => Contracts.Count == 2 || Context?.Order == null || IsFormReadOnly;

        public bool ContractLabelIsVisible => Context?.Order == null;

        /// <summary>
        /// Assumes SelectedContract is already set, which SetupContracts ensures.
        /// </summary>
        public bool SelectedContractDescriptionVisible => !string.IsNullOrEmpty(SelectedContract.Description) && DefectDescriptionIsVisible;

        public string ResponseTime
        {
            get
            {
                if (SelectedServiceLevel == null)
                    return string.Empty;

                // The hours amount is formatted with the HoursMinutesInput setting read at the
                // moment the text is requested.
                return string.Format(SharedStrings.DefectInfo_ResponseTime,
                                    TextFormatters.FormatHoursAmount(SelectedServiceLevel.ResponseTime, null, null, SettingsManager.GetSettings().HoursMinutesInput));
            }
        }

        public bool ServiceLevelIsValid
        {
            get
            {
                // When only the "none" entry exists, any selection passes; otherwise a real level
                // with a positive Id is required.
                if (!ServiceLevelsAvailable)
                    return SelectedServiceLevel != null;

                return SelectedServiceLevel != null && SelectedServiceLevel.Id > 0;
            }
        }

        public bool ContractIsValid
        {
            get
            {
                // Same rule as ServiceLevelIsValid: a positive Id is required only when real
                // contracts exist.
                if (!EquipmentHasContracts)
                    return SelectedContract != null;

                return SelectedContract != null && SelectedContract.Id > 0;
            }
        }

        /// <summary>
        /// These two plain auto-properties raise no notification themselves; Invalidate announces
        /// them after derived classes set them.
        /// </summary>
        public bool DefectDescriptionIsVisible { get; protected set; }
        public bool ToolbarIsVisible { get; protected set; }

        public string CustomerDefectDescription
        {
            get => _customerDefectDescription;
            set
            {
                if (SetField(ref _customerDefectDescription, value))
                {
                    OnPropertyChanged(nameof(IsDefectDescriptionValid));
                    EvaluateIsValid();
                }
            }
        }

        public bool IsDefectDescriptionValid => IsFormReadOnly || !DefectDescriptionIsVisible || true;

        public List<InstallationServiceLevelModel> TopServiceLevels
        {
            get => _topServiceLevels;
            set => SetField(ref _topServiceLevels, value);
        }
        public List<InstallationServiceLevelModel> ServiceLevels
        {
            get => _serviceLevels;
            set => SetField(ref _serviceLevels, value);
        }
        public List<ContractModel> Contracts
        {
            get => _contracts;
            set => SetField(ref _contracts, value);
        }
        public List<ContractModel> TopContracts
        {
            get => _topContracts;
            set => SetField(ref _topContracts, value);
        }

        /// <summary>
        /// Time, ResponseTime and the validity flags are derived from this selection, so each is
        /// re-announced after a change.
        /// </summary>
        public InstallationServiceLevelModel SelectedServiceLevel
        {
            get => _selectedServiceLevel;
            set
            {
                if (SetField(ref _selectedServiceLevel, value))
                {
                    OnPropertyChanged(nameof(ServiceLevelIsNotNone));
                    OnPropertyChanged(nameof(Time));
                    OnPropertyChanged(nameof(ResponseTime));
                    OnPropertyChanged(nameof(ServiceLevelIsValid));
                    EvaluateIsValid();
                }
            }
        }
        public ContractModel SelectedContract
        {
            get => _selectedContract;
            set
            {
                // The service levels are rebuilt before anything is announced, so listeners see
                // the level list that belongs to the new contract.
                if (SetField(ref _selectedContract, value))
                {
                    UpdateServiceLevels();
                    OnPropertyChanged(nameof(SelectedServiceLevel));
                    OnPropertyChanged(nameof(ContractIsValid));
                    EvaluateIsValid();
                }
            }
        }
        /// <summary>
        /// Example: positive Ids {5} plus "none" yield contract 5; positive Ids {5, 8} plus "none"
        /// yield the first TopContracts entry, the "none" item.
        /// </summary>
        protected ContractModel SelectDefaultContract()
        {
            if (Contracts.Count(x => x.Id > 0) == 1)
            {
                return Contracts.First(x => x.Id > 0);
            }

            return TopContracts.FirstOrDefault();
        }

        /// <summary>
        /// Picks the only real service level when exactly one exists, otherwise the first
        /// TopServiceLevels entry.
        /// </summary>
        protected InstallationServiceLevelModel SelectDefaultServiceLevel()
        {
            if (ServiceLevels.Count(x => x.Id > 0) == 1)
            {
                return ServiceLevels.First(x => x.Id > 0);
            }
            return TopServiceLevels.FirstOrDefault();
        }

        public ICommand BackToMenuCommand { get; }
        public abstract List<int> InstallationList { get; }
        public abstract int ContractId { get; }
        public abstract int InstallationServiceLevelId { get; }
        #endregion

        #region Conctructor
        public DefectInfoViewModelBase(IInstallationManager installationManager, IContractManager contractManager, ISettingsManager settingsManager)
        {
            InstallationManager = installationManager;
            ContractManager = contractManager;
            SettingsManager = settingsManager;

            Contracts = new List<ContractModel>();
            ServiceLevels = new List<InstallationServiceLevelModel>();

            // Each Top list holds one placeholder with the localized "none" text; it is appended
            // after the real entries whenever a list is built.
            TopServiceLevels = new List<InstallationServiceLevelModel> { new InstallationServiceLevelModel(SharedStrings.Common_OptionNone) };
            TopContracts = new List<ContractModel> { new ContractModel(SharedStrings.Common_OptionNone) };

            BackToMenuCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });
            ContractInfoLabel = SharedStrings.Contract;
        }

        #endregion

        #region Base methods

        /// <summary>
        /// Loads nothing and returns an already-completed task; derived classes await it before
        /// their own setup.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            return Task.FromResult(false);
        }

        private string CreatedStringValueWithPadding(int number)
        {
            return number.ToString().PadLeft(2, '0');
        }

        private void EvaluateIsValid()
        {
            // All three checks must pass for submit to be allowed.
            IsValid = ContractIsValid &&
                      ServiceLevelIsValid &&
                      IsDefectDescriptionValid;
        }

        protected void SetupContracts()
        {
            var contracts = new List<ContractModel>();
            // Contracts from every installation are merged, skipping any whose Id is already in
            // the gathered list, so a contract shared by several installations appears once.
            InstallationList.ForEach(item =>
            {
                var contractsList = ContractManager.GetContractsForEquipment(item);
                if (contractsList != null)
                {
                    var items = contractsList.Where(contractsTempItem => !contracts.Exists(contractItem => contractItem.Id == contractsTempItem.Id));
                    if (items != null)
                        contracts.AddRange(items);
                }
            });
            Contracts.AddRange(contracts);
            // The "none" entry is added last, after the real contracts.
            Contracts.AddRange(TopContracts);

            // A stored ContractId is used only when it is positive and found in the list;
            // otherwise the default rule applies. Assigning SelectedContract also rebuilds the
            // service levels.
            var contract = Contracts.FirstOrDefault(c => ContractId > 0 && c.Id == ContractId);
            SelectedContract = contract ?? SelectDefaultContract();
        }

        protected void SetupServiceLevels()
        {
            // Runs after SetupContracts because selecting a contract resets the service level to
            // its default; this restores the stored level when it is positive and present.
            var serviceLevel = ServiceLevels.FirstOrDefault(s => InstallationServiceLevelId > 0 && s.Id == InstallationServiceLevelId);
            SelectedServiceLevel = serviceLevel ?? SelectDefaultServiceLevel();
        }

        /// <summary>
        /// If the contract includes neither service nor repair, the label keeps its previous text,
        /// which is initially the generic contract text.
        /// </summary>
        protected void SetupContractInfoLabel()
        {
            if (SelectedContract.IncludesService && SelectedContract.IncludesRepair)
            {
                ContractInfoLabel = SharedStrings.DefectDescription_ServiceAndRepair;
            }
            else if (SelectedContract.IncludesService)
            {
                ContractInfoLabel = SharedStrings.DefectDescription_Service;
            }
            else if (SelectedContract.IncludesRepair)
            {
                ContractInfoLabel = SharedStrings.DefectDescription_Repair;
            }
        }

        /// <summary>
        /// Raises notifications for values that have no notifying setter: plain auto-properties and
        /// getters computed from Context or the lists.
        /// </summary>
        public void Invalidate()
        {
            OnPropertyChanged(nameof(DefectDescriptionIsVisible));
            OnPropertyChanged(nameof(ToolbarIsVisible));
            OnPropertyChanged(nameof(ContractLabelIsVisible));
            OnPropertyChanged(nameof(ContractInfoLabel));
            OnPropertyChanged(nameof(EquipmentHasContracts));
            OnPropertyChanged(nameof(ContractPickerIsDisabled));
            OnPropertyChanged(nameof(SelectedContractDescriptionVisible));
            OnPropertyChanged(nameof(IsFormReadOnly));
        }

        private void UpdateServiceLevels()
        {
            var contractId = SelectedContract?.Id;
            // With a stored level or a read-only form, the list is limited to that one level, or
            // left empty if the manager returns none.
            if (InstallationServiceLevelId > 0 || IsFormReadOnly)
            {
                var level = InstallationManager.GetServiceLevel(InstallationServiceLevelId);

                if (level != null)
                    ServiceLevels = new List<InstallationServiceLevelModel> { level };
                else
                    ServiceLevels = new List<InstallationServiceLevelModel>();
            }
            else
            {
                var serviceLevels = new List<InstallationServiceLevelModel>();
                InstallationList.ForEach(item =>
                {
                    // Without a selected contract, 0 is passed as the contract id.
                    var installationItem = InstallationManager.GetServiceLevelsForEquipmentContract(item, contractId ?? 0);
                    if (serviceLevels != null)
                    {
                        var items = installationItem.Where(serviceLevelsTempItem => !serviceLevels.Exists(serviceLevelItem => serviceLevelItem.Id == serviceLevelsTempItem.Id));
                        if (items != null)
                            serviceLevels.AddRange(items);
                    }
                });
                // Each level's name gets its installation's display name appended in parentheses,
                // so levels from different installations can be told apart in one list.
                serviceLevels.ForEach(sla =>
                {
                    var installation = InstallationManager.GetInstallationById(sla._entity.FR_Installation);
                    if (installation != null)
                    {
                        sla.ServiceLevelName = sla.ServiceLevelName + " (" + TextFormatters.CompileEquipmentName(installation.BackSystemId, installation.Id, installation.InstallationName, SettingsManager.GetSettings().DisplayEquipmentNumber) + ")";
                    }
                });
                ServiceLevels = new List<InstallationServiceLevelModel>(serviceLevels);
            }

            // The "none" entry is appended after the ServiceLevels setter has already notified, so
            // ServiceLevels is announced again below.
            ServiceLevels.AddRange(TopServiceLevels);
            // Rebuilding the list always resets the selection to the default; SetupServiceLevels
            // restores the stored level afterwards.
            SelectedServiceLevel = SelectDefaultServiceLevel();
            OnPropertyChanged(nameof(ServiceLevels));
            OnPropertyChanged(nameof(ServiceLevelIsNotNone));
            OnPropertyChanged(nameof(ServiceLevelsAvailable));
            OnPropertyChanged(nameof(ServiceLevelPickerAvailable));
        }

        #endregion

        #region NavigationData

        /// <summary>
        /// Order and OrderInstallations are read by derived classes to find the installations; a
        /// null Order enables the pickers and the contract label.
        /// </summary>
        public class NavigationData
        {
            public OrderModel Order { get; set; }
            public int OrderId { get; set; }
            public int QuoteId { get; set; }
            public bool IsReadOnly { get; set; }
            public List<int> OrderInstallations { get; set; }
        }

        #endregion
    }
}
