/*
 * Grid-based cell whose layout is declared in XAML and compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialSearch.ItemGroup {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ItemGroupItemCell : Grid {
		public ItemGroupItemCell() {
			// Builds the XAML-declared children; they are unavailable before this call.
			InitializeComponent();
		}
	}
}
