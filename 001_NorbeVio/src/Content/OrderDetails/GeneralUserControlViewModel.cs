/*
 * Backs the general details form for an order, an order wizard, a quote or a quote wizard.
 * OrderGeneralMode decides which source object is read and which controls are shown, enabled and
 * validated. OnInitializeAsync copies the order or quote fields from the navigation context into
 * bindable properties and builds the official-in-charge list. It also picks the groupings adapter
 * or the inline categories child for the mode, preselects empty wizard fields from contract and
 * installation, and announces the derived flags. Each edit to a validated field re-runs
 * EvaluateIsValid, which folds the field checks into IsValid. SaveToOrder writes the edited values
 * back onto an order, and the three commands open the invoicing, groupings or categories screens
 * with a context chosen by mode.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.GroupingsConfig;
using NorbeVio.Content.GroupingsConfig.Adapters;
using NorbeVio.Content.Invoice;
using NorbeVio.Content.OrderDetails.Categories;
using NorbeVio.Controls.Form;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Resource.LocalizedStrings;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace NorbeVio.Content.OrderDetails
{
    /// <summary>
    /// Holds plain bindable properties for the editable values, plus computed flags that read
    /// settings, the mode and the loaded order on every get. The computed flags raise no change
    /// notice themselves, so OnInitializeAsync and the setters raise them by name. OrderGeneralMode
    /// is read by the initialization branch and by every flag, so it has to be set before
    /// OnInitializeAsync runs.
    /// </summary>
    public class GeneralUserControlViewModel : ContentViewModel<GeneralUserControlViewModel.NavigationData>, IAcceptsResult<InvoiceDetailsViewModel>
    {
        /// <summary>
        /// The injected managers carry JsonIgnore so that serializing this view model with
        /// Newtonsoft.Json leaves them out.
        /// </summary>
        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;
        [JsonIgnore]
        private readonly ISharedPreferences _sharedPreferences;
        [JsonIgnore]
        private readonly IOrderManager _orderManager;
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private readonly ICategoryManager _categoryManager;
        [JsonIgnore]
        private readonly IParticipantsManager _participantsManager;

        /// <summary>
        /// Only one of _order and _quote is filled during initialization: _quote in QuoteMode,
        /// _order in every other mode. Members that read _order therefore see null in QuoteMode.
        /// </summary>
        private OrderModel _order;
        private QuoteOrderModel _quote;

        private GeneralModeType? _orderGeneralMode;

        private string _orderName;
        private string _orderNameLabel;

        private string _handymanNumberLabel;

        private string _customerReferenceLabel;
        private string _customerReference;
        private bool _isCustomerReferenceEnabled;

        private bool _isOrderNameEnabled;

        private bool _isCustomerReferenceVisible;

        private string _requisitionLabel;
        private string _requisition;

        private string _mainOrderLabel;
        private string _mainOrder;

        private DateTime? _starDate;
        private DateTime? _finishDate;

        private DateTime? _actualStartDate;
        private DateTime? _actualFinishDate;

        private string _earliestDateText;
        private string _latestDateText;
        /// <summary>
        /// Set only for operation orders with a real pre- or post-slack date; otherwise both stay
        /// null.
        /// </summary>
        private DateTime? _minimumDate;
        private DateTime? _maximumDate;

        private string _officialInChargeLabel;
        private OfficialInChargeModel _selectedOfficialInCharge;
        
        private List<OfficialInChargeModel> _officialInCharges;
        private List<OfficialInChargeModel> _topOfficialInCharges;

        /// <summary>
        /// Created only in OrderMode and QuoteMode, and handed on by OpenGroupingsCommand.
        /// </summary>
        private IGroupingsConfigAdapter _groupingsConfigAdapter;

        public GeneralModeType? OrderGeneralMode
        {
            get { return _orderGeneralMode; }
            set { SetField(ref _orderGeneralMode, value); }
        }

        public string OrderName
        {
            get { return _orderName; }
            set { SetField(ref _orderName, value); }
        }

        public string OrderNameLabel
        {
            get => _orderNameLabel;
            set => SetField(ref _orderNameLabel, value);
        }

        public string HandymanNumberLabel
        {
            get => _handymanNumberLabel;
            set => SetField(ref _handymanNumberLabel, value);
        }

        public string CustomerReferenceLabel
        {
            get => _customerReferenceLabel;
            set => SetField(ref _customerReferenceLabel, value);
        }

        public string CustomerReference
        {
            get => _customerReference;
            // Changing the reference re-raises its validity flag and recomputes IsValid at once.
            // Requisition, MainOrder and the two planned dates follow the same pattern.
            set { SetField(ref _customerReference, value); OnPropertyChanged(nameof(IsCustomerReferenceValid)); EvaluateIsValid(); }
        }

        /// <summary>
        /// The mandatory setting counts as on here for any non-zero value, while requisition and
        /// main order treat only exactly 1 as mandatory. For a setting of 2, the customer reference
        /// is required but the other two are not.
        /// </summary>
        public bool IsCustomerReferenceValid => _settingsManager.GetSettings().WizardCustomerRefMandatory == 0 || !string.IsNullOrEmpty(CustomerReference);

        public bool IsCustomerReferenceEnabled
        {
            get => _isCustomerReferenceEnabled;
            set => SetField(ref _isCustomerReferenceEnabled, value);
        }

        public bool IsOrderNameEnabled
        {
            get => _isOrderNameEnabled;
            set => SetField(ref _isOrderNameEnabled, value);
        }

        public bool IsCustomerReferenceVisible
        {
            get => _isCustomerReferenceVisible;
            set => SetField(ref _isCustomerReferenceVisible, value);
        }

        public string RequisitionLabel
        {
            get => _requisitionLabel;
            set => SetField(ref _requisitionLabel, value);
        }

        public string Requisition
        {
            get => _requisition;
            set
            {
                SetField(ref _requisition, value);
                OnPropertyChanged(nameof(RequisitionIsValid));
                EvaluateIsValid();
            }
        }

        public bool RequisitionIsValid => _settingsManager.GetSettings().WizardRequisistionMandatory != 1 || !string.IsNullOrEmpty(Requisition);

        /// <summary>
        /// Outside QuoteMode the field is editable only while it is empty and
        /// OrderIsNewWithFreeLock returns true, so a field that already holds a value when read is
        /// disabled. QuoteMode always allows editing.
        /// </summary>
        public bool RequisitionIsEnabled => (OrderIsNewWithFreeLock() && string.IsNullOrEmpty(Requisition)) || OrderGeneralMode == GeneralModeType.QuoteMode;

        /// <summary>
        /// Hidden only in OrderWizardMode when the visibility setting is 0; every other mode shows
        /// the field whatever the setting.
        /// </summary>
        public bool RequisitionIsVisible => GetCustomMemberIsVisibleBySettings(_settingsManager.GetSettings().WizardRequisistionVisible);

        public string MainOrderLabel
        {
            get => _mainOrderLabel;
            set => SetField(ref _mainOrderLabel, value);
        }

        public string MainOrder
        {
            get => _mainOrder;
            set {
                SetField(ref _mainOrder, value);
                OnPropertyChanged(nameof(MainOrderIsValid));
                EvaluateIsValid();
            }
        }

        public bool MainOrderIsValid => _settingsManager.GetSettings().WizardOrderLabelMandatory != 1 || !string.IsNullOrEmpty(MainOrder);

        public bool MainOrderIsEnabled => (OrderIsNewWithFreeLock() && string.IsNullOrEmpty(MainOrder)) || OrderGeneralMode == GeneralModeType.QuoteMode;

        public bool MainOrderIsVisible => GetCustomMemberIsVisibleBySettings(_settingsManager.GetSettings().WizardOrderLabelVisible);

        public DateTime? StartDate
        {
            get => _starDate;
            set
            {
                SetField(ref _starDate, value);
                OnPropertyChanged(nameof(DatesAreValid));
                EvaluateIsValid();
            }
        }

        public DateTime? FinishDate
        {
            get => _finishDate;
            set
            {
                SetField(ref _finishDate, value);
                OnPropertyChanged(nameof(DatesAreValid));
                EvaluateIsValid();
            }
        }

        public DateTime? ActualStartDate
        {
            get => _actualStartDate;
            set => SetField(ref _actualStartDate, value);
        }

        public DateTime? ActualFinishDate
        {
            get => _actualFinishDate;
            set => SetField(ref _actualFinishDate, value);
        }

        /// <summary>
        /// Only QuoteWizardMode or an unset mode hides the planned dates.
        /// </summary>
        public bool DatesAreVisible => OrderGeneralMode == GeneralModeType.OrderMode || OrderGeneralMode == GeneralModeType.QuoteMode || OrderGeneralMode == GeneralModeType.OrderWizardMode;

        public bool ActualDatesAreVisible => OrderGeneralMode == GeneralModeType.OrderMode;

        /// <summary>
        /// Shows the order number only in OrderMode and only for the six listed states; the null
        /// check covers modes where no order is loaded.
        /// </summary>
        public bool IsHandymanNumberVisible => OrderGeneralMode == GeneralModeType.OrderMode && _order != null
                                                                                               && (_order.State == OrderStatus.Cancelled
                                                                                                   || _order.State == OrderStatus.Disapproved
                                                                                                   || _order.State == OrderStatus.Rejected
                                                                                                   || _order.State == OrderStatus.WaitApprovement
                                                                                                   || _order.State == OrderStatus.WaitApprovement2
                                                                                                   || _order.State == OrderStatus.WaitApprovement3);

        public bool DatesAreEnabled => GetDateIsEnabled();

        /// <summary>
        /// A missing date on either side passes. Equal start and finish dates pass, so a
        /// single-day job is allowed.
        /// </summary>
        public bool DatesAreValid => StartDate == null || FinishDate == null || StartDate <= FinishDate;

        public string EarliestDateText
        {
            get => _earliestDateText;
            set => SetField(ref _earliestDateText, value);
        }

        public string LatestDateText
        {
            get => _latestDateText;
            set => SetField(ref _latestDateText, value);
        }

        public DateTime? MinimumDate
        {
            get => _minimumDate;
            set => SetField(ref _minimumDate, value);
        }

        public DateTime? MaximumDate
        {
            get => _maximumDate;
            set => SetField(ref _maximumDate, value);
        }

        public string OfficialInChargeLabel
        {
            get => _officialInChargeLabel;
            set => SetField(ref _officialInChargeLabel, value);
        }

        public OfficialInChargeModel SelectedOfficialInCharge
        {
            get => _selectedOfficialInCharge;
            set => SetField(ref _selectedOfficialInCharge, value);
        }

        public List<OfficialInChargeModel> OfficialInCharges
        {
            get => _officialInCharges;
            set => SetField(ref _officialInCharges, value);
        }

        public List<OfficialInChargeModel> TopOfficialInCharges
        {
            get => _topOfficialInCharges;
            set => SetField(ref _topOfficialInCharges, value);
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, OrderWizardMode alone makes this true. In any
        /// other mode it needs the hours-and-costs license flag off, a quote mode or an order whose
        /// user is main participant, and no free lock on the order, with id 0 asked when no order
        /// is loaded. Example: OrderMode, main participant, flag off and no lock gives true; the
        /// same order with a free lock gives false.
        /// </summary>
        public bool OfficialInChargesAvailable => !_settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist && (OrderGeneralMode == GeneralModeType.QuoteWizardMode
            || OrderGeneralMode == GeneralModeType.QuoteMode || (_order?.IsMainParticipant ?? false)) && !_orderManager.OrderHasFreeLock(_order?.Id ?? 0) || OrderGeneralMode == GeneralModeType.OrderWizardMode;

        public bool OfficialInChargeVisible => true;

        public bool OfficialInChargeIsValid => true;

        private CategoriesCommonViewModel _inlineCategoriesViewModel;
        public CategoriesCommonViewModel InlineCategoriesViewModel
        {
            get => _inlineCategoriesViewModel;
            private set => SetField(ref _inlineCategoriesViewModel, value);
        }

        public ICommand OpenGroupingsCommand { get; }
        public ICommand OpenCategoriesCommand { get; }

        public ICommand OpenInvoicingCommand { get; }

        public string CategoryTitle { get; set; }
        public string GroupingsButtonTitle => _terminologyManager.GetGroupingsHeader(_order?.LabelKBHeading);

        /// <summary>
        /// The category manager is asked only in OrderMode and QuoteMode; the wizard modes use the
        /// inline categories child instead, shown through CategoriesAreVisible.
        /// </summary>
        public bool StandardCategoryPickerIsVisible => OrderGeneralMode == GeneralModeType.OrderMode || OrderGeneralMode == GeneralModeType.QuoteMode ? _categoryManager.CategoriesAreAvailable() : false;

        public bool CategoriesAreVisible => OrderGeneralMode == GeneralModeType.OrderWizardMode || OrderGeneralMode == GeneralModeType.QuoteWizardMode;

        public bool InvoicingIsVisible => GetInvoicingIsVisible();

        public bool GroupingIsVisible => OrderGeneralMode != GeneralModeType.OrderWizardMode && OrderGeneralMode != GeneralModeType.QuoteWizardMode;

        /// <summary>
        /// Fails only when Invoice equals 2 and FixPrice equals 0 together; with no order loaded,
        /// as in QuoteMode, it passes.
        /// </summary>
        public bool InvoiceIsValid => _order == null || !((_order.Invoice == 2 && _order.FixPrice == 0));

        /// <summary>
        /// A new DictionarySupport is built around the current Navigation on each read.
        /// </summary>
        public IDictionarySupport DictionarySupport => new DictionarySupport(Navigation);

        /// <summary>
        /// Only stores the managers and wires the commands. Nothing is loaded until
        /// OnInitializeAsync runs, so flags that read _order see null before then.
        /// </summary>
        public GeneralUserControlViewModel(
            IOrderManager orderManager,
            ISettingsManager settingsManager,
            ICategoryManager categoryManager,
            ISharedPreferences sharedPreferences,
            IParticipantsManager participantsManager,
            ITerminologyManager terminologyManager,
            IQuoteOrderManager quoteOrderManager)
        {
            _settingsManager = settingsManager;
            _categoryManager = categoryManager;
            _sharedPreferences = sharedPreferences;
            _orderManager = orderManager;
            _participantsManager = participantsManager;
            _terminologyManager = terminologyManager;
            _quoteOrderManager = quoteOrderManager;

            OpenGroupingsCommand = new CustomCommand(ExecuteOpenGroupingsCommand);
            OpenCategoriesCommand = new CustomCommand(ExecuteOpenCategoriesCommand);
            OpenInvoicingCommand = new CustomCommand(ExecuteOpenInvoicingCommand);
        }

        private async Task ExecuteOpenInvoicingCommand()
        {
            // Only the two order modes have an invoicing context, and any other mode reaching here
            // throws. The quote modes hide the invoicing button through GetInvoicingIsVisible.
            IInvoiceDetailsContext context;

            switch (OrderGeneralMode)
            {
                case GeneralModeType.OrderMode:
                    // Both contexts receive _order itself, and SaveToOrder later copies that
                    // object's Invoice and FixPrice. The full-order context also gets the order
                    // manager.
                    context = new OrderGeneralInvoiceDetailsContext(_order, _orderManager);
                    break;
                case GeneralModeType.OrderWizardMode:
                    context = new OrderWizardInvoiceDetailsContext(_order);
                    break;

                default: throw new InvalidOperationException();
            }

            await Navigation.NavigateToAsync<InvoiceDetailsViewModel, IInvoiceDetailsContext>(context);
        }

        private async Task ExecuteOpenGroupingsCommand()
        {
            // Relies on _groupingsConfigAdapter, which initialization sets only in OrderMode and
            // QuoteMode, the non-wizard modes where the groupings button is shown.
            await Navigation.NavigateToAsync<GroupingsConfigSetViewModel, GroupingsConfigSetViewModel.NavigationData>(
                new GroupingsConfigSetViewModel.NavigationData(_groupingsConfigAdapter));
        }

        private async Task ExecuteOpenCategoriesCommand()
        {
            ICategoriesCommonContext context;

            switch (OrderGeneralMode)
            {
                case GeneralModeType.OrderMode:
                    // In OrderMode, the free-lock state of the saved order is handed to the
                    // categories screen. The wizard case below passes false for both flags.
                    bool orderHasFreeLock = _orderManager.OrderHasFreeLock(_order.Id);
                    context = new CategoriesCommonContext(_order, orderHasFreeLock, true, CategoryControlMode.OrderMode, _settingsManager);
                    break;

                case GeneralModeType.OrderWizardMode:
                    context = new CategoriesCommonContext(_order, false, false, CategoryControlMode.WizardMode, _settingsManager);
                    break;

                case GeneralModeType.QuoteMode:
                    // Quotes use their own context built on the quote manager. QuoteWizardMode has
                    // no case here because its categories are edited inline, so it reaches the
                    // default and throws.
                    context = new CategoriesQuoteContext(_quoteOrderManager, _quote, false);
                    break;

                default: throw new InvalidOperationException(OrderGeneralMode?.ToString());
            }

            await Navigation.NavigateToAsync<CategoriesCommonViewModel, ICategoriesCommonContext>(context);
        }

        //This method initislise all on screen ctrls
        protected override async Task OnInitializeAsync()
        {
            // The single "none" entry is kept in its own list for display at the top. It is also
            // appended to the end of the full list, so FirstOrDefault lookups over
            // OfficialInCharges can match it too. AddRange adds to the list object returned by the
            // participants manager.
            TopOfficialInCharges = new List<OfficialInChargeModel>{new OfficialInChargeModel(SharedStrings.Common_OptionNone)};
            OfficialInCharges = _participantsManager.GetOfficialInCharges();
            OfficialInCharges.AddRange(TopOfficialInCharges);

            // Every mode except QuoteMode, including QuoteWizardMode, reads Context.Order, so the
            // navigation data must carry an order there; QuoteMode reads QuteOrder instead. Each
            // property set below already runs EvaluateIsValid.
            if (OrderGeneralMode != GeneralModeType.QuoteMode)
            {
                _order = Context.Order;
                // A null result means the stored id matched no participant; in the wizard modes
                // the block further down then falls back to GetPreselectedOfficialInCharge.
                SelectedOfficialInCharge = OfficialInCharges.FirstOrDefault(participant => participant.Id == _order.OfficialInChargeId);

                Requisition = _order.Requisition;
                MainOrder = _order.MainOrder;
                CustomerReference = _order.CustomerReference;
                OrderName = _order.OrderName;
            }
            else
            {
                _quote = Context.QuteOrder;
                SelectedOfficialInCharge = OfficialInCharges.FirstOrDefault(participant => participant.Id == _quote.ResponsibleEmployeeId);
                Requisition = _quote.Requisition;
                MainOrder = _quote.MainOrder;
                CustomerReference = _quote.CustomerReference;
                OrderName = _quote.Name;
                // Only the quote path sets planned dates here; orders get theirs after the mode
                // switch, inside the _order check.
                StartDate = _quote.PlannedStartDate;
                FinishDate = _quote.PlannedFinishDate;
            }

            var terminology = _terminologyManager.GetTerminology();
            // A non-empty terminology override wins, else the localized default is used. QuoteMode
            // and QuoteWizardMode then replace this with the quote name label.
            OrderNameLabel = string.IsNullOrEmpty(terminology?.OrderName) ? SharedStrings.OrderGeneral_OrderNameLabel : terminology.OrderName;

            switch (OrderGeneralMode)
            {
                case GeneralModeType.OrderMode:

                    _groupingsConfigAdapter = new OrderGeneralGroupingsConfigAdapter(_orderManager, _order.Id);
                    break;

                case GeneralModeType.QuoteMode:
                    OrderNameLabel = SharedStrings.OrderGeneral_QuoteNameLabel;
                    _groupingsConfigAdapter = new QuoteGeneralConfigAdapter(_quoteOrderManager, _quote);
                    break;

                case GeneralModeType.OrderWizardMode:
                case GeneralModeType.QuoteWizardMode:
                    // The inline child is created and its IsValidChanged is hooked before the
                    // child is initialized. That way any validity change during or after its
                    // start-up recomputes this view model's IsValid.
                    InlineCategoriesViewModel = new CategoriesCommonViewModel(_orderManager, _categoryManager, _settingsManager);

                    InlineCategoriesViewModel.IsValidChanged += (sender, args) => EvaluateIsValid();

                    // The child always gets a wizard-mode context built on _order, also in
                    // QuoteWizardMode.
                    await InitializeChildAsync<CategoriesCommonViewModel, ICategoriesCommonContext>(InlineCategoriesViewModel, new CategoriesCommonContext(_order, false, false, CategoryControlMode.WizardMode, _settingsManager));

                    //preselect
                    if (string.IsNullOrEmpty(Requisition))
                    {
                        // Contract values win over installation values. A missing contract or
                        // installation, or a null field, becomes an empty string, so the helper
                        // never calls Equals on null. Example: contract empty and installation
                        // "R-12" gives "R-12"; both empty leaves an empty string.
                        var preselectedRequisitionFromContract = Context?.Contract?.Requisition ?? string.Empty;
                        var preselectedRequisitionFromInstallation = Context?.Installation?.Requisition ?? string.Empty;
                        Requisition = GetPreselectedValueFromContractAndInstallation(
                            preselectedRequisitionFromContract,
                            preselectedRequisitionFromInstallation,
                            string.Empty);
                    }

                    if (string.IsNullOrEmpty(MainOrder))
                    {
                        var preselectedMainOrderFromContract = Context?.Contract?.MainOrder ?? string.Empty;
                        var preselectedMainOrderFromInstallation = Context?.Installation?.MainOrder ?? string.Empty;
                        MainOrder = GetPreselectedValueFromContractAndInstallation(
                            preselectedMainOrderFromContract,
                            preselectedMainOrderFromInstallation,
                            string.Empty);
                    }

                    if (string.IsNullOrEmpty(CustomerReference))
                    {
                        var preselectedCustomerRefFromContract = Context?.Contract?.CustomerReference ?? string.Empty;
                        var preselectedCustomerRefFromInstallation = Context?.Installation?.CustomerReference ?? string.Empty;
                        CustomerReference = GetPreselectedValueFromContractAndInstallation(
                            preselectedCustomerRefFromContract,
                            preselectedCustomerRefFromInstallation,
                            string.Empty);
                    }

                    // An official in charge that is missing or has an id of 0 or below is replaced
                    // through the preselection chain.
                    if (SelectedOfficialInCharge == null || SelectedOfficialInCharge.Id <= 0)
                    {
                        SelectedOfficialInCharge = GetPreselectedOfficialInCharge();
                    }

                    if (OrderGeneralMode == GeneralModeType.QuoteWizardMode)
                    {
                        OrderNameLabel = SharedStrings.OrderGeneral_QuoteNameLabel;
                    }

                    break;
            }

            // In QuoteMode _order is null, so this block is skipped and the quote's planned dates
            // set above remain.
            if (_order != null)
            {
                StartDate = _order.StartDate;
                FinishDate = _order.FinishDate;
                ActualStartDate = _order.ActualStartDate;
                ActualFinishDate = _order.ActualFinishDate;
                // The label is the localized text, then a space, then the order id; for id 4711 it
                // ends in " 4711".
                HandymanNumberLabel = $"{SharedStrings.OrderGeneral_HandymanLabel} {_order.Id}";

                // Only operation orders get earliest and latest hints. DateTime.MinValue marks a
                // slack date as unset, so each bound and its text are set only for a real date.
                if (_order.Type == OrderType.OperationOrder)
                {
                    if (_order.PreSlackDate != DateTime.MinValue)
                    {
                        EarliestDateText = string.Format(SharedStrings.HoursAndCost_Earliest,
                            DateHelper.GetDateStringWithOptionalYear(_order.PreSlackDate));
                        MinimumDate = _order.PreSlackDate;
                    }

                    if (_order.PostSlackDate != DateTime.MinValue)
                    {
                        LatestDateText = string.Format(SharedStrings.HoursAndCost_Latest,
                            DateHelper.GetDateStringWithOptionalYear(_order.PostSlackDate));
                        MaximumDate = _order.PostSlackDate;
                    }
                }
            }

            // The computed flags read the mode, _order and settings but raise nothing when those
            // change, so they are announced here once the loaded state is complete. A new computed
            // flag that the view binds to needs its own line here.
            OnPropertyChanged(nameof(CategoryTitle));
            OnPropertyChanged(nameof(CategoriesAreVisible));
            OnPropertyChanged(nameof(StandardCategoryPickerIsVisible));
            OnPropertyChanged(nameof(GroupingIsVisible));
            OnPropertyChanged(nameof(RequisitionIsEnabled));
            OnPropertyChanged(nameof(RequisitionIsVisible));
            OnPropertyChanged(nameof(MainOrderIsEnabled));
            OnPropertyChanged(nameof(MainOrderIsVisible));
            OnPropertyChanged(nameof(DatesAreVisible));
            OnPropertyChanged(nameof(DatesAreEnabled));
            OnPropertyChanged(nameof(InvoicingIsVisible));
            OnPropertyChanged(nameof(OfficialInChargesAvailable));
            OnPropertyChanged(nameof(OfficialInChargeVisible));
            OnPropertyChanged(nameof(IsHandymanNumberVisible));
            OnPropertyChanged(nameof(InvoiceIsValid));
            OnPropertyChanged(nameof(IsCustomerReferenceValid));
            OnPropertyChanged(nameof(RequisitionIsValid));
            OnPropertyChanged(nameof(MainOrderIsValid));
            OnPropertyChanged(nameof(GroupingsButtonTitle));

            // Each label uses its terminology override when non-empty and falls back to the
            // localized default otherwise, also when no terminology is returned.
            MainOrderLabel = string.IsNullOrEmpty(terminology?.Hovedordre) ? SharedStrings.OrderGeneral_MainOrder : terminology.Hovedordre;
            RequisitionLabel = string.IsNullOrEmpty(terminology?.Rekvisisjon) ? SharedStrings.OrderGeneral_Requisition : terminology.Rekvisisjon;
            CustomerReferenceLabel = string.IsNullOrEmpty(terminology?.Kunderef) ? SharedStrings.OrderGeneral_CustomerReferenceLabel : terminology.Kunderef;

            OfficialInChargeLabel = _terminologyManager.GetOfficialInChargeLabel();

            // Outside OrderMode both inputs are editable; in OrderMode they are disabled while the
            // order is locked for view. The order name mirrors this value.
            IsCustomerReferenceEnabled = OrderGeneralMode != GeneralModeType.OrderMode
                                      || !_orderManager.IsOrderLockedForView(_order.Id);
            
            IsOrderNameEnabled = IsCustomerReferenceEnabled;

            // Hidden only in OrderWizardMode when the visibility setting is 0.
            IsCustomerReferenceVisible = OrderGeneralMode != GeneralModeType.OrderWizardMode 
                                      || _settingsManager.GetSettings().WizardCustomerRefVisible != 0;
        }

        /// <summary>
        /// Tries the order's own official in charge, then the installation's default employee, then
        /// the id stored by SaveToOrder in shared preferences. It uses only the first source whose
        /// id is positive. If that id matches nobody in the list, the later sources are not tried
        /// and the "none" entry is returned.
        /// </summary>
        private OfficialInChargeModel GetPreselectedOfficialInCharge()
        {
            OfficialInChargeModel preselectedPersonInCharge = null;

            // Load personal in charge
            if (_order != null && _order.OfficialInChargeId > 0)
            {
                preselectedPersonInCharge = OfficialInCharges.FirstOrDefault(participant => participant.Id == _order.OfficialInChargeId);
            }
            else if (Context.Installation != null && Context.Installation.DefaultEmployeeId > 0)
            {
                preselectedPersonInCharge = OfficialInCharges.FirstOrDefault(participant =>
                    participant.Id == Context.Installation.DefaultEmployeeId);
            }
            else if (_sharedPreferences.LastUsedPersonInChargeId > 0)
            {
                preselectedPersonInCharge = OfficialInCharges.FirstOrDefault(participant => participant.Id == _sharedPreferences.LastUsedPersonInChargeId);
            }

            //Select "None"
            if (preselectedPersonInCharge == null)
            {
                return TopOfficialInCharges.FirstOrDefault();
            }

            return preselectedPersonInCharge;
        }

        /// <summary>
        /// Returns the first of the contract and installation values that differs from the
        /// placeholder, else the placeholder itself. Equals is called on the first two arguments,
        /// so they must not be null; the callers coalesce them to string.Empty for this.
        /// </summary>
        private TPreselectedValue GetPreselectedValueFromContractAndInstallation<TPreselectedValue>(
            TPreselectedValue contractValue,
            TPreselectedValue installationValue,
            TPreselectedValue placeHolderValue)
        {
            if (!contractValue.Equals(placeHolderValue))
            {
                return contractValue;
            }

            if (!installationValue.Equals(placeHolderValue))
            {
                return installationValue;
            }

            return placeHolderValue;
        }

        /// <summary>
        /// Returns for the current state whether the text inputs should be enabled or not
        /// </summary>
        /// <returns></returns>
        private bool OrderIsNewWithFreeLock()
        {
            // Returns false only for a saved order with an id above 0, in OrderMode, that has a
            // free lock. Every other case, including the wizard modes and QuoteMode, returns true.
            // OrderHasFreeLock is called before the id check.
            if (OrderGeneralMode == GeneralModeType.OrderMode
                && Context.Order != null
                && _orderManager.OrderHasFreeLock(Context.Order.Id)
                && Context.Order.Id > 0)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Hides a setting-driven field only in OrderWizardMode with the setting at 0.
        /// </summary>
        private bool GetCustomMemberIsVisibleBySettings(int memberId)
        {
            if (OrderGeneralMode == GeneralModeType.OrderWizardMode && memberId == 0)
            {
                return false;
            }

            return true;
        }

        private bool GetDateIsEnabled()
        {
            // QuoteMode and OrderWizardMode always allow editing, while QuoteWizardMode fails the
            // OrderMode test below and returns false.
            if (OrderGeneralMode == GeneralModeType.QuoteMode)
            {
                return true;
            }

            if (OrderGeneralMode == GeneralModeType.OrderWizardMode)
            {
                return true;
            }

            //Visiable pre-entry timesheet rights(SettingsRights.Hours)
            //>= 2 Appointments linked(_orderManager.NumberOfAppintmentsLinkedToOrder)

            if (OrderGeneralMode == GeneralModeType.OrderMode
                && !_settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist
                && _order != null
                && !_orderManager.OrderHasFreeLock(_order.Id)
                && (_order.IsMainParticipant || _order.DateFromParticipiant != 0
                    || _order.CreateFreeOrder)
                && _settingsManager.GetSettings().Rettigheter.HasFlag(SettingsRights.Hours)
                && _orderManager.NumberOfAppintmentsLinkedToOrder(_order.Id) < 2)
            {
                // Every condition above must hold. Example: a main participant on an order with no
                // free lock, hours rights and one linked appointment gets editable dates, while a
                // second linked appointment disables them.
                return true;
            }

            return false;
        }

        public bool GetInvoicingIsVisible()
        {
            // OrderMode always shows invoicing and both quote modes never do. In the order wizard,
            // invoicing appears only when the page setting for the order's type is non-zero; other
            // order types or a missing order hide it.
            if (OrderGeneralMode == GeneralModeType.OrderMode)
            { 
                return true;
            }

            if (OrderGeneralMode == GeneralModeType.QuoteMode || OrderGeneralMode == GeneralModeType.QuoteWizardMode)
            {
                return false;
            }

            if (_order != null)
            {
                if (    (_order.Type == OrderType.RepairOrder && _settingsManager.GetSettings().WizardPageRepairOrderInvoicing != 0)
                     || (_order.Type == OrderType.InstallationOrder && _settingsManager.GetSettings().WizardPageInstallationInvoicing != 0)
                     || (_order.Type == OrderType.WorkOrder && _settingsManager.GetSettings().WizardPageWorkOrderInvoicing != 0))
                {
                    return true;
                }
            }

            return false;
        }

        private void EvaluateIsValid()
        {
            // The checks run in a fixed order, and the first failure sets IsValid to false and
            // stops. A view-locked order in OrderMode is invalid whatever its fields hold.
            if (OrderGeneralMode == GeneralModeType.OrderMode && _orderManager.IsOrderLockedForView(_order.Id))
            {
                IsValid = false;
                return;
            }

            if (!IsCustomerReferenceValid)
            {
                IsValid = false;
                return;
            }

            if (!RequisitionIsValid)
            {
                IsValid = false;
                return;
            }

            if (!MainOrderIsValid)
            {
                IsValid = false;
                return;
            }

            if (!DatesAreValid)
            {
                IsValid = false;
                return;
            }

            if (!InvoiceIsValid)
            {
                IsValid = false;
                return;
            }

            // When every field check passes, the inline categories child decides; with no child,
            // as outside the wizard modes, the form is valid.
            IsValid = InlineCategoriesViewModel?.IsValid ?? true;
        }

        public void SaveToOrder(OrderModel destination)
        {
            // Copies the edited values onto the given order, but takes Invoice and FixPrice from
            // the loaded _order rather than from any property of this view model.
            destination.OrderName = OrderName;
            destination.CustomerReference = CustomerReference;
            // The reference date is stamped with local time only when a reference is present; an
            // empty reference leaves the destination's existing date unchanged.
            if (!string.IsNullOrEmpty(CustomerReference))
            {
                destination.CustomerReferenceDate = DateTime.Now;
            }
            destination.Requisition = Requisition;
            destination.MainOrder = MainOrder;
            destination.Invoice = _order.Invoice;
            destination.FixPrice = _order.FixPrice;
            // No selection saves 0. The same id is stored in shared preferences, which
            // GetPreselectedOfficialInCharge reads as its last fallback in a later wizard.
            destination.OfficialInChargeId = SelectedOfficialInCharge?.Id ?? 0;
            destination.StartDate = StartDate;
            destination.FinishDate = FinishDate;

            _sharedPreferences.LastUsedPersonInChargeId = SelectedOfficialInCharge?.Id ?? 0;

            // Category ids come from the inline child, which is created only in the wizard modes;
            // an empty selection saves 0.
            if (OrderGeneralMode == GeneralModeType.OrderWizardMode || OrderGeneralMode == GeneralModeType.QuoteWizardMode)
            {
                destination.OrderCategory = InlineCategoriesViewModel.SelectedCategory?.Id ?? 0;
                destination.Extra1Category = InlineCategoriesViewModel.SelectedExtra1Category?.Id ?? 0;
                destination.Extra2Category = InlineCategoriesViewModel.SelectedExtra2Category?.Id ?? 0;

            }
        }

        /// <summary>
        /// Called when the invoicing screen returns. That screen was handed _order, so the invoice
        /// check and IsValid are refreshed from the order's current Invoice and FixPrice.
        /// </summary>
        public Task ReactivateAsync(InvoiceDetailsViewModel result)
        {
            OnPropertyChanged(nameof(InvoiceIsValid));
            EvaluateIsValid();

            // return false as this does not require a save
            return Task.FromResult(false);
        }

        /// <summary>
        /// Carries either an order or a quote, one per constructor, with the other left null.
        /// Contract and Installation are optional and are read only by the wizard preselection.
        /// </summary>
        public class NavigationData
        {
            public OrderModel Order { get; }
            public QuoteOrderModel QuteOrder { get; }
            public ContractModel Contract { get; set; }
            public InstallationModel Installation { get; set; }

            public NavigationData(OrderModel order)
            {
                Order = order;
            }
            
            public NavigationData(QuoteOrderModel quteOrder)
            {
                QuteOrder = quteOrder;
            }
        }
    }
}
