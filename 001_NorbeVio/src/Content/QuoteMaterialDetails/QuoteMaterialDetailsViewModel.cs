/*
 * Drives a screen for adding, editing, copying or viewing one material line of a quote, with the
 * mode and ids coming from NavigationData. OnInitializeAsync builds the grouping settings, loads
 * the supplier list and fills a PricingInfoViewModel, either from the saved material, from a
 * search result or as a blank miscellaneous line. Validity changes from the article number, the
 * pricing view model and the grouping editor all go through ValidateForm, which sets IsValid and
 * refreshes the submit command. Save maps the fields into a QuoteMaterialModel for the material
 * manager and then navigates back. A scanned barcode comes back through ReactivateAsync, which
 * fills the article number and runs the article lookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.MaterialSearch.Base;
using NorbeVio.Content.Test;
using NorbeVio.Controls.Form;
using NorbeVio.Controls.Form.Groupings;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Validation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Shared.Pricing;
using Newtonsoft.Json;

namespace NorbeVio.Content.QuoteMaterialDetails
{
    /// <summary>
    /// Implementing IAcceptsResult&lt;ScanResult&gt; is how the barcode screen opened by
    /// ScanArticleNumberCommand hands its result back, through ReactivateAsync.
    /// </summary>
    public class QuoteMaterialDetailsViewModel : ContentViewModel<QuoteMaterialDetailsViewModel.NavigationData>,
        IAcceptsResult<ScanResult>
    {
        #region Nested classes

        /// <summary>
        /// The constructor is private, so each instance comes from a factory that pairs a mode with
        /// the ids that mode needs. AddMiscellaneous reuses Mode.Add with no search item, and
        /// OnInitializeAsync treats that as a blank miscellaneous line.
        /// </summary>
        public class NavigationData
        {
            private NavigationData(Mode mode, int quoteId, BaseMaterialSearchItemViewModel searchItem = null,
                int? quoteMaterialId = null)
            {
                QuoteMaterialId = quoteMaterialId;
                Mode = mode;
                QuoteId = quoteId;
                SearchItem = searchItem;
            }

            /// <summary>
            /// This is null for Add, AddMiscellaneous and AddWithNumber. OnInitializeAsync reads
            /// .Value for Edit, Copy and ReadOnly, so those factories must be the ones that supply
            /// it.
            /// </summary>
            public int? QuoteMaterialId { get; }
            public Mode Mode { get; }
            public int QuoteId { get; }
            public BaseMaterialSearchItemViewModel SearchItem { get; }

            public static NavigationData Add(int quoteId, BaseMaterialSearchItemViewModel searchItem)
            {
                return new NavigationData(Mode.Add, quoteId, searchItem);
            }

            public static NavigationData AddMiscellaneous(int quoteId)
            {
                return new NavigationData(Mode.Add, quoteId);
            }

            public static NavigationData AddWithNumber(int quoteId)
            {
                return new NavigationData(Mode.AddWithNumber, quoteId);
            }

            public static NavigationData Edit(int quoteId, int quoteMaterialId)
            {
                return new NavigationData(Mode.Edit, quoteId, quoteMaterialId: quoteMaterialId);
            }

            public static NavigationData View(int quoteId, int quoteMaterialId)
            {
                return new NavigationData(Mode.ReadOnly, quoteId, quoteMaterialId: quoteMaterialId);
            }

            public static NavigationData Copy(int quoteId, int quoteMaterialId)
            {
                return new NavigationData(Mode.Copy, quoteId, quoteMaterialId: quoteMaterialId);
            }
        }

        #endregion

        #region Variables

        /// <summary>
        /// JsonIgnore keeps the injected services out of any JSON serialization of this view model;
        /// the form fields below are left serializable.
        /// </summary>
        [JsonIgnore]
        private readonly IQuoteOrderMaterialManager _quoteOrderMaterialManager;

        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;

        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        [JsonIgnore]
        private readonly IMaterialHelperManager _materialHelperManager;

        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;

        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;

        private bool _isEditable;

        private Validatable<string> _articleNumber;

        private string _description;

        /// <summary>
        /// This is nullable so "never set" can be told apart, but ActualQuantity reports 0 until a
        /// value arrives.
        /// </summary>
        private double? _actualQuantity;

        private PricingInfoViewModel _pricingInfoSettings;

        private bool _isGroupingValid;

        private GroupingsEditorPropertyModel _groupingsBindableModel;

        private SupplierItemModel _supplierSelected;

        private List<SupplierItemModel> _supplierItems;

        #endregion

        #region Events

        /// <summary>
        /// This is raised from OnInitializeAsync, so a handler has to be attached before
        /// initialization runs or the prompt is missed.
        /// </summary>
        public event EventHandler SelectActualQuantity;

        #endregion

        #region Constructors

        public QuoteMaterialDetailsViewModel(IQuoteOrderMaterialManager quoteOrderMaterialManager,
            ISettingsManager settingsManager,
            ITerminologyManager terminologyManager,
            IQuoteOrderManager quoteOrderManager,
            IMaterialHelperManager materialHelperManager,
            ISharedPreferences sharedPreferences)
        {
            _quoteOrderMaterialManager = quoteOrderMaterialManager;
            _settingsManager = settingsManager;
            _terminologyManager = terminologyManager;
            _quoteOrderManager = quoteOrderManager;
            _materialHelperManager = materialHelperManager;
            _sharedPreferences = sharedPreferences;
            CancelCommand = new CustomCommand(async () => await Navigation.NavigateBackAsync());
            // The predicate reads IsValid, and ValidateForm raises CanExecuteChanged after every
            // recomputation, so the submit button follows form validity.
            SubmitCommand = new CustomCommand(async () => await Save(), () => IsValid);
            // The manual lookup passes false for the second-article-number search, while the scan
            // path in ReactivateAsync passes true.
            LookUpArticleCommand = new CustomCommand(() => OnLookUpArticleCommand(false));
            DictionarySupport = new DictionarySupport(Navigation);
            // The scanner is opened with a null context; its result returns through
            // ReactivateAsync rather than through this command.
            ScanArticleNumberCommand =
                new CustomCommand(async () => await Navigation.NavigateToAsync<ScanBarcodeViewModel, NullContext>(null));
            // The article number is required to be non-empty. Any change in its validity
            // revalidates the whole form, and any change in its value goes to
            // ArticleNumberChanged.
            ArticleNumber = new Validatable<string>()
                .AddRule(new IsNotNullOrEmptyRule<string>());
            ArticleNumber.SubscribeValidityChange(ValidateForm);
            ArticleNumber.ValueChanged += ArticleNumberChanged;
        }


        #endregion

        #region Logic

        /// <summary>
        /// This does nothing outside AddWithNumber. In the other modes the number is filled while
        /// PricingInfoSettings is still null during initialization, so this early return also keeps
        /// the handler away from that null.
        /// </summary>
        private void ArticleNumberChanged(object sender, string value)
        {
            if (Context.Mode == Mode.AddWithNumber)
            {
                // Clearing the number replaces the pricing view model with a fresh one, dropping
                // any looked-up prices. The fresh one is subscribed to ValidateForm so its
                // validity changes keep the submit state current.
                var isMiscellaneousArticle = String.IsNullOrEmpty(value);
                if (isMiscellaneousArticle)
                {
                    PricingInfoSettings = new PricingInfoViewModel(Navigation, _settingsManager,
                        PricingSourceType.Material, PricingModeType.Quote);
                    PricingInfoSettings.SubscribeValidityChange(ValidateForm);
                }

                // A non-empty number keeps the current pricing object and only clears the
                // miscellaneous flag. Prices are refreshed only by a later lookup.
                PricingInfoSettings.IsMiscellaneousArticle = isMiscellaneousArticle;
                ValidateForm();
            }
        }

        #endregion

        #region Commands

        public ICommand SubmitCommand { get; }
        public ICommand CancelCommand { get; }
        public ICommand LookUpArticleCommand { get; }
        public ICommand ScanArticleNumberCommand { get; }

        #endregion

        #region Public properties

        public bool IsEditable
        {
            get => _isEditable;
            set => SetField(ref _isEditable, value);
        }

        public Validatable<string> ArticleNumber
        {
            get => _articleNumber;
            set => SetField(ref _articleNumber, value);
        }

        /// <summary>
        /// In AddWithNumber the field always shows. In every other mode it shows only when the
        /// number passes its non-empty rule, so a saved miscellaneous line without a number hides
        /// it. Before Context is set, only the rule decides.
        /// </summary>
        public bool ArticleNumberVisible => Context != null && Context.Mode.Equals(Mode.AddWithNumber)
                                                ? true
                                                : ArticleNumber.IsValid;

        public bool ArticleNumberEnabled => Context != null && Context.Mode == Mode.AddWithNumber;

        /// <summary>
        /// Outside AddWithNumber, visibility already requires validity, so this can be true only in
        /// AddWithNumber while the number is empty.
        /// </summary>
        public bool ArticleNumberInvalid => ArticleNumberVisible && !ArticleNumber.IsValid;

        public bool ArticleNumberVisibleAndEnabled => ArticleNumberVisible && ArticleNumberEnabled;

        public string Description
        {
            get => _description;
            set => SetField(ref _description, value);
        }

        public IDictionarySupport DictionarySupport { get; }

        public double ActualQuantity
        {
            get => _actualQuantity ?? 0;
            set => SetField(ref _actualQuantity, value);
        }

        /// <summary>
        /// Unit raises no change notification, so the lookup raises ActualQuantityLabel itself
        /// after it changes Unit.
        /// </summary>
        public string ActualQuantityLabel =>
            $"{SharedStrings.Common_Quantity} ({TextFormatters.GetMaterialUnitForUI(Unit, false)})";

        public string Unit { get; set; }

        /// <summary>
        /// The private setter copies the inverse of IsEditable into IsReadOnly whenever a new
        /// non-null instance is set. This is why OnInitializeAsync sets IsEditable before assigning
        /// this. Changing IsEditable later does not update an existing instance.
        /// </summary>
        public PricingInfoViewModel PricingInfoSettings
        {
            get => _pricingInfoSettings;
            private set
            {
                if (SetField(ref _pricingInfoSettings, value) && _pricingInfoSettings != null)
                {
                    _pricingInfoSettings.IsReadOnly = !IsEditable;
                }
            }
        }

        public FindMaterialModel Model { get; set; }

        /// <summary>
        /// A change here triggers revalidation; this value is the only input to the grouping part
        /// of IsFormValid.
        /// </summary>
        public bool IsGroupingValid
        {
            get => _isGroupingValid;
            set
            {
                if (SetField(ref _isGroupingValid, value))
                {
                    ValidateForm();
                }
            }
        }

        public GroupingsEditorPropertyModel GroupingsBindableModel
        {
            get => _groupingsBindableModel;
            set => SetField(ref _groupingsBindableModel, value);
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
                // SupplierVisible is computed from this list, so its change is raised here
                // alongside the list change.
                if (SetField(ref _supplierItems, value))
                {
                    OnPropertyChanged(nameof(SupplierVisible));
                }
            }
        }

        /// <summary>
        /// This reads settings on every get and is not notified when IsEditable changes, so
        /// OnInitializeAsync raises it explicitly.
        /// </summary>
        public bool SupplierEnabled => !_settingsManager.GetSettings().UsePreferredSupplier && IsEditable;

        public bool SupplierVisible => SupplierItems != null && SupplierItems.Any();

        #endregion

        #region Public methods

        /// <summary>
        /// With UsePreferredSupplier on, the preferred supplier from settings wins over the given
        /// id. Otherwise the given id is used, and the preferred supplier only when the id is null.
        /// For example, with the setting off and supplierId 7 the item with Id 7 is picked. If no
        /// item matches, the selection becomes null. SupplierItems must already be loaded.
        /// </summary>
        private void GetPreselectedSupplier(int? supplierId)
        {
            var preferredSupplier = _settingsManager.GetSettings().ForetrukketGrossist;
            if (_settingsManager.GetSettings().UsePreferredSupplier)
            {
                SupplierSelected = SupplierItems.FirstOrDefault(i => i.Id == preferredSupplier);
            }
            else if (supplierId != null)
            {
                SupplierSelected = SupplierItems.FirstOrDefault(i => i.Id == supplierId);
            }
            else
            {
                SupplierSelected = SupplierItems.FirstOrDefault(i => i.Id == preferredSupplier);
            }
        }

        private async Task Save()
        {
            if (IsValid)
            {
                // Copy sends Id 0, like the add modes whose QuoteMaterialId is null. Only Edit and
                // ReadOnly keep the loaded id.
                var quoteMaterialId = Context.Mode == Mode.Copy ? 0 : Context.QuoteMaterialId ?? 0;

                var newQuoteMaterialModel = new QuoteMaterialModel
                {
                    Id = quoteMaterialId,
                    QuoteId = Context.QuoteId,
                    AgreedPrice = PricingInfoSettings.IsAgreedPriceChecked,
                    BasisPrice = PricingInfoSettings.PriceBasis,
                    Vat = PricingInfoSettings.VatValue,
                    Description = Description,
                    Quantity = ActualQuantity,
                    Unit = Unit,
                    ArticleNumber = ArticleNumber.Value,
                    Grouping1 = GroupingsBindableModel.Level1Value,
                    Grouping2 = GroupingsBindableModel.Level2Value,
                    Grouping3 = GroupingsBindableModel.Level3Value,
                    SupplierId = SupplierSelected?.Id ?? 0,
                    BasisPriceOrigin = (EPriceOriginMaterial)PricingInfoSettings.PriceOrigin,
                    CostOrigin = (EPriceOriginMaterial)PricingInfoSettings.CostOrigin,
                    DiscountOrigin = (EPriceOriginMaterial)PricingInfoSettings.DiscountOrigin,
                    CostPrice = PricingInfoSettings.CostPriceValue,
                    CustomerPrice = PricingInfoSettings.CustomerPriceValue,
                    PriceDiscount = PricingInfoSettings.PriceDiscount
                };

                // An empty or null unit is saved as the localized "each" unit string instead.
                if (string.IsNullOrEmpty(newQuoteMaterialModel.Unit))
                {
                    newQuoteMaterialModel.Unit = SharedStrings.Common_UnitOfMeasure_EA;
                }


                _quoteOrderMaterialManager.SaveQuoteMaterialModel(newQuoteMaterialModel);
            }

            // Navigation back happens whether or not the form was valid and saved.
            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// Context must be set before this runs. All the ArticleNumber... and SupplierEnabled
        /// notifications at the end exist because those properties read Context, which the
        /// constructor could not see.
        /// </summary>
        protected override Task OnInitializeAsync()
        {
            Title = GetTitle(Context.Mode);

            // The final flag passed to the grouping settings builder is true only for Add and
            // AddWithNumber.
            var groupingsSettingsBuilder = new GroupingsSettingsBuilder(_settingsManager, false, _terminologyManager,
                _sharedPreferences);
            var groupingsModel = new GroupingsEditorPropertyModel
            {
                GroupingsSettings = groupingsSettingsBuilder.BuildGroupingsSetting(
                    _quoteOrderManager.GetQuoteOrder(Context.QuoteId),
                    Context.Mode.Equals(Mode.Add) ||
                    Context.Mode.Equals(Mode.AddWithNumber))
            };

            // This is set before the pricing view model is assigned, so the PricingInfoSettings
            // setter picks up the right read-only state.
            IsEditable = Context.Mode != Mode.ReadOnly;
            // The supplier list has to exist before any GetPreselectedSupplier call below.
            SupplierItems = _quoteOrderMaterialManager.GetSuppliersForPicker();

            var pricingSettings = new PricingInfoViewModel(Navigation, _settingsManager, PricingSourceType.Material,
                PricingModeType.Quote);
            // Edit, Copy and ReadOnly load the saved line, so QuoteMaterialId must be non-null in
            // these modes.
            if (Context.Mode != Mode.Add && Context.Mode != Mode.AddWithNumber)
            {
                int quoteMaterialId = Context.QuoteMaterialId.Value;
                var model = _quoteOrderMaterialManager.GetQuoteMaterialModel(quoteMaterialId);
                ArticleNumber.Value = model.ArticleNumber;
                Description = model.Description;
                ActualQuantity = model.Quantity;
                Unit = model.Unit;
                pricingSettings.IsAgreedPriceChecked = model.AgreedPrice;
                pricingSettings.CustomerPriceValue = model.CustomerPrice;
                // For an agreed-price line with a non-zero basis price, the basis price becomes
                // the default customer price; otherwise the stored customer price is used. For
                // example, agreed with basis 120 and customer 100 gives 120, while basis 0 gives
                // 100.
                pricingSettings.DefaultCustomerPriceValue = model.BasisPrice != 0 && model.AgreedPrice
                    ? model.BasisPrice
                    : model.CustomerPrice;
                pricingSettings.CostPriceValue = model.CostPrice;
                pricingSettings.PriceBasis = model.BasisPrice;
                // An agreed-price line loads with no discount, whatever discount was stored.
                pricingSettings.PriceDiscount = model.AgreedPrice ? 0 : model.PriceDiscount;
                pricingSettings.PriceOrigin = (int)model.BasisPriceOrigin;
                pricingSettings.CostOrigin = (int)model.CostOrigin;
                pricingSettings.DiscountOrigin = (int)model.DiscountOrigin;
                // A stored VAT of 0 leaves the pricing view model's own default VAT in place.
                if (model.Vat != 0)
                {
                    pricingSettings.VatValue = model.Vat;
                }

                groupingsModel.Level1Value = model.Grouping1;
                groupingsModel.Level2Value = model.Grouping2;
                groupingsModel.Level3Value = model.Grouping3;
                GetPreselectedSupplier(model.SupplierId);
            }
            else
            {
                if (Context.Mode == Mode.Add && Context.SearchItem != null)
                {
                    // The quantity prompt is requested only when the local PlukkAnt setting is 0.
                    if (_settingsManager.GetSettingsLocal().PlukkAnt == 0)
                    {
                        this.SelectActualQuantity?.Invoke(this, EventArgs.Empty);
                    }

                    var searchItem = Context.SearchItem;
                    ArticleNumber.Value = searchItem.ArticleNumber;
                    Description = searchItem.Description;
                    Unit = searchItem.Inner.Entity.Enhet;
                    pricingSettings.CostPriceValue = searchItem.Inner.CostPrice;
                    pricingSettings.PriceBasis = searchItem.Inner.Price;
                    pricingSettings.DefaultCustomerPriceValue = searchItem.Inner.Price;
                    GetPreselectedSupplier(searchItem.FrSupplier);
                }
                else
                {
                    // This covers AddMiscellaneous and AddWithNumber, which start as
                    // miscellaneous. The supplier falls back to the preferred supplier from
                    // settings.
                    pricingSettings.IsMiscellaneousArticle = true;
                    GetPreselectedSupplier(null);
                }

                // New lines start with all three grouping levels set to empty strings.
                groupingsModel.Level1Value = string.Empty;
                groupingsModel.Level2Value = string.Empty;
                groupingsModel.Level3Value = string.Empty;
            }

            // The pricing object is filled completely before it is published and subscribed, so
            // its initial setup does not trigger ValidateForm through this subscription.
            PricingInfoSettings = pricingSettings;
            PricingInfoSettings.SubscribeValidityChange(ValidateForm);


            OnPropertyChanged(nameof(ArticleNumberVisible));
            OnPropertyChanged(nameof(ArticleNumberEnabled));
            OnPropertyChanged(nameof(ArticleNumberVisibleAndEnabled));
            OnPropertyChanged(nameof(SupplierEnabled));

            // The grouping model is published last, and then the initial IsValid is computed.
            // IsGroupingValid starts false, so the form stays invalid until that property is set
            // to true.
            this.GroupingsBindableModel = groupingsModel;
            ValidateForm();

            return Task.CompletedTask;
        }

        /// <summary>
        /// A blank or whitespace-only scan is ignored. Otherwise the number is set, which runs
        /// ArticleNumberChanged in AddWithNumber, and a lookup follows that also searches the
        /// second article number.
        /// </summary>
        public async Task ReactivateAsync(ScanResult result)
        {
            var barcode = result.Text;
            if (!string.IsNullOrWhiteSpace(barcode))
            {
                ArticleNumber.Value = barcode;
                await OnLookUpArticleCommand(true);
            }
        }

        #endregion

        #region Private methods

        /// <summary>
        /// A blank number skips everything. A match overwrites the description, unit and the
        /// default customer, basis and cost prices, and clears the miscellaneous flag. A miss shows
        /// a message and marks the line miscellaneous, leaving the earlier description and prices
        /// unchanged. The quantity label is refreshed in both cases.
        /// </summary>
        private async Task OnLookUpArticleCommand(bool useArticleNo2)
        {
            var articleNumberValidatable = ArticleNumber;
            if (!string.IsNullOrWhiteSpace(articleNumberValidatable.Value))
            {
                var material =
                    _materialHelperManager.FindMaterialInMultipleSources(articleNumberValidatable.Value, 0,
                        useArticleNo2, false);

                if (material != null)
                {
                    Description = material.Description;
                    Unit = material.Unit;
                    PricingInfoSettings.DefaultCustomerPriceValue = material.CustomerPrice;
                    PricingInfoSettings.PriceBasis = material.CustomerPrice;
                    PricingInfoSettings.CostPriceValue = material.CostPrice;
                    PricingInfoSettings.IsMiscellaneousArticle = false;
                }
                else
                {
                    await Dialog.ShowMessage(SharedStrings.MaterialEdit_NoMatchesFound);
                    PricingInfoSettings.IsMiscellaneousArticle = true;
                }

                OnPropertyChanged(nameof(ActualQuantityLabel));
            }
        }

        private void ValidateForm()
        {
            IsValid = IsFormValid();
            SubmitCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// All three must hold: the pricing view model exists and is valid, the article number is
        /// valid or hidden, and the groupings are valid. For example, when editing a saved line
        /// with an empty number, ArticleNumberVisible is false, so the number rule is skipped.
        /// </summary>
        private bool IsFormValid()
        {
            if (PricingInfoSettings?.IsValid ?? false)
            {
                if (ArticleNumber.IsValid || !ArticleNumberVisible)
                {
                    return IsGroupingValid;
                }
            }

            return false;
        }

        private string GetTitle(Mode contextMode)
        {
            switch (contextMode)
            {
                case Mode.Add:
                case Mode.AddWithNumber:
                    return SharedStrings.Common_Add;
                case Mode.Edit:
                    return SharedStrings.Common_Edit;
                case Mode.Copy:
                    return SharedStrings.Common_Copy;
                case Mode.ReadOnly:
                    return SharedStrings.Common_View;
                default:
                    // Any value not listed in Mode is rejected with an exception rather than given
                    // a default title.
                    throw new ArgumentOutOfRangeException(nameof(contextMode), contextMode, null);
            }
        }

        #endregion

        /// <summary>
        /// AddWithNumber is the only mode in which the article number field is enabled for typing,
        /// and the only mode ArticleNumberChanged acts on.
        /// </summary>
        public enum Mode
        {
            Add,
            Edit,
            Copy,
            ReadOnly,
            AddWithNumber
        }
    }
}
