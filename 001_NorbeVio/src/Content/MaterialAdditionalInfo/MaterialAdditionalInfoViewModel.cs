/*
 * Collects shared details (quantity multiplier, store, supplier, date, reference, three grouping
 * levels and equipment) for a list of material items handed in through navigation, then saves them
 * through one of three managers, chosen by the mode. OnInitializeAsync loads the quote or order
 * model first, because the grouping settings and the equipment id used at save time both read it;
 * it then fills the pickers and builds the equipment picker. SaveCommand is enabled by the
 * computed IsFormValid, so the setters that change its inputs call RaiseCanExecuteChanged
 * themselves. Saving packs everything into a MaterialsCreationModel, calls one manager and
 * navigates back with RecordsCreated = true, while Cancel navigates back with no result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.Models.MaterialSearch;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Shared;
using Newtonsoft.Json;
using static NorbeVio.Content.MaterialSearch.MaterialSearchViewModel;

namespace NorbeVio.Content.MaterialAdditionalInfo
{
    public class MaterialAdditionalInfoViewModel : ContentViewModel<MaterialAdditionalInfoViewModel.NavigationData>
    {
        /// <summary>
        /// Passed in as Context. Mode picks the save target, the equipment picker and the
        /// validation rules. QuoteId is read with .Value in AddToQuote mode, so it must be set in
        /// that mode.
        /// </summary>
        public class NavigationData
        {
            public MaterialSearchSource Source { get; }

            public ViewMode Mode { get; }

            public string Name { get; }

            public int OrderId { get; }

            public int? QuoteId { get; }

            public int PurchaseOrderId { get; }

            /// <summary>
            /// Passed unchanged into the MaterialsCreationModel on save.
            /// </summary>
            public List<MaterialAdditionalInfoItem> MaterialInfoItems { get; }

            public NavigationData(
                MaterialSearchSource source,
                ViewMode mode,
                string name,
                int orderId,
                int purchaseOrderId,
                int? quoteId,
                List<MaterialAdditionalInfoItem> materialInfoItems)
            {
                Source = source;
                Mode = mode;
                Name = name;
                OrderId = orderId;
                PurchaseOrderId = purchaseOrderId;
                QuoteId = quoteId;
                MaterialInfoItems = materialInfoItems;
            }
        }

        /// <summary>
        /// Returned to the previous screen only by a save, always with RecordsCreated set to true;
        /// Cancel returns none.
        /// </summary>
        public class ScreenResult
        {
            public bool RecordsCreated { get; set; }
        }

        /// <summary>
        /// JsonIgnore keeps these services out of Newtonsoft JSON serialization of the view model.
        /// </summary>
        [JsonIgnore]
        private readonly IMaterialManager _materialManager;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly IPurchaseOrderManager _purchaseOrderManager;
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly IQuoteOrderMaterialManager _quoteOrderMaterialManager;
        [JsonIgnore]
        private readonly IInstallationManager _installationManager;
        private readonly IStoreManager _storeManager;

        public ICommand SaveCommand { get; set; }

        public ICommand CancelCommand { get; set; }

        public MaterialAdditionalInfoViewModel(
            IMaterialManager materialManager,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager,
            ITerminologyManager terminologyManager,
            IOrderManager orderManager,
            IPurchaseOrderManager purchaseOrderManager,
            IQuoteOrderManager quoteOrderManager,
            IQuoteOrderMaterialManager quoteOrderMaterialManager,
            IStoreManager storeManager,
            IInstallationManager installationManager)
        {
            _materialManager = materialManager;
            _sharedPreferences = sharedPreferences;
            CancelCommand = new CustomCommand(async () =>
            {
                await Navigation.NavigateBackAsync();
            });
            // IsFormValid is computed, not notified, so every change to its inputs must call
            // RaiseCanExecuteChanged for the button to update.
            SaveCommand = new CustomCommand(SaveCommandHandler, () => IsFormValid);
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _orderManager = orderManager;
            _purchaseOrderManager = purchaseOrderManager;
            _quoteOrderManager = quoteOrderManager;
            _quoteOrderMaterialManager = quoteOrderMaterialManager;
            _storeManager = storeManager;
            _installationManager = installationManager;
            DictionarySupport = new DictionarySupport(Navigation);
        }

        private async Task SaveCommandHandler()
        {
            // A missing store or supplier is sent as id 0 rather than null.
            var idStore = StoreSelected != null ? StoreSelected.Id : 0;
            var idSupplier = SupplierSelected != null ? SupplierSelected.Id : 0;
            var level1Value = string.Empty;
            var level2Value = string.Empty;
            var level3Value = string.Empty;
            // Without a groupings model all three levels are saved as empty strings.
            if (GroupingsBindableModel != null)
            {
                level1Value = GroupingsBindableModel.Level1Value;
                level2Value = GroupingsBindableModel.Level2Value;
                level3Value = GroupingsBindableModel.Level3Value;
            }

            var idEquipment = 0;
            
            // In AddToOrder mode the order's installation is the default and a picked equipment
            // overrides it. Example: order installation 12 and picked equipment 30 give 30; no
            // pick gives 12; no loaded order gives 0.
            if (Context?.Mode == ViewMode.AddToOrder)
            { 
                idEquipment = _orderModel?.InstallationID ?? 0;
                
                if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
                {
                    idEquipment = EquipmentPickerViewModel.SelectedEquipment.Value.Id;
                }
            }
            else if (_quoteOrderModel != null)
            {
                idEquipment = _quoteOrderModel.InstallationId;
            }

            // Navigation ids, form values and the incoming items go into one model, so each of the
            // three managers receives the same input.
            var materialsCreationModel = new MaterialsCreationModel(
                        Context.OrderId,
                        idEquipment,
                        Context.PurchaseOrderId,
                        Context.QuoteId,
                        QuantityMultiplier,
                        idStore,
                        idSupplier,
                        Date,
                        Reference,
                        level1Value,
                        level2Value,
                        level3Value,
                        false,
                        Context.MaterialInfoItems);

            // Exactly one manager is called: purchase order mode wins, then quote mode, otherwise
            // plain material creation. The calls are not awaited.
            if (AddToPurchaseOrder)
            {
                _purchaseOrderManager.SavePurchaseOrderItems(materialsCreationModel);
            }
            else if (AddToQuote)
            {
                _quoteOrderMaterialManager.SaveQuoteMaterialModels(materialsCreationModel);
            }
            else
            {
                _materialManager.CreateMaterials(materialsCreationModel);
            }

            await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult { RecordsCreated = true });
        }

        protected override Task OnInitializeAsync()
        {
            // Cached once here; StoreVisible reads this cached flag and does not query the store
            // manager again.
            _hasVisibleStores = _storeManager.HasVisibleStores();

            // At most one of the two models is loaded: the quote in AddToQuote mode, otherwise the
            // order only when OrderId is nonzero. If neither is loaded, the groupings builder and
            // the save both see null.
            if (AddToQuote)
            {
                _quoteOrderModel = _quoteOrderManager.GetQuoteOrder(Context.QuoteId.Value);
            }
            else if (Context.OrderId != 0)
            {
                _orderModel = _orderManager.GetOrderModel(Context.OrderId);
            }

            // These must run after the models above are loaded, because InitGroupings builds its
            // settings from them.
            InitQuantityMultiplier();
            InitStore();
            InitSupplier();
            InitDate();
            InitGroupings();

            // Only AddToOrder gets a picker tied to the order, whose validity changes re-evaluate
            // the save button. Other modes get a default picker, and IsFormValid still reads its
            // SelectedEquipment.IsValid outside purchase order mode.
            if (Context?.Mode == ViewMode.AddToOrder)
            {
                EquipmentPickerViewModel = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, Context.OrderId, 0);
                EquipmentPickerViewModel.SelectedEquipment.IsValidChanged += (object sender, EventArgs args) => SaveCommand.RaiseCanExecuteChanged();
            }
            else
            {
                EquipmentPickerViewModel = new EquipmentPickerViewModel();
            }

            // These properties are derived from Context, so their bindings are refreshed here once
            // initialization runs.
            OnPropertyChanged(nameof(Name));
            OnPropertyChanged(nameof(Source));
            OnPropertyChanged(nameof(AddToPurchaseOrder));

            // Returns an already completed task, because all the loading above is synchronous.
            return Task.FromResult(false);
        }

        #region Purchase order
        public string Name => Context?.Name;

        public MaterialSearchSource? Source => Context?.Source;

        public bool AddToPurchaseOrder => Context?.Mode == ViewMode.AddToPurchaseOrder;

        public bool AddToQuote => Context?.Mode == ViewMode.AddToQuote;
        #endregion

        #region Quote
        /// <summary>
        /// The multiplier can be edited only when the search came from ChangeCart; in other cases
        /// it stays at its initial 1.
        /// </summary>
        public bool CanSetQuantityMultiplier => Source == MaterialSearchSource.ChangeCart;
        #endregion

        #region Form

        private void InitQuantityMultiplier()
        {
            QuantityMultiplier = 1;
            OnPropertyChanged(nameof(CanSetQuantityMultiplier));
        }

        public double QuantityMultiplier
        {
            get => _quantityMultiplier;
            set => SetField(ref _quantityMultiplier, value);
        }



        /// <summary>
        /// The store picker is hidden in purchase order mode and when the store manager reports no
        /// visible stores.
        /// </summary>
        public bool StoreVisible => !AddToPurchaseOrder && _hasVisibleStores;

        /// <summary>
        /// A hidden picker never makes the form invalid; a visible picker with no selection does.
        /// </summary>
        public bool StoreInvalid => StoreVisible && StoreSelected == null;

        /// <summary>
        /// Also warns when the chosen store is not the default. Example: default 5 and selected 7
        /// give true; selected 5 gives false; no selection gives true, because null differs from
        /// any id.
        /// </summary>
        public bool ShowStoreWarningIcon => StoreInvalid ||
            StoreSelected?.Id != _settingsManager.GetSettings().DefaultStoreId;

        public StoreItemModel StoreSelected
        {
            get => _storeSelected;
            set
            {
                // SetField returns true only when the value actually changed, so the dependent
                // notifications fire only then.
                if (SetField(ref _storeSelected, value))
                {
                    OnPropertyChanged(nameof(StoreInvalid));
                    OnPropertyChanged(nameof(ShowStoreWarningIcon));
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public List<StoreItemModel> StoreItems
        {
            get => _storeItems;
            private set
            {
                if (SetField(ref _storeItems, value))
                {
                    OnPropertyChanged(nameof(StoreVisible));
                }
            }
        }

        public List<StoreItemModel> TopStoreItems
        {
            get => _topStoreItems;
            private set
            {
                if (SetField(ref _topStoreItems, value))
                {
                    OnPropertyChanged(nameof(StoreVisible));
                }
            }
        }

        /// <summary>
        /// Item1 is the full picker list and Item2 the top list. The last used store is preferred
        /// when its id is positive, otherwise the settings default. Example: last used 0 and
        /// default 3 select store 3; if id 3 is not in StoreItems, the selection is null and
        /// StoreInvalid becomes true while the picker is visible.
        /// </summary>
        private void InitStore()
        {
            var result = _materialManager.GetStoresForPicker(0, null, true, 0, false, string.Empty);
            StoreItems = result.Item1;
            TopStoreItems = result.Item2;
            var idStoreSelected = _sharedPreferences.LastUsedStoreId > 0
                ? _sharedPreferences.LastUsedStoreId
                : _settingsManager.GetSettings().DefaultStoreId;
            StoreSelected = StoreItems.FirstOrDefault(i => i.Id == idStoreSelected);
            OnPropertyChanged(nameof(ShowStoreWarningIcon));
            OnPropertyChanged(nameof(StoreVisible));
            OnPropertyChanged(nameof(StoreInvalid));
        }

        public SupplierItemModel SupplierSelected
        {
            get => _supplierSelected;
            set => SetField(ref _supplierSelected, value);
        }

        public List<SupplierItemModel> SupplierItems
        {
            get => _supplierItems;
            set
            {
                if (SetField(ref _supplierItems, value))
                {
                    OnPropertyChanged(nameof(SupplierVisible));
                }
            }
        }

        /// <summary>
        /// Read from settings on each access; the picker is editable only when UsePreferredSupplier
        /// is off.
        /// </summary>
        public bool SupplierEnabled => !_settingsManager.GetSettings().UsePreferredSupplier;

        /// <summary>
        /// Hidden when the supplier list is null or empty.
        /// </summary>
        public bool SupplierVisible => SupplierItems != null && SupplierItems.Count > 0;

        private void InitSupplier()
        {
            SupplierItems = _materialManager.GetSuppliersForPicker();

            // Preselects the supplier whose id equals the ForetrukketGrossist setting, or null if
            // none matches.
            SupplierSelected = SupplierItems.FirstOrDefault(i => i.Id == _settingsManager.GetSettings().ForetrukketGrossist);
        }

        public DateTime Date
        {
            get => _date;
            set => SetField(ref _date, value);
        }

        private string _reference = string.Empty;
        public string Reference
        {
            get => _reference;
            set => SetField(ref _reference, value);
        }

        private void InitDate()
        {
            // Defaults to the current local time.
            Date = DateTime.Now;
        }

        public IDictionarySupport DictionarySupport { get; }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        /// <summary>
        /// Set from outside this class (the groupings editor binding); a change re-evaluates the
        /// save button.
        /// </summary>
        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set 
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    SaveCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public EquipmentPickerViewModel EquipmentPickerViewModel
        {
            get => _equipmentPickerViewModel;
            set => SetField(ref _equipmentPickerViewModel, value);
        }

        private void InitGroupings()
        {
            var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
            var groupingsModel = new GroupingsEditorPropertyModel();
            // Quote mode takes the settings from the quote model and every other mode from the
            // order model, which may be null.
            groupingsModel.GroupingsSettings = AddToQuote
                ? groupingsSettingsBuilder.BuildGroupingsSetting(_quoteOrderModel, true)
                : groupingsSettingsBuilder.BuildGroupingsSetting(_orderModel, true);
            groupingsModel.Level1Value = string.Empty;
            groupingsModel.Level2Value = string.Empty;
            groupingsModel.Level3Value = string.Empty;
            // Groupings are disabled in purchase order mode, which also skips the grouping check
            // in IsFormValid.
            groupingsModel.GroupingsSettings.ForceDisableGroupings = AddToPurchaseOrder;

            GroupingsBindableModel = groupingsModel;
        }

        /// <summary>
        /// Purchase order mode is always valid. Otherwise the store must not be invalid, the
        /// grouping must be valid and the selected equipment must be valid, which requires
        /// EquipmentPickerViewModel to be set.
        /// </summary>
        public bool IsFormValid => AddToPurchaseOrder || (!StoreInvalid && IsGroupingValid && EquipmentPickerViewModel.SelectedEquipment.IsValid); 
        #endregion

        #region Properties

        private double _quantityMultiplier;

        private bool _hasVisibleStores;

        private StoreItemModel _storeSelected;

        private List<StoreItemModel> _storeItems;

        private List<StoreItemModel> _topStoreItems;

        private SupplierItemModel _supplierSelected;

        private List<SupplierItemModel> _supplierItems;

        private DateTime _date;

        private GroupingsEditorPropertyModel _groupingsBindableModel;

        private bool _isGroupingValid;

        private EquipmentPickerViewModel _equipmentPickerViewModel;

        /// <summary>
        /// Set only in AddToQuote mode; _orderModel is loaded only outside it.
        /// </summary>
        private QuoteOrderModel _quoteOrderModel;

        private OrderModel _orderModel;

        #endregion
    }
}
