/*
 * Backs a screen for adding, editing, viewing, copying or moving a single material line on an
 * order. OnInitializeAsync reads the NavigationData context and loads the order and any existing
 * material. It then fills pricing, quantities, groupings and equipment, and creates SubmitCommand
 * last, with IsFormValid as its CanExecute. Property setters re-raise the computed properties that
 * depend on them, and rebuild the store and delta-store pickers from the current quantities
 * compared with the originals captured at load. Scan results and the shared "other" sublayout come
 * back through the two ReactivateAsync overloads. Save writes the form into _currentMaterialModel,
 * persists it through the material manager and navigates back with a ScreenResult.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Constants;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.SetRealStartDate;
using NorbeVio.Content.Shared;
using NorbeVio.Content.Test;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Services.EventNotification;
using NorbeVio.Shared;
using NorbeVio.Shared.Pricing;
using Newtonsoft.Json;
using static NorbeVio.Bll.Converters.TextFormatters;
using static NorbeVio.Resource.LocalizedStrings.SharedStrings;

namespace NorbeVio.Content.MaterialDetails
{
    /// <summary>
    /// Implements IAcceptsResult for two result types, so returning from the scanner and from the
    /// "other" sublayout each lands in its matching ReactivateAsync overload.
    /// </summary>
    public class MaterialDetailsViewModel : ContentViewModel<MaterialDetailsViewModel.NavigationData>,
        IAcceptsResult<MaterialDetailsCommonViewModel>,
        IAcceptsResult<ScanResult>
    {
        /// <summary>
        /// Raised only during initialization, in Add mode when the local PlukkAnt setting is 0; it
        /// is invoked null-conditionally, so having no subscriber is fine.
        /// </summary>
        public event EventHandler SelectActualQuantity;

        /// <summary>
        /// Marker stored in _doScanFor before opening the scanner, so ReactivateAsync(ScanResult)
        /// knows which field the returned text fills.
        /// </summary>
        private const string ScanForArticlenumber = "ScanArticleNumber";
        private const string ScanForSerialnumber = "ScanSerialNumber";

        public string ArticleNumber
        {
            get => _articleNumber;
            set
            {
                // Order matters: the misc flag must be computed before the main-form visibility,
                // which reads it through IsMiscArticleAddOrEdit. The category must be known before
                // the pickers are rebuilt, because StoreVisible reads HasCategory. All of this
                // runs only when the value actually changes.
                if (SetField(ref _articleNumber, value))
                {
                    CalculateIsMiscArticle();
                    CalculateOtherFieldsVisibleOnMainForm();
                    CalculateCategoryName();

                    UpdateStorePickers();
                    OnPropertyChanged(nameof(StoreVisible));
                    OnPropertyChanged(nameof(StoreInvalid));
                    OnPropertyChanged(nameof(ShowStoreWarningIcon));
                    OnPropertyChanged(nameof(DeltaStoreVisible));
                    OnPropertyChanged(nameof(DeltaStoreInvalid));
                    OnPropertyChanged(nameof(ShowDeltaStoreWarningIcon));

                    OnPropertyChanged(nameof(ArticleNumberInvalid));
                    OnPropertyChanged(nameof(ArticleNumberVisible));
                    OnPropertyChanged(nameof(ArticleNumberVisibleAndEnabled));

                    OnPropertyChanged(nameof(DescriptionInvalid));

                    OnPropertyChanged(nameof(CategoryName));

                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                if (SetField(ref _description, value))
                {
                    OnPropertyChanged(nameof(DescriptionInvalid));
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public double PlannedQuantity
        {
            get => _plannedQuantity;
            set
            {
                // Only raises notifications; unlike ActualQuantity, a planned-quantity change does
                // not rebuild the store pickers.
                if (SetField(ref _plannedQuantity, value))
                {
                    OnPropertyChanged(nameof(ActualQuantityLabel));
                    OnPropertyChanged(nameof(CompletedVisible));
                    OnPropertyChanged(nameof(DeltaStoreVisible));
                    OnPropertyChanged(nameof(ActualQuantityMaxValue));
                    OnPropertyChanged(nameof(ActualQuantityInvalid));
                    OnPropertyChanged(nameof(StoreInvalid));
                    OnPropertyChanged(nameof(StoreEnabled));
                }
            }
        }

        public double ActualQuantity
        {
            // Returns 0 while no actual quantity has been assigned yet.
            get => _actualQuantity.GetValueOrDefault();
            set
            {
                // Completed follows the quantity only once a previous actual value exists and
                // differs. Example: planned 5, actual 3, new value 5 gives Completed true, and a
                // later 4 sets it back to false. The first assignment during loading leaves
                // Completed alone.
                if (_plannedQuantity != 0 && _actualQuantity.HasValue && _actualQuantity != value)
                {
                    Completed = value >= _plannedQuantity;
                }

                // The notifications and the picker rebuild below run on every assignment, even
                // when SetField reports no change.
                SetField(ref _actualQuantity, value);
                OnPropertyChanged(nameof(WastageVisible));

                OnPropertyChanged(nameof(ActualQuantityInvalid));
                OnPropertyChanged(nameof(StoreInvalid));
                OnPropertyChanged(nameof(StoreEnabled));
                OnPropertyChanged(nameof(DeltaStoreVisible));

                UpdateStorePickers();
            }
        }

        /// <summary>
        /// For ERP-picked lines the input is capped at the planned quantity; other lines have no
        /// upper bound.
        /// </summary>
        public double ActualQuantityMaxValue => IsErpPicked ? PlannedQuantity : double.MaxValue;
        public bool ActualQuantityInvalid => IsErpPicked && ActualQuantity > PlannedQuantity;

        /// <summary>
        /// Shown inside ActualQuantityLabel and saved with the material; when it is empty,
        /// SaveMaterial stores the each-unit string instead.
        /// </summary>
        private string Unit { get; set; }

        public bool Completed
        {
            get => _completed;
            set
            {
                if (SetField(ref _completed, value))
                {
                    OnPropertyChanged(nameof(DeltaStoreInvalid));
                    OnPropertyChanged(nameof(ShowDeltaStoreWarningIcon));
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Holds the fields shared with MaterialDetailsOtherViewModel; ReactivateAsync replaces it
        /// with the instance returned from that screen.
        /// </summary>
        public MaterialDetailsCommonViewModel Common
        {
            get => _common;
            set => SetField(ref _common, value);
        }

        /// <summary>
        /// Mirrors !Common.IsValid; it is kept current by OnCommonIsValidChanged and refreshed
        /// whenever Common is replaced.
        /// </summary>
        public bool IsMaterialOtherFormInvalid
        {
            get => _isMaterialOtherFormInvalid;
            private set
            {
                if (SetField(ref _isMaterialOtherFormInvalid, value))
                {
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public StoreItemModel StoreSelected
        {
            get => _storeSelected;
            set
            {
                if (SetField(ref _storeSelected, value))
                {
                    OnPropertyChanged(nameof(StoreInvalid));
                    OnPropertyChanged(nameof(ShowStoreWarningIcon));
                    OnPropertyChanged(nameof(DeltaStoreVisible));
                    OnPropertyChanged(nameof(StoreEnabled));
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }
        public StoreItemModel DeltaStoreSelected
        {
            get => _deltaStoreSelected;
            set
            {
                if (SetField(ref _deltaStoreSelected, value))
                {
                    // The label depends on which delta store is chosen, because GetDelta compares
                    // the selected id with the original delta store.
                    UpdateDeltaStoreLabel();

                    OnPropertyChanged(nameof(DeltaStoreInvalid));
                    OnPropertyChanged(nameof(ShowDeltaStoreWarningIcon));
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        /// <summary>
        /// Full store list for the picker, produced by GetStorePickerItems; TopStoreItems holds the
        /// short list returned alongside it.
        /// </summary>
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
            private set => SetField(ref _topStoreItems, value);
        }

        public List<StoreItemModel> DeltaStoreItems
        {
            get => _deltaStoreItems;
            private set
            {
                if (SetField(ref _deltaStoreItems, value))
                {
                    OnPropertyChanged(nameof(DeltaStoreVisible));
                }
            }
        }
        public List<StoreItemModel> TopDeltaStoreItems
        {
            get => _topDeltaStoreItems;
            private set => SetField(ref _topDeltaStoreItems, value);
        }

        public string SerialNumber
        {
            get => _serialNumber;
            set => SetField(ref _serialNumber, value);
        }

        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    SubmitCommand.RaiseCanExecuteChanged();
                }
            }
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
        }

        public FindMaterialModel Model
        {
            get => _model;
            set => SetField(ref _model, value);
        }

        public EquipmentPickerViewModel EquipmentPickerViewModel
        {
            get => _equipmentPickerViewModel;
            set => SetField(ref _equipmentPickerViewModel, value);
        }

        public IDictionarySupport DictionarySupport { get; }

        /// <summary>
        /// Persisted only while WastageVisible is true; otherwise SaveMaterial writes 0.
        /// </summary>
        public int Wastage
        {
            get => _wastage;
            set => SetField(ref _wastage, value);
        }

        public string CategoryName
        {
            get => _categoryName;
            set
            {
                if (SetField(ref _categoryName, value))
                {
                    OnPropertyChanged(nameof(CategoryNameVisible));
                    OnPropertyChanged(nameof(WastageVisible));
                }
            }
        }

        public bool HasCategory => !string.IsNullOrEmpty(CategoryName);

        /// <summary>
        /// The setting applies only to lines with a nonzero planned quantity.
        /// </summary>
        public bool MaterialUpdateStockFromPlannedQuantity =>
            _settingsManager.GetSettings().MaterialUpdateStockFromPlannedQuantity && PlannedQuantity != 0;

        /// <summary>
        /// False when there is no loaded material, as with any new line.
        /// </summary>
        private bool IsErpPicked => _currentMaterialModel?.ErpPicked ?? false;

        private bool IsMiscArticle
        {
            get => _isMiscArticle;
            // Writes through to Common.PricingInfoSettings, so the pricing settings must be
            // assigned before any article number is set. It raises no change notification itself;
            // the ArticleNumber setter raises the dependent properties.
            set
            {
                _isMiscArticle = value;
                Common.PricingInfoSettings.IsMiscellaneousArticle = value;
            }
        }

        public bool IsMiscArticleMode => Context.Mode.Equals(ViewMode.AddMiscArticle);

        public bool OtherFieldsVisibleOnMainForm
        {
            get => _otherFieldsVisibleOnMainForm;
            set => SetField(ref _otherFieldsVisibleOnMainForm, value);
        }

        /// <summary>
        /// Example: planned 0 with unit "m" gives the plain quantity caption followed by the
        /// formatted unit in parentheses; a nonzero planned quantity switches to the used-quantity
        /// caption.
        /// </summary>
        public string ActualQuantityLabel =>
            (PlannedQuantity != 0 ? MaterialEdit_UsedQuantity : Common_Quantity) + " (" +
            GetMaterialUnitForUI(Unit, false) + ")";

        /// <summary>
        /// Hidden only for a misc article with an empty number, outside known-number mode.
        /// </summary>
        public bool ArticleNumberVisible => Common.Mode.Equals(ViewMode.AddArticleWithKnownNr) ||
                                            !string.IsNullOrEmpty(ArticleNumber) || !IsMiscArticle;

        /// <summary>
        /// Also shown for orders of type OrdreMAOrder even with no planned quantity; a null order
        /// counts as not matching.
        /// </summary>
        public bool CompletedVisible => PlannedQuantity != 0 || _order?.OrdreType.Equals(Dal.Enums.OrderType.OrdreMAOrder) == true;

        /// <summary>
        /// Misc articles never show a store. Other articles show one when they have a category or
        /// when the store manager reported visible stores at init.
        /// </summary>
        public bool StoreVisible => !IsMiscArticle && (HasCategory || _hasVisibleStores);

        /// <summary>
        /// A visible store is required when none is chosen or its id is 0 or less. Outside Edit
        /// mode that is the whole rule. In Edit mode it applies only when the line has planned and
        /// actual quantities and had no store when loaded; for example planned 4, actual 2 and
        /// original store 0 make a missing store invalid.
        /// </summary>
        public bool StoreInvalid =>
            StoreVisible && (StoreSelected == null || StoreSelected.Id <= 0) &&
            (!Common.Mode.Equals(ViewMode.Edit) || (PlannedQuantity != 0 && ActualQuantity != 0 && _originalStore == 0));

        /// <summary>
        /// Stock that follows the planned quantity, or an ERP pick, locks the picker. The exception
        /// is the same "planned, used, originally storeless" case used by StoreInvalid, which
        /// reopens it.
        /// </summary>
        public bool StoreEnabled =>
            Common.IsEditable &&
            (!(MaterialUpdateStockFromPlannedQuantity || IsErpPicked) ||
             (PlannedQuantity != 0 && ActualQuantity != 0 && _originalStore == 0));

        public string StoreLabel => MaterialUpdateStockFromPlannedQuantity
            ? MaterialDetails_StoreForPlannedQuantity
            : MaterialList_Store;

        /// <summary>
        /// A null selection compares null with the default store id and so always shows the icon; a
        /// valid store other than the default shows it too.
        /// </summary>
        public bool ShowStoreWarningIcon =>
            StoreInvalid ||
            StoreSelected?.Id != _settingsManager.GetSettings().DefaultStoreId;

        /// <summary>
        /// Since &amp;&amp; binds tighter than ||, the final clause reads as: stock follows the
        /// planned quantity, or the line is ERP picked and the setting requires a store for unused
        /// material. The line must also have had a store at load and differ between planned and
        /// actual.
        /// </summary>
        public bool DeltaStoreVisible => StoreVisible && PlannedQuantity != ActualQuantity && _originalStore > 0 &&
                                         (MaterialUpdateStockFromPlannedQuantity || IsErpPicked &&
                                             _settingsManager.GetSettings().RequireStoreForNotUsedMaterials);

        /// <summary>
        /// A missing delta store (null or id 0) is invalid if any of these hold: the line already
        /// had one; an ERP-picked line is under-used while the setting requires a store; a planned
        /// line is completed with nothing used; or the unused amount changed since load. Example:
        /// loaded planned 10 and actual 4 (unused 6), now actual 7 (unused 3), so 3 − 6 = −3, which
        /// is not 0 and makes it invalid. The last check is skipped when both the original and the
        /// current actual quantity are 0.
        /// </summary>
        public bool DeltaStoreInvalid => DeltaStoreVisible &&
                                         (DeltaStoreSelected?.Id ?? 0) == 0 &&
                                         (_originalDeltaStore != 0 ||
                                          (IsErpPicked &&
                                           _settingsManager.GetSettings().RequireStoreForNotUsedMaterials &&
                                           ActualQuantity < PlannedQuantity) ||
                                          (PlannedQuantity != 0 && ActualQuantity == 0 && Completed) ||
                                          (!(_originalActualQuantity == 0 && ActualQuantity == 0) &&
                                           PlannedQuantity - ActualQuantity - (_originalPlannedQuantity - _originalActualQuantity) != 0));

        public bool ShowDeltaStoreWarningIcon =>
            DeltaStoreInvalid ||
            DeltaStoreSelected?.Id != _settingsManager.GetSettings().DefaultStoreId;

        public string DeltaStoreLabel
        {
            get => _deltaStoreLabel;
            set => SetField(ref _deltaStoreLabel, value);
        }

        public bool SerialNumberVisible => !Common.Mode.Equals(ViewMode.AddMiscArticle);

        public bool ArticleNumberVisibleAndEnabled => ArticleNumberVisible && ArticleNumberEnabled;

        /// <summary>
        /// A null Context counts as view mode, so the field is disabled.
        /// </summary>
        public bool SerialNumberVisibleAndEnabled =>
            SerialNumberVisible && !(Context?.Mode.Equals(ViewMode.View) ?? true);

        public bool ArticleNumberEnabled => Common.Mode.Equals(ViewMode.AddArticleWithKnownNr);

        /// <summary>
        /// A description is demanded only for a misc article whose number field is hidden, since
        /// the description is then the only identifying text.
        /// </summary>
        public bool DescriptionInvalid => !ArticleNumberVisible && IsMiscArticle && string.IsNullOrEmpty(Description);
        public bool ArticleNumberInvalid => Common.Mode.Equals(ViewMode.AddArticleWithKnownNr) && string.IsNullOrEmpty(ArticleNumber);

        public string StorePlaceholder
        {
            // With a category the placeholder is always the "no store for material category" text.
            // Without one, add-style modes show the "none" option and Edit or View show the
            // unknown-store text.
            get
            {
                if (!HasCategory)
                {
                    return !Common.Mode.Equals(ViewMode.Edit) && !Common.Mode.Equals(ViewMode.View)
                        ? Common_OptionNone
                        : UnknownStore;
                }

                return Material_NoStoreForMaterialCategory;
            }
        }

        public string DeltaStorePlaceholder => StorePlaceholder;

        private bool IsFormValid
        {
            get
            {
                // A null Common counts as invalid. EquipmentPickerViewModel is dereferenced, so
                // this may only run after OnInitializeAsync has created the picker.
                bool basicValid = !DescriptionInvalid &&
                                  (Common?.IsValid ?? false) &&
                                  !ArticleNumberInvalid &&
                                  IsGroupingValid &&
                                  !StoreInvalid &&
                                  !DeltaStoreInvalid &&
                                  EquipmentPickerViewModel.SelectedEquipment.IsValid;

                return basicValid && !ActualQuantityInvalid;
            }
        }

        public bool WastageVisible => !IsMiscArticle && HasCategory && ActualQuantity > 0;

        public bool CategoryNameVisible => !IsMiscArticle && HasCategory;

        /// <summary>
        /// Returns true for any date that is not the current day according to IsSameDay.
        /// </summary>
        public Func<DateTime?, bool> DateWarningLogic => date => !Bll.Converters.DateTimeExtensions.IsSameDay(date, DateTime.Now);

        /// <summary>
        /// Has a private setter because it is created at the end of OnInitializeAsync and announced
        /// with OnPropertyChanged there.
        /// </summary>
        public ICommand SubmitCommand { get; private set; }

        public ICommand CancelCommand { get; }

        public ICommand ScanSerialNumberCommand { get; }

        public ICommand ScanArticleNumberCommand { get; }

        public ICommand LookUpArticleCommand { get; }

        public ICommand OpenOtherSublayout { get; }

        /// <summary>
        /// JsonIgnore excludes these services from Newtonsoft serialization of the view model.
        /// </summary>
        [JsonIgnore] private readonly IOrderManager _orderManager;
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore] private readonly IMaterialManager _materialManager;
        [JsonIgnore] private readonly IMaterialHelperManager _materialHelperManager;
        private readonly IStoreManager _storeManager;
        [JsonIgnore] private readonly IInstallationManager _installationManager;
        [JsonIgnore] private readonly Bll.SharedPreferences.ISharedPreferences _sharedPreferences;
        [JsonIgnore] private readonly ISyncHelper _syncHelper;
        [JsonIgnore] private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore] private readonly IEventNotificationService _eventNotificationService;
        [JsonIgnore] private readonly MenuController _menuController;

        /// <summary>
        /// Set by the two scan commands and cleared after every scan result; null means the scan
        /// was not started by either command.
        /// </summary>
        private string _doScanFor;
        /// <summary>
        /// Secondary article number taken from lookups and written to the saved material.
        /// </summary>
        private string _articleNumber2 = "";

        private int _materialId;
        private int _orderId;
        /// <summary>
        /// Loaded order, or an empty Ordre when the context has no order id, so reads such as KB1
        /// or OrdreType find an object.
        /// </summary>
        private Dal.Models.Ordre _order;

        private string _articleNumber;
        private string _description;
        private double _plannedQuantity;
        private double? _actualQuantity;
        private bool _completed;

        private MaterialDetailsCommonViewModel _common;

        private bool _isMaterialOtherFormInvalid;

        private StoreItemModel _storeSelected;
        private StoreItemModel _deltaStoreSelected;

        private List<StoreItemModel> _storeItems;
        private List<StoreItemModel> _topStoreItems;

        private List<StoreItemModel> _deltaStoreItems;
        private List<StoreItemModel> _topDeltaStoreItems;

        private string _serialNumber;

        private bool _isGroupingValid;
        private GroupingsEditorPropertyModel _groupingsBindableModel;
        /// <summary>
        /// Set only in Copy mode. It supplies ArticleNumber2 and ItemGroup fallbacks when saving
        /// the copy.
        /// </summary>
        private MaterialItemModel _originalMaterialModel;
        /// <summary>
        /// The record edited and saved; it stays null for blank or search-based adds until
        /// SaveMaterial creates one.
        /// </summary>
        private MaterialItemModel _currentMaterialModel;
        private FindMaterialModel _model;
        private EquipmentPickerViewModel _equipmentPickerViewModel;
        private int _wastage;
        private string _categoryName;
        /// <summary>
        /// Cached once at init and read by StoreVisible.
        /// </summary>
        private bool _hasVisibleStores;

        private bool _isMiscArticle;
        private bool _otherFieldsVisibleOnMainForm;

        private string _deltaStoreLabel;

        /// <summary>
        /// Snapshot of the loaded line, used by the delta-store checks and GetDelta; all four stay
        /// 0 for new lines.
        /// </summary>
        private double _originalPlannedQuantity;
        private double _originalActualQuantity;
        private int _originalDeltaStore;
        private int _originalStore;

        /// <summary>
        /// Wires every command except SubmitCommand, which needs the loaded state and is created in
        /// OnInitializeAsync.
        /// </summary>
        public MaterialDetailsViewModel(
            IMaterialManager materialManager,
            IOrderManager orderManager,
            ISettingsManager settingsManager,
            Bll.SharedPreferences.ISharedPreferences sharedPreferences,
            IInstallationManager installationManager,
            ISyncHelper syncHelper,
            ITerminologyManager terminologyManager,
            IEventNotificationService eventNotificationService,
            IMaterialHelperManager materialHelperManager,
            IStoreManager storeManager,
            MenuController menuController)
        {
            _materialManager = materialManager;
            _orderManager = orderManager;
            _settingsManager = settingsManager;
            _installationManager = installationManager;
            _syncHelper = syncHelper;
            _sharedPreferences = sharedPreferences;
            _terminologyManager = terminologyManager;
            _eventNotificationService = eventNotificationService;
            _materialHelperManager = materialHelperManager;
            _storeManager = storeManager;
            _menuController = menuController;

            DictionarySupport = new DictionarySupport(Navigation);

            CancelCommand = new CustomCommand(async () =>
            {
                // Cancel returns a result with no material and id 0.
                await Navigation.NavigateBackAsync(new ScreenResult(null, 0));
            });

            ScanArticleNumberCommand = new CustomCommand(async () =>
            {
                // The target is recorded before the scanner opens; its text comes back through
                // ReactivateAsync(ScanResult).
                _doScanFor = ScanForArticlenumber;
                await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null);
            });

            ScanSerialNumberCommand = new CustomCommand(async () =>
            {
                _doScanFor = ScanForSerialnumber;
                await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null);
            });

            // A manual lookup searches by the primary article number (useArticleNo2 false).
            LookUpArticleCommand = new CustomCommand(async () => { await OnLookUpArticleCommand(false); });

            OpenOtherSublayout = new CustomCommand(async () =>
            {
                // Passes the shared Common; the returned instance arrives in
                // ReactivateAsync(MaterialDetailsCommonViewModel).
                await Navigation.NavigateToAsync<MaterialDetailsOtherViewModel, MaterialDetailsCommonViewModel>(Common);
            });

            // Created here so Mode, pricing and validity have a home before initialization runs.
            Common = new MaterialDetailsCommonViewModel(_settingsManager, Navigation, _sharedPreferences);
        }

        protected override Task OnInitializeAsync()
        {
            // Read first, because StoreVisible is evaluated by the setters while the form loads.
            _hasVisibleStores = _storeManager.HasVisibleStores();

            // Must run before anything reads Common.Mode, _orderId or _order.
            LoadFromNavigationData();
            SetupLayoutBasedOnMode();

            // The final argument is true for the three add modes, so groupings are set up for a
            // new entry.
            var settingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager,
                _sharedPreferences);

            var groupingsEditorPropertyModel = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = settingsBuilder.BuildGroupingsSetting(_orderManager.GetOrderModel(_orderId),
                    Context.Mode.Equals(ViewMode.Add) || Context.Mode.Equals(ViewMode.AddArticleWithKnownNr) ||
                    Context.Mode.Equals(ViewMode.AddMiscArticle))
            };

            var installationId = 0;

            // Existing material, or a quote line handed over in the context, takes the load path.
            if (_materialId != 0 || Common.Mode == ViewMode.CopyFromQuote)
            {
                _currentMaterialModel = Common.Mode == ViewMode.CopyFromQuote ? Context.Model : _materialManager.GetMaterial(_materialId);
                // The originals are captured before any edits, so delta checks compare against the
                // stored state.
                _originalActualQuantity = _currentMaterialModel.ActualQuantity;
                _originalPlannedQuantity = _currentMaterialModel.PlannedQuantity;
                _originalDeltaStore = _currentMaterialModel.FR_DeltaStore;
                _originalStore = _currentMaterialModel.StoreNumber;

                installationId = _currentMaterialModel.InstallationId;

                // The original stays for save-time fallbacks, and the edited copy gets id 0.
                if (Common.Mode == ViewMode.Copy)
                {
                    _originalMaterialModel = _currentMaterialModel;
                    _currentMaterialModel = _originalMaterialModel.Copy();

                    // Ensures that the material is inserted as new material (instead of updated).
                    _currentMaterialModel.MaterialId = 0;
                }
                else if (Common.Mode == ViewMode.MoveToAnotherOrder)
                {
                    // _order here is the target order loaded from Context.OrderId. Groupings that
                    // order does not use are cleared: KB1 or KB2 false, or Fase 0.
                    _currentMaterialModel.OrderId = Context.OrderId.Value;
                    if (!_order.KB1)
                    {
                        _currentMaterialModel.Grouping1 = string.Empty;
                    }

                    if (!_order.KB2)
                    {
                        _currentMaterialModel.Grouping2 = string.Empty;
                    }

                    if (_order.Fase == 0)
                    {
                        _currentMaterialModel.Grouping3 = string.Empty;
                    }
                }

                // For an agreed price with a nonzero basis, the default customer price is the
                // basis; otherwise it is the customer price. Example: basis 100, customer 120 and
                // agreed gives default 100, and the discount is forced to 0.
                var pricingInfoSettings = new PricingInfoViewModel(Navigation, _settingsManager,
                    PricingSourceType.Material,
                    PricingModeType.Order)
                {
                    IsAgreedPriceChecked = _currentMaterialModel.AgreedPrice,
                    CustomerPriceValue = _currentMaterialModel.CustomerPrice,
                    DefaultCustomerPriceValue = _currentMaterialModel.BasisPrice != 0 && _currentMaterialModel.AgreedPrice ? _currentMaterialModel.BasisPrice : _currentMaterialModel.CustomerPrice,
                    CostPriceValue = _currentMaterialModel.CostPrice,
                    VatValue = _currentMaterialModel.Vat,
                    PriceBasis = _currentMaterialModel.BasisPrice,
                    PriceDiscount = _currentMaterialModel.AgreedPrice ? 0 : _currentMaterialModel.PriceDiscount,
                    PriceOrigin = (int)_currentMaterialModel.BasisPriceOrigin,
                    CostOrigin = (int)_currentMaterialModel.CostOrigin,
                    DiscountOrigin = (int)_currentMaterialModel.DiscountOrigin
                };

                // Must precede the ArticleNumber assignment, because the IsMiscArticle setter
                // writes into these settings.
                Common.PricingInfoSettings = pricingInfoSettings;

                Wastage = _currentMaterialModel.Wastage;
                ArticleNumber = _currentMaterialModel.ArticleNumber;
                Description = _currentMaterialModel.Description;
                // Planned is set before actual so ActualQuantityMaxValue and the validity checks
                // see both. The first actual assignment finds no prior value, so the loaded
                // Completed value below stands.
                PlannedQuantity = _currentMaterialModel.PlannedQuantity;
                ActualQuantity = _currentMaterialModel.ActualQuantity;
                Unit = _currentMaterialModel.Unit;
                Completed = _currentMaterialModel.Completed;
                Common.Date = _currentMaterialModel.Date;
                SerialNumber = _currentMaterialModel.SerialNumber;
                Common.Reference = _currentMaterialModel.Reference;

                groupingsEditorPropertyModel.Level1Value = _currentMaterialModel.Grouping1;
                groupingsEditorPropertyModel.Level2Value = _currentMaterialModel.Grouping2;
                groupingsEditorPropertyModel.Level3Value = _currentMaterialModel.Grouping3;
            }
            else if (Context?.SearchItem != null || !string.IsNullOrEmpty(Context?.ItemNr))
            {
                // A known item number (AddWithNumber) starts with only the number; a search item
                // supplies number, description, unit and supplier.
                var hasItemNr = !string.IsNullOrEmpty(Context?.ItemNr);

                string articleNumber;
                string description;
                string unit;
                int supplierId;
                if (hasItemNr)
                {
                    articleNumber = Context.ItemNr;
                    supplierId = 0;
                    description = "";
                    unit = "";
                }
                else
                {
                    articleNumber = Context.SearchItem.ArticleNumber;
                    description = Context.SearchItem.Description;
                    unit = Context.SearchItem.Inner.Entity.Enhet;
                    supplierId = Context.SearchItem.FrSupplier;
                }

                // The lookup receives hasItemNr and its negation as its two flags.
                var searchItem = _materialHelperManager.FindMaterialInMultipleSources(articleNumber, supplierId,
                    hasItemNr, !hasItemNr);

                // A match replaces the article number and supplies pricing; a VAT rate of 0 or
                // less falls back to the MVASats setting. Description, unit and supplier are taken
                // from the match only for item-number entry.
                if (searchItem != null)
                {
                    articleNumber = searchItem.ArticleNumber;
                    var pricingInfoSettings = new PricingInfoViewModel(Navigation, _settingsManager,
                        PricingSourceType.Material,
                        PricingModeType.Order)
                    {
                        DefaultCustomerPriceValue = searchItem.CustomerPrice,
                        PriceBasis = searchItem.CustomerPrice,
                        CostPriceValue = searchItem.CostPrice,
                        VatValue = searchItem.VATRate > 0 ? searchItem.VATRate : _settingsManager.GetSettings().MVASats
                    };
                    Common.PricingInfoSettings = pricingInfoSettings;
                    _articleNumber2 = searchItem.ArticleNumber2;

                    if (hasItemNr)
                    {
                        description = searchItem.Description;
                        unit = searchItem.Unit;
                        supplierId = searchItem.FK_Supplier;
                    }
                }
                else
                {
                    // With no match the pricing starts empty, but the typed or searched number,
                    // description and unit are kept.
                    var pricingInfoViewModel = new PricingInfoViewModel(Navigation, _settingsManager,
                        PricingSourceType.Material,
                        PricingModeType.Order);

                    Common.PricingInfoSettings = pricingInfoViewModel;
                }

                ArticleNumber = articleNumber;
                Description = description;
                Unit = unit;

                if (Common.Mode == ViewMode.Add && _settingsManager.GetSettingsLocal().PlukkAnt == 0)
                {
                    // Fires only in Add mode when the local pick quantity is 0.
                    SelectActualQuantity?.Invoke(this, EventArgs.Empty);
                }
            }
            else
            {
                // A blank form: groupings are empty, and pricing is created only if Common does
                // not already have it.
                groupingsEditorPropertyModel.Level1Value = string.Empty;
                groupingsEditorPropertyModel.Level2Value = string.Empty;
                groupingsEditorPropertyModel.Level3Value = string.Empty;

                if (Common.PricingInfoSettings == null)
                {
                    Common.PricingInfoSettings =
                        new PricingInfoViewModel(Navigation, _settingsManager, PricingSourceType.Material,
                            PricingModeType.Order);
                }
            }

            GroupingsBindableModel = groupingsEditorPropertyModel;

            // The setter recalculates only on a change, so a form that never received an article
            // number gets its misc and visibility flags here.
            if (ArticleNumber == null)
            {
                CalculateIsMiscArticle();
                CalculateOtherFieldsVisibleOnMainForm();
            }

            // Misc articles default to 1, the other add modes to the local PlukkAnt setting, and
            // remaining modes keep the loaded value.
            if (Common.Mode == ViewMode.AddMiscArticle)
            {
                ActualQuantity = 1;
            }
            else if (Common.Mode == ViewMode.Add || Common.Mode == ViewMode.AddArticleWithKnownNr)
            {
                ActualQuantity = _settingsManager.GetSettingsLocal().PlukkAnt;
            }

            // New records are dated now. Wastage defaults to 1 when it is visible and the order
            // type is one of the two listed.
            if (Common.Mode == ViewMode.Add || Common.Mode == ViewMode.AddMiscArticle ||
                Common.Mode == ViewMode.AddArticleWithKnownNr || Common.Mode == ViewMode.Copy ||
                Common.Mode == ViewMode.CopyFromQuote)
            {
                Common.Date = DateTime.Now;
                if (WastageVisible &&
                    (_order.OrdreType == Dal.Enums.OrderType.BoligOrdrePlusAvFall ||
                     _order.OrdreType == Dal.Enums.OrderType.BoligordrePlusUnderAvviklingAvFall))
                {
                    Wastage = 1;
                }
            }

            // Add modes use the installation passed in the context; other modes use the material's
            // own, which is 0 for a blank form.
            var orderInstallationId = Common.Mode == ViewMode.Add
                                      || Common.Mode == ViewMode.AddArticleWithKnownNr
                                      || Common.Mode == ViewMode.AddMiscArticle
                ? Context.InstallationId
                : installationId;

            EquipmentPickerViewModel =
                new EquipmentPickerViewModel(_installationManager, _sharedPreferences, _orderId, orderInstallationId)
                {
                    IsEnabled = Common.IsEditable
                };
            // Equipment validity feeds IsFormValid, so a change re-evaluates submit.
            EquipmentPickerViewModel.SelectedEquipment.IsValidChanged += (sender, args) =>
            {
                SubmitCommand.RaiseCanExecuteChanged();
            };

            // Article-package lines (SharedConstants.ArticlePackageSupplier) and misc add or edit
            // get no supplier list or preselection.
            var isArticlePackageItem =
                Context?.SearchItem != null && Context.SearchItem.FrSupplier == SharedConstants.ArticlePackageSupplier;
            var isArticlePackageMaterial = _currentMaterialModel?.FK_Supplier == SharedConstants.ArticlePackageSupplier;

            if (!isArticlePackageItem && !isArticlePackageMaterial)
            {
                if (!IsMiscArticleAddOrEdit())
                {
                    Common.SupplierItems = _materialManager.GetSuppliersForPicker();
                    GetPreselectedSupplier(_currentMaterialModel);
                }
            }

            // Subscribed and evaluated before SubmitCommand exists, so the first CanExecute sees
            // current validity.
            Common.IsValidChanged += OnCommonIsValidChanged;
            Common.EvaluateIsValid();
            IsMaterialOtherFormInvalid = !Common.IsValid;

            OnPropertyChanged(nameof(ActualQuantityLabel));
            OnPropertyChanged(nameof(ArticleNumberVisible));
            OnPropertyChanged(nameof(SerialNumberVisible));
            OnPropertyChanged(nameof(ArticleNumberVisibleAndEnabled));
            OnPropertyChanged(nameof(SerialNumberVisibleAndEnabled));
            OnPropertyChanged(nameof(ArticleNumberEnabled));

            OnPropertyChanged(nameof(ArticleNumberInvalid));
            OnPropertyChanged(nameof(DescriptionInvalid));

            // Built last so its CanExecute reads a fully loaded form; the OnPropertyChanged call
            // lets bindings pick up the new instance.
            SubmitCommand = new CustomCommand(
                async () => { await Save(); },
                () => IsFormValid);
            OnPropertyChanged(nameof(SubmitCommand));

            return Task.FromResult(false);
        }

        /// <summary>
        /// Each list is rebuilt before its preselection, because preselection matches ids in the
        /// new list. The label comes last because GetDelta reads the delta selection.
        /// </summary>
        private void UpdateStorePickers()
        {
            GetStorePickerItems();
            GetPreselectedStore(_currentMaterialModel);
            OnPropertyChanged(nameof(StoreItems));
            OnPropertyChanged(nameof(TopStoreItems));
            OnPropertyChanged(nameof(StoreSelected));

            GetDeltaStorePickerItems();
            GetPreselectedDeltaStore(_currentMaterialModel);
            OnPropertyChanged(nameof(DeltaStoreItems));
            OnPropertyChanged(nameof(TopDeltaStoreItems));
            OnPropertyChanged(nameof(DeltaStoreSelected));

            UpdateDeltaStoreLabel();
            OnPropertyChanged(nameof(DeltaStoreVisible));
        }

        /// <summary>
        /// Passes the material's stored store, article, enabled state and actual quantity to the
        /// manager, which returns the full list and the top list.
        /// </summary>
        private void GetStorePickerItems()
        {
            var storeId = _currentMaterialModel?.StoreNumber ?? 0;
            (bool shouldAddNoneItem, string noneItemText) = ShouldAddStorePickerNoneItem(storeId, false);

            var (items, topItems) = _materialManager.GetStoresForPicker(
                storeId,
                ArticleNumber,
                StoreEnabled,
                ActualQuantity,
                shouldAddNoneItem,
                noneItemText);

            StoreItems = items;
            TopStoreItems = topItems;
        }

        /// <summary>
        /// Always asked with the enabled flag false and quantity 0. ShouldAddStorePickerNoneItem
        /// adds a none item here in every case except View with no store, which gets the unknown
        /// text.
        /// </summary>
        private void GetDeltaStorePickerItems()
        {
            var storeId = _currentMaterialModel?.FR_DeltaStore ?? 0;
            (bool shouldAddNoneItem, string noneItemText) = ShouldAddStorePickerNoneItem(storeId, true);

            var (items, topItems) = _materialManager.GetStoresForPicker(
                storeId,
                ArticleNumber,
                false,
                0,
                shouldAddNoneItem,
                noneItemText);

            DeltaStoreItems = items;
            TopDeltaStoreItems = topItems;
        }

        /// <summary>
        /// Returns the quantity the delta store must absorb. With the original delta store still
        /// chosen, only the change since load counts; a different store takes the whole current
        /// unused amount. Example: loaded 10/4 in store 3, now actual 7: store 3 gives 3 − 6 = −3,
        /// any other store gives 3.
        /// </summary>
        private double GetDelta()
        {
            var storeId = _originalDeltaStore;
            var deltaStoreId = DeltaStoreSelected?.Id ?? 0;
            var currentDelta = PlannedQuantity - ActualQuantity;
            var prevDelta = _originalPlannedQuantity - _originalActualQuantity;
            double delta = 0;

            if (storeId == deltaStoreId)
            {
                delta = currentDelta - prevDelta;
            }
            else
            {
                delta = currentDelta;
            }

            return delta;
        }

        private void UpdateDeltaStoreLabel()
        {
            double delta = GetDelta();

            // The sign picks the resource text and the absolute value is formatted in; 0 leaves
            // the plain caption.
            if (delta > 0)
            {
                DeltaStoreLabel = string.Format(DeltaStore_PutItems, Math.Abs(delta));
            }
            else if (delta < 0)
            {
                DeltaStoreLabel = string.Format(DeltaStore_TakeItems, Math.Abs(delta));
            }
            else
            {
                DeltaStoreLabel = DeltaStore;
            }
        }

        private void OnCommonIsValidChanged(object sender, EventArgs eventArgs)
        {
            IsMaterialOtherFormInvalid = !Common.IsValid;
        }

        /// <summary>
        /// True in misc-add mode. In Edit, Copy and View it follows IsMiscArticle; every other mode
        /// gives false.
        /// </summary>
        private bool IsMiscArticleAddOrEdit()
        {
            if (Common.Mode.Equals(ViewMode.AddMiscArticle))
            {
                return true;
            }

            return Common.Mode.Equals(ViewMode.Edit) ||
                   Common.Mode.Equals(ViewMode.Copy) ||
                   Common.Mode.Equals(ViewMode.View)
                ? IsMiscArticle
                : false;
        }

        private void CalculateOtherFieldsVisibleOnMainForm()
        {
            OtherFieldsVisibleOnMainForm = IsMiscArticleAddOrEdit();

            // The pricing section on the main form is shown only under the same condition.
            if (Common.PricingInfoSettings != null)
            {
                Common.PricingInfoSettings.IsVisible = OtherFieldsVisibleOnMainForm;
            }
        }

        /// <summary>
        /// Checked in order: View with no store gives an unknown item. Then a delta picker, or the
        /// HPCLager flag being off with no default store, gives a none item. Otherwise no extra
        /// item is added; the || means any delta picker gets one.
        /// </summary>
        private (bool shouldAddNoneItem, string noneItemText) ShouldAddStorePickerNoneItem(int storeId,
            bool deltaStore)
        {
            bool isHomeInventory = !_settingsManager.GetSettings().RettigheterFlags.HPCLager;
            if (Common.Mode.Equals(ViewMode.View) && storeId == 0)
            {
                return (true, Unknown);
            }

            if (isHomeInventory && _settingsManager.GetSettings().DefaultStoreId == 0 || deltaStore)
            {
                return (true, Common_OptionNone);
            }

            return (false, string.Empty);
        }

        private void GetPreselectedStore(MaterialItemModel model)
        {
            // A negative actual quantity on a categorised, editable line moves the selection to
            // the end-of-life store, if the list has one.
            if (StoreVisible && StoreEnabled && HasCategory && ActualQuantity < 0 && StoreSelected != null &&
                !StoreSelected.Store.EndOfLifeStore)
            {
                var endOfLifeStore = StoreItems.FirstOrDefault(x => x.Store.EndOfLifeStore);
                if (endOfLifeStore != null)
                {
                    StoreSelected = endOfLifeStore;
                    return;
                }
            }

            // An existing selection still in the list is rebound to the instance from the new
            // list.
            if (StoreSelected != null)
            {
                var storeItem = StoreItems.FirstOrDefault(i => i.Id == StoreSelected.Id);
                if (storeItem != null)
                {
                    StoreSelected = storeItem;
                    return;
                }
            }

            var idStoreSelected = model?.StoreNumber ?? 0;

            // Add modes prefer the last used store, then the default; copy modes use the
            // material's store, or the default when it has none. Other modes use the material's
            // store. An id missing from the list leaves the selection null.
            if (Common.Mode.Equals(ViewMode.Add) || Common.Mode.Equals(ViewMode.AddArticleWithKnownNr))
            {
                idStoreSelected = _sharedPreferences.LastUsedStoreId > 0
                    ? _sharedPreferences.LastUsedStoreId
                    : _settingsManager.GetSettings().DefaultStoreId;
            }
            else if (Common.Mode.Equals(ViewMode.Copy) || Common.Mode.Equals(ViewMode.CopyFromQuote))
            {
                if (model == null || model.StoreNumber == 0)
                {
                    idStoreSelected = _settingsManager.GetSettings().DefaultStoreId;
                }
            }

            StoreSelected = StoreItems.FirstOrDefault(i => i.Id == idStoreSelected);
        }

        /// <summary>
        /// Fallback chain: the current selection if still listed; the material's delta store, or
        /// the default when it is 0; the only nonzero store if exactly one exists; the id-0 none
        /// item; otherwise null.
        /// </summary>
        private void GetPreselectedDeltaStore(MaterialItemModel model)
        {
            StoreItemModel match = null;

            if (DeltaStoreSelected != null)
            {
                match = DeltaStoreItems.FirstOrDefault(i => i.Id == DeltaStoreSelected.Id);
            }

            if (match == null)
            {
                var idDeltaStoreSelected = model?.FR_DeltaStore ?? 0;
                if (idDeltaStoreSelected == 0)
                {
                    idDeltaStoreSelected = _settingsManager.GetSettings().DefaultStoreId;
                }

                match = DeltaStoreItems.FirstOrDefault(i => i.Id == idDeltaStoreSelected);
            }

            if (match == null)
            {
                if (DeltaStoreItems.Count(i => i.Id != 0) == 1)
                {
                    match = DeltaStoreItems.FirstOrDefault(i => i.Id != 0);
                }
            }

            if (match == null)
            {
                match = DeltaStoreItems.FirstOrDefault(i => i.Id == 0);
            }

            DeltaStoreSelected = match;
        }

        private void GetPreselectedSupplier(MaterialItemModel model)
        {
            // Checked in order: misc add clears the supplier. The preferred-supplier setting or
            // known-number mode uses ForetrukketGrossist. A loaded material uses its own supplier,
            // and a search item uses its supplier, a lookup result, then the preferred one. Any
            // other case uses the preferred supplier.
            if (Common.Mode.Equals(ViewMode.AddMiscArticle))
            {
                Common.SupplierSelected = null;
            }
            else if (_settingsManager.GetSettings().UsePreferredSupplier ||
                     Common.Mode.Equals(ViewMode.AddArticleWithKnownNr))
            {
                Common.SupplierSelected =
                    Common.SupplierItems.FirstOrDefault(i =>
                        i.Id == _settingsManager.GetSettings().ForetrukketGrossist);
            }
            else if (model != null)
            {
                Common.SupplierSelected = Common.SupplierItems.FirstOrDefault(i => i.Id == model.FK_Supplier);
            }
            else if (Context?.SearchItem != null)
            {
                Common.SupplierSelected = Common.SupplierItems
                    .FirstOrDefault(i => i.Id == Context.SearchItem.FrSupplier);
                if (Common.SupplierSelected == null)
                {
                    // Looks the article up under the search item's supplier, or under the
                    // preferred supplier when that id is 0.
                    var model2 = _materialHelperManager.FindMaterialInMultipleSources(Context.SearchItem.ArticleNumber,
                        Context.SearchItem.FrSupplier != 0
                            ? Context.SearchItem.FrSupplier
                            : _settingsManager.GetSettings().ForetrukketGrossist, false, false);
                    if (model2 != null)
                    {
                        Common.SupplierSelected = Common.SupplierItems.FirstOrDefault(i => i.Id == model2.FK_Supplier);
                    }
                }

                if (Common.SupplierSelected == null)
                {
                    Common.SupplierSelected =
                        Common.SupplierItems.FirstOrDefault(i =>
                            i.Id == _settingsManager.GetSettings().ForetrukketGrossist);
                }
            }
            else
            {
                Common.SupplierSelected =
                    Common.SupplierItems.FirstOrDefault(i => i.Id == _settingsManager.GetSettings().ForetrukketGrossist);
            }
        }

        private void CalculateIsMiscArticle()
        {
            IsMiscArticle = _materialHelperManager.IsMiscellaneousItem(ArticleNumber);
        }

        private void LoadFromNavigationData()
        {
            Common.Mode = Context.Mode;
            _materialId = Context.MaterialId.GetValueOrDefault();
            // An order-less context gets an empty Ordre and leaves _orderId at 0.
            if (!Context.OrderId.HasValue)
            {
                _order = new Dal.Models.Ordre();
            }
            else
            {
                _orderId = Context.OrderId.Value;
                _order = _orderManager.GetOrder(_orderId);
            }
        }

        private void SetupLayoutBasedOnMode()
        {
            switch (Common.Mode)
            {
                case ViewMode.Add:
                case ViewMode.AddArticleWithKnownNr:
                case ViewMode.AddMiscArticle:
                case ViewMode.Copy:
                case ViewMode.CopyFromQuote:
                    Title = Common_Add;
                    break;
                case ViewMode.MoveToAnotherOrder:
                    Title = MenuItem_Move;
                    break;
                case ViewMode.Edit:
                    Title = Common_Edit;
                    break;
                case ViewMode.View:
                default:
                    Title = Common_View;
                    break;
            }
        }

        private void OnScanSerialNumberFinished(ScanResult result)
        {
            var text = result?.Text;
            // Blank scans are ignored.
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            SerialNumber = text;
            // A scanned serial number implies at least one unit, so a zero quantity becomes 1.
            if (ActualQuantity == 0)
            {
                ActualQuantity = 1;
            }
        }

        private async Task OnLookUpArticleCommand(bool useArticleNo2)
        {
            var articleNumber = ArticleNumber;
            // An empty or whitespace number does nothing and shows no message.
            if (string.IsNullOrWhiteSpace(articleNumber))
            {
                return;
            }

            var model = _materialHelperManager.FindMaterialInMultipleSources(articleNumber, 0, useArticleNo2, false);

            if (model != null)
            {
                // A lookup by secondary number replaces the field with the primary number, which
                // reruns the ArticleNumber setter.
                if (useArticleNo2)
                {
                    ArticleNumber = model.ArticleNumber;
                }

                Description = model.Description;
                Unit = model.Unit;
                Model = model;

                Common.PricingInfoSettings.DefaultCustomerPriceValue = model.CustomerPrice;
                Common.PricingInfoSettings.PriceBasis = model.CustomerPrice;
                Common.PricingInfoSettings.CostPriceValue = model.CostPrice;
                _articleNumber2 = model.ArticleNumber2;
            }
            else
            {
                await Dialog.ShowMessage(MaterialEdit_NoMatchesFound);
            }

            // Raised on both outcomes, since a match may have changed Unit.
            OnPropertyChanged(nameof(ActualQuantityLabel));
        }

        private async Task OnScanArticleNumberFinished(ScanResult result)
        {
            var text = result?.Text;
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            // Setting the number first runs the setter's recalculation and picker rebuild. The
            // lookup then passes useArticleNo2 true, so a match replaces it with the primary
            // number.
            ArticleNumber = text;
            await OnLookUpArticleCommand(true);
        }

        private void CalculateCategoryName()
        {
            // A null or empty number clears the category, which hides the category and wastage
            // fields.
            if (!string.IsNullOrEmpty(ArticleNumber))
            {
                CategoryName = _materialManager.GetMaterialCategoryName(ArticleNumber);
            }
            else
            {
                CategoryName = null;
            }
        }

        private async Task Save()
        {
            // Validity is rechecked because the command may run after state has changed.
            if (!IsFormValid)
            {
                return;
            }

            // When the order's real start date can be set, the save runs as the dialog's callback
            // and notifications are scheduled afterwards; otherwise it saves directly.
            if (await _orderManager.TrySetRealStartDateForOrderAsync(_orderId, true, _syncHelper, Dialog))
            {
                await SetRealStartDateHelper.ShowSetRealStartDateDialog(Dialog, _orderId, async () =>
                {
                    await SaveMaterial();
                });
                _eventNotificationService.ScheduleNotifications();
            }
            else
            {
                await SaveMaterial();
            }
        }

        private async Task SaveMaterial()
        {
            var actualQuantityBeforeSave = 0d;

            // Blank and search-based adds have no model yet, so one is created.
            if (_currentMaterialModel == null)
            {
                _currentMaterialModel = new MaterialItemModel();
            }

            // The stored actual quantity is captured before it is overwritten below, and passed to
            // SaveOrderMaterial; it stays 0 for new lines.
            if (Common.Mode == ViewMode.Edit || Common.Mode == ViewMode.MoveToAnotherOrder)
            {
                if (_currentMaterialModel != null)
                {
                    actualQuantityBeforeSave = _currentMaterialModel.ActualQuantity;
                }
            }

            _currentMaterialModel.ArticleNumber = ArticleNumber;
            _currentMaterialModel.Description = Description;

            _currentMaterialModel.ActualQuantity = ActualQuantity;
            // A null selection also enters this branch (null != 0) and writes 0. Otherwise Edit
            // and Move keep the stored delta store, and all other modes clear it.
            if (DeltaStoreVisible && DeltaStoreSelected?.Id != 0)
            {
                _currentMaterialModel.FR_DeltaStore = DeltaStoreSelected?.Id ?? 0;
            }
            else if (Common.Mode != ViewMode.Edit && Common.Mode != ViewMode.MoveToAnotherOrder)
            {
                _currentMaterialModel.FR_DeltaStore = 0;
            }

            _currentMaterialModel.Wastage = WastageVisible ? Wastage : 0;
            // Misc articles and empty selections save store 0.
            _currentMaterialModel.StoreNumber = StoreSelected != null && !IsMiscArticle ? StoreSelected.Id : 0;

            // Same condition as the StoreEnabled exception: a planned line with a used quantity
            // and no original store is marked completed.
            if (PlannedQuantity != 0 && ActualQuantity != 0 && _originalStore == 0)
            {
                Completed = true;
            }

            // An article-package supplier is kept. Otherwise a positive selected supplier wins,
            // and a remaining 0 becomes the preferred supplier except for misc adds.
            if (_currentMaterialModel.FK_Supplier == SharedConstants.ArticlePackageSupplier ||
                (Context?.SearchItem != null && Context.SearchItem.FrSupplier == SharedConstants.ArticlePackageSupplier))
            {
                _currentMaterialModel.FK_Supplier = SharedConstants.ArticlePackageSupplier;
            }
            else
            {
                if ((Common.SupplierSelected?.Id ?? 0) > 0)
                {
                    _currentMaterialModel.FK_Supplier = Common.SupplierSelected?.Id ?? 0;
                }

                if (_currentMaterialModel.FK_Supplier == 0)
                {
                    if (!Common.Mode.Equals(ViewMode.AddMiscArticle))
                    {
                        _currentMaterialModel.FK_Supplier = _settingsManager.GetSettings().ForetrukketGrossist;
                    }
                }
            }

            _currentMaterialModel.Reference = Common.Reference;
            if (string.IsNullOrEmpty(Unit))
            {
                _currentMaterialModel.Unit = Common_UnitOfMeasure_EA;
            }
            else
            {
                _currentMaterialModel.Unit = Unit;
            }

            // Prices come from Common, which may be the instance returned by the "other"
            // sublayout.
            _currentMaterialModel.AgreedPrice = Common.PricingInfoSettings.IsAgreedPriceChecked;
            _currentMaterialModel.CustomerPrice = Common.PricingInfoSettings.CustomerPriceValue;
            _currentMaterialModel.CostPrice = Common.PricingInfoSettings.CostPriceValue;
            _currentMaterialModel.PriceDiscount = Common.PricingInfoSettings.PriceDiscount;
            _currentMaterialModel.BasisPrice = Common.PricingInfoSettings.PriceBasis;
            _currentMaterialModel.Vat = Common.PricingInfoSettings.VatValue;
            _currentMaterialModel.IncludeVAT = false;
            _currentMaterialModel.Completed = Completed;
            _currentMaterialModel.Date = Common.Date;
            _currentMaterialModel.SerialNumber = SerialNumber;
            _currentMaterialModel.Reference = Common.Reference;
            _currentMaterialModel.Grouping1 = GroupingsBindableModel.Level1Value ?? string.Empty;
            _currentMaterialModel.Grouping2 = GroupingsBindableModel.Level2Value ?? string.Empty;
            _currentMaterialModel.Grouping3 = GroupingsBindableModel.Level3Value ?? string.Empty;
            _currentMaterialModel.OrderId = _orderId;
            _currentMaterialModel.Locked = 0;
            _currentMaterialModel.ArticleNumber2 = _articleNumber2;
            // A nonzero equipment id is stored and remembered as last used for this order. An id
            // of 0 falls back to the order's installation when the context has an order id.
            if (EquipmentPickerViewModel.SelectedEquipment.Value != null)
            {
                _currentMaterialModel.InstallationId = EquipmentPickerViewModel.SelectedEquipment.Value.Id;

                if (_currentMaterialModel.InstallationId != 0)
                {
                    _sharedPreferences.LastUsedEquipmentId = new LastUsedEquipmentModel(
                        EquipmentPickerViewModel.SelectedEquipment.Value.Id,
                        _orderId);
                }
                else if (Context.OrderId.HasValue)
                {
                    var orderModel = _orderManager.GetOrderModel(Context.OrderId.Value);
                    if (orderModel != null)
                    {
                        _currentMaterialModel.InstallationId = orderModel.InstallationID;
                    }
                }
            }

            // Set only in Copy mode; blank fields are filled from the original.
            if (_originalMaterialModel != null)
            {
                if (string.IsNullOrEmpty(_currentMaterialModel.ArticleNumber2))
                {
                    _currentMaterialModel.ArticleNumber2 = _originalMaterialModel.ArticleNumber2 ?? "";
                }

                if (string.IsNullOrEmpty(_currentMaterialModel.ItemGroup))
                {
                    _currentMaterialModel.ItemGroup = _originalMaterialModel.ItemGroup ?? "";
                }
            }

            // View is not listed, so no save call is made for it.
            if (Common.Mode == ViewMode.Add || Common.Mode == ViewMode.AddMiscArticle ||
                Common.Mode == ViewMode.AddArticleWithKnownNr || Common.Mode == ViewMode.Copy ||
                Common.Mode == ViewMode.CopyFromQuote || Common.Mode == ViewMode.MoveToAnotherOrder ||
                Common.Mode == ViewMode.Edit)
            {
                _materialManager.SaveOrderMaterial(_currentMaterialModel, actualQuantityBeforeSave, true,
                    Context.QuoteMaterialId,
                    Context.ForceToCreateNewRecord);
            }

            if (_currentMaterialModel.StoreNumber > 0)
            {
                // GetPreselectedStore reads this value for the next Add.
                _sharedPreferences.LastUsedStoreId = _currentMaterialModel.StoreNumber;
            }

            GroupingsBindableModel.SaveLastUsedGroupingValuesForOrder(_sharedPreferences,
                _currentMaterialModel.OrderId);
            // When ForceToCreateNewRecord is set (only the MoveToAnotherOrder factory sets it),
            // the result carries the context's material id; otherwise 0.
            await Navigation.NavigateBackAsync(new ScreenResult(_currentMaterialModel,
                Context.ForceToCreateNewRecord ? Context.MaterialId.Value : 0));
        }

        public Task ReactivateAsync(MaterialDetailsCommonViewModel result)
        {
            // The subscription moves to the returned instance so exactly one Common is observed;
            // if the same instance comes back, the unsubscribe and resubscribe still leave a
            // single handler.
            Common.IsValidChanged -= OnCommonIsValidChanged;
            result.IsValidChanged += OnCommonIsValidChanged;

            // Main-form visibility is reapplied and DictionarySupport recreated before the
            // instance becomes Common and its validity is re-evaluated.
            result.PricingInfoSettings.IsVisible = OtherFieldsVisibleOnMainForm;
            result.DictionarySupport = new DictionarySupport(Navigation);
            Common = result;
            Common.EvaluateIsValid();
            IsMaterialOtherFormInvalid = !Common.IsValid;

            return Task.FromResult(false);
        }

        public async Task ReactivateAsync(ScanResult result)
        {
            if (_doScanFor == ScanForArticlenumber)
            {
                await OnScanArticleNumberFinished(result);
            }
            else if (_doScanFor == ScanForSerialnumber)
            {
                OnScanSerialNumberFinished(result);
            }
            else
            {
                // With no command-started scan, the target is inferred: only the article field
                // means article, only the serial field means serial, and both ask the user. The
                // serial test uses SerialNumberVisible alone.
                var articleNoVisibleAndEnabled = ArticleNumberVisible && ArticleNumberEnabled;
                var serialNoVisibleAndEnabled = SerialNumberVisible;

                if (Common.IsEditable && (articleNoVisibleAndEnabled || serialNoVisibleAndEnabled))
                {
                    if (articleNoVisibleAndEnabled && !serialNoVisibleAndEnabled)
                    {
                        await OnScanArticleNumberFinished(result);
                    }
                    else if (!articleNoVisibleAndEnabled && serialNoVisibleAndEnabled)
                    {
                        OnScanSerialNumberFinished(result);
                    }
                    else
                    {
                        //an nfc scan can't tell which field it belongs to,
                        //so the user chooses between the article number field and the serial number field
                        var menuArguments = new MenuParameters(MenuId.MaterialDetailsNFCScanningMenu, true);
                        // The menu is shown only if it has items; the choice is handled by
                        // HandleNFCScanningMenu with the same result.
                        var menuItems = _menuController.GetMenuItems(menuArguments);
                        if (menuItems.Length > 0)
                        {
                            var parameters = new MenuInitializeParameters(menuItems,
                                m => HandleNFCScanningMenu(m.MenuId, result));
                            await Dialog.ShowPopupAsync<MenuPopupViewModel, MenuInitializeParameters>(parameters,
                                PopupStyles.Menu(menuItems.Length));
                        }
                    }
                }
            }

            // Cleared so the next scan that no command started goes through inference.
            _doScanFor = null;
        }

        public async Task HandleNFCScanningMenu(MenuItemModelId menuItemId, ScanResult result)
        {
            // Any other menu id is ignored.
            switch (menuItemId)
            {
                case MenuItemModelId.MaterialDetailsNFCScanningMenuItemNr:
                    await OnScanArticleNumberFinished(result);
                    break;
                case MenuItemModelId.MaterialDetailsNFCScanningMenuSerialNr:
                    OnScanSerialNumberFinished(result);
                    break;
            }
        }

        /// <summary>
        /// Built only through the factories because the setters are private; each factory sets Mode
        /// plus the ids that mode needs.
        /// </summary>
        public class NavigationData
        {
            public int? OrderId { get; private set; }

            public int? MaterialId { get; private set; }

            public int InstallationId { get; private set; }
            
            public string ItemNr { get; private set; }

            public ViewMode Mode { get; private set; }

            public BaseMaterialSearchItemViewModel SearchItem { get; private set; }

            public MaterialItemModel Model { get; private set; }

            public int QuoteMaterialId { get; private set; }

            public bool ForceToCreateNewRecord { get; private set; }

            public static NavigationData Edit(int materialId, int orderId)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Mode = ViewMode.Edit
                };
            }

            public static NavigationData View(int materialId, int orderId)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Mode = ViewMode.View
                };
            }

            /// <summary>
            /// Carries the search result and the installation used for the equipment picker.
            /// </summary>
            public static NavigationData Add(int orderId, int installationId,
                BaseMaterialSearchItemViewModel searchModel)
            {
                return new NavigationData
                {
                    OrderId = orderId,
                    SearchItem = searchModel,
                    Mode = ViewMode.Add,
                    InstallationId = installationId
                };
            }

            public static NavigationData AddMiscellaneous(int orderId, int installationId)
            {
                return new NavigationData
                {
                    OrderId = orderId,
                    Mode = ViewMode.AddMiscArticle,
                    InstallationId = installationId
                };
            }
            
            /// <summary>
            /// ItemNr drives the item-number branch of initialization.
            /// </summary>
            public static NavigationData AddWithNumber(int orderId, int installationId, string itemNr)
            {
                return new NavigationData
                {
                    OrderId = orderId,
                    Mode = ViewMode.AddArticleWithKnownNr,
                    InstallationId = installationId,
                    ItemNr = itemNr
                };
            }

            public static NavigationData Copy(int materialId, int orderId)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Mode = ViewMode.Copy
                };
            }

            /// <summary>
            /// ForceToCreateNewRecord is passed to SaveOrderMaterial and decides which id the
            /// ScreenResult returns.
            /// </summary>
            public static NavigationData MoveToAnotherOrder(int materialId, int orderId, bool forceToCreateNewRecord)
            {
                return new NavigationData
                {
                    MaterialId = materialId,
                    OrderId = orderId,
                    Mode = ViewMode.MoveToAnotherOrder,
                    ForceToCreateNewRecord = forceToCreateNewRecord
                };
            }

            /// <summary>
            /// Sets no MaterialId; initialization uses Model directly because the mode is
            /// CopyFromQuote, and QuoteMaterialId goes to SaveOrderMaterial.
            /// </summary>
            public static NavigationData CopyFromQuote(MaterialItemModel model, int quoteMaterialId)
            {
                return new NavigationData
                {
                    Model = model,
                    OrderId = model.OrderId,
                    Mode = ViewMode.CopyFromQuote,
                    QuoteMaterialId = quoteMaterialId,
                };
            }
        }

        public class ScreenResult
        {
            /// <summary>
            /// Cancel passes a null model and 0; SaveMaterial passes the saved model and, when
            /// forced, the context's material id.
            /// </summary>
            public ScreenResult(MaterialItemModel currentMaterialModel, int idForNegativeRecord)
            {
                CurrentMaterialModel = currentMaterialModel;
                IdForNegativeRecord = idForNegativeRecord;
            }

            public MaterialItemModel CurrentMaterialModel { get; }

            public int IdForNegativeRecord { get; }
        }
    }
}
