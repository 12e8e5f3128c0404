/*
 * Code-behind for the groupings view, a StackLayout whose compiled XAML is loaded by
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuoteInfoGroupings {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuoteInfoGroupingsView : StackLayout {
		public QuoteInfoGroupingsView ()
		{
			InitializeComponent ();
		}
	}
}
