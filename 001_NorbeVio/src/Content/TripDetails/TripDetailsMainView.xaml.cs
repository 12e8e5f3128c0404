/*
 * Code-behind for a Grid-derived view whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.TripDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TripDetailsMainView : Grid
	{
		//---------------------------ctor
		public TripDetailsMainView()
		{
			// Builds the XAML-declared children; nothing from the markup exists until this call
			// runs.
			InitializeComponent();
		}
    }
}
