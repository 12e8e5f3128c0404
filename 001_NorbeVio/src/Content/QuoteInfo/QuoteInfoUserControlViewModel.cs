/*
 * Backs a quote information screen where the user picks how the quote is priced, which grouping
 * drives the price, a fixed price, the validity date, the recipient, payment terms and the level
 * of document detail. OnInitializeAsync reads the mode from the navigation context. Outside wizard
 * mode it loads the stored quote order and starts the child info bar, then runs the initializers
 * in a fixed order that seeds every picker. Changing the pricing type or the pricing grouping
 * re-runs validation, visibility, quote total and cost margin through the quote order manager.
 * Grouping lists edited on a separate screen return through HandleQuoteInfoGroupingsScreenResult,
 * and SaveToQuoteInfo copies the current state into a QuoteInfoModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;
using NorbeVio.Content.QuoteInfoGroupings;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using Unity;

namespace NorbeVio.Content.QuoteInfo
{
    /// <summary>
    /// View model whose navigation context is NavigationData, which supplies the mode plus either a
    /// quote id (view and edit) or contact details and a category id (wizard).
    /// </summary>
    public class QuoteInfoUserControlViewModel : ContentViewModel<QuoteInfoUserControlViewModel.NavigationData>
    {
        #region constants

        /// <summary>
        /// Number of days added to DateTime.Now to give a new quote its ValidUntilDate in wizard
        /// mode; a quote started now is valid until 60 days from now.
        /// </summary>
        private const int QuoteOrderValidityPeriodDays = 60;

        #endregion

        #region fields

        /// <summary>
        /// JsonIgnore keeps the injected managers out of any JSON serialization of the view model.
        /// </summary>
        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly ICategoryManager _categoryManager;

        #endregion  
        /// <summary>
        /// quoteManager and syncManager are not stored; they are only handed to the info bar, which
        /// is created here but initialized only outside wizard mode.
        /// </summary>
        public QuoteInfoUserControlViewModel(ITerminologyManager terminologyManager,
            IQuoteOrderManager quoteOrderManager,
            ICategoryManager categoryManager,
            IQuoteManager quoteManager,
            NorbeVio.Sync.SyncManager syncManager)
        {
            _terminologyManager = terminologyManager;
            _quoteOrderManager = quoteOrderManager;
            _categoryManager = categoryManager;

            ShowGroupingsCommand = new CustomCommand(ShowGroupingsCommandHandler);

            // The info bar view model exists in every mode, so bindings to it never see null, even
            // in wizard mode where it is never initialized.
            QuoteInfoBarViewModel = new QuoteHoursAndCostsInfoBarViewModel(quoteManager, syncManager);
        }

        #region commands

        public ICommand ShowGroupingsCommand { get; set; }

        #endregion


        #region properties

        private List<PricingTypeRadioButtonModel> _pricingTypes;
        private bool _isPricingTypeEnabled;
        private bool _isPriceFromGroupingsTypeSelected;


        private bool _isViewMode;
        private bool _isWizardMode;


        public bool IsWizardMode
        {
            get => _isWizardMode;
            set => SetField(ref _isWizardMode, value);
        }


        public bool IsViewMode
        {
            get => _isViewMode;
            set => SetField(ref _isViewMode, value);
        }

        public bool IsPricingTypeEnabled
        {
            get => _isPricingTypeEnabled;
            set => SetField(ref _isPricingTypeEnabled, value);
        }

        public List<PricingTypeRadioButtonModel> PricingTypes
        {
            get => _pricingTypes;
            set => SetField(ref _pricingTypes, value);
        }
        private PricingTypeRadioButtonModel _selectedPricingType;

        /// <summary>
        /// Setting this to null would throw on the Tag access, so callers always pass one of the
        /// PricingTypes entries.
        /// </summary>
        public PricingTypeRadioButtonModel SelectedPricingType
        {
            get => _selectedPricingType;
            set
            {
                // The order of steps matters: IsPriceFromGroupingsTypeSelected must be updated
                // before ValidateGetPricePicker reads it, and the total and margin must be
                // recomputed for the new type. During the first call from InitializePricingType no
                // grouping is selected yet, so the total and margin steps skip themselves.
                if (SetField(ref _selectedPricingType, value))
                {
                    IsPriceFromGroupingsTypeSelected = _selectedPricingType.Tag == QuoteOrderPricingType.FixedPriceFromGroupings;

                    ValidateGetPricePicker();

                    RefreshFixedPriceVisibility();
                    InitializeQuoteTotal(_quoteOrderModel);
                    InitializeCostMargin(_quoteOrderModel);

                    EvaluateIsValid();
                }
            }
        }
        public bool IsPriceFromGroupingsTypeSelected
        {
            get => _isPriceFromGroupingsTypeSelected;
            set
            {
                // Only a real change refreshes the groupings visibility.
                if (SetField(ref _isPriceFromGroupingsTypeSelected, value))
                {
                    RefreshGroupingsVisibility();
                }
            }
        }

        private List<PickerItemModel> _groupingForPricingItems;
        private PickerItemModel _selectedGroupingForPricingItem;
        private List<PickerItemModel> _topGroupingForPricingItems;
        private bool _isGetPriceFromInvalid;

        public List<PickerItemModel> TopGroupingForPricingItems
        {
            get => _topGroupingForPricingItems;
            set => SetField(ref _topGroupingForPricingItems, value);
        }

        public List<PickerItemModel> GroupingForPricingItems
        {
            get => _groupingForPricingItems;
            set => SetField(ref _groupingForPricingItems, value);
        }

        public PickerItemModel SelectedGroupingForPricingItem
        {
            get => _selectedGroupingForPricingItem;
            set
            {
                // During InitializeGroupingForPricing the grouping lists are not loaded yet, so
                // RefreshGroupingsState first reports the groupings as disabled.
                // InitializeGroupings corrects this afterwards by calling RefreshGroupingsState
                // again once the lists are set.
                if (SetField(ref _selectedGroupingForPricingItem, value))
                {
                    ValidateGetPricePicker();
                    RefreshGroupingsState(_quoteOrderModel);
                    InitializeQuoteTotal(_quoteOrderModel);
                    InitializeCostMargin(_quoteOrderModel);
                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// The flag is raised only when pricing comes from groupings while the selected grouping is
        /// None. Example: a stored quote priced at FixedPrice starts with the none item selected;
        /// switching the type to FixedPriceFromGroupings raises the flag until a real grouping is
        /// picked.
        /// </summary>
        private void ValidateGetPricePicker()
        {
            IsGetPriceFromInvalid = _selectedGroupingForPricingItem != null &&
                (QuoteOrderGrouping)_selectedGroupingForPricingItem.Value == QuoteOrderGrouping.None &&
                IsPriceFromGroupingsTypeSelected;

            EvaluateIsValid();
        }

        public bool IsGetPriceFromInvalid
        {
            get => _isGetPriceFromInvalid;
            set => SetField(ref _isGetPriceFromInvalid, value);
        }

        private string _groupingsHeader;
        public string GroupingsHeader
        {
            get => _groupingsHeader;
            set => SetField(ref _groupingsHeader, value);
        }

        private bool _isGroupingsVisible;
        public bool IsGroupingsVisible
        {
            get => _isGroupingsVisible;
            set => SetField(ref _isGroupingsVisible, value);
        }

        private bool _isGroupingsEnabled;
        public bool IsGroupingsEnabled
        {
            get => _isGroupingsEnabled;
            set => SetField(ref _isGroupingsEnabled, value);
        }

        /// <summary>
        /// Loaded only outside wizard mode and null in wizard mode; the methods that use its
        /// members are guarded by IsWizardMode.
        /// </summary>
        private QuoteOrderModel _quoteOrderModel;
        private double _fixedPrice;
        private bool _isFixedPricePickerVisible;
        private bool _isFixedPriceEnabled;
        private double _quoteTotal;
        private double _costMargin;

        public double FixedPrice
        {
            get => _fixedPrice;
            set
            {
                // Cost margin depends on the fixed price, so each change recomputes it;
                // InitializeFixedPrice triggers this too.
                if (SetField(ref _fixedPrice, value))
                {
                    InitializeCostMargin(_quoteOrderModel);
                }
            }
        }

        public bool IsFixedPricePickerVisible
        {
            get => _isFixedPricePickerVisible;
            set => SetField(ref _isFixedPricePickerVisible, value);
        }

        public bool IsFixedPriceEnabled
        {
            get => _isFixedPriceEnabled;
            set => SetField(ref _isFixedPriceEnabled, value);
        }

        /// <summary>
        /// Set only outside wizard mode, so in wizard mode it stays at the double default of 0.
        /// </summary>
        public double QuoteTotal
        {
            get => _quoteTotal;
            set => SetField(ref _quoteTotal, value);
        }

        /// <summary>
        /// Like QuoteTotal, this is recomputed by the quote order manager and stays 0 in wizard
        /// mode.
        /// </summary>
        public double CostMargin
        {
            get => _costMargin;
            set => SetField(ref _costMargin, value);
        }

        private DateTime _validUntilDate;
        private string _quoteRecipientName;
        private string _quoteRecipientEmail;
        private string _quoteRecipientPhone;
        private List<PickerItemModel> _termsOfPaymentItems;
        private List<PickerItemModel> _topTermsOfPaymentItems;
        private PickerItemModel _selectedTermOfPayment;
        private bool _isSelectedTermInvalid;
        private List<PickerItemModel> _documentDetailsItems;
        private PickerItemModel _selectedDocumentDetail;

        public DateTime ValidUntilDate
        {
            get => _validUntilDate;
            set => SetField(ref _validUntilDate, value);
        }

        public String QuoteRecipientName
        {
            get => _quoteRecipientName;
            set => SetField(ref _quoteRecipientName, value);
        }

        public String QuoteRecipientEmail
        {
            get => _quoteRecipientEmail;
            set => SetField(ref _quoteRecipientEmail, value);
        }

        public String QuoteRecipientPhone
        {
            get => _quoteRecipientPhone;
            set => SetField(ref _quoteRecipientPhone, value);
        }

        public List<PickerItemModel> TermsOfPaymentItems
        {
            get => _termsOfPaymentItems;
            set => SetField(ref _termsOfPaymentItems, value);
        }
        public List<PickerItemModel> TopTermsOfPaymentItems
        {
            get => _topTermsOfPaymentItems;
            set => SetField(ref _topTermsOfPaymentItems, value);
        }

        public PickerItemModel SelectedTermOfPayment
        {
            get => _selectedTermOfPayment;
            set
            {
                // Id 0 marks the none item built in InitializeTermsOfPayment, so falling back to
                // it flags the term as invalid. A null value would throw here.
                if (SetField(ref _selectedTermOfPayment, value))
                {
                    IsSelectedTermInvalid = _selectedTermOfPayment.Id == 0;
                }
            }
        }

        public bool IsSelectedTermInvalid
        {
            get => _isSelectedTermInvalid;
            set
            {
                // Validity is re-evaluated only when the flag actually changes;
                // ValidateGetPricePicker and the selection setters call EvaluateIsValid directly.
                if (SetField(ref _isSelectedTermInvalid, value))
                {
                    EvaluateIsValid();
                }
            }
        }

        public List<PickerItemModel> DocumentDetailsItems
        {
            get => _documentDetailsItems;
            set => SetField(ref _documentDetailsItems, value);
        }

        public PickerItemModel SelectedDocumentDetail
        {
            get => _selectedDocumentDetail;
            set => SetField(ref _selectedDocumentDetail, value);
        }

        public QuoteHoursAndCostsInfoBarViewModel QuoteInfoBarViewModel { get; set; }

        #endregion

        /// <summary>
        /// Values of the three groupings. In wizard mode they come from the selected category and
        /// otherwise from the quote order. The groupings screen result replaces them, and
        /// SaveToQuoteInfo writes them back. They stay null if the wizard category is not found.
        /// </summary>
        private IReadOnlyCollection<Dal.Models.GroupingValue> _groupingList1;
        private IReadOnlyCollection<Dal.Models.GroupingValue> _groupingList2;
        private IReadOnlyCollection<Dal.Models.GroupingValue> _groupingList3;

        /// <summary>
        /// The mode flags are set first because every initializer branches on them.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            IsViewMode = Context.Mode == QuoteInfoMode.ViewMode;
            IsWizardMode = Context.Mode == QuoteInfoMode.WizardMode;

            if (!IsWizardMode)
            {
                _quoteOrderModel = _quoteOrderManager.GetQuoteOrder(Context.QuoteId);
                await InitializeChildAsync<QuoteHoursAndCostsInfoBarViewModel, QuoteHoursAndCostsInfoBarViewModel.NavigationData>(QuoteInfoBarViewModel, new QuoteHoursAndCostsInfoBarViewModel.NavigationData(Context.QuoteId, OnInfoBarRefreshed));
            }

            // The same header text labels the "fixed price from" pricing option and becomes
            // GroupingsHeader.
            var groupingForPricingHeader = _terminologyManager.GetGroupingsHeader(null);

            // The pricing type must come first, because InitializeGroupingForPricing reads
            // IsPriceFromGroupingsTypeSelected to pick the initial grouping. The groupings are
            // loaded last, so their enabled state is computed with the real lists.
            InitializePricingType(_quoteOrderModel, groupingForPricingHeader);
            InitializeGroupingForPricing(_quoteOrderModel);
            InitializeGroupings(_quoteOrderModel, groupingForPricingHeader);

            // InitializeFixedPrice already recomputes the margin through the FixedPrice setter;
            // the explicit total and margin calls then cover the final state of all pickers.
            InitializeFixedPrice(_quoteOrderModel);
            InitializeQuoteTotal(_quoteOrderModel);
            InitializeCostMargin(_quoteOrderModel);
            InitializeValidUntilDate(_quoteOrderModel);
            InitializeQuoteRecepient(_quoteOrderModel);
            InitializeTermsOfPayment(_quoteOrderModel);
            InitializeDocumentDetails(_quoteOrderModel);
        }

        private void EvaluateIsValid()
        {
            // The form is valid when neither flag is set and, if pricing comes from groupings, the
            // selected grouping Id is above 0. Example: the Grouping2 item (Id 2) passes and the
            // none item (Id 0) fails. A null selection also fails, because the lifted comparison
            // with null yields false.
            IsValid = !IsGetPriceFromInvalid && !IsSelectedTermInvalid
                && (!IsPriceFromGroupingsTypeSelected || (IsPriceFromGroupingsTypeSelected && SelectedGroupingForPricingItem?.Id > 0));
        }

        /// <summary>
        /// All three options are enabled. First throws if the stored pricing type matches none of
        /// them. Assigning SelectedPricingType runs its setter chain, and the picker is locked only
        /// in view mode.
        /// </summary>
        private void InitializePricingType(QuoteOrderModel quoteOrderModel, string groupingsHeader)
        {
            PricingTypes = new List<PricingTypeRadioButtonModel>
            {
                new PricingTypeRadioButtonModel(SharedStrings.QuoteInfo_FixedPrice, QuoteOrderPricingType.FixedPrice) {IsEnabled = true},
                new PricingTypeRadioButtonModel($"{SharedStrings.QuoteInfo_FixedPriceFrom} {groupingsHeader}", QuoteOrderPricingType.FixedPriceFromGroupings) {IsEnabled = true},
                new PricingTypeRadioButtonModel(SharedStrings.QuoteInfo_RunningExpences, QuoteOrderPricingType.RunningCosts) { IsEnabled = true },
            };

            var item = IsWizardMode
                ? PricingTypes.First(model => model.Tag == QuoteOrderPricingType.FixedPrice)
                : PricingTypes.First(model => model.Tag == quoteOrderModel.PricingType);


            SelectedPricingType = item;
            IsPricingTypeEnabled = !IsViewMode;
        }

        /// <summary>
        /// In wizard mode the lists come from the context's category and stay unset when that
        /// category is missing; otherwise they are taken from the loaded quote order.
        /// </summary>
        private void InitializeGroupings(QuoteOrderModel quoteModel, string groupingsHeader)
        {
            GroupingsHeader = groupingsHeader;

            if (IsWizardMode)
            {
                var category = _categoryManager.GetCategory(Context.SelectedCategoryId);

                if (category != null)
                {
                    _groupingList1 = category.ValuesGrouping1;
                    _groupingList2 = category.ValuesGrouping2;
                    _groupingList3 = category.ValuesGrouping3;
                }
            }
            else
            {
                _groupingList1 = quoteModel.Grouping1List;
                _groupingList2 = quoteModel.Grouping2List;
                _groupingList3 = quoteModel.Grouping3List;
            }

            RefreshGroupingsVisibility();
            RefreshGroupingsState(quoteModel);
        }

        /// <summary>
        /// Groupings can be edited only outside view mode and only when the list of the selected
        /// pricing grouping has values.
        /// </summary>
        private void RefreshGroupingsState(QuoteOrderModel quoteModel)
        {
            IsGroupingsEnabled = Context.Mode != QuoteInfoMode.ViewMode && !IsSelectedGroupingListEmpty(quoteModel);
        }

        /// <summary>
        /// Returns true for None and for a null or empty list; any other enum value throws. It
        /// casts the selected item's Value, so a grouping must already be selected.
        /// </summary>
        private bool IsSelectedGroupingListEmpty(QuoteOrderModel quoteModel)
        {
            var grouping = (QuoteOrderGrouping)_selectedGroupingForPricingItem.Value;
            switch (grouping)
            {
                case QuoteOrderGrouping.None:
                    return true;
                case QuoteOrderGrouping.Grouping1:
                    return _groupingList1 == default || !_groupingList1.Any();
                case QuoteOrderGrouping.Grouping2:
                    return _groupingList2 == default || !_groupingList2.Any();
                case QuoteOrderGrouping.Grouping3:
                    return _groupingList3 == default || !_groupingList3.Any();
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }

        private void RefreshGroupingsVisibility()
        {
            // Reads the backing field, so it can run from inside the
            // IsPriceFromGroupingsTypeSelected setter. The groupings are shown only when pricing
            // from groupings and never in wizard mode.
            IsGroupingsVisible = _isPriceFromGroupingsTypeSelected && !(Context.Mode == QuoteInfoMode.WizardMode);
        }

        /// <summary>
        /// Opens the groupings screen for the selected pricing grouping, passing its label, current
        /// values, mode and quote id. A None selection reaches the default branch of
        /// GetGroupingLabel and throws before any navigation.
        /// </summary>
        private async Task ShowGroupingsCommandHandler()
        {
            var grouping = (QuoteOrderGrouping)_selectedGroupingForPricingItem.Value;

            var navigationData = new QuoteInfoGroupingsViewModel.NavigationData(GetGroupingLabel(grouping), GetGroupingItems(grouping), Context.Mode, grouping, Context.QuoteId);
            await Navigation.NavigateToAsync<QuoteInfoGroupingsViewModel, QuoteInfoGroupingsViewModel.NavigationData>(navigationData);
        }

        /// <summary>
        /// Maps each grouping to its terminology label; None and unknown values throw.
        /// </summary>
        private string GetGroupingLabel(QuoteOrderGrouping quoteOrderGrouping)
        {
            switch (quoteOrderGrouping)
            {
                case QuoteOrderGrouping.Grouping1:
                    return _terminologyManager.GetGroupings1Label();
                case QuoteOrderGrouping.Grouping2:
                    return _terminologyManager.GetGroupings2Label();
                case QuoteOrderGrouping.Grouping3:
                    return _terminologyManager.GetGroupings3Label();
                default:
                    throw new ArgumentOutOfRangeException(nameof(quoteOrderGrouping), quoteOrderGrouping, null);
            }
        }

        /// <summary>
        /// Returns the cached list for the grouping, which may be null, and throws for None.
        /// </summary>
        private IReadOnlyCollection<Dal.Models.GroupingValue> GetGroupingItems(QuoteOrderGrouping quoteOrderGrouping)
        {
            switch (quoteOrderGrouping)
            {
                case QuoteOrderGrouping.Grouping1:
                    return _groupingList1;
                case QuoteOrderGrouping.Grouping2:
                    return _groupingList2;
                case QuoteOrderGrouping.Grouping3:
                    return _groupingList3;
                default:
                    throw new ArgumentOutOfRangeException(nameof(quoteOrderGrouping), quoteOrderGrouping, null);
            }
        }

        private void InitializeGroupingForPricing(QuoteOrderModel quoteOrderModel)
        {

            // The none item is not part of GroupingForPricingItems. It is only assigned as the
            // selection when the stored quote does not price from groupings.
            var noneItem = new PickerItemModel(0, SharedStrings.General_None, QuoteOrderGrouping.None);

            TopGroupingForPricingItems = new List<PickerItemModel>();
            // Ids 1 to 3 follow the grouping numbers, which EvaluateIsValid relies on through its
            // Id > 0 test.
            GroupingForPricingItems = new List<PickerItemModel>
            {
                new PickerItemModel(1, _terminologyManager.GetGroupings1Label(), QuoteOrderGrouping.Grouping1),
                new PickerItemModel(2, _terminologyManager.GetGroupings2Label(), QuoteOrderGrouping.Grouping2),
                new PickerItemModel(3, _terminologyManager.GetGroupings3Label(), QuoteOrderGrouping.Grouping3)
            };

            if (IsWizardMode)
            {
                // The none item is never in the list, so this always selects the first entry,
                // Grouping1.
                SelectedGroupingForPricingItem = GroupingForPricingItems.First(model => model != noneItem);
                return;
            }

            if (IsPriceFromGroupingsTypeSelected)
            {
                // First throws if the stored GroupingForPricing is None or missing from the list
                // while the type is FixedPriceFromGroupings.
                SelectedGroupingForPricingItem = GroupingForPricingItems.First(model => (QuoteOrderGrouping)model.Value == quoteOrderModel.GroupingForPricing);
            }
            else
            {
                SelectedGroupingForPricingItem = noneItem;
            }
        }

        private void InitializeFixedPrice(QuoteOrderModel quoteOrderModel)
        {
            IsFixedPriceEnabled = Context.Mode != QuoteInfoMode.ViewMode;
            // In wizard mode the quote order is null, so the price starts at 0.
            FixedPrice = quoteOrderModel?.FixedPrice ?? 0;
            RefreshFixedPriceVisibility();
        }

        private void RefreshFixedPriceVisibility()
        {
            // The fixed price editor is shown only for the plain FixedPrice type.
            IsFixedPricePickerVisible = SelectedPricingType.Tag == QuoteOrderPricingType.FixedPrice;
        }

        private void InitializeQuoteTotal(QuoteOrderModel quoteOrderModel)
        {
            // The guard skips the calculation in wizard mode, where no quote order exists, and
            // before a grouping is selected during initialization. The selected grouping value may
            // be None.
            if (!IsWizardMode && SelectedGroupingForPricingItem != null && PricingTypes.Any())
            {
                var type = SelectedPricingType.Tag;
                QuoteTotal = _quoteOrderManager.GetQuoteTotal(quoteOrderModel.QuoteOrderId, type, (QuoteOrderGrouping)SelectedGroupingForPricingItem.Value);
            }
        }

        private void InitializeCostMargin(QuoteOrderModel quoteOrderModel)
        {
            // Same guard as InitializeQuoteTotal. The margin also takes the current FixedPrice, so
            // it is recomputed whenever the type, the grouping, the grouping lists or the price
            // change.
            if (!IsWizardMode && SelectedGroupingForPricingItem != null && PricingTypes.Any())
            {
                var type = SelectedPricingType.Tag;
                CostMargin = _quoteOrderManager.GetCostMargin(quoteOrderModel.QuoteOrderId, type, (QuoteOrderGrouping)SelectedGroupingForPricingItem.Value, FixedPrice);
            }
        }

        private void InitializeValidUntilDate(QuoteOrderModel quoteOrderModel)
        {
            // A new quote gets now plus the validity period; an existing quote keeps its stored
            // date.
            ValidUntilDate = IsWizardMode ? DateTime.Now.AddDays(QuoteOrderValidityPeriodDays) : quoteOrderModel.ValidUntilDate;
        }

        private void InitializeQuoteRecepient(QuoteOrderModel quoteOrderModel)
        {
            // A wizard quote takes the recipient from the customer contact in the navigation
            // context; an existing quote uses its stored recipient.
            QuoteRecipientName = IsWizardMode ? Context.CustomerContactName : quoteOrderModel.RecipientName;
            QuoteRecipientEmail = IsWizardMode ? Context.CustomerContactEmail : quoteOrderModel.RecipientEmail;
            QuoteRecipientPhone = IsWizardMode ? Context.CustomerContactPhone : quoteOrderModel.RecipientPhone;
        }

        private void InitializeTermsOfPayment(QuoteOrderModel quoteOrderModel)
        {
            var termsOfPaymentItems = _quoteOrderManager.GetTermsOfPaymentPickerItems();
            var noneItem = new PickerItemModel(0, SharedStrings.Common_OptionNone);
            // The "only general terms" entry is found by comparing its display text with the
            // localized string.
            var onlyGeneralTermsItem = termsOfPaymentItems.FirstOrDefault(model => model.Text == SharedStrings.QuoteInfo_OnlyGeneralTerms);

            if (IsWizardMode)
            {
                // The fallback order is the general terms entry, then the first entry, then the
                // none item. The none item has Id 0 and so marks the term invalid.
                SelectedTermOfPayment = onlyGeneralTermsItem ?? termsOfPaymentItems.FirstOrDefault() ?? noneItem;
            }
            else
            {
                // A stored id that matches no entry falls back to the none item, which raises
                // IsSelectedTermInvalid.
                SelectedTermOfPayment = termsOfPaymentItems.FirstOrDefault(model => model.Id == quoteOrderModel.TermsOfPaymentId) ?? noneItem;
            }

            // The top list is assigned only when the general terms entry exists; otherwise it
            // keeps its previous value.
            if (onlyGeneralTermsItem != null)
            {
                TopTermsOfPaymentItems = new List<PickerItemModel> { onlyGeneralTermsItem };
            }

            // An empty list from the manager is replaced by a single none item, so the picker
            // never shows an empty source.
            TermsOfPaymentItems = termsOfPaymentItems.Any() ? termsOfPaymentItems : new List<PickerItemModel>{noneItem};
        }

        private void InitializeDocumentDetails(QuoteOrderModel quoteOrderModel)
        {
            DocumentDetailsItems = new List<PickerItemModel>
            {
                new PickerItemModel(0, SharedStrings.QuoteInfo_DescriptionTotal, QuoteOrderDocumentDetails.GrandTotal),
                new PickerItemModel(1, SharedStrings.QuoteInfo_DescriptionHoursMaterialsTotal, QuoteOrderDocumentDetails.TotalsAndGrandTotal),
                new PickerItemModel(2, SharedStrings.QuoteInfo_AllDetails, QuoteOrderDocumentDetails.AllDetailsAndTotalsAndGrandTotal),
            };

            // A wizard quote defaults to the grand total only. An existing quote needs a match for
            // its stored value, or First throws.
            SelectedDocumentDetail = IsWizardMode
                ? DocumentDetailsItems.First()
                : DocumentDetailsItems.First(model => (QuoteOrderDocumentDetails)model.Value == quoteOrderModel.DocumentDetails);
        }

        public void SaveToQuoteInfo(QuoteInfoModel quoteInfoModel)
        {
            var pricingType = SelectedPricingType.Tag;
            quoteInfoModel.PricingType = pricingType;

            // A grouping is saved only for FixedPriceFromGroupings and is None otherwise, even if
            // a grouping is still selected in the picker.
            var quoteOrderGrouping = pricingType == QuoteOrderPricingType.FixedPriceFromGroupings
                ? (QuoteOrderGrouping)SelectedGroupingForPricingItem.Value
                : QuoteOrderGrouping.None;

            quoteInfoModel.GroupingForPricing = quoteOrderGrouping;
            // Only the in-use flag of the chosen grouping is set to true. Flags for the other
            // groupings are left as they were on the passed model.
            switch (quoteOrderGrouping)
            {
                case QuoteOrderGrouping.Grouping1:
                    quoteInfoModel.IsGrouping1InUse = true;
                    break;
                case QuoteOrderGrouping.Grouping2:
                    quoteInfoModel.IsGrouping2InUse = true;
                    break;
                case QuoteOrderGrouping.Grouping3:
                    quoteInfoModel.IsGrouping3InUse = true;
                    break;
            }

            // IsGroupingsRequired is only ever set to true here, never cleared.
            if (pricingType == QuoteOrderPricingType.FixedPriceFromGroupings)
            {
                quoteInfoModel.IsGroupingsRequired = true;
            }

            quoteInfoModel.FixedPrice = FixedPrice;
            quoteInfoModel.ValidUntilDate = ValidUntilDate;
            quoteInfoModel.RecipientName = QuoteRecipientName;
            quoteInfoModel.RecipientEmail = QuoteRecipientEmail;
            quoteInfoModel.RecipientPhone = QuoteRecipientPhone;
            // The picker Id is cast to int for storage; the none item saves 0.
            quoteInfoModel.TermsOfPaymentId = (int)SelectedTermOfPayment.Id;
            quoteInfoModel.DocumentDetails = (QuoteOrderDocumentDetails)SelectedDocumentDetail.Value;

            // All three grouping lists are saved, including any edits received from the groupings
            // screen.
            quoteInfoModel.Grouping1List = _groupingList1;
            quoteInfoModel.Grouping2List = _groupingList2;
            quoteInfoModel.Grouping3List = _groupingList3;
        }

        public void HandleQuoteInfoGroupingsScreenResult(QuoteInfoGroupingsViewModel.ScreenResult result)
        {
            // Replaces the list of the edited grouping; a None or unknown grouping changes
            // nothing. The total and margin are then recomputed because they depend on the
            // grouping values.
            switch (result.Grouping)
            {
                case QuoteOrderGrouping.Grouping1:
                    _groupingList1 = result.GroupingItems;
                    break;
                case QuoteOrderGrouping.Grouping2:
                    _groupingList2 = result.GroupingItems;
                    break;
                case QuoteOrderGrouping.Grouping3:
                    _groupingList3 = result.GroupingItems;
                    break;
            }

            InitializeQuoteTotal(_quoteOrderModel);
            InitializeCostMargin(_quoteOrderModel);
        }
        #region internal class

        /// <summary>
        /// Mode is fixed at construction, and the other members are set by the caller. QuoteId is
        /// used outside wizard mode; the contact fields and SelectedCategoryId are used in wizard
        /// mode.
        /// </summary>
        public class NavigationData
        {
            public QuoteInfoMode Mode { get; }
            public int QuoteId { get; set; }
            public string CustomerContactName { get; set; }
            public string CustomerContactEmail { get; set; }
            public string CustomerContactPhone { get; set; }
            public int SelectedCategoryId { get; set; }

            public NavigationData(QuoteInfoMode mode)
            {
                Mode = mode;
            }
        }

        #endregion

        /// <summary>
        /// Callback given to the info bar in OnInitializeAsync. When the bar refreshes, it
        /// recomputes the total and margin synchronously and returns a completed task.
        /// </summary>
        private Task OnInfoBarRefreshed()
        {
            InitializeQuoteTotal(_quoteOrderModel);
            InitializeCostMargin(_quoteOrderModel);
            return Task.CompletedTask;
        }
    }
}
