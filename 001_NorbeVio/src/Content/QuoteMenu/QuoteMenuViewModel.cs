/*
 * Drives a quote's menu page. On initialization it loads the quote order, sets the title, gets the
 * menu items from the MenuController, starts background retrieval of extra item info, and
 * initializes a child bar showing hours and costs. It subscribes to QuoteOrder table changes and
 * reloads the menu whenever any affected id is reported. Tapped menu items and context-menu items
 * are mapped by MenuId to navigation targets, a photo capture or a report screen. quoteModel is
 * shared state, so LoadMenuItems must fill it before tap handlers or the context-menu parameters
 * read it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Content.CustomerDetails;
using NorbeVio.Content.DefectDescription.Base;
using NorbeVio.Content.DefectDescription.Quote;
using NorbeVio.Content.DescriptionDetails;
using NorbeVio.Content.DescriptionList;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Content.Documents;
using NorbeVio.Content.InstallationDetails;
using NorbeVio.Content.OrderDetails.Base;
using NorbeVio.Content.OrderDetails.Quote;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.QuoteHoursAndCosts;
using NorbeVio.Content.QuoteHoursAndCosts.InfoBar;
using NorbeVio.Content.QuoteInfo;
using NorbeVio.Content.QuoteList;
using NorbeVio.Content.QuoteMaterialList;
using NorbeVio.Content.QuoteSummaryReport;
using NorbeVio.Content.RejectOrder;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Messaging;
using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Dal.Enums;
using NorbeVio.Dal.Models;
using NorbeVio.Services.Media;
using NorbeVio.Services.TakePicture;
using NorbeVio.Sync.Interfaces;
using Newtonsoft.Json;

namespace NorbeVio.Content.QuoteMenu
{
    /// <summary>
    /// Menu page for a single quote, whose id comes from the navigation context.
    /// </summary>
    public class QuoteMenuViewModel : NavigationContentViewModel<QuoteMenuViewModel.NavigationData>
    {
        /// <summary>
        /// The JsonIgnore-marked fields are injected services that are only used at run time.
        /// </summary>
        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;
        [JsonIgnore]
        private readonly ICustomerManager _customerManager;
        [JsonIgnore]
        private readonly ISettingsManager _settingsManager;
        [JsonIgnore]
        private IDialogService _dialogService;
        private readonly ITakePictureService _takePictureService;
        [JsonIgnore]
        private readonly ISyncManager _syncManager;
        /// <summary>
        /// Backing field for Items; replaced as a whole on each reload rather than edited in place.
        /// </summary>
        private List<MenuItemViewModel> _items;
        private QuoteHoursAndCostsInfoBarViewModel _quoteInfoBarViewModel;
        private readonly QuoteSummaryReportViewModel _quoteSummaryReportViewModel;


        /// <summary>
        /// Builds new parameters on every read, so each caller gets the quoteModel current at that
        /// moment, which may be null if the quote was not found.
        /// </summary>
        private MenuParameters _quoteMenuParams =>
            new QuoteMenuParameters((MenuId) 51, quoteModel);

        /// <summary>
        /// Stores the injected services, subscribes to table changes and sets up the navigation bar
        /// and tap command. quoteManager is used only to build the info bar.
        /// </summary>
        public QuoteMenuViewModel(MenuController menuController, IQuoteOrderManager quoteOrderManager, ICustomerManager customerManager,
            ISettingsManager settingsManager,
            ISyncManager syncManager,
            QuoteSummaryReportViewModel quoteSummaryReportViewModel, IQuoteManager quoteManager, IDialogService dialogService, ITakePictureService takePictureService) : base(menuController)
        {
            _quoteOrderManager = quoteOrderManager;
            _customerManager = customerManager;
            _settingsManager = settingsManager;
            _dialogService = dialogService;
            _takePictureService = takePictureService;
            _syncManager = syncManager;
            _quoteSummaryReportViewModel = quoteSummaryReportViewModel;


            // The collector is read later in ProcessDatabaseChanges to decide whether a reload is
            // needed.
            _quoteChanges = SubscribeTableChanges("QuoteOrder");
            NavigationBarVM.ShowPageMenuButton = true;
            NavigationBarVM.CanGoBack = true;

            MenuItemTappedCommand = new CustomCommand<MenuItemViewModel>(this.ExecuteMenuItemTappedCommand);
            QuoteInfoBarViewModel = new QuoteHoursAndCostsInfoBarViewModel(quoteManager, syncManager);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // QuoteId must be copied from Context before LoadMenuItems, because that method reads
            // this.QuoteId.
            this.QuoteId = this.Context.QuoteId;
            
            LoadMenuItems();
            // The info bar is initialized for the same quote, with null as its second navigation
            // argument.
            await InitializeChildAsync(QuoteInfoBarViewModel, new QuoteHoursAndCostsInfoBarViewModel.NavigationData(Context.QuoteId, null));
        }

        private void LoadMenuItems()
        {
            // If the quote is not found, quoteModel becomes null and the title and Items keep
            // their previous values.
            quoteModel = _quoteOrderManager.GetQuoteOrder(this.QuoteId);
            if (quoteModel != null)
            {
                // Falls back to the absolute local id when there is no back-office id; for
                // example, an empty BackofficeId with QuoteOrderId -42 gives the title "42".
                NavigationBarVM.Title = string.IsNullOrEmpty(quoteModel.BackofficeId)
                    ? Math.Abs(quoteModel.QuoteOrderId).ToString()
                    : quoteModel.BackofficeId;

                var menuItems = MenuController.GetMenuItems(_quoteMenuParams, false);
                Items = new List<MenuItemViewModel>(menuItems);


                // Starts retrieval on the Items list assigned just above, so it works on the fresh
                // item instances.
                MenuController.StartRetrievingAdditionalInfo(Items, _quoteMenuParams);
                InvalidatePageMenu();
            }
        }

        /// <summary>
        /// Only re-shows the page menu button; the menu contents come from
        /// GetContextMenuParameters.
        /// </summary>
        protected override void InvalidatePageMenu()
        {
            NavigationBarVM.ShowPageMenuButton = true;
        }
        
        /// <summary>
        /// Ignores the changes argument and asks the QuoteOrder collector instead. A reload happens
        /// only if some entry has at least one affected id, so an entry with an empty id collection
        /// causes no reload.
        /// </summary>
        protected override Task ProcessDatabaseChanges(List<DatabaseChange> changes)
        {
            var changed = _quoteChanges.GetAffectedIds();
            if (changed != null)
            {
                if (changed.Any(x => x.Value.Any()))
                    LoadMenuItems();
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Background retrieval is stopped after base disposal so no item updates continue once the
        /// page is gone.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            MenuController.StopBackgroundRetrieving();
        }

        public CustomCommand<MenuItemViewModel> MenuItemTappedCommand { get; }

        /// <summary>
        /// Maps the tapped item's MenuId to a target page. Ids not listed here do nothing.
        /// </summary>
        private async Task ExecuteMenuItemTappedCommand(MenuItemViewModel model)
        {
            switch (model.MenuId)
            {
                case MenuItemModelId.QuoteMenuQuote:
                    // A quote locked by approval opens read-only; otherwise it opens for editing.
                    await Navigation.NavigateToAsync<QuoteInfoViewModel, QuoteInfoUserControlViewModel.NavigationData>(
                        new QuoteInfoUserControlViewModel.NavigationData(quoteModel.AmountLimitExceededStatus.IsQuoteLockedByApproval() ? QuoteInfoMode.ViewMode : QuoteInfoMode.EditMode) { QuoteId = QuoteId });
                    break;
                case MenuItemModelId.OrderMenuHoursAndCosts:
                    await Navigation.NavigateToAsync<QuoteHoursAndCostsListViewModel, QuoteHoursAndCostsListViewModel.NavigationData>(new QuoteHoursAndCostsListViewModel.NavigationData(Context.QuoteId));
                    break;
                case MenuItemModelId.OrderMenuMaterial:
                    await Navigation.NavigateToAsync<QuoteMaterialListViewModel, QuoteMaterialListViewModel.NavigationData>(
                        new QuoteMaterialListViewModel.NavigationData(QuoteId, quoteModel.AmountLimitExceededStatus));
                    break;
                case MenuItemModelId.OrderMenuDescriptions:
                    // The settings flag picks a single description editor over the description
                    // list. Returning here has the same effect as break.
                    if (_settingsManager.GetSettings().EnBeskrivelse)
                    {
                        await Navigation.NavigateToAsync<DescriptionDetailsViewModel, DescriptionDetailsParams>(
                            DescriptionDetailsParams.CreateByQuote(Context.QuoteId));
                        return;
                    }
                    await Navigation.NavigateToAsync<DescriptionListViewModel, DescriptionListViewModel.NavigationData>(
                        new DescriptionListViewModel.NavigationData { QuoteId = Context.QuoteId });
                    break;
                case MenuItemModelId.OrderMenuDocuments:
                    // Passes quoteModel.QuoteOrderId rather than QuoteId, so it relies on the
                    // loaded model.
                    await Navigation.NavigateToAsync<DocumentsListViewModelQuote, DocumentsListViewModel.NavigationData>
                            (DocumentsListViewModel.NavigationData.QuoteMode(quoteModel.QuoteOrderId));
                    break;
                case MenuItemModelId.OrderMenuCustomer:
                    await OpenQuoteCustomerScreen();
                    break;
                case MenuItemModelId.OrderMenuWorkLocation:
                    await Navigation.NavigateToAsync<OrderWorkLocationViewModel, OrderWorkLocationViewModel.NavigationData>(OrderWorkLocationViewModel.NavigationData.FromQuote(QuoteId), null);
                    break;
                case MenuItemModelId.OrderMenuEquipment:
                    await this.Navigation.NavigateToAsync<InstallationDetailsViewModel, InstallationDetailsViewModel.NavigationData>(
                        new InstallationDetailsViewModel.NavigationData(this.quoteModel.InstallationId));
                    break;

                case MenuItemModelId.OrderMenuDefectDescription:
                    await this.Navigation.NavigateToAsync<QuoteMenuDefectDescriptionViewModel,
                        DefectDescriptionViewModelBase.NavigationData>(
                        DefectDescriptionViewModelBase.NavigationData.CreateQuoteContext(QuoteId));
                    break;
                // Both approval-reason items open the same defect info page in read-only mode.
                case MenuItemModelId.QuoteMenu_ApprovalReasonBegins:
                case MenuItemModelId.QuoteMenu_ApprovalReasonEnds:
                    await this.Navigation.NavigateToAsync<QuoteDefectInfoViewModel,
                        DefectDescription.Base.DefectInfoViewModelBase.NavigationData>(
                        new DefectDescription.Base.DefectInfoViewModelBase.NavigationData
                        { QuoteId = this.QuoteId, IsReadOnly = true });
                    break;
                case MenuItemModelId.OrderMenuGeneral:
                    await this.Navigation.NavigateToAsync<QuoteGeneralViewModel,
                        GeneralViewModelBase.NavigationData>(
                        new GeneralViewModelBase.NavigationData { QuoteId = this.QuoteId });
                    break;
            }
        }

        /// <summary>
        /// Reads the quote again from the manager instead of using quoteModel. It then adds the
        /// quote's recipient to the contacts and its customer address to the addresses when they
        /// are not already there, and passes the result to the customer page.
        /// </summary>
        private async Task OpenQuoteCustomerScreen()
        {
            QuoteOrderModel quote = _quoteOrderManager.GetQuoteOrder(QuoteId);
            Customer customer = _customerManager.GetCustomer(quote.CustomerId, 0, 0, QuoteId, 0);
            var contactModels = customer.Contacts;
            var recepient = new ContactModel(new Contact
            {
                Name = quote.RecipientName,
                Telephone = quote.RecipientPhone,
                Email = quote.RecipientEmail
            });
            // Contacts are matched by name only, so an existing contact with the recipient's name
            // but a different phone or email prevents the recipient from being added.
            if (contactModels.All(contactModel => contactModel.Name != recepient.Name))
            {
                contactModels.Add(recepient);
            }
            // The address is built with id -1 from the quote's customer address fields.
            var mainQuoteAddress = new AddressModel(new Address(-1, quote.CustomerAddress1, quote.CustomerStreetNumber, quote.CustomerAddressName, quote.CustomerAddress2, quote.CustomerPostcode,
                              quote.CustomerTown, quote.CustomerAddress3, quote.CustomerAddress4, quote.CustomerCountry, quote.CustomerLatitude, quote.CustomerLongitude));
            // Compares eight text fields. Country and coordinates are not compared, so an address
            // differing only in those counts as already present.
            if (!customer.Addresses.Any(addressModel => addressModel.Address == mainQuoteAddress.Address
                              && addressModel.Address2 == mainQuoteAddress.Address2
                              && addressModel.Address3 == mainQuoteAddress.Address3
                              && addressModel.Address4 == mainQuoteAddress.Address4
                              && addressModel.Name == mainQuoteAddress.Name
                              && addressModel.Postcode == mainQuoteAddress.Postcode
                              && addressModel.Street == mainQuoteAddress.Street
                              && addressModel.Town == mainQuoteAddress.Town))
            {
                customer.Addresses.Add(mainQuoteAddress);
            }
            await Navigation.NavigateToAsync<CustomerMainViewModel, CustomerMainViewModel.NavigationData>(
                new CustomerMainViewModel.NavigationData
                {
                    Contacts = contactModels,
                    Customer = customer,
                    Quote = quote,
                    Mode = CustomerScreenMode.Quote,
                });
        }

        /// <summary>
        /// Context menu items are chosen from the quote as last loaded.
        /// </summary>
        protected override MenuParameters GetContextMenuParameters()
        {
            return new QuoteContextMenuParmeters(quoteModel);
        }

        /// <summary>
        /// When the page becomes active again, retrieval restarts for the current Items and the
        /// info bar is invalidated.
        /// </summary>
        protected override async Task OnReactivateAsync()
        {
            await base.OnReactivateAsync();
            MenuController.StartRetrievingAdditionalInfo(Items, _quoteMenuParams);
            QuoteInfoBarViewModel.Invalidate();
        }

        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.QuoteContextTakePicture:

                    // A null photo ends the action without navigating.
                    PictureData photo = await _takePictureService.TakePhoto();
                    if (photo == null)
                    {
                        return;
                    }
                    // Opens a new picture document tied to this quote, using the captured image.
                    DocumentDetailsParameters parameters = SingleDocumentDetailsParameters.CreateParameters(0, DocumentType.Picture, photo.Image, 0, null, QuoteId, true);

                    await this.Navigation.NavigateToAsync<DocumentDetailsViewModel, DocumentDetailsParameters>(parameters);
                    break;
                case MenuItemModelId.QuoteContextAccept:
                    // Accept opens the report in accept mode; the second flag is true unless the
                    // amount-limit status is already Accepted.
                    await QuoteSharedUI.OpenReportScreenAsync(this.QuoteId, true, this._quoteOrderManager, this._syncManager, this, this._dialogService, this._settingsManager, this.quoteModel.AmountLimitExceededStatus != QuoteOrderAmountLimitExceededStatus.Accepted, _quoteSummaryReportViewModel);
                    break;
                case MenuItemModelId.QuoteContextReject:
                    await this.Navigation.NavigateToAsync<RejectOrderViewModel, RejectOrderViewModel.NavigationData>(
                        new RejectOrderViewModel.NavigationData(quoteModel.QuoteOrderId, OrderDetails.GeneralModeType.QuoteMode));
                    break;
                case MenuItemModelId.QuoteContextReport:
                    // The plain report opens with both the accept flag and the amount-limit flag
                    // set to false.
                    await QuoteSharedUI.OpenReportScreenAsync(this.QuoteId, false, this._quoteOrderManager, this._syncManager, this, this._dialogService, this._settingsManager, false, _quoteSummaryReportViewModel);
                    break;
            }
        }

        /// <summary>
        /// Set from the navigation context during initialization and used as the key for every
        /// lookup and navigation.
        /// </summary>
        public int QuoteId { get; set; }

        /// <summary>
        /// Replaced on every LoadMenuItems call; it is null until the quote has been found.
        /// </summary>
        public QuoteOrderModel quoteModel { get; set; }

        public List<MenuItemViewModel> Items
        {
            get { return _items; }
            set
            {
                SetField(ref _items, value);
            }
        }

        public QuoteHoursAndCostsInfoBarViewModel QuoteInfoBarViewModel
        {
            get { return _quoteInfoBarViewModel; }
            set { SetField(ref _quoteInfoBarViewModel, value); }
        }

        /// <summary>
        /// Always true.
        /// </summary>
        public bool ShowIndicators { get { return true; } }

        /// <summary>
        /// Assigned in the constructor; it tracks changes to the QuoteOrder table only.
        /// </summary>
        private TableChangeCollector _quoteChanges;

        /// <summary>
        /// Navigation payload type for this page; only the quote id is read from it.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(int quoteId)
            {
                QuoteId = quoteId;
            }

            public int QuoteId { get; set; }
        }
    }
}
