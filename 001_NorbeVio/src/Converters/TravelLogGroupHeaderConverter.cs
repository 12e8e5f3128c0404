/*
 * Labels travel log groups by date: today, yesterday, a weekday name within the current week, or a
 * short date otherwise. The checks run in that order, so today and yesterday take precedence over
 * weekday names. Non-DateTime values give an empty string.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using NorbeVio.Bll.Converters;
using NorbeVio.Resource.LocalizedStrings;

namespace NorbeVio.Converters
{
    public class TravelLogGroupHeaderConverter : IValueConverter
    {
        /// <summary>
        /// Captured once when the converter is created, so a long-lived instance keeps comparing
        /// against that day rather than the current clock.
        /// </summary>
        private DateTime _today = DateTime.Now;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value != null && value is DateTime)
            {
                var date = (DateTime) value;

                // This is exact equality with midnight, so a date carrying a time of day skips
                // today and yesterday and falls to the week or short-date check.
                if (date == _today.Date)
                {
                    return SharedStrings.TravelLog_Today;
                }

                if (date == _today.Date.AddDays(-1))
                {
                    return SharedStrings.TravelLog_Yesterday;
                }

                if (_today.IsSameWeek(date))
                {
                    switch (date.DayOfWeek)
                    {
                        case DayOfWeek.Monday:
                            return SharedStrings.TravelLog_Monday;
                        case DayOfWeek.Tuesday:
                            return SharedStrings.TravelLog_Tuesday;
                        case DayOfWeek.Wednesday:
                            return SharedStrings.TravelLog_Wednesday;
                        case DayOfWeek.Thursday:
                            return SharedStrings.TravelLog_Thursday;
                        case DayOfWeek.Friday:
                            return SharedStrings.TravelLog_Friday;
                        case DayOfWeek.Saturday:
                            return SharedStrings.TravelLog_Saturday;
                        case DayOfWeek.Sunday:
                            return SharedStrings.TravelLog_Sunday;
                    }
                }

                return DateHelper.GetShortDateString(date);
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
