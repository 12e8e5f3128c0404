/*
 * Reads and writes GPS position tags on an image through ExifLibrary. GetGpsExif gathers latitude
 * and longitude with their hemisphere references into GpsExifInfo. The SetGpsExif overloads write
 * them back from signed decimal degrees or from such an info object.
 */
using ExifLibrary;
using System;

namespace NorbeVio.Core.Helpers
{
    public class GpsExifHelper
    {
        public class GpsExifInfo
        {
            public GPSLatitudeLongitude Latitude { get; set; }
            public GPSLatitudeRef LatitudeRef { get; set; }
            public GPSLatitudeLongitude Longitude { get; set; }
            public GPSLongitudeRef LongitudeRef { get; set; }
            /// <summary>
            /// Valid only when both angles were found; the references are not checked.
            /// </summary>
            public bool IsValid { get { return Latitude != null && Longitude != null; } }
        }

        public static GpsExifInfo GetGpsExif(ImageFile file)
        {
            GpsExifInfo gpsExifInfo = new GpsExifInfo();
            // Any exception while reading is swallowed, returning whatever was filled in before
            // it.
            try
            {
                var latitude = file.Properties.Get<GPSLatitudeLongitude>(ExifTag.GPSLatitude);
                gpsExifInfo.Latitude = latitude;
                // A reference is read only when its angle exists, so a missing angle leaves the
                // reference at its enum default.
                if (latitude != null)
                {
                    gpsExifInfo.LatitudeRef = (GPSLatitudeRef)file.Properties.Get<ExifEnumProperty<GPSLatitudeRef>>(ExifTag.GPSLatitudeRef);
                }

                var longitude = file.Properties.Get<GPSLatitudeLongitude>(ExifTag.GPSLongitude);
                gpsExifInfo.Longitude = longitude;
                if (longitude != null)
                {
                    gpsExifInfo.LongitudeRef = (GPSLongitudeRef)file.Properties.Get<ExifEnumProperty<GPSLongitudeRef>>(ExifTag.GPSLongitudeRef);
                }
            }
            catch (Exception)
            {
            }

            return gpsExifInfo;
        }

        public static void SetGpsExif(ImageFile file, double latitude, double longitude)
        {
            // Angles are stored unsigned as degrees, minutes and seconds, and the sign goes into
            // the reference, so -33.5 becomes 33° 30' 0" South.
            var latitudeDegrees = GeoAngle.FromDouble(Math.Abs(latitude));
            var longitudeDegrees = GeoAngle.FromDouble(Math.Abs(longitude));

            file.Properties.Set(new GPSLatitudeLongitude(ExifTag.GPSLatitude,
                (float)latitudeDegrees.Degrees, (float)latitudeDegrees.Minutes, (float)latitudeDegrees.Seconds));
            // Zero is not greater than zero, so a latitude of exactly 0 is tagged South and a
            // longitude of 0 is tagged West.
            file.Properties.Set(ExifTag.GPSLatitudeRef, latitude > 0 ? (byte)GPSLatitudeRef.North : (byte)GPSLatitudeRef.South);
            file.Properties.Set(new GPSLatitudeLongitude(ExifTag.GPSLongitude,
                 (float)longitudeDegrees.Degrees, (float)longitudeDegrees.Minutes, (float)longitudeDegrees.Seconds));
            file.Properties.Set(ExifTag.GPSLongitudeRef, longitude > 0 ? (byte)GPSLongitudeRef.East : (byte)GPSLongitudeRef.West);
        }

        public static void SetGpsExif(ImageFile file, GpsExifInfo info)
        {
            // Writes the info's values as held, which suits restoring tags read earlier by
            // GetGpsExif.
            file.Properties.Set(info.Latitude);
            file.Properties.Set(ExifTag.GPSLatitudeRef, (byte)info.LatitudeRef);
            file.Properties.Set(info.Longitude);
            file.Properties.Set(ExifTag.GPSLongitudeRef, (byte)info.LongitudeRef);
        }
    }
}
