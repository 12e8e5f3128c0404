/*
 * Shows one location. If it already has coordinates, it is pinned during initialization.
 * Otherwise, after the base setup, its fallback addresses are geocoded: a single result is pinned
 * and saved directly, several raise SelectLocation so one can be picked from LocationItems, and
 * none shows a toast.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.GoogleMaps;
using NorbeVio.Bll.Models;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Content.Map
{
    [Modal(true)]
    public class SinglePinMapViewModel : BaseMapViewModel
    {
        private List<PickerItemModel> _locationItems;
        private PickerItemModel _selectedLocationItem;
        private BaseLocationViewModel _locationInfoModel;

        public List<PickerItemModel> LocationItems
        {
            get { return _locationItems; }
            set { SetField(ref _locationItems, value); }
        }

        public SinglePinMapViewModel(
            MenuController menuController,
            IMapService mapService,
            ISharedPreferences sharedPreferences)
            : base(
                menuController,
                mapService,
                sharedPreferences)
        {
            NavigationBarVM.Title = SharedStrings.CustomerList_Address;
        }

        protected override Task InitializeImpl(List<BaseLocationViewModel> locationInfos)
        {
            // Only the first location is used; any others in the list are ignored.
            _locationInfoModel = locationInfos.First();
            if (_locationInfoModel.HasCoordinates)
            {
                AddItemOnMap(_locationInfoModel.Label, _locationInfoModel.Address, _locationInfoModel.Location, _locationInfoModel.ModelId);
            }

            return Task.FromResult(true);
        }

        protected override async Task OnInitializeAsyncPagePresented()
        {
            await base.OnInitializeAsyncPagePresented();

            // Geocoding runs only when initialization placed no pin and the location has no stored
            // coordinates.
            if (SelectedPin == null && !_locationInfoModel.HasCoordinates)
            {
                var resolvedPositions = await GetPositions(_locationInfoModel.GeocodingAddresses);
                if (resolvedPositions != null
                    && resolvedPositions.Any())
                {
                    // Each result becomes a picker entry that shows its formatted address and
                    // carries the GeoPositionInfo as its value; every entry gets id 0.
                    var locationItems = resolvedPositions.Select(info => new PickerItemModel(0, info.FormattedAddress, info)).ToList();

                    LocationItems = locationItems;
                    // With two or more candidates, the choice is left to the SelectLocation
                    // handler; a single one is applied at once through SelectedLocationItem.
                    if (LocationItems.Count > 1)
                    {
                        OnSelectLocation();
                    }
                    else
                    {
                        SelectedLocationItem = LocationItems.FirstOrDefault();
                    }
                }
                else
                {
                    await Dialog.ShowToast(SharedStrings.AddressNotFound_Si);
                }
            }
        }

        public PickerItemModel SelectedLocationItem
        {
            get
            {
                return _selectedLocationItem;
            }
            set
            {
                // Acts only on a real change to a non-null item, so clearing the picker or picking
                // the same entry again adds no pin.
                if (SetField(ref _selectedLocationItem, value) && _selectedLocationItem != null)
                {
                    var locationInfo = (GeoPositionInfo)_selectedLocationItem.Value;

                    // Uses the same first context location that InitializeImpl kept, so the pin
                    // keeps that location's label and model id with the picked position.
                    var firstLocationInfo = Context.LocationInfos.First();
                    AddItemOnMap(firstLocationInfo.Label, firstLocationInfo.Address, locationInfo.Position, firstLocationInfo.ModelId);
                    // Stores the picked position on the location; the setter starts this save
                    // without awaiting it.
                    firstLocationInfo.SaveLocation(locationInfo.Position);

                    Refresh();
                }
            }
        }
    }
}
