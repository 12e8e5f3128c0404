/*
 * Drives a form for adding, removing or replacing one material line on an order, picking stores, a
 * replacement cause, equipment, groupings and a quantity. OnInitializeAsync loads the material and
 * order from the passed NavigationData and builds only the pickers the mode needs. Validatable
 * fields and the grouping flag feed EvaluateIsValid, which sets IsValid and so enables Confirm.
 * Confirm may first go through a real-start-date dialog, then SaveMaterialAsync writes a new
 * material record (plus an optional wastage record or a store movement) and navigates back with a
 * refresh result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Controls;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Controls.Form.ValuePicker;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using NorbeVio.Resource.LocalizedStrings;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.InstalledMaterialHandling
{
    /// <summary>
    /// The form mode, ids and installed flag come from Context, which holds the NavigationData
    /// passed on navigation.
    /// </summary>
    public class InstalledMaterialHandlingViewModel : ContentViewModel<InstalledMaterialHandlingViewModel.NavigationData>
    {
        private readonly IMaterialManager _materialManager;
        private readonly IOrderManager _orderManager;
        private readonly ISettingsManager _settingsManager;
        private readonly IInstallationManager _installationManager;
        private readonly ISharedPreferences _sharedPreferences;
        private readonly ITerminologyManager _terminologyManager;
        private readonly IMaterialHelperManager _materialHelperManager;
        private readonly ISyncHelper _syncHelper;
        private readonly IEventNotificationService _eventNotificationService;
        private readonly ISyncStoreChangeManager _syncStoreChangeManager;
        private readonly ICategoryManager _categoryManager;
        private readonly IStoreManager _storeManager;

        /// <summary>
        /// Material being acted on; it comes from the installed or the plain material source
        /// depending on Context.Installed.
        /// </summary>
        private MaterialItemModel _materialModel;
        private OrderModel _orderModel;
        /// <summary>
        /// True when the material's article number has a material category; it decides whether
        /// store pickers are required and whether wastage options show.
        /// </summary>
        private bool _hasCategory;
        private bool _hasVisibleStores;
        /// <summary>
        /// ActualQuantity at load in Remove and Replace mode; stays 0 in Add mode. Used with
        /// Quantity to work out the wastage amount.
        /// </summary>
        private double _initialQuantity;
        private string _unit;
        /// <summary>
        /// The "enter as wastage" option; its Tag is true, and its text is rebuilt whenever
        /// Quantity changes.
        /// </summary>
        private RadioButtonModel _enterAsWastage;

        #region Properties

        private string _question;
        public string Question
        {
            get
            {
                return _question;
            }
            set
            {
                SetField(ref _question, value);
            }
        }

        private double _quantity;
        public double Quantity
        {
            get
            {
                return _quantity;
            }
            set
            {
                // Only a real change rebuilds the wastage option text and visibility, so the
                // constructor must create _enterAsWastage before any Quantity assignment.
                if (SetField(ref _quantity, value))
                {
                   UpdateDestroyOptions();
                }
            }
        }

        private double _quantityMinValue;
        public double QuantityMinValue
        {
            get
            {
                return _quantityMinValue;
            }
            set
            {
                SetField(ref _quantityMinValue, value);
            }
        }

        private double _quantityMaxValue;
        public double QuantityMaxValue
        {
            get
            {
                return _quantityMaxValue;
            }
            set
            {
                SetField(ref _quantityMaxValue, value);
            }
        }

        private Controls.Form.ValuePicker.ValuePickerButtonSet _quantityButtonSet;
        public Controls.Form.ValuePicker.ValuePickerButtonSet QuantityButtonSet
        {
            get
            {
                return _quantityButtonSet;
            }
            private set
            {
                SetField(ref _quantityButtonSet, value);
            }
        }

        /// <summary>
        /// 1 for booking orders and booking services, else 0; written to the new material only in
        /// Add mode and only when WastageVisible.
        /// </summary>
        private int _wastage;
        public int Wastage
        {
            get
            {
                return _wastage;
            }
            set
            {
                SetField(ref _wastage, value);
            }
        }

        private bool _wastageVisible;
        public bool WastageVisible
        {
            get
            {
                return _wastageVisible;
            }
            set
            {
                SetField(ref _wastageVisible, value);
            }
        }

        private string _cancelCommandText;
        public string CancelCommandText
        {
            get
            {
                return _cancelCommandText;
            }
            private set
            {
                SetField(ref _cancelCommandText, value);
            }
        }

        private string _confirmCommandText;
        public string ConfirmCommandText
        {
            get
            {
                return _confirmCommandText;
            }
            private set
            {
                SetField(ref _confirmCommandText, value);
            }
        }

        public ICommand ConfirmCommand { get; private set; }
        public ICommand CancelCommand { get; }

        private bool _replacementCauseVisible;
        public bool ReplacementCauseVisible
        {
            get
            {
                return _replacementCauseVisible;
            }
            set
            {
                SetField(ref _replacementCauseVisible, value);
            }
        }

        /// <summary>
        /// Required only in Replace mode, when there are causes to choose from;
        /// ReplacementCauseValidationRule rejects null, 0 and the -1 "none" entry.
        /// </summary>
        public Validatable<CategoryModel> ReplacementCause { get; }

        private List<CategoryModel> _replacementCauseItems;
        public List<CategoryModel> ReplacementCauseItems
        {
            get
            {
                return _replacementCauseItems;
            }
            private set
            {
                SetField(ref _replacementCauseItems, value);
            }
        }

        private List<CategoryModel> _topReplacementCauseItems;
        public List<CategoryModel> TopReplacementCauseItems
        {
            get
            {
                return _topReplacementCauseItems;
            }
            private set
            {
                SetField(ref _topReplacementCauseItems, value);
            }
        }

        private bool _fromStoreVisible;
        public bool FromStoreVisible
        {
            get
            {
                return _fromStoreVisible;
            }
            set
            {
                SetField(ref _fromStoreVisible, value);
            }
        }

        public Validatable<StoreItemModel> FromStore { get; }

        private List<StoreItemModel> _fromStoreItems;
        public List<StoreItemModel> FromStoreItems
        {
            get
            {
                return _fromStoreItems;
            }
            private set
            {
                SetField(ref _fromStoreItems, value);
            }
        }

        private List<StoreItemModel> _topFromStoreItems;
        public List<StoreItemModel> TopFromStoreItems
        {
            get
            {
                return _topFromStoreItems;
            }
            private set
            {
                SetField(ref _topFromStoreItems, value);
            }
        }

        /// <summary>
        /// Text shown when the store list is empty: a "no store for this category" message when the
        /// material has a category, otherwise the generic "none" option.
        /// </summary>
        public string StorePlaceHolder => _hasCategory ? LocalizedStrings.SharedStrings.Material_NoStoreForMaterialCategory : LocalizedStrings.SharedStrings.Common_OptionNone;

        private bool _toStoreVisible;
        public bool ToStoreVisible
        {
            get
            {
                return _toStoreVisible;
            }
            set
            {
                SetField(ref _toStoreVisible, value);
            }
        }

        public Validatable<StoreItemModel> ToStore { get; }

        private List<StoreItemModel> _ToStoreItems;
        public List<StoreItemModel> ToStoreItems
        {
            get
            {
                return _ToStoreItems;
            }
            private set
            {
                SetField(ref _ToStoreItems, value);
            }
        }

        private List<StoreItemModel> _topToStoreItems;
        public List<StoreItemModel> TopToStoreItems
        {
            get
            {
                return _topToStoreItems;
            }
            private set
            {
                SetField(ref _topToStoreItems, value);
            }
        }

        private RadioButtonModel _selectedDestroyOption;
        public RadioButtonModel SelectedDestroyOption
        {
            get
            {
                return _selectedDestroyOption;
            }
            set
            {
                SetField(ref _selectedDestroyOption, value);
            }
        }

        public List<RadioButtonModel> DestroyOptions { get; }


        private bool _destroyOptionsVisible;
        public bool DestroyOptionsVisible
        {
            get
            {
                return _destroyOptionsVisible;
            }
            set
            {
                SetField(ref _destroyOptionsVisible, value);
            }
        }

        private EquipmentPickerViewModel _equipmentPickerViewModel;
        public EquipmentPickerViewModel EquipmentPickerViewModel
        {
            get
            {
                return _equipmentPickerViewModel;
            }
            set
            {
                SetField(ref _equipmentPickerViewModel, value);
            }
        }

        /// <summary>
        /// Starts false, and EvaluateIsValid requires it, so Confirm stays disabled until a binding
        /// or caller sets it to true; nothing in this class sets it.
        /// </summary>
        private bool _isGroupingValid = false;
        public bool IsGroupingValid
        {
            get
            {
                return _isGroupingValid;
            }
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        private GroupingsEditorPropertyModel _groupingsBindableModel;
        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get { return _groupingsBindableModel; }
            set { SetField(ref _groupingsBindableModel, value); }
        }
        #endregion

        public InstalledMaterialHandlingViewModel(IMaterialManager materialManager, IOrderManager orderManager, ISettingsManager settingsManager,
            IInstallationManager installationManager, ISharedPreferences sharedPreferences, ITerminologyManager terminologyManager, IMaterialHelperManager materialHelperManager,
            ISyncHelper syncHelper, IEventNotificationService eventNotificationService,
            ISyncStoreChangeManager syncStoreChangeManager, ICategoryManager categoryManager, IStoreManager storeManager)
        {
            _materialManager = materialManager;
            _orderManager = orderManager;
            _settingsManager = settingsManager;
            _installationManager = installationManager;
            _sharedPreferences = sharedPreferences;
            _terminologyManager = terminologyManager;
            _materialHelperManager = materialHelperManager;
            _syncHelper = syncHelper;
            _eventNotificationService = eventNotificationService;
            _syncStoreChangeManager = syncStoreChangeManager;
            _categoryManager = categoryManager;
            _storeManager = storeManager;

            // Cancel returns without a ScreenResult, unlike a successful save.
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());

            QuantityButtonSet = Controls.Form.ValuePicker.ValuePickerButtonSet.MaterialQuantity;

            FromStore = new Validatable<StoreItemModel>();
            // FromStore and ToStore re-validate each other on change, because in Replace mode each
            // carries a NotTheSameStoreRule that compares against the other's value.
            FromStore.ValueChanged += (a, b) => ToStore.Validate();
            FromStore.SubscribeValidityChange(EvaluateIsValid);

            IsValidChanged += (sender, args) => ConfirmCommand.RaiseCanExecuteChanged();

            ToStore = new Validatable<StoreItemModel>();
            ToStore.ValueChanged += (a, b) => FromStore.Validate();
            ToStore.SubscribeValidityChange(EvaluateIsValid);

            ReplacementCause = new Validatable<CategoryModel>()
                .AddRule(new ReplacementCauseValidationRule());
            ReplacementCause.SubscribeValidityChange(EvaluateIsValid);

            // Confirm can run only while IsValid holds, and IsValidChanged re-queries that so the
            // button state follows validation.
            ConfirmCommand = new CustomCommand(async () => await SaveAsync(), () => IsValid);
            IsValidChanged += (sender, args) => ConfirmCommand.RaiseCanExecuteChanged();

            // At construction _initialQuantity, _quantity and _unit are still defaults; the text
            // is set again by UpdateDestroyOptions once they are loaded.
            _enterAsWastage = new RadioButtonModel(string.Format(LocalizedStrings.SharedStrings.Material_EnterAsWastage, _initialQuantity - _quantity, _unit), true);
            RadioButtonModel doNotEnterAsWastage = new RadioButtonModel(SharedStrings.Material_NoEnterAsWastage, false);
            DestroyOptions = new List<RadioButtonModel> { _enterAsWastage, doNotEnterAsWastage };
            SelectedDestroyOption = _enterAsWastage;
        }


        /// <summary>
        /// Wastage is the amount removed below the loaded quantity: initial 5, Quantity 3 gives 2,
        /// shown in the option text. Options show only in Remove mode, for a nonzero difference, on
        /// a categorised material.
        /// </summary>
        private void UpdateDestroyOptions()
        {
            double wastage = _initialQuantity - _quantity;
            
            _enterAsWastage.Text = string.Format(LocalizedStrings.SharedStrings.Material_EnterAsWastage, wastage, _unit);

            DestroyOptionsVisible = Context.Mode == FormMode.Remove && wastage != 0 && _hasCategory;
            OnPropertyChanged(nameof(DestroyOptions));
            OnPropertyChanged(nameof(DestroyOptionsVisible));
        }

        protected override Task OnInitializeAsync()
        {
            CancelCommandText = LocalizedStrings.SharedStrings.Common_Cancel;
            ConfirmCommandText = LocalizedStrings.SharedStrings.Common_Confirm;

            // Installed materials and plain materials come from different lookups, both keyed by
            // Context.MaterialId.
            _materialModel = Context.Installed ? _materialManager.GetInstalledMaterial(Context.MaterialId) : _materialManager.GetMaterial(Context.MaterialId);
            _orderModel = _orderManager.GetOrderModel(Context.OrderId);
            Wastage = _orderModel.Type == OrderType.BookingOrder || _orderModel.Type == OrderType.BookingService ? 1 : 0;
            _hasCategory = _materialManager.HasMaterialCategory(_materialModel.ArticleNumber);
            _hasVisibleStores = _storeManager.HasVisibleStores();
            // Visibility by category is the default for Add; Remove and Replace hide the wastage
            // field below.
            WastageVisible = _hasCategory;

            switch (Context.Mode)
            {
                case FormMode.Add:
                    Title = SharedStrings.MaterialList_AddInstalledMaterial;
                    Question = string.Format(SharedStrings.Material_Add_Question, _materialModel.ArticleNumber, _materialModel.Description);
                    InitFromStore(_materialModel.ArticleNumber);
                    break;
                case FormMode.Remove:
                    Title = SharedStrings.MaterialList_RemoveInstalledMaterial;
                    Question = string.Format(SharedStrings.Material_Remove_Question, _materialModel.ArticleNumber, _materialModel.Description);
                    InitToStore(_materialModel.ArticleNumber);
                    WastageVisible = false;
                    break;
                case FormMode.Replace:
                    Title = SharedStrings.MaterialList_ReplaceInstalledMaterial;
                    Question = string.Format(SharedStrings.Material_Replace_Question, _materialModel.ArticleNumber, _materialModel.Description);
                    // Replace needs both pickers: FromStore supplies the new material's store,
                    // ToStore receives the replaced one.
                    InitReplacementCause();
                    InitFromStore(_materialModel.ArticleNumber);
                    InitToStore(_materialModel.ArticleNumber);

                    // These rules are added only in Replace mode, where both pickers exist, so
                    // source and target must differ and both must be set.
                    FromStore.AddRule(new NotTheSameStoreRule(ToStore));
                    ToStore.AddRule(new NotTheSameStoreRule(FromStore));
                    WastageVisible = false;
                    break;
            }

            QuantityMinValue = 0;
            // Add mode lets the quantity grow without limit and starts at 1; the other modes cap
            // it at the current quantity and start there, so only a reduction is possible.
            if (Context.Mode == FormMode.Add)
            {
                QuantityMaxValue = double.MaxValue;
                Quantity = 1;
            }
            else {
                QuantityMaxValue = _materialModel.ActualQuantity;
                // Quantity is set before _initialQuantity and _unit, so the wastage text computed
                // by its setter here still uses the old values.
                Quantity = _materialModel.ActualQuantity;
                _initialQuantity = _materialModel.ActualQuantity;
                _unit = _materialModel.Unit;
            }

            SetupEquipmentPicker();

            var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager, _sharedPreferences);
            GroupingsEditorPropertyModel groupingsBindableModel = new GroupingsEditorPropertyModel();
            // Grouping levels start empty; the last used values are stored again after a save.
            groupingsBindableModel.GroupingsSettings = groupingsSettingsBuilder.BuildGroupingsSetting(_orderManager.GetOrderModel(Context.OrderId), true, null);
            groupingsBindableModel.Level1Value = string.Empty;
            groupingsBindableModel.Level2Value = string.Empty;
            groupingsBindableModel.Level3Value = string.Empty;
            GroupingsBindableModel = groupingsBindableModel;

            // Re-run now that _initialQuantity and _unit are loaded, so the wastage text and
            // visibility reflect the real values.
            UpdateDestroyOptions();

            // Re-raised after loading so a view bound before initialisation picks up every value
            // set above.
            OnPropertyChanged(nameof(CancelCommandText));
            OnPropertyChanged(nameof(ConfirmCommandText));
            OnPropertyChanged(nameof(Title));
            OnPropertyChanged(nameof(Quantity));
            OnPropertyChanged(nameof(QuantityMinValue));
            OnPropertyChanged(nameof(QuantityMaxValue));
            OnPropertyChanged(nameof(Question));
            OnPropertyChanged(nameof(Wastage));
            OnPropertyChanged(nameof(WastageVisible));
            OnPropertyChanged(nameof(FromStoreVisible));
            OnPropertyChanged(nameof(ToStoreVisible));
            OnPropertyChanged(nameof(DestroyOptionsVisible));
            OnPropertyChanged(nameof(EquipmentPickerViewModel));

            // Computed once after all pickers exist, since their validity events may not have
            // fired during setup.
            EvaluateIsValid();

            // All loading above is synchronous, so a completed task is returned.
            return Task.FromResult(false);
        }

        /// <summary>
        /// The picker lists equipment for the order, with the material's installation id passed in;
        /// its selection affects validity only when the list is non-empty.
        /// </summary>
        private void SetupEquipmentPicker()
        {
            EquipmentPickerViewModel = new EquipmentPickerViewModel(_installationManager, _sharedPreferences, Context.OrderId, _materialModel.InstallationId);

            if (EquipmentPickerViewModel.Equipments.Count > 0)
            {
                EquipmentPickerViewModel.SelectedEquipment.SubscribeValidityChange(EvaluateIsValid);
            }
        }

        /// <summary>
        /// Each part counts only when shown: a hidden store or cause picker, a missing or empty
        /// equipment list are ignored, while the grouping flag is always required.
        /// </summary>
        private void EvaluateIsValid()
        {
            IsValid = (!FromStoreVisible || FromStore.IsValid)
                && (!ToStoreVisible || ToStore.IsValid)
                && (!ReplacementCauseVisible || ReplacementCause.IsValid)
                && (EquipmentPickerViewModel == null || EquipmentPickerViewModel.Equipments.Count <= 0 || EquipmentPickerViewModel.SelectedEquipment.IsValid)
                && IsGroupingValid;
        }

        /// <summary>
        /// A single "none" entry with Id -1 is kept as the top item and also appended to a
        /// non-empty list; the cause picker shows only when the list has entries.
        /// </summary>
        private void InitReplacementCause()
        {
            ReplacementCauseItems = _categoryManager.GetCategoriesForReplacementCauses();
            TopReplacementCauseItems = new List<CategoryModel>{new CategoryModel(SharedStrings.Common_OptionNone)
            {
                Id = -1
            }};

            if (ReplacementCauseItems != null && ReplacementCauseItems.Count > 0)
            {
                ReplacementCauseItems.AddRange(TopReplacementCauseItems);
            }

            ReplacementCauseVisible = ReplacementCauseItems.Count > 0;
            OnPropertyChanged(nameof(ReplacementCauseItems));
            OnPropertyChanged(nameof(TopReplacementCauseItems));
        }

        /// <summary>
        /// The default store from settings is preselected if the picker lists it, otherwise the
        /// first listed store. A store is mandatory only when visible stores exist or the material
        /// has a category.
        /// </summary>
        private void InitFromStore(string articleNumber)
        {
            int storeId = _settingsManager.GetSettings().DefaultStoreId;
            FromStoreVisible = _hasVisibleStores || _hasCategory;

            double costPrice = 0;

            (List<StoreItemModel> fromStoreItems, List<StoreItemModel> topFromStoreItems) = _materialManager.GetStoresForPicker(storeId, articleNumber, 
                true, costPrice, false, string.Empty);

            FromStoreItems = fromStoreItems;
            TopFromStoreItems = topFromStoreItems;

            // StoreValidationRule rejects null and Id 0, so an unset or zero store blocks Confirm.
            if (_hasVisibleStores || _hasCategory)
            {
                FromStore.AddRule(new StoreValidationRule());
            }
            FromStore.Value = FromStoreItems.FirstOrDefault(store => store.Id == storeId);

            if (FromStore.Value == null)
            {
                FromStore.Value = FromStoreItems.FirstOrDefault();
            }

            OnPropertyChanged(nameof(FromStoreItems));
            OnPropertyChanged(nameof(TopFromStoreItems));
            OnPropertyChanged(nameof(FromStore));
        }

        /// <summary>
        /// Picks the default target: with a category, the first end-of-life store if any, else the
        /// settings default; without a category, the entry with Id 0. If none matches, the first
        /// listed store is used.
        /// </summary>
        private void InitToStore(string articleNumber)
        {
            int storeId = _settingsManager.GetSettings().DefaultStoreId;
            ToStoreVisible = _hasVisibleStores || _hasCategory;
            (List<StoreItemModel> toStoreItems, List<StoreItemModel> topToStoreItems) = _materialManager.GetStoresForPicker(storeId, articleNumber, 
                false, 0, !_hasCategory, SharedStrings.Common_DiscardOption);
            ToStoreItems = toStoreItems;
            TopToStoreItems = topToStoreItems;

            if (_hasCategory)
            {
                var endOfLife = ToStoreItems.FirstOrDefault(store => store.Store.EndOfLifeStore);
                if (endOfLife != null)
                    storeId = endOfLife.Id;
            }
            else
                storeId = 0;

            // With a category a real store (Id not 0) must be chosen.
            if (_hasCategory)
            {
                ToStore.AddRule(new StoreValidationRule());
            }
            ToStore.Value = ToStoreItems.FirstOrDefault(store => store.Id == storeId);

            if (ToStore.Value == null)
            {
                ToStore.Value = ToStoreItems.FirstOrDefault();
            }

            OnPropertyChanged(nameof(ToStoreItems));
            OnPropertyChanged(nameof(TopToStoreItems));
            OnPropertyChanged(nameof(ToStore));
        }

        /// <summary>
        /// Decides which pickers are built, how the quantity is bounded and how the record is
        /// saved.
        /// </summary>
        public enum FormMode
        {
            Add = 0,
            Remove = 1,
            Replace = 2
        }

        /// <summary>
        /// Built only through the three factories, so the mode always matches the factory used.
        /// </summary>
        public class NavigationData
        {
            public int MaterialId { get; private set; }
            public int OrderId { get; private set; }
            public bool Installed { get; private set; }
            public FormMode Mode { get; private set; }

            public static NavigationData Add(int materialId, int orderId, bool installed)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Installed = installed,
                    Mode = FormMode.Add
                };
            }

            public static NavigationData Remove(int materialId, int orderId, bool installed)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Installed = installed,
                    Mode = FormMode.Remove
                };
            }

            public static NavigationData Replace(int materialId, int orderId, bool installed)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Installed = installed,
                    Mode = FormMode.Replace
                };
            }
        }

        /// <summary>
        /// Passed back on successful save with RefreshScreen true, telling the previous screen to
        /// reload.
        /// </summary>
        public class ScreenResult
        {
            public bool RefreshScreen { get; }

            public ScreenResult(bool fefreshScreen)
            {
                RefreshScreen = fefreshScreen;
            }
        }

        /// <summary>
        /// IsValid is checked again in case the command runs without its can-execute check. When
        /// TrySetRealStartDateForOrderAsync returns true the save runs inside the start-date
        /// dialog's callback and notifications are scheduled afterwards; otherwise the save runs
        /// directly.
        /// </summary>
        private async Task SaveAsync()
        {
            if (IsValid)
            {
                if (await _orderManager.TrySetRealStartDateForOrderAsync(Context.OrderId, true, _syncHelper, Dialog))
                {
                    await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, Context.OrderId, async () =>
                    {
                        await SaveMaterialAsync();
                    });

                    _eventNotificationService.ScheduleNotifications();
                }
                else
                {
                    await SaveMaterialAsync();
                }
            }
        }

        /// <summary>
        /// Builds a new material record from a copy of the loaded one; MaterialId 0 marks it as
        /// new, so the source line is left unchanged.
        /// </summary>
        private async Task SaveMaterialAsync()
        {
            var newMaterial = _materialModel.Copy();
            var materialId = Context.MaterialId;
            newMaterial.MaterialId = 0;
            newMaterial.OrderId = Context.OrderId;
            // For an installed material its own MaterialId is used as the replaced id, and prices,
            // VAT and item group are refreshed from the material lookup when the article number is
            // found.
            if (Context.Installed)
            {
                materialId = _materialModel.MaterialId;
                if (!String.IsNullOrEmpty(newMaterial.ArticleNumber))
                {
                    var material = _materialHelperManager.FindMaterialInMultipleSources(newMaterial.ArticleNumber, 0, true, false);
                    if (material != null)
                    {
                        newMaterial.ArticleNumber2 = material.ArticleNumber2;
                        newMaterial.CustomerPrice = material.CustomerPrice;
                        newMaterial.CostPrice = material.CostPrice;
                        newMaterial.Vat = material.VATRate;
                        newMaterial.ItemGroup = material.ItemGroup;
                    }
                }
            }

            double quantity = Quantity;

            switch (Context.Mode)
            {
                case FormMode.Add:
                    // A missing store is saved as 0.
                    newMaterial.StoreNumber = FromStore.Value?.Id ?? 0;
                    if (WastageVisible)
                    {
                        // Only categorised materials carry the booking-order wastage flag.
                        newMaterial.Wastage = Wastage;
                    }
                    break;
                case FormMode.Remove:
                    newMaterial.StoreNumber = ToStore.Value.Id;
                    // Removal is stored as a negative quantity: removing 3 saves -3.
                    quantity = -quantity;
                    break;
                case FormMode.Replace:
                    // Replacement links the new record to the replaced material and its cause,
                    // with 0 when no cause is set.
                    newMaterial.InnstalledReplaceID = materialId;
                    newMaterial.InnstalledReplacementCause = ReplacementCause.Value?.Id ?? 0;
                    newMaterial.StoreNumber = FromStore.Value?.Id ?? 0;
                    break;
            }

            newMaterial.ActualQuantity = quantity;
            newMaterial.Innstalled = 0;
            newMaterial.Locked = 0;
            // Only the date part of now is kept.
            newMaterial.Date = DateTime.Now.Date;
            newMaterial.PlannedQuantity = 0;
            _orderModel = _orderManager.GetOrderModel(Context.OrderId);
            // Completed is set only for installed materials on incident-report orders.
            newMaterial.Completed = _orderModel.Type == OrderType.IncidentReport && Context.Installed;

            // With no selection the installation id stays as copied from the material. A selected
            // id of 0 falls back to the order's installation and is not remembered as last used.
            if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
            {
                newMaterial.InstallationId = EquipmentPickerViewModel.SelectedEquipment.Value.Id;
                if (newMaterial.InstallationId != 0)
                {
                    _sharedPreferences.LastUsedEquipmentId = new LastUsedEquipmentModel(EquipmentPickerViewModel.SelectedEquipment.Value.Id, newMaterial.OrderId);
                }
                else
                {
                    newMaterial.InstallationId = _orderModel.InstallationID;
                }
            }

            // Null grouping levels are saved as empty strings.
            newMaterial.Grouping1 = GroupingsBindableModel.Level1Value ?? string.Empty;
            newMaterial.Grouping2 = GroupingsBindableModel.Level2Value ?? string.Empty;
            newMaterial.Grouping3 = GroupingsBindableModel.Level3Value ?? string.Empty;

            MaterialItemModel destroyCopy = null;
            // A wastage record is added only when the option is shown and the user chose "enter as
            // wastage" (Tag true). Its quantity is Quantity minus the initial one, so 3 of 5 gives
            // -2, with no store and Wastage 1.
            if (Context.Mode == FormMode.Remove && DestroyOptionsVisible && (bool)SelectedDestroyOption.Tag)
            {
                destroyCopy = newMaterial.Copy();
                destroyCopy.MaterialId = 0;
                destroyCopy.StoreNumber = 0;
                destroyCopy.ActualQuantity = Quantity - _initialQuantity;
                destroyCopy.Wastage = 1;
            }
            if (destroyCopy != null)
            {
                newMaterial.FR_RelatedMaterial = destroyCopy.MaterialId;
            }

            _materialManager.CreateMaterial(newMaterial);
            if (destroyCopy != null)
            {
                // Read after CreateMaterial(newMaterial), so the link uses newMaterial's
                // MaterialId as it stands after that call; the wastage record is created second.
                destroyCopy.FR_RelatedMaterial = newMaterial.MaterialId;
                _materialManager.CreateMaterial(destroyCopy);
            }

            // In Replace mode the quantity is also moved into the chosen target store, as a
            // positive amount; a target with Id 0 records no movement.
            if (Context.Mode == FormMode.Replace && ToStore.Value.Id > 0)
            {
                _syncStoreChangeManager.InsertStoreMovement(newMaterial, Math.Abs(newMaterial.ActualQuantity), ToStore.Value.Id);
            }

            // Groupings are remembered per order before returning with a refresh request.
            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences, newMaterial.OrderId);
            await Navigation.NavigateBackAsync(new ScreenResult(true));
        }

        private class StoreValidationRule : IValidationRule<StoreItemModel>
        {
            public string ValidationMessage { get; set; }

            /// <summary>
            /// Fails for a missing store and for Id 0.
            /// </summary>
            public bool Check(StoreItemModel value)
            {
                return value != null && value.Id != 0;
            }
        }

        private class ReplacementCauseValidationRule : IValidationRule<CategoryModel>
        {
            public string ValidationMessage { get; set; }

            public bool Check(CategoryModel value)
            {
                // Fails for a missing cause, Id 0 and the -1 "none" entry added in
                // InitReplacementCause.
                return value != null && value.Id != 0 && value.Id != -1;
            }
        }

        private class NotTheSameStoreRule : IValidationRule<StoreItemModel>
        {
            /// <summary>
            /// The other picker whose current value this rule compares against.
            /// </summary>
            private Validatable<StoreItemModel> _store;

            public NotTheSameStoreRule(Validatable<StoreItemModel> store)
            {
                _store = store;
            }

            public string ValidationMessage { get; set; }

            /// <summary>
            /// Fails when either side is unset or both have the same Id, so it also fails until
            /// both pickers have a value.
            /// </summary>
            public bool Check(StoreItemModel value)
            {
                return value != null && _store.Value != null && value.Id != _store.Value.Id;
            }
        }
    }
}
