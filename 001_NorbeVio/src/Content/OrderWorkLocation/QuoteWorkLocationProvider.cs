/*
 * Gives the work location screen read and write access to a quote's workplace fields. The
 * constructor loads the quote once and keeps that instance. Every property is computed from it on
 * each read, so after SaveNewLocation mutates and persists it, later reads return the new values
 * without reloading.
 */
using NorbeVio.Bll.Converters;
using NorbeVio.Bll.Interfaces;
using NorbeVio.Bll.Models;
using NorbeVio.Content.AddressLocation;
using NorbeVio.Content.Map;
using NorbeVio.Core.Services.Map;

namespace NorbeVio.Content.OrderWorkLocation
{
    public class QuoteWorkLocationProvider : IWorkLocationProvider
    {
        private readonly ISettingsManager _settings;
        private readonly IQuoteOrderManager _quoteOrderManager;
        private readonly IMapService _mapService;
        private readonly QuoteOrderModel _quote;

        public string AddressName => _quote.WorkplaceAddressName;

        /// <summary>
        /// The postcode-first flag comes from the local settings on each read; the remaining
        /// boolean arguments are fixed.
        /// </summary>
        public string Address => TextFormatters.FormatAddress(
            _quote.WorkplaceAddressName,
            _quote.WorkplaceAddress1,
            _quote.WorkplaceStreetNo,
            _quote.WorkplaceAddress2,
            _quote.WorkplaceAddress3,
            _quote.WorkplacePostcode,
            _quote.WorkplaceTown,
            _quote.WorkplaceAddress4,
            false,
            _settings.GetSettingsLocal().VisPostnrForst, true, false);

        public string Longitude => TextFormatters.CoordinatesFormat(_quote.WorkplaceLongitude);

        public string Latitude => TextFormatters.CoordinatesFormat(_quote.WorkplaceLatitude);

        /// <summary>
        /// Coordinates count as present only when both are nonzero, so a stored latitude of exactly
        /// 0 hides them even when the longitude is set.
        /// </summary>
        public bool CoordinatesVisible => _quote.WorkplaceLatitude != 0 && _quote.WorkplaceLongitude != 0;

        /// <summary>
        /// The license setting is re-read each time; when it is true, the view model hides the
        /// address details entry.
        /// </summary>
        public bool IsReadOnly => _settings.GetSettings().LicenseHoursAndCostsClientWithOrWithoutChecklist;

        public QuoteWorkLocationProvider(int quoteId, ISettingsManager settings, IQuoteOrderManager quoteOrderManager, IMapService mapService)
        {
            _settings = settings;
            _quoteOrderManager = quoteOrderManager;
            _mapService = mapService;

            _quote = _quoteOrderManager.GetQuoteOrder(quoteId);
        }

        /// <summary>
        /// Latitude and Longitude are not copied into this model, so the details screen starts
        /// without the stored coordinates.
        /// </summary>
        public AddressLocationModel BuildAddressLocationModel()
        {
            return new AddressLocationModel
            {
                Name = _quote.WorkplaceAddressName,
                Address = _quote.WorkplaceAddress1,
                Address2 = _quote.WorkplaceAddress2,
                Address3 = _quote.WorkplaceAddress3,
                Address4 = _quote.WorkplaceAddress4,
                Country = new Country { Alpha2 = _quote.WorkplaceCountry},
                Postcode = _quote.WorkplacePostcode,
                Street = _quote.WorkplaceStreetNo,
                Town = _quote.WorkplaceTown
            };
        }

        public BaseLocationViewModel BuildBaseLocationViewModel()
        {
            // The pin uses the stored coordinates, the formatted Address and the quote's name,
            // plus the candidate addresses the map service derives from the raw workplace fields.
            return new BaseLocationViewModel(_quote.QuoteOrderId, _quote.WorkplaceLatitude, _quote.WorkplaceLongitude, Address,
                _quote.Name,
                _mapService.GetAvailableAddresses(
                    _quote.WorkplaceAddress1, _quote.WorkplaceAddress2, _quote.WorkplaceStreetNo, _quote.WorkplacePostcode,
                    _quote.WorkplaceTown, _quote.WorkplaceAddress3, _quote.WorkplaceAddress4));
        }

        /// <summary>
        /// Every workplace field is overwritten, including with null or zero values from the input.
        /// A null Country clears the country code. StatusChangedDate is stamped with local time
        /// before the quote is persisted.
        /// </summary>
        public void SaveNewLocation(AddressLocationModel newWorkLocation)
        {
            _quote.WorkplaceAddressName = newWorkLocation.Name;
            _quote.WorkplaceAddress1 = newWorkLocation.Address;
            _quote.WorkplaceAddress2 = newWorkLocation.Address2;
            _quote.WorkplaceAddress3 = newWorkLocation.Address3;
            _quote.WorkplaceAddress4 = newWorkLocation.Address4;
            _quote.WorkplaceCountry = newWorkLocation.Country?.Alpha2;
            _quote.WorkplacePostcode = newWorkLocation.Postcode;
            _quote.WorkplaceStreetNo = newWorkLocation.Street;
            _quote.WorkplaceTown = newWorkLocation.Town;
            _quote.WorkplaceLatitude = newWorkLocation.Latitude;
            _quote.WorkplaceLongitude = newWorkLocation.Longitude;
            _quote.StatusChangedDate = System.DateTime.Now;

            _quoteOrderManager.SaveQuoteOrderModel(_quote);
        }
    }
}
