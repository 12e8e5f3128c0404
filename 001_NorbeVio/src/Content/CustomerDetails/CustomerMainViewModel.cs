/*
 * Shows and edits the customer tied to a customer record, an order, an order's secondary (invoice)
 * customer or a quote, reading and writing different fields depending on the navigation mode.
 * OnInitializeAsync fills the name, secondary info and email fields from the context and decides
 * which of them can be edited. It then initializes three child lists (contacts, addresses,
 * installations) and builds the topic radio buttons, adding an equipment topic only when the
 * customer has installations. Going back runs NavigateBack, which copies changed values into the
 * order or quote and saves only when something differs. Two ReactivateAsync overloads take results
 * from the customer picker and the address details screens, persist them, and refresh either the
 * whole screen or just the address list.
 */
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Addresses;
using NorbeVio.Content.Addresses.AddressList;
using NorbeVio.Content.Contacts;
using NorbeVio.Content.Contacts.ContactList;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Content.InstallationList;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.PhoneMessaging;
using NorbeVio.Wizards.OrderWizard;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Graphics = NorbeVio.Resource.Graphics;
using LocalizedStrings = NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.CustomerDetails
{
    /// <summary>
    /// Implements IAcceptsResult for two screen results, so the customer picker and the address
    /// details screen each return here through their own ReactivateAsync overload.
    /// </summary>
    [MasterViewModel]
    public class CustomerMainViewModel : NavigationContentViewModel<CustomerMainViewModel.NavigationData>, IAcceptsResult<OrderWorkLocationAddressDetailsViewModel.ScreenResult>, IAcceptsResult<CustomerPickerViewModel.ScreenResult>
    {
        /// <summary>
        /// With opt-in serialization only the id properties, Mode and SelectedTopic are written;
        /// Contacts, Customer, Order and Quote are not, so a serialized copy keeps ids and mode but
        /// not the loaded objects.
        /// </summary>
        [JsonObject(MemberSerialization.OptIn)]
        public class NavigationData
        {
            public IEnumerable<ContactModel> Contacts { get; set; }

            public Customer Customer { get; set; }

            /// <summary>
            /// Derived from the loaded Customer, giving 0 when none is set; OrderId and QuoteId
            /// follow the same rule.
            /// </summary>
            [JsonProperty]
            public int CustomerId => Customer?.Id ?? 0;

            public OrderModel Order { get; set; }

            [JsonProperty]
            public int OrderId => Order?.Id ?? 0;

            [JsonProperty]
            public CustomerScreenMode Mode { get; set; }

            [JsonProperty]
            public CustomerTopicType? SelectedTopic { get; set; }

            public QuoteOrderModel Quote { get; set; }

            [JsonProperty]
            public int QuoteId => Quote?.QuoteOrderId ?? 0;
        }

        /// <summary>
        /// Values are boxed into each RadioButtonModel's Tag and later matched with Equals against
        /// that Tag.
        /// </summary>
        public enum CustomerTopicType
        {
            Customer,
            Address,
            Contact,
            Equipment
        }

        /// <summary>
        /// Read for the license-based read-only flag and for the secondary-customer lock setting.
        /// </summary>
        private readonly ISettingsManager _settingsManager;

        [JsonIgnore]
        private readonly IOrderManager _orderManager;

        [JsonIgnore]
        private readonly IInstallationManager _installationManager;

        [JsonIgnore]
        private readonly IQuoteOrderManager _quoteOrderManager;

        [JsonIgnore]
        private readonly ITerminologyManager _terminologyManager;

        private readonly ICustomerManager _customerManager;

        /// <summary>
        /// Fixed at construction from the license setting; when true, name editing is turned off
        /// whatever the mode.
        /// </summary>
        private readonly bool _isInReadOnlyMode;

        public List<RadioButtonModel> CustomerTopics
        {
            get => customerTopics;
            set
            {
                SetField(ref customerTopics, value);
            }
        }
        /// <summary>
        /// The four visibility flags are computed from this selection, so their change
        /// notifications are raised whenever the selection actually changes.
        /// </summary>
        public RadioButtonModel SelectedCustomerTopic
        {
            get => selectedCustomerTopic;
            set
            {
                if (SetField(ref selectedCustomerTopic, value))
                {
                    OnPropertyChanged("CustomerFormIsVisible");
                    OnPropertyChanged("ContactsFormIsVisible");
                    OnPropertyChanged("AddressesFormIsVisible");
                    OnPropertyChanged("EquipmentsFormIsVisible");
                }
            }
        }
        public ContactListViewModelBase ContactListVM
        {
            get => contactListVM;
            set
            {
                SetField(ref contactListVM, value);
            }
        }
        public AddressListViewModelBase AddressListVM
        {
            get => addressListVM;
            set
            {
                SetField(ref addressListVM, value);
            }
        }
        /// <summary>
        /// Child list shown under the Equipment topic, initialized with the mode-specific customer
        /// id.
        /// </summary>
        public InstallationListViewModel EquipmenListVM
        {
            get => equipmenListVM;
            set
            {
                SetField(ref equipmenListVM, value);
            }
        }

        /// <summary>
        /// Computed once during initialization and reused when the address list is rebuilt after an
        /// address edit.
        /// </summary>
        private bool _canAddNewOrder;

        private List<RadioButtonModel> customerTopics;

        private RadioButtonModel selectedCustomerTopic;

        private ContactListViewModelBase contactListVM;

        private AddressListViewModelBase addressListVM;

        private InstallationListViewModel equipmenListVM;

        /// <summary>
        /// Equals on the enum against the Tag returns false for a null selection, so no form is
        /// visible while nothing is selected.
        /// </summary>
        public bool CustomerFormIsVisible => CustomerTopicType.Customer.Equals(SelectedCustomerTopic?.Tag);
        public bool ContactsFormIsVisible => CustomerTopicType.Contact.Equals(SelectedCustomerTopic?.Tag);
        public bool AddressesFormIsVisible => CustomerTopicType.Address.Equals(SelectedCustomerTopic?.Tag);
        public bool EquipmentsFormIsVisible => CustomerTopicType.Equipment.Equals(SelectedCustomerTopic?.Tag);
        /// <summary>
        /// SecondaryInfo holds a last name for private customers and a VAT number for business
        /// customers, and this label follows the same switch.
        /// </summary>
        public string SecondaryInfoLabel
        {
            get
            {
                if (!IsBusinessCustomer)
                {
                    return LocalizedStrings.SharedStrings.CustomerInfo_LastName;
                }
                return LocalizedStrings.SharedStrings.CustomerDetails_VatNo;
            }
        }
        /// <summary>
        /// These auto-properties raise no change notifications themselves; OnInitializeAsync raises
        /// them by hand after filling them.
        /// </summary>
        public bool CustomerNameEditEnabled { get; set; }
        public bool EmailIsEnabled { get; set; }
        public bool IsBusinessCustomer { get; set; }
        public string CustomerNumber { get; set; }
        public string Name { get; set; }
        public string SecondaryInfo { get; set; }
        public string Email { get; set; }

        private bool _emailIsVisible;

        public bool EmailIsVisible
        {
            get
            {
                return _emailIsVisible;
            }

            set
            {
                this.SetField(ref this._emailIsVisible, value, nameof(EmailIsVisible));
            }
        }

        private string _comment;
        /// <summary>
        /// The setter is private, so the comment is set only during initialization and is read-only
        /// to the view.
        /// </summary>
        public string Comment
        {
            get
            {
                return _comment;
            }

            private set
            {
                this.SetField(ref this._comment, value, nameof(Comment));
            }
        }

        /// <summary>
        /// Assigned only in OrderInvoice mode, where it shows the button that opens the customer
        /// picker.
        /// </summary>
        public bool IsEditButtonVisible { get; set; }

        public ICommand EditCommand { get; }

        /// <summary>
        /// Most dependencies are passed straight to the three child view models; only a few are
        /// kept for this screen's own use.
        /// </summary>
        public CustomerMainViewModel(
            MenuController menuController,
            ISharedPreferences sharedPreferences,
            ISettingsManager settingsManager,
            IOrderWizardLauncher orderWizardLauncher,
            IOrderManager orderManager,
            IInstallationManager installationManager,
            IMapService mapService,
            ICategoryManager categoryManager,
            IChecklistManager checklistManager,
            IMaterialManager materialManager,
            IFileManager fileManager,
            IParticipantsManager participantsManager,
            IEquipmentHistoryManager equipmentHistoryManager,
            IQuoteOrderManager quoteOrderManager,
            ITerminologyManager terminologyManager,
            IExtendedMessagingService phoneMessaging,
            ICustomerManager customerManager
            )
            : base(menuController)
        {
            _settingsManager = settingsManager;
            _orderManager = orderManager;
            _installationManager = installationManager;
            _quoteOrderManager = quoteOrderManager;
            _terminologyManager = terminologyManager;
            _customerManager = customerManager;

            NavigationBarVM.CanGoBack = true;
            // Back goes through NavigateBack so edited values are written into the order or quote
            // before leaving.
            NavigationBarVM.BackCommand = new CustomCommand(async () => await NavigateBack());

            ContactListVM = new ContactListViewModel(sharedPreferences, menuController, settingsManager, orderManager, phoneMessaging);
            AddressListVM = new AddressListViewModel(sharedPreferences, menuController, settingsManager, orderWizardLauncher, mapService);
            EquipmenListVM = new InstallationListViewModel(sharedPreferences, menuController, settingsManager, installationManager, categoryManager, checklistManager, orderManager, materialManager, fileManager, orderWizardLauncher, mapService, equipmentHistoryManager, participantsManager);
            _isInReadOnlyMode = settingsManager.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist;

            // Starts with three topics; OnInitializeAsync replaces the list with four when the
            // customer has installations. Labels are empty, so the icons identify each topic.
            CustomerTopics = new List<RadioButtonModel>
            {
                new RadioButtonModel(string.Empty, (object) CustomerTopicType.Customer){ Icon = Graphics.Forms.BusinessPeople},
                new RadioButtonModel(string.Empty, (object) CustomerTopicType.Address){ Icon = Graphics.Forms.Internal},
                new RadioButtonModel(string.Empty, (object) CustomerTopicType.Contact){ Icon = Graphics.Forms.Workers}
            };

            // Opens the customer picker; the chosen customer comes back through the CustomerPicker
            // ReactivateAsync overload.
            EditCommand = new CustomCommand(EditCommandHandler);
        }

        /// <summary>
        /// Compares the edited fields with the source they were loaded from and writes back only
        /// the differences. Business values go to mode-specific fields, while private-customer
        /// names are rebuilt from first and last name. Saves once at the end, and only when
        /// something changed.
        /// </summary>
        private async Task NavigateBack()
        {
            // Gates the save, so leaving an unchanged screen neither saves nor marks the order as
            // changed.
            bool modified = false;
            switch (Context.Mode)
            {
                // Order mode writes to the order's primary customer fields; business name and
                // company number are compared only for business customers.
                case CustomerScreenMode.Order:
                    if (IsBusinessCustomer)
                    {
                        if (Name != Context.Order?.CustomerName)
                        {
                            Context.Order.CustomerName = Name;
                            modified = true;
                        }
                        if (SecondaryInfo != Context.Order.CompanyNumber)
                        {
                            Context.Order.CompanyNumber = SecondaryInfo;
                            modified = true;
                        }
                    }
                    // Email is compared for business and private customers alike.
                    if (Email != Context.Order.Email)
                    {
                        Context.Order.Email = Email;
                        modified = true;
                    }
                    break;
                // OrderInvoice mode writes the same values into the secondary customer's fields of
                // the order.
                case CustomerScreenMode.OrderInvoice:
                    if (IsBusinessCustomer)
                    {
                        if (Name != Context.Order?.Customer2Name)
                        {
                            Context.Order.Customer2Name = Name;
                            modified = true;
                        }
                        if (SecondaryInfo != Context.Order.Customer2CompanyNumber)
                        {
                            Context.Order.Customer2CompanyNumber = SecondaryInfo;
                            modified = true;
                        }
                    }
                    if (Email != Context.Order.Customer2Email)
                    {
                        Context.Order.Customer2Email = Email;
                        modified = true;
                    }
                    break;
                // Quotes carry no email, which matches EmailIsVisible being false in Quote mode.
                case CustomerScreenMode.Quote:
                    if (IsBusinessCustomer)
                    {
                        if (Name != Context.Quote?.CustomerName)
                        {
                            Context.Quote.CustomerName = Name;
                            modified = true;
                        }
                        if (SecondaryInfo != Context.Quote?.CustomerCompanyNumber)
                        {
                            Context.Quote.CustomerCompanyNumber = SecondaryInfo;
                            modified = true;
                        }
                    }
                    break;
                default:
                    break;
            }

            // For private customers, Name is the first name and SecondaryInfo the last name,
            // compared against the customer record rather than the order or quote.
            if (!IsBusinessCustomer)
            {
                // When the first name changed, the stored full name is rebuilt from the new first
                // name and the existing last name, joined through AddWithOptionalDelimeter with a
                // space.
                if (Name != Context.Customer?.FirstName)
                {
                    if (Context.Mode != CustomerScreenMode.Quote)
                    {
                        if (Context.Order != null)
                        {
                            Context.Order.CustomerName = Name.AddWithOptionalDelimeter(" ", Context.Customer?.LastName);
                            if (Context.Customer != null)
                            {
                                // The customer record is updated too, so the last-name step below
                                // builds on the new first name.
                                Context.Customer.CustomerName = Context.Order.CustomerName;
                                Context.Customer.FirstName = Name;
                            }
                        }
                    }
                    else
                    {
                        if (Context.Quote != null)
                        {
                            Context.Quote.CustomerName = Name.AddWithOptionalDelimeter(" ", Context.Customer?.LastName);
                            if (Context.Customer != null)
                            {
                                Context.Customer.CustomerName = Context.Quote.CustomerName;
                                Context.Customer.FirstName = Name;
                            }
                        }
                    }
                    modified = true;
                }
                // Uses Context.Customer.FirstName, which the step above may already have replaced.
                // Example: first name edited to "Anna" and last name to "Berg" gives a full name
                // built from "Anna" and "Berg".
                if (SecondaryInfo != Context.Customer?.LastName)
                {
                    if (Context.Mode != CustomerScreenMode.Quote)
                    {
                        if (Context.Order != null)
                        {
                            Context.Order.CustomerName = Context.Customer?.FirstName.AddWithOptionalDelimeter(" ", SecondaryInfo);
                        }
                    }
                    else
                    {
                        if (Context.Quote != null)
                        {
                            Context.Quote.CustomerName = Context.Customer?.FirstName.AddWithOptionalDelimeter(" ", SecondaryInfo);
                        }
                    }
                    modified = true;
                }
            }

            // Any mode other than Quote saves the order and marks it changed; Quote mode saves the
            // quote.
            if (modified)
            {
                if (Context.Mode != CustomerScreenMode.Quote)
                {
                    _orderManager.SaveOrderModel(Context.Order);
                    _orderManager.MarkOrderAsChanged(Context.Order.Id);
                }
                else
                {
                    _quoteOrderManager.SaveQuoteOrderModel(Context.Quote);
                }
            }

            // Navigates back only after any save has run.
            await Navigation.NavigateBackAsync();
        }

        /// <summary>
        /// Loads the fields for the current Mode, sets the edit and visibility flags, raises
        /// notifications, then initializes the child lists and topics. ReactivateAsync calls it
        /// again after replacing Context.
        /// </summary>
        protected override async Task OnInitializeAsync()
        {
            // OrderInvoice mode uses the terminology manager's label for the secondary customer;
            // all other modes use the shared customer title.
            NavigationBarVM.Title = Context.Mode == CustomerScreenMode.OrderInvoice ? _terminologyManager.GetCustomer2Label() : SharedStrings.Customer_Si;

            // Business if any loaded source says so; the quote stores this as an int, with 1
            // meaning business.
            IsBusinessCustomer = Context.Order?.BusinessCustomer == true || Context.Customer?.IsBusinessCustomer == true || (Context.Quote != null ? Context.Quote.CustomerBusiness == 1 : false);
            // Mode-specific customer id, used for the new-order check and the installation list.
            int customerId = 0; 

            switch (Context.Mode)
            {
                // Customer mode reads everything from the customer record.
                case CustomerScreenMode.Customer:
                    CustomerNumber = Context.Customer?.BackofficeId;
                    SecondaryInfo = Context.Customer?.CompanyNumber;
                    Email = Context.Customer?.CustomerEmail;
                    customerId = Context.Customer.Id;
                    if (IsBusinessCustomer)
                    {
                        Name = Context.Customer?.CustomerName;
                    }
                    Comment = Context.Customer?.Comment;
                    break;
                // Order mode reads the order's primary customer fields, but the comment still
                // comes from the customer record.
                case CustomerScreenMode.Order:
                    CustomerNumber = Context.Order?.CustomerBackOfficeId;
                    SecondaryInfo = Context.Order?.CompanyNumber;
                    Email = Context.Order?.Email;
                    customerId = Context.Order.CustomerId;
                    if (IsBusinessCustomer)
                    {
                        Name = Context.Order?.CustomerName;
                    }
                    Comment = Context.Customer?.Comment;
                    break;
                // OrderInvoice mode reads the secondary customer fields. The edit button shows
                // when the secondary-customer lock setting is off or the order id is negative.
                case CustomerScreenMode.OrderInvoice:
                    CustomerNumber = Context.Order?.Customer2BackOfficeId;
                    SecondaryInfo = Context.Order?.Customer2CompanyNumber;
                    Email = Context.Order?.Customer2Email;
                    customerId = Context.Order.Customer2Id;
                    if (IsBusinessCustomer)
                    {
                        Name = Context.Order?.Customer2Name;
                    }
                    Comment = Context.Customer?.Comment;
                    // After finishing order, user can't assign new secondary customer
                    IsEditButtonVisible = !_settingsManager.GetSettings().DefaultSecondaryCustomerLocked || Context.Order.Id < 0;
                    break;
                // Quote mode sets no email, and EmailIsVisible below hides it.
                case CustomerScreenMode.Quote:
                    CustomerNumber = Context.Quote?.CustomerBackofficeId;
                    SecondaryInfo = Context.Quote?.CustomerCompanyNumber;
                    customerId = Context.Quote.CustomerId;
                    if (IsBusinessCustomer)
                    {
                        Name = Context.Quote?.CustomerName;
                    }
                    break;
            }

            // For private customers, name and secondary info always come from the customer
            // record's first and last names, replacing the mode-specific values set above.
            if (!IsBusinessCustomer)
            {
                Name = Context.Customer?.FirstName;
                SecondaryInfo = Context.Customer?.LastName;
            }

            // Email is editable only in the two order modes and only while the order is not locked
            // for view.
            EmailIsEnabled = (Context.Mode == CustomerScreenMode.Order || Context.Mode == CustomerScreenMode.OrderInvoice) && !_orderManager.IsOrderLockedForView(Context.OrderId);
            EmailIsVisible = !(Context.Mode == CustomerScreenMode.Quote);

            // Name editing is allowed only in Order or Quote mode when the linked customer id is
            // not positive, and never in read-only mode. Example: an order with CustomerId 0 is
            // editable, one with CustomerId 42 is not.
            CustomerNameEditEnabled =
               Context.Mode != CustomerScreenMode.Customer &&
               Context.Mode != CustomerScreenMode.OrderInvoice &&
               !(Context.Mode == CustomerScreenMode.Quote && Context.Quote.CustomerId > 0) &&
               !(Context.Mode == CustomerScreenMode.Order && Context.Order.CustomerId > 0) &&
               !_isInReadOnlyMode;

            // Raised by hand because these properties are plain auto-properties.
            OnPropertyChanged("CustomerNumber");
            OnPropertyChanged("Name");
            OnPropertyChanged("CustomerNameEditEnabled");
            OnPropertyChanged("SecondaryInfoLabel");
            OnPropertyChanged("SecondaryInfo");
            OnPropertyChanged("Email");
            OnPropertyChanged("EmailIsEnabled");

            await InitializeChildAsync<ContactListViewModelBase, ContactListViewModelBase.NavigationData>(ContactListVM, ContactListViewModelBase.NavigationData.FromCustomer(Context.Contacts));

            _canAddNewOrder = _orderManager.CanAddNewOrderForCustomer(customerId);

            // The address list gets the customer record's id, while the installation list below
            // gets the mode-specific customerId.
            await InitializeChildAsync<AddressListViewModelBase, AddressListViewModelBase.NavigationData>(AddressListVM, 
                new AddressListViewModelBase.NavigationData(Context.Mode, Context.Customer.Id, Context.Order?.Id ?? 0, GetDisplayAddresses(), _canAddNewOrder));

            await InitializeChildAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(EquipmenListVM, new InstallationListViewModel.NavigationData(customerId));

            // The installation check uses the customer record's id and replaces the topic list
            // with a four-item version that includes Equipment.
            if (_installationManager.CustomerHasInstallations(Context.Customer.Id))
            {
                CustomerTopics = new List<RadioButtonModel>
                {
                    new RadioButtonModel(string.Empty, (object) CustomerTopicType.Customer){ Icon = Graphics.Forms.BusinessPeople},
                    new RadioButtonModel(string.Empty, (object) CustomerTopicType.Address){ Icon = Graphics.Forms.Internal},
                    new RadioButtonModel(string.Empty, (object) CustomerTopicType.Contact){ Icon = Graphics.Forms.Workers},
                    new RadioButtonModel(string.Empty, (object) CustomerTopicType.Equipment){ Icon = Graphics.Forms.Equipment}
                };
            }
            // Picks the requested topic, or the first one. A requested topic that is not in the
            // list, such as Equipment without installations, yields null, and no form is shown.
            SelectedCustomerTopic = Context.SelectedTopic.HasValue ?
                CustomerTopics.FirstOrDefault(item => Context.SelectedTopic.Value.Equals(item.Tag)) :
                CustomerTopics.First();
        }

        /// <summary>
        /// Builds the address list for Order and Quote modes. The order or quote's own address
        /// comes first with Id -1, then the customer's saved addresses are appended. With neither
        /// an order nor a quote, an empty AddressModel takes the first place.
        /// </summary>
        private List<AddressModel> GetOrderCustomerAddresses()
        {
            List<AddressModel> addresses = new List<AddressModel>();
            var orderAddress = new AddressModel();
            if (Context.Order != null)
            {
                // The order keeps its country as an Alpha2 code and is the only source flagged
                // IsOrderAddress.
                orderAddress = new AddressModel
                {
                    Id = -1,
                    Name = Context.Order.AddressName,
                    Address = Context.Order.Address,
                    Address2 = Context.Order.Address2,
                    Address3 = Context.Order.Address3,
                    Address4 = Context.Order.Address4,
                    Country = new Country { Alpha2 = Context.Order.Country },
                    Postcode = Context.Order.PostalCode,
                    Town = Context.Order.Town,
                    Street = Context.Order.Street,
                    IsWorkLocation = true,
                    IsOrderAddress = true
                };
            }
            else if (Context.Quote != null)
            {
                // The quote keeps its country as a name, so only Country.Name is filled here.
                orderAddress = new AddressModel
                {
                    Id = -1,
                    Name = Context.Quote.CustomerAddressName,
                    Address = Context.Quote.CustomerAddress1,
                    Address2 = Context.Quote.CustomerAddress2,
                    Address3 = Context.Quote.CustomerAddress3,
                    Address4 = Context.Quote.CustomerAddress4,
                    Country = new Country { Name = Context.Quote.CustomerCountry },
                    Postcode = Context.Quote.CustomerPostcode,
                    Town = Context.Quote.CustomerTown,
                    Street = Context.Quote.CustomerStreetNumber,
                    IsWorkLocation = true
                };
            }
            // Added first so that Distinct in GetDisplayAddresses keeps this entry over a matching
            // customer address.
            addresses.Add(orderAddress);

            //Enable Customer Addresses only if it's not a station customer order
            if (Context.Order == null || Context.Order.CustomerId > 0)
            {
                foreach (AddressModel address in Context.Customer.Addresses)
                {
                    addresses.Add(address);
                }
            }
            return addresses;
        }
        /// <summary>
        /// Opens the picker in secondary-customer form with a "none" choice available.
        /// </summary>
        public async Task EditCommandHandler()
        {
            var request = new CustomerPickerViewModel.NavigationData(secondaryCustomerMode: false, showSecondaryCustomerOptions: true);
            request.IsSecondaryCustomer = true;
            request.AddNoneOption = true;
            await this.Navigation.NavigateToAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(request);
        }

        /// <summary>
        /// Applies the picked secondary customer to the order, saves it and marks it changed. It
        /// then reloads the order, its contacts and the secondary customer, and rebuilds the whole
        /// screen in OrderInvoice mode.
        /// </summary>
        public async Task ReactivateAsync(CustomerPickerViewModel.ScreenResult result)
        {
            var customer = result.Customer;

            _orderManager.ApplySecondaryCustomer(Context.Order, customer);
            _orderManager.SaveOrderModel(Context.Order);
            _orderManager.MarkOrderAsChanged(Context.Order.Id);

            var contacts = _orderManager.GetOrderContacts(Context.Order.Id);
            var order = _orderManager.GetOrderModel(Context.Order.Id);
            var cus = _customerManager.GetCustomer2(order.Customer2Id, Context.Order.Id);
            // Contacts of a customer that comes from the installation table are appended to the
            // order's contacts.
            if (cus.Origin == CustomerOrigin.InstallationTable && cus.Contacts.Any())
            {
                foreach (var item in cus.Contacts)
                {
                    contacts.Add(item);
                }
            }
            // Reversal puts the appended contacts first. Example: order contacts [A, B] plus
            // customer contact [C] become [C, B, A].
            contacts.Reverse();

            // The new context sets no SelectedTopic, so re-initialization selects the first topic.
            Context = new NavigationData
            {
                Contacts = contacts,
                Customer = cus,
                Order = order,
                Mode = CustomerScreenMode.OrderInvoice
            };
            await OnInitializeAsync();
        }

        /// <summary>
        /// Copies the edited address into the order or quote, keeping the country unchanged when
        /// the result has none. It saves, then rebuilds only the address list with the cached
        /// _canAddNewOrder.
        /// </summary>
        public async Task ReactivateAsync(OrderWorkLocationAddressDetailsViewModel.ScreenResult result)
        {
            if (Context.Order != null)
            {
                Context.Order.AddressName = result.Model.Name;
                Context.Order.Address = result.Model.Address;
                Context.Order.Address2 = result.Model.Address2;
                Context.Order.Address3 = result.Model.Address3;
                Context.Order.Address4 = result.Model.Address4;
                if (result.Model.Country != null)
                {
                    Context.Order.Country = result.Model.Country.Alpha2;
                }
                Context.Order.PostalCode = result.Model.Postcode;
                Context.Order.Town = result.Model.Town;
                Context.Order.Street = result.Model.Street;

                _orderManager.SaveOrderModel(Context.Order);
                _orderManager.MarkOrderAsChanged(Context.Order.Id);
            }
            else if (Context.Quote != null)
            {
                Context.Quote.CustomerAddressName = result.Model.Name;
                Context.Quote.CustomerAddress1 = result.Model.Address;
                Context.Quote.CustomerAddress2 = result.Model.Address2;
                Context.Quote.CustomerAddress3 = result.Model.Address3;
                Context.Quote.CustomerAddress4 = result.Model.Address4;
                if (result.Model.Country != null)
                {
                    Context.Quote.CustomerCountry = result.Model.Country.Name;
                }
                Context.Quote.CustomerPostcode = result.Model.Postcode;
                Context.Quote.CustomerTown = result.Model.Town; 
                Context.Quote.CustomerStreetNumber = result.Model.Street;
                // Changing a quote's address also stamps its status-changed time with the current
                // local time.
                Context.Quote.StatusChangedDate = DateTime.Now;

                _quoteOrderManager.SaveQuoteOrderModel(Context.Quote);
            }

            await InitializeChildAsync<AddressListViewModelBase, AddressListViewModelBase.NavigationData>(AddressListVM,
                new AddressListViewModelBase.NavigationData(Context.Mode, Context.Customer.Id, Context.Order?.Id ?? 0, GetDisplayAddresses(), _canAddNewOrder));
        }

        /// <summary>
        /// Order and Quote modes show the combined order/quote and customer list; other modes show
        /// only the customer's addresses. Both lists are deduplicated, keeping the first of each
        /// equal group.
        /// </summary>
        private List<AddressModel> GetDisplayAddresses()
        {
            return (Context.Mode == CustomerScreenMode.Order ||
                Context.Mode == CustomerScreenMode.Quote
                ? GetOrderCustomerAddresses()
                : Context.Customer.Addresses).Distinct(new DistinctAddressComparer()).ToList();
        }

        /// <summary>
        /// Treats two addresses as equal when Address, Postcode and Street match ignoring case;
        /// name, towns and country are ignored. Example: "Main St" and "MAIN ST" with the same
        /// postcode count as one address.
        /// </summary>
        class DistinctAddressComparer : IEqualityComparer<AddressModel>
        {
            public bool Equals(AddressModel address1, AddressModel address2)
            {
                return String.Compare(address1.Address, address2.Address, StringComparison.OrdinalIgnoreCase) == 0 &&
                       String.Compare(address1.Postcode, address2.Postcode, StringComparison.OrdinalIgnoreCase) == 0 &&
                       String.Compare(address1.Street, address2.Street, StringComparison.OrdinalIgnoreCase) == 0;
            }

            /// <summary>
            /// XORs case-insensitive hashes of the same three fields, mapping null to empty, so
            /// addresses that Equals treats as equal always get equal hashes.
            /// </summary>
            public int GetHashCode(AddressModel obj)
            {
                var comparer = StringComparer.OrdinalIgnoreCase;
                return comparer.GetHashCode(obj.Address ?? string.Empty) ^ comparer.GetHashCode(obj.Postcode ?? string.Empty) ^ comparer.GetHashCode(obj.Street ?? string.Empty);
            }
        }
    }
}
