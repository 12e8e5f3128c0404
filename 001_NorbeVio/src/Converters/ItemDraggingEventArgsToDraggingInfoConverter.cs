/*
 * Turns a list-view drag event into a ListItemDraggingInfo holding the old and new index, but only
 * for the drop action.
 */
using System;
using System.Globalization;
using Syncfusion.ListView.XForms;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    class ItemDraggingEventArgsToDraggingInfoConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This is a direct cast, so a value of another type throws InvalidCastException. Every
            // non-drop action gives null.
            var args = (ItemDraggingEventArgs)value;

            if (args.Action != DragAction.Drop)
            {
                return null;
            }

            return new ListItemDraggingInfo(args.OldIndex, args.NewIndex);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
