/*
 * A Xamarin.Forms list cell whose layout is defined in XAML compiled at build time.
 */
namespace NorbeVio.Content.MaterialSearch.DepartmentStore
{
	using Xamarin.Forms.Xaml;

	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class DepartmentStoreItemCell : Xamarin.Forms.ViewCell
	{
		public DepartmentStoreItemCell ()
		{
			// Builds the child views from that XAML; without this call the cell stays empty.
			InitializeComponent();
		}
	}
}
