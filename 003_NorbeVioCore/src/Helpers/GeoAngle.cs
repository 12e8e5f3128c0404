/*
 * Splits a signed angle in decimal degrees into whole degrees, whole minutes and fractional
 * seconds, and prints it with a compass letter chosen from the sign and the axis.
 */
using System;
using System.Globalization;

namespace NorbeVio.Core.Helpers
{
	/// <summary>
	/// An angle in degrees split into whole degrees, whole minutes and seconds.
	/// </summary>
	public class GeoAngle
	{
		public enum Component
		{
			Latitude,
			Longitude
		}

		public bool IsNegative { get; private set; }
		public int Degrees { get; private set; }
		public int Minutes { get; private set; }
		public double Seconds { get; private set; }

		public static GeoAngle FromDouble(double angleInDegrees)
		{
			var result = new GeoAngle { IsNegative = angleInDegrees < 0 };
			var angle = Math.Abs(angleInDegrees);

			// Example: -12.5125 gives IsNegative true and 12 degrees; 0.5125 * 60 = 30.75 gives 30
			// minutes, and 0.75 * 60 gives about 45 seconds.
			result.Degrees = (int)Math.Floor(angle);
			var minutes = (angle - result.Degrees) * 60;
			result.Minutes = (int)Math.Floor(minutes);
			result.Seconds = (minutes - result.Minutes) * 60;

			return result;
		}

		public string ToString(Component component)
		{
			string direction = component == Component.Latitude
				? (IsNegative ? "S" : "N")
				: (IsNegative ? "W" : "E");

			return string.Format(CultureInfo.InvariantCulture, "{0}° {1:00}' {2:00.##}\" {3}", Degrees, Minutes, Seconds, direction);
		}
	}
}
