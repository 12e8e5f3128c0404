/*
 * Xamarin.Forms list cell whose visuals come entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Svg.Forms;


using NorbeVio.Extensions;


namespace NorbeVio.Content.MaterialList.ViewCells
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InstallationOrderMaterialItemViewCell : ViewCell
	{
		public InstallationOrderMaterialItemViewCell ()
		{
			// Loads the XAML-declared layout; without this call the cell has no view.
			InitializeComponent ();
		}
	}
}
