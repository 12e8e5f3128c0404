/*
 * Code-behind for a StackLayout whose content is built from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace NorbeVio.Content.MigrateFromOldClient
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class MigrateFromOldClientView : StackLayout
	{
		public MigrateFromOldClientView ()
		{
			// Creates the XAML-declared children; without it the layout stays empty.
			this.InitializeComponent ();
		}
	}
}
