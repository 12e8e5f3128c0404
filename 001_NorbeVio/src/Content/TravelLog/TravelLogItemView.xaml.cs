/*
 * Code-behind for a Grid whose layout is loaded from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TravelLog
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TravelLogItemView : Grid
	{
		public TravelLogItemView ()
		{
			// Builds the children declared in the paired XAML; without this call the grid stays
			// empty.
			InitializeComponent ();
		}
	}
}
