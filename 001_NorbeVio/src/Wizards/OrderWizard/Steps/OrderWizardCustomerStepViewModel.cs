/*
 * Drives the customer step of the order wizard, where the user picks the customer, an optional
 * secondary customer, the order type, equipment, address and contact. Customer data and saved
 * choices live in the shared wizard context, while the current picks live in local fields.
 * OnInitializeAsync opens the customer picker when no customer is set, then Initialize builds the
 * order-type list and restores earlier choices from the context. Picker screens hand their results
 * back through the ReactivateAsync overloads, and the property setters raise change notifications
 * and recompute IsValid. SaveDataToContext writes the choices back to the context and then copies
 * customer, work location, address and contact data onto the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.Addresses;
using NorbeVio.Content.Addresses.AddressPicker;
using NorbeVio.Content.Contacts;
using NorbeVio.Content.Contacts.ContactPicker;
using NorbeVio.Content.Customers.CustomerPicker;
using NorbeVio.Content.InstallationList;
using NorbeVio.Core.Extensions;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Wizards.CustomerWizard;
using Xamarin.Forms;
using NorbeVio.Dal.Enums;
using NorbeVio.Bll.Converters;

namespace NorbeVio.Wizards.OrderWizard.Steps
{
    /// <summary>
    /// Each IAcceptsResult interface pairs with a ReactivateAsync overload below, which receives
    /// what a picker screen or the customer wizard returned to this step.
    /// </summary>
    public class OrderWizardCustomerStepViewModel
        : WizardStepViewModel<OrderWizardController>,
          IAcceptsResult<CustomerPickerViewModel.ScreenResult>,
          IAcceptsResult<CustomerWizardController.ScreenResult>,
          IAcceptsResult<AddressModel>,
          IAcceptsResult<ContactModel>,
          IAcceptsResult<InstallationListViewModel.ScreenResult>
    {
        private readonly IInstallationManager _installationManager;
        private readonly ISettingsManager _settingsManager;
        private readonly ICustomerManager _customerManager;
        private readonly IOrderManager _orderManager;
        private readonly ITerminologyManager _terminologyManager;

        #region Customer related
        /// <summary>
        /// Backing field for the display name that Initialize builds; it holds the "none" text when
        /// no customer is chosen.
        /// </summary>
        private string _customerName;
        public ICommand SelectCustomerCommand { get; set; }
        public ICommand SelectSecondaryCustomerCommand { get; set; }

        public string CustomerName { get => _customerName; set => SetField(ref _customerName, value); }

        private bool _isCustomerSelected;
        public bool IsCustomerSelected
        {
            get => _isCustomerSelected;
            private set
            {
                // Validity is recomputed only when the flag actually changes, so repeated
                // assignments of the same value have no effect.
                if (SetField(ref _isCustomerSelected, value))
                    EvaluateIsValid();
            }
        }

        /// <summary>
        /// True only when both the context and its wizard context exist and IsCopyOrder is set, so
        /// a missing context counts as not copying. In copy mode the customer, equipment, address,
        /// contact and order-type choices are all locked.
        /// </summary>
        private bool IsCopyOrderMode => Context?.WizardContext?.IsCopyOrder == true;
        /// <summary>
        /// The customer is stored in the wizard context rather than here, so other wizard steps see
        /// the same object. The getter tolerates a missing context; the setter does not.
        /// </summary>
        public Customer Customer
        {
            get => Context?.WizardContext?.Customer;
            set => Context.WizardContext.Customer = value;
        }
        public Customer SecondaryCustomer
        {
            get => Context?.WizardContext?.SecondaryCustomer;
            set => Context.WizardContext.SecondaryCustomer = value;
        }

        /// <summary>
        /// Initialize sets this to true when the customer's Id is 0, and that value selects the
        /// edit flow in SelectCustomerCommandHandler and the name format in SaveDataToOrderModel.
        /// </summary>
        public bool IsNewCustomer
        {
            get => Context?.WizardContext?.IsNewCustomer == true;
            set => Context.WizardContext.IsNewCustomer = value;
        }

        /// <summary>
        /// Kept locally without change notification; InitializeSecondaryCustomer sets it from an Id
        /// of 0, and SelectSecondaryCustomerCommandHandler uses it to choose between editing and
        /// picking.
        /// </summary>
        public bool IsNewSecondaryCustomer { get => _isNewSecondaryCustomer; set => _isNewSecondaryCustomer = value; }
        private bool _isNewSecondaryCustomer;

        public bool SelectCustomerCommandCanExecute => !IsCopyOrderMode;
        public string SecondaryCustomerName { get => _secondaryCustomerName; set => SetField(ref _secondaryCustomerName, value); }
        public string SecondaryCustomerTitle { get => _secondaryCustomerTitle; set => SetField(ref _secondaryCustomerTitle, value); }

        private string _secondaryCustomerName;
        private string _secondaryCustomerTitle;
        #endregion
        #region Installations
        private bool _isEquipmentVisible;

        public bool IsEquipmentVisible
        {
            get => _isEquipmentVisible;
            private set
            {
                // When visibility changes, the equipment list is reset, because a list chosen for
                // one order type should not carry over to another.
                if (SetField(ref _isEquipmentVisible, value))
                {
                    SelectedEquipments = null;

                    OnPropertyChanged(nameof(IsEquipmentValid));
                    EvaluateIsValid();
                }
            }
        }

        private List<int> _selectedEquipments;

        public List<int> SelectedEquipments
        {
            get => _selectedEquipments;
            set
            {
                // Everything in this block runs only when SetField reports a change, so assigning
                // the same list again does not reload addresses.
                if (SetField(ref _selectedEquipments, value))
                {
                    OnPropertyChanged(nameof(SelectedEquipmentText));
                    OnPropertyChanged(nameof(IsEquipmentValid));

                    // Only saved customers (Id above 0) are reloaded; a new customer with Id 0, or
                    // no customer, skips the reload.
                    if (Customer?.Id > 0)
                    {
                        // The customer is fetched again for the default installation derived from
                        // the chosen equipment, and only its address list is copied onto the
                        // current customer. The first reloaded address becomes the selection.
                        var newCustomerReloaded = _customerManager.GetCustomer(Customer.Id, Context.GetDefaultInstallation(SelectedEquipments));
                        Customer.Addresses = newCustomerReloaded.Addresses;
                        if (Customer.Addresses.Count > 0)
                        {
                            SelectedAddress = Customer.Addresses.First();
                        }
                    }

                    EvaluateIsValid();
                }
            }
        }

        /// <summary>
        /// Hidden equipment always passes. When the picker is visible, at least one id is required,
        /// so a repair order with a null or empty list fails.
        /// </summary>
        public bool IsEquipmentValid => !IsEquipmentVisible || SelectedEquipments?.Count > 0;

        public string SelectedEquipmentText
        {
            get
            {
                // Gives the "none" text for zero ids, the equipment name of the single
                // installation for one id, and otherwise the count, e.g. three ids format the
                // plural template with 3.
                if (SelectedEquipments == null || SelectedEquipments.Count == 0)
                    return SharedStrings.Common_OptionNone;
                if (SelectedEquipments?.Count == 1)
                    return _installationManager.GetInstallationById(SelectedEquipments.FirstOrDefault()).EquipmentName;

                return string.Format(SharedStrings.MenuItem_InstallationsNumber_Pl, SelectedEquipments?.Count);
            }
        }

        public ICommand SelectEquipmentCommand { get; set; }
        public bool SelectEquipmentCommandCanExecute => !IsCopyOrderMode;
        #endregion
        #region Order TypePicker 
        private List<PickerItemModel> _orderTypes;
        private bool _canSelectOrderType;
        public List<PickerItemModel> OrderTypes
        {
            get => _orderTypes;
            set
            {
                if (SetField(ref _orderTypes, value))
                {
                    // The picker is offered only when there is something to choose: a list with
                    // exactly one entry, or copy mode, disables it.
                    CanSelectOrderType = _orderTypes.Count != 1  && !IsCopyOrderMode;
                }
            }
        }
        public bool IsWorkOrder => _selectedOrderType != null && _selectedOrderType.Id == (int)OrderType.WorkOrder;
        /// <summary>
        /// IsInstallationOrder matches the MaintenanceOrder id; the order-type picker labels that
        /// entry with the installation-order title.
        /// </summary>
        public bool IsInstallationOrder => _selectedOrderType != null && _selectedOrderType.Id == (int)OrderType.MaintenanceOrder;
        public bool IsRepairOrder => _selectedOrderType != null && _selectedOrderType.Id == (int)OrderType.RepairOrder;

        private PickerItemModel _selectedOrderType;
        public PickerItemModel SelectedOrderType
        {
            get => _selectedOrderType;
            set
            {
                if (SetField(ref _selectedOrderType, value))
                {
                    // Equipment is shown only for repair and maintenance types; changing the
                    // visibility also empties the local equipment list.
                    IsEquipmentVisible = IsRepairOrder || IsInstallationOrder;

                    // A work order drops the installation, contract and defect description stored
                    // in the context, since none of them apply to it.
                    if (IsWorkOrder)
                    {
                        ClearInstallation();
                        ClearContract();
                        ClearDefectDescription();
                    }

                    // Contract and defect description belong only to repair orders, so every other
                    // type, including null, clears them from the context.
                    if (!IsRepairOrder)
                    {
                        ClearContract();
                        ClearDefectDescription();
                    }
                }
            }
        }
        public bool CanSelectOrderType { get => _canSelectOrderType; set => SetField(ref _canSelectOrderType, value); }
        private string _typePickerLabel;
        public string TypePickerLabel { get => _typePickerLabel; set => SetField(ref _typePickerLabel, value); }
        #endregion

        #region Address
        private AddressModel _selectedAddress;

        public AddressModel SelectedAddress
        {
            get => _selectedAddress;
            set
            {
                // There is no equality check here, so every assignment raises the notifications,
                // refreshes the address command and recomputes validity, even when the value is
                // unchanged.
                _selectedAddress = value;
                OnPropertyChanged(nameof(SelectedAddressText));
                OnPropertyChanged(nameof(IsAddressValid));

                SelectAddressCommand?.RaiseCanExecuteChanged();

                EvaluateIsValid();
            }
        }
        /// <summary>
        /// The address picker is offered only for saved customers with two or more addresses
        /// outside copy mode; with a single address there is nothing to choose.
        /// </summary>
        public bool SelectAddressCommandCanExecute => !IsNewCustomer && Customer?.Addresses?.Count > 1 && !IsCopyOrderMode;
        public string SelectedAddressText
        {
            get
            {
                if (_selectedAddress == null)
                    return SharedStrings.Common_OptionNone;

                // The formatter receives the address parts plus three local settings: postcode
                // position, and whether the workplace address and workplace name are shown.
                return TextFormatters.FormatAddress(_selectedAddress.Name, _selectedAddress.Address, _selectedAddress.Street, _selectedAddress.Address2,
                    _selectedAddress.Address3, _selectedAddress.Postcode, _selectedAddress.Town, _selectedAddress.Address4, true,
                    _settingsManager.GetSettingsLocal().VisPostnrForst,
                    _settingsManager.GetSettingsLocal().OrderListDisplayWorkplaceAddress,
                    _settingsManager.GetSettingsLocal().OrderListDisplayWorkplaceName
                );
            }
        }

        public bool IsAddressValid
        {
            get
            {
                // With this local setting on, an address is required whenever the customer has any
                // address that is not a work location; a customer without one passes. With the
                // setting off, the address is never required.
                if (_settingsManager.GetSettingsLocal().KopierAdresseNyOrdre)
                {
                    return SelectedAddress != null || Customer?.Addresses?.Any(model => model.IsWorkLocation == false) != true;
                }
                else
                {
                    return true;
                }
            }
        }

        public ICommand SelectAddressCommand { get; set; }
        #endregion

        #region Contact
        private ContactModel _selectedContact;

        public ContactModel SelectedContact
        {
            get => _selectedContact;
            // Like SelectedAddress, this setter has no change check, so each assignment
            // re-notifies and recomputes validity.
            set
            {
                _selectedContact = value;
                OnPropertyChanged(nameof(SelectedContactText));
                OnPropertyChanged(nameof(IsContactValid));

                SelectContactCommand?.RaiseCanExecuteChanged();

                EvaluateIsValid();
            }
        }
        public string SelectedContactText
        {
            get
            {
                if (_selectedContact == null)
                    return SharedStrings.Common_OptionNone;
                // Falls back to the telephone when the name is null or empty; the result can
                // itself be empty.
                if (!string.IsNullOrEmpty(_selectedContact.Name))
                    return _selectedContact.Name;

                return _selectedContact.Telephone;
            }
        }
        /// <summary>
        /// Enabled whenever the customer has at least one contact, so even a single contact can be
        /// changed outside copy mode.
        /// </summary>
        public bool SelectContactCommandCanExecute => Customer?.Contacts?.Count > 0 && !IsCopyOrderMode;
        /// <summary>
        /// A contact is required only when the customer has contacts; a null or empty list passes
        /// without one.
        /// </summary>
        public bool IsContactValid => SelectedContact != null || Customer?.Contacts?.Any() != true;
        public ICommand SelectContactCommand { get; set; }
        #endregion

        /// <summary>
        /// Set once in OnInitializeAsync and raised without change notification.
        /// </summary>
        public bool UseSecondaryCustomer { get; set; }
        public OrderWizardCustomerStepViewModel(
            IInstallationManager installationManager,
            ISettingsManager settingsManager,
            ICustomerManager customerManager,
            IOrderManager orderManager, 
            ITerminologyManager terminologyManager)
        {
            this._installationManager = installationManager;
            this._settingsManager = settingsManager;
            _customerManager = customerManager;
            _orderManager = orderManager;
            _terminologyManager = terminologyManager;

            // Each can-execute lambda reads the matching computed property, so
            // RaiseCanExecuteChanged re-queries it against the current customer and copy mode. The
            // secondary customer command is always enabled.
            this.SelectCustomerCommand = new CustomCommand(async () => await SelectCustomerCommandHandler(), () => SelectCustomerCommandCanExecute);
            this.SelectSecondaryCustomerCommand = new CustomCommand(async () => await SelectSecondaryCustomerCommandHandler(), () => true);
            this.SelectEquipmentCommand = new CustomCommand(async () => await SelectEquipmentCommandHandler(), () => SelectEquipmentCommandCanExecute);
            this.SelectAddressCommand = new CustomCommand(async () => await SelectAddressCommandHandler(), () => SelectAddressCommandCanExecute);
            this.SelectContactCommand = new CustomCommand(async () => await SelectContactCommandHandler(), () => SelectContactCommandCanExecute);
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            // The secondary customer is used only when the global setting is non-zero and the
            // wizard is in Order mode, so quotes never use it.
            UseSecondaryCustomer = (_settingsManager.GetSettings().UseSecondaryCustomer != 0) && (Context.WizardContext.Mode == OrderWizardMode.Order);

            SecondaryCustomerTitle = _terminologyManager.GetCustomer2Label();

            // With no customer yet, the picker opens at once; its choice returns through
            // ReactivateAsync(CustomerPickerViewModel.ScreenResult).
            if (Customer == null)
            {
                await OpenCustomerPicker(false);
            }

            // Runs with whatever customer the context holds at this point, which may still be
            // null.
            Initialize(Customer);

            InitializeSecondaryCustomer(SecondaryCustomer);

            // Enablement depends on the customer and copy mode that were just loaded, so every
            // command is asked to re-query.
            SelectCustomerCommand.RaiseCanExecuteChanged();
            OnPropertyChanged(nameof(CanSelectOrderType));

            SelectEquipmentCommand.RaiseCanExecuteChanged();
            SelectAddressCommand.RaiseCanExecuteChanged();
            SelectContactCommand.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// Rebuilds the whole step for one customer. The order matters: the order-type picker runs
        /// before equipment is restored, because setting the type can change equipment visibility,
        /// which empties the list. The context's equipment list is therefore applied afterwards.
        /// </summary>
        private void Initialize(Customer customer)
        {
            Customer = customer;

            IsCustomerSelected = Customer != null;
            IsNewCustomer = customer?.Id == 0;

            // Business customers and saved customers show CustomerName; a new private customer
            // shows "FirstName LastName"; a null customer shows the "none" text.
            CustomerName = Customer != null ? (
                Customer.IsBusinessCustomer || !IsNewCustomer ?
                    Customer.CustomerName :
                   $"{Customer.FirstName} {Customer.LastName}") : SharedStrings.Common_OptionNone;

            InitializeOrderTypePicker();

            var orderWizardContext = Context.WizardContext;

            // For a saved customer, a changed equipment list reloads addresses and selects the
            // first one. The following InitializeSelectedAddress call then overrides that choice,
            // so it decides the final address.
            SelectedEquipments = orderWizardContext.SelectedEquipments;
            InitializeSelectedAddress(orderWizardContext.SelectedAddress);

            InitializeSelectedContact(orderWizardContext.SelectedContact);
        }

        /// <summary>
        /// Sets up the secondary slot with the same naming rule as the main customer; it has no
        /// effect on validity.
        /// </summary>
        private void InitializeSecondaryCustomer(Customer customer)
        {
            SecondaryCustomer = customer;
            IsNewSecondaryCustomer = customer?.Id == 0;

            SecondaryCustomerName = SecondaryCustomer != null ? (
                SecondaryCustomer.IsBusinessCustomer || !IsNewSecondaryCustomer ?
                    SecondaryCustomer.CustomerName :
                    $"{SecondaryCustomer.FirstName} {SecondaryCustomer.LastName}") : SharedStrings.Common_OptionNone;
        }

        private void InitializeSelectedAddress(AddressModel selectedAddres)
        {
            // A customer without an address list gets no selection.
            if (Customer?.Addresses != null)
            {
                // Work-location addresses are excluded here; GetWorkLocation handles them
                // separately.
                var addresses = Customer.Addresses.Where(model => model.IsWorkLocation == false).ToList();

                // A saved address from the context wins. Otherwise an address is picked
                // automatically only when exactly one non-work address exists; with two or more it
                // stays null.
                SelectedAddress = selectedAddres ??
                                  (addresses.Count == 1 ? addresses.First() : null);
            }
            else
            {
                SelectedAddress = null;
            }
        }

        private void InitializeSelectedContact(ContactModel selectedContract)
        {

            if (Customer?.Contacts != null)
            {
                var contacts = Customer.Contacts;
                // A saved contact wins; otherwise a customer with exactly one contact gets it
                // selected, and several contacts leave the selection empty.
                SelectedContact = selectedContract ??
                                  (contacts.Count == 1 ? contacts.First() : null);
            }
            else
            {
                SelectedContact = null;
            }
        }

        private async Task SelectContactCommandHandler()
        {
            // The contact picker receives the customer's contact list, and its choice comes back
            // through ReactivateAsync(ContactModel).
            var navData = ContactListViewModelBase.NavigationData.FromCustomer(Customer.Contacts);
            await Navigation.NavigateToAsync<ContactPickerViewModel, ContactListViewModelBase.NavigationData>(navData);
        }

        private async Task SelectAddressCommandHandler()
        {
            // The address picker receives the customer id and address list in wizard-picker mode,
            // and its choice comes back through ReactivateAsync(AddressModel).
            await Navigation.NavigateToAsync<AddressPickerViewModel, AddressListViewModelBase.NavigationData>(new AddressListViewModelBase.NavigationData(CustomerScreenMode.WizardAddressPicker, Customer.Id, 0, Customer.Addresses, false));
        }


        private async Task SelectEquipmentCommandHandler()
        {
            // Reads the selected type's Id, so this handler expects an order type to be chosen;
            // the command is reachable only when equipment is visible.
            var isRepairOrder = SelectedOrderType.Id == (int)OrderType.RepairOrder;
            // When the auto-sync flag NoShowAllInstallationForCustomer is set and the wizard is in
            // Order mode, a multi-picker opens, pre-filled with the current ids. Otherwise the
            // single picker for a new order opens. Both return through
            // ReactivateAsync(InstallationListViewModel.ScreenResult).
            if ((_settingsManager.GetSettings().AutoSyncInnstillinger.HasFlag(AutoSyncInnstillinger.NoShowAllInstallationForCustomer))&&(base.Context.WizardContext.Mode==OrderWizardMode.Order))
            {
                 var navDataMul = InstallationListViewModel.NavigationData.MultiPicker(Customer.Id,0,SelectedEquipments,0,isRepairOrder,true);
                 await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(navDataMul);
            }
            else
            {
                var navData = InstallationListViewModel.NavigationData.PickerForNewOrder(Customer.Id, isRepairOrder);
                await Navigation.NavigateToAsync<InstallationListViewModel, InstallationListViewModel.NavigationData>(navData);
            }
        }

        private async Task SelectCustomerCommandHandler()
        {
            // A new customer with Id 0 is edited in the customer wizard, which reports back
            // through ReactivateAsync(CustomerWizardController.ScreenResult); a saved customer is
            // replaced through the picker.
            if (IsNewCustomer)
            {
                var customerWizardController = new CustomerWizardController(Navigation, this);

                await customerWizardController.RunWizardEditCustomerFlow(Customer);
            }
            else
            {
                await OpenCustomerPicker(false);
            }
        }
        private async Task SelectSecondaryCustomerCommandHandler()
        {
            if (IsNewSecondaryCustomer)
            {
                var customerWizardController = new CustomerWizardController(Navigation, this);

                // The true argument marks the flow as the secondary customer, so the returned
                // result carries IsSecondaryCustomer and fills only the secondary slot.
                await customerWizardController.RunWizardEditCustomerFlow(SecondaryCustomer, true);
            }
            else
            {
                await OpenCustomerPicker(true);
            }
        }

        private async Task OpenCustomerPicker(bool isSecondaryCustomer)
        {
            // The Tag carries the slot flag so the picker result can be routed back to the correct
            // slot. The "none" option is offered only for the secondary customer, which may be
            // left empty.
            var navData = new CustomerPickerViewModel.NavigationData(false, true) { Tag = isSecondaryCustomer, IsSecondaryCustomer = isSecondaryCustomer, AddNoneOption = isSecondaryCustomer };

            await Navigation.NavigateToAsync<CustomerPickerViewModel, CustomerPickerViewModel.NavigationData>(navData);
        }

        public Task ReactivateAsync(CustomerPickerViewModel.ScreenResult result)
        {
            var customer = result.Customer;

            // The Tag is cast straight to bool, which holds because OpenCustomerPicker always sets
            // it.
            if ((bool)result.Tag)
            {
                // The secondary slot accepts any result, including null from the "none" option.
                InitializeSecondaryCustomer(customer);
            }
            else
            {
                // A null primary result is ignored unless the current customer is new, in which
                // case the step resets to no customer. Saved selections are cleared first so
                // Initialize does not restore the previous customer's order type, address, contact
                // or equipment.
                if (IsNewCustomer || customer != null)
                {

                    ClearContextModel();
                    Initialize(customer);
                }
            }

            return Task.FromResult(false);
        }

        /// <summary>
        /// Builds the order types this customer may use in the current mode and picks one. For
        /// example, in Order mode with work orders allowed, an active installation and installation
        /// orders allowed, the list is Work, Repair, Maintenance, and with no saved type, Repair is
        /// selected.
        /// </summary>
        private void InitializeOrderTypePicker()
        {
            var orderTypes = new List<PickerItemModel>();
            // CreateOrdersOnEquipmentOnly is passed to both installation checks below and changes
            // which installations count.
            var isSeparateCreateOrderInstallation = _settingsManager.GetSettings().CreateOrdersOnEquipmentOnly;

            if (Customer != null)
            {
                string workOrderTitle;
                string repairOrderTitle;
                string maintenanceOrderTitle;

                switch (Context.WizardContext.Mode)
                {
                    case OrderWizardMode.Order:
                        workOrderTitle = SharedStrings.Common_WorkOrder;
                        repairOrderTitle = SharedStrings.Common_RepairOrder;
                        maintenanceOrderTitle = SharedStrings.Common_InstallationOrder;
                        TypePickerLabel = SharedStrings.CustomerWizardStep_OrderType;

                    break;

                    case OrderWizardMode.Quote:
                        workOrderTitle = SharedStrings.Common_WorkQuote;
                        repairOrderTitle = SharedStrings.Common_RepairQuote;
                        maintenanceOrderTitle = SharedStrings.Common_InstallationQuote;
                        TypePickerLabel = SharedStrings.CustomerWizardStep_QuoteType;

                    break;

                    default:

                        // Only Order and Quote have titles; any other wizard mode stops here with
                        // an exception.
                        throw new Exception($"Type {Context.WizardContext.Mode} is not supported. Add if necessary.");
                }

                // Work orders need the mode's own permission setting: OrderAllowToCreateWorkOrders
                // for orders, QuoteAllowOnWorkOrders for quotes.
                if ((_settingsManager.GetSettings().OrderAllowToCreateWorkOrders && Context.WizardContext.Mode == OrderWizardMode.Order) ||
                    (_settingsManager.GetSettings().QuoteAllowOnWorkOrders && Context.WizardContext.Mode == OrderWizardMode.Quote))
                {
                    orderTypes.Add(new PickerItemModel((int)OrderType.WorkOrder, workOrderTitle));
                }

                bool hasActiveInstallation = _installationManager.CustomerHasInstallations(Customer.Id, isSeparateCreateOrderInstallation, InstallationStatus.ACTIVE);

                // Repair needs an active installation; orders always allow it, quotes only with
                // QuoteAllowOnRepairOrders.
                if (hasActiveInstallation)
                {
                    if ((Context.WizardContext.Mode == OrderWizardMode.Order) ||
                        (_settingsManager.GetSettings().QuoteAllowOnRepairOrders && Context.WizardContext.Mode == OrderWizardMode.Quote))
                    {
                        orderTypes.Add(new PickerItemModel((int)OrderType.RepairOrder, repairOrderTitle));
                    }
                }

                bool anyInstallationExists = _installationManager.CustomerHasInstallations(Customer.Id, isSeparateCreateOrderInstallation);

                if ((_settingsManager.GetSettings().OrderAllowToCreateInstallationOrders && Context.WizardContext.Mode == OrderWizardMode.Order) ||
                    (_settingsManager.GetSettings().QuoteAllowOnInstallationOrders && Context.WizardContext.Mode == OrderWizardMode.Quote))
                {
                    // Maintenance needs the mode's permission setting and any installation; an
                    // active installation counts as well.
                    if (hasActiveInstallation || anyInstallationExists)
                    {
                        orderTypes.Add(new PickerItemModel((int)OrderType.MaintenanceOrder, maintenanceOrderTitle));
                    }
                }

                // Resetting to null first means any non-null choice below is applied as a change,
                // so the setter's visibility and clearing steps run even when the same type is
                // picked again.
                SelectedOrderType = null;

                if (Context.WizardContext.SelectedOrderType.HasValue)
                {
                    // The saved type is kept only if it is still in the new list; otherwise the
                    // fallbacks below apply.
                    SelectedOrderType = orderTypes.FirstOrDefault(model => model.Id == (int)Context.WizardContext.SelectedOrderType.Value);
                }

                if (SelectedOrderType == null)
                {
                    // Fallback order is Repair, then Maintenance, then the first entry; an empty
                    // list leaves the type null, which keeps the step invalid.
                    SelectedOrderType = orderTypes.FirstOrDefault(model => model.Id == (int)OrderType.RepairOrder);
                }
                if (SelectedOrderType == null)
                {
                    SelectedOrderType = orderTypes.FirstOrDefault(model => model.Id == (int)OrderType.MaintenanceOrder);
                }
                if (SelectedOrderType == null)
                {
                    SelectedOrderType = orderTypes.FirstOrDefault();
                }
            }
            else
            {
                // Without a customer there are no types, and the label falls back to the order
                // wording.
                SelectedOrderType = null;
                TypePickerLabel = SharedStrings.CustomerWizardStep_OrderType;
            }


            // Assigned last so that CanSelectOrderType is computed from the finished list.
            OrderTypes = orderTypes;
        }

        private void EvaluateIsValid()
        {
            // Called from several setters, so it can run mid-Initialize with partial state; the
            // last call reflects the final values. All five conditions must hold.
            IsValid = IsCustomerSelected && IsEquipmentValid && IsAddressValid && IsContactValid && SelectedOrderType != null;
        }

        public override void SaveDataToContext()
        {
            var wizardContext = Context.WizardContext;

            // Expects a selected order type; its Id is cast back to OrderType.
            wizardContext.SelectedOrderType = (OrderType)SelectedOrderType.Id;
            wizardContext.SelectedAddress = SelectedAddress;

            // Copy mode keeps the work location already in the context; otherwise it is recomputed
            // from the customer.
            wizardContext.WorkLocation = IsCopyOrderMode ? wizardContext.WorkLocation : GetWorkLocation(wizardContext.WorkLocation);

            if (SelectedContact == null)
            {
                // Without a chosen contact, one is built from the customer's own contact fields,
                // so the order still receives contact details.
                wizardContext.SelectedContact = new ContactModel
                {
                    Email = Customer.ContactEmail,
                    Mobile = Customer.ContactMobile,
                    Telephone = Customer.ContactPhone,
                    Name = Customer.ContactName
                };

            }
            else
            {
                // A contact whose Id is -1 is stored as null, so SaveDataToOrderModel leaves the
                // order's contact fields untouched.
                wizardContext.SelectedContact = SelectedContact.Id != -1 ? SelectedContact : null;
            }

            wizardContext.SelectedEquipments = SelectedEquipments;

            // Runs last because it reads the order type, work location, address and contact that
            // were just written to the context.
            SaveDataToOrderModel();
        }

        private AddressModel GetWorkLocation(AddressModel wizardContextWorkLocation)
        {
            // A customer address flagged as a work location always wins.
            var customerWorkLocation = Customer.Addresses.FirstOrDefault(model => model.IsWorkLocation);

            if (customerWorkLocation == null)
            {
                // With KopierAdresseNyOrdre on, the chosen address is used, or else a new address
                // built from the customer's own address fields. With the setting off, the
                // context's existing value is returned unchanged.
                if (_settingsManager.GetSettingsLocal().KopierAdresseNyOrdre)
                {
                    if (SelectedAddress != null)
                    {
                        return SelectedAddress;
                    }

                    return new AddressModel
                    {
                        Name = Customer.AddressName,
                        Address = Customer.Address1,
                        Address2 = Customer.Address2,
                        Address3 = Customer.Address3,
                        Address4 = Customer.Address4,
                        Country = new Country { Alpha2 = Customer.CountryCode },
                        Postcode = Customer.PostCode,
                        Town = Customer.Town,
                        Street = Customer.Street
                    };
                }
                else
                {
                    return wizardContextWorkLocation;
                }
            }
            else
            {
                return customerWorkLocation;
            }
        }

        private void SaveDataToOrderModel()
        {
            var wizardContext = Context.WizardContext;
            var order = wizardContext.Order;
            var customer = wizardContext.Customer;

            // Copies customer details onto the order. Fields whose source is null are left as they
            // were rather than cleared, e.g. CompanyNumber is written only for business customers.
            bool businessCustomer = customer.IsBusinessCustomer;
            order.BusinessCustomer = businessCustomer;
            // Same naming rule as Initialize: only a new private customer uses "FirstName
            // LastName".
            order.CustomerName = IsNewCustomer
                ? (businessCustomer ? customer.CustomerName : $"{customer.FirstName} {customer.LastName}")
                : customer.CustomerName;

            if (businessCustomer)
                order.CompanyNumber = customer.CompanyNumber;

            order.Email = customer.CustomerEmail;
            order.CustomerId = customer.Id;
            order.Latitude = customer.Latitude;
            order.Longitude = customer.Longitude;
            order.CustomerBackOfficeId = customer.BackofficeId;
            order.CustomerComment = customer.Comment;
            // The secondary customer, possibly null, is applied through the order manager.
            _orderManager.ApplySecondaryCustomer(order, SecondaryCustomer);

            var workLocation = wizardContext.WorkLocation;
            if (workLocation != null)
            {
                order.WorkLocationName = workLocation.Name;
                order.WorkLocationAddress = workLocation.Address;
                order.WorkLocationStreet = workLocation.Street;
                order.WorkLocationAddress2 = workLocation.Address2;
                order.WorkLocationAddress3 = workLocation.Address3;
                order.WorkLocationPostalCode = workLocation.Postcode;
                order.WorkLocationTown = workLocation.Town;
                order.WorkLocationCountry = workLocation.Country?.Alpha2;
                order.WorkLocationAddress4 = workLocation.Address4;
                order.WorkLocationLatitude = workLocation.Latitude;
                order.WorkLocationLongitude = workLocation.Longitude;
            }

            // Despite the variable name, this is the selected postal address, which fills the
            // order's main address fields.
            var contact = wizardContext.SelectedAddress;
            if (contact != null)
            {

                order.AddressName = contact.Name;
                order.Address = contact.Address;
                order.Street = contact.Street;
                order.Address2 = contact.Address2;
                order.Address3 = contact.Address3;
                order.PostalCode = contact.Postcode;
                order.Town = contact.Town;
                order.Country = contact.Country?.Alpha2;
                order.Address4 = contact.Address4;
            }

            var selectedContact = wizardContext.SelectedContact;
            if ( selectedContact != null)
            {
                order.ContactName = selectedContact.Name;
                order.ContactPhone = selectedContact.Telephone;
                order.ContactMobile = selectedContact.Mobile;
                order.ContactEmail = selectedContact.Email;
            }

            // Uses .Value, which SaveDataToContext set just before calling this method.
            order.Type = (OrderType)Context.WizardContext.SelectedOrderType.Value;
            // The installation id comes from the same default-installation rule used when
            // addresses are reloaded.
            order.InstallationID = Context.GetDefaultInstallation(SelectedEquipments);
        }

        /// <summary>
        /// Wipes every choice tied to the previous customer so that Initialize starts fresh instead
        /// of restoring stale context values.
        /// </summary>
        private void ClearContextModel()
        {
            var wizardContext = Context.WizardContext;

            wizardContext.SelectedOrderType = null;
            wizardContext.SelectedAddress = null;
            wizardContext.SelectedContact = null;

            ClearInstallation();
            ClearContract();
            ClearDefectDescription();
        }

        private void ClearInstallation()
        {
            // Clears only the context copy; the local SelectedEquipments field is not touched
            // here.
            Context.WizardContext.SelectedEquipments = null;
        }

        private void ClearContract()
        {
            Context.WizardContext.SelectedContract = null;
        }

        private void ClearDefectDescription()
        {
            // Resets the service level to 0 and the defect text to empty on the order itself, not
            // just in the context.
            Context.WizardContext.Order.InstallationServiceLevelId = 0;
            Context.WizardContext.Order.CustomerDefectDescription = string.Empty;
        }

        public Task ReactivateAsync(CustomerWizardController.ScreenResult result)
        {
            // Results flagged as secondary fill only the secondary slot; any other result resets
            // the step and re-initializes with the returned customer, even a null one.
            if (result.IsSecondaryCustomer)
            {
                InitializeSecondaryCustomer(result.Customer);
            }
            else
            {
                ClearContextModel();
                Initialize(result.Customer);
            }

            return Task.FromResult(false);
        }

        public Task ReactivateAsync(AddressModel result)
        {
            // The setter handles notifications and validation; a null result clears the selection.
            SelectedAddress = result;

            return Task.FromResult(false);
        }

        public Task ReactivateAsync(ContactModel result)
        {
            SelectedContact = result;

            return Task.FromResult(false);
        }

        public Task ReactivateAsync(InstallationListViewModel.ScreenResult result)
        {
            if (result!= null)
            {
                // A multi-select list is preferred and copied into a new list; otherwise a
                // non-zero single id becomes a one-item list. A result with neither leaves the
                // current equipment unchanged.
                if ((result?.SelectedInstallations != null) && (result.SelectedInstallations.Count > 0))
                {
                    this.SelectedEquipments = new List<int>(result.SelectedInstallations);
                }
                else if (result.InstallationId != 0)
                {
                    this.SelectedEquipments = new List<int>() {result.InstallationId};
                }
            }

            return Task.FromResult(false);
        }
    }
}
