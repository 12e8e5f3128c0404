// Stand-in for Xamarin.Forms.GoogleMaps.Position (no registry serves the library): a latitude and
// longitude pair.
namespace Xamarin.Forms.GoogleMaps
{
	public struct Position
	{
		public Position(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
		}

		public double Latitude { get; }
		public double Longitude { get; }
	}
}
