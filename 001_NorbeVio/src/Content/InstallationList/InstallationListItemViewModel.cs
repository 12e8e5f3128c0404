/*
 * Presents one InstallationItemModel as a row in the installation list. It turns the raw model
 * fields into labelled display strings, and pairs most of them with a visibility flag that needs
 * both the parent InstallationListViewModel's matching Show* setting and a non-empty value. Nearly
 * every property reads _model each time it is accessed rather than keeping a copy. The row also
 * reports back to the parent: toggling multi-select selection calls ChangeInstallationSelection,
 * and SelectItemCommand asks the parent to select this installation and navigate back, both by the
 * model's Id.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Shared;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using Graphics = NorbeVio.Resource.Graphics;

namespace NorbeVio.Content.InstallationList
{
    [SuppressMessage("ReSharper", "UnusedMember.Global")]
    public class InstallationListItemViewModel : BaseListItemViewModel, IListItemWithKey
    {
        public int InstallationId => _model.Id;
        public string Icon => GetIcon();

        /// <summary>
        /// The name comes from TextFormatters.CompileEquipmentName using IdBaksystem, Id and the
        /// name, and _displayEquipmentNumber is passed on to it, so how the number appears is
        /// decided there.
        /// </summary>
        public string InstallationName => TextFormatters.CompileEquipmentName(_model.IdBaksystem, _model.Id,
            _model.InstallationName, _displayEquipmentNumber);

        public string Placed => CreateFormattedIfNotEmpty(_model.EquipmentPlaced, SharedStrings.EquipmentList_ListItemPlaced);
        /// <summary>
        /// CreateFormattedIfNotEmpty returns string.Empty for empty input, so an empty
        /// EquipmentPlaced hides this line even when the parent's ShowPlaced is on; Serves,
        /// SerialNumber and ScanningValue follow the same pattern.
        /// </summary>
        public bool PlacedVisible => _parent.ShowPlaced && !string.IsNullOrEmpty(Placed);
        public string Serves => CreateFormattedIfNotEmpty(_model.EquipmentServes, SharedStrings.EquipmentList_ListItemServes);
        public bool ServesVisible => _parent.ShowServes && !string.IsNullOrEmpty(Serves);

        public string ManufacturerAndModel
        {
            get
            {
                // " - " is added only when a manufacturer exists. For example "Acme" and "X1" give
                // "Acme - X1", and with no manufacturer the model alone is used.
                var c = _model.Manufacturer;
                if (!string.IsNullOrEmpty(c))
                    c += " - " + _model.Model;
                else
                    c = _model.Model;
                return CreateFormattedIfNotEmpty(c, SharedStrings.EquipmentList_ListItemModel);
            }
        }

        public bool ManufacturerAndModelVisible =>
            _parent.ShowModel && !string.IsNullOrEmpty(ManufacturerAndModel);

        /// <summary>
        /// The label is built only when an end date exists and is null otherwise;
        /// WarrantyExpiresVisible tests the same null condition instead of testing the string.
        /// </summary>
        public string WarrantyExpires =>
            _model.WarrantyEndDate != null
                ? SharedStrings.EquipmentEditor_WarrantyEndDate + " " +
                  DateHelper.GetDateStringWithOptionalYear((DateTime) _model.WarrantyEndDate, false, true, true)
                : null;

        public DateTime? WarrantyEndDate => _model.WarrantyEndDate;
        /// <summary>
        /// The comparison uses the current local time, so an end date equal to or earlier than the
        /// current moment counts as unavailable.
        /// </summary>
        public bool WarrantyAvailable => WarrantyEndDate.HasValue && WarrantyEndDate.Value > DateTime.Now;
        public bool WarrantyExpiresVisible => _parent.ShowWarrantyExpires && _model.WarrantyEndDate != null;

        public string LastServiceDate =>
            _model.LastServiceDate != null
                ? SharedStrings.EquipmentList_LastService + " " +
                  DateHelper.GetDateStringWithOptionalYear((DateTime) _model.LastServiceDate, false, true, true)
                : null;

        public bool LastServiceDateVisible => _parent.ShowLastServiceDate && _model.LastServiceDate != null;

        public string LastRepairDate =>
            _model.LastRepairDate != null
                ? SharedStrings.EquipmentList_LastRepair + " " +
                  DateHelper.GetDateStringWithOptionalYear((DateTime) _model.LastRepairDate, false, true, true)
                : null;

        public bool LastRepairDateVisible => _parent.ShowLastRepairDate && _model.LastRepairDate != null;

        public string SerialNumber => CreateFormattedIfNotEmpty(_model.SerialNumber, SharedStrings.EquipmentList_ListItemSerialNumber);
        public bool SerialNumberVisible => _parent.ShowSerialNo && !string.IsNullOrEmpty(SerialNumber);
        public string ScanningValue => CreateFormattedIfNotEmpty(_model.ScanningValue, SharedStrings.EquipmentList_ListItemScaningValue);
        public bool ScanningValueVisible => _parent.ShowScanningValue && !string.IsNullOrEmpty(ScanningValue);

        /// <summary>
        /// The final argument is true only when AddressName is not the empty string and differs
        /// from CustomerName.
        /// </summary>
        public string Address => TextFormatters.FormatAddress(
            _model.AddressName,
            _model.Address1,
            _model.StreetNo,
            _model.Address2,
            _model.Address3,
            _model.PostalCode,
            _model.Town,
            _model.Address4,
            true,
            false,
            _displayAddress,
            _model.AddressName != string.Empty && _model.AddressName != _model.CustomerName);

        public bool AddressVisible => _parent.ShowCustomerAndAddress && !string.IsNullOrEmpty(Address);

        public string Address1 => _model.Address1;
        public string Address2 => _model.Address2;
        public string StreetNumber => _model.StreetNo;
        public string PostalNumber => _model.PostalCode;
        public string PostalPlace => _model.Town;
        public string Address3 => _model.Address3;
        public string Address4 => _model.Address4;

        public int CustomerId => _model.CustomerId;
        public int ParentId => _model.ParentId;
        public string CustomerName => _model.CustomerName;
        public bool CustomerNameVisible => _parent.ShowCustomerAndAddress && !string.IsNullOrEmpty(CustomerName);

        /// <summary>
        /// The boolean ActiveContract counts on its own, but each numeric contract flag counts only
        /// when it equals exactly 1, so other nonzero values are ignored.
        /// </summary>
        public bool HasContract => _model.ActiveContract
                                   || _model.ActiveRepairContract == 1
                                   || _model.ActiveServiceContact == 1;

        /// <summary>
        /// The name is marked only when equipment numbers are displayed and the item has no
        /// IdBaksystem value.
        /// </summary>
        public bool NameIsBlue => _displayEquipmentNumber && string.IsNullOrEmpty(_model.IdBaksystem);
        public bool ShowSelectionButton { get; set; }
        /// <summary>
        /// A locked model hides the context menu even when ShowItemContextMenu is true.
        /// </summary>
        public bool IsContextMenuVisible => ShowItemContextMenu && !_model.IsLocked;
        public bool IsMultiSelectMode { get; private set; }
        public bool IsDefaultOrderInstallation => _model.IsDefaultOrderInstallation;
        private bool _isSelectedInMultiSelectMode;
        public bool IsSelectedInMultiSelectMode
        {
            get { return _isSelectedInMultiSelectMode; }
            set
            {
                // The parent is told about the new selection only when SetField reports success.
                if (SetField(ref _isSelectedInMultiSelectMode, value))
                {
                    _isSelectedInMultiSelectMode = value;
                    _parent.ChangeInstallationSelection(InstallationId, value);
                }
            }
        }

        /// <summary>
        /// At least one task is required, so an item with zero tasks (0 equals 0) is not reported
        /// as finished.
        /// </summary>
        public bool IsServiceTasksFinished => _model.ServiceTasksCount > 0 && _model.ServiceTasksCount == _model.ServiceTasksFinishedCount;
        public string ServiceTasksRemaining => TextFormatters.GetNumericText(_model.ServiceTasksUnfinishedCount, true);
        public string ServiceTasksDiscrepancies => TextFormatters.GetNumericText(_model.ServiceTasksDiscrepanciesCount, true);

        public bool ServiceTasksStatsVisible => !string.IsNullOrEmpty(ServiceTasksStats);

        public string ServiceTasksStats
        {
            get
            {
                // Segments are joined with ", ". For example 3 tasks, 2 unfinished and 1
                // discrepancy give the plural task label, then the remaining label, then the
                // singular discrepancy label. When all counts are zero the result is empty, and
                // ServiceTasksStatsVisible hides it.
                var freshStats = "";

                if (_model.ServiceTasksCount > 1)
                    freshStats += string.Format(SharedStrings.EquipmentList_TaskLabel_Pl, _model.ServiceTasksCount);
                else if (_model.ServiceTasksCount == 1)
                    freshStats += string.Format(SharedStrings.EquipmentList_TaskLabel_Si, _model.ServiceTasksCount);

                // With a task count of zero and unfinished tasks above zero, the string starts
                // with ", " because no task label comes before it.
                if (_model.ServiceTasksUnfinishedCount > 0)
                    freshStats += ", " + string.Format(SharedStrings.EquipmentList_RemainingLabel, _model.ServiceTasksUnfinishedCount);

                if (_model.ServiceTasksDiscrepanciesCount == 1)
                    freshStats += ", " + string.Format(SharedStrings.EquipmentList_DiscrepancyLabel_Si, _model.ServiceTasksDiscrepanciesCount);
                else if (_model.ServiceTasksDiscrepanciesCount > 1)
                    freshStats += ", " + string.Format(SharedStrings.EquipmentList_DiscrepancyLabel_Pl, _model.ServiceTasksDiscrepanciesCount);

                return freshStats;
            }
        }

        public bool HasComments
        {
            get => _hasComments;
            // The constructor seeds this from model.HasComments, but after that it is held
            // separately and can be changed without touching the model.
            set => SetField(ref _hasComments, value);
        }

        public InstallationType EquipmentType => _model.EquipmentType;

        /// <summary>
        /// This field is public, while the parent and the display flags are private.
        /// </summary>
        public readonly InstallationItemModel _model;
        private readonly InstallationListViewModel _parent;
        private readonly bool _displayEquipmentNumber;
        private readonly bool _displayAddress;
        private bool _hasComments;
        public ICommand SelectItemCommand { get; set; }
        public bool ShowItemContextMenu { get; set; } = true;

        /// <summary>
        /// The display flags and the multi-select mode are fixed for the row's lifetime;
        /// IsMultiSelectMode has only a private setter, and the constructor is the only place that
        /// sets it.
        /// </summary>
        public InstallationListItemViewModel(
            InstallationListViewModel parent,
            InstallationItemModel model,
            bool displayEquipmentNumber,
            bool displayAddress,
            bool isMultiSelectMode)
            : base(parent)
        {
            _parent = parent;
            _model = model;
            _displayEquipmentNumber = displayEquipmentNumber;
            _displayAddress = displayAddress;
            HasComments = model.HasComments;
            IsMultiSelectMode = isMultiSelectMode;
            SelectItemCommand = new CustomCommand(SelectItemCommandHandler);
        }

        /// <summary>
        /// With a format such as "Model: {0}" and text "X1" this gives "Model: X1"; null or empty
        /// text gives string.Empty, so no label is shown with nothing after it.
        /// </summary>
        protected string CreateFormattedIfNotEmpty(string text, string formatter)
        {
            return !string.IsNullOrEmpty(text) ?
                string.Format(formatter, text) :
                string.Empty;
        }

        private string GetIcon()
        {
            // Order matters: a Site gets the site icon whatever its origin, and the origin check
            // applies only to items that are not sites.
            if (_model.EquipmentType == InstallationType.Site)
                return Graphics.ListItem.ListItemSiteSmall;

            if (_model.InstallationOrigin == 1) //Origin 1 == Preinstalled
                return Graphics.ListItem.ListItemEquipmentPreinstalledSmall;

            return Graphics.ListItem.ListItemEquipmentSmall;
        }

        private async Task SelectItemCommandHandler()
        {
            // Only the installation id is passed, so the parent must find the item and handle
            // navigation itself.
            await _parent.SelectEquipmentAndNavigateback(InstallationId);
        }

        /// <summary>
        /// The key is the same installation id, which lets the list match rows to installations.
        /// </summary>
        public int Key => InstallationId;
    }
}
