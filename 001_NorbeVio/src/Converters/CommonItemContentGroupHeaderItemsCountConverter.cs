/*
 * Formats a group header's progress as "done/total" from the group's item view models.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using NorbeVio.Content.CommonItemContent;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    public class CommonItemContentGroupHeaderItemsCountConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (!(value is ICollection<CommmonItemContentItemViewModel> collection))
            {
                // Anything that is not such a collection yields an empty header rather than an
                // error.
                return string.Empty;
            }

            // Items whose Type is the enum default are left out of both counts. For example, four
            // items, one with the default type and two done, give "2/3".
            var totalCount = collection.Count(item => item.Type != default);
            var doneCount = collection.Count(item => item.IsDone && item.Type != default);

            return $"{doneCount}/{totalCount}";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
