/*
 * Code-behind for a StackLayout whose content is declared in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using NorbeVio.Services;
using System.Runtime.CompilerServices;

namespace NorbeVio.Content.MultipleDevicesLoggedOut
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MultipleDevicesLoggedOutView : StackLayout
	{
		public MultipleDevicesLoggedOutView()
		{
			// Builds the XAML-declared children; without this call the layout stays empty.
			InitializeComponent();
		}
	}
}
