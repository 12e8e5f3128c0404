/*
 * Drives a delivery-address form for sending a purchase order. It offers address sources as radio
 * options, fills five address fields from the chosen source, and returns the edited address to the
 * previous page. OnInitializeAsync reads the navigation context and the last address stored in
 * shared preferences, builds the options and picks a default, which runs
 * OnSelectedDeliveryAddressOptionChanged. Typing into any field switches the selection to Other,
 * while fills from a source use private setters that skip that switch. Ok hands back the current
 * fields and Cancel goes back without a value.
 */
using System.Collections.Generic;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Controls;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.PurchaseOrderSend
{
    public class PurchaseOrderSendDeliveryAddressViewModel : NavigationContentViewModel<PurchaseOrderSendDeliveryAddressNavParam>
    {
        private readonly ISharedPreferences _sharedPreferences;

        /// <summary>
        /// Stays false until OnInitializeAsync finishes, so only the default selection made there
        /// takes the provided-address path in OnSelectedDeliveryAddressOptionChanged.
        /// </summary>
        private bool _initialized;

        /// <summary>
        /// Address passed in through the context. When it is null, initialization fills the fields
        /// from the default option instead.
        /// </summary>
        private DeliveryAddress _providedAddress;
        /// <summary>
        /// Built from shared preferences during initialization and never null after that, though
        /// all of its fields may be empty.
        /// </summary>
        private DeliveryAddress _lastUsedAddress;

        private bool _IsOptionsEnabled;
        public bool IsOptionsEnabled
        {
            get => _IsOptionsEnabled;
            set => SetField(ref _IsOptionsEnabled, value);
        }

        private bool _IsOptionsVisible;
        public bool IsOptionsVisible
        {
            get => _IsOptionsVisible;
            set => SetField(ref _IsOptionsVisible, value);
        }

        private IEnumerable<RadioButtonModel> _DeliveryAddressOptions;
        public IEnumerable<RadioButtonModel> DeliveryAddressOptions
        {
            get => _DeliveryAddressOptions;
            set => SetField(ref _DeliveryAddressOptions, value);
        }

        private RadioButtonModel _SelectedDeliveryAddressOption;
        public RadioButtonModel SelectedDeliveryAddressOption
        {
            get => _SelectedDeliveryAddressOption;
            set
            {
                // Only a real change of value (SetField returning true) runs the change handler,
                // so assigning the same option again does not refill the fields.
                if (SetSelectedDeliveryAddressOption(value))
                {
                    OnSelectedDeliveryAddressOptionChanged(_SelectedDeliveryAddressOption);
                }
            }
        }
        /// <summary>
        /// Sets the selection without running the change handler; the handler itself uses this so
        /// it does not re-enter itself.
        /// </summary>
        private bool SetSelectedDeliveryAddressOption(RadioButtonModel value)
            => SetField(ref _SelectedDeliveryAddressOption, value);

        private string _Address;
        public string Address
        {
            get => _Address;
            // The public setters treat a change as a manual edit. The private SetX helpers skip
            // that, so filling the fields from a source keeps the chosen option.
            set { if (SetAddress(value)) { OnAddressChangedManually(); } }
        }
        private bool SetAddress(string address) => SetField(ref _Address, address);

        private string _StreetNumber;
        public string StreetNumber
        {
            get => _StreetNumber;
            set { if (SetStreetNumber(value)) { OnAddressChangedManually(); } }
        }
        private bool SetStreetNumber(string streetNumber) => SetField(ref _StreetNumber, streetNumber);


        private string _Address2;
        public string Address2
        {
            get => _Address2;
            set { if (SetAddress2(value)) { OnAddressChangedManually(); } }
        }
        private bool SetAddress2(string address2) => SetField(ref _Address2, address2);


        private string _PostalCode;
        public string PostalCode
        {
            get => _PostalCode;
            set { if (SetPostalCode(value)) { OnAddressChangedManually(); } }
        }
        private bool SetPostalCode(string postalCode) => SetField(ref _PostalCode, postalCode);

        private string _Town;
        public string Town
        {
            get => _Town;
            set { if (SetTown(value)) { OnAddressChangedManually(); } }
        }
        private bool SetTown(string town) => SetField(ref _Town, town);

        private bool _IsAddressEditEnabled;
        public bool IsAddressEditEnabled
        {
            get => _IsAddressEditEnabled;
            set => SetField(ref _IsAddressEditEnabled, value);
        }


        private ICommand _CancelCommand;
        public ICommand CancelCommand
        {
            // Created on first access and cached, so every binding sees the same instance.
            get { return _CancelCommand ?? (_CancelCommand = new CustomCommand(async () => { await Cancel(); })); }
        }

        private ICommand _OkCommand;
        public ICommand OkCommand
        {
            get { return _OkCommand ?? (_OkCommand = new CustomCommand(async () => { await Ok(); })); }
        }


        public PurchaseOrderSendDeliveryAddressViewModel(MenuController menuController, ISharedPreferences sharedPreferences)
            : base(menuController)
        {
            Title = SharedStrings.PurchaseOrderSendDeliveryAddress_Title;
            _sharedPreferences = sharedPreferences;
        }

        protected override Task OnInitializeAsync()
        {
            // Each flag decides whether an option is shown. The wholesaler store option also
            // requires the delivery method to be WillBeSent.
            var isProjectAgreementVisible = Context.WholesalerProject != null;
            var isOrderWorkLocationVisible = Context.Order != null;
            var isWholesalersStoreVisisble = Context.WholesalerStore != null && Context.DeliveryMethod == DeliveryMethodType.WillBeSent;

            _providedAddress = Context.Address;
            _lastUsedAddress = new DeliveryAddress
            {
                Address = _sharedPreferences.LastDeliveryAddress_Address,
                StreetNumber = _sharedPreferences.LastDeliveryAddress_StreetNumber,
                Address2 = _sharedPreferences.LastDeliveryAddress_Address2,
                PostalCode = _sharedPreferences.LastDeliveryAddress_PostalCode,
                Town = _sharedPreferences.LastDeliveryAddress_Town
            };

            // The list order is the display order. LastUsed and Other are always visible, so the
            // default choice below always finds an option.
            DeliveryAddressOptions = new List<RadioButtonModel>
            {
                new RadioButtonModel(SharedStrings.PurchaseOrderSendDeliveryAddress_Option_ProjectAgreement, DeliveryAddressOption.ProjectAgreement) { IsEnabled = true, Visible = isProjectAgreementVisible},
                new RadioButtonModel(SharedStrings.PurchaseOrderSendDeliveryAddress_Option_OrderWorkLocation, DeliveryAddressOption.OrderWorkLocation) { IsEnabled = true, Visible = isOrderWorkLocationVisible },
                new RadioButtonModel(SharedStrings.PurchaseOrderSendDeliveryAddress_Option_WholesalersStore, DeliveryAddressOption.WholesalersStore) { IsEnabled = true, Visible = isWholesalersStoreVisisble },
                new RadioButtonModel(SharedStrings.PurchaseOrderSendDeliveryAddress_Option_LastUsed, DeliveryAddressOption.LastUsed) { IsEnabled = true, Visible = true },
                new RadioButtonModel(SharedStrings.PurchaseOrderSendDeliveryAddress_Option_Other, DeliveryAddressOption.Other) { IsEnabled = true, Visible = true }
            };
            // Options start enabled. The change handler disables them again if the wholesaler
            // store becomes the selection.
            IsOptionsVisible = true;
            IsOptionsEnabled = true;

            // Default priority is wholesaler store, then project agreement, then order work
            // location, then last used. Assigning through the public property runs
            // OnSelectedDeliveryAddressOptionChanged while _initialized is still false.
            if (isWholesalersStoreVisisble)
            {
                SelectedDeliveryAddressOption = DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.WholesalersStore);
            }
            else if (isProjectAgreementVisible)
            {
                SelectedDeliveryAddressOption = DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.ProjectAgreement);
            }
            else if (isOrderWorkLocationVisible)
            {
                SelectedDeliveryAddressOption = DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.OrderWorkLocation);
            }
            else
            {
                SelectedDeliveryAddressOption = DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.LastUsed);
            }


            // Set only after the default selection, so later selections fill the fields from the
            // sources rather than from the provided address.
            _initialized = true;

            // All work here is synchronous, so an already completed task is returned.
            return Task.FromResult<object>(null);
        }


        private void OnAddressChangedManually()
        {
            // If Other is already selected nothing changes. Otherwise the selection moves to
            // Other, and because Other has no case in the switch below, the typed values remain.
            if ((DeliveryAddressOption)SelectedDeliveryAddressOption.Tag != DeliveryAddressOption.Other)
            {
                SelectedDeliveryAddressOption = DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.Other);
            }
        }

        private void OnSelectedDeliveryAddressOptionChanged(RadioButtonModel selectedDeliveryAddressOption)
        {
            var deliveryAddressOption = (DeliveryAddressOption)selectedDeliveryAddressOption.Tag;
            // Choosing the wholesaler store locks both the options and the fields; every other
            // choice unlocks them.
            IsOptionsEnabled = deliveryAddressOption != DeliveryAddressOption.WholesalersStore;
            IsAddressEditEnabled = IsOptionsEnabled;

            var project = Context.WholesalerProject;
            var order = Context.Order;
            var wholesalerStore = Context.WholesalerStore;
            // Each source address is null when its context object is missing. SetAddress ignores
            // null, which leaves the fields as they were.
            var projectAddress = project == null
                ? null
                : new DeliveryAddress { Address = project.Address, StreetNumber = project.StreetNumber, Address2 = project.Address2, PostalCode = project.PostalCode, Town = project.Town };

            var orderWorkLocationAddress = order == null
                ? null
                : new DeliveryAddress { Address = order.WorkLocationAddress, StreetNumber = order.WorkLocationStreet, Address2 = order.WorkLocationAddress2, PostalCode = order.WorkLocationPostalCode, Town = order.WorkLocationTown };

            var wholesalerStoreAddress = wholesalerStore == null
                ? null
                : new DeliveryAddress { Address = wholesalerStore.Address, StreetNumber = wholesalerStore.StreetNumber, Address2 = wholesalerStore.Address2, PostalCode = wholesalerStore.PostalCode, Town = wholesalerStore.Town };

            // Runs only during initialization with a provided address: the fields show that
            // address and the selection is adjusted to match it.
            if (!_initialized && _providedAddress != null)
            {
                SetAddress(_providedAddress);
                // If the default option's own address equals the provided one, the default stays
                // selected. For example, with project agreement as the default and a provided
                // address equal to the project's, only the fields are filled.
                if (deliveryAddressOption == DeliveryAddressOption.ProjectAgreement && _providedAddress.Equals(projectAddress) ||
                    deliveryAddressOption == DeliveryAddressOption.OrderWorkLocation && _providedAddress.Equals(orderWorkLocationAddress) ||
                    deliveryAddressOption == DeliveryAddressOption.WholesalersStore && _providedAddress.Equals(wholesalerStoreAddress))
                {
                }
                else if (_providedAddress.Equals(_lastUsedAddress))
                {
                    // The provided address equals the stored last-used one, so LastUsed is
                    // selected without re-running the handler. Enabling is explicit because the
                    // handler may already have locked the form for a wholesaler store default.
                    SetSelectedDeliveryAddressOption(DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.LastUsed));
                    IsOptionsEnabled = true;
                    IsAddressEditEnabled = true;
                }
                else
                {
                    // Any other provided address counts as a custom one and is shown under Other,
                    // with editing enabled.
                    SetSelectedDeliveryAddressOption(DeliveryAddressOptions.First(x => (DeliveryAddressOption)x.Tag == DeliveryAddressOption.Other));
                    IsOptionsEnabled = true;
                    IsAddressEditEnabled = true;
                }
            }
            else
            {
                // Outside the initialization path, the fields are replaced from the selected
                // source. Other has no case here, so the current values stay for editing.
                switch (deliveryAddressOption)
                {
                    case DeliveryAddressOption.ProjectAgreement:
                        {
                            SetAddress(projectAddress);
                            break;
                        }
                    case DeliveryAddressOption.OrderWorkLocation:
                        {
                            // Fills the last-used address first, then overwrites it with the work
                            // location. When the order is null the second call does nothing and
                            // the last-used values remain. Otherwise every field, including null
                            // ones, comes from the order.
                            if (!IsLastUsedAddressEmpty())
                            {
                                SetAddress(_lastUsedAddress);
                            }
                            SetAddress(orderWorkLocationAddress);
                            break;
                        }
                    case DeliveryAddressOption.WholesalersStore:
                        {
                            SetAddress(wholesalerStoreAddress);
                            break;
                        }
                    case DeliveryAddressOption.LastUsed:
                        {
                            SetAddress(_lastUsedAddress);
                            break;
                        }
                }
            }
        }

        private bool IsLastUsedAddressEmpty()
        {
            // True only when all five fields are null or empty, for example when preferences hold
            // nothing for any of them.
            return string.IsNullOrEmpty(_lastUsedAddress.Address) && string.IsNullOrEmpty(_lastUsedAddress.StreetNumber) && string.IsNullOrEmpty(_lastUsedAddress.Address2) && string.IsNullOrEmpty(_lastUsedAddress.PostalCode) && string.IsNullOrEmpty(_lastUsedAddress.Town);
        }

        /// <summary>
        /// Uses the private setters so that filling from a source does not trigger the switch to
        /// Other.
        /// </summary>
        private void SetAddress(DeliveryAddress address)
        {
            if (address == null) return;

            SetAddress(address.Address);
            SetStreetNumber(address.StreetNumber);
            SetAddress2(address.Address2);
            SetPostalCode(address.PostalCode);
            SetTown(address.Town);
        }


        private async Task Cancel()
        {
            // Goes back without a result, so the caller receives no address.
            await Navigation.NavigateBackAsync();
        }

        private async Task Ok()
        {
            // Packs the current field values, whether typed or filled from a source, into a new
            // address that becomes the navigation result.
            var address = new DeliveryAddress
            {
                Address = Address,
                StreetNumber = StreetNumber,
                Address2 = Address2,
                PostalCode = PostalCode,
                Town = Town
            };

            await Navigation.NavigateBackAsync(address);
        }
    }
}
