/*
 * Drives a screen for adding a new item to, or editing an item in, the user's own store, and saves
 * the result back through the store managers. OnInitializeAsync fills the bound properties from
 * NavigationData: from an existing OwnStoreItem in edit mode, or from an optional search item in
 * add mode. Property setters chain into validation and total recalculation, and the combined
 * IsValid flag gates SaveCommand. Unit, package size, prices and VAT are kept in private fields
 * and sent round-trip to OtherInformationViewModel. A barcode scan can replace the item number and
 * fill those fields from a material lookup. Save writes the item, records stock movements for new
 * items, broadcasts a change message and navigates back with the saved item.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Content.Test;
using NorbeVio.Controls.Form;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Services;
using NorbeVio.Core.ViewModels;
using NorbeVio.Messages;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using Xamarin.Forms;

namespace NorbeVio.Content.StoreItemEdit
{
    public class StoreItemEditViewModel : ContentViewModel<StoreItemEditViewModel.NavigationData>,
        IAcceptsResult<OtherInformationViewModel.ScreenResults>,
        IAcceptsResult<ScanResult>
    {
        #region Fields

        /// <summary>
        /// The manager services are excluded from Newtonsoft JSON serialization of the view model;
        /// the plain state fields below are not marked.
        /// </summary>
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly IOwnStoreManager _ownStoreManager;
        [JsonIgnore]
        private readonly IStoreManager _storeManager;
        [JsonIgnore]
        private readonly ISyncStoreChangeManager _syncStoreChangeManager;
        [JsonIgnore]
        private readonly IMaterialHelperManager _materialHelperManager;

        /// <summary>
        /// These five values have no bindable properties; they are set during initialization,
        /// scanning or the other-information screen and read only by OpenOtherInformationScreen and
        /// Save.
        /// </summary>
        private string _unit;
        private double _packageSize;
        private double _customerPrice;
        private double _costPrice;
        private double _vat;
        private bool _isAddMode;
        private string _itemNumber;
        private bool _isItemNumberInvalid;
        private string _description;
        private IDictionarySupport _dictionarySupport;
        private SupplierItemModel _selectedSupplier;
        private List<SupplierItemModel> _supplierItems;
        private bool _isSupplierEnabled;
        private bool _isSupplierVisible;
        private double _amount;
        private double _totalAmount;
        private bool _isTotalAmountVisible;
        private bool _isStockControlled;
        private bool _isStockControlledVisible;
        private StoreItemModel _selectedFromLocation;
        private List<StoreItemModel> _fromLocationItems;
        private List<StoreItemModel> _fromLocationTopItems;
        private bool _isFromLocationVisible;
        private double _minimumStockAmount;
        private double _maximumStockAmount;
        private bool _isMinimumStockAmountInvalid;
        private bool _isMaximumStockAmountInvalid;
        #endregion

        #region Properties

        public bool IsAddMode
        {
            get => _isAddMode;
            private set
            {
                // Item-number validity depends on the mode, so OnInitializeAsync sets this before
                // any item number is assigned.
                if (SetField(ref _isAddMode, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public string ItemNumber
        {
            get => _itemNumber;
            set
            {
                // A changed number re-checks validity and re-sums stock across suppliers;
                // assigning the same value triggers neither, which is why OnInitializeAsync also
                // calls CheckItemNumberValidity directly.
                if (SetField(ref _itemNumber, value))
                {
                    CheckItemNumberValidity();
                    SetTotalAmount();
                }
            }
        }

        public bool IsItemNumberInvalid
        {
            get => _isItemNumberInvalid;
            private set
            {
                if (SetField(ref _isItemNumberInvalid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }

        public IDictionarySupport DictionarySupport
        {
            get => _dictionarySupport;
            private set => SetField(ref _dictionarySupport, value);
        }

        public SupplierItemModel SelectedSupplier
        {
            get => _selectedSupplier;
            set
            {
                // Changing supplier changes which other-supplier entries are summed into
                // TotalAmount.
                if (SetField(ref _selectedSupplier, value))
                {
                    SetTotalAmount();
                }
            }
        }

        public List<SupplierItemModel> SupplierItems
        {
            get => _supplierItems;
            set
            {
                // A changed list refreshes visibility from the user's store, so the constructor's
                // assignment sets IsSupplierVisible before GetPreselectedSupplier reads it.
                if (SetField(ref _supplierItems, value))
                {
                    SetSupplierVisibility();
                }
            }
        }

        public bool IsSupplierEnabled
        {
            get => _isSupplierEnabled;
            private set => SetField(ref _isSupplierEnabled, value);
        }

        public bool IsSupplierVisible
        {
            get => _isSupplierVisible;
            private set => SetField(ref _isSupplierVisible, value);
        }

        public double Amount
        {
            get => _amount;
            set
            {
                if (SetField(ref _amount, value))
                {
                    SetTotalAmount();
                }
            }
        }

        public double TotalAmount
        {
            get => _totalAmount;
            set => SetField(ref _totalAmount, value);
        }

        public bool IsTotalAmountVisible
        {
            get => _isTotalAmountVisible;
            private set => SetField(ref _isTotalAmountVisible, value);
        }

        public bool IsStockControlled
        {
            get => _isStockControlled;
            set
            {
                if (SetField(ref _isStockControlled, value))
                {
                    // Turning stock control off clears both min/max errors so they cannot block
                    // saving, while turning it on re-applies the range rules to the current
                    // values.
                    if (IsStockControlled)
                    {
                        CheckMinimumAndMaximumValuesValidity();
                    }
                    else
                    {
                        IsMinimumStockAmountInvalid = false;
                        IsMaximumStockAmountInvalid = false;
                    }
                }
            }
        }

        public bool IsStockControlledVisible
        {
            get => _isStockControlledVisible;
            private set => SetField(ref _isStockControlledVisible, value);
        }

        public StoreItemModel SelectedFromLocation
        {
            get => _selectedFromLocation;
            set => SetField(ref _selectedFromLocation, value);
        }

        public List<StoreItemModel> FromLocationItems
        {
            get => _fromLocationItems;
            set => SetField(ref _fromLocationItems, value);
        }

        public List<StoreItemModel> FromLocationTopItems
        {
            get => _fromLocationTopItems;
            set => SetField(ref _fromLocationTopItems, value);
        }

        public bool IsFromLocationVisible
        {
            get => _isFromLocationVisible;
            private set => SetField(ref _isFromLocationVisible, value);
        }

        public double MinimumStockAmount
        {
            get => _minimumStockAmount;
            set
            {
                // Range checks run on every change even when stock control is off; the
                // IsStockControlled setter clears the resulting flags only when it actually
                // changes.
                if (SetField(ref _minimumStockAmount, value))
                {
                    CheckMinimumAndMaximumValuesValidity();
                }
            }
        }

        public double MaximumStockAmount
        {
            get => _maximumStockAmount;
            set
            {
                if (SetField(ref _maximumStockAmount, value))
                {
                    CheckMinimumAndMaximumValuesValidity();
                }
            }
        }

        public bool IsMinimumStockAmountInvalid
        {
            get => _isMinimumStockAmountInvalid;
            private set
            {
                // Each invalid flag feeds EvaluateIsValid, which in turn updates SaveCommand's
                // availability.
                if(SetField(ref _isMinimumStockAmountInvalid, value))
                    EvaluateIsValid();
            }
        }

        public bool IsMaximumStockAmountInvalid
        {
            get => _isMaximumStockAmountInvalid;
            private set
            {
                if (SetField(ref _isMaximumStockAmountInvalid, value))
                    EvaluateIsValid();
            }
        }

        public ICommand ScanBarcodeCommand { get; }

        public ICommand OpenOtherInformationScreenCommand { get; }

        public ICommand SaveCommand { get; }

        public ICommand CancelCommand { get; }

        #endregion

        #region Constructors

        public StoreItemEditViewModel(
            IMaterialManager materialManager,
            ISettingsManager settingsManager,
            IOwnStoreManager ownStoreManager,
            IStoreManager storeManager,
            ISyncStoreChangeManager syncStoreChangeManager,
            IMaterialHelperManager materialHelperManager)
        {
            _settingsManager = settingsManager;
            _ownStoreManager = ownStoreManager;
            _storeManager = storeManager;
            _syncStoreChangeManager = syncStoreChangeManager;
            _materialHelperManager = materialHelperManager;

            // Navigation is already available from the base class at this point, so the dictionary
            // helper can be created here.
            DictionarySupport = new DictionarySupport(Navigation);

            FromLocationTopItems = new List<StoreItemModel>();

            SupplierItems = materialManager.GetSuppliersForPicker();
            // The stock-control option is shown only when the settings' OppdatLager permission
            // flag is set.
            IsStockControlledVisible = _settingsManager.GetSettings().RettigheterFlags.OppdatLager;

            ScanBarcodeCommand = new CustomCommand(async () => await ScanBarcode());
            OpenOtherInformationScreenCommand = new CustomCommand(async () => await OpenOtherInformationScreen());
            // Save is executable only while IsValid is true; the handler below re-queries
            // CanExecute whenever IsValid changes.
            SaveCommand = new CustomCommand(
                async () => await Save(), 
                () => IsValid);
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            IsValidChanged += (sender, args) => { SaveCommand.RaiseCanExecuteChanged(); };
        }

        #endregion

        #region Overridden methods

        protected override Task OnInitializeAsync()
        {
            // Set first because CheckItemNumberValidity, reached through the ItemNumber setter,
            // reads IsAddMode.
            IsAddMode = Context.Mode == Mode.Add;

            // The supplier picker is editable only when adding and when the preferred-supplier
            // setting is off; in edit mode the supplier is fixed.
            IsSupplierEnabled = IsAddMode && !_settingsManager.GetSettings().UsePreferredSupplier;

            // Runs before the item number is assigned, so the first TotalAmount calculation
            // already sees the chosen supplier.
            GetPreselectedSupplier();
            
            if (Context.Mode == Mode.Edit && Context.Model != null)
            {
                Title = SharedStrings.Common_Edit;

                ItemNumber = Context.Model.ItemNumber;
                Amount = Context.Model.Amount;
                Description = Context.Model.Description;
                // Min and max are normalized so min never exceeds max; e.g. stored min 10 and max
                // 5 load as min 5 and max 10. Setting min first briefly flags both as invalid
                // while max is still 0, and the next line clears that.
                MinimumStockAmount = Math.Min(Context.Model.MinimumAmount, Context.Model.MaximumAmount);
                MaximumStockAmount = Math.Max(Context.Model.MaximumAmount, Context.Model.MinimumAmount);
                IsStockControlled = Context.Model.IsStockControlled;
                IsFromLocationVisible = false;

                _unit = Context.Model.Unit;
                _packageSize = Context.Model.OrderUnit;
                _customerPrice = Context.Model.Price;
                _costPrice = Context.Model.CostPrice;
                _vat = Context.Model.Vat;
            }
            else if (Context.Mode == Mode.Add)
            {
                Title = SharedStrings.Common_Add;

                // A plain Add without a search item leaves the number null, which marks it invalid
                // until the user enters or scans one.
                ItemNumber = Context.SearchItem?.ArticleNumber;
                Description = Context.SearchItem?.Description;

                Amount = 0;
                MinimumStockAmount = 0;
                MaximumStockAmount = 0;
                IsStockControlled = false;

                // The wholesaler entry is offered as a source only when the HPCBestillingGros
                // permission flag is set.
                if (_settingsManager.GetSettings().RettigheterFlags.HPCBestillingGros)
                {
                    FromLocationTopItems.Add(StoreItemModel.FromWholesaler);
                }
                // Union removes duplicates, so a wholesaler entry equal to a visible store appears
                // only once.
                FromLocationItems = _storeManager.GetAllVisible().Union(FromLocationTopItems).ToList();
                if (FromLocationItems.Any())
                {
                    IsFromLocationVisible = true;
                    // Defaults to the location whose Id equals the settings' Hovedlager value, or
                    // else to the first entry in the list.
                    SelectedFromLocation = FromLocationItems.FirstOrDefault(x => x.Id == _settingsManager.GetSettings().Hovedlager) ??
                                           FromLocationItems.First();
                }
                else
                {
                    IsFromLocationVisible = false;
                }

                _unit = Context.SearchItem?.Unit;
                // Without a search item every numeric value falls back to 0 and the unit to null.
                _packageSize = Context.SearchItem?.PurchaseUnit ?? 0;
                _customerPrice = Context.SearchItem?.Price ?? 0;
                _costPrice = Context.SearchItem?.CostPrice ?? 0;
                _vat = Context.SearchItem?.VatRate ?? 0;
                // A negative VAT rate from the search item is clamped, e.g. -1 becomes 0.
                if(_vat < 0)
                    _vat = 0;
            }
            // Explicit check for the case where the ItemNumber setter did not fire because the
            // value was unchanged (e.g. null to null).
            CheckItemNumberValidity();
            
            return Task.FromResult(false);
        }

        /// <summary>
        /// Receives the values edited on the other-information screen and replaces all five hidden
        /// fields; nothing bound is updated, so no validation runs.
        /// </summary>
        public Task ReactivateAsync(OtherInformationViewModel.ScreenResults result)
        {
            _unit = result.Unit;
            _packageSize = result.PackageSize;
            _customerPrice = result.CustomerPrice;
            _costPrice = result.CostPrice;
            _vat = result.Vat;

            return Task.FromResult(true);
        }

        #endregion

        #region Private methods

        private void SetSupplierVisibility()
        {
            var store = _ownStoreManager.GetUserStore();
            // Supplier visibility comes from the user's store setting, not from the list contents.
            IsSupplierVisible = !store.IsSupplierIgnored;
        }

        private void SetTotalAmount()
        {
            // Needs both a number and a supplier; otherwise the total is hidden and its last value
            // is left untouched.
            if (!string.IsNullOrEmpty(ItemNumber) && SelectedSupplier != null)
            {
                // Adds up the amounts this item number has in the own store under other suppliers;
                // e.g. Amount 3 with other entries of 4 and 3 gives TotalAmount 10.
                var otherAmounts = _ownStoreManager.GetItemsFromOwnStoreByDifferentSuppliers(ItemNumber, SelectedSupplier.Id).ToList();
                var sum = otherAmounts.Any() ? otherAmounts.Sum(x => x.Amount) : 0;

                TotalAmount = Amount + sum;
                // A total of 0 is hidden.
                IsTotalAmountVisible = TotalAmount != 0;
            }
            else
            {
                IsTotalAmountVisible = false;
            }
        }

        private void CheckItemNumberValidity()
        {
            // Only add mode can be invalid: an empty number, a miscellaneous item or a number
            // already in the own store each block saving.
            IsItemNumberInvalid = IsAddMode && (string.IsNullOrEmpty(ItemNumber) ||
                                  _materialHelperManager.IsMiscellaneousItem(ItemNumber) ||
                                  _ownStoreManager.IsItemAlreadyExists(ItemNumber));
        }

        private void CheckMinimumAndMaximumValuesValidity()
        {
            // Examples: min -1 and max 5 flags only the minimum; min 8 and max 5 flags both; min 0
            // and max 0 is valid.
            IsMinimumStockAmountInvalid = MinimumStockAmount < 0 || MinimumStockAmount > MaximumStockAmount;
            IsMaximumStockAmountInvalid = MinimumStockAmount > MaximumStockAmount;
        }

        private async Task ScanBarcode()
        {
            // The scanned text comes back through ReactivateAsync(ScanResult).
            await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null);
        }

        public Task ReactivateAsync(ScanResult result)
        {
            // Blank or whitespace-only scans are ignored and leave all fields as they were.
            if (!string.IsNullOrWhiteSpace(result.Text))
            {
                // Going through the setter re-runs item-number validation and the total
                // calculation before the material lookup.
                ItemNumber = result.Text;

                var material = _materialHelperManager.FindMaterialInMultipleSources(ItemNumber, 0, true, false);
                if (material != null)
                {
                    Description = material.Description;
                    // If the material's supplier is not in the picker list, the selection becomes
                    // null and the total is hidden.
                    SelectedSupplier = SupplierItems?.FirstOrDefault(x => x.Id == material.FK_Supplier);
                    _unit = material.Unit;
                    _packageSize = material.PurchasingUnit;
                    _customerPrice = material.CustomerPrice;
                    _costPrice = material.CostPrice;
                    _vat = material.VATRate;
                }
            }

            return Task.FromResult(false);
        }

        private async Task OpenOtherInformationScreen()
        {
            // Passes the current hidden values so the other screen starts from them; its edits
            // return through ReactivateAsync(ScreenResults).
            var navData = new OtherInformationViewModel.NavigationData(
                _unit,
                _packageSize,
                _customerPrice,
                _costPrice,
                _vat);

            await Navigation.NavigateToAsync<OtherInformationViewModel, OtherInformationViewModel.NavigationData>(navData);
        }

        private async Task Save()
        {
            // In add mode Id is 0. Min and max are stored only for stock-controlled items and are
            // truncated to whole numbers, e.g. 4.7 becomes 4.
            var storeItem = new OwnStoreItem
            {
                Id = Context.Model?.Id ?? 0,
                ItemNumber = ItemNumber,
                Description = Description,
                Unit = _unit,
                Price = _customerPrice,
                CostPrice = _costPrice,
                Vat = _vat,
                OrderUnit = _packageSize,
                Amount = Amount,
                WholesalerId = SelectedSupplier?.Id ?? 0,
                MaximumAmount = IsStockControlled ? (int)MaximumStockAmount : 0,
                MinimumAmount = IsStockControlled ? (int)MinimumStockAmount : 0,
                IsStockControlled = IsStockControlled
            };

            var changeType = ModelChangeType.Edit;

            if (Context.Mode == Mode.Edit)
            {
                // Besides the edited item, this passes the item number and wholesaler id the item
                // had when the screen opened, which may differ from the edited values.
                _ownStoreManager.EditItem(storeItem, Context.Model.ItemNumber, Context.Model.WholesalerId);
            }
            else if (Context.Mode == Mode.Add)
            {
                _ownStoreManager.AddNewItem(storeItem);
                // Records the new item's Amount against the user's store number, passing the
                // from-location Id as the last argument only when it is positive and 0 otherwise.
                _syncStoreChangeManager.InsertStoreMovement(storeItem, Amount, _ownStoreManager.GetUserStore().StoreNumber, 0,
                    SelectedFromLocation?.Id > 0 ? SelectedFromLocation.Id : 0);

                // For a real source location, a matching negative movement is recorded against
                // that location with the user's store number last; e.g. Amount 5 from location 12
                // gives +5 for the user's store and -5 for location 12.
                if (SelectedFromLocation != null && SelectedFromLocation.Id > 0)
                {
                    _syncStoreChangeManager.InsertStoreMovement(storeItem, -Amount, SelectedFromLocation.Id, 0,
                        _ownStoreManager.GetUserStore().StoreNumber);
                }

                changeType = ModelChangeType.Add;
            }

            // The message goes out before navigating back so listeners see the change; the same
            // item is also returned as the screen result.
            Messenger.Send(new OwnStoreItemChangedMessage(storeItem, changeType));

            await Navigation.NavigateBackAsync(new ScreenResult(storeItem));
        }

        /// <summary>
        /// The choice follows a fixed priority: no supplier when suppliers are hidden; in edit mode
        /// the item's wholesaler; the preferred supplier when that setting is on; otherwise the
        /// search item's supplier, or the preferred supplier when there is no search item.
        /// </summary>
        private void GetPreselectedSupplier()
        {
            var preferredSupplier = _settingsManager.GetSettings().ForetrukketGrossist;
            if (!IsSupplierVisible)
            {
                SelectedSupplier = null;
            }
            else if (Context.Mode == Mode.Edit && Context.Model != null)
            {
                SelectedSupplier = SupplierItems.FirstOrDefault(i => i.Id == Context.Model.WholesalerId);
            }
            else if (_settingsManager.GetSettings().UsePreferredSupplier)
            {
                SelectedSupplier = SupplierItems.FirstOrDefault(i => i.Id == preferredSupplier);
            }
            else
            {
                if (Context.SearchItem != null)
                {
                    SelectedSupplier = SupplierItems.FirstOrDefault(i => i.Id == Context.SearchItem.FrSupplier);
                }
                else
                {
                    SelectedSupplier = SupplierItems.FirstOrDefault(i => i.Id == preferredSupplier);
                }
            }

            // When nothing matched, a "none" entry with Id 0 is appended to the existing list in
            // place and selected, so Save stores wholesaler id 0.
            if (SelectedSupplier == null)
            {
                var noneItem = new SupplierItemModel(0, string.Empty, SharedStrings.Common_OptionNone, 0, string.Empty, 0);
                SupplierItems.Add(noneItem);
                SelectedSupplier = noneItem;
            }
        }

        private void EvaluateIsValid()
        {
            // All three error flags must be clear for Save to become available.
            IsValid = !IsItemNumberInvalid && !IsMaximumStockAmountInvalid && !IsMinimumStockAmountInvalid;
        }

        #endregion

        #region Nested type definitions

        /// <summary>
        /// Built only through the factories: Add with no search item uses default values, Add with
        /// a search item pre-fills from it, and Edit supplies the existing item.
        /// </summary>
        public class NavigationData
        {
            public Mode Mode { get; private set; }
            public BaseMaterialSearchItemModel SearchItem { get; private set; }
            public OwnStoreItem Model { get; private set; }

            public static NavigationData Add()
            {
                return new NavigationData { Mode = Mode.Add };
            }

            public static NavigationData Add(BaseMaterialSearchItemModel searchItem)
            {
                return new NavigationData
                {
                    Mode = Mode.Add,
                    SearchItem = searchItem
                };
            }

            public static NavigationData Edit(OwnStoreItem model)
            {
                return new NavigationData
                {
                    Mode = Mode.Edit,
                    Model = model
                };
            }
        }

        /// <summary>
        /// Returned to the previous screen on save and carries the item exactly as it was written.
        /// </summary>
        public class ScreenResult
        {
            public OwnStoreItem SavedOwnStoreItem { get; }

            public ScreenResult(OwnStoreItem savedOwnStoreItem)
            {
                SavedOwnStoreItem = savedOwnStoreItem;
            }
        }

        #endregion
    }
}
