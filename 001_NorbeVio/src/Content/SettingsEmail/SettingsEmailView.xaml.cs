/*
 * Code-behind for a Xamarin.Forms content view whose layout is defined in XAML compiled at build
 * time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.SettingsEmail
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SettingsEmailView : ContentView
	{
		public SettingsEmailView()
		{
			// Builds the XAML-declared elements; named elements are unset before this call.
			InitializeComponent();
		}
	}
}
