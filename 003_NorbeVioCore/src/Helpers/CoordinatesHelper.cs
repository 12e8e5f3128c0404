/*
 * Converts between integer coordinates held in millionths and doubles, and formats them. A null
 * input becomes 0 either way, so 45123456 maps to 45.123456 and back.
 */
using System;

namespace NorbeVio.Core.Helpers
{
    public static class CoordinatesHelper
    {
        public static double IntToDoubleCoordinate(int? coordinate)
        {
            if (!coordinate.HasValue)
            {
                return 0;
            }
                      
            return coordinate.Value / 1000000d;
        }

        public static int DoubleToIntCoordinate(double? coordinate)
        {
            if (!coordinate.HasValue)
            {
                return 0;
            }

            // Convert.ToInt32 rounds halves to even and throws OverflowException outside the int
            // range.
            return Convert.ToInt32(coordinate * 1000000);
        }

        public static string CoordinatesFormat(int coordinate)
        {
            return string.Format(CoordinatesHelper.IntToDoubleCoordinate(coordinate).ToString("#00.00000"));
        }
    }
}
