/*
 * Turns a ColorData into round, bordered chips, one per color, and keeps at most one of them
 * highlighted as the selection. The converter stores the current chip and the ColorData it was
 * given in fields. The click handler it wires to every chip uses them to unmark the old chip, mark
 * the new one and write its color back into ColorData.SelectedColor. ConvertBack is not supported,
 * so the binding only flows toward the chips.
 */
using System;
using System.Globalization;
using System.Collections.ObjectModel;
using Syncfusion.XForms.Buttons;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MyTasks
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CalendarColorSelectorView : StackLayout
    {
        public CalendarColorSelectorView()
        {
            InitializeComponent();
        }
    }

    public class ColorToChipConverter : IValueConverter
    {
        private SfChip _selectedChip;
        private ColorData _colorData;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var sfChips = new ObservableCollection<SfChip>();
            _colorData = (ColorData)value;

            foreach (var color in _colorData.Colors)
            {
                var sfChip = new SfChip
                {
                    BackgroundColor = color,
                    ShowSelectionIndicator = false,
                    SelectionIndicatorColor = Color.Transparent,
                    CornerRadius = 20,
                    WidthRequest = 40,
                    HeightRequest = 40,
                    Margin = 8,
                    BorderWidth = 1,
                };

                sfChip.BorderColor = Color.FromRgb(
                    1 - sfChip.BackgroundColor.R, 
                    1 - sfChip.BackgroundColor.G, 
                    1 - sfChip.BackgroundColor.B);

                var avarage = (sfChip.BackgroundColor.R + sfChip.BackgroundColor.G + sfChip.BackgroundColor.B) / 3;
                // The border contrasts with the fill: it is white when the mean of the red, green
                // and blue components is below 0.5, otherwise black. For example, 0.2, 0.3 and 0.4
                // average 0.3 and give white.
                sfChip.BorderColor = avarage < 0.5 ? Color.White : Color.Black;

                sfChip.Clicked += OnColorChipClicked;
                sfChips.Add(sfChip);
                // If the list holds the selected color twice, the later chip wins because each
                // match overwrites the field.
                if (color == _colorData.SelectedColor)
                {
                    _selectedChip = sfChip;
                }
            }

            if (_selectedChip != null)
            {
                // Running the click handler here gives the starting selection the same thick
                // border and indicator a tap would give it.
                OnColorChipClicked(_selectedChip, EventArgs.Empty);
            }

            return sfChips;
        }
        private void OnColorChipClicked(object sender, EventArgs e)
        {
            if (_selectedChip != null)
            {
                _selectedChip.ShowSelectionIndicator = false;
                _selectedChip.BorderWidth = 1;
            }

            _selectedChip = (SfChip)sender;
            _selectedChip.ShowSelectionIndicator = true;
            // The indicator reuses the contrast border color so it stays visible on the chip's
            // fill.
            _selectedChip.SelectionIndicatorColor = _selectedChip.BorderColor;
            _selectedChip.BorderWidth = 3;
            _colorData.SelectedColor = _selectedChip.BackgroundColor;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
