/*
 * Code-behind whose constructor builds the view from XAML compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.StockTaking {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class StockTakingListView {

		public StockTakingListView() {
			InitializeComponent();
		}

	}

}
