/*
 * Drives a map screen that shows location pins, lets the user select one and returns its model id
 * to the previous screen. When the page is first presented it asks for location permission,
 * restores the last map type from shared preferences, then hands the navigation context's
 * locations to the subclass's InitializeImpl, which fills Pins. Changing the selected pin or
 * street view mode recomputes the floating button visibility. Setting the map type saves it and
 * turns street view off. GetPositions tries fallback addresses in order, and a GeocodingException
 * during setup shows an error and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.GoogleMaps;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Helpers;
using NorbeVio.Core.Logging;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using NorbeVio.Bll.Menu.Parameters;

namespace NorbeVio.Content.Map
{
    public abstract class BaseMapViewModel : NavigationContentViewModel<BaseMapViewModel.NavigationData>
    {
        private readonly IMapService _mapService;
        private readonly ISharedPreferences _sharedPreferences;
        private MapType _mapType;
        private bool _isStreetViewMode;
        private Pin _selectedPin;
        private bool _showRouteButtonVisible;
        private bool _showDefaultMapButtonVisible;
        private bool _showStreetViewButtonVisible;
        private bool _myLocationEnabled;
        /// <summary>
        /// Fills the map from the context's locations; it runs while IsBusy is set, after the map
        /// type is restored and before Refresh.
        /// </summary>
        protected abstract Task InitializeImpl(List<BaseLocationViewModel> locationInfos);

        /// <summary>
        /// Raised through OnSelectLocation; SinglePinMapViewModel raises it when geocoding yields
        /// several candidates to choose from.
        /// </summary>
        public event EventHandler SelectLocation;

        public Pin SelectedPin
        {
            get
            {
                return _selectedPin;
            }
            set
            {
                // Button visibility depends on the selection, so it is recomputed only when the
                // pin actually changes.
                if (SetField(ref _selectedPin, value))
                {
                    UpdateFloatingButtons();
                }
            }
        }

        public MapType MapType
        {
            get
            {
                return _mapType;
            }

            set
            {
                if (SetField(ref _mapType, value))
                {
                    // Stored as an int so the next map screen starts with the same type.
                    _sharedPreferences.LastSelectedMapType = (int)_mapType;
                }
                // Runs even when the type is unchanged, so choosing any map type, including the
                // current one, leaves street view.
                IsStreetViewMode = false;
            }
        }

        public bool IsStreetViewMode
        {
            get
            {
                return _isStreetViewMode;
            }

            set
            {
                if (SetField(ref _isStreetViewMode, value))
                {
                    // Refresh raises IsStreetViewVisible and recomputes the buttons that depend on
                    // it.
                    Refresh();
                }
            }
        }

        /// <summary>
        /// Read-only alias with no change notice of its own; Refresh raises it by hand.
        /// </summary>
        public bool IsStreetViewVisible => IsStreetViewMode;

        public ObservableRangeCollection<Pin> Pins { get; } = new ObservableRangeCollection<Pin>();

        public ICommand PinClickedCommand { get; set; }

        public ICommand InfoWindowClickedCommand { get; set; }

        public ICommand ShowMapRouteCommand { get; set; }

        public ICommand ShowStreetViewCommand { get; set; }

        public ICommand ShowDefaultMapCommand { get; set; }

        public bool ShowRouteButtonVisible
        {
            get
            {
                return _showRouteButtonVisible;
            }

            set
            {
                SetField(ref _showRouteButtonVisible, value);
            }
        }

        public bool ShowDefaultMapButtonVisible
        {
            get
            {
                return _showDefaultMapButtonVisible;
            }

            set
            {
                SetField(ref _showDefaultMapButtonVisible, value);
            }
        }

        public bool ShowStreetViewButtonVisible
        {
            get
            {
                return _showStreetViewButtonVisible;
            }

            set
            {
                SetField(ref _showStreetViewButtonVisible, value);
            }
        }

        public bool MyLocationEnabled
        {
            get
            {
                return _myLocationEnabled;
            }

            set
            {
                SetField(ref _myLocationEnabled, value);
            }
        }

        protected BaseMapViewModel(
            MenuController menuController,
            IMapService mapService,
            ISharedPreferences sharedPreferences)
            :base(menuController)
        {
            _mapService = mapService;
            _sharedPreferences = sharedPreferences;

            NavigationBarVM.Title = SharedStrings.Common_Order;
            NavigationBarVM.ShowPageMenuButton = true;
            NavigationBarVM.ForceHideHamburger = true;

            NavigationBarVM.CanGoBack = true;
            // Leaving through the back button sends a ScreenResult with no SelectedModelId, unlike
            // NavigateBackWithSelectedId.
            NavigationBarVM.BackCommand = new CustomCommand(BackCommandHandler);

            PinClickedCommand = new CustomCommand<PinClickedEventArgs>(PinClickedCommandHandler);
            InfoWindowClickedCommand = new CustomCommand<InfoWindowClickedEventArgs>(InfoWindowClickedCommandHandler);
            ShowMapRouteCommand = new CustomCommand(ShowMapRoute);
            ShowStreetViewCommand = new CustomCommand(ShowStreetView);
            ShowDefaultMapCommand = new CustomCommand(ShowDefaultMap);
        }

        private async Task InfoWindowClickedCommandHandler(InfoWindowClickedEventArgs eventArgs)
        {
            await ItemClickHandler(eventArgs.Pin);
        }

        private async Task PinClickedCommandHandler(PinClickedEventArgs eventArgs)
        {
            await ItemClickHandler(eventArgs.Pin);
        }

        protected virtual Task ItemClickHandler(Pin pin)
        {
            return Task.CompletedTask;
        }

        protected async Task NavigateBackWithSelectedId(int selectedModelId)
        {
            await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult() { SelectedModelId = selectedModelId });
        }

        private async Task BackCommandHandler()
        {
            await Navigation.NavigateBackAsync<ScreenResult>(new ScreenResult());
        }

        /// <summary>
        /// Coordinates use invariant culture so that a comma-decimal locale can't turn 52.5 into
        /// 52,5 and break the latitude,longitude pairs in the URIs.
        /// </summary>
        private async Task ShowMapRoute()
        {
            if (SelectedPin != null)
            {
                var location = SelectedPin.Position;
                var longitude = location.Longitude.ToString(CultureInfo.InvariantCulture);
                var latitude = location.Latitude.ToString(CultureInfo.InvariantCulture);
                Uri uri = null;

                // Each platform gets its own scheme: a web link on iOS, a geo URI on Android with
                // the point as both centre and query, and a bingmaps point on UWP labelled with
                // the pin's address.
                switch (Device.RuntimePlatform)
                {
                    case Device.iOS: uri = new Uri($"http://maps.apple.com/?q={latitude},{longitude}"); break;
                    case Device.Android: uri = new Uri($"geo:{latitude},{longitude}?q={latitude},{longitude}"); break;
                    case Device.UWP:
                        var pinLabel = SelectedPin.Address;
                        uri = new Uri($"bingmaps:?collection=point.{latitude}_{longitude}_{pinLabel}"); break;
                }

                try
                {
                    // A launch failure is logged and shown to the user instead of propagating out
                    // of the command.
                    await Launcher.OpenAsync(uri);
                }
                catch (Exception exception)
                {
                    Logger.Error("Failed to open map", exception);
                    await Dialog.ShowMessage(SharedStrings.Map_ShowMapRoute_Failed);
                }
            }
        }

        private Task ShowDefaultMap()
        {
            MapType = MapType.Street;

            return Task.CompletedTask;
        }

        private Task ShowStreetView()
        {
            // Street view needs a selected pin; with none, this turns street view off.
            IsStreetViewMode = SelectedPin != null;

            return Task.CompletedTask;
        }

        /// <summary>
        /// The route button needs a selection. On UWP both map-mode buttons stay hidden. Elsewhere
        /// the default-map button shows only in street view, and the street-view button only with a
        /// pin selected outside street view, so they never show together.
        /// </summary>
        private void UpdateFloatingButtons()
        {
            ShowRouteButtonVisible = SelectedPin != null;
            ShowDefaultMapButtonVisible = Device.RuntimePlatform != Device.UWP && IsStreetViewVisible;
            ShowStreetViewButtonVisible = Device.RuntimePlatform != Device.UWP && SelectedPin != null && !IsStreetViewVisible;
        }

        protected override async Task OnInitializeAsyncPagePresented()
        {
            var locationInfos = Context.LocationInfos;

            try
            {
                // The permission result only switches the my-location layer; a denial does not
                // stop the map from loading.
                MyLocationEnabled = await PermissionsHelper.CheckAndRequestAsync<Xamarin.Essentials.Permissions.LocationWhenInUse>();

                IsBusy = true;

                // Going through the property also turns street view mode off.
                MapType = (MapType)_sharedPreferences.LastSelectedMapType;
                await InitializeImpl(locationInfos);

                // Refreshing after InitializeImpl makes button visibility reflect any pin the
                // subclass selected.
                Refresh();
                IsBusy = false;
            }
            catch (GeocodingException)
            {
                // Only geocoding failures are caught here; the busy flag is cleared before the
                // message is shown, and the screen is then closed.
                IsBusy = false;
                await Dialog.ShowMessage(SharedStrings.Common_WebServiceError, SharedStrings.Common_Sorry);
                await Navigation.NavigateBackAsync();
            }
        }

        protected void Refresh()
        {
            OnPropertyChanged(nameof(IsStreetViewVisible));
            UpdateFloatingButtons();
        }

        /// <summary>
        /// Queries each address in order and returns every position from the first one that
        /// resolves to at least one. A lookup that throws or returns nothing moves on to the next
        /// address. Example: if the first address gives zero hits and the second gives two, both
        /// hits from the second are returned. An empty list means no address resolved.
        /// </summary>
        protected async Task<List<GeoPositionInfo>> GetPositions(string[] addresses)
        {
            var resolvedPositions = new List<GeoPositionInfo>();

            foreach (var address in addresses)
            {
                IEnumerable<GeoPositionInfo> locations;
                try
                {
                    locations = await _mapService.GetPositionsByAddressAsync(address);
                }
                catch (Exception)
                {
                    locations = null;
                }

                if (locations != null)
                {
                    var locationList = locations.ToList();
                    if (locationList.Any())
                    {
                        resolvedPositions.AddRange(locationList);
                        // Later addresses are never queried once one has results.
                        break;
                    }
                }
            }

            return resolvedPositions;
        }

        /// <summary>
        /// Adds a pin tagged with its model id and selects it, which also updates the floating
        /// buttons.
        /// </summary>
        protected void AddItemOnMap(string label, string address, Position location, int modelId)
        {
            var pin = new Pin
            {
                Label = label,
                Address = address,
                Position = location,
                Tag = modelId
            };
            Pins.Add(pin);
            SelectedPin = pin;
        }

        /// <summary>
        /// The context menu reflects the current street view state and whether a pin is selected.
        /// </summary>
        protected override MenuParameters GetContextMenuParameters()
        {
            return new MapContextMenuParameters(
                IsStreetViewMode,
                SelectedPin != null);
        }

        /// <summary>
        /// Menu entries reuse the floating-button handlers; satellite and terrain go through
        /// MapType, so they are saved and also leave street view.
        /// </summary>
        protected override async Task ProcessContextMenuItemAsync(MenuItemViewModel menuItem)
        {
            switch (menuItem.MenuId)
            {
                case MenuItemModelId.MapShowPath:
                    await ShowMapRoute();
                    break;
                case MenuItemModelId.MapDefault:
                    await ShowDefaultMap();
                    break;
                case MenuItemModelId.MapSatellite:
                    MapType = MapType.Satellite;
                    break;
                case MenuItemModelId.MapTerrain:
                    MapType = MapType.Terrain;
                    break;
                case MenuItemModelId.MapStreetView:
                    await ShowStreetView();
                    break;
                default:
                    await base.ProcessContextMenuItemAsync(menuItem);
                    break;
            }
        }

        protected virtual void OnSelectLocation()
        {
            SelectLocation?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// Input for this screen; LocationInfos is what InitializeImpl places on the map.
        /// </summary>
        public class NavigationData
        {
            public NavigationData(List<BaseLocationViewModel> locationInfos)
            {
                LocationInfos = locationInfos;
            }

            public List<BaseLocationViewModel> LocationInfos { get; }
        }

        public class ScreenResult
        {
            /// <summary>
            /// Null when the user leaves with the back button; set when a pin is confirmed.
            /// </summary>
            public int? SelectedModelId { get; set; }
        }
    }
}
