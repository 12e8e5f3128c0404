/*
 * Defines a Xamarin.Forms list cell whose layout comes from its build-time compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialSearch.SuppliersCatalogue 
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class SuppliersCatalogueItemCell : ViewCell
    {
		public SuppliersCatalogueItemCell ()
		{
			// Loads the controls declared in the XAML; without this call the cell shows none of
			// them.
			InitializeComponent ();
		}
	}
}
