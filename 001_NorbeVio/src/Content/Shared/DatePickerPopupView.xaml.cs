/*
 * Grid popup hosting a picker whose columns wrap around when scrolled, except the first column.
 */
using Syncfusion.SfPicker.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DatePickerPopupView : Grid
    {
        public DatePickerPopupView()
        {
            InitializeComponent();
        }

        private void PickerControl_OnOnColumnLoaded(object sender, ColumnLoadedEventArgs e)
        {
            // Column 0 gets false, so it stops at its ends, while columns 1 and up loop.
            e.EnableLooping = e.Column > 0;
        }
    }
}
