/*
 * Shows and edits the work location of either an order or a quote, depending on the NavigationData
 * mode. OnInitializeAsync picks a matching IWorkLocationProvider, and every displayed property is
 * copied from that provider by UpdateFields. A new location arrives in one of two ways: from the
 * device position, geocoded into a picker list, or from the address details screen through
 * ReactivateAsync. Both paths go through SaveAddress, which writes through the provider and then
 * refreshes the fields. The commands rely on the provider, so they must not run before
 * initialization has finished.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Managers;
using NorbeVio.Bll.Models;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Map;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Services.Geocoding;

namespace NorbeVio.Content.OrderWorkLocation
{
    /// <summary>
    /// Implements IAcceptsResult so that the address details screen opened by AddressDetailsOpen
    /// can hand its edited model back through ReactivateAsync.
    /// </summary>
    public class OrderWorkLocationViewModel : NavigationContentViewModel<OrderWorkLocationViewModel.NavigationData>,
        IAcceptsResult<OrderWorkLocationAddressDetailsViewModel.ScreenResult>
    {
        //Services
        private IOrderManager _orderManager;
        private ISettingsManager _settingsManager;
        private readonly IMapService _mapService;
        private readonly IQuoteOrderManager _quoteOrderManager;
        private string _addressName;
        private string _address;
        private string _longitude;
        private string _latitude;
        private bool _coordinatesVisible;
        private bool _isAddressDetailsVisible;
        private ICollection<PickerItemModel> _locationItems;
        private PickerItemModel _selectedLocationItem;
        /// <summary>
        /// Stays null until OnInitializeAsync assigns the quote or order implementation; every read
        /// and save goes through it.
        /// </summary>
        private IWorkLocationProvider _workLocationProvider;

        /// <summary>
        /// Raised by GetPositionCommandHandler when the picker list holds at least one geocoded
        /// address beyond the leading "none" entry.
        /// </summary>
        public event EventHandler SelectAddress;

        public string AddressName
        {
            get => _addressName;
            set => SetField(ref _addressName, value);
        }

        public string Address
        {
            get => _address;
            set => SetField(ref _address, value);
        }

        public string Longitude
        {
            get => _longitude;
            set => SetField(ref _longitude, value);
        }

        public string Latitude
        {
            get => _latitude;
            set => SetField(ref _latitude, value);
        }

        public bool CoordinatesVisible
        {
            get => _coordinatesVisible;
            set => SetField(ref _coordinatesVisible, value);
        }

        public bool IsAddressDetailsVisible
        {
            get => _isAddressDetailsVisible;
            set => SetField(ref _isAddressDetailsVisible, value);
        }

        /// <summary>
        /// A new CustomCommand instance is created on each read of this property, unlike the two
        /// commands below, which are built once in the constructor.
        /// </summary>
        public ICommand AddressDetailsCommand => new CustomCommand(AddressDetailsOpen);

        public ICommand GetPositionCommand { get; set; }

        public ICommand ShowOnMapCommand { get; set; }

        public ICollection<PickerItemModel> LocationItems
        {
            get => _locationItems;
            set => SetField(ref _locationItems, value);
        }

        public PickerItemModel SelectedLocationItem
        {
            get => _selectedLocationItem;
            set
            {
                // Saving happens only when SetField reports a change, so picking the same item
                // again does not save twice. An item whose Value is not a GeoPositionAddressInfo,
                // such as the "none" entry built without one, only changes the selection.
                if (SetField(ref _selectedLocationItem, value))
                {
                    if (_selectedLocationItem?.Value is GeoPositionAddressInfo address)
                    {
                        // The geocoded double coordinates are converted to the integer form the
                        // model stores, through CoordinatesHelper.
                        var workLocationViewModel = new AddressLocationModel
                        {
                            Latitude = CoordinatesHelper.DoubleToIntCoordinate(address.Position.Latitude),
                            Longitude = CoordinatesHelper.DoubleToIntCoordinate(address.Position.Longitude),
                            Address = address.Address,
                            Street = address.Street,
                            Postcode = address.Postcode,
                            Address2 = address.Address2,
                            Address3 = address.Address3,
                            Town = address.Town,
                            Country = new Country {Alpha2 = address.CountryCode}
                        };
                        SaveAddress(workLocationViewModel);
                        Dialog.ShowToast(SharedStrings.MapService_PositionUpdated);
                    }
                }
            }
        }

        /// <summary>
        /// Both commands wrap async handlers in lambdas, so their exceptions are handled only
        /// inside the handlers' own try blocks.
        /// </summary>
        public OrderWorkLocationViewModel(MenuController menuController, OrderManager orderManager,
            ISettingsManager settingsManager, IMapService mapService, IQuoteOrderManager quoteOrderManager) : base(menuController)
        {
            _settingsManager = settingsManager;
            _mapService = mapService;
            _quoteOrderManager = quoteOrderManager;
            _orderManager = orderManager;

            GetPositionCommand = new CustomCommand(async () =>
            {
                await GetPositionCommandHandler();
            });

            ShowOnMapCommand = new CustomCommand(async () =>
            {
                await ShowOnMapCommandHandler();
            });
        }

        protected override async Task OnInitializeAsync()
        {
            await base.OnInitializeAsync();
            NavigationBarVM.Title = SharedStrings.Work_Location;
            NavigationBarVM.CanGoBack = true;

            // The same Context.Id is read as a quote id or an order id, depending on which
            // NavigationData factory built the context.
            if (Context.IsQuoteMode)
            {
                _workLocationProvider = new QuoteWorkLocationProvider(Context.Id, _settingsManager, _quoteOrderManager, _mapService);
            }
            else
            {
                _workLocationProvider = new OrderWorkLocationProvider(Context.Id, _settingsManager, _orderManager, _mapService);
            }

            var readOnly = _workLocationProvider.IsReadOnly;
            // A read-only provider hides the address details entry point; the position and map
            // commands stay available.
            IsAddressDetailsVisible = !readOnly;
            UpdateFields();
        }

        private void UpdateFields()
        {
            AddressName = _workLocationProvider.AddressName;
            Address = _workLocationProvider.Address;
            UpdateCoordinates();
        }

        /// <summary>
        /// The model is built from the location currently stored by the provider. The edited result
        /// comes back later through ReactivateAsync rather than through the awaited navigation
        /// call.
        /// </summary>
        private async Task AddressDetailsOpen()
        {
            var model = _workLocationProvider.BuildAddressLocationModel();
            var mode = Context.IsQuoteMode ? CustomerScreenMode.Quote : CustomerScreenMode.Workplace;
            await Navigation.NavigateToAsync<OrderWorkLocationAddressDetailsViewModel,
                OrderWorkLocationAddressDetailsViewModel.NavigationData>(
                new OrderWorkLocationAddressDetailsViewModel.NavigationData(model, mode, Context.Id), null);
        }

        /// <summary>
        /// Fields are reloaded after the save so that the view shows the provider's own formatting
        /// of what was stored, not the raw input model.
        /// </summary>
        private void SaveAddress(AddressLocationModel newWorkLocation)
        {
            _workLocationProvider.SaveNewLocation(newWorkLocation);
            UpdateFields();
        }

        private async Task GetPositionCommandHandler()
        {
            try
            {
                IsBusy = true;

                var position = await _mapService.GetCurrentPosition();
                if (position != null)
                {
                    // The list always starts with the "none" entry, so Count > 1 means at least
                    // one address was found. Two addresses give three items and raise
                    // SelectAddress. An empty result gives one item, and selecting that "none"
                    // entry saves nothing.
                    var items = new List<PickerItemModel>
                        {new PickerItemModel(0, SharedStrings.Common_OptionNone)};

                    var addresses = await _mapService.GetAddressesByPositionAsync(position.Latitude, position.Longitude);
                    // A null result shows the no-location message, but an empty sequence falls
                    // through to the single "none" item instead.
                    if (addresses != null)
                    {
                        items.AddRange(addresses.Select(info => new PickerItemModel(0, info.FormattedAddress, info)).ToList());
                        LocationItems = items;
                        if (LocationItems.Count > 1)
                        {
                            OnSelectAddress();
                        }
                        else
                        {
                            SelectedLocationItem = LocationItems.First();
                        }
                    } 
                    else
                    {
                        await Dialog.ShowMessage(SharedStrings.MapService_NoLocation, SharedStrings.Common_Sorry);
                    }
                }
                else
                {
                    await Dialog.ShowMessage(SharedStrings.MapService_NoLocation, SharedStrings.Common_Sorry);
                }
            }
            catch (GeolocationNotAvailableException)
            {
                await Dialog.ShowMessage(SharedStrings.MapService_NotAvailable, SharedStrings.Common_Sorry);
            }
            catch (GeocodingException)
            {
                await Dialog.ShowMessage(SharedStrings.MapService_Unreachable, SharedStrings.Common_Sorry);
            }
            catch (Plugin.Geolocator.Abstractions.GeolocationException)
            {
                await Dialog.ShowMessage(SharedStrings.MapService_NeedAllowance, SharedStrings.Common_Sorry);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// The provider decides visibility; it can hide coordinates that are unset while the
        /// formatted strings are still assigned.
        /// </summary>
        private void UpdateCoordinates()
        {
            CoordinatesVisible = _workLocationProvider.CoordinatesVisible;
            Longitude = _workLocationProvider.Longitude;
            Latitude = _workLocationProvider.Latitude;
        }

        /// <summary>
        /// The map screen receives a one-element list, so only this location is pinned.
        /// </summary>
        private async Task ShowOnMapCommandHandler()
        {
            var viewModel = _workLocationProvider.BuildBaseLocationViewModel();

            await Navigation.NavigateToAsync<SinglePinMapViewModel, BaseMapViewModel.NavigationData>(
                new BaseMapViewModel.NavigationData(new List<BaseLocationViewModel> {viewModel}), null);
        }

        /// <summary>
        /// The returned model replaces the stored location outright; no field-by-field merge with
        /// the current values happens here.
        /// </summary>
        public Task ReactivateAsync(OrderWorkLocationAddressDetailsViewModel.ScreenResult result)
        {
            SaveAddress(result.Model);
            return Task.FromResult(true);
        }

        protected virtual void OnSelectAddress()
        {
            SelectAddress?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The private constructor forces callers through FromOrder or FromQuote, which keeps
        /// IsQuoteMode consistent with what Id refers to.
        /// </summary>
        public class NavigationData
        {
            private NavigationData(int id, bool isQuoteMode)
            {
                Id = id;
                IsQuoteMode = isQuoteMode;
            }

            public static NavigationData FromOrder(int orderId)
            {
                return new NavigationData(orderId, false);
            }

            public static NavigationData FromQuote(int quoteId)
            {
                return new NavigationData(quoteId, true);
            }

            public int Id { get; }

            public bool IsQuoteMode { get; }
        }
    }
}
