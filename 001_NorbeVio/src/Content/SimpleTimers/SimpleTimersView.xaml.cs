/*
 * Code-behind for a Xamarin.Forms view whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SimpleTimers
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SimpleTimersView : ContentView
	{
		#region Constructors

		public SimpleTimersView()
		{
			// Builds the XAML-declared content; named elements stay null until this runs.
			InitializeComponent();
		}

		#endregion
	}
}
