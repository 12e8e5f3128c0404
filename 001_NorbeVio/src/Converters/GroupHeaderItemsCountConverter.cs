/*
 * Builds a group header count for order items and adds how many of them are new.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Globalization;
using NorbeVio.Content.OrderList;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class GroupHeaderItemsCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ICollection<OrderListItemTemplateViewModel> groupOrdersShown))
                return string.Empty;

            // Items whose OrderListView is not active count as new. Example: 5 items with 2
            // inactive give "5/2 " followed by the localized New text. With none inactive the
            // plain int 5 is returned, not a string.
            var newOrdersCount = groupOrdersShown.Count(i => !i.OrderListView.IsActive);
            if (newOrdersCount > 0)
            {
                return $"{groupOrdersShown.Count()}/{newOrdersCount} {SharedStrings.New}";
            }

            return groupOrdersShown.Count();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
