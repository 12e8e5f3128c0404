/*
 * Picks an app-resource text color from an event's status, returning null for anything that is not
 * an EventModel.
 */
using System;
using System.Globalization;
using NorbeVio.Bll.Enums;
using NorbeVio.Bll.Models;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class EventModelToTextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value is EventModel eventModel)
            {
                switch (eventModel.Status)
                {
                    case EventStatus.Planned:
                        // Only planned events relative to a previous event type turn gray; other
                        // planned events break out to the base color.
                        if (eventModel.IsRelativeToPreviousEventType)
                        {
                            return Application.Current.Resources["GrayTextColor"];
                        }
                        break;
                    // Each color is looked up by key in Application.Current.Resources, so these
                    // keys must be defined there.
                    case EventStatus.Completed:
                        return Application.Current.Resources["DarkGreenTextColor"];
                    case EventStatus.Canceled:
                    case EventStatus.NotAchievable:
                    case EventStatus.Missed:
                        return Application.Current.Resources["RedTextColor"];
                    default:
                        break;
                }

                // Reached for planned events without that flag and for any status not listed in
                // the switch.
                return Application.Current.Resources["BaseTextColor"];
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
