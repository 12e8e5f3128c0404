/*
 * Lists customers for the user to pick one and hands the choice back to the screen that opened the
 * picker. The list comes either from the local database or from an office set of customers, which
 * is passed in through NavigationData or returned by a remote search. OnInitializeAsync reads the
 * navigation options first, and the mode it sets then decides how LoadItems, GetTotalItemsCount,
 * item taps and Close behave. A tapped office customer is stored locally before it is read back,
 * then returned in ScreenResult with the caller's Tag. The add button starts the customer wizard,
 * which reports back through ReactivateAsync.
 */
using System;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Collections.Generic;
using System.Linq;

using NorbeVio.Bll.Models;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.SharedPreferences;

using NorbeVio.Content.Shared;
using NorbeVio.Sync.Interfaces;

using NorbeVio.Core.Navigation;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Wizards.CustomerWizard;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Customers.CustomerPicker
{
    using System.Collections.Generic;
    using NorbeVio.Dal.Models;

    public sealed class CustomerPickerViewModel
        : CustomerListViewModelBase<CustomerPickerItemTemplateViewModel, CustomerPickerViewModel.NavigationData>, IAcceptsResult<CustomerWizardController.ScreenResult>
    {
        #region Classes

        /// <summary>
        /// Options for opening the picker; OnInitializeAsync copies them into the view model's
        /// state.
        /// </summary>
        public class NavigationData
        {
            #region Properties

            /// <summary>
            /// Set only by the constructor that takes a list; when it is non-null, the picker
            /// starts in the office view with these customers instead of local data.
            /// </summary>
            public IEnumerable<CustomerXmlModel> Customers { get; }

            public bool IsItemSourceReadonly { get; set; }

            public bool CanCreateNewItem { get; set; }

            public bool IsSecondaryCustomer { get; set; }

            public bool AddNoneOption { get; set; }

            /// <summary>
            /// Not read by the picker itself; it is returned unchanged in ScreenResult so the
            /// caller gets back whatever value it supplied.
            /// </summary>
            public object Tag { get; set; }

            #endregion

            #region Constructor

            /// <summary>
            /// Leaves Customers null, so the picker starts on local data.
            /// </summary>
            public NavigationData(bool isItemSourceReadonly = false, bool canCreateNewItem = true)
            {
                IsItemSourceReadonly = isItemSourceReadonly;
                CanCreateNewItem = canCreateNewItem;
            }

            /// <summary>
            /// Read-only defaults to true here, so Close leaves the screen instead of switching
            /// back to the local view.
            /// </summary>
            public NavigationData(IEnumerable<CustomerXmlModel> customers, bool isItemSourceReadonly = true, bool canCreateNewItem = true)
            {
                Customers = customers;
                IsItemSourceReadonly = isItemSourceReadonly;
                CanCreateNewItem = canCreateNewItem;
            }

            /// <summary>
            /// Picks on local data, marking the choice as a secondary customer and offering the
            /// "none" row as the secondary customer's options ask.
            /// </summary>
            public NavigationData(bool secondaryCustomerMode, bool showSecondaryCustomerOptions, bool canCreateNewItem = true) : this(false, canCreateNewItem)
            {
                IsSecondaryCustomer = secondaryCustomerMode;
                AddNoneOption = showSecondaryCustomerOptions;
            }

            #endregion
        }

        public class ScreenResult
        {
            #region Properties

            public Customer Customer { get; }

            public object Tag { get; }

            #endregion

            #region Constructor

            public ScreenResult(Customer customer, object tag)
            {
                Customer = customer;
                Tag = tag;
            }

            #endregion
        }

        #endregion

        #region Private fields

        /// <summary>
        /// True while the list comes from the local database; false while it shows
        /// _customersInOffice.
        /// </summary>
        private bool _isInLocalDataView = true;
        /// <summary>
        /// Copied from Context at initialization and only read by Close.
        /// </summary>
        private bool _isItemSourceReadonly;
        private bool _isAddButtonVisible = true;

        /// <summary>
        /// Holds the latest office list, from Context or a remote search; item taps look up the
        /// full customer model here.
        /// </summary>
        private IEnumerable<CustomerXmlModel> _customersInOffice;

        #endregion

        #region Properties

        public bool IsInLocalDataView
        {
            get => _isInLocalDataView;
            set => SetField(ref _isInLocalDataView, value);
        }

        public bool IsAddButtonVisible
        {
            get => _isAddButtonVisible;
            set => SetField(ref _isAddButtonVisible, value);
        }

        public ICommand CloseCommand { get; }
        public ICommand AddNewCommand { get; set; }

        #endregion

        #region Constructor

        public CustomerPickerViewModel(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager,
                                       ICustomerManager customerManager, ISyncManager syncManager)
            : base(sharedPreferences, menuController, settingsManager, customerManager, syncManager)
        {
            CloseCommand = new CustomCommand(Close);
            AddNewCommand = new CustomCommand(async () => await AddNewCommandHandler());
            ReloadOnSortingChanged = true;
        }

        #endregion

        #region Initialization

        protected override async Task OnInitializeAsync()
        {
            _isItemSourceReadonly = Context.IsItemSourceReadonly;
            // The add button is shown only when the KjentKundeKreves setting is off and the caller
            // allows creating a customer.
            IsAddButtonVisible = !Settings.KjentKundeKreves && Context.CanCreateNewItem;

            if (Context.Customers != null)
            {
                IsInLocalDataView = false;
                _customersInOffice = Context.Customers;

                // Select is deferred, so a new list item model is built for each customer every
                // time CustomerItemModels is enumerated.
                CustomerItemModels = _customersInOffice.Select(customer => new CustomerListItemModel(customer));
            }

            await base.OnInitializeAsync();
        }

        protected override int GetTotalItemsCount()
        {
            if (!IsInLocalDataView)
            {
                // The office view reports no items to the count.
                return 0;
            }

            // The "none" row adds one to the stored count, so 25 stored customers give a total of
            // 26.
            return CustomerManager.GetCustomerCountForList(_useCustomerViewNoEquipments) + (Context.AddNoneOption ? 1 : 0);
        }

        #endregion

        #region List

        protected override Task LoadItems()
        {
            List<CustomerPickerItemTemplateViewModel> itemTemplateViewModels;

            if (IsInLocalDataView)
            {
                itemTemplateViewModels = LoadItemsFromDb().ToList();
            }
            else
            {
                var sortingInfo = GetSortingInfo();
                // Office customers are sorted in memory with the current sorting info, because
                // they are not read from the database.
                itemTemplateViewModels = CustomerManager.SortCustomers(CustomerItemModels, sortingInfo)
                                                        .Select(model => CreateItemTemplate(model)).ToList();
            }

            if (Context.AddNoneOption)
            {
                var noneCustomerModel = new CustomerListItemModel(new VCustomerList { KundeNavn = LocalizedStrings.SharedStrings.Common_OptionNone });
                var noneItemTemplateViewModel = CreateItemTemplate(noneCustomerModel);
                // Inserted after sorting at index 0, so the "none" row always stays first.
                itemTemplateViewModels.Insert(0, noneItemTemplateViewModel);
            }

            // Each load replaces Items with a new collection rather than changing the old one.
            Items = new ObservableCollection<CustomerPickerItemTemplateViewModel>(itemTemplateViewModels);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Picker items have no item menu.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(CustomerPickerItemTemplateViewModel itemViewModel) => null;

        protected override async Task ProcessItemTappedAsync(CustomerPickerItemTemplateViewModel customerPickerItemTemplateViewModel)
        {
            await base.ProcessItemTappedAsync(customerPickerItemTemplateViewModel);

            if (!IsInLocalDataView)
            {
                // In the office view the customer is first added to local storage, so the
                // GetCustomer call below can find it by id.
                var customerFromOffice = _customersInOffice?.FirstOrDefault(c => c.CustomerId == customerPickerItemTemplateViewModel.CustomerId);
                if (customerFromOffice != null)
                {
                    CustomerManager.AddCustomer(customerFromOffice);
                }
            }

            var customer =
                CustomerManager.GetCustomer(customerPickerItemTemplateViewModel.CustomerId, 0, 0, 0, 0);
            // Returns the customer together with the caller's Tag to the previous screen.
            await Navigation.NavigateBackAsync(new ScreenResult(customer, Context.Tag));
        }

        protected override CustomerPickerItemTemplateViewModel CreateItemTemplate(CustomerListItemModel model, bool iconsAreVisible = true)
        {
            return new CustomerPickerItemTemplateViewModel(this, model, iconsAreVisible);
        }

        protected override async Task HandleRemoteSearchResults(IEnumerable<CustomerXmlModel> customers)
        {
            // A remote search switches the picker to the office view and hides the search bar.
            IsInLocalDataView = false;
            _customersInOffice = customers;

            CustomerItemModels = _customersInOffice.Select(customer => new CustomerListItemModel(customer));
            await HideSearchBar();
        }

        #endregion

        /// <summary>
        /// Called with the customer wizard's result; when the result has no customer, the picker
        /// stays open.
        /// </summary>
        public async Task ReactivateAsync(CustomerWizardController.ScreenResult result)
        {
            if (result.Customer != null)
            {
                // Close current page as after selecting a customer it is no longer needed
                await Navigation.NavigateBackAsync(new ScreenResult(result.Customer, Context.Tag));
            }
        }

        #region Command handlers

        private async Task AddNewCommandHandler()
        {
            // Passing this as the result receiver is what routes the wizard's result back to
            // ReactivateAsync.
            var wizardController = new CustomerWizardController(Navigation, this);
            await wizardController.RunWizardNewCustomerFlow(Context.IsSecondaryCustomer);
        }

        private async Task Close()
        {
            // When the office view came from a remote search, which means the source is not
            // read-only, Close returns to the local view and shows the search bar again; otherwise
            // it leaves the picker without a result.
            if (!IsInLocalDataView && !_isItemSourceReadonly)
            {
                IsInLocalDataView = true;
                await ShowSearchBar(true);
            }
            else
            {
                await Navigation.NavigateBackAsync();
            }
        }

        #endregion
    }
}
