/*
 * Code-behind for a stack layout whose content is declared in XAML compiled at build time.
 */
using NorbeVio.Extensions;
using NorbeVio.Resource.Graphics;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.KnownOrderNumberResult
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class KnownOrderNumberResultView : StackLayout
	{
		public KnownOrderNumberResultView()
		{
			// Builds the children declared in the XAML; it must run before any code uses them.
			InitializeComponent();
		}
	}
}
