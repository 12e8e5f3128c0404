/*
 * Declares geolocation lookups: forward and reverse geocoding, the current Plugin.Geolocator
 * Position, and two distance measures between coordinate pairs.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace NorbeVio.Core.Services.Map
{
	public interface IMapService
	{
		Task<IEnumerable<GeoPositionInfo>> GetPositionsByAddressAsync(string address);

		Task<Position> GetCurrentPosition();

		Task<IEnumerable<GeoPositionAddressInfo>> GetAddressesByPositionAsync(double latitude, double longitude);

		/// <summary>
		/// Takes seven separate address parts and returns them as a string array.
		/// </summary>
		string[] GetAvailableAddresses(string address1, string address2, string streetNo, string postNr, string postalPlace, string address3,
			string address4);

		/// <summary>
		/// Returns a double synchronously, unlike the asynchronous route variant below, which
		/// yields GoogleDistanceInfo.
		/// </summary>
		double GetDistanceBetweenLocations(double startLatitude, double startLongitude, double endLatitude, double endLongitude);

		Task<GoogleDistanceInfo> GetRouteDistanceBetweenLocations(double startLatitude, double startLongitude, double endLatitude,
			double endLongitude);
	}
}
