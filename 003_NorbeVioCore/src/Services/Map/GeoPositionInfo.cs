/*
 * Data holders for map results: a Google Maps position with its formatted address, an address
 * split into parts, and a distance in metres with a travel time in seconds.
 */
using Xamarin.Forms.GoogleMaps;

namespace NorbeVio.Core.Services.Map
{
	public class GeoPositionInfo
	{
		public Position Position { get; set; }
		public string FormattedAddress { get; set; }
	}

	public class GeoPositionAddressInfo : GeoPositionInfo
	{
		public string Address { get; set; }
		public string Address2 { get; set; }
		public string Address3 { get; set; }
		public string Street { get; set; }
		public string Postcode { get; set; }
		public string Town { get; set; }
		public string CountryCode { get; set; }
	}

	public class GoogleDistanceInfo
	{
		/// <summary>Metres.</summary>
		public double Distance { get; set; }

		/// <summary>Seconds.</summary>
		public double Duration { get; set; }
	}
}
