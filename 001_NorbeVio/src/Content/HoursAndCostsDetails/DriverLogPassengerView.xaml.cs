/*
 * Code-behind for a Grid whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.HoursAndCostsDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DriverLogPassengerView : Grid
	{
		public DriverLogPassengerView ()
		{
			// Named XAML elements exist only after this call.
			InitializeComponent ();
		}
    }
}
