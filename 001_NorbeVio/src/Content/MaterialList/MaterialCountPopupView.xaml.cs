/*
 * Code-behind for a ScrollView whose layout is declared in XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MaterialList
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MaterialCountPopupView : ScrollView
	{
		public MaterialCountPopupView()
		{
			// Builds the children declared in the compiled XAML.
			InitializeComponent();
		}
	}
}
