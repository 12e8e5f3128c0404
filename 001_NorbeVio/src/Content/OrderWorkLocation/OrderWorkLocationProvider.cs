/*
 * Exposes one order's work location to location screens. The constructor loads the order once, and
 * the properties format its address and coordinates from that snapshot. The build methods turn the
 * same fields into an editable address model or a map view model. SaveNewLocation writes edited
 * values into the same order object and persists it, so later reads of Address or the coordinates
 * show the new values without reloading.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Map;
using NorbeVio.Core.Services.Map;
using System;

namespace NorbeVio.Content.OrderWorkLocation
{
    public class OrderWorkLocationProvider : IWorkLocationProvider
    {
        readonly ISettingsManager _settings;
        readonly IOrderManager _orderManager;
        readonly IMapService _mapService;
        /// <summary>
        /// Snapshot taken at construction and shared by every member; SaveNewLocation mutates it in
        /// place.
        /// </summary>
        readonly OrderModel _order;

        public string Address
        {
            get
            {
                // Gives a multi-line address with the name included; postcode placement is re-read
                // from local settings on each get.
                return TextFormatters.FormatAddress(
                    _order.WorkLocationName,
                    _order.WorkLocationAddress,
                    _order.WorkLocationStreet,
                    _order.WorkLocationAddress2,
                    _order.WorkLocationAddress3,
                    _order.WorkLocationPostalCode,
                    _order.WorkLocationTown,
                    _order.WorkLocationAddress4,
                    oneLine: false,
                    postcodeFirst: _settings.GetSettingsLocal().VisPostnrForst,
                    displayAddress: true,
                    displayName: true);
            }
        }

        public string AddressName => _order.WorkLocationName;

        public string Longitude => TextFormatters.CoordinatesFormat(_order.WorkLocationLongitude);
        public string Latitude => TextFormatters.CoordinatesFormat(_order.WorkLocationLatitude);
        /// <summary>
        /// Both values must be non-zero, so latitude 0 with longitude 10 still hides the
        /// coordinates.
        /// </summary>
        public bool CoordinatesVisible => _order.WorkLocationLatitude != 0 && _order.WorkLocationLongitude != 0;
        /// <summary>
        /// Evaluated on every access against the lock state and license setting, so the result can
        /// change between reads.
        /// </summary>
        public bool IsReadOnly => _orderManager.OrderHasFreeLock(_order.Id) || _settings.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist;

        public OrderWorkLocationProvider(
            int orderId,
            ISettingsManager settings,
            IOrderManager orderManager,
            IMapService mapService
            )
        {
            this._settings = settings;
            this._orderManager = orderManager;
            this._mapService = mapService;
            // Needs _orderManager, so it must stay after the field assignment above.
            this._order = _orderManager.GetOrderModel(orderId);
        }

        /// <summary>
        /// The model built here sets no latitude or longitude, although SaveNewLocation copies both
        /// back from the model it receives.
        /// </summary>
        public AddressLocationModel BuildAddressLocationModel() => new AddressLocationModel
        {
            Name = _order.WorkLocationName,
            Address = _order.WorkLocationAddress,
            Address2 = _order.WorkLocationAddress2,
            Address3 = _order.WorkLocationAddress3,
            Address4 = _order.WorkLocationAddress4,
            Country = new Country { Alpha2 = _order.WorkLocationCountry },
            Postcode = _order.WorkLocationPostalCode,
            Street = _order.WorkLocationStreet,
            Town = _order.WorkLocationTown
        };

        /// <summary>
        /// Candidate addresses are looked up from the map service on every call, not cached.
        /// </summary>
        public BaseLocationViewModel BuildBaseLocationViewModel()
            => new OrderLocationViewModel(
                _orderManager,
                _order.Id,
                _order.WorkLocationLatitude,
                _order.WorkLocationLongitude,
                Address,
                _order.OrderNumber,
                _mapService.GetAvailableAddresses(_order.WorkLocationAddress, _order.WorkLocationAddress2, _order.WorkLocationStreet, _order.WorkLocationPostalCode, _order.WorkLocationTown, _order.WorkLocationAddress3, _order.WorkLocationAddress4));

        public void SaveNewLocation(AddressLocationModel newWorkLocation)
        {
            _order.WorkLocationName = newWorkLocation.Name;
            _order.WorkLocationAddress = newWorkLocation.Address;
            _order.WorkLocationAddress2 = newWorkLocation.Address2;
            _order.WorkLocationAddress3 = newWorkLocation.Address3;
            _order.WorkLocationAddress4 = newWorkLocation.Address4;
            // A missing country is stored as null instead of throwing.
            _order.WorkLocationCountry = newWorkLocation.Country?.Alpha2;
            _order.WorkLocationPostalCode = newWorkLocation.Postcode;
            _order.WorkLocationStreet = newWorkLocation.Street;
            _order.WorkLocationTown = newWorkLocation.Town;
            _order.WorkLocationLatitude = newWorkLocation.Latitude;
            _order.WorkLocationLongitude = newWorkLocation.Longitude;
            _order.WorkLocationChanged = DateTime.Now;
            // The order is persisted first and only then marked as changed, so the flag refers to
            // data already saved.
            _orderManager.SaveOrderModel(_order);
            _orderManager.MarkOrderAsChanged(_order.Id);
        }
    }
}
