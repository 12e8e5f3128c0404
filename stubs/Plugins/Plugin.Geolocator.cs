// Stand-in for Plugin.Geolocator (Plugin.Geolocator and Plugin.Geolocator.Abstractions): there is
// no GPS here. It prints what it is asked and answers with the position the host set through
// CrossGeolocator.HostPosition, or "not available" when none was set.
using System;
using System.Threading;
using System.Threading.Tasks;
using Plugin.Geolocator.Abstractions;

namespace Plugin.Geolocator.Abstractions
{
	public class Position
	{
		public Position()
		{
		}

		public Position(double latitude, double longitude)
		{
			Latitude = latitude;
			Longitude = longitude;
			Timestamp = DateTimeOffset.UtcNow;
		}

		public double Latitude { get; set; }
		public double Longitude { get; set; }
		public DateTimeOffset Timestamp { get; set; }
	}

	public enum GeolocationError
	{
		PositionUnavailable,
		Unauthorized
	}

	public class GeolocationException : Exception
	{
		public GeolocationException(GeolocationError error)
			: base("A geolocation error occured: " + error)
		{
			Error = error;
		}

		public GeolocationError Error { get; }
	}

	public interface IGeolocator
	{
		bool IsGeolocationEnabled { get; }

		Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false);

		Task<Position> GetLastKnownLocationAsync();
	}
}

namespace Plugin.Geolocator
{
	public static class CrossGeolocator
	{
		public static Position HostPosition { get; set; }

		public static IGeolocator Current { get; } = new HostGeolocator();

		private class HostGeolocator : IGeolocator
		{
			public bool IsGeolocationEnabled => HostPosition != null;

			/// <summary>
			/// The timeout, token and includeHeading arguments are ignored here, unlike the
			/// plug-in, which honours the timeout and cancellation. With no host position the
			/// exception is thrown at the call itself, not from the returned task.
			/// </summary>
			public Task<Position> GetPositionAsync(TimeSpan? timeout = null, CancellationToken? token = null, bool includeHeading = false)
			{
				Console.WriteLine("[GPS] position asked");
				if (HostPosition == null)
				{
					throw new GeolocationException(GeolocationError.PositionUnavailable);
				}

				return Task.FromResult(HostPosition);
			}

			public Task<Position> GetLastKnownLocationAsync()
			{
				Console.WriteLine("[GPS] last known position asked");
				return Task.FromResult(HostPosition);
			}
		}
	}
}
