/*
 * Shows each given location as a pin, geocoding any location stored at 0,0 and saving the position
 * it finds. Tapping the already selected pin returns its model id.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Xamarin.Forms.GoogleMaps;
using NorbeVio.Bll.SharedPreferences;
using NorbeVio.Content.Shared;
using NorbeVio.Core.Services.Map;
using NorbeVio.Core.ViewModels;
using NorbeVio.Resource.LocalizedStrings;
using System.Collections.Specialized;

namespace NorbeVio.Content.Map
{
    [Modal(true)]
    public class MultiPinMapViewModel : BaseMapViewModel
    {
        public MultiPinMapViewModel(
            MenuController menuController,
            IMapService mapService,
            ISharedPreferences sharedPreferences)
            : base(
                  menuController,
                  mapService,
                  sharedPreferences)
        {
        }

        protected override async Task InitializeImpl(List<BaseLocationViewModel> locationInfos)
        {
            // Splits the list into batches of ten by index, so Pins gets one range update per
            // batch; for example, 25 locations give batches 0–9, 10–19 and 20–24.
            var locationInfoGroups = locationInfos.Select((locationInfo, i) => new
            {
                Index = i,
                Info = locationInfo,
            })
                                                  .GroupBy(x => x.Index / 10)
                                                  .Select(x => x.Select(v => v.Info).ToList())
                                                  .ToList();

            foreach (var locationInfoGroup in locationInfoGroups)
            {
                var pinsTempCollection = new List<Pin>();

                foreach (var locationInfo in locationInfoGroup)
                {
                    var pin = new Pin
                    {
                        Label = locationInfo.Label,
                        Address = locationInfo.Address,
                        Tag = locationInfo.ModelId
                    };

                    // Locations without coordinates are geocoded from their fallback addresses; if
                    // none resolves, the location gets no pin and is skipped.
                    if (!locationInfo.HasCoordinates)
                    {
                        var geoPositions = await GetPositions(locationInfo.GeocodingAddresses);

                        if (!geoPositions.Any())
                        {
                            continue;
                        }

                        // update order location
                        await locationInfo.SaveLocation(geoPositions.First().Position);
                    }

                    // Location now holds either the stored coordinates or the first geocoded
                    // position, which SaveLocation set.
                    pin.Position = locationInfo.Location;
                    pinsTempCollection.Add(pin);
                }
                Pins.AddRange(pinsTempCollection, NotifyCollectionChangedAction.Add);
            }

            // Reached with no pins only when no location could be placed.
            if (!Pins.Any())
            {
                await Dialog.ShowToast(SharedStrings.AddressNotFound_Pl);
            }
        }

        protected override async Task ItemClickHandler(Pin pin)
        {
            // Only a tap on the pin that is already SelectedPin confirms; a tap on any other pin
            // does nothing here.
            var isCurrentPin = SelectedPin != null && SelectedPin == pin;
            if (isCurrentPin)
            {
                // Tag holds the location's ModelId, set when the pin was built.
                var selectedOrderId = (int)pin.Tag;
                await NavigateBackWithSelectedId(selectedOrderId);
            }
        }
    }
}
