/*
 * Holds one map location: a model id, address text, label, fallback geocoding addresses and a
 * position built from integer coordinates through CoordinatesHelper. SaveLocation only replaces
 * the position; subclasses override it to persist the change as well.
 */
using System.Threading.Tasks;
using Xamarin.Forms.GoogleMaps;
using NorbeVio.Core.Helpers;

namespace NorbeVio.Content.Map
{
    public class BaseLocationViewModel
    {
        public BaseLocationViewModel(int modelId, int latitude, int longitude, string address, string label, string[] geocodingAddresses = null)
        {
            Location = new Position(CoordinatesHelper.IntToDoubleCoordinate(latitude), CoordinatesHelper.IntToDoubleCoordinate(longitude));
            ModelId = modelId;
            Address = address;
            Label = label;
            GeocodingAddresses = geocodingAddresses;
        }

        public int ModelId { get; }

        public string Address { get; }

        public string Label { get; }

        public string[] GeocodingAddresses { get; }

        public Position Location { get; private set; }

        /// <summary>
        /// Only exactly 0,0 counts as missing, so callers geocode it; a point with just one zero
        /// axis still counts as set.
        /// </summary>
        public bool HasCoordinates => Location.Longitude != 0 || Location.Latitude != 0;

        public virtual Task SaveLocation(Position location)
        {
            Location = location;

            return Task.FromResult(false);
        }
    }
}
