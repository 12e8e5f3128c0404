/*
 * Grid subclass whose contents come from compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TripDetails
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CostItemView : Grid
    {
        public CostItemView ()
		{
			// Builds the XAML-declared children into this grid.
			InitializeComponent ();
		}
	}
}
