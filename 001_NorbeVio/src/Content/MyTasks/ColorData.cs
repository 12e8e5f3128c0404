/*
 * Holds the color list and the currently selected color that the selector view and its view model
 * share, with both setters going through the base class's SetField.
 */
using System.Collections.ObjectModel;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Content.MyTasks
{
    public class ColorData : ViewModelBase
    {
        private Color _selectedColor;
        private ObservableCollection<Color> _colors;

        public Color SelectedColor
        {
            get => _selectedColor;
            set => SetField(ref _selectedColor, value);
        }

        public ObservableCollection<Color> Colors
        {
            get => _colors;
            set => SetField(ref _colors, value);
        }
    }
}
