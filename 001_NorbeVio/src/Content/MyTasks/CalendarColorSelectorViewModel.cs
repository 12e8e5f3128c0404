/*
 * Drives a popup that lets the user pick one of a supplied list of colors. The caller passes the
 * choices, the starting color and a save callback in NavigationData. Initialization copies these
 * into a fresh ColorData, which the chip view updates as the user taps. Save hands the current
 * selection to the callback and then closes the popup, while Cancel closes it without calling the
 * callback.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using NorbeVio.Core.ViewModels;
using Xamarin.Forms;

namespace NorbeVio.Content.MyTasks
{
    public class CalendarColorSelectorViewModel : ContentViewModel<CalendarColorSelectorViewModel.NavigationData>
    {
        public ICommand SaveCommand { get; }
        public ICommand CancelCommand { get; }
        public ColorData ColorData { get; set; }

        public CalendarColorSelectorViewModel()
        {
            SaveCommand = new CustomCommand(Save);
            CancelCommand = new CustomCommand(async () => await Dialog.ClosePopupAsync());
        }

        protected override Task OnInitializeAsync()
        {
            ColorData = new ColorData();
            ColorData.Colors = new ObservableCollection<Color>(Context.Colors);
            ColorData.SelectedColor = Context.SelectedColor;

            return Task.CompletedTask;
        }

        private async Task Save()
        {
            // The callback is awaited first, so if it throws, the close call below is not reached
            // and the popup stays open.
            await Context.SaveAction.Invoke(ColorData.SelectedColor);
            await Dialog.ClosePopupAsync();
        }

        public class NavigationData
        {
            public Color SelectedColor { get; }
            public List<Color> Colors { get; }
            public Func<Color, Task> SaveAction { get; }

            public NavigationData(Color selectedColor, List<Color> colors, Func<Color, Task> saveAction)
            {
                SelectedColor = selectedColor;
                Colors = colors;
                SaveAction = saveAction;
            }
        }
    }
}
