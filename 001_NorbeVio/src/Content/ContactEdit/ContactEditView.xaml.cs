/*
 * Code-behind for a stack layout whose content is declared in build-compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.ContactEdit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ContactEditView : StackLayout
	{
		public ContactEditView()
		{
			// Builds the child elements declared in the XAML markup.
			InitializeComponent();
		}
	}
}
