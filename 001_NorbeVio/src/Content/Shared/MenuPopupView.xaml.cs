/*
 * Code-behind that builds the menu popup's compiled XAML layout when the view is constructed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.Shared
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MenuPopupView : ContextMenuView
	{
		public MenuPopupView ()
		{
			InitializeComponent();
		}
	}
}
