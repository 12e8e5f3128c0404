/*
 * Turns the addresses passed in NavigationData into list rows, and handles taps and context menu
 * actions on them. Subclasses set IsPicker to choose the mode. A picker returns the tapped
 * AddressModel to the previous screen. A plain list opens the order work location details, or acts
 * through the menu: it shows the address on a single-pin map or starts the new-order wizard with
 * the customer and address preset. Initialisation first runs the base setup and then builds the
 * items from Context.
 */
using Newtonsoft.Json;
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Menu.Parameters;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Map;
using NorbeVio.Content.OrderWorkLocation;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.Map;
using NorbeVio.Wizards.OrderWizard;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace NorbeVio.Content.Addresses
{
    public abstract class AddressListViewModelBase : ListViewModel<AddressListItemTemplateViewModel, AddressListViewModelBase.NavigationData>
    {
        protected AddressListViewModelBase(ISharedPreferences sharedPreferences, MenuController menuController, ISettingsManager settingsManager, IOrderWizardLauncher orderWizardLauncher, IMapService mapService) : base(sharedPreferences, menuController, settingsManager)
        {
            _orderWizardLauncher = orderWizardLauncher;
            _mapService = mapService;
            ReloadOnSortingChanged = true;
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();

            await UpdateItemsAsync(false);
        }

        /// <summary>
        /// Items are rebuilt entirely from Context.Addresses each time this runs.
        /// </summary>
        protected override Task UpdateItemsImplAsync()
        {
            // When there is no address list, Items is left as it was instead of being cleared.
            if (Context.Addresses == null)
            {
                return Task.FromResult(true);
            }

            // Select is deferred, so the row view models are created when the ObservableCollection
            // constructor enumerates it. AddressName holds the name on its own, and
            // ShowContextMenu is the inverse of IsPicker.
            var items = Context.Addresses.Select(address => new AddressListItemTemplateViewModel(this, address)
            {
                AddressName = address.Name,
                Address = TextFormatters.FormatAddress(address.Name, address.Address, address.Street, address.Address2, address.Address3, address.Postcode, address.Town, address.Address4, displayName: false),
                ShowContextMenu = !IsPicker,
            });

            // The whole collection is replaced rather than changed in place; an empty address list
            // gives an empty collection.
            Items = new ObservableCollection<AddressListItemTemplateViewModel>(items);
            return Task.FromResult(true);
        }

        protected bool OverridesCustomerMode { get; set; }

        protected override string ListItemNamePlural { get; }

        protected override string ListItemNameSingular { get; }

        /// <summary>
        /// Every row gets the same parameters; itemViewModel is ignored and only
        /// Context.CanAddNewOrder varies the menu.
        /// </summary>
        protected override MenuParameters GetListItemMenuParameters(AddressListItemTemplateViewModel itemViewModel)
        {
            return new AddressItemMenuParameters(MenuId.AddressListItemContextMenu, Context.CanAddNewOrder);
        }

        private readonly IOrderWizardLauncher _orderWizardLauncher;

        [JsonIgnore]
        private readonly IMapService _mapService;

        protected abstract bool IsPicker { get; }

        protected override async Task ProcessItemTappedAsync(AddressListItemTemplateViewModel obj)
        {
            await base.ProcessItemTappedAsync(obj);

            AddressModel selectedItem = obj.Model;

            // In picker mode the tapped AddressModel itself is the navigation result, and no
            // details screen opens.
            if (IsPicker)
            {
                await Navigation.NavigateBackAsync(selectedItem);
                return;
            }

            // The address fields, coordinates and work-location flag are copied into the model the
            // details screen expects.
            AddressLocationModel location = new AddressLocationModel
            {
                Name = selectedItem.Name,
                Address = selectedItem.Address,
                Address2 = selectedItem.Address2,
                Postcode = selectedItem.Postcode,
                Street = selectedItem.Street,
                Country = selectedItem.Country,
                Town = selectedItem.Town,
                Address3 = selectedItem.Address3,
                Address4 = selectedItem.Address4,
                Latitude = selectedItem.Latitude,
                Longitude = selectedItem.Longitude,
                IsWorkLocation = selectedItem.IsWorkLocation
            };
            // IsOrderAddress chooses the screen mode: true opens it in Order mode, false in
            // Customer mode. Context.OrderId is passed in both cases.
            await Navigation.NavigateToAsync<OrderWorkLocationAddressDetailsViewModel, OrderWorkLocationAddressDetailsViewModel.NavigationData>(new OrderWorkLocationAddressDetailsViewModel.NavigationData(location, selectedItem.IsOrderAddress ? CustomerScreenMode.Order : CustomerScreenMode.Customer, Context.OrderId));
        }

        public override async Task ProcessListItemMenuAsync(MenuItemViewModel menuItem, AddressListItemTemplateViewModel model)
        {
            await base.ProcessListItemMenuAsync(menuItem, model);
            // Any other menu id has no effect here beyond the base handling.
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.AddressListShowAddress:
                    // The address is found again in Context.Addresses by the row's Id.
                    var selectedItem = Context.Addresses.FirstOrDefault(item => item.Id == model.Id);
                    await ShowAddress(selectedItem);
                    break;
                case MenuItemModelId.AddressListAddNewOrder:
                    await _orderWizardLauncher.RunWizardNewOrderFlow(new OrderWizardLauncherParameters
                    {
                        PredefinedCustomerId = Context.CustomerId,
                        PredefinedAddressId = Convert.ToInt32(model.Id)
                    }, this);
                    break;
            }
        }

        /// <summary>
        /// Builds a one-item location list for SinglePinMapViewModel. The map service turns the
        /// address parts into address strings, and the same Id conversion applies as for the
        /// new-order wizard.
        /// </summary>
        private async Task ShowAddress(AddressModel model)
        {
            string[] addressStrings = _mapService.GetAvailableAddresses(model.Address, model.Address2, model.Street, model.Postcode, model.Town, model.Address3, model.Address4);
            BaseLocationViewModel location = new BaseLocationViewModel(Convert.ToInt32(model.Id), model.Latitude, model.Longitude, model.Address, string.Empty, addressStrings);
            await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>(new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel>() { location }));
        }

        /// <summary>
        /// Arguments the caller passes in, read through Context; all of them are set once in the
        /// constructor.
        /// </summary>
        public class NavigationData
        {
            public int CustomerId { get; }
            public int OrderId { get; }
            public CustomerScreenMode CustomerMode { get; }
            public List<AddressModel> Addresses { get; }
            public bool CanAddNewOrder { get; }

            public NavigationData(CustomerScreenMode customerMode, int customerId, int orderId, List<AddressModel> addresses, bool canAddNewOrder)
            {
                CustomerMode = customerMode;
                CustomerId = customerId;
                OrderId = orderId;
                Addresses = addresses;
                CanAddNewOrder = canAddNewOrder;
            }
        }
    }
}
