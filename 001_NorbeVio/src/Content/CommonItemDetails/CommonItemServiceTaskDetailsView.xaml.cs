/*
 * Code-behind for the service task details view; it only loads its compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace NorbeVio.Content.CommonItemDetails
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonItemServiceTaskDetailsView : CommonItemDetailsView
    {
		public CommonItemServiceTaskDetailsView()
		{
		    InitializeComponent();
		}
    }
}
