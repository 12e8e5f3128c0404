/*
 * Maps the details screen's view mode to a localized title, and the two add modes share one title.
 */
using System;
using System.Globalization;
using NorbeVio.Content.DocumentEdit;
using NorbeVio.Resource.LocalizedStrings;
using Xamarin.Forms;

namespace NorbeVio.Converters
{
    /// <summary>
    /// Title of the document details screen for its mode: a new document, or editing or viewing
    /// one.
    /// </summary>
    public class DocumentEditViewModeToStringConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            switch (value)
            {
                case DocumentDetailsViewModel.ViewMode.Add:
                case DocumentDetailsViewModel.ViewMode.AddMultiple:
                    return SharedStrings.Common_NewDocument;
                case DocumentDetailsViewModel.ViewMode.Edit:
                    return SharedStrings.Common_Edit;
                // Any other value falls back to the view title, including null, another mode or a
                // value that is not a view mode.
                default:
                    return SharedStrings.Common_View;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // This converter works one way only; binding back to the mode throws.
            throw new NotImplementedException();
        }
    }
}
