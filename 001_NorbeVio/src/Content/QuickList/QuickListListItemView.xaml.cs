/*
 * Code-behind for a Grid-based list item whose layout is defined in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.QuickList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class QuickListListItemView : Grid
	{
		public QuickListListItemView()
		{
			// Loads the XAML layout; must run before touching named elements.
			InitializeComponent();
		}
	}
}
