/*
 * Code-behind for a Grid whose layout comes from the XAML markup, compiled at build time and
 * loaded when constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverLogMainView : Grid
    {
        public DriverLogMainView()
        {
            InitializeComponent();
        }
    }
}
